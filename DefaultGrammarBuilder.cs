/*
 * Builds one top-level dynamic command rule in a SAPI recognition grammar, giving its initial
 * state four fixed phrases that each end the rule on their own. After committing, it activates the
 * rules under the shared all-rules name and leaves the grammar disabled, so a caller must enable
 * it before recognition. Failures come back as false with a message in errStr.
 */
#region Using Directives

using System;

using SpeechLib;
#endregion
#region
internal class DefaultGrammarBuilder : SpeechGrammarBuilder
   {
    // constructor
    //***************************************************
    internal DefaultGrammarBuilder()
	{
    }
    //***************************************************
    internal bool BuildCommandRule(ref SpeechLib.ISpeechRecoGrammar speechGrammar, ref string errStr,int digitsNum )
	{
        // errStr is reset first, so a true return always leaves it empty.
        errStr = String.Empty;

        if (speechGrammar == null)
		{
            errStr = StringDecoder.DecodeText("ᒷᓘᒉᓌᓘᓗᓏᓒᓛᓖᓊᓝᓒᓘᓗᒉᓐᓛᓊᓖᓖᓊᓛᒉᓠᓊᓜᒉᓏᓘᓞᓗᓍ");
            return false;  
		}
        SpeechLib.ISpeechGrammarRule dictationRule = null;
        SpeechLib.ISpeechGrammarRuleState dictationState = null;
        object dictationStateObj = String.Empty;
        try
        {
            // The rule id is digitsNum + 2, so a digitsNum of 10 gives id 12. The flags make the
            // rule top-level, dynamic and active by default.
            dictationRule = speechGrammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓏᓒᓛᓖᒻᓎᓙᓎᓊᓝ"),
                    SpeechLib.SpeechRuleAttributes.SRATopLevel |
                    SpeechLib.SpeechRuleAttributes.SRADynamic | SpeechLib.SpeechRuleAttributes.SRADefaultToActive,
                    digitsNum + 2);
            dictationState = dictationRule.InitialState;
            if (dictationState == null)
            {
                errStr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓌᓘᓗᓏᓒᓛᓖᒉᓛᓞᓕᓎᒉᓛᓎᓙᓎᓊᓝᒉᓜᓝᓊᓝᓎᓜᒗ");
                return false;
            }
            // A null destination state makes each phrase end the rule. The four phrases are
            // therefore alternatives, and any one of them alone is a full match.
            dictationState.AddWordTransition(null,
                    StringDecoder.DecodeText("ᒻᓎᓙᓎᓊᓝ"), StringDecoder.DecodeText("ᒉ"),
                    SpeechLib.SpeechGrammarWordType.SGLexical, "", 0, ref dictationStateObj, 1);
            dictationState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓊᓢᒉᓊᓐᓊᓒᓗ"), StringDecoder.DecodeText("ᒉ"),
                SpeechLib.SpeechGrammarWordType.SGLexical, "", 0, ref dictationStateObj, 1);
            dictationState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓊᓢᒉᓝᓑᓊᓝᒉᓊᓐᓊᓒᓗ"), StringDecoder.DecodeText("ᒉ"),
                SpeechLib.SpeechGrammarWordType.SGLexical, "", 0, ref dictationStateObj, 1);
            dictationState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓠᓊᓜᒉᓝᓑᓊᓝᒨ"), StringDecoder.DecodeText("ᒉ"),
                SpeechLib.SpeechGrammarWordType.SGLexical, "", 0, ref dictationStateObj, 1);
        }
        catch (System.Exception e)
        {
            // Any COM failure while adding the rule or its phrases is logged and returns false
            // before Commit, so the partly built rule is not committed here.
            Logger.Log(StringDecoder.DecodeText("ᒰᓛᓊᓖᓖᓊᓛᒯᓘᓛᒼᓘᓞᓗᓍᒪᓝᓝᓊᓌᓑᓖᓎᓗᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
            errStr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓠᓒᓝᓑᒉᓝᓑᓎᒉᓌᓘᓗᓏᓒᓛᓖᒉᓛᓞᓕᓎᒉᓗᓘᒗ");
            return false;  
        }
        // Rule changes take effect only once committed, so this runs before the rules are
        // activated.
        speechGrammar.Rules.Commit();
        speechGrammar.CmdSetRuleState(GrammarConstants.kAllRuleName,
                SpeechLib.SpeechRuleState.SGDSActive);
        speechGrammar.State = SpeechLib.SpeechGrammarState.SGSDisabled;
 		return true;
	}
	//***************************************************
}
//***************************************************
#endregion
//***************************************************
//   End of DefaultGrammarBuilder
//***************************************************
