using SpeechLib;

internal partial class SpeechGrammarBuilder
{
	/// <summary>
	/// Builds the commands listened for from the start (rule 1000); the phone phrases are added
	/// only while the phone is logged in.
	/// </summary>
	internal bool BuildStartGrammar(ref ISpeechRecoGrammar grammar, int cookie, ref string errorMessage, bool phoneLoggedIn)
	{
		errorMessage = "";
		if (grammar == null)
		{
			errorMessage = "No start grammar was found";
			return false;
		}
		if (cookie != 19480626)
		{
			return false;
		}
		ISpeechGrammarRuleState state = AddPhraseList(grammar, "StartCommands", 1000, new string[] { "what can I say", "help", "stop listening" });
		if (state == null)
		{
			errorMessage = "There was an error creating the start rule state.";
			return false;
		}
		if (phoneLoggedIn)
		{
			AddWords(state, null, new string[] { "answer the phone", "hang up" }, true);
		}
		return CommitDisabled(grammar);
	}

	/// <summary>
	/// Builds the reminder rule: a lead phrase and the spoken time, which ReminderParser reads.
	/// While a call rings, calling back can be the reminder. The grammar is made afresh each time.
	/// </summary>
	internal bool BuildReminderGrammar(ref ISpeechRecoGrammar grammar, string grammarKey, int ruleId, bool callRinging)
	{
		if (grammar == null || grammarKey != StringDecoder.DecodeText("ᒜᒛᒡᒡᒞᒚᒠᒗᒙᒟᒛᒚᒚᒢᒡᒙ"))
		{
			return false;
		}
		ResetGrammar(grammar);
		string[] leads = callRinging ? new string[] { "remind me", "set a reminder", "remind me to call back" } : new string[] { "remind me", "set a reminder" };
		return AddDictationRule(grammar, "Reminder", ruleId, leads) && CommitDisabled(grammar);
	}

	/// <summary>
	/// Builds the appointment rule: a lead phrase and the subject and time that follow it.
	/// </summary>
	internal bool BuildAppointmentGrammar(ref ISpeechRecoGrammar grammar, int cookie, ref string errorMessage, int ruleId)
	{
		errorMessage = "";
		if (grammar == null)
		{
			errorMessage = "No appointment grammar was found";
			return false;
		}
		if (cookie != 6211980)
		{
			return false;
		}
		if (!AddDictationRule(grammar, "Appointment", ruleId, new string[] { "make an appointment", "new appointment" }))
		{
			errorMessage = "There was an error creating the appointment rule state.";
			return false;
		}
		return CommitDisabled(grammar);
	}

	/// <summary>
	/// Builds a rule of one or more spoken digits; each digit carries its value.
	/// </summary>
	internal bool BuildDigitsGrammar(ref ISpeechRecoGrammar grammar, int cookie, ref string errorMessage, int ruleId)
	{
		errorMessage = "";
		if (grammar == null)
		{
			errorMessage = "No digits grammar was found";
			return false;
		}
		if (cookie != 47110328)
		{
			return false;
		}
		ISpeechGrammarRule rule = grammar.Rules.Add("Digits", RuleAttributes, ruleId);
		ISpeechGrammarRuleState state = rule.InitialState;
		ISpeechGrammarRuleState more = rule.AddState();
		if (state == null || more == null)
		{
			errorMessage = "There was an error creating the digits rule states.";
			return false;
		}
		string[] digits = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
		for (int digit = 0; digit < digits.Length; digit++)
		{
			object value = digit.ToString();
			state.AddWordTransition(more, digits[digit], " ", WordType, "", 0, ref value, 1.0f);
			more.AddWordTransition(more, digits[digit], " ", WordType, "", 0, ref value, 1.0f);
		}
		object none = "";
		more.AddWordTransition(null, null, " ", WordType, "", 0, ref none, 1.0f);
		return CommitDisabled(grammar);
	}

	/// <summary>
	/// Builds a rule of the numbers one to ninety-nine; each carries its value.
	/// </summary>
	internal bool BuildNumberGrammar(ref ISpeechRecoGrammar grammar, int cookie, ref string errorMessage, int ruleId)
	{
		errorMessage = "";
		if (grammar == null)
		{
			errorMessage = "No number grammar was found";
			return false;
		}
		if (cookie != 44802361)
		{
			return false;
		}
		ISpeechGrammarRule rule = grammar.Rules.Add("Numbers", RuleAttributes, ruleId);
		ISpeechGrammarRuleState state = rule.InitialState;
		if (state == null)
		{
			errorMessage = "There was an error creating the number rule state.";
			return false;
		}
		string[] units = { "", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve", "thirteen", "fourteen", "fifteen", "sixteen", "seventeen", "eighteen", "nineteen" };
		string[] tens = { "", "", "twenty", "thirty", "forty", "fifty", "sixty", "seventy", "eighty", "ninety" };
		for (int number = 1; number < 100; number++)
		{
			object value = number.ToString();
			string words = number < 20 ? units[number] : (tens[number / 10] + " " + units[number % 10]).Trim();
			state.AddWordTransition(null, words, " ", WordType, "", 0, ref value, 1.0f);
		}
		return CommitDisabled(grammar);
	}

	// A top-level rule whose phrases each end it; returns its initial state, null when it has none.
	private ISpeechGrammarRuleState AddPhraseList(ISpeechRecoGrammar grammar, string name, int ruleId, string[] phrases)
	{
		ISpeechGrammarRuleState state = grammar.Rules.Add(name, RuleAttributes, ruleId).InitialState;
		if (state != null)
		{
			AddWords(state, null, phrases, true);
		}
		return state;
	}

	// A top-level rule of a lead phrase and the free text after it.
	private bool AddDictationRule(ISpeechRecoGrammar grammar, string name, int ruleId, string[] leads)
	{
		ISpeechGrammarRule rule = grammar.Rules.Add(name, RuleAttributes, ruleId);
		ISpeechGrammarRuleState text = rule.AddState();
		if (rule.InitialState == null || text == null)
		{
			return false;
		}
		AddWords(rule.InitialState, text, leads, false);
		object value = "";
		text.AddSpecialTransition(null, SpeechSpecialTransitionType.SSTTDictation, "", 0, ref value, 1.0f);
		return true;
	}

	// Each phrase carries itself as the property value when asked, so the handler learns which was said.
	private void AddWords(ISpeechGrammarRuleState state, ISpeechGrammarRuleState next, string[] phrases, bool phraseAsValue)
	{
		foreach (string phrase in phrases)
		{
			object value = phraseAsValue ? phrase : "";
			state.AddWordTransition(next, phrase, " ", WordType, "", 0, ref value, 1.0f);
		}
	}

	// Commits, activates every rule and leaves the grammar disabled until the caller enables it.
	private bool CommitDisabled(ISpeechRecoGrammar grammar)
	{
		grammar.Rules.Commit();
		grammar.CmdSetRuleState(GrammarConstants.kAllRuleName, SpeechRuleState.SGDSActive);
		grammar.State = SpeechGrammarState.SGSDisabled;
		return true;
	}
}
