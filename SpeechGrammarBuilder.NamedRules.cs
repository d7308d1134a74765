/*
 * Builds recognition rules into a SAPI ISpeechRecoGrammar that is passed by reference, with one
 * method for each group of rules. Each method resets the @if message and returns false when the
 * grammar is null or when ex does not equal that method's own fixed number. It then adds rules
 * whose IDs start at @in and rise by one for each extra rule. Every rule is filled with word
 * transitions from its initial state, sometimes through added intermediate states, using the
 * class's RuleAttributes and WordType and one property value passed by ref. Each method then
 * commits the rules, calls CmdSetRuleState with SGDSActive and sets the grammar State to
 * SGSDisabled, so the grammar comes back committed but switched off.
 */
using System;
using SpeechLib;

partial class SpeechGrammarBuilder
{
    internal bool TryAddNamedRule(ref SpeechLib.ISpeechRecoGrammar @do, int ex, ref string @if, int @in, string @is)
    {

        // проверяем входные данные
        @if = StringDecoder.DecodeText("");
        // A null grammar is reported through @if, while the ex check below returns false without a
        // message, leaving @if at its reset value.
        if (@do == null) { @if = StringDecoder.DecodeText("ᒷᓘᒉᒲᓗᓝᓎᓛᓛᓞᓙᓝᒉᒰᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ"); return false; }
        if (ex != 6261948) return false;

        // грамматическое правило и состояние
        ISpeechGrammarRule rule = null;
        ISpeechGrammarRuleState initialState = null;
        // One boxed property value is shared by ref across every transition in the method, each
        // with property ID 0 and weight 1.0.
        object propVal = StringDecoder.DecodeText("");

        // добавляем правило команды
        try
        {
            // добавляем правило
            rule = @do.Rules.Add(this.RuleName, this.RuleAttributes, @in);

            // получаем начальное состояние
            initialState = rule.InitialState;
            // Without an initial state nothing can be attached, so the method returns false before
            // Commit is ever reached.
            if (initialState == null) { @if = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒲᓗᓝᓎᓛᓛᓞᓙᓝᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ"); return false; }

            // переходы правила
            if (@is != StringDecoder.DecodeText("") && @is.ToUpper() != StringDecoder.DecodeText("ᒹᒪᒵ"))
            {
                // Three forms of @is are added: the bare text, a fixed prefix plus @is, and @is
                // plus a fixed suffix. Because the guard compares @is.ToUpper() against a fixed
                // literal, that literal is rejected in any letter case. A null destination ends
                // the rule after this word, so each alternative is a complete utterance on its
                // own.
                initialState.AddWordTransition(null, @is, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
                initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓝᓘᓙᒉ") + @is, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
                initialState.AddWordTransition(null, @is + StringDecoder.DecodeText("ᒉᓜᓝᓘᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            }
            // These six alternatives are added whatever @is holds, so the rule still has
            // transitions when the @is block is skipped.
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒹᓊᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓝᓘᓙᒉᒹᓊᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒹᓊᓕᒉᓜᓝᓘᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓊᓕᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒺᓞᓒᓎᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓑᓞᓝᒉᓞᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

            // сохраняем изменения
            @do.Rules.Commit();
            // Rule edits take effect only after Commit, so Commit comes before activation. Setting
            // State to SGSDisabled afterwards leaves the grammar built but inactive until a caller
            // changes State.
            @do.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
            @do.State = SpeechGrammarState.SGSDisabled;

        }
        catch (System.Exception ex1)
        {
            // A failure anywhere in the try, including Add or Commit, is logged with the full
            // exception text, while the caller only sees false and a generic message in @if.
            Logger.Log(StringDecoder.DecodeText("ᒶᓊᓔᓎᒲᓗᓝᓎᓛᓛᓞᓙᓝᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex1.ToString());
            @if = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓒᓗᓝᓎᓛᓛᓞᓙᓝᒉᓐᓛᓊᓖᓖᓊᓛᒗ");
            return false;
        }

        // возвращаем значение
        return true;

    }

    internal bool AddCommandRules(ref SpeechLib.ISpeechRecoGrammar @do, int ex, ref string @if, int @in)
    {

        // проверяем входные данные
        @if = StringDecoder.DecodeText("");
        if (@do == null) { @if = StringDecoder.DecodeText("ᒷᓘᒉᒷᓊᓟᓒᓐᓊᓝᒉᒰᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ"); return false; }
        // The contract is the same as in TryAddNamedRule but with its own fixed ex value, and a
        // mismatch returns false without a message.
        if (ex != 6244976) return false;

        // грамматическое правило и состояние
        ISpeechGrammarRule rule = null;
        ISpeechGrammarRuleState initialState = null;
        // Only the fourth rule uses waitState, while rule and initialState are reassigned for each
        // new rule.
        ISpeechGrammarRuleState waitState = null;
        object propVal = StringDecoder.DecodeText("");

        // добавляем правила
        try
        {
            // создаем первое правило
            rule = @do.Rules.Add(StringDecoder.DecodeText("ᒼᓔᓒᓙᒪᓑᓎᓊᓍ"), this.RuleAttributes, @in);
            // получаем начальное состояние
            initialState = rule.InitialState;
            if (initialState == null) { @if = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒼᓔᓒᓙᒉᒪᓑᓎᓊᓍᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ"); return false; }
            // переходы правила
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᒉᓏᓘᓛᓠᓊᓛᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒳᓞᓖᓙᒉᓏᓘᓛᓠᓊᓛᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓔᓒᓙᒉᓏᓘᓛᓠᓊᓛᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒳᓞᓖᓙᒉᓊᓑᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓔᓒᓙᒉᓊᓑᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

            // создаем второе правило
            rule = @do.Rules.Add(StringDecoder.DecodeText("ᒼᓔᓒᓙᒫᓊᓌᓔ"), this.RuleAttributes, @in + 1);
            // получаем начальное состояние
            initialState = rule.InitialState;
            if (initialState == null) { @if = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒼᓔᓒᓙᒉᒫᓊᓌᓔᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ"); return false; }
            // переходы правила
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒫᓊᓌᓔᒉᓞᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒰᓘᒉᓋᓊᓌᓔ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒳᓞᓖᓙᒉᓋᓊᓌᓔ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓔᓒᓙᒉᓋᓊᓌᓔ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

            // создаем третье правило
            rule = @do.Rules.Add(StringDecoder.DecodeText("ᒷᓎᓡᓝᒲᓝᓎᓖ"), this.RuleAttributes, @in + 2);
            // получаем начальное состояние
            initialState = rule.InitialState;
            if (initialState == null) { @if = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒷᓎᓡᓝᒉᒲᓝᓎᓖᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ"); return false; }
            // переходы правила
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓡᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᓎᓙᓒᓜᓘᓍᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᓙᓘᓍᓌᓊᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᓜᓘᓗᓐ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(null, StringDecoder.DecodeText("ᒷᓎᓡᓝᒉᓛᓎᓌᓘᓛᓍᓒᓗᓐ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

            // создаем четвертое правило
            rule = @do.Rules.Add(StringDecoder.DecodeText("ᒹᓛᓎᓟᓒᓘᓞᓜᒲᓝᓎᓖ"), this.RuleAttributes, @in + 3);
            // получаем начальное состояние
            initialState = rule.InitialState;
            // AddState creates an intermediate node in the fourth rule, so a match needs two words
            // in order.
            waitState = rule.AddState();
            if (initialState == null) { @if = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᓛᓎᓟᓒᓘᓞᓜᒉᒲᓝᓎᓖᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ"); return false; }
            // переходы правила
            initialState.AddWordTransition(waitState, StringDecoder.DecodeText("ᒹᓛᓎᓟᓒᓘᓞᓜ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            // These transitions lead to waitState instead of ending the rule, so none of these
            // words is a complete utterance on its own.
            initialState.AddWordTransition(waitState, StringDecoder.DecodeText("ᒵᓊᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            initialState.AddWordTransition(waitState, StringDecoder.DecodeText("ᒵᓊᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            // Each of the five words out of waitState ends the rule, so any word leading into
            // waitState can be followed by any one of these five.
            waitState.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            waitState.AddWordTransition(null, StringDecoder.DecodeText("ᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            waitState.AddWordTransition(null, StringDecoder.DecodeText("ᓎᓙᓒᓜᓘᓍᓎ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            waitState.AddWordTransition(null, StringDecoder.DecodeText("ᓙᓘᓍᓌᓊᓜᓝ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
            waitState.AddWordTransition(null, StringDecoder.DecodeText("ᓜᓘᓗᓐ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

            // сохраняем изменения
            @do.Rules.Commit();
            @do.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
            @do.State = SpeechGrammarState.SGSDisabled;

        }
        catch (System.Exception ex1)
        {
            // The failure path matches TryAddNamedRule: the full exception text goes to the log, a
            // generic message goes to @if, and the caller gets false.
            Logger.Log(StringDecoder.DecodeText("ᒶᓊᓔᓎᒷᓊᓟᓒᓐᓊᓝᓎᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex1.ToString());
            @if = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓗᓊᓟᓒᓐᓊᓝᓎᒉᓐᓛᓊᓖᓖᓊᓛᒗ");
            return false;
        }

        // возвращаем значение
        return true;

    }

    internal bool AddPhraseRules(ref SpeechLib.ISpeechRecoGrammar @do, int ex, ref string @if, int @in)
    {

        // проверяем входные данные
        @if = StringDecoder.DecodeText("");
        if (@do == null) { @if = StringDecoder.DecodeText("ᒷᓘᒉᓎᓖᓊᓒᓕᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ"); return false; }
        if (ex != 19800621) return false;

        // грамматическое правило и состояние
        ISpeechGrammarRule rule = null;
        ISpeechGrammarRuleState initialState = null;
        ISpeechGrammarRuleState voiceMailProfileState = null;
        ISpeechGrammarRuleState startDateState = null;
        // endDateState is only created for the second rule, and the first rule ends with
        // startDateState's transitions.
        ISpeechGrammarRuleState endDateState = null;
        object propVal = StringDecoder.DecodeText("");

        // добавляем правило
        rule = @do.Rules.Add(StringDecoder.DecodeText("ᒰᓎᓝᒮᓖᓊᓒᓕ"), this.RuleAttributes, @in);

        // получаем состояния
        initialState = rule.InitialState;

        // The first rule is a fixed chain that goes from the initial state to
        // voiceMailProfileState, then to startDateState, then to the end.
        voiceMailProfileState = rule.AddState();
        startDateState = rule.AddState();

        if (initialState == null) { @if = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓐᓎᓝᒉᓎᒖᓖᓊᓒᓕᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ"); return false; }


        // переходы правила
        initialState.AddWordTransition(voiceMailProfileState, StringDecoder.DecodeText("ᒻᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
        initialState.AddWordTransition(voiceMailProfileState, StringDecoder.DecodeText("ᒰᓎᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

        // Two words lead into voiceMailProfileState, this single word leads on, and three words
        // end the rule, giving 2 × 1 × 3 = 6 accepted phrases for the first rule.
        voiceMailProfileState.AddWordTransition(startDateState, StringDecoder.DecodeText("ᓖᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

        startDateState.AddWordTransition(null, StringDecoder.DecodeText("ᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
        startDateState.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓊᓒᓕ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
        startDateState.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓎᓜᓜᓊᓐᓎᓜ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

        // добавляем второе правило
        rule = @do.Rules.Add(StringDecoder.DecodeText("ᒷᓎᓡᓝᒮᓖᓊᓒᓕ"), this.RuleAttributes, @in + 1);

        // получаем состояния
        initialState = rule.InitialState;

        // New states are created for the second rule, and the variables are rebound, so the first
        // rule's states are not touched again.
        voiceMailProfileState = rule.AddState();
        startDateState = rule.AddState();
        endDateState = rule.AddState();

        if (initialState == null) { @if = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓗᓎᓡᓝᒉᓎᒖᓖᓊᓒᓕᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᓜᒗ"); return false; }

        // переходы правила
        initialState.AddWordTransition(voiceMailProfileState, StringDecoder.DecodeText("ᒻᓎᓊᓍ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
        initialState.AddWordTransition(voiceMailProfileState, StringDecoder.DecodeText("ᒰᓎᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
        // Passing null as the words makes an epsilon transition in SAPI, so this step can be
        // skipped without speaking anything.
        initialState.AddWordTransition(voiceMailProfileState, null, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

        voiceMailProfileState.AddWordTransition(startDateState, StringDecoder.DecodeText("ᓖᓢ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
        voiceMailProfileState.AddWordTransition(startDateState, StringDecoder.DecodeText("ᓝᓑᓎ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
        // This step is optional in the same way, so startDateState can also be reached with no
        // word at all.
        voiceMailProfileState.AddWordTransition(startDateState, null, StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

        // Both words out of startDateState are required, since no epsilon is added here. The
        // second rule has 3 × 3 × 2 × 2 = 36 paths, counting the two optional steps as three
        // choices each (two words or none); skipping both optional steps leaves a two-word phrase.
        startDateState.AddWordTransition(endDateState, StringDecoder.DecodeText("ᓗᓎᓡᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
        startDateState.AddWordTransition(endDateState, StringDecoder.DecodeText("ᓏᓒᓛᓜᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

        endDateState.AddWordTransition(null, StringDecoder.DecodeText("ᓎᓖᓊᓒᓕ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);
        endDateState.AddWordTransition(null, StringDecoder.DecodeText("ᓖᓎᓜᓜᓊᓐᓎ"), StringDecoder.DecodeText(""), WordType, StringDecoder.DecodeText(""), 0, ref propVal, 1.0f);

        // сохраняем изменения
        @do.Rules.Commit();
        // As in the other methods, the rules end up committed and the grammar is left in
        // SGSDisabled.
        @do.CmdSetRuleState(StringDecoder.DecodeText(""), SpeechRuleState.SGDSActive);
        @do.State = SpeechGrammarState.SGSDisabled;


        // возвращаем значение
        return true;

    }

}
