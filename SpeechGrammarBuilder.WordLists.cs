/*
 * Builds and updates SAPI speech-recognition grammars through the SpeechLib interfaces. Each
 * builder adds rules to an ISpeechRecoGrammar, wires word and rule transitions between rule
 * states, commits, activates every top-level rule and then leaves the whole grammar disabled.
 * BuildGrammar2 and BuildWordListGrammar return early with false unless the caller passes one
 * specific cookie value. The Rebuild methods later find an existing rule by numeric ID or by
 * ExtraRuleName, clear it and refill it from a caller-supplied item, committing without changing
 * activation. AddPhraseRule creates the ExtraRuleName rule that RebuildPhraseRule refills; every
 * word transition uses the same decoded separator and the property name "welrifen".
 */
using System;
using SpeechLib;
using System.Collections;

internal partial class SpeechGrammarBuilder
{
    /// <summary>
    /// Returns true only after Commit. A null grammar or a missing rule state sets sErr and returns
    /// false; a wrong cookie returns false with sErr left empty. PriorityLevel is passed to
    /// Rules.Add as the top-level rule's ID. Exceptions from the COM calls are not caught here and
    /// propagate to the caller.
    /// </summary>
    internal Boolean BuildGrammar2(ref ISpeechRecoGrammar oRecoGrammar, int ClientCookie, ref string sErr, int PriorityLevel)
    {
        // Cleared first so a caller never reads a message left from an earlier call, including on
        // the cookie path, which sets no message.
        sErr = ("");

        if (oRecoGrammar == null)
        {
            sErr = StringDecoder.DecodeText("ᒷᓘᒉᒭᒽᒶᒯᒉᒬᓘᓖᓖᓊᓗᓍᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
            return false;
        }

        // Any other value stops the method before the grammar is touched.
        if (ClientCookie != 1102352)
            return false;

        ISpeechGrammarRule oRuleTopLevel = null;
        ISpeechGrammarRule oRule = null;
        ISpeechGrammarRuleState oRuleState = null;

        object objprop = ("");

        // The word rule is added before the top-level rule because the top-level rule ends with a
        // rule transition to it; it gets DefaultRuleAttributes and ID 0.
        oRule = oRecoGrammar.Rules.Add(StringDecoder.DecodeText("ᒭᒽᒶᒯᒭᓒᓐᓒᓝᓜ"), DefaultRuleAttributes, 0);
        oRuleState = oRule.InitialState;
        if (oRuleState == null)
        {
            sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒭᒽᒶᒯᒉᓍᓒᓐᓒᓝᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
            return false;
        }


        // Each entry adds one alternative to the initial state with a null destination, so a
        // single word completes the rule. objprop is reassigned before every call because it is
        // passed by ref and becomes that transition's property value.
        objprop = StringDecoder.DecodeText("ᒙ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒙ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒚ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒚ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒛ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒛ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒜ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒜ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒝ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒝ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒞ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒞ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒟ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒟ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒠ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒠ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒡ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒡ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒢ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒢ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        // From here on the recognized text and the property value are different strings, so
        // results report the value rather than the spoken text.
        objprop = StringDecoder.DecodeText("ᒸ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒉᒸᒉ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒚᒙ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓝᓊᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        // This entry and the next use different words but the same property value, so either word
        // yields the same value.
        objprop = StringDecoder.DecodeText("ᒚᒚ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒹᓘᓞᓗᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        objprop = StringDecoder.DecodeText("ᒚᒚ");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓊᓜᓑ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        // The path through this rule is: one of three entries, then one of four entries or
        // nothing, then one entry of the word rule. Example: the first entry, the skipped step and
        // any word-rule entry form a complete phrase.
        oRuleTopLevel = oRecoGrammar.Rules.Add(StringDecoder.DecodeText("ᒭᒽᒶᒯᒉᒬᓘᓖᓖᓊᓗᓍ"), RuleAttributes, PriorityLevel);
        oRuleState = oRuleTopLevel.InitialState;

        // Both intermediate states are created before any transition so the transitions below can
        // point at them.
        ISpeechGrammarRuleState oRuleState1 = oRuleTopLevel.AddState();
        ISpeechGrammarRuleState oRuleState2 = oRuleTopLevel.AddState();

        if (oRuleState == null || oRuleState1 == null || oRuleState2 == null)
        {
            sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒭᒽᒶᒯᒉᒬᓘᓖᓖᓊᓗᓍᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }


        // The top-level transitions carry an empty property value, unlike the word-rule entries.
        objprop = ("");
        oRuleState.AddWordTransition(oRuleState1, StringDecoder.DecodeText("ᒬᓘᓖᓖᓊᓗᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(oRuleState1, StringDecoder.DecodeText("ᒽᓘᓞᓌᓑᒉᒽᓘᓗᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(oRuleState1, StringDecoder.DecodeText("ᒽᓘᓞᓌᓑᒉᒽᓘᓗᓎᒉᓌᓘᓖᓖᓊᓗᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState1.AddWordTransition(oRuleState2, StringDecoder.DecodeText("ᒼᓝᓊᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState1.AddWordTransition(oRuleState2, StringDecoder.DecodeText("ᒹᓘᓞᓗᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState1.AddWordTransition(oRuleState2, StringDecoder.DecodeText("ᒱᓊᓜᓑ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState1.AddWordTransition(oRuleState2, StringDecoder.DecodeText("ᓓᓞᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        // An empty word string creates an epsilon transition, making the second step optional:
        // state1 can move to state2 without a word.
        oRuleState1.AddWordTransition(oRuleState2, (""), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        // The last segment reuses the word rule; the null destination ends the phrase once that
        // rule has matched.
        oRuleState2.AddRuleTransition(null, oRule, "", 0, ref objprop, 1);

        // Commit rule changes.
        oRecoGrammar.Rules.Commit();

        // Activate every top-level rule.
        oRecoGrammar.CmdSetRuleState("", SpeechRuleState.SGDSActive);

        // The grammar as a whole is disabled after its rules were activated. The rule states stay
        // active, so setting the grammar's State to enabled is enough to start recognition.
        oRecoGrammar.State = SpeechGrammarState.SGSDisabled;
        return true;
    }

    /// <summary>
    /// Builds a list rule (ID 0) from oItemsAdded, then three rules with IDs PriorityLevel,
    /// PriorityLevel + 1 and PriorityLevel + 2; the last is a fixed word followed by one list item.
    /// oItemsAdded must be non-null and hold only strings. A null list or a non-string item throws
    /// out of the method, since nothing here catches exceptions.
    /// </summary>
    internal Boolean BuildWordListGrammar(ref ISpeechRecoGrammar oRecoGrammar, int ClientCookie, ref string sErr, int PriorityLevel, ArrayList oItemsAdded)
    {
        sErr = ("");

        if (oRecoGrammar == null)
        {
            sErr = StringDecoder.DecodeText("ᒷᓘᒉᓜᓎᓝᓞᓙᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
            return false;
        }

        // Same cookie gate as BuildGrammar2, with its own value; returns false without an error
        // message.
        if (ClientCookie != 11194703)
            return false;

        ISpeechGrammarRule oRuleTopLevel = null;
        ISpeechGrammarRule oRuleTopLevel2 = null;
        ISpeechGrammarRule oRule1 = null;
        ISpeechGrammarRule oRule2 = null;
        ISpeechGrammarRuleState oRuleState = null;


        object objprop = ("");

        // Because Reset runs whenever rules exist, each call rebuilds from an empty grammar. Rules
        // added earlier, including those the Rebuild methods look up by ID or name, are gone
        // afterwards.
        if (oRecoGrammar.Rules.Count > 0)
            oRecoGrammar.Reset(0);     // clears all rules


        // The list rule must exist before the rule transition in the last rule can reference it.
        oRuleTopLevel = oRecoGrammar.Rules.Add(StringDecoder.DecodeText("ᒹᓛᓘᓏᓒᓕᓎᒵᓒᓜᓝ"), DefaultRuleAttributes, 0);
        oRuleState = oRuleTopLevel.InitialState;
        if (oRuleState == null)
        {
            sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓙᓛᓘᓏᓒᓕᓎᒉᓕᓒᓜᓝᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
            return false;
        }

        objprop = ("");

        // With an empty list, one empty-word transition still gives the rule a path to its end;
        // otherwise each item becomes one alternative, used verbatim with no trimming. Example:
        // items "red" and "blue" give two transitions, each ending the rule.
        if (oItemsAdded.Count == 0)
        {
            oRuleState.AddWordTransition(null, (""), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        }

        else
        {
            foreach (string item in oItemsAdded)
            {
                oRuleState.AddWordTransition(null, item, StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
            }
        }

        // This rule gets RuleAttributes and PriorityLevel as its ID. Each of its eight
        // alternatives has a null destination, so any one alone is a full phrase; all share an
        // empty property value.
        oRuleTopLevel2 = oRecoGrammar.Rules.Add(StringDecoder.DecodeText("ᒰᓎᓝᒪᓌᓝᓒᓟᓎᒹᓛᓘᓏᓒᓕᓎ"), RuleAttributes, PriorityLevel);
        oRuleState = oRuleTopLevel2.InitialState;
        if (oRuleState == null)
        {
            sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓊᓌᓝᓒᓟᓎᒉᓙᓛᓘᓏᓒᓕᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
            return false;
        }


        objprop = ("");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓊᓌᓝᓒᓟᓎᒉᓙᓛᓘᓏᓒᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓊᓌᓝᓒᓟᓎᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓝᒉᓙᓛᓘᓏᓒᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓝᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);

        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓘᒉᓒᓜᒉᓝᓑᓎᒉᓊᓌᓝᓒᓟᓎᒉᓙᓛᓘᓏᓒᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓘᒉᓒᓜᒉᓝᓑᓎᒉᓊᓌᓝᓒᓟᓎᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓘᒉᓒᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓝᒉᓙᓛᓘᓏᓒᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓘᒉᓒᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓝᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);


        // Same single-step pattern with five alternatives and ID PriorityLevel + 1.
        oRule1 = oRecoGrammar.Rules.Add(StringDecoder.DecodeText("ᒵᓒᓜᓝᒹᓛᓘᓏᓒᓕᓎᓜ"), RuleAttributes, PriorityLevel + 1);
        oRuleState = oRule1.InitialState;
        if (oRuleState == null)
        {
            sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓕᓒᓜᓝᒉᓙᓛᓘᓏᓒᓕᓎᓜᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }

        objprop = ("");
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓙᓛᓘᓏᓒᓕᓎᓜᒉᓊᓛᓎᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎᓜᒉᓊᓛᓎᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓙᓛᓘᓏᓒᓕᓎᓜᒉᓊᓛᓎᒉᓝᓑᓎᓛᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎᓜᒉᓊᓛᓎᒉᓝᓑᓎᓛᓎᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
        oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓊᓛᓎᒉᓝᓑᓎᒉᓜᓙᓎᓎᓌᓑᒉᓙᓛᓘᓏᓒᓕᓎᓜᒨ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);



        // A two-step rule with ID PriorityLevel + 2: one fixed word leads to oRuleState2, which
        // hands off to the list rule. A phrase is therefore that word plus one list item, or the
        // word alone when the list was empty.
        oRule2 = oRecoGrammar.Rules.Add(StringDecoder.DecodeText("ᒼᓎᓝᒪᓌᓝᓒᓟᓎᒹᓛᓘᓏᓒᓕᓎ"), RuleAttributes, PriorityLevel + 2);
        oRuleState = oRule2.InitialState;
        {
            // Created before any transition so the fixed word has a destination state.
            ISpeechGrammarRuleState oRuleState2 = oRule2.AddState();
            if (oRuleState == null)
            {
                sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓜᓎᓝᒉᓊᓌᓝᓒᓟᓎᒉᓙᓛᓘᓏᓒᓕᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
                return false;
            }

            objprop = ("");
            oRuleState.AddWordTransition(oRuleState2, StringDecoder.DecodeText("ᒽᓑᓒᓜᒉᓒᓜ"), StringDecoder.DecodeText("ᒉ"), WordType, ("welrifen"), 0, ref objprop, 1);
            // The null destination ends the phrase after the list item matches.
            oRuleState2.AddRuleTransition(null, oRuleTopLevel, "", 0, ref objprop, 1);

            // Commit rule changes.
            oRecoGrammar.Rules.Commit();

            // Activate every top-level rule.
            oRecoGrammar.CmdSetRuleState("", SpeechRuleState.SGDSActive);

            // Leaves the grammar disabled with its rules active, as BuildGrammar2 does.
            oRecoGrammar.State = SpeechGrammarState.SGSDisabled;
            return true;
        }
    }

    
        /// <summary>
        /// Finds the rule with ID 2200, clears it and refills its initial state; some alternatives
        /// are a decoded prefix joined to item. Returns false only when the cleared rule has no
        /// initial state. It returns true when no rule has that ID and after a logged exception. A
        /// null grammar is not checked and throws before the try.
        /// </summary>
        internal Boolean RebuildCommandRule(ref ISpeechRecoGrammar oRecoGrammar, string item, ref string sErr)
        {
            // Get our top level rule.
            ISpeechGrammarRule oRule = oRecoGrammar.Rules.FindRule(2200);
            if (oRule != null)
            {
                try
                {
                    // Clearing first keeps repeated rebuilds from piling up alternatives from
                    // earlier items.
                    oRule.Clear();
                    ISpeechGrammarRuleState oRuleState = oRule.InitialState;
                    if (oRuleState == null)
                    {
                        sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓞᓙᓍᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓑᓎᓕᓕᓘᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
                        return false;
                    }

                    // An empty item is replaced by a decoded default. A null item is not replaced,
                    // and string concatenation then yields the prefix alone.
                    string previousState = item;
                    if (previousState == "")
                    {
                        previousState = StringDecoder.DecodeText("ᒹᒪᒵ");
                    }

                    // The property value is set before each group. The two entries after the next
                    // assignment share one value: one has the bare text, the other has the text
                    // followed by previousState.
                    object objprop = StringDecoder.DecodeText("ᒱᓒ");
                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓒᒉ") + previousState, StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                    objprop = StringDecoder.DecodeText("ᒱᓎᓕᓕᓘ");

                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓎᓕᓕᓘ"), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓎᓕᓕᓘᒉ") + previousState, StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                    // Each of these four entries uses its own text as its property value.
                    objprop = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓖᓘᓛᓗᓒᓗᓐ");

                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓖᓘᓛᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                    objprop = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓊᓏᓝᓎᓛᓗᓘᓘᓗ");

                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓊᓏᓝᓎᓛᓗᓘᓘᓗ"), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                    objprop = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓎᓟᓎᓗᓒᓗᓐ");

                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓎᓟᓎᓗᓒᓗᓐ"), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                    objprop = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓗᓒᓐᓑᓝ");

                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓗᓒᓐᓑᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                    // The text is this prefix plus previousState, while the property value is only
                    // the prefix. Every item therefore maps to the same value.
                    objprop = StringDecoder.DecodeText("ᒱᓎᓢ");

                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓎᓢᒉ") + previousState, StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                    // Only Commit runs here; rule activation and the grammar State are left as
                    // they were, so the new alternatives take effect under the existing settings.
                    oRecoGrammar.Rules.Commit();
                }
                catch (Exception ex)
                {
                    // The exception text is logged and not rethrown; control falls through to
                    // return true.
                    Logger.Log(StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒱᓎᓕᓕᓘᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                }
            }
            return true;
        }
        
        /// <summary>
        /// Uses the same clear-and-refill pattern as RebuildCommandRule, on the rule with ID 2500,
        /// with the same return behavior. It adds two fixed alternatives and four alternatives that
        /// append previousState to a decoded prefix.
        /// </summary>
        internal Boolean RebuildAlternateRule(ref ISpeechRecoGrammar oRecoGrammar, string item, ref string sErr)
        {
            ISpeechGrammarRule oRule = oRecoGrammar.Rules.FindRule(2500);
            if (oRule != null)
            {
                try
                {
                    oRule.Clear();
                    ISpeechGrammarRuleState oRuleState = oRule.InitialState;
                    if (oRuleState == null)
                    {
                        sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓞᓙᓍᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓝᓑᓊᓗᓔᓜᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
                        return false;
                    }

                    string previousState = item;
                    if (previousState == "")
                    {
                        previousState = StringDecoder.DecodeText("ᒹᒪᒵ");
                    }

                    // All six alternatives share an empty property value, so only the recognized
                    // text differs between them.
                    object objprop = ("");

                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒽᓑᓊᓗᓔᒉᓢᓘᓞ"), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓟᓎᓛᒉᓖᓒᓗᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒸᓔᓊᓢᒉ") + previousState, StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒽᓑᓊᓗᓔᓜᒉ") + previousState, StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒽᓑᓊᓗᓔᒉᓢᓘᓞᒉ") + previousState, StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                    oRuleState.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓟᓎᓛᒉᓖᓒᓗᓍᒉ") + previousState, StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                    oRecoGrammar.Rules.Commit();
                }
                catch (Exception ex)
                {
                    Logger.Log(StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒽᓑᓊᓗᓔᓜᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                }
            }
            return true;
        }

        /// <summary>
        /// Adds a new rule named ExtraRuleName with ID 5300 that accepts item and, when suffix is
        /// not empty, two variants of the trimmed suffix. It then commits, activates every
        /// top-level rule and disables the grammar. Returns false for a null grammar, a missing
        /// state or any logged exception.
        /// </summary>
        internal Boolean AddPhraseRule(ref ISpeechRecoGrammar oRecoGrammar, string item, string prefix, string suffix)
        {
            if (oRecoGrammar == null)
            {
                return false;
            }

            ISpeechGrammarRule oRule = null;
            ISpeechGrammarRuleState oRuleState = null;

            try
            {
                oRule = oRecoGrammar.Rules.Add(ExtraRuleName, RuleAttributes, 5300);
                oRuleState = oRule.InitialState;
                if (oRule == null || oRuleState == null)
                {
                    return false;
                }

                // item gets one property value and the suffix variants another, so a result shows
                // which kind matched.
                object objprop = StringDecoder.DecodeText("ᒹᒪᒼᒼ");
                oRuleState.AddWordTransition(null, item, StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                // A null suffix throws here; the catch logs it and returns false.
                if (suffix.Length > 0)
                {
                    objprop = StringDecoder.DecodeText("ᒹᒲᒷ");
                    // Every occurrence of one decoded marker is replaced by each of two decoded
                    // words, giving two alternatives. A suffix without the marker produces two
                    // identical entries.
                    oRuleState.AddWordTransition(null, suffix.Trim().Replace(StringDecoder.DecodeText("ᒌ"), StringDecoder.DecodeText("ᓙᓘᓞᓗᓍ")), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                    oRuleState.AddWordTransition(null, suffix.Trim().Replace(StringDecoder.DecodeText("ᒌ"), StringDecoder.DecodeText("ᓑᓊᓜᓑ")), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                }

                // Commit rule changes.
                oRecoGrammar.Rules.Commit();

                // Activate every top-level rule.
                oRecoGrammar.CmdSetRuleState("", SpeechRuleState.SGDSActive);

                oRecoGrammar.State = SpeechGrammarState.SGSDisabled;
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒶᓊᓔᓎᒼᓎᓌᓞᓛᓒᓝᓢᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Finds the rule by ExtraRuleName, so it has an effect only after AddPhraseRule has
        /// created that rule and no Reset has removed it. Unlike AddPhraseRule, it refills the rule
        /// from prefix rather than suffix. Returns false only when the cleared rule has no initial
        /// state, and true otherwise.
        /// </summary>
        internal Boolean RebuildPhraseRule(ref ISpeechRecoGrammar oRecoGrammar, string item, string prefix, ref string sErr)
        {
            // Only this Rebuild method clears sErr on entry.
            sErr = "";
            object objprop = "";
            ISpeechGrammarRule oRule = null;
            ISpeechGrammarRuleState startState = null;

            oRule = oRecoGrammar.Rules.FindRule(ExtraRuleName);
            if (oRule != null)
            {
                try
                {
                    oRule.Clear();
                    startState = oRule.InitialState;
                    if (startState == null)
                    {
                        sErr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓌᓊᓕᓕᒉᓒᓗᒉᓜᓎᓌᓞᓛᓒᓝᓢᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
                        return false;
                    }

                    // Uses the same two property values as AddPhraseRule, so results look alike
                    // whether the rule was added or rebuilt.
                    objprop = StringDecoder.DecodeText("ᒹᒪᒼᒼ");
                    startState.AddWordTransition(null, item, StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);

                    // A null prefix throws here after the clear. The catch logs it, the rebuilt
                    // rule is not committed and the method still returns true.
                    if (prefix.Length > 0)
                    {
                        objprop = StringDecoder.DecodeText("ᒹᒲᒷ");
                        startState.AddWordTransition(null, prefix.Trim().Replace(StringDecoder.DecodeText("ᒌ"), StringDecoder.DecodeText("ᓙᓘᓞᓗᓍ")), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                        startState.AddWordTransition(null, prefix.Trim().Replace(StringDecoder.DecodeText("ᒌ"), StringDecoder.DecodeText("ᓑᓊᓜᓑ")), StringDecoder.DecodeText("ᒉ"), WordType, "welrifen", 0, ref objprop, 1);
                    }

                    // Commit rule changes.
                    oRecoGrammar.Rules.Commit();
                }
                catch (Exception ex)
                {
                    Logger.Log(StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒼᓎᓌᓞᓛᓒᓝᓢᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
                }
            }
            return true;
        }
}
