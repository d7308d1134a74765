/*
 * Builds speech-recognition rules on an ISpeechRecoGrammar that the caller supplies through the
 * SpeechLib automation interfaces, with one method per group of rules. Each method runs the same
 * sequence: it clears Err, then rejects a null grammar or a cookie that differs from its fixed
 * constant. It then adds each rule with Rules.Add, using the class-level RuleAttributes and an ID
 * taken from grammarForgui or a fixed number, and wires the rule's states with word or dictation
 * transitions. Last, it calls Commit, activates through CmdSetRuleState and leaves the grammar in
 * SGSDisabled. Every transition passes the class-level WordType, property ID 0, the shared
 * PropValue and weight 1. A null initial state returns false with an Err message, after any
 * earlier Rules.Add calls in that method have already run.
 */
using SpeechLib;

internal partial class SpeechGrammarBuilder
{
    /// <summary>
    /// Builds the message-command rules, plus the reply rules when BralerixEnabled is set, then commits
    /// them and leaves the grammar disabled. Returns false if a check fails, and Err is set only
    /// for the null-grammar and null-state cases.
    /// </summary>
    internal bool AddCommandRules(
        ref ISpeechRecoGrammar UpdatedGrammarObject,
        int cookie,
        ref string Err,
        int grammarForgui,
        bool BralerixEnabled)
    {
        // Err is reset before any check, so on success, and on a cookie mismatch, it holds this
        // decoded value rather than text left from an earlier call.
        Err = StringDecoder.DecodeText("");
        if (UpdatedGrammarObject == null)
        {
            Err = StringDecoder.DecodeText("ᒷᓘᒉᓎᓖᓊᓒᓕᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
            return false;
        }
        // The cookie must equal this fixed constant; any other value returns false before a rule
        // is added.
        if (cookie != 19800622)
            return false;
        // One rule variable and four state variables are reused for every rule built below; each
        // rule re-reads InitialState and adds fresh states before its transitions are wired.
        ISpeechGrammarRule ISpeechGrammarRule = null;
        ISpeechGrammarRuleState fromState1 = null;
        ISpeechGrammarRuleState toState1 = null;
        ISpeechGrammarRuleState toState2 = null;
        ISpeechGrammarRuleState fromState2 = null;
        object PropValue = StringDecoder.DecodeText("");
        // Message-command rule IDs are offsets from grammarForgui. For example, with grammarForgui
        // = 500 the four rules get IDs 501, 502, 503 and 504.
        ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒷᓎᓡᓝᒮᓖᓊᓒᓕ"), RuleAttributes, grammarForgui + 1);
        // This rule is a chain of four steps: the initial state, fromState1, toState1 and
        // toState2, followed by the end of the rule, which a null destination state marks.
        fromState2 = ISpeechGrammarRule.InitialState;
        fromState1 = ISpeechGrammarRule.AddState();
        toState1 = ISpeechGrammarRule.AddState();
        toState2 = ISpeechGrammarRule.AddState();
        // The check covers the initial state; the AddState results above are used as returned.
        if (fromState2 == null)
        {
            Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓗᓎᓡᓝᒉᓎᒖᓖᓊᓒᓕᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }
        // The first two steps each offer two words plus a transition with a null word, which SAPI
        // treats as an epsilon transition, so either step may be skipped. The last two steps each
        // require one of two words. Counting paths gives 3 × 3 × 2 × 2 = 36 accepted word
        // sequences.
        fromState2.AddWordTransition(fromState1, StringDecoder.DecodeText("ᒻᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState2.AddWordTransition(fromState1, StringDecoder.DecodeText("ᒰᓎᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState2.AddWordTransition(fromState1, null, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓖᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓝᓑᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, null, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState1.AddWordTransition(toState2, StringDecoder.DecodeText("ᓗᓎᓡᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState1.AddWordTransition(toState2, StringDecoder.DecodeText("ᓏᓒᓛᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        // A null destination state ends the rule after this word, so toState2 holds the final
        // step.
        toState2.AddWordTransition(null, StringDecoder.DecodeText("ᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState2.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        // The second rule, ID grammarForgui + 2, needs one of two opening words, takes an optional
        // middle word from three choices and needs one of two closing words, giving 2 × 4 × 2 = 16
        // sequences. Only three states are used, so toState2 is not reassigned for this rule.
        ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒼᓊᓟᓎᒮᓖᓊᓒᓕ"), RuleAttributes, grammarForgui + 2);
        fromState2 = ISpeechGrammarRule.InitialState;
        fromState1 = ISpeechGrammarRule.AddState();
        toState1 = ISpeechGrammarRule.AddState();
        if (fromState2 == null)
        {
            Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓜᓊᓟᓎᒉᓎᒖᓖᓊᓒᓕᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }
        fromState2.AddWordTransition(fromState1, StringDecoder.DecodeText("ᒼᓊᓟᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState2.AddWordTransition(fromState1, StringDecoder.DecodeText("ᒯᓒᓕᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓝᓑᓒᓜ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓝᓑᓊᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓝᓑᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        // The null word makes the middle step optional.
        fromState1.AddWordTransition(toState1, null, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState1.AddWordTransition(null, StringDecoder.DecodeText("ᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState1.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        // The third rule, ID grammarForgui + 3, needs one opening word and takes an optional
        // middle word from three choices. Its closing step offers two words or none, giving 1 × 4
        // × 3 = 12 sequences.
        ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒭᓎᓕᓎᓝᓎᒮᓖᓊᓒᓕ"), RuleAttributes, grammarForgui + 3);
        fromState2 = ISpeechGrammarRule.InitialState;
        fromState1 = ISpeechGrammarRule.AddState();
        toState1 = ISpeechGrammarRule.AddState();
        if (fromState2 == null)
        {
            Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓍᓎᓕᓎᓝᓎᒉᓎᒖᓖᓊᓒᓕᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }
        fromState2.AddWordTransition(fromState1, StringDecoder.DecodeText("ᒭᓎᓕᓎᓝᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓝᓑᓒᓜ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓝᓑᓊᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓝᓑᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, null, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState1.AddWordTransition(null, StringDecoder.DecodeText("ᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState1.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        // A null word with a null destination lets the rule end straight from toState1, so in this
        // rule, unlike the others, the closing word is optional.
        toState1.AddWordTransition(null, null, StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        // The fourth rule, ID grammarForgui + 4, has the same two optional opening steps as the
        // first rule but three choices in its third step, giving 3 × 3 × 3 × 2 = 54 sequences.
        ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒵᓊᓜᓝᒮᓖᓊᓒᓕ"), RuleAttributes, grammarForgui + 4);
        fromState2 = ISpeechGrammarRule.InitialState;
        fromState1 = ISpeechGrammarRule.AddState();
        toState1 = ISpeechGrammarRule.AddState();
        toState2 = ISpeechGrammarRule.AddState();
        if (fromState2 == null)
        {
            Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓕᓊᓜᓝᒉᓎᒖᓖᓊᓒᓕᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }
        fromState2.AddWordTransition(fromState1, StringDecoder.DecodeText("ᒻᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState2.AddWordTransition(fromState1, StringDecoder.DecodeText("ᒰᓎᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState2.AddWordTransition(fromState1, null, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓖᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, StringDecoder.DecodeText("ᓝᓑᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        fromState1.AddWordTransition(toState1, null, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState1.AddWordTransition(toState2, StringDecoder.DecodeText("ᓙᓛᓎᓟᓒᓘᓞᓜ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState1.AddWordTransition(toState2, StringDecoder.DecodeText("ᓕᓊᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState1.AddWordTransition(toState2, StringDecoder.DecodeText("ᓙᓛᓒᓘᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState2.AddWordTransition(null, StringDecoder.DecodeText("ᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        toState2.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        // The reply rules are added only when BralerixEnabled is set. Their IDs are fixed and do not
        // follow grammarForgui.
        if (BralerixEnabled)
        {
            // The initial state gets twelve transitions, each going straight to the end of the
            // rule. Each call therefore adds one whole alternative phrase, split into words by the
            // separator argument, and the rule has no intermediate states.
            ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒮᓖᓊᓒᓕ"), RuleAttributes, 3720);
            fromState2 = ISpeechGrammarRule.InitialState;
            if (fromState2 == null)
            {
                Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓛᓎᓙᓕᓢᒉᓎᒖᓖᓊᓒᓕᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
                return false;
            }
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓌᓘᓛᓍᒉᓊᒉᓛᓎᓙᓕᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓎᓗᓍᒉᓊᒉᓛᓎᓙᓕᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᒉᓊᒉᓛᓎᓙᓕᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓛᓒᓝᓎᒉᓊᒉᓛᓎᓙᓕᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒉᓝᓘᒉᓝᓑᓊᓝᒉᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒉᓝᓘᒉᓝᓑᓊᓝᒉᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒉᓝᓘᒉᓝᓑᓊᓝᒉᓎᓖᓊᓒᓕᒉᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒉᓝᓘᒉᓝᓑᓒᓜᒉᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒉᓝᓘᒉᓝᓑᓒᓜᒉᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒉᓝᓘᒉᓝᓑᓒᓜᒉᓎᓖᓊᓒᓕᒉᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒉᓝᓘᒉᓜᓎᓗᓍᓎᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒉᓝᓘᒉᓝᓑᓎᒉᓜᓎᓗᓍᓎᓛ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        }
        // This block tests the same flag as the one above, so the two reply rules are always added
        // together or not at all. It uses the fixed ID 3730.
        if (BralerixEnabled)
        {
            ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒽᓘᒪᓕᓕᒮᓖᓊᓒᓕ"), RuleAttributes, 3730);
            fromState2 = ISpeechGrammarRule.InitialState;
            if (fromState2 == null)
            {
                Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓛᓎᓙᓕᓢᒉᓝᓘᒉᓊᓕᓕᒉᓎᒖᓖᓊᓒᓕᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
                return false;
            }
            // Five alternative phrases, each a single transition from the initial state to the end
            // of the rule.
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓙᓕᓢᒉᓝᓘᒉᓊᓕᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓌᓘᓛᓍᒉᓊᒉᓛᓎᓙᓕᓢᒉᓝᓘᒉᓊᓕᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓎᓗᓍᒉᓊᒉᓛᓎᓙᓕᓢᒉᓝᓘᒉᓊᓕᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᒉᓊᒉᓛᓎᓙᓕᓢᒉᓝᓘᒉᓊᓕᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
            fromState2.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓛᓒᓝᓎᒉᓊᒉᓛᓎᓙᓕᓢᒉᓝᓘᒉᓊᓕᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref PropValue, 1f);
        }
        // Commit compiles the rule changes made above, so it runs before CmdSetRuleState, and
        // activation then applies to the committed rules. Setting State to SGSDisabled afterwards
        // keeps the grammar from producing recognitions until its State is changed again.
        UpdatedGrammarObject.Rules.Commit();
        UpdatedGrammarObject.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
        UpdatedGrammarObject.State = SpeechGrammarState.SGSDisabled;
        return true;
    }

    /// <summary>
    /// Adds one rule whose ID is grammarForgui itself, with no offset, then commits, activates and
    /// disables the grammar in the same order as the other methods. It accepts a different cookie
    /// constant from AddCommandRules. Err gets a message only when the grammar or the initial state
    /// is null.
    /// </summary>
    internal bool AddSingleRule(
        ref ISpeechRecoGrammar UpdatedGrammarObject,
        int cookie,
        ref string Err,
        int grammarForgui)
    {
        Err = StringDecoder.DecodeText("");
        if (UpdatedGrammarObject == null)
        {
            Err = StringDecoder.DecodeText("ᒷᓘᒉᓜᓝᓊᓛᓝᒉᓗᓘᓝᓎᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
            return false;
        }
        // A cookie mismatch returns false with no rule added and Err left at its reset value.
        if (cookie != 6211980)
            return false;

        ISpeechGrammarRule ISpeechGrammarRule = null;
        // The three states sit in an array: index 0 is the initial state, and 1 and 2 are added
        // states. A null destination after index 2 ends the rule.
        ISpeechGrammarRuleState[] ISpeechGrammarRuleState_arr = new ISpeechGrammarRuleState[3];

        object PropValue = StringDecoder.DecodeText("");
        ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᒷᓘᓝᓎ"), RuleAttributes, grammarForgui);
        ISpeechGrammarRuleState_arr[0] = ISpeechGrammarRule.InitialState;
        ISpeechGrammarRuleState_arr[1] = ISpeechGrammarRule.AddState();
        ISpeechGrammarRuleState_arr[2] = ISpeechGrammarRule.AddState();
        if (ISpeechGrammarRuleState_arr[0] == null)
        {
            Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓜᓝᓊᓛᓝᒉᓗᓘᓝᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }
        // Step one requires one of three words. Step two offers two words or an epsilon
        // transition, and step three requires one word, so the rule accepts 3 × 3 × 1 = 9
        // sequences.
        ISpeechGrammarRuleState_arr[0].AddWordTransition(
            ISpeechGrammarRuleState_arr[1],
            StringDecoder.DecodeText("ᒻᓎᓌᓘᓛᓍ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        ISpeechGrammarRuleState_arr[0].AddWordTransition(
            ISpeechGrammarRuleState_arr[1],
            StringDecoder.DecodeText("ᒽᓊᓔᓎ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        ISpeechGrammarRuleState_arr[0].AddWordTransition(
            ISpeechGrammarRuleState_arr[1],
            StringDecoder.DecodeText("ᒼᓝᓊᓛᓝ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        ISpeechGrammarRuleState_arr[1].AddWordTransition(
            ISpeechGrammarRuleState_arr[2],
            StringDecoder.DecodeText("ᓖᓢ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        ISpeechGrammarRuleState_arr[1].AddWordTransition(
            ISpeechGrammarRuleState_arr[2],
            StringDecoder.DecodeText("ᓊ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        // The null word makes the second step optional, so a phrase can go from the first word
        // straight to the last.
        ISpeechGrammarRuleState_arr[1].AddWordTransition(
            ISpeechGrammarRuleState_arr[2],
            null,
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        // A null destination ends the rule after this final required word.
        ISpeechGrammarRuleState_arr[2].AddWordTransition(
            null,
            StringDecoder.DecodeText("ᓗᓘᓝᓎ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        UpdatedGrammarObject.Rules.Commit();
        UpdatedGrammarObject.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
        UpdatedGrammarObject.State = SpeechGrammarState.SGSDisabled;
        return true;
    }

    /// <summary>
    /// Adds three rules: two single-state rules of three whole phrases each, with IDs grammarForgui
    /// + 1 and grammarForgui, and a dictation rule with the fixed ID 4850. It accepts the same
    /// cookie constant as AddSingleRule, and it commits only once, after all three rules are built.
    /// </summary>
    internal bool AddChainRules(
        ref ISpeechRecoGrammar UpdatedGrammarObject,
        int cookie,
        ref string Err,
        int grammarForgui)
    {
        Err = StringDecoder.DecodeText("");
        if (UpdatedGrammarObject == null)
        {
            Err = StringDecoder.DecodeText("ᒷᓘᒉᓌᓘᓗᓝᓒᓗᓞᓎᒉᓗᓘᓝᓎᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
            return false;
        }
        if (cookie != 6211980)
            return false;
        ISpeechGrammarRule ISpeechGrammarRule = null;
        ISpeechGrammarRuleState fromState1 = null;
        object PropValue = StringDecoder.DecodeText("");
        // Every transition from this initial state has a null destination, so each phrase is
        // matched whole and ends the rule.
        ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕᒷᓘᓝᓎ"), RuleAttributes, grammarForgui + 1);
        fromState1 = ISpeechGrammarRule.InitialState;
        if (fromState1 == null)
        {
            Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓌᓊᓗᓌᓎᓕᒉᓗᓘᓝᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }
        fromState1.AddWordTransition(
            null,
            StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕᒉᓗᓘᓝᓎ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        fromState1.AddWordTransition(
            null,
            StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕᒉᓝᓑᓎᒉᓗᓘᓝᓎ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        fromState1.AddWordTransition(
            null,
            StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕᒉᓖᓢᒉᓗᓘᓝᓎ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        // This rule takes grammarForgui itself as its ID, one below the previous rule. It has the
        // same single-state, three-phrase shape.
        ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒼᓊᓟᓎᒷᓘᓝᓎ"), RuleAttributes, grammarForgui);
        fromState1 = ISpeechGrammarRule.InitialState;
        if (fromState1 == null)
        {
            Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓜᓊᓟᓎᒉᓗᓘᓝᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }
        fromState1.AddWordTransition(
            null,
            StringDecoder.DecodeText("ᒼᓊᓟᓎᒉᓗᓘᓝᓎ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        fromState1.AddWordTransition(
            null,
            StringDecoder.DecodeText("ᒼᓊᓟᓎᒉᓝᓑᓎᒉᓗᓘᓝᓎ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        fromState1.AddWordTransition(
            null,
            StringDecoder.DecodeText("ᒼᓊᓟᓎᒉᓖᓢᒉᓗᓘᓝᓎ"),
            StringDecoder.DecodeText("ᒉ"),
            WordType,
            StringDecoder.DecodeText(""),
            0,
            ref PropValue,
            1f);
        // The dictation rule has the fixed ID 4850. It is built as a chain of states joined by
        // dictation transitions, so one match can take a run of free-form dictated words.
        ISpeechGrammarRule = UpdatedGrammarObject.Rules.Add(StringDecoder.DecodeText("ᒷᓘᓝᓎᒭᓒᓌᓝᓊᓝᓒᓘᓗ"), RuleAttributes, 4850);
        fromState1 = ISpeechGrammarRule.InitialState;
        if (fromState1 == null)
        {
            Err = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓗᓘᓝᓎᒉᓍᓒᓌᓝᓊᓝᓒᓘᓗᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
            return false;
        }
        // num sets the length of the chain. The loop adds num - 1 states, at indices 0 through num
        // - 2, and num dictation transitions; the pass at index num - 1 adds no state, so that
        // array slot stays null. Trace with num = 3: index 0 adds arr[0] and links the initial
        // state to it, index 1 adds arr[1] and links arr[0] to it, and index 2 links arr[1] to the
        // end, three dictation transitions in all. With num = 255 that gives 254 added states and
        // 255 dictation transitions.
        int num = 255;
        ISpeechGrammarRuleState[] ISpeechGrammarRuleState_arr = new ISpeechGrammarRuleState[num];
        for (int index = 0; index < num; ++index)
        {
            // The first pass links from the initial state, which is not in the array, so it is
            // handled apart from the general case.
            if (index == 0)
            {
                ISpeechGrammarRuleState_arr[index] = ISpeechGrammarRule.AddState();
                fromState1.AddSpecialTransition(
                    ISpeechGrammarRuleState_arr[0],
                    SpeechSpecialTransitionType.SSTTDictation,
                    StringDecoder.DecodeText(""),
                    0,
                    ref PropValue,
                    1f);
                // Each state in the chain, the initial one included, also gets a word transition
                // with a null destination. This gives the rule an exit at that point besides the
                // next dictation step.
                fromState1.AddWordTransition(
                    null,
                    StringDecoder.DecodeText(""),
                    StringDecoder.DecodeText("ᒉ"),
                    WordType,
                    StringDecoder.DecodeText(""),
                    0,
                    ref PropValue,
                    1f);
            }
            else if (index == num - 1)
            {
                // The last pass adds no new state. The last added state, arr[num - 2], gets its
                // dictation transition and its word transition both to the end of the rule, which
                // closes the chain.
                ISpeechGrammarRuleState_arr[index - 1].AddSpecialTransition(
                    null,
                    SpeechSpecialTransitionType.SSTTDictation,
                    StringDecoder.DecodeText(""),
                    0,
                    ref PropValue,
                    1f);
                ISpeechGrammarRuleState_arr[index - 1].AddWordTransition(
                    null,
                    StringDecoder.DecodeText(""),
                    StringDecoder.DecodeText("ᒉ"),
                    WordType,
                    StringDecoder.DecodeText(""),
                    0,
                    ref PropValue,
                    1f);
            }
            else
            {
                // In the general case the loop adds state index and links the previous state to it
                // by dictation. The previous state always exists here because the pass before
                // added it.
                ISpeechGrammarRuleState_arr[index] = ISpeechGrammarRule.AddState();
                ISpeechGrammarRuleState_arr[index - 1].AddSpecialTransition(
                    ISpeechGrammarRuleState_arr[index],
                    SpeechSpecialTransitionType.SSTTDictation,
                    StringDecoder.DecodeText(""),
                    0,
                    ref PropValue,
                    1f);
                ISpeechGrammarRuleState_arr[index - 1].AddWordTransition(
                    null,
                    StringDecoder.DecodeText(""),
                    StringDecoder.DecodeText("ᒉ"),
                    WordType,
                    StringDecoder.DecodeText(""),
                    0,
                    ref PropValue,
                    1f);
            }
        }
        // The same commit, activate and disable order as the other methods.
        UpdatedGrammarObject.Rules.Commit();
        UpdatedGrammarObject.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
        UpdatedGrammarObject.State = SpeechGrammarState.SGSDisabled;
        return true;
    }
}
