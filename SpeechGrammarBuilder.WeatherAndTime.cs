/*
 * Builds SAPI command grammars through the SpeechLib automation interfaces, each on a
 * caller-supplied ISpeechRecoGrammar. One builder adds lead phrases followed by five matches of a
 * helper rule, and optionally a rule of city names read from an XML data file. Another adds a
 * single-phrase rule, and a third adds rules whose lead phrases end in free dictation. Each
 * builder checks a fixed cookie argument first, then adds rules and states and wires word, rule
 * and dictation transitions. Only at the end does it call Rules.Commit, activate rules and leave
 * the grammar disabled. Callers must leave consecutive rule ids free from the start id they pass,
 * because later rules take start + 1 and start + 2.
 */
using System.Windows.Forms;
using SpeechLib;
using BRALERIX;

internal partial class SpeechGrammarBuilder
{
	/// <summary>
	/// Returns true after committing, or false with sErr naming the rule whose state could not be
	/// created. Rules are added in order: a helper rule holding eleven alternatives, two top-level
	/// rules with ids startRuleId and startRuleId + 1, and a third with id startRuleId + 2. Each of
	/// the first two top-level rules calls the helper five times in a row. The third is added only
	/// when the data file check passes.
	/// </summary>
	internal bool BuildWeatherGrammar(ref ISpeechRecoGrammar grammar, int nCookie, ref string sErr, int startRuleId)
	{
		sErr = StringDecoder.DecodeText("");
		
		if (grammar == null)
		{
			sErr = StringDecoder.DecodeText("ᒷᓘᒉᓠᓎᓊᓝᓑᓎᓛᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
			return false;
		}
		
		// A mismatched cookie returns false before grammar is touched, and sErr keeps the value
		// assigned above.
		if (nCookie != 19470311)
		{
			return false;
		}
		ISpeechGrammarRule topLevelRule = null, subjectRule = null;
		ISpeechGrammarRuleState topState = null;
		
		// pv is the property value passed by ref to every transition. It is reassigned before each
		// call that should carry a different value.
		object pv = StringDecoder.DecodeText("");
		
		// The helper rule is created first because the top-level rules below reference it through
		// AddRuleTransition. It is added with id 0 and with DefaultRuleAttributes rather than
		// RuleAttributes.
		subjectRule = grammar.Rules.Add(StringDecoder.DecodeText("ᓀᓎᓊᓝᓑᓎᓛᒭᓒᓐᓒᓝᓜ"), DefaultRuleAttributes, 0);
		
		topState = subjectRule.InitialState;
		if (topState == null)
		{
			sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓍᓒᓐᓒᓝᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}
		
		// Each alternative goes from the initial state straight to the rule end (null destination)
		// and carries its own property value, set into pv just before the call, so a result can
		// report which alternative matched. In the last alternative, the value differs from the
		// spoken text.
		pv = StringDecoder.DecodeText("ᒙ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒙ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒚ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒚ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒛ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒜ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒜ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒝ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒞ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒞ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒟ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒟ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒠ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒠ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒡ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒡ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒢ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒢ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		pv = StringDecoder.DecodeText("ᒸ");
		topState.AddWordTransition(null, StringDecoder.DecodeText("ᒉᒸᒉ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		
		// The first top-level rule works as a chain of states. A lead phrase moves from the
		// initial state to debout, then an optional word reaches fin0, then five helper matches
		// pass through fin1, fin2, priserv and findial to the end. Reusing topState does not
		// detach the helper's state, which the grammar still holds.
		topLevelRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒰᓎᓝᒽᓑᓎᓀᓎᓊᓝᓑᓎᓛ"), RuleAttributes, startRuleId);
		
		topState = topLevelRule.InitialState;
		ISpeechGrammarRuleState debout = topLevelRule.AddState();
		ISpeechGrammarRuleState fin0 = topLevelRule.AddState();
		ISpeechGrammarRuleState fin1 = topLevelRule.AddState();
		ISpeechGrammarRuleState fin2 = topLevelRule.AddState();
		ISpeechGrammarRuleState priserv = topLevelRule.AddState();
		ISpeechGrammarRuleState findial = topLevelRule.AddState();
		// Any null state stops the build. Rules already added stay in grammar.Rules uncommitted,
		// since Commit runs only at the end.
		if (topState == null || debout == null || fin0 == null || fin1 == null || fin2 == null || priserv == null || findial == null)
		{
			sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒰᓎᓝᒉᓀᓎᓊᓝᓑᓎᓛᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
			return false;
		}
		
		// pv is reset so this rule's transitions share one value instead of the last helper
		// alternative's value.
		pv = StringDecoder.DecodeText("");
		
		// Eight lead-phrase alternatives all lead to debout, and a match needs exactly one of
		// them.
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓝᒉᓠᓎᓊᓝᓑᓎᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓝᒉᓠᓎᓊᓝᓑᓎᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓏᓘᓛᓎᓌᓊᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒉᓏᓘᓛᓎᓌᓊᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓏᓘᓛᓎᓌᓊᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓏᓘᓛᓎᓌᓊᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		
		debout.AddWordTransition(fin0, StringDecoder.DecodeText("ᓏᓘᓛᒉᓣᓒᓙᓌᓘᓍᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		debout.AddWordTransition(fin0, StringDecoder.DecodeText("ᓒᓗᒉᓣᓒᓙᓌᓘᓍᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		// An empty word from debout to fin0 makes the words on the two lines above optional, so
		// the digits may follow the phrase directly.
		debout.AddWordTransition(fin0, StringDecoder.DecodeText(""), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		
		// These five chained rule transitions require the helper rule to match exactly five times.
		// The links run fin0 to fin1, fin1 to fin2, fin2 to priserv, priserv to findial, and
		// findial to the rule end. Adding or removing a link changes how many helper matches a
		// phrase must contain.
		fin0.AddRuleTransition(fin1, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		fin1.AddRuleTransition(fin2, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		fin2.AddRuleTransition(priserv, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		priserv.AddRuleTransition(findial, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		// the trailing null:
		findial.AddRuleTransition(null, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		
		// The second top-level rule repeats the same state chain with id startRuleId + 1 and six
		// different lead phrases. From debout to fin0 it again offers one word or a second
		// alternative built from DecodeText("").
		topLevelRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒉᓃᓒᓙᓌᓘᓍᓎ"), RuleAttributes, startRuleId + 1);
		
		topState = topLevelRule.InitialState;
		debout = topLevelRule.AddState();
		fin0 = topLevelRule.AddState();
		fin1 = topLevelRule.AddState();
		fin2 = topLevelRule.AddState();
		priserv = topLevelRule.AddState();
		findial = topLevelRule.AddState();
		if (topState == null || debout == null || fin0 == null || fin1 == null || fin2 == null || priserv == null || findial == null)
		{
			sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒬᓑᓊᓗᓐᓎᒉᓃᓒᓙᓌᓘᓍᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
			return false;
		}
		
		// pv is reset again so this rule does not inherit a value from the previous rule.
		pv = StringDecoder.DecodeText("");
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒉᓖᓢᒉᓕᓘᓌᓊᓝᓒᓘᓗᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒉᓖᓢᒉᓣᓒᓙᓌᓘᓍᓎᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒉᓖᓢᒉᓌᓒᓝᓢᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒉᓖᓢᒉᓕᓘᓌᓊᓝᓒᓘᓗᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType,  StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒉᓖᓢᒉᓣᓒᓙᓌᓘᓍᓎᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(debout, StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒉᓖᓢᒉᓌᓒᓝᓢᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType,  StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		
		debout.AddWordTransition(fin0, StringDecoder.DecodeText("ᓣᓒᓙᓌᓘᓍᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		debout.AddWordTransition(fin0, StringDecoder.DecodeText(""), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		
		// This is the same five-step chain as in the first top-level rule, and it references the
		// same helper rule object.
		fin0.AddRuleTransition(fin1, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		fin1.AddRuleTransition(fin2, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		fin2.AddRuleTransition(priserv, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		priserv.AddRuleTransition(findial, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		// the trailing null:
		findial.AddRuleTransition(null, subjectRule, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		
		// The city rule is built only when EnsureDataFile returns true for the file named below
		// under the location in SharedStringB. Otherwise the method goes straight to Commit with
		// only the helper and the two top-level rules.
		if (AppResources.EnsureDataFile(FormMainBRALERIX.SharedStringB, StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᓀᓎᓊᓝᓑᓎᓛᒗᓡᓖᓕ"), StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒘ"))) {
		topLevelRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒉᒬᓒᓝᓢ"), RuleAttributes, startRuleId + 2);
		
		topState = topLevelRule.InitialState;
		// The city rule has one intermediate state. A lead phrase from the initial state reaches
		// city, and one city name from city ends the rule. Its six lead phrases are the same
		// encoded strings as in the second top-level rule.
		ISpeechGrammarRuleState city = topLevelRule.AddState();
		if (topState == null || city == null)
		{
			sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒬᓑᓊᓗᓐᓎᒉᒬᓒᓝᓢᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
			return false;
		}
		
		pv = StringDecoder.DecodeText("");
		
		topState.AddWordTransition(city, StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒉᓖᓢᒉᓕᓘᓌᓊᓝᓒᓘᓗᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(city, StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒉᓖᓢᒉᓣᓒᓙᓌᓘᓍᓎᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(city, StringDecoder.DecodeText("ᒬᓑᓊᓗᓐᓎᒉᓖᓢᒉᓌᓒᓝᓢᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(city, StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒉᓖᓢᒉᓕᓘᓌᓊᓝᓒᓘᓗᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(city, StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒉᓖᓢᒉᓣᓒᓙᓌᓘᓍᓎᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		topState.AddWordTransition(city, StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒉᓖᓢᒉᓌᓒᓝᓢᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			
		// The data set is cleared, then filled from SharedStringB concatenated with the same file
		// name that EnsureDataFile was given.
		AvailableWeather availableWeather = new AvailableWeather();
		
		availableWeather.Clear();
		availableWeather.ReadXml(FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᓀᓎᓊᓝᓑᓎᓛᒗᓡᓖᓕ"));
		// Each location row adds one alternative to the rule end, with pv set to the city text, so
		// the recognized property value is the city name itself. Names of two characters or fewer
		// are skipped: a city of length 2 adds nothing, while one of length 3 adds an alternative.
		foreach (AvailableWeather.locationRow drWeather in availableWeather.location)
		{
			if (drWeather.city.Length > 2) {
				pv = drWeather.city;
				city.AddWordTransition(null, drWeather.city, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			}
		}
		}
		
		// Commit compiles every rule added above in one step, including the helper that the
		// top-level rules reference.
		grammar.Rules.Commit();
		
		// Rules are activated through CmdSetRuleState with the decoded name. The whole grammar is
		// then set to disabled, so it recognizes nothing until the caller changes grammar.State.
		grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
		grammar.State = SpeechGrammarState.SGSDisabled;
		return true;
	}
	
	/// <summary>
	/// Builds a one-rule grammar named AltRuleName with id nRuleStartId, whose only alternative is
	/// one phrase chosen from the arguments. It then commits, activates and disables the grammar in
	/// the same order as the other builders. It returns false with sErr set when grammar or the
	/// initial state is null, and false without a new message on a cookie mismatch.
	/// </summary>
	internal bool BuildNamedRuleGrammar(ref ISpeechRecoGrammar grammar, int nCookie, ref string sErr, int nRuleStartId, string sInitialPP, bool bInitialPP, string sPP)
	{
		sErr = StringDecoder.DecodeText("");
		
		if (grammar == null)
		{
			sErr = StringDecoder.DecodeText("ᒷᓘᒉᓠᓊᓔᓎᒉᓞᓙᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
			return false;
		}
		
		if (nCookie != 19800621)
		{
			return false;
		}
		ISpeechGrammarRule rule = grammar.Rules.Add(AltRuleName, RuleAttributes, nRuleStartId);
		ISpeechGrammarRuleState rstate = rule.InitialState;
		
		if (rstate == null)
		{
			sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓠᓊᓔᓎᓞᓙᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}
		
		object pv = StringDecoder.DecodeText("");
		
		// sPP is used when bInitialPP is true and sPP differs from DecodeText(""). Otherwise
		// sInitialPP is used when it differs from that value, and failing both, a fixed encoded
		// phrase is used. For example, bInitialPP true with sPP equal to DecodeText("") falls
		// through to sInitialPP, and bInitialPP false ignores sPP entirely. The chosen phrase goes
		// straight to the rule end.
		if (bInitialPP && sPP != StringDecoder.DecodeText("")) {
			rstate.AddWordTransition(null, sPP, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		} else if (sInitialPP != StringDecoder.DecodeText("")) {
			rstate.AddWordTransition(null, sInitialPP, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		} else {
			rstate.AddWordTransition(null, StringDecoder.DecodeText("ᒹᒪᒵ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		}
		
		grammar.Rules.Commit();
		
		grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
		grammar.State = SpeechGrammarState.SGSDisabled;
		return true;
	}
	
	/// <summary>
	/// Adds one rule, or three when FormMainBRALERIX.IsLogEnabled is true, with ids startRuleId,
	/// startRuleId + 1 and startRuleId + 2. Each rule has the shape lead phrase, optional word,
	/// then free dictation to the end. It returns false when grammar is null, the cookie does not
	/// match, or a state cannot be created.
	/// </summary>
	internal bool BuildTimeGrammar(ref ISpeechRecoGrammar grammar, int nCookie, ref string sErr, int startRuleId)
	{
		sErr = StringDecoder.DecodeText("");
		if (grammar == null)
		{
			sErr = StringDecoder.DecodeText("ᒷᓘᒉᓍᓒᓌᓝᓒᓘᓗᓊᓛᓢᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
			return false;
		}
		if (nCookie != 26194806)
		{
			return false;
		}
		
		// These locals are reused for every rule built below. Each Rules.Add result stays in the
		// grammar, so overwriting the locals does not remove earlier rules.
		ISpeechGrammarRule secondRule = null;
		ISpeechGrammarRuleState secondState = null;
		ISpeechGrammarRuleState sousdial = null;
		ISpeechGrammarRuleState sansdial = null;
		object pv = StringDecoder.DecodeText("");
		
		secondRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓌᓝᓒᓘᓗᓊᓛᓢᒻᓞᓕᓎ"), RuleAttributes, startRuleId);
		secondState = secondRule.InitialState;
		sousdial = secondRule.AddState();
		sansdial = secondRule.AddState();
		if (secondState == null || sousdial == null || sansdial == null)
		{
			sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓍᓒᓌᓝᓒᓘᓗᓊᓛᓢᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
			return false;
		}
		pv = StringDecoder.DecodeText("");
		// Two lead phrases reach sousdial. From there, a word or the DecodeText("") alternative
		// reaches sansdial, and sansdial ends the rule through an SSTTDictation special
		// transition. Whatever is spoken after the lead text is therefore taken as dictation.
		secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᒱᓘᓠᒉᓍᓘᒉᒲᒉᓜᓙᓎᓕᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᒱᓘᓠᒉᓍᓘᒉᓢᓘᓞᒉᓜᓙᓎᓕᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		sousdial.AddWordTransition(sansdial, StringDecoder.DecodeText("ᓝᓑᓎᒉᓠᓘᓛᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		sousdial.AddWordTransition(sansdial, StringDecoder.DecodeText(""), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		sansdial.AddSpecialTransition(null, SpeechSpecialTransitionType.SSTTDictation, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		
		// The two extra rules are added only when logging is enabled, so only then does the
		// grammar use ids startRuleId + 1 and + 2.
		if (FormMainBRALERIX.IsLogEnabled) {
			secondRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒼᓢᓗᓘᓗᓢᓖᒻᓞᓕᓎ"), RuleAttributes, startRuleId + 1);
			secondState = secondRule.InitialState;
			sousdial = secondRule.AddState();
			sansdial = secondRule.AddState();
			if (secondState == null || sousdial == null || sansdial == null)
			{
				// Unlike the first rule's failure, this message is appended to sErr instead of
				// replacing it.
				sErr = sErr + StringDecoder.DecodeText("ᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓜᓢᓗᓘᓗᓢᓖᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
				return false;
			}
			pv = StringDecoder.DecodeText("");
			// Ten lead-phrase alternatives share sousdial as their destination, and the tail after
			// sousdial matches the first rule's.
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓊᓛᓎᒉᓝᓑᓎᒉᓜᓢᓗᓘᓗᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓊᓛᓎᒉᓜᓘᓖᓎᒉᓜᓢᓗᓘᓗᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓊᓛᓎᒉᓜᓢᓗᓘᓗᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᒵᓒᓜᓝᒉᓝᓑᓎᒉᓜᓢᓗᓘᓖᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᒵᓒᓜᓝᒉᓜᓘᓖᓎᒉᓜᓢᓗᓘᓖᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᒵᓒᓜᓝᒉᓜᓢᓗᓘᓗᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓍᓎᓏᓒᓗᓒᓝᓒᓘᓗᒉᓘᓏ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓍᓎᓏᓒᓗᓒᓝᓒᓘᓗᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓍᓎᓏᓒᓗᓒᓝᓒᓘᓗᒉᓘᓏ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓍᓎᓏᓒᓗᓒᓝᓒᓘᓗᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			sousdial.AddWordTransition(sansdial, StringDecoder.DecodeText("ᓝᓑᓎᒉᓠᓘᓛᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			sousdial.AddWordTransition(sansdial, StringDecoder.DecodeText(""), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			sansdial.AddSpecialTransition(null, SpeechSpecialTransitionType.SSTTDictation, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			
			// The third rule has six lead phrases and the same optional-word and dictation tail.
			secondRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒪᓗᓝᓘᓗᓢᓖᒻᓞᓕᓎ"), RuleAttributes, startRuleId + 2);
			secondState = secondRule.InitialState;
			sousdial = secondRule.AddState();
			sansdial = secondRule.AddState();
			if (secondState == null || sousdial == null || sansdial == null)
			{
				sErr = sErr + StringDecoder.DecodeText("ᒉᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓊᓗᓝᓘᓗᓢᓖᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
				return false;
			}
			pv = StringDecoder.DecodeText("");
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓊᓛᓎᒉᓝᓑᓎᒉᓊᓗᓝᓘᓗᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓊᓛᓎᒉᓜᓘᓖᓎᒉᓊᓗᓝᓘᓗᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓊᓛᓎᒉᓊᓗᓝᓘᓗᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᒵᓒᓜᓝᒉᓝᓑᓎᒉᓊᓗᓝᓘᓖᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᒵᓒᓜᓝᒉᓜᓘᓖᓎᒉᓊᓗᓝᓘᓖᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			secondState.AddWordTransition(sousdial, StringDecoder.DecodeText("ᒵᓒᓜᓝᒉᓊᓗᓝᓘᓗᓢᓖᓜᒉᓏᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			sousdial.AddWordTransition(sansdial, StringDecoder.DecodeText("ᓝᓑᓎᒉᓠᓘᓛᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			sousdial.AddWordTransition(sansdial, StringDecoder.DecodeText(""), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
			sansdial.AddSpecialTransition(null, SpeechSpecialTransitionType.SSTTDictation, StringDecoder.DecodeText(""), 0, ref pv, 1.0F);
		}
		// Commit, activation and disabling follow the same order as in the other two builders.
		grammar.Rules.Commit();
		grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
		grammar.State = SpeechGrammarState.SGSDisabled;
		return true;
	}
}
