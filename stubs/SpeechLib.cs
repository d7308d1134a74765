// Stand-in for SpeechLib, the interop library of the SAPI 5 speech engine (Microsoft Speech Object Library, COM).
// SAPI can't be had here, so this keeps the grammars the program builds (rules, states, word, rule and special
// transitions with their properties), the recognizer, context, grammar and rule states, and a voice with its audio
// output and input tokens. A phrase handed to a recognition context (EmulateRecognition) is matched against the
// words of its active top-level rules and raised as Recognition (or FalseRecognition) on the thread that made the
// context. SpVoice.Speak writes what is spoken to standard output, or into the wave file of a file stream (through
// NAudio.Core) set as its output. A file stream set as a recognizer's input is audio, which this text recognizer
// can't hear: it is read to its end without a phrase. PhraseInput, at the end, turns each line typed on standard
// input into one spoken phrase; the first recognition context made switches it on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;
using NAudio.Wave;

namespace SpeechLib
{
	public enum SpeechGrammarWordType { SGDisplay = 0, SGLexical = 1, SGPronounciation = 2 }
	[Flags]
	public enum SpeechRuleAttributes { SRATopLevel = 1, SRADefaultToActive = 2, SRAExport = 4, SRAImport = 8, SRAInterpreter = 16, SRADynamic = 32 }
	public enum SpeechGrammarState { SGSDisabled = 0, SGSEnabled = 1, SGSExclusive = 3 }
	public enum SpeechRuleState { SGDSInactive = 0, SGDSActive = 1, SGDSActiveWithAutoPause = 3 }
	public enum SpeechSpecialTransitionType { SSTTWildcard = 1, SSTTDictation = 2, SSTTTextBuffer = 3 }
	public enum SpeechRecognizerState { SRSInactive = 0, SRSActive = 1, SRSActiveAlways = 2, SRSInactiveWithPurge = 3 }
	public enum SpeechRecoContextState { SRCS_Disabled = 0, SRCS_Enabled = 1 }
	public enum SpeechRunState { SRSEDone = 1, SRSEIsSpeaking = 2 }
	[Flags]
	public enum SpeechVoiceEvents { SVEStartInputStream = 2, SVEEndInputStream = 4, SVEVoiceChange = 8, SVEBookmark = 16, SVEWordBoundary = 32, SVEPhoneme = 64, SVESentenceBoundary = 128, SVEViseme = 256, SVEAudioLevel = 512, SVEPrivate = 32768, SVEAllEvents = 33790 }
	[Flags]
	public enum SpeechVoiceSpeakFlags { SVSFDefault = 0, SVSFlagsAsync = 1, SVSFPurgeBeforeSpeak = 2, SVSFIsFilename = 4, SVSFIsXML = 8, SVSFIsNotXML = 16, SVSFPersistXML = 32 }
	public enum SpeechLoadOption { SLOStatic = 0, SLODynamic = 1 }
	public enum SpeechRecognitionType { SRTStandard = 0, SRTAutopause = 1, SRTEmulated = 2 }
	public enum SpeechAudioFormatType { SAFT16kHz16BitMono = 18, SAFT48kHz16BitMono = 38 }
	public enum SpeechStreamFileMode { SSFMOpenForRead = 0, SSFMCreateForWrite = 3 }

	public delegate void _ISpeechRecoContextEvents_RecognitionEventHandler(int StreamNumber, object StreamPosition, SpeechRecognitionType RecognitionType, ISpeechRecoResult Result);
	public delegate void _ISpeechRecoContextEvents_FalseRecognitionEventHandler(int StreamNumber, object StreamPosition, ISpeechRecoResult Result);
	public delegate void _ISpeechRecoContextEvents_EndStreamEventHandler(int StreamNumber, object StreamPosition, bool StreamReleased);
	public delegate void _ISpeechVoiceEvents_StartStreamEventHandler(int StreamNumber, object StreamPosition);
	public delegate void _ISpeechVoiceEvents_EndStreamEventHandler(int StreamNumber, object StreamPosition);

	// ---- tokens: a recognizer, profiles and voices (SAPI's registry keys), one audio input and one audio output ----

	public interface ISpeechObjectToken
	{
		string Id { get; }
		string GetDescription(int Locale = 0);
	}

	public class SpObjectToken : ISpeechObjectToken
	{
		private readonly string description;
		public SpObjectToken(string id, string description) { Id = id; this.description = description; }
		public string Id { get; private set; }
		public string GetDescription(int Locale = 0) { return description; }
	}

	public interface ISpeechObjectTokens
	{
		int Count { get; }
		SpObjectToken Item(int Index);
	}

	internal class ObjectTokens : List<SpObjectToken>, ISpeechObjectTokens
	{
		public ObjectTokens(params SpObjectToken[] tokens) : base(tokens) { }
		public SpObjectToken Item(int Index) { return this[Index]; }
		internal static readonly SpObjectToken Engine = new SpObjectToken(@"SpeechLib\Recognizers\Text", "Text phrase recognizer");
		internal static readonly SpObjectToken Input = new SpObjectToken(@"SpeechLib\AudioInput\StandardInput", "Standard input");
		internal static readonly SpObjectToken Output = new SpObjectToken(@"SpeechLib\AudioOutput\StandardOutput", "Standard output");
		internal const string ProfileKey = @"Software\Microsoft\Speech\RecoProfiles\Tokens";

		// Profiles are the subkeys SAPI keeps under the user's RecoProfiles key; with none there is the default one.
		internal static ObjectTokens Profiles()
		{
			ObjectTokens profiles = new ObjectTokens();
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ProfileKey))
				if (key != null)
					foreach (string name in key.GetSubKeyNames())
						using (RegistryKey profile = key.OpenSubKey(name))
							profiles.Add(new SpObjectToken(@"HKEY_CURRENT_USER\" + ProfileKey + @"\" + name, Convert.ToString(profile.GetValue("")) ?? name));
			if (profiles.Count == 0) profiles.Add(new SpObjectToken(@"HKEY_CURRENT_USER\" + ProfileKey + @"\Default", "Default Speech Profile"));
			return profiles;
		}

		// Voices are the subkeys of SAPI's voice tokens key; with none there, SAPI's own plain voice is registered
		// in it, a token like the others.
		internal static ObjectTokens Voices()
		{
			const string voiceKey = @"SOFTWARE\Microsoft\Speech\Voices\Tokens";
			ObjectTokens voices = new ObjectTokens();
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(voiceKey))
			{
				if (key.SubKeyCount == 0) using (RegistryKey own = key.CreateSubKey("SpeechLibText")) own.SetValue("", "Text voice");
				foreach (string name in key.GetSubKeyNames())
					using (RegistryKey voice = key.OpenSubKey(name))
						voices.Add(new SpObjectToken(@"HKEY_LOCAL_MACHINE\" + voiceKey + @"\" + name, Convert.ToString(voice.GetValue("")) ?? name));
			}
			return voices;
		}
	}

	public interface ISpeechAudio
	{
		int Volume { get; set; }
	}

	internal class AudioStream : ISpeechAudio
	{
		public int Volume { get; set; } = 10000;
	}

	public class SpAudioFormat
	{
		public SpeechAudioFormatType Type { get; set; } = SpeechAudioFormatType.SAFT16kHz16BitMono;
		internal WaveFormat WaveFormat { get { return new WaveFormat(Type == SpeechAudioFormatType.SAFT48kHz16BitMono ? 48000 : 16000, 16, 1); } }
	}

	// A wave file: written by a voice that speaks into it, or read by a recognizer that listens to it.
	public class SpFileStream : ISpeechAudio
	{
		private WaveFileWriter writer;
		private WaveFileReader reader;
		public SpAudioFormat Format { get; } = new SpAudioFormat();
		public int Volume { get; set; } = 10000;

		public void Open(string FileName, SpeechStreamFileMode FileMode = SpeechStreamFileMode.SSFMOpenForRead, bool DoEvents = false)
		{
			Close();
			if (FileMode == SpeechStreamFileMode.SSFMCreateForWrite) writer = new WaveFileWriter(FileName, Format.WaveFormat);
			else reader = new WaveFileReader(FileName);
		}

		public void Close()
		{
			if (writer != null) writer.Dispose();
			if (reader != null) reader.Dispose();
			writer = null;
			reader = null;
		}

		// There is no synthesizer: the words take their time as silence, about 15 characters a second.
		internal void Write(string spoken)
		{
			if (writer == null) throw new COMException("The stream is not open for writing.");
			int blocks = writer.WaveFormat.SampleRate * spoken.Length / 15;
			writer.Write(new byte[blocks * writer.WaveFormat.BlockAlign], 0, blocks * writer.WaveFormat.BlockAlign);
		}

		// Reads the audio to its end and returns the position reached.
		internal long ReadToEnd()
		{
			if (reader == null) return 0;
			reader.Position = reader.Length;
			return reader.Position;
		}
	}

	// ---- grammars ----

	public interface ISpeechGrammarRuleState
	{
		void AddWordTransition(ISpeechGrammarRuleState DestState, string Words, string Separators, SpeechGrammarWordType Type, string PropertyName, int PropertyId, ref object PropertyValue, float Weight);
		void AddRuleTransition(ISpeechGrammarRuleState DestinationState, ISpeechGrammarRule Rule, string PropertyName, int PropertyId, ref object PropertyValue, float Weight);
		void AddSpecialTransition(ISpeechGrammarRuleState DestinationState, SpeechSpecialTransitionType Type, string PropertyName, int PropertyId, ref object PropertyValue, float Weight);
	}

	public interface ISpeechGrammarRule
	{
		string Name { get; }
		int Id { get; }
		SpeechRuleAttributes Attributes { get; }
		ISpeechGrammarRuleState InitialState { get; }
		ISpeechGrammarRuleState AddState();
		void Clear();
	}

	public interface ISpeechGrammarRules
	{
		int Count { get; }
		ISpeechGrammarRule Item(int Index);
		ISpeechGrammarRule FindRule(object RuleNameOrId);
		ISpeechGrammarRule Add(string RuleName, SpeechRuleAttributes Attributes, int RuleId = 0);
		void Commit();
		object CommitAndSave(out string ErrorText);
	}

	public interface ISpeechRecoGrammar
	{
		object Id { get; }
		ISpeechGrammarRules Rules { get; }
		SpeechGrammarState State { get; set; }
		void Reset(int NewLanguage = 0);
		void CmdSetRuleState(string Name, SpeechRuleState State);
		void CmdLoadFromMemory(object GrammarData, SpeechLoadOption LoadOption = SpeechLoadOption.SLOStatic);
		void DictationLoad(string TopicName = "", SpeechLoadOption LoadOption = SpeechLoadOption.SLOStatic);
		void DictationSetState(SpeechRuleState State);
	}

	// One transition: words (none = epsilon), a rule reference or a special one; Dest null ends the rule.
	internal class Transition
	{
		internal RuleState Dest;
		internal string[] Words;
		internal Rule Rule;
		internal SpeechSpecialTransitionType Special;
		internal string PropertyName;
		internal int PropertyId;
		internal object PropertyValue;
	}

	internal class RuleState : ISpeechGrammarRuleState
	{
		internal readonly List<Transition> Transitions = new List<Transition>();

		private void Add(ISpeechGrammarRuleState dest, Transition t, string name, int id, object value)
		{
			t.Dest = (RuleState)dest;
			t.PropertyName = name;
			t.PropertyId = id;
			t.PropertyValue = value;
			Transitions.Add(t);
		}

		public void AddWordTransition(ISpeechGrammarRuleState DestState, string Words, string Separators, SpeechGrammarWordType Type, string PropertyName, int PropertyId, ref object PropertyValue, float Weight)
		{
			string[] words = (Words ?? "").Split((string.IsNullOrEmpty(Separators) ? " " : Separators).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			Add(DestState, new Transition { Words = words }, PropertyName, PropertyId, PropertyValue);
		}

		public void AddRuleTransition(ISpeechGrammarRuleState DestinationState, ISpeechGrammarRule Rule, string PropertyName, int PropertyId, ref object PropertyValue, float Weight)
		{
			if (Rule == null) throw new COMException("The rule to refer to is missing.");
			Add(DestinationState, new Transition { Rule = (Rule)Rule }, PropertyName, PropertyId, PropertyValue);
		}

		public void AddSpecialTransition(ISpeechGrammarRuleState DestinationState, SpeechSpecialTransitionType Type, string PropertyName, int PropertyId, ref object PropertyValue, float Weight)
		{
			Add(DestinationState, new Transition { Special = Type }, PropertyName, PropertyId, PropertyValue);
		}
	}

	internal class Rule : ISpeechGrammarRule
	{
		internal readonly List<RuleState> States = new List<RuleState> { new RuleState() };
		internal bool Committed, Active;
		public string Name { get; internal set; }
		public int Id { get; internal set; }
		public SpeechRuleAttributes Attributes { get; internal set; }
		public ISpeechGrammarRuleState InitialState { get { return States[0]; } }
		public ISpeechGrammarRuleState AddState() { RuleState state = new RuleState(); States.Add(state); return state; }
		public void Clear() { States.RemoveRange(1, States.Count - 1); States[0].Transitions.Clear(); }
		internal bool TopLevel { get { return (Attributes & SpeechRuleAttributes.SRATopLevel) != 0; } }
	}

	internal class Grammar : ISpeechRecoGrammar, ISpeechGrammarRules
	{
		internal List<Rule> List = new List<Rule>();
		internal SpInProcRecoContext Context;
		internal bool Dictation;
		internal Grammar(object id) { Id = id; }
		public object Id { get; private set; }
		public ISpeechGrammarRules Rules { get { return this; } }
		public SpeechGrammarState State { get; set; } = SpeechGrammarState.SGSEnabled;
		public int Count { get { return List.Count; } }
		public ISpeechGrammarRule Item(int Index) { return List[Index]; }

		public ISpeechGrammarRule FindRule(object RuleNameOrId)
		{
			return RuleNameOrId is string ? List.Find(r => r.Name == (string)RuleNameOrId) : List.Find(r => r.Id == Convert.ToInt32(RuleNameOrId));
		}

		public ISpeechGrammarRule Add(string RuleName, SpeechRuleAttributes Attributes, int RuleId = 0)
		{
			if (List.Exists(r => (!string.IsNullOrEmpty(RuleName) && r.Name == RuleName) || (RuleId != 0 && r.Id == RuleId)))
				throw new COMException("A rule named " + RuleName + " or with id " + RuleId + " is already in the grammar.");
			Rule rule = new Rule { Name = RuleName, Id = RuleId, Attributes = Attributes };
			List.Add(rule);
			return rule;
		}

		// Committed rules take part in recognition; top-level ones marked active by default start active.
		public void Commit()
		{
			foreach (Rule rule in List)
			{
				if (!rule.Committed) rule.Active = rule.TopLevel && (rule.Attributes & SpeechRuleAttributes.SRADefaultToActive) != 0;
				rule.Committed = true;
			}
		}

		public object CommitAndSave(out string ErrorText)
		{
			Commit();
			ErrorText = "";
			return Copy(List);
		}

		public void Reset(int NewLanguage = 0) { List.Clear(); }
		public void DictationLoad(string TopicName = "", SpeechLoadOption LoadOption = SpeechLoadOption.SLOStatic) { Dictation = true; }

		// Active dictation starts the recognizer listening, which for a file input means reading it.
		public void DictationSetState(SpeechRuleState State)
		{
			if (!Dictation) throw new COMException("No dictation is loaded.");
			if (State != SpeechRuleState.SGDSInactive) Context.ReadInputStream();
		}

		public void CmdSetRuleState(string Name, SpeechRuleState State)
		{
			List<Rule> rules = string.IsNullOrEmpty(Name) ? List.FindAll(r => r.TopLevel) : List.FindAll(r => r.Name == Name);
			if (rules.Count == 0 && !string.IsNullOrEmpty(Name) || rules.Exists(r => !r.TopLevel)) throw new COMException("No top-level rule named " + Name + ".");
			rules.ForEach(r => r.Active = State != SpeechRuleState.SGDSInactive);
		}

		public void CmdLoadFromMemory(object GrammarData, SpeechLoadOption LoadOption = SpeechLoadOption.SLOStatic)
		{
			List = Copy((List<Rule>)GrammarData);
			Commit();
		}

		// A saved grammar is a copy of its rules, states and transitions, rule references pointing into the copy.
		private static List<Rule> Copy(List<Rule> rules)
		{
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<Rule> copy = rules.ConvertAll(r => { Rule c = new Rule { Name = r.Name, Id = r.Id, Attributes = r.Attributes }; map[r] = c; return c; });
			foreach (Rule r in rules)
			{
				Rule c = (Rule)map[r];
				c.States.Clear();
				r.States.ForEach(s => { RuleState n = new RuleState(); map[s] = n; c.States.Add(n); });
			}
			foreach (Rule r in rules)
				foreach (RuleState s in r.States)
					foreach (Transition t in s.Transitions)
						((RuleState)map[s]).Transitions.Add(new Transition { Dest = t.Dest == null ? null : (RuleState)map[t.Dest], Words = t.Words, Rule = t.Rule == null ? null : map.ContainsKey(t.Rule) ? (Rule)map[t.Rule] : t.Rule, Special = t.Special, PropertyName = t.PropertyName, PropertyId = t.PropertyId, PropertyValue = t.PropertyValue });
			return copy;
		}

		// Finds a path through the rule that takes every word of the phrase, collecting elements and properties.
		internal static bool Walk(RuleState state, string[] words, int pos, Func<int, bool> atEnd, Phrase phrase, int depth)
		{
			if (state == null) return atEnd(pos);
			if (depth > 64) return false;
			foreach (Transition t in state.Transitions)
			{
				int elements = phrase.Elements.Count, properties = phrase.Properties.Count;
				if (t.Rule != null)
				{
					Func<int, bool> afterRule = end =>
					{
						int count = phrase.Properties.Count;
						phrase.Insert(properties, t, pos, end - pos);
						if (Walk(t.Dest, words, end, atEnd, phrase, depth + 1)) return true;
						if (phrase.Properties.Count > count) phrase.Properties.RemoveAt(properties);
						return false;
					};
					if (Walk(t.Rule.States[0], words, pos, afterRule, phrase, depth + 1)) return true;
				}
				else if (t.Words != null)
				{
					int n = t.Words.Length;
					int taken = 0;
					while (taken < n && pos + taken < words.Length && string.Equals(t.Words[taken], words[pos + taken], StringComparison.OrdinalIgnoreCase)) taken++;
					if (taken == n)
					{
						phrase.Elements.AddRange(t.Words);
						phrase.Insert(properties, t, pos, n);
						if (Walk(t.Dest, words, pos + n, atEnd, phrase, depth)) return true;
					}
				}
				else if (t.Special != SpeechSpecialTransitionType.SSTTTextBuffer)
				{
					for (int end = words.Length; end > pos; end--)
					{
						for (int i = pos; i < end; i++) phrase.Elements.Add(t.Special == SpeechSpecialTransitionType.SSTTWildcard ? "..." : words[i]);
						phrase.Insert(properties, t, pos, end - pos);
						if (Walk(t.Dest, words, end, atEnd, phrase, depth)) return true;
						phrase.Undo(elements, properties);
					}
				}
				phrase.Undo(elements, properties);
			}
			return false;
		}
	}

	// ---- results ----

	public interface ISpeechPhraseRule
	{
		int Id { get; }
		string Name { get; }
		float EngineConfidence { get; }
	}

	public interface ISpeechPhraseElement
	{
		string DisplayText { get; }
	}

	public interface ISpeechPhraseElements
	{
		int Count { get; }
		ISpeechPhraseElement Item(int Index);
	}

	public interface ISpeechPhraseProperty
	{
		int Id { get; }
		string Name { get; }
		object Value { get; }
		int FirstElement { get; }
		int NumberOfElements { get; }
	}

	public interface ISpeechPhraseProperties
	{
		int Count { get; }
		ISpeechPhraseProperty Item(int Index);
	}

	public interface ISpeechPhraseInfo
	{
		ISpeechPhraseRule Rule { get; }
		ISpeechPhraseElements Elements { get; }
		ISpeechPhraseProperties Properties { get; }
		string GetText(int StartElement = 0, int Elements = -1, bool UseReplacements = true);
	}

	public interface ISpeechRecoResult
	{
		ISpeechPhraseInfo PhraseInfo { get; }
	}

	internal class PhraseProperty : ISpeechPhraseProperty
	{
		public int Id { get; internal set; }
		public string Name { get; internal set; }
		public object Value { get; internal set; }
		public int FirstElement { get; internal set; }
		public int NumberOfElements { get; internal set; }
	}

	internal class Phrase : ISpeechRecoResult, ISpeechPhraseInfo, ISpeechPhraseRule, ISpeechPhraseElements, ISpeechPhraseProperties
	{
		internal readonly List<string> Elements = new List<string>();
		internal readonly List<PhraseProperty> Properties = new List<PhraseProperty>();
		internal Rule Matched;
		public ISpeechPhraseInfo PhraseInfo { get { return this; } }
		public ISpeechPhraseRule Rule { get { return this; } }
		ISpeechPhraseElements ISpeechPhraseInfo.Elements { get { return this; } }
		ISpeechPhraseProperties ISpeechPhraseInfo.Properties { get { return this; } }
		public int Id { get { return Matched == null ? 0 : Matched.Id; } }
		public string Name { get { return Matched == null ? "" : Matched.Name; } }
		public float EngineConfidence { get { return Matched == null ? 0f : 1f; } }
		int ISpeechPhraseElements.Count { get { return Elements.Count; } }
		int ISpeechPhraseProperties.Count { get { return Properties.Count; } }
		ISpeechPhraseElement ISpeechPhraseElements.Item(int Index) { return new Element { DisplayText = Elements[Index] }; }
		ISpeechPhraseProperty ISpeechPhraseProperties.Item(int Index) { return Properties[Index]; }

		public string GetText(int StartElement = 0, int Elements = -1, bool UseReplacements = true)
		{
			return string.Join(" ", this.Elements.GetRange(StartElement, Elements < 0 ? this.Elements.Count - StartElement : Elements).ToArray());
		}

		// A transition that names a property, gives it an id or a value yields one over the elements it took;
		// an empty value is kept as none, as SAPI keeps no empty string value.
		internal void Insert(int index, Transition t, int first, int count)
		{
			bool hasValue = t.PropertyValue != null && !"".Equals(t.PropertyValue);
			if (!string.IsNullOrEmpty(t.PropertyName) || t.PropertyId != 0 || hasValue)
				Properties.Insert(index, new PhraseProperty { Name = t.PropertyName ?? "", Id = t.PropertyId, Value = hasValue ? t.PropertyValue : null, FirstElement = first, NumberOfElements = count });
		}

		internal void Undo(int elements, int properties)
		{
			Elements.RemoveRange(elements, Elements.Count - elements);
			Properties.RemoveRange(properties, Properties.Count - properties);
		}

		private class Element : ISpeechPhraseElement
		{
			public string DisplayText { get; internal set; }
		}
	}

	// ---- recognizer and context ----

	public class SpInprocRecognizerClass
	{
		internal readonly List<SpInProcRecoContext> Contexts = new List<SpInProcRecoContext>();
		private readonly Dictionary<string, int> properties = new Dictionary<string, int>();
		private SpObjectToken profile;
		public SpeechRecognizerState State { get; set; } = SpeechRecognizerState.SRSActive;
		public SpObjectToken Recognizer { get; set; } = ObjectTokens.Engine;
		public SpObjectToken AudioInput { get; set; }
		public ISpeechAudio AudioInputStream { get; set; } = new AudioStream();
		public SpObjectToken Profile { get { return profile ?? (profile = ObjectTokens.Profiles().Item(0)); } set { profile = value; } }
		public ISpeechObjectTokens GetRecognizers(string RequiredAttributes = "", string OptionalAttributes = "") { return new ObjectTokens(ObjectTokens.Engine); }
		public ISpeechObjectTokens GetAudioInputs(string RequiredAttributes = "", string OptionalAttributes = "") { return new ObjectTokens(ObjectTokens.Input); }
		public ISpeechObjectTokens GetProfiles(string RequiredAttributes = "", string OptionalAttributes = "") { return ObjectTokens.Profiles(); }
		public bool SetPropertyNumber(string Name, int Value) { properties[Name] = Value; return true; }
		// The engine has no dialogs of its own (training, microphone set-up).
		public bool IsUISupported(string TypeOfUI, ref object ExtraData) { return false; }
		public void DisplayUI(int hWndParent, string Title, string TypeOfUI, ref object ExtraData) { throw new COMException("The recognizer has no " + TypeOfUI + " dialog."); }

		public SpInProcRecoContext CreateRecoContext()
		{
			SpInProcRecoContext context = new SpInProcRecoContext(this);
			lock (SpInProcRecoContext.All) SpInProcRecoContext.All.Add(context);
			PhraseInput.Open();
			return context;
		}
	}

	public class SpInProcRecoContext
	{
		internal static readonly List<SpInProcRecoContext> All = new List<SpInProcRecoContext>();
		private readonly List<Grammar> grammars = new List<Grammar>();
		private readonly SynchronizationContext owner = SynchronizationContext.Current;
		private readonly int ownerThread = Thread.CurrentThread.ManagedThreadId;
		private int streamPosition;

		internal SpInProcRecoContext(SpInprocRecognizerClass recognizer) { Recognizer = recognizer; }
		public SpInprocRecognizerClass Recognizer { get; private set; }
		public SpeechRecoContextState State { get; set; } = SpeechRecoContextState.SRCS_Enabled;
		public event _ISpeechRecoContextEvents_RecognitionEventHandler Recognition;
		public event _ISpeechRecoContextEvents_FalseRecognitionEventHandler FalseRecognition;
		public event _ISpeechRecoContextEvents_EndStreamEventHandler EndStream;

		public ISpeechRecoGrammar CreateGrammar(object GrammarId = null)
		{
			Grammar grammar = new Grammar(GrammarId ?? 0) { Context = this };
			lock (grammars) grammars.Add(grammar);
			return grammar;
		}

		// One spoken phrase: heard only while the recognizer is active and the context enabled; the first active
		// top-level rule of an enabled grammar that takes all its words is recognized, otherwise it is a false one.
		public void EmulateRecognition(string Phrase)
		{
			if (State != SpeechRecoContextState.SRCS_Enabled || (Recognizer.State != SpeechRecognizerState.SRSActive && Recognizer.State != SpeechRecognizerState.SRSActiveAlways)) return;
			string[] words = (Phrase ?? "").Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			Phrase result = null;
			lock (grammars)
				foreach (Grammar grammar in grammars)
					foreach (Rule rule in grammar.State == SpeechGrammarState.SGSDisabled ? new List<Rule>() : grammar.List)
					{
						Phrase candidate = new Phrase { Matched = rule };
						if (result == null && rule.TopLevel && rule.Active && rule.Committed && words.Length > 0 && Grammar.Walk(rule.States[0], words, 0, end => end == words.Length, candidate, 0)) result = candidate;
					}
			int stream = 1;
			object position = (decimal)(streamPosition += Phrase.Length);
			if (result != null) Raise(() => { if (Recognition != null) Recognition(stream, position, SpeechRecognitionType.SRTStandard, result); });
			else
			{
				Phrase heard = new Phrase();
				heard.Elements.AddRange(words);
				Raise(() => { if (FalseRecognition != null) FalseRecognition(stream, position, heard); });
			}
		}

		// A wave file holds no phrase this recognizer can take: the stream is read to its end, which ends it.
		internal void ReadInputStream()
		{
			SpFileStream input = Recognizer.AudioInputStream as SpFileStream;
			if (input == null) return;
			object position = (decimal)input.ReadToEnd();
			Raise(() => { if (EndStream != null) EndStream(1, position, true); });
		}

		// Events reach the thread that made the context, as SAPI's do.
		private void Raise(Action raise)
		{
			if (owner == null || Thread.CurrentThread.ManagedThreadId == ownerThread) raise();
			else owner.Send(_ => raise(), null);
		}
	}

	// ---- voice ----

	public interface ISpeechVoiceStatus
	{
		SpeechRunState RunningState { get; }
	}

	public class SpVoice : ISpeechVoiceStatus
	{
		private int streams;
		// A voice made finds SAPI's voices registered (its own among them when there are no others) and takes the first.
		private SpObjectToken voice = ObjectTokens.Voices().Item(0);
		public SpeechRunState RunningState { get; private set; } = SpeechRunState.SRSEDone;
		public ISpeechVoiceStatus Status { get { return this; } }
		public int Rate { get; set; }
		public int Volume { get; set; } = 100;
		public SpeechVoiceEvents EventInterests { get; set; } = SpeechVoiceEvents.SVEAllEvents;
		public bool AllowAudioOutputFormatChangesOnNextSet { get; set; } = true;
		public SpObjectToken AudioOutput { get; set; } = ObjectTokens.Output;
		public SpFileStream AudioOutputStream { get; set; }
		public SpObjectToken Voice { get { return voice ?? (voice = ObjectTokens.Voices().Item(0)); } set { voice = value; } }
		public ISpeechObjectTokens GetVoices(string RequiredAttributes = "", string OptionalAttributes = "") { return ObjectTokens.Voices(); }
		public event _ISpeechVoiceEvents_StartStreamEventHandler StartStream;
		public event _ISpeechVoiceEvents_EndStreamEventHandler EndStream;
		public ISpeechObjectTokens GetAudioOutputs(string RequiredAttributes = "", string OptionalAttributes = "") { return new ObjectTokens(ObjectTokens.Output); }

		// Speaks to standard output or into the output stream (XML markup is not spoken), raising the stream events asked for.
		public int Speak(string Text, SpeechVoiceSpeakFlags Flags = SpeechVoiceSpeakFlags.SVSFDefault)
		{
			int stream = ++streams;
			if (StartStream != null && (EventInterests & SpeechVoiceEvents.SVEStartInputStream) != 0) StartStream(stream, 0m);
			RunningState = SpeechRunState.SRSEIsSpeaking;
			string spoken = (Flags & SpeechVoiceSpeakFlags.SVSFIsNotXML) != 0 ? Text : Regex.Replace(Text ?? "", "<[^>]*>", "");
			if (AudioOutputStream != null) AudioOutputStream.Write(spoken);
			else
			{
				Console.Out.WriteLine(spoken);
				Console.Out.Flush();
			}
			RunningState = SpeechRunState.SRSEDone;
			if (EndStream != null && (EventInterests & SpeechVoiceEvents.SVEEndInputStream) != 0) EndStream(stream, (decimal)spoken.Length);
			return stream;
		}

		public int Skip(string Type, int NumItems) { return 0; }
		public bool WaitUntilDone(int msTimeout) { return RunningState == SpeechRunState.SRSEDone; }
		public void Pause() { }
		public void Resume() { }
	}

	public class SpVoiceClass : SpVoice
	{
	}

	// ---- standard input as the microphone ----

	// Each line read is one spoken phrase, handed to every recognition context (those not listening ignore it).
	public static class PhraseInput
	{
		private static int opened;

		// The first recognition context made starts listening to the microphone, standard input here.
		internal static void Open() { if (Interlocked.Exchange(ref opened, 1) == 0) Start(); }

		public static void Start() { Start(Console.In); }

		public static void Start(TextReader input)
		{
			Thread reader = new Thread(() =>
			{
				for (string line = input.ReadLine(); line != null; line = input.ReadLine())
				{
					SpInProcRecoContext[] contexts;
					lock (SpInProcRecoContext.All) contexts = SpInProcRecoContext.All.ToArray();
					// A recognizer listening to a file stream doesn't hear the typed phrases.
					if (line.Trim().Length > 0) foreach (SpInProcRecoContext context in contexts) if (!(context.Recognizer.AudioInputStream is SpFileStream)) context.EmulateRecognition(line);
				}
			});
			reader.IsBackground = true;
			reader.Name = "PhraseInput";
			reader.Start();
		}
	}
}
