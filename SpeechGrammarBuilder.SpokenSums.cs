/*
 * Builds a speech-recognition grammar through the SAPI automation types in SpeechLib and leaves it
 * committed, with rules active, but disabled. BuildGrammar checks a key first. It then adds helper
 * rules whose initial states each hold a flat list of word or rule alternatives. A top-level
 * command rule chains those helpers through a fixed row of states: an opening phrase, one
 * first-slot item, then fourteen slots drawn from numberRule. Every transition uses the same
 * shared propertyValue and weight 1f. Any null rule, key mismatch or exception yields false.
 */
using SpeechLib;
using System;

internal partial class SpeechGrammarBuilder
{
	/// <summary>
	/// Returns true only after every rule is added, committed and given its state. Returns false on
	/// a key mismatch, on a null result from the checked Rules.Add calls, or on any exception. Only
	/// the top-level command rule gets ruleId; every helper rule gets id 0. The shown body reads
	/// grammar but never assigns it.
	/// </summary>
	internal bool BuildGrammar(ref ISpeechRecoGrammar grammar, string grammarKey, int ruleId)
	{
		// The guard runs before anything touches grammar, so on a null grammar or a grammarKey
		// that differs from the decoded constant no rules are added. The != on strings is an
		// ordinal, case-sensitive comparison.
		if (grammar == null || grammarKey != StringDecoder.DecodeText("ᒜᒚᒚᒚᒢᒝᒠᒗᒙᒟᒛᒚᒚᒢᒡᒙ"))
		{
			return false;
		}
		// Wrapping every COM call means a failure in any Add, transition or Commit is logged and
		// reported as false rather than thrown. Rules added before the failure stay in
		// grammar.Rules, because nothing here removes them.
		try
		{
			ISpeechGrammarRule onesRule = null;
			ISpeechGrammarRule teensRule = null;
			ISpeechGrammarRule tensRule = null;
			ISpeechGrammarRule hundredsRule = null;
			ISpeechGrammarRule termRule = null;
			ISpeechGrammarRule numberRule = null;
			ISpeechGrammarRule firstNumberRule = null;
			ISpeechGrammarRule firstTermRule = null;
			ISpeechGrammarRule commandRule = null;
			// state serves as a moving cursor. It is reassigned to each rule's InitialState just
			// before that rule's alternatives are added, so each assignment must come before its
			// block of AddWordTransition calls.
			ISpeechGrammarRuleState state = null;
			// Every transition call takes this one variable by ref, so all transitions share it.
			// Anything the library writes back through it is what later calls receive.
			object propertyValue = StringDecoder.DecodeText("");
			// Helper rules use DefaultRuleAttributes and id 0. They are reached only through rule
			// transitions from numberRule or firstNumberRule, never spoken on their own as the
			// command rule is.
			onesRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒭᓒᓐᓒᓝᓜ"), this.DefaultRuleAttributes, 0);
			// A null rule from Rules.Add stops the build at once with false. Rules added before it
			// remain uncommitted.
			if (onesRule == null)
			{
				return false;
			}
			state = onesRule.InitialState;
			// Each alternative passes null as its destination state, which in SAPI ends the rule.
			// onesRule therefore matches exactly one of these ten entries. The same shape repeats
			// in every helper rule below, and equal weights of 1f mean no entry is preferred.
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒞ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒟ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒠ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒡ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒢ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// teensRule takes one of nine alternatives, in the same single-step shape as onesRule.
			teensRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒽᓎᓎᓗᓜ"), this.DefaultRuleAttributes, 0);
			if (teensRule == null)
			{
				return false;
			}
			state = teensRule.InitialState;
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒚ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒞ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒟ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒠ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒡ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒢ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// tensRule holds nine alternatives, each of which ends the rule directly.
			tensRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒽᓎᓗᓜ"), this.DefaultRuleAttributes, 0);
			if (tensRule == null)
			{
				return false;
			}
			state = tensRule.InitialState;
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒛᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒜᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒝᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒞᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒟᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒠᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒡᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒢᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// hundredsRule holds nine alternatives. Both numberRule and firstNumberRule refer to
			// it.
			hundredsRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒱᓞᓗᓍᓛᓎᓍᓜ"), this.DefaultRuleAttributes, 0);
			if (hundredsRule == null)
			{
				return false;
			}
			state = hundredsRule.InitialState;
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒚᒙᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒛᒙᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒜᒙᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒝᒙᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒞᒙᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒟᒙᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒠᒙᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒡᒙᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᒢᒙᒙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// termRule holds 22 alternatives, each ending the rule. Ten of them (those at 93 and
			// 106–114) are repeated in firstTermRule. Editing one list without the other lets the
			// first slot and later slots accept different sets.
			termRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒹᓘᓒᓗᓝ"), this.DefaultRuleAttributes, 0);
			if (termRule == null)
			{
				return false;
			}
			state = termRule.InitialState;
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓙᓘᓒᓗᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓒᓖᓎᓜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓞᓕᓝᓒᓙᓕᓒᓎᓍᒉᓋᓢ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓍᓒᓟᓒᓍᓎᓍᒉᓋᓢ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓍᓒᓟᓒᓍᓎᓍᒉᓒᓗᓝᓘ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓒᓗᓝᓘ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓙᓕᓞᓜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓊᓍᓍᓎᓍᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓒᓗᓞᓜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓜᓞᓋᓝᓛᓊᓌᓝᓎᓍᒉᓏᓛᓘᓖ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓊᓔᓎᒉᓊᓠᓊᓢ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓏᓛᓘᓖ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓙᓎᓛᓌᓎᓗᓝᒉᓘᓏ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓎᒉᓜᓚᓞᓊᓛᓎᒉᓛᓘᓘᓝᒉᓘᓏ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓗᓎᓐᓊᓝᓒᓟᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓙᓘᓜᓒᓝᓒᓟᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓗᓞᓖᓋᓎᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓊᓗᓜᓠᓎᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓛᓎᓜᓞᓕᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓟᓊᓕᓞᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓎᒉᓕᓊᓜᓝᒉᓛᓎᓜᓞᓕᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓎᒉᓗᓞᓖᓋᓎᓛᒉᓙᓒᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// firstTermRule serves only the command rule's first slot. All ten of its alternatives
			// also appear in termRule.
			firstTermRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒯᓒᓛᓜᓝᒹᓛᓎᓏᓒᓡ"), this.DefaultRuleAttributes, 0);
			if (firstTermRule == null)
			{
				return false;
			}
			state = firstTermRule.InitialState;
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓙᓘᓒᓗᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓎᒉᓜᓚᓞᓊᓛᓎᒉᓛᓘᓘᓝᒉᓘᓏ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓗᓎᓐᓊᓝᓒᓟᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓙᓘᓜᓒᓝᓒᓟᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓗᓞᓖᓋᓎᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓊᓗᓜᓠᓎᓛ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓛᓎᓜᓞᓕᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓟᓊᓕᓞᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓎᒉᓕᓊᓜᓝᒉᓛᓎᓜᓞᓕᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓎᒉᓗᓞᓖᓋᓎᓛᒉᓙᓒᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// Every alternative in numberRule ends the rule: six words, hundredsRule, one more
			// word, the tens, teens, ones and term rules, and a no-word transition. numberRule
			// fills every command slot after the first.
			numberRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒶᓊᓒᓗᒚ"), this.DefaultRuleAttributes, 0);
			state = numberRule.InitialState;
			// These six words match the first six of firstNumberRule, so both slot types accept
			// them.
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓚᓞᓒᓗᓝᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓚᓞᓊᓍᓛᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓛᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓋᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓘᓞᓜᓊᓗᓍ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// A rule transition with a null destination makes the whole embedded rule one complete
			// alternative. A value spoken as several parts therefore spreads across consecutive
			// command slots. For example, a hundreds entry, a tens entry and a ones entry use
			// three numberRule slots, one each.
			state.AddRuleTransition(null, hundredsRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓊᓗᓍ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddRuleTransition(null, tensRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddRuleTransition(null, teensRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddRuleTransition(null, onesRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// This is the only reference to termRule, so term entries reach slots after the first
			// only through numberRule.
			state.AddRuleTransition(null, termRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddRuleTransition(null, tensRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddRuleTransition(null, teensRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddRuleTransition(null, onesRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// A null word creates a transition that consumes nothing. Each numberRule slot can
			// therefore match empty input, which lets a phrase end before all fourteen chained
			// slots hold words.
			state.AddWordTransition(null, null, StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// firstNumberRule repeats numberRule's six words and its hundreds, tens, teens and
			// ones rules. It lacks the word at 140, termRule and the no-word exit. The first slot
			// must therefore consume at least one entry, from this rule or from firstTermRule.
			firstNumberRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒯᓒᓛᓜᓝᒷᓞᓖᓋᓎᓛ"), this.DefaultRuleAttributes, 0);
			state = firstNumberRule.InitialState;
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓚᓞᓒᓗᓝᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓚᓞᓊᓍᓛᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓛᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓋᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓒᓕᓕᓒᓘᓗ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓘᓞᓜᓊᓗᓍ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// Each rule transition here, like those in numberRule, ends the rule, so the first
			// slot takes exactly one entry from one of these rules.
			state.AddRuleTransition(null, hundredsRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddRuleTransition(null, tensRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddRuleTransition(null, teensRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			state.AddRuleTransition(null, onesRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
			// Only the top-level rule gets RuleAttributes and the caller's ruleId, which sets it
			// apart from the id-0 helpers. A null result returns false.
			commandRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒶᓊᓒᓗᒛ"), this.RuleAttributes, ruleId);
			if (commandRule == null)
			{
				return false;
			}
			// The cursor now points at commandRule's initial state, and only the i == 0 branch
			// adds transitions from it.
			state = commandRule.InitialState;
			// A stateCount of 16 fixes the chain length. Tracing it: i=0 creates states[0] for the
			// opening, i=1 creates states[1] for the first slot, and i=2..14 create
			// states[2]..states[14] as thirteen numberRule slots. i=15 only adds exits from
			// states[14], so states[15] stays null.
			int stateCount = 16;
			// The array holds the states created so far. Each later iteration reads states[i - 1],
			// which the previous iteration filled.
			ISpeechGrammarRuleState[] states = new ISpeechGrammarRuleState[stateCount];
			for (int i = 0; i < stateCount; i++)
			{
				// Branch order matters. i == 1 fails both i == 0 and i > 1, and i == 1 is not
				// stateCount - 1, so it falls through to the final else, which is the first-slot
				// branch.
				if (i == 0)
				{
					states[i] = commandRule.AddState();
					// Four alternative openings all lead to states[0], so every accepted phrase
					// begins with one of them.
					state.AddWordTransition(states[i], StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓎ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
					state.AddWordTransition(states[i], StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
					state.AddWordTransition(states[i], StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
					state.AddWordTransition(states[i], StringDecoder.DecodeText("ᒱᓘᓠᒉᓖᓞᓌᓑᒉᓒᓜ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
				}
				else if (i > 1 && i < stateCount - 1)
				{
					// Each middle iteration creates states[i] before linking states[i - 1] to it
					// through numberRule, so both ends of the link exist when it is added.
					states[i] = commandRule.AddState();
					states[i - 1].AddRuleTransition(states[i], numberRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
				}
				else if (i == stateCount - 1)
				{
					// With i = 15, i - 1 is 14, and the null destination sends numberRule from
					// states[14] to the end of commandRule. The longest path is therefore the
					// opening, the first slot, and fourteen numberRule slots (thirteen chained
					// plus this one).
					states[i - 1].AddRuleTransition(null, numberRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
					// This is a second exit from states[14] to the rule end, added beside the
					// numberRule exit, so the final slot has two ways to finish the rule.
					states[i - 1].AddWordTransition(null, StringDecoder.DecodeText(""), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
				}
				else
				{
					// For i == 1, states[1] is created, and both firstTermRule and firstNumberRule
					// lead to it from states[0]. The first slot accepts an entry from either list.
					states[i] = commandRule.AddState();
					states[i - 1].AddRuleTransition(states[i], firstTermRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
					states[i - 1].AddRuleTransition(states[i], firstNumberRule, StringDecoder.DecodeText(""), 0, ref propertyValue, 1f);
				}
			}
			// Commit applies all the rule and transition edits at once. It has to follow every Add
			// and transition, and come before any rule state is set.
			grammar.Rules.Commit();
			// CmdSetRuleState activates the rule or rules named by the decoded argument, marking
			// them SGDSActive.
			grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
			// Even with rules active, the disabled grammar yields no recognitions until something
			// else changes its State.
			grammar.State = SpeechGrammarState.SGSDisabled;
			// True is reached only after Commit and both state changes have succeeded without an
			// exception.
			return true;
		}
		catch (Exception ex)
		{
			// The exception's full text is appended to a decoded prefix and logged.
			Logger.Log(StringDecoder.DecodeText("ᒪᓍᓍᒬᓊᓕᓌᓞᓕᓊᓝᓘᓛᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
			// The exception is swallowed here, so callers see only false, the same result as a key
			// mismatch or a null rule.
			return false;
		}
	}
}
