/*
 * Builds a two-rule speech command grammar on a recognition grammar supplied by the caller.
 * BuildGrammar first fills an inner rule with one alternative per ItemPhrases row, each carrying a
 * property value. It then chains seven states into an outer rule: a question phrase, optional
 * connecting words, and two references to the inner rule, so one utterance names two items. Every
 * stored string passes through StringDecoder.DecodeText before it reaches SAPI. Both tables are
 * static and read-only, and the method keeps no state between calls.
 */
using SpeechLib;

internal partial class SpeechGrammarBuilder
{
    /// <summary>
    /// Each row describes one item. Element 0, when not null, is the value stored with the
    /// transition. Element 1, when present, is the text actually spoken, and a one-element row uses
    /// its single string for both. A row whose element 0 is null keeps the value set by the row
    /// before it, so two spoken forms map to one value.
    /// </summary>
    private static readonly string[][] ItemPhrases = new string[][]
    {
        new string[] { "ᒪᓏᓐᓑᓊᓗᓒᓜᓝᓊᓗ" },
        new string[] { "ᒪᓕᓋᓊᓗᓒᓊ" },
        new string[] { "ᒪᓕᓐᓎᓛᓒᓊ" },
        new string[] { "ᒪᓗᓍᓘᓛᓛᓊ" },
        new string[] { "ᒪᓗᓐᓘᓕᓊ" },
        new string[] { "ᒪᓛᓐᓎᓗᓝᓒᓗᓊ" },
        new string[] { "ᒪᓛᓞᓋᓊ" },
        new string[] { "ᒪᓞᓜᓝᓛᓊᓕᓒᓊ" },
        new string[] { "ᒪᓞᓜᓝᓛᓒᓊ" },
        new string[] { "ᒫᓊᓑᓛᓊᓒᓗ" },
        new string[] { "ᒫᓊᓗᓐᓕᓊᓍᓎᓜᓑ" },
        new string[] { "ᒫᓊᓛᓋᓊᓍᓘᓜ" },
        new string[] { "ᒫᓎᓕᓐᓒᓞᓖ" },
        new string[] { "ᒫᓎᓕᓒᓣᓎ" },
        new string[] { "ᒫᓎᓛᓖᓞᓍᓊ" },
        new string[] { "ᒫᓑᓞᓝᓊᓗ" },
        new string[] { "ᒫᓘᓕᓒᓟᓒᓊᓗ", "ᓋᓘᓕᓒᓟᓒᓊᓗ" },
        new string[] { "ᒫᓘᓝᓜᓠᓊᓗᓊ" },
        new string[] { "ᒫᓛᓊᓣᓒᓕ" },
        new string[] { "ᒮᓗᓐᓕᓊᓗᓍ" },
        new string[] { "ᒾᓗᓒᓝᓎᓍᒉᒴᓒᓗᓐᓍᓘᓗ", "ᒾᓗᓒᓝᓎᓍᒉᒴᓒᓗᓐᓍᓘᓖ" },
        new string[] { "ᒾᒴ", "ᒾᒗᒴᒗ" },
        new string[] { "ᒰᓛᓎᓊᓝᒉᒫᓛᓒᓝᓊᓒᓗ" },
        new string[] { "ᒫᓛᓞᓗᓎᓒ" },
        new string[] { "ᒫᓞᓛᓞᓗᓍᓒ" },
        new string[] { "ᒬᓊᓖᓋᓘᓍᓒᓊ" },
        new string[] { "ᒬᓊᓗᓊᓍᓊ" },
        new string[] { "ᒬᓊᓙᓎᒉᒿᓎᓛᓍᓎ" },
        new string[] { "ᒬᓊᓢᓖᓊᓗᒉᒲᓜᓕᓊᓗᓍᓜ" },
        new string[] { "ᒬᓑᓒᓕᓎ" },
        new string[] { "ᒬᓑᓒᓗᓊ" },
        new string[] { "ᒬᓘᓕᓘᓖᓋᓒᓊ" },
        new string[] { "ᒬᓘᓖᓘᓛᓘᓜ" },
        new string[] { "ᒬᓘᓜᓝᓊᒉᒻᓒᓌᓊ" },
        new string[] { "ᒬᓛᓘᓊᓝᓒᓊ" },
        new string[] { "ᒬᓞᓋᓊ" },
        new string[] { "ᒬᓢᓙᓛᓞᓜ" },
        new string[] { "ᒬᓣᓎᓌᓑᒉᒻᓎᓒᓗᓝᓎᓛᓗᓊᓕ" },
        new string[] { "ᒭᓎᓗᓖᓊᓛᓔ" },
        new string[] { "ᒭᓒᓓᓒᓋᓘᓞᓝᓒ" },
        new string[] { "ᒭᓘᓖᓒᓗᓒᓌᓊᓗᒉᒻᓎᓒᓗᓝᓎᓛᓗᓊᓕ" },
        new string[] { "ᒷᓎᓝᓑᓎᓛᓕᓊᓗᓍᓜ" },
        new string[] { "ᒮᓊᓜᓝᒉᒬᓊᓛᓒᓋᓋᓎᓊᓗ" },
        new string[] { "ᒮᓌᓞᓊᓍᓘᓛ" },
        new string[] { "ᒮᓐᓢᓙᓝ" },
        new string[] { "ᒮᓕᒉᒼᓊᓕᓟᓊᓍᓘᓛ" },
        new string[] { "ᒮᓜᓝᓘᓗᓒᓊ" },
        new string[] { "ᒮᓝᓑᓒᓘᓙᓒᓊ" },
        new string[] { "ᒮᓞᓛᓘ" },
        new string[] { "ᒯᓊᓕᓔᓕᓊᓗᓍᒉᒲᓜᓕᓊᓗᓍᓜ" },
        new string[] { "ᒯᓒᓓᓒ" },
        new string[] { "ᒯᓒᓗᓕᓊᓗᓍ" },
        new string[] { "ᒯᓛᓊᓗᓌᓎ" },
        new string[] { "ᒰᓊᓖᓋᓒᓊ" },
        new string[] { "ᒰᓎᓛᓖᓊᓗᓢ" },
        new string[] { "ᒰᓑᓊᓗᓊ" },
        new string[] { "ᒰᓒᓋᓛᓊᓕᓝᓊᓛ" },
        new string[] { "ᒰᓛᓎᓎᓌᓎ" },
        new string[] { "ᒰᓞᓊᓝᓎᓖᓊᓕᓊ" },
        new string[] { "ᒰᓞᓒᓗᓎᓊ" },
        new string[] { "ᒰᓞᓢᓊᓗᓊ" },
        new string[] { "ᒱᓊᓒᓝᓒ" },
        new string[] { "ᒱᓘᓗᓍᓞᓛᓊᓜ" },
        new string[] { "ᒱᓘᓗᓐᒉᒴᓘᓗᓐ" },
        new string[] { "ᒱᓞᓗᓐᓊᓛᓢ" },
        new string[] { "ᒲᓌᓎᓕᓊᓗᓍ" },
        new string[] { "ᒲᓗᓍᓒᓊ" },
        new string[] { "ᒲᓗᓍᓘᓗᓎᓜᓒᓊ" },
        new string[] { "ᒲᓛᓊᓚ" },
        new string[] { "ᒲᓛᓎᓕᓊᓗᓍ" },
        new string[] { "ᒲᓜᓛᓊᓎᓕ" },
        new string[] { "ᒲᓝᓊᓕᓢ" },
        new string[] { "ᒳᓊᓖᓊᓒᓌᓊ" },
        new string[] { "ᒳᓊᓙᓊᓗ" },
        new string[] { "ᒳᓘᓛᓍᓊᓗ" },
        new string[] { "ᒴᓊᓣᓊᓔᓑᓜᓝᓊᓗ" },
        new string[] { "ᒴᓎᓗᓢᓊ" },
        new string[] { "ᒴᓘᓛᓎᓊ" },
        new string[] { "ᒴᓞᓠᓊᓒᓝ" },
        new string[] { "ᒵᓊᓘᓜ" },
        new string[] { "ᒵᓊᓝᓟᓒᓊ" },
        new string[] { "ᒵᓎᓋᓊᓗᓘᓗ" },
        new string[] { "ᒵᓎᓜᓘᓝᓑᓘ" },
        new string[] { "ᒵᓒᓋᓎᓛᓒᓊ" },
        new string[] { "ᒵᓒᓋᓢᓊ" },
        new string[] { "ᒵᓒᓝᓑᓞᓊᓗᓒᓊ" },
        new string[] { "ᒵᓞᓡᓎᓖᓋᓘᓞᓛᓐ" },
        new string[] { "ᒶᓊᓌᓊᓞ" },
        new string[] { "ᒶᓊᓌᓎᓍᓘᓗᓒᓊ" },
        new string[] { "ᒶᓊᓕᓊᓐᓊ" },
        new string[] { "ᒶᓊᓕᓊᓠᓒᒉᒴᓠᓊᓌᓑᓊ" },
        new string[] { "ᒶᓊᓕᓊᓢᓜᓒᓊ" },
        new string[] { "ᒶᓊᓕᓍᓒᓟᓎᓜ" },
        new string[] { "ᒶᓊᓕᓝᓊ" },
        new string[] { "ᒶᓊᓞᓛᓒᓝᓊᓗᓒᓊ" },
        new string[] { "ᒶᓊᓞᓛᓒᓝᓒᓞᓜ" },
        new string[] { "ᒶᓎᓡᓒᓌᓘ" },
        new string[] { "ᒶᓘᓕᓍᓘᓟᓊ" },
        new string[] { "ᒶᓘᓗᓐᓘᓕᓒᓊ" },
        new string[] { "ᒶᓘᓛᓘᓌᓌᓘ" },
        new string[] { "ᒶᓘᓣᓊᓖᓋᓒᓚᓞᓎ" },
        new string[] { "ᒶᓢᓊᓗᓖᓊᓛ" },
        new string[] { "ᒷᓊᓖᓒᓋᓒᓊ" },
        new string[] { "ᒷᓎᓙᓊᓕ" },
        new string[] { "ᒷᓎᓠᒉᓃᓎᓊᓕᓊᓗᓍ" },
        new string[] { "ᒷᓒᓌᓊᓛᓊᓐᓞᓊ" },
        new string[] { "ᒷᓒᓐᓎᓛᓒᓊ" },
        new string[] { "ᒷᓘᓛᓝᓑᒉᒴᓘᓛᓎᓊ" },
        new string[] { "ᒷᓘᓛᓠᓊᓢ" },
        new string[] { "ᒸᓖᓊᓗ" },
        new string[] { "ᒹᓊᓔᓒᓜᓝᓊᓗ" },
        new string[] { "ᒹᓊᓗᓊᓖᓊ" },
        new string[] { "ᒹᓊᓙᓞᓊᒉᒷᓎᓠᒉᒰᓞᓒᓗᓎᓊ" },
        new string[] { "ᒹᓊᓛᓊᓐᓞᓊᓢ" },
        new string[] { "ᒹᓎᓛᓞ" },
        new string[] { "ᒹᓑᓒᓕᓒᓙᓙᓒᓗᓎᓜ" },
        new string[] { "ᒹᓘᓕᓊᓗᓍ" },
        new string[] { "ᒹᓘᓛᓝᓞᓐᓊᓕ" },
        new string[] { "ᒺᓊᓝᓊᓛ" },
        new string[] { "ᒻᓘᓖᓊᓗᓒᓊ" },
        new string[] { "ᒻᓞᓜᓜᓒᓊ" },
        new string[] { "ᒼᓊᓖᓘᓊ" },
        new string[] { "ᒼᓊᓘᒉᒽᓘᓖᓎ" },
        new string[] { "ᒼᓊᓞᓍᓒᒉᒪᓛᓊᓋᓒᓊ" },
        new string[] { "ᒼᓎᓢᓌᓑᓎᓕᓕᓎᓜ" },
        new string[] { "ᒼᓒᓎᓛᓛᓊᒉᒵᓎᓘᓗᓎ" },
        new string[] { "ᒼᓒᓗᓐᓊᓙᓘᓛᓎ" },
        new string[] { "ᒼᓕᓘᓟᓊᓔᓒᓊ" },
        new string[] { "ᒼᓕᓘᓟᓎᓗᓒᓊ" },
        new string[] { "ᒼᓘᓕᓘᓖᓘᓗᒉᒲᓜᓕᓊᓗᓍᓜ" },
        new string[] { "ᒼᓘᓖᓊᓕᓒᓊ" },
        new string[] { "ᒼᓘᓞᓝᓑᒉᒪᓏᓛᓒᓌᓊ" },
        new string[] { "ᒼᓙᓊᓒᓗ" },
        new string[] { "ᒼᓛᓒᒉᒵᓊᓗᓔᓊ" },
        new string[] { "ᒼᓝᒉᒱᓎᓕᓎᓗᓊ", "ᒼᓝᒗᒉᒱᓎᓕᓎᓗᓊ" },
        new string[] { "ᒼᓞᓍᓊᓗ" },
        new string[] { "ᒼᓞᓛᓒᓗᓊᓖᓎ" },
        new string[] { "ᒼᓠᓊᓣᓒᓕᓊᓗᓍ" },
        new string[] { "ᒼᓠᓎᓍᓎᓗ" },
        new string[] { "ᒼᓠᓒᓝᓣᓎᓛᓕᓊᓗᓍ" },
        new string[] { "ᒼᓢᓛᓒᓊ" },
        new string[] { "ᒽᓊᓒᓠᓊᓗ" },
        new string[] { "ᒽᓊᓗᓣᓊᓗᓒᓊ" },
        new string[] { "ᒽᓑᓊᓒᓕᓊᓗᓍ" },
        new string[] { "ᒽᓘᓗᓐᓊ" },
        new string[] { "ᒽᓛᓒᓗᓒᓍᓊᓍ" },
        new string[] { "ᒽᓞᓗᓒᓜᓒᓊ" },
        new string[] { "ᒽᓞᓛᓔᓎᓢ" },
        new string[] { "ᒾᓗᓒᓝᓎᓍᒉᒼᓝᓊᓝᓎᓜ" },
        new string[] { null, "ᒽᓑᓎᒉᒾᓗᓒᓝᓎᓍᒉᒼᓝᓊᓝᓎᓜ" },
        new string[] { "ᒾᒼ", "ᒾᒗᒼᒗ" },
        new string[] { "ᒾᒼᒪ", "ᒾᒗᒼᒗᒪᒗ" },
        new string[] { "ᒾᒪᒮ", "ᒾᒗᒪᒗᒮᒗ" },
        new string[] { "ᒾᓗᓒᓝᓎᓍᒉᒪᓛᓊᓋᒉᒮᓖᓒᓛᓊᓝᓎᓜ" },
        new string[] { "ᒾᓐᓊᓗᓍᓊ" },
        new string[] { "ᒾᓔᓛᓊᓒᓗᓎ" },
        new string[] { "ᒾᓣᓋᓎᓔᓒᓜᓝᓊᓗ" },
        new string[] { "ᒿᓊᓗᓞᓊᓝᓞ" },
        new string[] { "ᒿᓎᓗᓎᓣᓞᓎᓕᓊ" },
        new string[] { "ᒿᓒᓎᓝᓗᓊᓖ" },
        new string[] { "ᓂᓎᓖᓎᓗ" },
        new string[] { "ᓂᓞᓐᓘᓜᓕᓊᓟᓞᓊ" },
        new string[] { "ᓃᓊᓖᓋᓒᓊ" },
        new string[] { "ᓃᓒᓖᓋᓊᓋᓠᓎ" },
    };

    /// <summary>
    /// Each string becomes a single word transition out of the outer rule's start state, so all
    /// eight alternatives reach the same second state.
    /// </summary>
    private static readonly string[] QuestionPhrases = new string[]
    {
        "ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓎᓡᓌᓑᓊᓗᓐᓎ",
        "ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓛᓊᓝᓎ",
        "ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓎᓡᓌᓑᓊᓗᓐᓎᒉᓛᓊᓝᓎ",
        "ᓀᓑᓊᓝᒉᓒᓜᒉᓝᓑᓎᒉᓎᓡᓌᓑᓊᓗᓐᓎᒉᓛᓊᓝᓎ",
        "ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓎᓡᓌᓑᓊᓗᓐᓎ",
        "ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓛᓊᓝᓎ",
        "ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓎᓡᓌᓑᓊᓗᓐᓎᒉᓛᓊᓝᓎ",
        "ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓎᓡᓌᓑᓊᓗᓐᓎᒉᓛᓊᓝᓎ",
    };

    /// <summary>
    /// Returns true only when the grammar is non-null, the key matches and every needed state
    /// exists. ruleId labels only the outer rule, while the inner item rule always uses id 0.
    /// </summary>
    internal bool BuildGrammar(ref ISpeechRecoGrammar grammar, int accessKey, ref string errorMessage, int ruleId)
    {
        // Clearing the message first means a return after the key check still reports empty text
        // rather than a stale caller value.
        errorMessage = string.Empty;
        if (grammar == null)
        {
            errorMessage = StringDecoder.DecodeText("ᒷᓘᒉᓖᓊᓒᓗᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
            return false;
        }
        // A key mismatch returns false with no message, unlike the null-grammar and state
        // failures.
        if (accessKey != 26061948)
        {
            return false;
        }
        ISpeechGrammarRule rule1 = null;
        ISpeechGrammarRule rule2 = null;
        ISpeechGrammarRuleState state1 = null;
        // Passed by ref as the property value of each transition. For the item rule it carries the
        // item's value, and the loop updates it row by row.
        object oInitialValue = string.Empty;
        // The inner rule is reached only through the two rule transitions added to the outer rule
        // below.
        rule1 = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓞᓛᓛᓎᓗᓌᓢᒬᓘᓞᓗᓝᓛᓒᓎᓜ"), DefaultRuleAttributes, 0);
        state1 = rule1.InitialState;
        if (state1 == null)
        {
            errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓌᓘᓞᓗᓝᓛᓢᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
            return false;
        }
        // Decoded once and passed to every word transition as the separator that splits a phrase
        // into words.
        string separator = StringDecoder.DecodeText("ᒉ");
        foreach (string[] phrase in ItemPhrases)
        {
            // With a null first element the value from the previous iteration stays. For example,
            // a row {null, X} after a row {A} makes X recognised with A's value.
            if (phrase[0] != null)
            {
                oInitialValue = StringDecoder.DecodeText(phrase[0]);
            }
            // Uses the spoken form from element 1 when the row has one, and otherwise the same
            // text used for the value.
            string word = phrase.Length > 1 ? phrase[1] : phrase[0];
            // A null destination ends the rule after this one phrase, so each use of the inner
            // rule matches exactly one item.
            state1.AddWordTransition(null, StringDecoder.DecodeText(word), separator, WordType, "", 0, ref oInitialValue, 1f);
        }

        // The outer rule takes the caller's ruleId and RuleAttributes, unlike the inner rule's id
        // 0 and DefaultRuleAttributes.
        rule2 = grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓞᓛᓛᓎᓗᓌᓢᒮᓡᓌᓑᓊᓗᓐᓎ"), RuleAttributes, ruleId);
        state1 = rule2.InitialState;
        // The six added states plus the initial state form a linear chain from state1 to state7,
        // and each step below links one pair.
        ISpeechGrammarRuleState state2 = rule2.AddState();
        ISpeechGrammarRuleState state3 = rule2.AddState();
        ISpeechGrammarRuleState state4 = rule2.AddState();
        ISpeechGrammarRuleState state5 = rule2.AddState();
        ISpeechGrammarRuleState state6 = rule2.AddState();
        ISpeechGrammarRuleState state7 = rule2.AddState();
        // If any state is missing the chain would break, so the method stops before adding
        // transitions and sets a message.
        if (state1 == null || state2 == null || state3 == null || state4 == null || state5 == null || state6 == null || state7 == null)
        {
            errorMessage = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓌᓞᓛᓛᓎᓗᓌᓢᒉᓎᓡᓌᓑᓊᓗᓐᓎᒉᓛᓊᓝᓎᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ");
            return false;
        }
        // Reset so the question and connector transitions do not carry the value left by the last
        // item row.
        oInitialValue = string.Empty;
        foreach (string question in QuestionPhrases)
        {
            state1.AddWordTransition(state2, StringDecoder.DecodeText(question), separator, WordType, "", 0, ref oInitialValue, 1f);
        }
        // Three word alternatives plus an empty word lead from state2 to state3. The empty
        // transition lets the utterance skip this step.
        state2.AddWordTransition(state3, StringDecoder.DecodeText("ᓋᓎᓝᓠᓎᓎᓗ"), separator, WordType, "", 0, ref oInitialValue, 1f);
        state2.AddWordTransition(state3, StringDecoder.DecodeText("ᓏᓘᓛ"), separator, WordType, "", 0, ref oInitialValue, 1f);
        state2.AddWordTransition(state3, StringDecoder.DecodeText("ᓏᓛᓘᓖ"), separator, WordType, "", 0, ref oInitialValue, 1f);
        state2.AddWordTransition(state3, "", separator, WordType, "", 0, ref oInitialValue, 1f);
        // The same optional pattern applies here: one word or nothing.
        state3.AddWordTransition(state4, StringDecoder.DecodeText("ᓝᓑᓎ"), separator, WordType, "", 0, ref oInitialValue, 1f);
        state3.AddWordTransition(state4, "", separator, WordType, "", 0, ref oInitialValue, 1f);
        // The first item is matched by embedding the inner rule between state4 and state5.
        state4.AddRuleTransition(state5, rule1, "", 0, ref oInitialValue, 1f);
        // This is an optional connector between the two items, with two word choices or nothing.
        state5.AddWordTransition(state6, StringDecoder.DecodeText("ᓊᓗᓍ"), separator, WordType, "", 0, ref oInitialValue, 1f);
        state5.AddWordTransition(state6, StringDecoder.DecodeText("ᓝᓘ"), separator, WordType, "", 0, ref oInitialValue, 1f);
        state5.AddWordTransition(state6, "", separator, WordType, "", 0, ref oInitialValue, 1f);
        state6.AddWordTransition(state7, StringDecoder.DecodeText("ᓝᓑᓎ"), separator, WordType, "", 0, ref oInitialValue, 1f);
        state6.AddWordTransition(state7, "", separator, WordType, "", 0, ref oInitialValue, 1f);
        // The second item ends the rule through a null destination. A full path is: question,
        // optional word, optional word, item, optional connector, optional word, item.
        state7.AddRuleTransition(null, rule1, "", 0, ref oInitialValue, 1f);
        // Commit comes after all rules and transitions exist, because the rule state change below
        // acts on the committed rules.
        grammar.Rules.Commit();
        // Rule activation is set after the commit; the empty name activates every top-level rule.
        grammar.CmdSetRuleState("", SpeechRuleState.SGDSActive);
        // The grammar as a whole is left disabled after its rules are activated, so success
        // returns with the grammar's state set to disabled.
        grammar.State = SpeechGrammarState.SGSDisabled;
        return true;
    }
}
