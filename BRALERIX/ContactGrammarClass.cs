/*
 * Builds and refreshes the SAPI speech-recognition grammars used for spoken contact commands: a
 * command grammar, a dial-out grammar and a message grammar. Each Add method creates its dynamic
 * rule on first use and keeps it in a field. On every call it clears and refills that rule's
 * words, then commits the grammar, and it logs and returns false on failure. BuildContactGrammar
 * then chains these cached rules into one top-level rule per grammar and activates it, so every
 * Add method must have succeeded at least once before it runs. Semantic property values tell
 * results apart: enum numbers start at 1, list positions at 100 and contact positions at 200.
 */
using System;
using System.Collections;
using SpeechLib;
using Microsoft.Win32;

namespace BRALERIX
{
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public partial class ContactGrammarClass
	{
		/// <summary>
		/// The rule fields start null and are each filled the first time the matching method runs.
		/// Later calls reuse the same rule object and only clear and refill it, so a successful
		/// call never adds a second rule of the same name to a grammar.
		/// </summary>
		internal SpeechLib.ISpeechGrammarRule EnumRule=null;
		internal SpeechLib.ISpeechGrammarRule ActionRule=null;
		internal SpeechLib.ISpeechGrammarRule SortedItemRule=null;
		/// <summary>
		/// CommandRule, OptionalRule and SuffixRule are created in BuildContactGrammar as the
		/// top-level rules of the command, dial-out and message grammars; the other fields hold the
		/// sub-rules those three link to.
		/// </summary>
		internal SpeechLib.ISpeechGrammarRule CommandRule=null;
		internal SpeechLib.ISpeechGrammarRule FieldRule=null;
		internal SpeechLib.ISpeechGrammarRule ClosingRule=null;
		internal SpeechLib.ISpeechGrammarRule ItemListRule=null;
		internal SpeechLib.ISpeechGrammarRule OptionalRule=null;
		internal SpeechLib.ISpeechGrammarRule PrefixRule=null;
		internal SpeechLib.ISpeechGrammarRule SuffixRule=null;
		internal SpeechLib.ISpeechGrammarRule TailRule=null;
		internal SpeechLib.ISpeechGrammarRule EndRule=null;

		public ContactGrammarClass()
		{
		}

		/// <summary>
		/// Copies source one character at a time, keeping printable characters from space to 'z'
		/// and replacing everything else, and every comma, with decoded text. Example: "ab,c" with
		/// keepSeparators false becomes "ab", then the one-character replacement, then "c". With
		/// keepSeparators true, carriage returns and commas get the three-character replacement
		/// instead, while newlines, tabs and characters above 'z' (such as '{' or accented letters)
		/// still get the one-character one.
		/// </summary>
		internal string SanitizeText(string source,bool keepSeparators)
		{
			// An empty source is returned unchanged. A null source passes this test and then fails
			// on source.Length.
			if(source=="")
			{
				return source;
			}
			string text="";
			int num=0;
			while(num<source.Length)
			{
				// cmb_num is 0 when the character must be replaced (a control character below
				// space, anything above 'z', or a comma) and 1 when it is copied as is.
				int cmb_num=( (source[num]<' ' || source[num]>'z') || source[num]==','?0:1);
                if(0==cmb_num)
				{
					if(keepSeparators)
					{
						// Only '\r' and ',' count as separators, so in a "\r\n" pair the '\r' gets
						// the separator replacement and the '\n' gets the ordinary one.
						int cmb_num2=( source[num]=='\r' || source[num]==','?1:0);
                        if(1==cmb_num2)
                        {
							text=text+StringDecoder.DecodeText("ᔔᔐᔤ");
							num++;
							continue;
						}
					}
					text=text+StringDecoder.DecodeText("ᒉ");
					num++;
					continue;
				}
				text=text+source[num];
				num++;
			}
			return text;
		}

		/// <summary>
		/// Fills the rule with one phrase per ContactPart value, counting from 1 and stopping at
		/// the first number that is not defined. A value of 0, negative values and any value after
		/// a gap are therefore left out. Each phrase is the lower-cased enum name plus decoded
		/// text, and it carries its number as a string property value; value 3, for example, yields
		/// property "3".
		/// </summary>
		internal bool AddEnumRule(ref ISpeechRecoGrammar grammar,int ruleId)
		{
			if(EnumRule==null)
			{
				// The rule name gets ruleId appended. The rule is dynamic, so it can be cleared
				// and refilled at run time, and it is active by default.
				EnumRule=grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒹᓛᓎᓙᓘᓜᓒᓝᓒᓘᓗ")+ruleId.ToString(),SpeechRuleAttributes.SRADynamic | SpeechRuleAttributes.SRADefaultToActive,ruleId);
				if(EnumRule==null)
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒫᓞᓒᓕᓍᒬᓘᓗᓝᓊᓌᓝᒹᓛᓎᓙᓘᓜᓒᓝᓒᓘᓗᒻᓞᓕᓎ"));
					return false;
				}
			}
			// Clear drops the transitions from the previous call; without it, each call would add
			// the same phrases again.
			EnumRule.Clear();
			ISpeechGrammarRuleState initialState=EnumRule.InitialState;
			if(initialState==null)
			{
				Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒫᓞᓒᓕᓍᒬᓘᓗᓝᓊᓌᓝᒹᓛᓎᓙᓘᓜᓒᓝᓒᓘᓗᒻᓞᓕᓎᒉᓜᓝᓊᓝᓎ"));
				return false;
			}
			object propertyValue="";
			try
			{
				int num=1;
				while(Enum.IsDefined(typeof(ContactPart),num))
				{
					propertyValue=num.ToString();
					// A null destination state sends the transition to the rule's end, so each
					// phrase here is the whole rule.
					initialState.AddWordTransition(null,GetEnumName(num)+StringDecoder.DecodeText("ᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
					num++;
				}
				// Commit makes the changed dynamic rule take effect. An exception anywhere in the
				// loop or the commit is logged and reported as false.
				grammar.Rules.Commit();
			}
			catch(Exception ex)
			{
				Logger.Log(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒹᓛᓎᓙᓘᓜᓒᓝᓒᓘᓗᒻᓞᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Fills a flat rule of ten fixed phrases, each a single transition from the initial state
		/// to the rule's end. All ten carry the same property value, so a result tells them apart
		/// only by the recognized text. BuildContactGrammar uses this rule as the first step of
		/// CommandRule.
		/// </summary>
		internal bool AddActionRule(ref ISpeechRecoGrammar grammar,int ruleId)
		{
			if(ActionRule==null)
			{
				// The rule name is fixed, without the ruleId suffix that AddEnumRule appends.
				ActionRule=grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᓀᓑᓊᓝ"),SpeechRuleAttributes.SRADynamic | SpeechRuleAttributes.SRADefaultToActive,ruleId);
				if(ActionRule==null)
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒫᓞᓒᓕᓍᒬᓘᓗᓝᓊᓌᓝᓀᓑᓊᓝᒻᓞᓕᓎ"));
					return false;
				}
			}
			ActionRule.Clear();
			ISpeechGrammarRuleState initialState=ActionRule.InitialState;
			if(initialState==null)
			{
				Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒫᓞᓒᓕᓍᒬᓘᓗᓝᓊᓌᓝᓀᓑᓊᓝᒻᓞᓕᓎᒉᓜᓝᓊᓝᓎ"));
				return false;
			}
			object propertyValue="";
			try
			{
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓘᒉᓒᓜᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓘᒐᓜᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓘᓜᓎᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓎᓗᒉᓒᓜᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓎᓗᒐᓜᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓎᓛᓎᒉᓒᓜᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓎᓛᓎᒐᓜᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓊᓛᓎᒉ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				grammar.Rules.Commit();
			}
			catch(Exception ex)
			{
				Logger.Log(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᓀᓑᓊᓝᒻᓞᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds a four-state chain: initial state, then three added states, then the end. The
		/// first two steps and the last step each include an empty choice, so they may be skipped.
		/// The step from the second added state to the third has six choices and no empty one, so a
		/// phrase must always contain one of those six.
		/// </summary>
		internal bool AddClosingRule(ref ISpeechRecoGrammar grammar,int ruleId)
		{
			if(ClosingRule==null)
			{
				ClosingRule=grammar.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒵᓘᓌᓊᓝᓒᓘᓗ"),SpeechRuleAttributes.SRADynamic | SpeechRuleAttributes.SRADefaultToActive,ruleId);
				if(ClosingRule==null)
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒫᓞᓒᓕᓍᒭᓒᓊᓕᒸᓞᓝᒵᓘᓌᓊᓝᓒᓘᓗᒻᓞᓕᓎ"));
					return false;
				}
			}
			ClosingRule.Clear();
			ISpeechGrammarRuleState initialState=ClosingRule.InitialState;
			ISpeechGrammarRuleState speechGrammarRuleState=ClosingRule.AddState();
			ISpeechGrammarRuleState speechGrammarRuleState2=ClosingRule.AddState();
			ISpeechGrammarRuleState speechGrammarRuleState3=ClosingRule.AddState();
            // All four states are checked before any transition is added, so a failure here leaves
            // the cleared rule without transitions rather than half built.
            if (initialState==null || speechGrammarRuleState==null || speechGrammarRuleState2==null || speechGrammarRuleState3 == null)
            {
                    Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒫᓞᓒᓕᓍᒭᓒᓊᓕᒸᓞᓝᒵᓘᓌᓊᓝᓒᓘᓗᒻᓞᓕᓎᒉᓜᓝᓊᓝᓎ"));
                    return false;
            }
			object propertyValue="";
			try
			{
				initialState.AddWordTransition(speechGrammarRuleState,StringDecoder.DecodeText("ᓊᓝ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				initialState.AddWordTransition(speechGrammarRuleState,StringDecoder.DecodeText("ᓘᓗ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				// An empty word makes an epsilon transition, which lets the phrase pass this step
				// without saying anything.
				initialState.AddWordTransition(speechGrammarRuleState,"",StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState.AddWordTransition(speechGrammarRuleState2,StringDecoder.DecodeText("ᓝᓑᓎ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState.AddWordTransition(speechGrammarRuleState2,StringDecoder.DecodeText("ᓑᓎᓛ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState.AddWordTransition(speechGrammarRuleState2,StringDecoder.DecodeText("ᓑᓒᓜ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState.AddWordTransition(speechGrammarRuleState2,"",StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				// These six choices have no empty alternative, so one of them must be spoken.
				speechGrammarRuleState2.AddWordTransition(speechGrammarRuleState3,StringDecoder.DecodeText("ᓑᓘᓖᓎ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState2.AddWordTransition(speechGrammarRuleState3,StringDecoder.DecodeText("ᓘᓏᓏᓒᓌᓎ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState2.AddWordTransition(speechGrammarRuleState3,StringDecoder.DecodeText("ᓠᓘᓛᓔ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState2.AddWordTransition(speechGrammarRuleState3,StringDecoder.DecodeText("ᓌᓎᓕᓕ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState2.AddWordTransition(speechGrammarRuleState3,StringDecoder.DecodeText("ᓌᓎᓕᓕᓞᓕᓊᓛ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState2.AddWordTransition(speechGrammarRuleState3,StringDecoder.DecodeText("ᓖᓘᓋᓒᓕᓎ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState3.AddWordTransition(null,StringDecoder.DecodeText("ᓙᓑᓘᓗᓎ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				speechGrammarRuleState3.AddWordTransition(null,StringDecoder.DecodeText("ᓝᓎᓕᓎᓙᓑᓘᓗᓎ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				// This empty transition to the end lets the phrase finish without either of the
				// two final words.
				speechGrammarRuleState3.AddWordTransition(null,"",StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				grammar.Rules.Commit();
			}
			catch(Exception ex)
			{
				Logger.Log(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒵᓘᓌᓊᓝᓒᓘᓗᒻᓞᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// For each entry of items, taken in the SortedList's key order, adds two phrases: decoded
		/// text, the entry's Name, then one of two decoded endings. Both phrases carry property
		/// value index + 100, so the entry at index 2 gives two phrases with property "102". Values
		/// must be ContactGrammarManager.GrammarRule; any other value throws on the cast, which is
		/// caught, logged and returned as false. Transitions added before that point stay
		/// uncommitted.
		/// </summary>
		internal bool AddItemListRule(ref ISpeechRecoGrammar grammar,SortedList items,int ruleId)
		{
			if(ItemListRule==null)
			{
				ItemListRule=grammar.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒯᓒᓎᓕᓍ"),SpeechRuleAttributes.SRADynamic | SpeechRuleAttributes.SRADefaultToActive,ruleId);
				if(ItemListRule==null)
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒭᓊᓒᓕᒖᒸᓞᓝᒉᓛᓞᓕᓎ"));
					return false;
				}
			}
			ItemListRule.Clear();
			ISpeechGrammarRuleState initialState=ItemListRule.InitialState;
			if(initialState==null)
			{
				Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒭᓊᓒᓕᒖᒸᓞᓝᒉᒯᓒᓎᓕᓍᒉᓛᓞᓕᓎᒉᓒᓗᓒᓝᓒᓊᓕᒉᓜᓝᓊᓝᓎ"));
				return false;
			}
			object propertyValue="";
			int count;
			int num;
			ContactGrammarManager.GrammarRule atByIndex;
            try
			{
                for(count=items.Count,num=0; num<count; num++) {
                    // Both phrases for an entry share one value, so either ending resolves to the
                    // same entry.
                    propertyValue=(num+100).ToString();
                    atByIndex=(ContactGrammarManager.GrammarRule)items.GetByIndex(num);
                    initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓝᓑᓎᒉ")+atByIndex.Name+StringDecoder.DecodeText("ᒉᓘᓏ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
                    initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓝᓑᓎᒉ")+atByIndex.Name+StringDecoder.DecodeText("ᒉᓏᓘᓛ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
                }
				grammar.Rules.Commit();
			}
			catch(Exception ex)
			{
				Logger.Log(StringDecoder.DecodeText("ᒫᓞᓒᓕᓍᒭᓒᓊᓕᒸᓞᓝᒯᓒᓎᓕᓍᒻᓞᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Works like AddItemListRule but adds only one phrase per entry, decoded text followed by
		/// the Name, with value index + 100. Its values overlap with AddItemListRule's, so results
		/// are told apart by the grammar and rule they come from. items is passed by ref but only
		/// read. CommandRule links this rule as its second step.
		/// </summary>
		internal bool AddSortedItemRule(ref ISpeechRecoGrammar grammar,ref SortedList items,int ruleId)
		{
			if(SortedItemRule==null)
			{
				SortedItemRule=grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ"),SpeechRuleAttributes.SRADynamic | SpeechRuleAttributes.SRADefaultToActive,ruleId);
				if(SortedItemRule==null)
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒫᓞᓒᓕᓍᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍᒻᓞᓕᓎ"));
					return false;
				}
			}
			SortedItemRule.Clear();
			ISpeechGrammarRuleState initialState=SortedItemRule.InitialState;
			if(initialState==null)
			{
				Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓞᓕᓕᒉᒫᓞᓒᓕᓍᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍᒻᓞᓕᓎᒉᓜᓝᓊᓝᓎ"));
				return false;
			}
			object propertyValue="";
			int count;
			int num;
			ContactGrammarManager.GrammarRule atByIndex;
            try
			{
                for(count=items.Count,num=0; num<count; num++) {
                    propertyValue=(num+100).ToString();
                    atByIndex=(ContactGrammarManager.GrammarRule)items.GetByIndex(num);
                    initialState.AddWordTransition(null,StringDecoder.DecodeText("ᓝᓑᓎᒉ")+atByIndex.Name,StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
                }
				grammar.Rules.Commit();
			}
			catch(Exception ex)
			{
				Logger.Log(StringDecoder.DecodeText("ᒫᓞᓒᓕᓍᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍᒻᓞᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// The opening words of a dial-out phrase. Like the other rules it is created once and refilled.
		/// </summary>
		internal bool AddSelectionRule(ref ISpeechRecoGrammar grammar,int ruleId)
		{
			if(PrefixRule==null)
			{
				// The rule is dynamic and active by default, like the other sub-rules, and its ID
				// is ruleId unchanged.
				PrefixRule=grammar.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒭᓒᓊᓕ"),SpeechRuleAttributes.SRADynamic | SpeechRuleAttributes.SRADefaultToActive,ruleId);
				if(PrefixRule==null)
				{
					Logger.Log("*** Null dial-out opening rule");
					return false;
				}
			}
			PrefixRule.Clear();
			ISpeechGrammarRuleState initialState=PrefixRule.InitialState;
			object propertyValue="";
			try
			{
				// The five openers are plain strings with trailing spaces, and each one ends the
				// rule after a single transition. They share one property value, so only the
				// recognized text tells them apart.
				foreach(string word in new string[] { "call ", "dial ", "phone ", "ring ", "please call " })
				{
					initialState.AddWordTransition(null,word,StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				}
				grammar.Rules.Commit();
			}
			catch(Exception ex)
			{
				Logger.Log("AddSelectionRule Exception: "+ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// The contact names, one rule in each of the three grammars: the look-up (FieldRule), the dial-out
		/// (TailRule) and the message (EndRule) phrases end with one of them. A name's semantic value is 200
		/// plus its position in the sorted list, so the same value means the same contact in all three.
		/// </summary>
		internal bool AddContactRules(ref ISpeechRecoGrammar commandGrammar,ref ISpeechRecoGrammar dialGrammar,ref ISpeechRecoGrammar messageGrammar,SortedList contacts,int ruleId)
		{
			// The three name rules are created together, one per grammar, with IDs ruleId + 1, +
			// 11 and + 21. BuildContactGrammar uses ruleId, + 10 and + 20 for the top-level rules,
			// so passing the same base to both methods keeps all six IDs distinct. These rules are
			// dynamic but neither active by default nor top-level, so they are recognized only
			// through the rules that link them.
			if(FieldRule==null)
			{
				FieldRule=commandGrammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒷᓊᓖᓎᒭᓊᓝᓊ"),SpeechRuleAttributes.SRADynamic,ruleId+1);
				TailRule=dialGrammar.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒷᓊᓖᓎᒭᓊᓝᓊ"),SpeechRuleAttributes.SRADynamic,ruleId+11);
				EndRule=messageGrammar.Rules.Add(StringDecoder.DecodeText("ᒼᓎᓗᓍᒶᓜᓐᒷᓊᓖᓎᒭᓊᓝᓊ"),SpeechRuleAttributes.SRADynamic,ruleId+21);
			}
			// All three rules must exist before any is cleared, so that the three grammars stay in
			// step.
			if(FieldRule==null || TailRule==null || EndRule==null)
			{
				Logger.Log("*** Null contact name rule");
				return false;
			}
			FieldRule.Clear();
			TailRule.Clear();
			EndRule.Clear();
			object propertyValue="";
			try
			{
				for(int num=0; num<contacts.Count; num++)
				{
					propertyValue=(num+200).ToString();
					// Keys must be strings, and the key itself becomes the spoken word. Because a
					// SortedList keeps its keys sorted and unique, index num is the same contact
					// in every grammar; the third key, for example, gets property "202" in all
					// three rules.
					string name=(string)contacts.GetKey(num);
					FieldRule.InitialState.AddWordTransition(null,name,StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
					TailRule.InitialState.AddWordTransition(null,name,StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
					EndRule.InitialState.AddWordTransition(null,name,StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
				}
				// Each grammar is committed separately. An exception in a later commit is logged
				// and reported as false, even though the earlier grammars were already committed.
				commandGrammar.Rules.Commit();
				dialGrammar.Rules.Commit();
				messageGrammar.Rules.Commit();
			}
			catch(Exception ex)
			{
				Logger.Log("AddContactRules Exception: "+ex.ToString());
				return false;
			}
			return true;
		}

		/// <summary>
		/// Links the cached sub-rules into one top-level rule per grammar, commits each grammar and
		/// sets its rules active. The null check requires every Add method to have created its rule
		/// first. Each top-level rule is created on the first call, then cleared and rebuilt on
		/// later ones. None of the SAPI calls here sit inside a try block, so their exceptions
		/// reach the caller.
		/// </summary>
		internal bool BuildContactGrammar(ref ISpeechRecoGrammar commandGrammar,ref ISpeechRecoGrammar dialGrammar,ref ISpeechRecoGrammar messageGrammar,int ruleId)
		{
			if(FieldRule==null || TailRule==null || EndRule==null || SortedItemRule==null || EnumRule==null || ActionRule==null || ItemListRule==null || ClosingRule==null || PrefixRule==null)
			{
				Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓠᓒᓝᓑᒉᓙᓛᓎᓛᓎᓚᓞᓒᓜᓒᓝᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᓛᓞᓕᓎᓜᒗ"));
				return false;
			}
			if(CommandRule==null)
			{
				CommandRule=commandGrammar.Rules.Add(StringDecoder.DecodeText("ᓌᓘᓗᓝᓊᓌᓝᒻᓞᓕᓎ"),SpeechRuleAttributes.SRADynamic | SpeechRuleAttributes.SRADefaultToActive | SpeechRuleAttributes.SRATopLevel,ruleId);
				if(CommandRule==null)
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᓛᓞᓕᓎᒗ"));
					return false;
				}
			}
			CommandRule.Clear();
			object propertyValue="";
			// CommandRule is a straight four-step chain with no empty transitions: an ActionRule
			// phrase, a SortedItemRule phrase, an EnumRule phrase and a contact name from
			// FieldRule, in that order.
			ISpeechGrammarRuleState initialState=CommandRule.InitialState;
			ISpeechGrammarRuleState speechGrammarRuleState=CommandRule.AddState();
			ISpeechGrammarRuleState speechGrammarRuleState2=CommandRule.AddState();
			ISpeechGrammarRuleState speechGrammarRuleState3=CommandRule.AddState();
			// AddRuleTransition embeds another rule as a single step. The decoded text is the
			// property name attached to that step in a recognition result.
			initialState.AddRuleTransition(speechGrammarRuleState,ActionRule,StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᓀᓑᓊᓝ"),0,ref propertyValue,1f);
			speechGrammarRuleState.AddRuleTransition(speechGrammarRuleState2,SortedItemRule,StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ"),0,ref propertyValue,1f);
			speechGrammarRuleState2.AddRuleTransition(speechGrammarRuleState3,EnumRule,StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒹᓛᓎᓙᓘᓜᓒᓝᓒᓘᓗ"),0,ref propertyValue,1f);
			speechGrammarRuleState3.AddRuleTransition(null,FieldRule,StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒷᓊᓖᓎᒭᓊᓝᓊ"),0,ref propertyValue,1f);
			commandGrammar.Rules.Commit();
			// After the commit, the grammar's rule state is set to active so the rebuilt rule can
			// be recognized.
			commandGrammar.CmdSetRuleState("",SpeechRuleState.SGDSActive);
			if(OptionalRule==null)
			{
				OptionalRule=dialGrammar.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒻᓞᓕᓎ"),SpeechRuleAttributes.SRADynamic | SpeechRuleAttributes.SRADefaultToActive | SpeechRuleAttributes.SRATopLevel,ruleId+10);
				if(OptionalRule==null)
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓍᓒᓊᓕᒉᓘᓞᓝᒉᓛᓞᓕᓎ"));
					return false;
				}
			}
			OptionalRule.Clear();
			propertyValue="";
			// OptionalRule reuses the state variables for its own chain: an opener from
			// PrefixRule, then an ItemListRule phrase or nothing, then a contact name from
			// TailRule, then a ClosingRule phrase or nothing. So an opener followed directly by a
			// name is accepted.
			initialState=OptionalRule.InitialState;
			speechGrammarRuleState=OptionalRule.AddState();
			speechGrammarRuleState2=OptionalRule.AddState();
			speechGrammarRuleState3=OptionalRule.AddState();
			initialState.AddRuleTransition(speechGrammarRuleState,PrefixRule,StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒭᓒᓊᓕ"),0,ref propertyValue,1f);
			speechGrammarRuleState.AddRuleTransition(speechGrammarRuleState2,ItemListRule,StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒯᓒᓎᓕᓍ"),0,ref propertyValue,1f);
			// A null word gives the epsilon transition that makes ItemListRule optional. It
			// targets the same state as the rule transition, so both paths continue to TailRule.
			speechGrammarRuleState.AddWordTransition(speechGrammarRuleState2,null,StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
			speechGrammarRuleState2.AddRuleTransition(speechGrammarRuleState3,TailRule,StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒷᓊᓖᓎᒭᓊᓝᓊ"),0,ref propertyValue,1f);
			speechGrammarRuleState3.AddRuleTransition(null,ClosingRule,StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒵᓘᓌᓊᓝᓒᓘᓗ"),0,ref propertyValue,1f);
			// In the same way, this lets the phrase end right after the contact name, without a
			// ClosingRule phrase.
			speechGrammarRuleState3.AddWordTransition(null,null,StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
			dialGrammar.Rules.Commit();
			dialGrammar.CmdSetRuleState("",SpeechRuleState.SGDSActive);
			if(SuffixRule==null)
			{
				SuffixRule=messageGrammar.Rules.Add(StringDecoder.DecodeText("ᒼᓎᓗᓍᒶᓜᓐᒻᓞᓕᓎ"),SpeechRuleAttributes.SRADynamic | SpeechRuleAttributes.SRADefaultToActive | SpeechRuleAttributes.SRATopLevel,ruleId+20);
				if(SuffixRule==null)
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓜᓎᓗᓍᒉᓖᓎᓜᓜᓊᓐᓎᒉᓛᓞᓕᓎ"));
					return false;
				}
			}
			SuffixRule.Clear();
			propertyValue="";
			// SuffixRule has no optional steps: one of four decoded openings, then one of three
			// decoded linking phrases, then a contact name from EndRule.
			initialState=SuffixRule.InitialState;
			speechGrammarRuleState=SuffixRule.AddState();
			speechGrammarRuleState2=SuffixRule.AddState();
			initialState.AddWordTransition(speechGrammarRuleState,StringDecoder.DecodeText("ᒼᓎᓗᓍ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
			initialState.AddWordTransition(speechGrammarRuleState,StringDecoder.DecodeText("ᒻᓎᓊᒉᓌᓘᓛᓍ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
			initialState.AddWordTransition(speechGrammarRuleState,StringDecoder.DecodeText("ᒼᓝᓊᓛᓝ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
			initialState.AddWordTransition(speechGrammarRuleState,StringDecoder.DecodeText("ᓀᓛᓒᓝᓎ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
			speechGrammarRuleState.AddWordTransition(speechGrammarRuleState2,StringDecoder.DecodeText("ᓊᓗᒉᓎᓖᓊᓒᓕᒉᓝᓘ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
			speechGrammarRuleState.AddWordTransition(speechGrammarRuleState2,StringDecoder.DecodeText("ᓊᒉᓖᓎᓜᓜᓊᓐᓎᒉᓝᓘ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
			speechGrammarRuleState.AddWordTransition(speechGrammarRuleState2,StringDecoder.DecodeText("ᓊᓗᒉᓎᓖᓊᓒᓕᒉᓖᓎᓜᓜᓊᓐᓎᒉᓝᓘ"),StringDecoder.DecodeText("ᒉ"),SpeechGrammarWordType.SGLexical,"",0,ref propertyValue,1f);
			speechGrammarRuleState2.AddRuleTransition(null,EndRule,StringDecoder.DecodeText("ᒼᓎᓗᓍᒶᓜᓐᒷᓊᓖᓎᒭᓊᓝᓊ"),0,ref propertyValue,1f);
			messageGrammar.Rules.Commit();
			messageGrammar.CmdSetRuleState("",SpeechRuleState.SGDSActive);
			return true;
		}

		/// <summary>
		/// Returns the lower-cased ContactPart name for value. The value must be defined, because
		/// Enum.GetName returns null otherwise and ToLower then throws; AddEnumRule only passes
		/// numbers it has checked with Enum.IsDefined.
		/// </summary>
		internal string GetEnumName(int value)
		{
			return Enum.GetName(typeof(ContactPart),value).ToLower();
		}

		/// <summary>
		/// Counts every named value of ContactPart, including 0 and any values after a gap. It can
		/// therefore differ from the number of phrases AddEnumRule adds.
		/// </summary>
		internal int EnumCount
		{
			get
			{
				return Enum.GetValues(typeof(ContactPart)).Length;
			}
			set
			{
			}
		}
	}
}
