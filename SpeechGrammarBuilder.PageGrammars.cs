/*
 * Builds SAPI speech-recognition rules of fixed spoken words on a grammar object the caller
 * supplies. Each builder adds rules at consecutive priorities and gives each rule's initial state
 * a set of one-word transitions. It can also add the caller's ruleName as one more word. It then
 * commits the rules, sets them active and leaves the whole grammar disabled. Failure is reported
 * as a false return plus ErrorDescription, and caught exceptions are logged through Logger. Every
 * rule and word uses the shared RuleAttributes and WordType members.
 */
using System;
using SpeechLib;

internal partial class SpeechGrammarBuilder
{
    /// <summary>
    /// Builds two word-list rules at priority and priority + 1, but only when commit carries the
    /// expected gate value. On success it returns true with an empty ErrorDescription.
    /// </summary>
    internal bool TryBuildPageGrammar(ref ISpeechRecoGrammar tempGrammar, int commit, ref string ErrorDescription, int priority, string ruleName)
    {
        // Cleared first so that a successful call, or the commit-gate rejection below, leaves no
        // stale message in the caller's variable.
        ErrorDescription = string.Empty;
        if (tempGrammar == null)
        {
            ErrorDescription = StringDecoder.DecodeText("ᒷᓘᒉᓌᓘᓗᓏᓒᓛᓖᓊᓝᓒᓘᓗᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
            return false;
        }
        // Any other commit value returns false without touching the grammar, and ErrorDescription
        // stays empty from the reset above.
        if (commit != 6211980)
        {
            return false;
        }

        ISpeechGrammarRule rule = null;
        ISpeechGrammarRuleState rule_state = null;
        // One properties object is passed by ref to every transition in both rules.
        object props = string.Empty;

        try
        {
            // The second rule uses priority + 1, so a priority of 5 gives rules at 5 and 6.
            // Default unchecked int arithmetic means int.MaxValue would wrap to int.MinValue.
            rule = tempGrammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓏᓒᓛᓖᓂᓎᓜ"), RuleAttributes, priority);

            rule_state = rule.InitialState;
            // A rule without an initial state cannot take transitions, so the method stops with a
            // message before adding any words.
            if (rule_state == null)
            {
                ErrorDescription = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓌᓘᓗᓏᓒᓛᓖᒉᓢᓎᓜᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
                return false;
            }
            // A null destination state ends the rule after this one word. Each call therefore adds
            // an alternative, and saying any single listed word matches the rule.
            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᓂᓎᓜ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᓂᓎᓜᒉᓙᓕᓎᓊᓜᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᒉᓊᓑᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒸᓔᓊᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓞᓛᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒪᓕᓛᓒᓐᓑᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᓂᓎᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᓂᓎᓊ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒸᓏᒉᓌᓘᓞᓛᓜᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);
        }
        catch (Exception e)
        {
            Logger.Log(StringDecoder.DecodeText("ᒶᓊᓔᓎᒬᓘᓗᓏᓒᓛᓖᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
            ErrorDescription = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓌᓘᓗᓏᓒᓛᓖᒉᓛᓞᓕᓎᒉᓢᓎᓜᒗ");
            return false;
        }
        // rule and rule_state are reused for the second rule. The first rule stays in the
        // grammar's collection and is committed with it.
        try
        {
            rule = tempGrammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓏᓒᓛᓖᒷᓘ"), RuleAttributes, priority + 1);
            rule_state = rule.InitialState;
            if (rule_state == null)
            {
                ErrorDescription = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓌᓘᓗᓏᓒᓛᓖᒉᓛᓞᓕᓎᒉᓗᓘᒉᓜᓝᓊᓝᓎᓜᒗ");
                return false;
            }
            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓘᒉᓝᓑᓊᓗᓔᒉᓢᓘᓞ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓟᓎᓛᒉᓖᓒᓗᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓝᓘᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓘᓙᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒪᓋᓜᓘᓕᓞᓝᓎᓕᓢᒉᓗᓘᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓘᒉᓠᓊᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒯᓘᓛᓐᓎᓝᒉᓒᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓟᓎᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            // Only an exact empty string selects the fixed fallback word. Any other value,
            // including null, is passed straight through as the word.
            if (ruleName != string.Empty)
            {
                rule_state.AddWordTransition(null, ruleName, StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);
            }
            else
            {
                rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒹᒪᒵ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);
            }

        }
        catch (Exception e)
        {
            Logger.Log(StringDecoder.DecodeText("ᒶᓊᓔᓎᒭᓎᓗᓢᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
            ErrorDescription = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓌᓘᓗᓏᓒᓛᓖᒉᓛᓞᓕᓎᒉᓗᓘᒗ");
            return false;
        }
        // Commit runs outside both try blocks, so an exception from here or the two calls below
        // reaches the caller instead of being logged. Rules added before an earlier failure are
        // not removed here.
        tempGrammar.Rules.Commit();

        // An empty rule name addresses every top-level rule in the grammar, so both new rules are
        // set active in one call.
        tempGrammar.CmdSetRuleState("", SpeechRuleState.SGDSActive);

        // Setting the grammar disabled last keeps the active rules from recognizing anything until
        // the caller enables the grammar.
        tempGrammar.State = SpeechGrammarState.SGSDisabled;

        return true;
    }

    /// <summary>
    /// Builds three rules at priority, priority + 1 and priority + 2, with no commit gate. For
    /// example, priority 10 gives 10, 11 and 12.
    /// </summary>
    internal bool TryBuildNavigationGrammar(ref ISpeechRecoGrammar tempGrammar, ref string ErrorDescription, int priority, string ruleName)
    {
        ErrorDescription = string.Empty;

        if (tempGrammar == null)
        {
            ErrorDescription = StringDecoder.DecodeText("ᒷᓘᒉᒬᓊᓕᓕᒉᒽᓛᓊᓗᓜᓏᓎᓛᒉᒰᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
            return false;
        }

        ISpeechGrammarRule rule = null;
        ISpeechGrammarRuleState rule_state = null;
        object props = string.Empty;

        try
        {
            // Each of the three rules is checked for a null initial state before any words are
            // added to it.
            rule = tempGrammar.Rules.Add(StringDecoder.DecodeText("ᒹᓊᓕᒬᓊᓕᓕᒽᓛᓊᓗᓜᓏᓎᓛ"), RuleAttributes, priority);
            rule_state = rule.InitialState;
            if (rule_state == null)
            {
                ErrorDescription = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒬᓊᓕᓕᒉᒽᓛᓊᓗᓜᓏᓎᓛᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
                return false;
            }
            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒽᓛᓊᓗᓜᓏᓎᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule = tempGrammar.Rules.Add(StringDecoder.DecodeText("ᒹᓊᓕᒬᓊᓕᓕᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎᒽᓛᓊᓗᓜᓏᓎᓛ"), RuleAttributes, priority + 1);

            rule_state = rule.InitialState;

            if (rule_state == null)
            {
                ErrorDescription = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓌᓊᓕᓕᒉᓌᓘᓗᓏᓎᓛᓎᓗᓌᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
                return false;
            }

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            // The third rule holds the larger word list, and it is the only rule that gets the
            // caller's ruleName or the fallback word.
            rule = tempGrammar.Rules.Add(StringDecoder.DecodeText("ᒹᓊᓕᒬᓊᓕᓕᒭᓘᓗᓝᒬᓊᓕᓕᒪᓝᒪᓕᓕ"), RuleAttributes, priority + 2);

            rule_state = rule.InitialState;

            if (rule_state == null)
            {
                ErrorDescription = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒬᓊᓕᓕᒉᒽᓛᓊᓗᓜᓏᓎᓛᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
                return false;
            }

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓒᓝᓑᓎᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓟᓎᓛᒉᓖᓒᓗᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓝᓘᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            rule_state.AddWordTransition(null, StringDecoder.DecodeText("ᒭᓘᓗᒐᓝᒉᓌᓊᓕᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            // This matches the page grammar's choice: only an empty string falls back to the fixed
            // word.
            rule_state.AddWordTransition(null, ruleName != string.Empty ? ruleName : StringDecoder.DecodeText("ᒹᒪᒵ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref props, 1f);

            // Here commit, activation and disabling sit inside the try. Their exceptions are
            // logged and turned into a false return with a message, not passed to the caller.
            tempGrammar.Rules.Commit();

            tempGrammar.CmdSetRuleState("", SpeechRuleState.SGDSActive);

            tempGrammar.State = SpeechGrammarState.SGSDisabled;
        }
        catch (Exception e)
        {
            Logger.Log(StringDecoder.DecodeText("ᒶᓊᓔᓎᒬᓊᓕᓕᒽᓛᓊᓗᓜᓏᓎᓛᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
            ErrorDescription = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᒬᓊᓕᓕᒉᒽᓛᓊᓗᓜᓏᓎᓛᒉᓐᓛᓊᓖᓖᓊᓛᒗ");
            return false;
        }

        // This is reached only after all three rules are committed and the grammar is left
        // disabled.
        return true;
    }
}
