/*
 * Builds speech grammars of two shapes: one rule per word, or one rule per word that must be
 * preceded by a shared prefix rule. Both methods disable the grammar, reset it, add rules with IDs
 * counting up from firstRuleId, commit, activate rules and re-enable it, so rules are only edited
 * while recognition is off.
 */
using System;
using System.Collections;

using SpeechLib;

internal partial class SpeechGrammarBuilder
{
	/// <summary>
	/// Returns false only when grammar is null. Each rule is named by its word's index; with
	/// firstRuleId 100 and three words the IDs are 100, 101, 102.
	/// </summary>
	internal bool BuildWordRules(System.Collections.ArrayList words, int firstRuleId, SpeechLib.ISpeechRecoGrammar grammar)
	{
		if (grammar == null)
		{
			return false;
		}

		SpeechLib.ISpeechGrammarRule rule;
		object propertyValue = StringDecoder.DecodeText("");
		grammar.State = SpeechLib.SpeechGrammarState.SGSDisabled;

		this.ResetGrammar(grammar);
		// An empty list adds no rules but still commits and re-enables the grammar.
		for (int index = 0; index < words.Count; ++index)
		{
			rule = grammar.Rules.Add(Convert.ToString(index), this.RuleAttributes, firstRuleId + index);
			rule.InitialState.AddWordTransition(null, words[index].ToString(), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, Convert.ToSingle(1));
		}
		// Commit comes before activation so the recognizer works on the new rule set.
		grammar.Rules.Commit();
		grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechLib.SpeechRuleState.SGDSActive);
		grammar.State = SpeechLib.SpeechGrammarState.SGSEnabled;
		return true;
	}

	internal bool BuildCommandRules(System.Collections.ArrayList words, int firstRuleId, SpeechLib.ISpeechRecoGrammar grammar)
	{
		if (grammar == null)
		{
			return false;
		}
		object propertyValue = StringDecoder.DecodeText("");
		grammar.State = SpeechLib.SpeechGrammarState.SGSDisabled;
		this.ResetGrammar(grammar);

		SpeechLib.ISpeechGrammarRule prefixRule = grammar.Rules.Add(StringDecoder.DecodeText("ᒵᓘᓘᓔᓞᓙᒵᓒᓜᓝ"), this.RuleAttributes, 499991);
		// Returning here leaves the grammar reset and disabled.
		if (prefixRule == null)
		{
			return false;
		}
		SpeechLib.ISpeechGrammarRuleState state = prefixRule.InitialState;
		// Three alternative words from the initial state, each ending the prefix rule because the
		// destination is null.
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒵᓘᓘᓔᒉᓞᓙ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, Convert.ToSingle(1));
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒵᓘᓊᓍ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, Convert.ToSingle(1));
		state.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓎᓝ"), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, Convert.ToSingle(1));

		SpeechLib.ISpeechGrammarRule wordRule;
		SpeechLib.ISpeechGrammarRuleState wordState;

		for (int index = 0; index < words.Count; ++index)
		{
			wordRule = grammar.Rules.Add(Convert.ToString(index), this.RuleAttributes, firstRuleId + index);
			state = wordRule.InitialState;
			// Chain: initial state, prefix rule, wordState, then the word, so a command is a
			// prefix followed by its word.
			wordState = wordRule.AddState();
			state.AddRuleTransition(wordState, prefixRule, StringDecoder.DecodeText("ᒵᓘᓘᓔᓞᓙᒵᓒᓜᓝ"), 499991, ref propertyValue, Convert.ToSingle(1));
			wordState.AddWordTransition(null, words[index].ToString(), StringDecoder.DecodeText("ᒉ"), this.WordType, StringDecoder.DecodeText(""), 0, ref propertyValue, Convert.ToSingle(1));
		}

		grammar.Rules.Commit();
		grammar.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechLib.SpeechRuleState.SGDSActive);
		grammar.State = SpeechLib.SpeechGrammarState.SGSEnabled;
		return true;
	}
}
