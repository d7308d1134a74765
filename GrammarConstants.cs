/// <summary>
/// Names shared by the grammar builders.
/// </summary>
internal static class GrammarConstants
{
	/// <summary>
	/// The empty rule name: CmdSetRuleState applies the new state to every top-level rule of the grammar.
	/// </summary>
	internal const string kAllRuleName = "";
}
