/*
 * Fills and creates rules in SAPI recognition grammars. Each method finds or adds a named rule,
 * clears it where it already exists, and gives its initial state word transitions that end the
 * rule, then commits. ConfigureRulePair fills one rule in a command grammar and one in a second
 * grammar from the same command text. AddResponseTransition refills a single rule with one phrase.
 * CreateMainRule adds a word-list rule and a free-dictation rule, and UpdateMainRule later refills
 * that word-list rule; the update methods only find rules, so the rules must already exist.
 */
#region Using Directives

using System;

using SpeechLib;
#endregion
#region

internal partial class SpeechGrammarBuilder
{
    //***************************************************
    internal bool ConfigureRulePair(ref SpeechLib.ISpeechRecoGrammar speechCmdGrammar,ref SpeechLib.ISpeechRecoGrammar speechDigitGrammar, string Command , ref string errStr)
    {
		// errStr gathers failure text with +=. The method returns false only when a found rule has
		// no initial state. It returns true even when a rule is missing or a COM call threw,
		// because exceptions are only logged.
		errStr = System.String.Empty;
		SpeechLib.ISpeechGrammarRule cmmdRule = null;
		SpeechLib.ISpeechGrammarRule textRule = null;
		SpeechLib.ISpeechGrammarRuleState cmmdState = null;
		SpeechLib.ISpeechGrammarRuleState textState = null;
		object propValue = System.String.Empty;
		// If the command rule is missing, this block is skipped and the second grammar is still
		// processed.
		cmmdRule = speechCmdGrammar.Rules.FindRule(MainRuleName);
		if( cmmdRule != null)
		{
			try
			{
				// Clearing removes the old words, so after the commit the rule holds only the one
				// phrase added below.
				cmmdRule.Clear();

			    cmmdState = cmmdRule.InitialState;

				 if( cmmdState == null)
				 {
					 errStr += StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓖᓊᓒᓗᒉᓖᓎᓗᓞᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ"); 
					 return false;
				}
				// An empty Command falls back to a fixed word, so the rule is never left without a
				// transition.
				if( Command != "")
					cmmdState.AddWordTransition(null,Command,StringDecoder.DecodeText("ᒉ"),WordType,"",0,ref propValue,1);
				else
					cmmdState.AddWordTransition(null,StringDecoder.DecodeText("ᒹᒪᒵ"),StringDecoder.DecodeText("ᒉ"),WordType,"",0,ref propValue,1);

				speechCmdGrammar.Rules.Commit();
			}
			catch( System.Exception e)
			{
				Logger.Log( StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒹᓊᓕᓜᒷᓊᓖᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			}
		}
		textRule = speechDigitGrammar.Rules.FindRule(RuleName);
		if( textRule != null)
		{
			try
			{
				textRule.Clear();

			    textState = textRule.InitialState;
                if (textState == null)
                {
                    errStr += StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᒲᓗᓝᓎᓛᓛᓞᓙᓝᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
                    return false;
                }
				// The command and its two variants, with a fixed word before it or after it, are
				// added only when Command is non-empty and differs, ignoring case through ToUpper,
				// from the fallback word used in the command rule. The fixed phrases below are
				// added in every case.
				if( Command != "" && Command.ToUpper() != StringDecoder.DecodeText("ᒹᒪᒵ"))
				{
                    textState.AddWordTransition(null, Command, StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref propValue, 1);
                    textState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓝᓘᓙᒉ") + Command, StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref propValue, 1);
                    textState.AddWordTransition(null, Command + StringDecoder.DecodeText("ᒉᓜᓝᓘᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref propValue, 1);
				}
                textState.AddWordTransition(null, StringDecoder.DecodeText("ᒹᓊᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref propValue, 1);
                textState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓝᓘᓙᒉᒹᓊᓕ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref propValue, 1);
                textState.AddWordTransition(null, StringDecoder.DecodeText("ᒹᓊᓕᒉᓜᓝᓘᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref propValue, 1);
				textState.AddWordTransition(null,StringDecoder.DecodeText("ᒼᓝᓘᓙ"),StringDecoder.DecodeText("ᒉ"),WordType,"",0,ref propValue,1);
                textState.AddWordTransition(null, StringDecoder.DecodeText("ᒱᓊᓕᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref propValue, 1);
                textState.AddWordTransition(null, StringDecoder.DecodeText("ᒺᓞᓒᓎᓝ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref propValue, 1);
                textState.AddWordTransition(null, StringDecoder.DecodeText("ᒼᓑᓞᓝᒉᓞᓙ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref propValue, 1);
				// An exception before this line skips the commit and is only logged.
				speechDigitGrammar.Rules.Commit();
			}
			catch( System.Exception e)
			{
				Logger.Log(StringDecoder.DecodeText("ᓙᓊᓕᓜᒲᓗᓝᓎᓛᓛᓞᓙᓝᒻᓞᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			}
		}
		return true;
    }
    //***************************************************
    internal bool AddResponseTransition(ref SpeechLib.ISpeechRecoGrammar speechGrammar , ref string errStr, string Command, bool isCmmd,string loopCommand) 
    {
		// Unlike ConfigureRulePair, a missing rule or an exception returns false here.
		errStr = System.String.Empty;
		SpeechLib.ISpeechGrammarRule textRule  = null;
		SpeechLib.ISpeechGrammarRuleState textState = null;
		object textPropVal = System.String.Empty;
		textRule = speechGrammar.Rules.FindRule(AltRuleName);
		if( textRule != null)
		{
			try
			{
				textRule.Clear();
 
			    textState = textRule.InitialState;
                if (textState == null)
                {
                    errStr += StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓠᓊᓔᓎᓞᓙᒉᓖᓎᓗᓞᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
                    return false;
                }
				// Exactly one phrase is added, picked in this order: loopCommand when isCmmd is
				// set and loopCommand is non-empty, else Command when it is non-empty, else a
				// fixed word. For example, isCmmd true, loopCommand empty and Command "stop" adds
				// "stop".
				if( isCmmd && loopCommand != "")
				{
                    textState.AddWordTransition(null, loopCommand, StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref textPropVal, 1);
				}
                else if (Command != "")
                {
                    textState.AddWordTransition(null, Command, StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref textPropVal, 1);
				}
				else
				{
                    textState.AddWordTransition(null, StringDecoder.DecodeText("ᒹᒪᒵ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref textPropVal, 1);
				}
				speechGrammar.Rules.Commit();
			}
			catch( System.Exception e)
			{
				Logger.Log(StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᓀᓊᓔᓎᒾᓙᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
				return false;
			}
		}
		else
		{
			return false;
		}
		return true;
	}
	internal string CreateMainRule(ref SpeechLib.ISpeechRecoGrammar speechGrammar , string[] digits, int lenDiigits)
    {
        // Returns an empty string on success, otherwise an error message. Exceptions while filling
        // the word list are only logged and leave it unchanged.
        string errStr = String.Empty;
        SpeechLib.ISpeechGrammarRule digitsRule = null;
        SpeechLib.ISpeechGrammarRuleState digitsState = null;
        object digitsPropsVal = String.Empty;

        // lenDiigits is passed as the rule id of the word-list rule.
        digitsRule = speechGrammar.Rules.Add(LongRuleName, RuleAttributes, lenDiigits);
        if (digitsRule != null)
        {
            try
            {
                digitsState = digitsRule.InitialState;
                if (digitsState == null)
                {
                    errStr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓙᓎᓛᓜᓘᓗᓊᓕᓒᓣᓎᓍᒉᓌᓕᓘᓜᓒᓗᓐᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
                    return errStr;
                }
 
                // Each non-empty entry becomes one alternative word, except entries equal to one
                // fixed string, which are skipped. An empty array gets a single fixed placeholder
                // word so the rule still has a transition.
                if( digits.Length > 0)
				{
                    foreach (string y in digits)
                    {
                        if (y.Length > 0 && y.CompareTo(StringDecoder.DecodeText("ᒼᓢᓜᓝᓎᓖᒗᒼᓝᓛᓒᓗᓐᓄᓆ")) != 0)
                            digitsState.AddWordTransition(null, y, StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref digitsPropsVal, 1);
                    }
                }
                else
                {
                    digitsState.AddWordTransition(null, StringDecoder.DecodeText("ᒻᓎᓐᓊᓛᓍᓜ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref digitsPropsVal, 1);
                }
			}
			catch( System.Exception e)
			{
                Logger.Log(StringDecoder.DecodeText("ᒶᓊᓔᓎᒮᓖᓊᓒᓕᒪᓞᓍᓒᓘᒷᓘᓝᓎᒰᓛᓊᓖᓖᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			}
		}

        // The dictation rule gets the fixed id 5550. The word-list rule above is committed only by
        // the later Commit, which the early return below skips.
        SpeechLib.ISpeechGrammarRule phraseRule = speechGrammar.Rules.Add(StringDecoder.DecodeText("ᒮᓖᓊᓒᓕᒭᓒᓌᓝᓊᓝᓒᓘᓗ"), RuleAttributes, 5550);    
        SpeechLib.ISpeechGrammarRuleState phraseState = phraseRule.InitialState;
        if (phraseState == null)
        {
            return StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓗᓘᓝᓎᒉᓍᓒᓌᓝᓊᓝᓒᓘᓗᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
        }
        else
        {
            // A chain of states lets the phrase hold up to 255 dictation segments. The initial
            // state leads to pStates[0], and each middle iteration links the previous state to a
            // new one. The last iteration sends pStates[253] to the rule end, so pStates[254] is
            // never filled.
            const int kMaxWordEntry = 255;
            SpeechLib.ISpeechGrammarRuleState[] pStates = new ISpeechGrammarRuleState[kMaxWordEntry];
            for (int tmpNum = 0; tmpNum < kMaxWordEntry; tmpNum++)
            {
                if (tmpNum == 0)
                {
                    pStates[tmpNum] = phraseRule.AddState();
                    phraseState.AddSpecialTransition(pStates[0],
                                SpeechLib.SpeechSpecialTransitionType.SSTTDictation, "", 0, ref digitsPropsVal, 1);
                    // An empty-text word transition to the end is added beside each dictation
                    // transition, here and in the branches below, so the phrase can end after any
                    // number of segments.
                    phraseState.AddWordTransition(null, "", StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref digitsPropsVal, 1);
                }
                else if (tmpNum == kMaxWordEntry - 1)
                {
                    pStates[tmpNum - 1].AddSpecialTransition(null,
                        SpeechLib.SpeechSpecialTransitionType.SSTTDictation, "", 0, ref digitsPropsVal, 1);
                    pStates[tmpNum - 1].AddWordTransition(null, "", StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref digitsPropsVal, 1);
                }
                else
                {
                    pStates[tmpNum] = phraseRule.AddState();
                    pStates[tmpNum - 1].AddSpecialTransition(pStates[tmpNum],
                            SpeechLib.SpeechSpecialTransitionType.SSTTDictation, "", 0, ref digitsPropsVal, 1);
                    pStates[tmpNum - 1].AddWordTransition(null, "", StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref digitsPropsVal, 1);
                }
            }
            // One commit covers both rules added above. All rules are then activated and the
            // grammar is left disabled for the caller to enable.
            speechGrammar.Rules.Commit();
            speechGrammar.CmdSetRuleState(GrammarConstants.kAllRuleName,
                    SpeechLib.SpeechRuleState.SGDSActive);
            speechGrammar.State = SpeechLib.SpeechGrammarState.SGSDisabled;
        }
        return errStr;
    }
    //***************************************************
    internal string UpdateMainRule(ref SpeechLib.ISpeechRecoGrammar speechGrammar, string[] digits)
    {
		// Whether the grammar is disabled is recorded before the change, so that state can be
		// restored after the commit.
		bool isSpeech = speechGrammar.State == SpeechLib.SpeechGrammarState.SGSDisabled;
		string errStr = System.String.Empty;
		SpeechLib.ISpeechGrammarRule digitsRule = null;
		SpeechLib.ISpeechGrammarRuleState digitsState = null;
		object digitsPropsVal = System.String.Empty;
        // If the word-list rule does not exist, nothing changes and an empty string is returned,
        // the same as success.
        digitsRule = speechGrammar.Rules.FindRule(LongRuleName);
        if (digitsRule != null)
        {
            try
            {
                digitsRule.Clear();
                digitsState = digitsRule.InitialState;
                if (digitsState == null)
                {
                    errStr = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᒹᒪᒵᒉᓙᓎᓛᓜᓘᓗᓊᓕᓒᓣᓎᓍᒉᓌᓕᓘᓜᓒᓗᓐᒉᓛᓞᓕᓎᒉᓜᓝᓊᓝᓎᒗ");
                    return errStr;
                }
                // Every non-empty entry is added here, with no fixed-string exclusion as in
                // CreateMainRule. An empty array still gets a placeholder word.
                if (digits.Length > 0)
                {
                    foreach (string y in digits)
                    {
                        if (y.Length > 0)
                            digitsState.AddWordTransition(null, y, StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref digitsPropsVal, 1);
                    }
                }
                else
                {
                    digitsState.AddWordTransition(null, StringDecoder.DecodeText("ᓛᓎᓐᓊᓛᓍᓜ"), StringDecoder.DecodeText("ᒉ"), WordType, "", 0, ref digitsPropsVal, 1);
                }
                speechGrammar.Rules.Commit();
                // Only a grammar that was disabled beforehand is set disabled again. An enabled
                // grammar's state is not touched.
                if (isSpeech)
                {
                    speechGrammar.State = SpeechLib.SpeechGrammarState.SGSDisabled;
                }
            }
            catch (System.Exception e)
            {
                // Exceptions are logged and errStr stays empty, so the caller sees success.
                Logger.Log(StringDecoder.DecodeText("ᒾᓙᓍᓊᓝᓎᒹᓎᓛᓜᓘᓗᓊᓕᓒᓣᓎᓍᒬᓕᓘᓜᓒᓗᓐᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
            }
		}
		return errStr;
	}
    //***************************************************
}
//***************************************************
#endregion
//***************************************************
//   End of SpeechGrammarBuilder
//***************************************************
