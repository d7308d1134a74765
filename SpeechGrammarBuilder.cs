/*
 * Builds speech recognition command grammars through the SpeechLib COM interop. Each Build method
 * takes a caller-owned ISpeechRecoGrammar by ref, adds named rules with numeric ids, and fills
 * each rule's states with word transitions. It then commits the rules, activates them and leaves
 * the grammar disabled. ResetGrammar disables a grammar and clears it with Reset. All builders
 * read the instance fields WordType and RuleAttributes, so changing them changes every transition
 * and rule that later builds create; every text literal passes through StringDecoder.DecodeText
 * before it reaches SAPI or the Logger.
 */
using System.Runtime.InteropServices;
using SpeechLib;

[ComVisibleAttribute(false)]
internal partial class SpeechGrammarBuilder
{
	/// <summary>
	/// Rule names are decoded once per instance, at construction. MainRuleName names the first rule
	/// BuildDirectionGrammar adds, the one with id 10.
	/// </summary>
	internal string MainRuleName = StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎᒶᓊᓒᓗᒶᓎᓗᓞ");
	internal string AltRuleName = StringDecoder.DecodeText("ᒹᒪᒵᓜᒷᓊᓖᓎᓀᓊᓔᓎᓞᓙ");
	internal string ExtraRuleName = StringDecoder.DecodeText("ᒬᓊᓕᓕᓒᓗᒼᓎᓌᓞᓛᓒᓝᓢ");
	internal string RuleName = StringDecoder.DecodeText("ᒹᓊᓕᒲᓗᓝᓎᓛᓛᓞᓙᓝ");
	internal string LongRuleName = StringDecoder.DecodeText("ᒹᓎᓛᓜᓘᓗᓊᓕᓒᓣᓎᓍᒬᓕᓘᓜᓒᓗᓐ");
	/// <summary>
	/// This word type is passed to every AddWordTransition call in this class.
	/// </summary>
	internal SpeechGrammarWordType WordType = SpeechGrammarWordType.SGLexical;
	internal SpeechRuleAttributes DefaultRuleAttributes = SpeechRuleAttributes.SRADynamic;
	/// <summary>
	/// Every rule the Build methods add gets these attributes, so each becomes a top-level rule
	/// that starts active by default.
	/// </summary>
	internal SpeechRuleAttributes RuleAttributes = SpeechRuleAttributes.SRATopLevel | SpeechRuleAttributes.SRADefaultToActive;

	/// <summary>
	/// A null grammar is a no-op. A COM failure in either step is logged rather than thrown, so the
	/// caller gets no signal that the reset failed.
	/// </summary>
	internal void ResetGrammar(ISpeechRecoGrammar grammar)
	{
		if (null != grammar)
		{
			try
			{
				// The grammar is disabled first, so no rule can fire while Reset clears it.
				grammar.State = SpeechGrammarState.SGSDisabled;
				grammar.Reset(0);
			}
			catch (System.Exception ex)
			{
				Logger.Log(StringDecoder.DecodeText("ᒭᓒᓜᓙᓘᓜᓎᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
				return;
			}
		}
	}

	/// <summary>
	/// Builds six rules with ids 10, 2200, 2300, 2500, 5000 and 5100, and returns true only after
	/// every rule had an initial state and the set was committed. A null grammar or a null initial
	/// state sets errorMessage and returns false. A wrong ruleId also returns false, with
	/// errorMessage left at the value it was reset to at the start.
	/// </summary>
	internal bool BuildDirectionGrammar(ref ISpeechRecoGrammar grammar, int ruleId, ref string errorMessage, string name)
	{
		errorMessage = StringDecoder.DecodeText("");
		if (null == grammar)
		{
			errorMessage = StringDecoder.DecodeText("ᒷᓘᒉᓖᓊᓒᓗᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
			return false;
		}

		// Only this exact ruleId is accepted. For example, a call with 4621334, the id
		// BuildRecognitionGrammar expects, stops here before any rule is added.
		if (ruleId != 88402157)
		{
			return false;
		}

		// Add Tothe Top level rule
		ISpeechGrammarRule firstRule = null;
		ISpeechGrammarRule secondRule = null;
		ISpeechGrammarRule thirdRule = null;
		ISpeechGrammarRule fourthRule = null;
		ISpeechGrammarRuleState state = null;
		ISpeechGrammarRuleState nextState = null;
		// propertyValue is passed by ref to every AddWordTransition call and is reassigned only at
		// chosen points, so every transition added between two assignments carries the same
		// property value.
		object propertyValue = StringDecoder.DecodeText("");
		ISpeechGrammarRule mainRule = null;

		// Rules.Add takes the rule name, its attributes and a numeric id; the id is what tells
		// this rule apart from the others added below.
		mainRule = grammar.Rules.Add(MainRuleName, RuleAttributes, 10);
		state = mainRule.InitialState;
		if (null == state)
		{
			errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓖᓊᓒᓗᒉᓖᓎᓗᓞᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}
		propertyValue = StringDecoder.DecodeText("");
		// The caller's name becomes the spoken words of the main rule; otherwise a fixed fallback
		// phrase is used. A null destination state makes the transition end the rule.
		if (name != StringDecoder.DecodeText(""))
		{
			state.AddWordTransition(null, name, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		}
		else
		{
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒹᒪᒵ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		}

		// displayName makes the same name-or-fallback choice, kept in a variable because several
		// phrases below append it to a fixed prefix.
		string displayName = name;
		if (displayName.Length == 0)
		{
			displayName = StringDecoder.DecodeText("ᒹᒪᒵ");
		}
		firstRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒱᓎᓕᓕᓘ"), RuleAttributes, 2200);
		state = firstRule.InitialState;
		if (null == state)
		{
			errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓑᓎᓕᓕᓘᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}
		// The first transition uses this value. The next assignment changes it, and the two
		// transitions after that, the bare phrase and the phrase plus displayName, share the
		// second value.
		propertyValue = StringDecoder.DecodeText("ᒱᓒ");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓒᒉ") + displayName, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		propertyValue = StringDecoder.DecodeText("ᒱᓎᓕᓕᓘ");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓎᓕᓕᓘ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓎᓕᓕᓘᒉ") + displayName, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		propertyValue = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓖᓘᓛᓗᓒᓗᓐ");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓖᓘᓛᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		propertyValue = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓊᓏᓝᓎᓛᓗᓘᓘᓗ");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓊᓏᓝᓎᓛᓗᓘᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		propertyValue = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓎᓟᓎᓗᓒᓗᓐ");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓎᓟᓎᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		propertyValue = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓗᓒᓐᓑᓝ");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓗᓒᓐᓑᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		propertyValue = StringDecoder.DecodeText("ᒱᓎᓢ");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓎᓢᒉ") + displayName, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		secondRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒰᓘᓘᓍᓋᓢᓎ"), RuleAttributes, 2300);
		state = secondRule.InitialState;
		// This rule has two states. Each phrase below moves from the initial state to nextState,
		// and nextState's single wordless transition to a null destination closes the rule, so any
		// one phrase alone completes it.
		nextState = secondRule.AddState();
		if (null == state)
		{
			errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓐᓘᓘᓍᓋᓢᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}
		// This value is set once, so all ten phrases in this rule report the same property value.
		propertyValue = StringDecoder.DecodeText("ᒰᓘᓘᓍᓋᓢᓎ");
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒰᓘᓘᓍᓋᓢᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒫᓎᒉᓚᓞᓒᓎᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒰᓘᒉᓊᓠᓊᓢ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒼᓑᓞᓝᒉᓞᓙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒰᓘᒉᓝᓘᒉᓜᓕᓎᓎᓙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒼᓝᓘᓙᒉᓝᓊᓕᓔᓒᓗᓐ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒼᓎᓎᒉᓢᓘᓞᒉᓕᓊᓝᓎᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒼᓘᒉᓕᓘᓗᓐ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒫᓢᓎᒉᓏᓘᓛᒉᓗᓘᓠ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(nextState, StringDecoder.DecodeText("ᒰᓘᓘᓍᓋᓢᓎᒉᓏᓘᓛᒉᓗᓘᓠ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		// The empty transition to the terminal state is the only way out of nextState; without it,
		// no phrase of this rule could finish.
		nextState.AddWordTransition(null, null, StringDecoder.DecodeText(""), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		thirdRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓝᓑᓊᓗᓔᓜ"), RuleAttributes, 2500);
		state = thirdRule.InitialState;
		if (null == state)
		{
			errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓝᓑᓊᓗᓔᓜᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}
		// The property value is reassigned at the start of this rule and of each later rule, so no
		// rule inherits the previous rule's value.
		propertyValue = StringDecoder.DecodeText("");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒽᓑᓊᓗᓔᒉᓢᓘᓞ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓟᓎᓛᒉᓖᓒᓗᓍ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒸᓔᓊᓢᒉ") + displayName, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒽᓑᓊᓗᓔᓜᒉ") + displayName, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒽᓑᓊᓗᓔᒉᓢᓘᓞᒉ") + displayName, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓟᓎᓛᒉᓖᓒᓗᓍᒉ") + displayName, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		// fourthRule is reused below for the rule with id 5100. The rule with id 5000 stays in
		// grammar.Rules after the variable is reassigned.
		fourthRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒼᒲᒹᒬᓊᓕᓕ"), RuleAttributes, 5000);
		state = fourthRule.InitialState;
		if (null == state)
		{
			errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓙᓕᓊᓌᓎᒉᒼᒲᒹᒉᒬᓊᓕᓕᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}
		propertyValue = StringDecoder.DecodeText("");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒭᓒᓊᓕᒉᓝᓑᓊᓝᒉᓗᓞᓖᓋᓎᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒬᓊᓕᓕᒉᓝᓑᓊᓝᒉᓗᓞᓖᓋᓎᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒭᓒᓊᓕᒉᓝᓑᓒᓜᒉᓗᓞᓖᓋᓎᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒬᓊᓕᓕᒉᓝᓑᓒᓜᒉᓗᓞᓖᓋᓎᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		fourthRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒵᓘᓊᓍᒪᓍᓘᓗᓍᓘ"), RuleAttributes, 5100);
		state = fourthRule.InitialState;
		if (null == state)
		{
			errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓕᓘᓊᓍᒉᓊᓍᓘᓗᓍᓘᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}
		propertyValue = StringDecoder.DecodeText("");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓞᓙᓎᓛᓌᓊᓕᓒᓏᓛᓊᓐᓒᓕᓒᓜᓝᓒᓌᓎᓡᓙᓒᓊᓕᓒᓍᓘᓌᓒᓘᓞᓜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒪᓗᓝᓒᓍᓒᓜᓎᓜᓝᓊᓋᓕᓒᓜᓑᓖᓎᓗᓝᓊᓛᓒᓊᓗᓒᓜᓖ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒪᓋᓛᓊᓌᓊᓍᓊᓋᓛᓊ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒸᓙᓎᓗᒉᒼᓎᓜᓊᓖᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒬᓕᓘᓜᓎᒉᒼᓎᓜᓊᓖᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		// Commit applies all the rules added above. On any earlier return false, the rules added
		// up to that point were left uncommitted in grammar.Rules.
		grammar.Rules.Commit();

		// The rules are set active, but the grammar itself is then disabled, so recognition with
		// it begins only when the caller changes grammar.State.
		grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
		grammar.State = SpeechGrammarState.SGSDisabled;

		return true;
	}

	/// <summary>
	/// Follows the same pattern as BuildDirectionGrammar, with two rules (ids 2400 and 2600) and a
	/// different accepted ruleId. Each rule has a single state whose four phrases all end the rule.
	/// </summary>
	internal bool BuildRecognitionGrammar(ref ISpeechRecoGrammar grammar, int ruleId, ref string errorMessage)
	{
		errorMessage = StringDecoder.DecodeText("");
		if (null == grammar)
		{
			errorMessage = StringDecoder.DecodeText("ᒷᓘᒉᓖᓊᓒᓗᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
			return false;
		}

		// Any other id returns false, with errorMessage left as it was reset above.
		if (ruleId != 4621334)
		{
			return false;
		}

		ISpeechGrammarRule firstRule = null;
		ISpeechGrammarRule secondRule = null;
		ISpeechGrammarRuleState state = null;
		object propertyValue = StringDecoder.DecodeText("");

		firstRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒻᓎᓙᓎᓊᓝ"), RuleAttributes, 2400);
		state = firstRule.InitialState;
		if (null == state)
		{
			errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓛᓎᓙᓎᓊᓝᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}

		propertyValue = StringDecoder.DecodeText("");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓎᓊᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓊᓢᒉᓊᓐᓊᓒᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓊᓢᒉᓝᓑᓊᓝᒉᓊᓐᓊᓒᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓠᓊᓜᒉᓝᓑᓊᓝᒨ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);

		secondRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒻᓎᓜᓞᓖᓎ"), RuleAttributes, 2600);
		state = secondRule.InitialState;
		if (null == state)
		{
			errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓛᓎᓜᓞᓖᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}

		propertyValue = StringDecoder.DecodeText("");
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒬᓘᓗᓝᓒᓗᓞᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓜᓞᓖᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒴᓎᓎᓙᒉᓐᓘᓒᓗᓐ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒬᓊᓛᓛᓢᒉᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);
		grammar.Rules.Commit();

		grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
		grammar.State = SpeechGrammarState.SGSDisabled;

		return true;
	}

	/// <summary>
	/// Adds one rule with id 20 that holds a single phrase. Unlike the other builders, it takes no
	/// ruleId and has no errorMessage, and it reports failure only through its return value. A null
	/// grammar, a null rule or state, or any exception from the COM calls yields false, and an
	/// exception is logged first.
	/// </summary>
	internal bool BuildMinimalGrammar(ref ISpeechRecoGrammar grammar)
	{
		if (null == grammar)
		{
			return false;
		}

		ISpeechGrammarRule rule = null;
		ISpeechGrammarRuleState state = null;
		object propertyValue = StringDecoder.DecodeText("");

		try
		{
			rule = grammar.Rules.Add(StringDecoder.DecodeText("ᓊᓞᓝᓑᓘᓛ"), RuleAttributes, 20);
			state = rule.InitialState;
			if (((null == rule) || (null == state)))
			{
				return false;
			}

			// The whole phrase is passed as one words string, which AddWordTransition splits into
			// words using the separator characters given in the next argument.
			string phrase = StringDecoder.DecodeText("ᓠᓑᓘᒉᓒᓗᒉᓝᓑᓎᒉᓑᓎᓌᓔᒉᓠᓛᓘᓝᓎᒉᓝᓑᓒᓜᒉᓜᓝᓞᓏᓏ");
			state.AddWordTransition(null, phrase, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1.0f);

			grammar.Rules.Commit();

			grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
			grammar.State = SpeechGrammarState.SGSDisabled;

			return true;
		}
		catch (System.Exception ex)
		{
			// The exception is logged and swallowed, and execution falls through to the final
			// return false.
			Logger.Log(StringDecoder.DecodeText("ᒪᓍᓘᓗᓍᓘᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
		}

		return false;
	}
}
