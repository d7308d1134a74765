/*
 * Builds speech-recognition rules for three grammars from the user's Outlook contacts, then
 * answers recognized phrases by reading the matching contact's fields. BuildGrammars first adds
 * small word-list rules, then BuildContactRules refills the contact-name lists through
 * PopulateContactRules and chains everything into one top-level rule per grammar. Each recognized
 * word carries a numeric property value: field labels use 100 plus their categoryNames position,
 * contact names use 200 plus their sorted position. The response builders split these ranges apart
 * again. GetContactItem turns a contact position back into an Outlook item using sortedRowIndexes
 * and skippedRowCount, and GetFieldValue reads the field whose mode is the label position plus
 * one.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

using Microsoft.Office.Interop.Outlook;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using SpeechLib;

/// <summary>
/// Builds speech grammars from Outlook contacts and reads contact data through Outlook Safe items
/// </summary>
[ComVisible(false)]
internal partial class ContactSpeechManager
{
    /// <summary>
    /// Maps a sorted contact position (skipped rows included at the front) to a zero-based MAPI
    /// table row. It is null until PopulateContactRules has run, and while it is null
    /// GetContactItem resolves positions through ContactGrammarManager.ContactNames instead.
    /// </summary>
    internal ArrayList sortedRowIndexes;
    /// <summary>
    /// Last Items collection and contact read by SetContactCategory or GetContactText; each call to
    /// either method overwrites both.
    /// </summary>
    internal Items outlookContacts;
    internal ContactItem currentContact;
    /// <summary>
    /// Backing delegate for the ContactsChanged event; null while no handler is attached.
    /// </summary>
    internal ContactsChangedHandler contactsChanged;

    /// <summary>
    /// Field labels filled by PopulateCategories. Position p is read by GetFieldValue mode p + 1
    /// and spoken with property value p + 100, so the order of entries must stay fixed.
    /// </summary>
    internal ArrayList categoryNames = new ArrayList();

    /// <summary>
    /// Rule handles kept so BuildContactRules can link the word-list rules built earlier into the
    /// three top-level rules; each Add method resets and replaces its own handle before adding.
    /// </summary>
    internal ISpeechGrammarRule categoryRule = null;
    internal ISpeechGrammarRule categoryChoiceRule = null;
    internal ISpeechGrammarRule nameRule = null;
    internal ISpeechGrammarRule confirmRule = null;
    internal ISpeechGrammarRule contactRule = null;
    internal ISpeechGrammarRule categoryDetailRule = null;
    internal ISpeechGrammarRule contactListRule = null;
    internal ISpeechGrammarRule nameTermRule = null;
    internal ISpeechGrammarRule suffixRule = null;
    internal ISpeechGrammarRule secondaryContactRule = null;
    internal ISpeechGrammarRule tertiaryContactRule = null;
    internal ISpeechGrammarRule commandRule = null;

    /// <summary>
    /// Words are added in lexical form. Word-list rules are marked dynamic so they can be cleared
    /// and refilled while the grammar is loaded.
    /// </summary>
    internal SpeechGrammarWordType wordType = SpeechGrammarWordType.SGLexical;
    internal SpeechRuleAttributes dynamicRuleAttributes = SpeechRuleAttributes.SRADynamic;
    /// <summary>
    /// Attributes for the three top-level rules: each can start a recognition and is active once
    /// the grammar's rules are switched on.
    /// </summary>
    internal SpeechRuleAttributes activeExportRuleAttributes = SpeechRuleAttributes.SRATopLevel | SpeechRuleAttributes.SRADefaultToActive;

    internal string speechText = "";
    /// <summary>
    /// Count of table rows that had no usable name. Those rows sort to the front, so grammar
    /// position p corresponds to sorted position p + skippedRowCount. Both PopulateContactRules and
    /// LoadContactList reset it, and whichever ran last sets the offset GetContactItem uses.
    /// </summary>
    internal int skippedRowCount = 0;

    internal static System.Type safeContactType = typeof(Redemption.SafeContactItem);
    /// <summary>
    /// One Redemption contact wrapper shared by every reader. Callers point its Item at a
    /// ContactItem before reading e-mail or body fields, so two reads must not interleave.
    /// </summary>
    internal Redemption.SafeContactItem safeContact = (Redemption.SafeContactItem)Activator.CreateInstance(safeContactType);

    internal ContactSpeechManager()
    {
    }

    /// <summary>
    /// Prepares the safe contact item and fills the list control with the contact field names.
    /// </summary>
    /// <param name="oListBox"></param>
    /// <returns>bool</returns>
    internal bool InitializeCategoryList(ref System.Windows.Forms.ListBox oListBox)
    {
        // The Redemption item gets its AuthKey before any of its properties are read;
        // LoadContactList, GetContactText and GetContactEmails (in advanced mode) set it again
        // themselves.
        safeContact.AuthKey = StringDecoder.DecodeText("ᓃᒝᓃᒟᒢᒳᓀᒛᒵᒠᒰᒭ");

        // categoryNames and the list control are filled only outside advanced mode.
        // AddCategoryRule and AddCategoryDetailRule read categoryNames, so grammar building relies
        // on this having run.
        if (!BRALERIX.FormMainBRALERIX.AdvancedMode)
        {
            PopulateCategories(ref oListBox);
        }
        return true;
    }

    /// <summary>
    /// Builds every rule of the three grammars. It returns false for an unexpected iKey or when one
    /// of the six word-list rules fails. The result of BuildContactRules is not checked, so once
    /// those six exist the method returns true.
    /// </summary>
    internal bool BuildGrammars(ref System.Windows.Forms.CheckedListBox oContactsList, ref ISpeechRecoGrammar GrammarContact, ref ISpeechRecoGrammar GrammarDialOut, ref ISpeechRecoGrammar GrammarSendMessage, int iLoadCount, int iKey)
    {
        if (iKey != 74911130)
            return false;

        string sTestSpeechRuleState = "";

        // Order matters: BuildContactRules links to nameRule, confirmRule, categoryRule,
        // nameTermRule, categoryDetailRule and suffixRule, so all six must exist before it runs.
        // The first three go into the contact grammar and the last three into the dial-out
        // grammar.
        if (!AddNameRule(ref GrammarContact, iLoadCount)) return false;
        if (!AddConfirmRule(ref GrammarContact, iLoadCount)) return false;
        if (!AddCategoryRule(ref GrammarContact, iLoadCount)) return false;
        if (!AddNameTermRule(ref GrammarDialOut, iLoadCount)) return false;
        if (!AddCategoryDetailRule(ref GrammarDialOut, iLoadCount)) return false;
        if (!AddSuffixRule(ref GrammarDialOut, iLoadCount)) return false;

        // Passes the key BuildContactRules expects. sTestSpeechRuleState receives an error text if
        // a rule cannot be created, but here it is a local and the text is dropped.
        BuildContactRules(ref GrammarContact, ref GrammarDialOut, ref GrammarSendMessage, ref sTestSpeechRuleState, iLoadCount, ref oContactsList, 3111947);
        return true;
    }

    /// <summary>
    /// Copies the text character by character. A character below the space or above 'z', and any
    /// comma, is replaced by a fixed text. With bFormat, carriage returns and commas get a second
    /// fixed text instead. Line feeds and other control characters always get the first text.
    /// Example: "a,b" without bFormat yields 'a', the comma's replacement, then 'b'. An empty
    /// string is returned unchanged.
    /// </summary>
    internal string SanitizeText(string strHeaderData, bool bFormat)
    {
        if (strHeaderData == "")
            return strHeaderData;

        string sResult = "";
        for (int i = 0; i < strHeaderData.Length; i++)
        {
            // Above 'z' covers the braces, the tilde and every non-ASCII letter, so accented
            // letters in names are replaced as well.
            if (strHeaderData[i] < ' ' || strHeaderData[i] > 'z' || strHeaderData[i] == ',')
            {
                if (bFormat && (strHeaderData[i] == '\r' || strHeaderData[i] == ','))
                {
                    sResult += StringDecoder.DecodeText("ᔔᔐᔤ");
                    continue;
                }
                sResult += StringDecoder.DecodeText("ᒉ");
            }
            else
            {
                sResult += strHeaderData[i];
            }
        }
        return sResult;
    }

    /// <summary>
    /// Adds a dynamic rule whose initial state offers two single words, each carrying its own fixed
    /// property value, then commits. Returns false if the rule or its initial state cannot be
    /// obtained, or if adding the words throws; the exception is logged.
    /// </summary>
    internal bool AddConfirmRule(ref ISpeechRecoGrammar Grammar, int iLoadCount)
    {
        confirmRule = null;
        object PropValue = "";

        confirmRule = Grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒹᓛᓎᓙᓘᓜᓒᓝᓒᓘᓗ"), dynamicRuleAttributes, 0);
        if (confirmRule == null)
            return false;

        ISpeechGrammarRuleState oGrammarState = confirmRule.InitialState;
        if (oGrammarState == null)
            return false;

        try
        {
            PropValue = StringDecoder.DecodeText("ᒚ");
            // A null target state makes this word the rule's last step, so the rule matches
            // exactly one of the two words.
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓏᓘᓛᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            PropValue = StringDecoder.DecodeText("ᒛ");
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓘᓏᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);

            // Commit makes the added words usable by the recognizer. Each Add method commits its
            // own rule, so each one is complete on return.
            Grammar.Rules.Commit();
        }
        catch (System.Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒹᓛᓎᓙᓘᓜᓒᓝᓒᓘᓗᒻᓞᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Same shape as AddConfirmRule: ten alternative opening phrases, each ending the rule.
    /// PropValue stays an empty string for all ten, unlike the confirmation words, which each carry
    /// a value.
    /// </summary>
    internal bool AddNameRule(ref ISpeechRecoGrammar Grammar, int iLoadCount)
    {
        nameRule = null;
        object PropValue = "";

        nameRule = Grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᓀᓑᓊᓝ"), dynamicRuleAttributes, 0);
        if (nameRule == null)
            return false;

        ISpeechGrammarRuleState oGrammarState = nameRule.InitialState;
        if (oGrammarState == null)
            return false;

        try
        {
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓒᓜᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓘᒉᓒᓜᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓘᒐᓜᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓘᓜᓎᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓎᓗᒉᓒᓜᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓎᓗᒐᓜᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓎᓛᓎᒉᓒᓜᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓎᓛᓎᒐᓜᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓊᓛᓎᒉ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);

            Grammar.Rules.Commit();
        }
        catch (System.Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᓀᓑᓊᓝᒻᓞᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds the dial-out opening words; the contact grammar builder makes the same rule.
    /// </summary>
    internal bool AddNameTermRule(ref ISpeechRecoGrammar Grammar, int iLoadCount)
    {
        // Delegates to ContactGrammarClass.AddSelectionRule on the same grammar and keeps its
        // PrefixRule as nameTermRule, the first step of the dial-out top-level rule. If the
        // builder fails, the method returns false and nameTermRule keeps its earlier value.
        BRALERIX.ContactGrammarClass builder = new BRALERIX.ContactGrammarClass();
        if (!builder.AddSelectionRule(ref Grammar, iLoadCount))
            return false;
        nameTermRule = builder.PrefixRule;
        return true;
    }

    /// <summary>
    /// Builds the chain that can close a dial-out phrase: an optional first word, an optional
    /// second word, one required word out of six, then an optional final word. The transitions with
    /// an empty word are what make a step optional.
    /// </summary>
    internal bool AddSuffixRule(ref ISpeechRecoGrammar Grammar, int iLoadCount)
    {
        suffixRule = null;
        object PropValue = "";

        suffixRule = Grammar.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒵᓘᓌᓊᓝᓒᓘᓗ"), dynamicRuleAttributes, 0);
        if (suffixRule == null)
            return false;

        ISpeechGrammarRuleState oGrammarState1 = suffixRule.InitialState;
        ISpeechGrammarRuleState oGrammarState2 = suffixRule.AddState();
        ISpeechGrammarRuleState oGrammarState3 = suffixRule.AddState();
        ISpeechGrammarRuleState oGrammarState4 = suffixRule.AddState();
        if (oGrammarState1 == null || oGrammarState2 == null || oGrammarState3 == null || oGrammarState4 == null)
            return false;

        PropValue = "";
        try
        {
            oGrammarState1.AddWordTransition(oGrammarState2, StringDecoder.DecodeText("ᓊᓝ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState1.AddWordTransition(oGrammarState2, StringDecoder.DecodeText("ᓘᓗ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            // The empty word lets the phrase move from the first state to the second without
            // saying either word.
            oGrammarState1.AddWordTransition(oGrammarState2, "", StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);

            oGrammarState2.AddWordTransition(oGrammarState3, StringDecoder.DecodeText("ᓝᓑᓎ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState2.AddWordTransition(oGrammarState3, StringDecoder.DecodeText("ᓑᓎᓛ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState2.AddWordTransition(oGrammarState3, StringDecoder.DecodeText("ᓑᓒᓜ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState2.AddWordTransition(oGrammarState3, "", StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);

            // This step has no empty option, so one of the six words is required.
            oGrammarState3.AddWordTransition(oGrammarState4, StringDecoder.DecodeText("ᓑᓘᓖᓎ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState3.AddWordTransition(oGrammarState4, StringDecoder.DecodeText("ᓘᓏᓏᓒᓌᓎ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState3.AddWordTransition(oGrammarState4, StringDecoder.DecodeText("ᓠᓘᓛᓔ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState3.AddWordTransition(oGrammarState4, StringDecoder.DecodeText("ᓌᓎᓕᓕ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState3.AddWordTransition(oGrammarState4, StringDecoder.DecodeText("ᓌᓎᓕᓕᓞᓕᓊᓛ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState3.AddWordTransition(oGrammarState4, StringDecoder.DecodeText("ᓖᓘᓋᓒᓕᓎ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);

            oGrammarState4.AddWordTransition(null, StringDecoder.DecodeText("ᓙᓑᓘᓗᓎ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState4.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓎᓕᓎᓙᓑᓘᓗᓎ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            // The rule can also end right after the required word.
            oGrammarState4.AddWordTransition(null, "", StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);

            Grammar.Rules.Commit();
        }
        catch (System.Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒵᓘᓌᓊᓝᓒᓘᓗᒻᓞᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds one alternative per categoryNames entry: a fixed leading text plus the label, with
    /// property value 100 plus its position. Example: position 16 carries "116", which
    /// BuildResponseText turns back into iField 16 and GetFieldValue mode 17. With an empty
    /// categoryNames the rule gets no words. There is no try block here, so a failure propagates to
    /// the caller.
    /// </summary>
    internal bool AddCategoryRule(ref ISpeechRecoGrammar Grammar, int iLoadCount)
    {
        categoryRule = null;
        object PropValue = "";

        categoryRule = Grammar.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ"), dynamicRuleAttributes, 0);
        if (categoryRule == null)
            return false;

        ISpeechGrammarRuleState oGrammarState = categoryRule.InitialState;
        if (oGrammarState == null)
            return false;

        for (int iCount = categoryNames.Count, i = 0; i < iCount; i++)
        {
            PropValue = (i + 100).ToString();
            oGrammarState.AddWordTransition(null, StringDecoder.DecodeText("ᓝᓑᓎᒉ") + categoryNames[i].ToString(), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
        }

        Grammar.Rules.Commit();
        return true;
    }

    /// <summary>
    /// Adds field phrases for the dial-out grammar, limited to fields that hold telephone or pager
    /// numbers. Each field gets two alternatives that differ only in their trailing fixed text, and
    /// both carry the same property value.
    /// </summary>
    internal bool AddCategoryDetailRule(ref ISpeechRecoGrammar Grammar, int iLoadCount)
    {
        categoryDetailRule = null;
        object PropValue = "";

        categoryDetailRule = Grammar.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒯᓒᓎᓕᓍ"), dynamicRuleAttributes, 0);
        if (categoryDetailRule == null)
            return false;

        ISpeechGrammarRuleState oGrammarState = categoryDetailRule.InitialState;
        if (oGrammarState == null)
            return false;

        // These are GetFieldValue modes (one-based), not categoryNames positions; each one reads a
        // number and sets a dial string. The largest, 57, requires categoryNames to hold all 57
        // labels; otherwise the indexer throws, and with no try block the exception reaches the
        // caller.
        int[] iaPhoneFields = new int[] { 3, 4, 5, 9, 10, 11, 12, 13, 14, 16, 17, 18, 21, 22, 23, 28, 29, 30, 32, 33, 34, 39, 40, 41, 44, 45, 46, 47, 48, 49, 55, 56, 57 };
        foreach (int iField in iaPhoneFields)
        {
            // Stores the position, not the mode. Example: mode 16 gives "115", BuildResponseText
            // yields iField 15, and BuildFieldResponse calls GetFieldValue(16).
            PropValue = (iField - 1 + 100).ToString();
            oGrammarState.AddWordTransition(null, string.Concat(StringDecoder.DecodeText("ᓝᓑᓎᒉ"), categoryNames[iField - 1].ToString(), StringDecoder.DecodeText("ᒉᓘᓏ")), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            oGrammarState.AddWordTransition(null, string.Concat(StringDecoder.DecodeText("ᓝᓑᓎᒉ"), categoryNames[iField - 1].ToString(), StringDecoder.DecodeText("ᒉᓏᓘᓛ")), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
        }

        Grammar.Rules.Commit();
        return true;
    }

    /// <summary>
    /// Fetches all Outlook address book contact items, displays them in the list control and adds them to the contact grammars.
    /// </summary>
    internal bool PopulateContactRules(ref ISpeechRecoGrammar GrammarContact, ref ISpeechRecoGrammar GrammarDialOut, ref ISpeechRecoGrammar GrammarSendMessage, ref string sTestSpeechRuleState, int iLoadCount, ref System.Windows.Forms.CheckedListBox oContactsList)
    {
        // The three contact-list rules are added again under their fixed names, one per grammar,
        // and cleared before refilling.
        categoryChoiceRule = null;
        contactListRule = null;
        tertiaryContactRule = null;

        ISpeechGrammarRuleState oContactState = null;
        ISpeechGrammarRuleState oDialOutState = null;
        ISpeechGrammarRuleState oSendMessageState = null;

        object PropValue = "";

        // The visible list is rebuilt in the same order as the grammar words. When no add fails,
        // list index j matches grammar value 200 + j.
        oContactsList.Items.Clear();

        if (categoryChoiceRule == null)
        {
            categoryChoiceRule = GrammarContact.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍᒭᓊᓝᓊ"), dynamicRuleAttributes, 0);
            contactListRule = GrammarDialOut.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒯᓒᓎᓕᓍᒭᓊᓝᓊ"), dynamicRuleAttributes, 0);
            tertiaryContactRule = GrammarSendMessage.Rules.Add(StringDecoder.DecodeText("ᒼᓎᓗᓍᒶᓜᓐᒯᓒᓎᓕᓍᒭᓊᓝᓊ"), dynamicRuleAttributes, 0);
        }

        if (categoryChoiceRule == null || contactListRule == null || tertiaryContactRule == null)
        {
            // The error text goes back through sTestSpeechRuleState, and the caller sees false.
            sTestSpeechRuleState = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓊᒉᓌᓘᓗᓝᓊᓌᓝᒉᓏᓒᓎᓕᓍᒉᓍᓊᓝᓊᒉᓛᓞᓕᓎᒗ");
            return false;
        }

        // Clearing drops the previous run's names, so a rebuild does not keep contacts that no
        // longer exist.
        categoryChoiceRule.Clear();
        contactListRule.Clear();
        tertiaryContactRule.Clear();

        oContactState = categoryChoiceRule.InitialState;
        oDialOutState = contactListRule.InitialState;
        oSendMessageState = tertiaryContactRule.InitialState;

        //MAPITable Columns
        long PR_DISPLAY_NAME_PREFIX = 0x3A45001E;
        long PR_GIVEN_NAME = 0x3A06001E;
        long PR_SURNAME = 0x3A11001E;
        long PR_NICKNAME = 0x3A4F001E;
        long PR_COMPANY_NAME = 0x3A16001E;

        // The column order fixes the indexes used below: 0 display-name prefix, 1 given name, 2
        // surname, 3 nickname, 4 company name. Each tag has string type 001E.
        long[] MAPIPropTags = { PR_DISPLAY_NAME_PREFIX, PR_GIVEN_NAME, PR_SURNAME, PR_NICKNAME, PR_COMPANY_NAME };

        Logger.Log(StringDecoder.DecodeText("ᒶᓊᓔᓒᓗᓐᒉᒽᓊᓋᓕᓎᒉᓏᓘᓛᒉᒬᓘᓗᓝᓊᓌᓝᓜ"));

        Redemption.MAPITable oMAPITable;
        Items olkitms;
        try
        {
            System.Type mapiTableType = typeof(Redemption.MAPITable);
            oMAPITable = (Redemption.MAPITable)Activator.CreateInstance(mapiTableType);

            // The table reads rows from the Outlook contact Items collection. GetContactItem later
            // maps table row r to Items[r + 1], treating the two as being in the same order.
            olkitms = OutlookSession.ContactItems;
            oMAPITable.Item = olkitms;
            oMAPITable.Columns = MAPIPropTags;
            oMAPITable.GoToFirst();
        }
        catch (System.Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒻᓎᓍᓎᓖᓙᓝᓒᓘᓗᒗᒶᒪᒹᒲᒽᓊᓋᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            return false;
        }
        // Any failure to create or fill the table is caught above and returns false before this
        // point.
        int intMAPITableRowCount = oMAPITable.RowCount;

        // An empty folder returns false after the list control and the three list rules have
        // already been cleared.
        if (intMAPITableRowCount < 1)
            return false;

        // Both arrays cover every row. A row without a name keeps a null name and index 0, the
        // array default.
        string[] strContactName = new string[intMAPITableRowCount];
        int[] iSorted = new int[intMAPITableRowCount];

        skippedRowCount = 0;
        string[] saMAPITableColumns = new string[5];
        for (int i = 0; i < intMAPITableRowCount; ++i)
        {
            object oRow = oMAPITable.GetRow();
            object[] saColumns = (object[])oRow;
            for (int k = 0; k < 5; ++k)
            {
                // A null column becomes empty. A column equal to a fixed marker text is treated as
                // empty too.
                saMAPITableColumns[k] = saColumns[k] != null ? saColumns[k].ToString().Trim() : null;
                if (saMAPITableColumns[k] == null || saMAPITableColumns[k] == StringDecoder.DecodeText("ᒖᒛᒚᒝᒠᒛᒛᒚᒛᒜᒜ")) { saMAPITableColumns[k] = ""; }
            }

            string sLastSorting = "";
            try
            {
                // The spoken name starts with the first non-empty of nickname, given name, prefix
                // or company, followed by a fixed separator. Example: with the nickname empty and
                // the given name "Ann", the name begins with "Ann" and the separator.
                if (saMAPITableColumns[3] != "")
                    sLastSorting = saMAPITableColumns[3] + StringDecoder.DecodeText("ᒉ");
                else if (saMAPITableColumns[1] != "")
                    sLastSorting = saMAPITableColumns[1] + StringDecoder.DecodeText("ᒉ");
                else if (saMAPITableColumns[0] != "")
                    sLastSorting = saMAPITableColumns[0] + StringDecoder.DecodeText("ᒉ");
                else if (saMAPITableColumns[4] != "")
                    sLastSorting = saMAPITableColumns[4] + StringDecoder.DecodeText("ᒉ");

                // The surname passes through a fixed regular-expression rewrite, the same one
                // GetDisplayName and LoadContactList use, so spoken names match across these
                // paths.
                string sLastName =
                    System.Text.RegularExpressions.Regex.Replace(saMAPITableColumns[2],
                    StringDecoder.DecodeText("ᒑᓅᓠᒒᒐᒑᓅᓠᒔᒒ"),
                    StringDecoder.DecodeText("ᒍᒚᒉᒍᒛ"));

                // A row with neither part counts toward skippedRowCount and keeps a null name.
                if (sLastSorting.Trim() == "" && sLastName.Trim() == "")
                {
                    skippedRowCount++;
                }
                else
                {
                    strContactName[i] = sLastSorting + sLastName;
                    iSorted[i] = i;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Log(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍᒭᓊᓝᓊᒰᓛᓊᓖᓖᓊᓛᒚᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            }
        }

        oMAPITable = null;

        try
        {
            // Sorting names as keys with row numbers as items puts the null names of skipped rows
            // first, because the default comparer orders null before any string. Example: rows
            // "Cy", null, "Al" sort to null, "Al", "Cy" with items 0, 2, 0, and skippedRowCount is
            // 1.
            Array.Sort(strContactName, iSorted);
            sortedRowIndexes = new ArrayList(iSorted);
        }
        catch (System.Exception ex)
        {
            // If sorting fails, sortedRowIndexes keeps whatever it held before.
            Logger.Log(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍᒭᓊᓝᓊᒰᓛᓊᓖᓖᓊᓛᒛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }

        bool bDisplayError = false;
        // Starting at skippedRowCount passes over the null names at the front. Values restart at
        // 200, so value 200 + j names sorted position j + skippedRowCount. Example: with one
        // skipped row, "Al" at sorted position 1 gets "200".
        for (int i = skippedRowCount; i < intMAPITableRowCount; ++i)
        {
            try
            {
                oContactsList.Items.Add(strContactName[i]);
                PropValue = (i - skippedRowCount + 200).ToString();
                // The same name and value go into all three list rules, so one contact value means
                // the same contact in every grammar.
                oContactState.AddWordTransition(null, strContactName[i], StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
                oDialOutState.AddWordTransition(null, strContactName[i], StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
                oSendMessageState.AddWordTransition(null, strContactName[i], StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
            }
            catch
            {
                // At sorted position 0 there is no earlier contact, so only a short message is
                // logged. Otherwise, the contact sorted before this one and the failing contact
                // are read back from Outlook at their Items positions, and their name fields are
                // logged.
                if (i == 0)
                {
                    Logger.Log(StringDecoder.DecodeText("ᒯᓛᓒᓎᓗᓍᓕᓢᒷᓊᓖᓎᒉᒲᓗᓟᓊᓕᓒᓍᒉᒯᓒᓛᓜᓝᒉᒬᓘᓗᓝᓊᓌᓝ"));
                }
                else
                {
                    ContactItem currentcontactitem = (ContactItem)olkitms[(int)sortedRowIndexes[i - 1] + 1];
                    ContactItem nextcontactitem = (ContactItem)olkitms[(int)sortedRowIndexes[i] + 1];

                    Logger.Log(StringDecoder.DecodeText("ᒭᓞᓙᓕᓒᓌᓊᓝᓎᒘᒲᓗᓟᓊᓕᓒᓍᒉᒬᓘᓗᓝᓊᓌᓝᒨᒉᒯᓒᓛᓜᓝᒷᓊᓖᓎᒉᒋ") + currentcontactitem.FirstName
                        + StringDecoder.DecodeText("ᒋᒕᒉᒵᓊᓜᓝᒷᓊᓖᓎᒉᒋ") + currentcontactitem.LastName
                        + StringDecoder.DecodeText("ᒋᒕᒉᒷᓒᓌᓔᒷᓊᓖᓎᒉᒋ") + currentcontactitem.NickName
                        + StringDecoder.DecodeText("ᒋᒕᒉᒬᓘᓖᓙᓊᓗᓢᒉᒋ") + currentcontactitem.CompanyName
                        + StringDecoder.DecodeText("ᒋ"));
                    Logger.Log(StringDecoder.DecodeText("ᒭᓞᓙᓕᓒᓌᓊᓝᓎᒘᒲᓗᓟᓊᓕᓒᓍᒉᒬᓘᓗᓝᓊᓌᓝᒨᒉᒯᓒᓛᓜᓝᒷᓊᓖᓎᒉᒋ") + nextcontactitem.FirstName
                        + StringDecoder.DecodeText("ᒋᒕᒉᒵᓊᓜᓝᒷᓊᓖᓎᒉᒋ") + nextcontactitem.LastName
                        + StringDecoder.DecodeText("ᒋᒕᒉᒷᓒᓌᓔᒷᓊᓖᓎᒉᒋ") + nextcontactitem.NickName
                        + StringDecoder.DecodeText("ᒋᒕᒉᒬᓘᓖᓙᓊᓗᓢᒉᒋ") + nextcontactitem.CompanyName
                        + StringDecoder.DecodeText("ᒋ"));
                }

                // Any failure switches the end of the run to the help path below, but the
                // remaining names are still added.
                bDisplayError = true;
            }
        }

        // Opens or creates the user's settings key that holds the help flag; it is closed before
        // returning.
        RegistryKey key =
        Microsoft.Win32.Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒼᓝᓊᓛᓝᓞᓙᒼᓑᓞᓝᓍᓘᓠᓗ"));
        if (!bDisplayError)
        {
            // A run without failures writes the same text that GetValue below uses as its
            // fallback, so a missing value and a clean run are treated alike.
            key.SetValue(StringDecoder.DecodeText("ᒼᓑᓘᓠᒭᓞᓙᓕᓒᓌᓊᓝᓎᒬᓘᓗᓝᓊᓌᓝᓜ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
        }
        else
        {
            // The log gets a fixed message naming a help file under FormMainBRALERIX.HelpFolder.
            Logger.Log(StringDecoder.DecodeText("ᑳᑳᒉᒉᒉᒹᒵᒮᒪᒼᒮᒉᒷᒸᒽᒮᒣᒉᒹᒪᒵᒉᓞᓜᓎᓜᒉᒯᓛᓒᓎᓗᓍᓕᓢᒉᒷᓊᓖᓎᓜᒉᒑᓞᓜᓞᓊᓕᓕᓢᒉᒯᓒᓛᓜᓝᒉᒷᓊᓖᓎᒉᒔᒉᒵᓊᓜᓝᒉᒷᓊᓖᓎᒒᒉᓝᓘᒉᓍᓒᓜᓝᓒᓗᓐᓞᓒᓜᓑᒉᒸᓞᓝᓕᓘᓘᓔᒉᒬᓘᓗᓝᓊᓌᓝᓜᒗᑳᒉᒉᒉᒼᓘᓖᓎᒉᓘᓏᒉᓝᓑᓎᒉᒯᓛᓒᓎᓗᓍᓕᓢᒉᒷᓊᓖᓎᓜᒉᓌᓘᓖᓙᓞᓝᓎᓍᒉᓋᓢᒉᒹᒪᒵᒉᓊᓙᓙᓎᓊᓛᒉᓝᓘᒉᓋᓎᒉᓒᓗᓍᓒᓜᓝᓒᓗᓐᓞᓒᓜᓑᓊᓋᓕᓎᒉᓊᓗᓍᒉᓌᓊᓗᓗᓘᓝᒉᓋᓎᒉᓛᓎᓜᓘᓕᓟᓎᓍᒗᑳᒉᒉᒉᒲᓏᒉᓍᓎᓜᓒᓛᓎᓍᒕᒉᓙᓕᓎᓊᓜᓎᒉᓎᓍᓒᓝᒉᓢᓘᓞᓛᒉᒬᓘᓗᓝᓊᓌᓝᓜᒉᓍᓒᓛᓎᓌᓝᓕᓢᒉᓒᓗᒉᒸᓞᓝᓕᓘᓘᓔᒕᒉᓜᓘᒉᓝᓑᓊᓝᒉᓎᓊᓌᓑᒉᓘᓗᓎᒉᓒᓜᒉᓞᓗᓒᓚᓞᓎᒗᒉᒉᒽᓑᓎᒉᓏᓘᓕᓕᓘᓠᓒᓗᓐᑳᒉᒉᒉᓕᓘᓐᒉᓎᓗᓝᓛᓒᓎᓜᒉᓖᓊᓢᒉᓑᓎᓕᓙᒗᒉᒉᒽᓑᓊᓗᓔᒉᓢᓘᓞᒉᓟᓎᓛᓢᒉᓖᓞᓌᓑᒗᑳᑳᒉᒉᒉᒑᓂᓘᓞᒉᓌᓊᓗᒉᓜᓎᓎᒉᓝᓑᓒᓜᒉᓗᓘᓝᓒᓌᓎᒉᓊᓐᓊᓒᓗᒉᓋᓢᒉᓘᓙᓎᓗᓒᓗᓐᒉ") + BRALERIX.FormMainBRALERIX.HelpFolder + StringDecoder.DecodeText("ᒹᒪᒵᓈᒵᓘᓐᒗᓝᓡᓝᒒᓅᓗ"));

            Logger oLogger = new Logger();
            if (oLogger != null)
            {
                oLogger.WriteSeparator();
                Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒹᒪᒵᒉᒯᓘᓞᓗᓍᒉᒲᓗᓍᓒᓜᓝᓒᓗᓐᓞᓒᓜᓑᓊᓋᓕᓎᒉᒸᓞᓝᓕᓘᓘᓔᒉᒬᓘᓗᓝᓊᓌᓝᓜᒉᒓᒓᒓ"));
                oLogger.WriteSeparator();
            }

            bool bShowHelp = true;
            if (key != null)
            {
                // The help file opens maximized only when the stored flag, upper-cased, equals a
                // fixed text. A different fixed text is then stored, so later failing runs do not
                // reopen it until a clean run writes the flag again.
                bShowHelp = key.GetValue(StringDecoder.DecodeText("ᒼᓑᓘᓠᒭᓞᓙᓕᓒᓌᓊᓝᓎᒬᓘᓗᓝᓊᓌᓝᓜ"), StringDecoder.DecodeText("ᒽᓛᓞᓎ")).ToString().ToUpper() == StringDecoder.DecodeText("ᒽᒻᒾᒮ");
                if (bShowHelp)
                {
                    Process oHelpProcess = new Process();
                    oHelpProcess.StartInfo.WindowStyle = ProcessWindowStyle.Maximized;
                    oHelpProcess.StartInfo.FileName = BRALERIX.FormMainBRALERIX.HelpFolder + StringDecoder.DecodeText("ᒹᒪᒵᓈᒵᓘᓐᒗᓝᓡᓝ");
                    oHelpProcess.Start();
                    key.SetValue(StringDecoder.DecodeText("ᒼᓑᓘᓠᒭᓞᓙᓕᓒᓌᓊᓝᓎᒬᓘᓗᓝᓊᓌᓝᓜ"), StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
                }
            }
        }

        if (key != null)
        {
            key.Close();
        }
        // Returns true even when some names failed. It returns false only when a list rule cannot
        // be added, the table cannot be opened, or the table has no rows.
        return true;
    }

    /// <summary>
    /// Refills the contact lists, then builds the three top-level rules that chain the sub-rules.
    /// The contact grammar expects opening, field label, confirmation word, contact. Dial-out
    /// expects opening, optional field detail, contact, optional suffix. Send-message expects one
    /// of four words, one of three phrases, then a contact. IDs iLoadCount, +10 and +20 keep the
    /// rules apart.
    /// </summary>
    internal bool BuildContactRules(ref ISpeechRecoGrammar GrammarContact,
        ref ISpeechRecoGrammar GrammarDialOut,
        ref ISpeechRecoGrammar GrammarSendMessage,
        ref string sTestSpeechRuleState, int iLoadCount,
        ref System.Windows.Forms.CheckedListBox oContactsList, int iKey)
    {
        if (iKey != 3111947)
            return false;

        // The top-level rules reference the list rules, so a failed refill stops here before any
        // top-level rule is touched.
        if (!PopulateContactRules(ref GrammarContact, ref GrammarDialOut, ref GrammarSendMessage, ref sTestSpeechRuleState, iLoadCount, ref oContactsList))
            return false;

        contactRule = null;
        if (contactRule == null)
        {
            // Added as a top-level, default-active rule. A null result leaves an error text in
            // sTestSpeechRuleState.
            contactRule = GrammarContact.Rules.Add(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒻᓞᓕᓎ"), activeExportRuleAttributes, iLoadCount);

            if (contactRule == null)
            {
                sTestSpeechRuleState = StringDecoder.DecodeText("ᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᓛᓞᓕᓎ");
                return false;
            }
        }
        // Clearing drops the previous chain of states before it is rebuilt.
        contactRule.Clear();

        object PropValue = "";

        ISpeechGrammarRuleState oGrammarState0 = contactRule.InitialState;
        ISpeechGrammarRuleState oGrammarState1 = contactRule.AddState();
        ISpeechGrammarRuleState oGrammarState2 = contactRule.AddState();
        ISpeechGrammarRuleState oGrammarState3 = contactRule.AddState();

        // Each rule transition is labelled with the same text used as that sub-rule's name when it
        // was added.
        oGrammarState0.AddRuleTransition(oGrammarState1, nameRule, StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᓀᓑᓊᓝ"), 0, ref PropValue, 1f);
        oGrammarState1.AddRuleTransition(oGrammarState2, categoryRule, StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍ"), 0, ref PropValue, 1f);
        oGrammarState2.AddRuleTransition(oGrammarState3, confirmRule, StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒹᓛᓎᓙᓘᓜᓒᓝᓒᓘᓗ"), 0, ref PropValue, 1f);
        oGrammarState3.AddRuleTransition(null, categoryChoiceRule, StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍᒭᓊᓝᓊ"), 0, ref PropValue, 1f);

        GrammarContact.Rules.Commit();
        // An empty rule name applies the state to every top-level rule of this grammar.
        GrammarContact.CmdSetRuleState("", SpeechRuleState.SGDSActive);

        secondaryContactRule = null;
        if (secondaryContactRule == null)
        {
            secondaryContactRule = GrammarDialOut.Rules.Add(StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒻᓞᓕᓎ"), activeExportRuleAttributes, iLoadCount + 10);

            if (secondaryContactRule == null)
            {
                sTestSpeechRuleState = StringDecoder.DecodeText("ᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓍᓒᓊᓕᒉᓘᓞᓝᒉᓛᓞᓕᓎ");
                return false;
            }
        }
        secondaryContactRule.Clear();

        PropValue = "";

        oGrammarState0 = secondaryContactRule.InitialState;
        oGrammarState1 = secondaryContactRule.AddState();
        oGrammarState2 = secondaryContactRule.AddState();
        oGrammarState3 = secondaryContactRule.AddState();

        oGrammarState0.AddRuleTransition(oGrammarState1, nameTermRule, StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒭᓒᓊᓕ"), 0, ref PropValue, 1f);
        oGrammarState1.AddRuleTransition(oGrammarState2, categoryDetailRule, StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒯᓒᓎᓕᓍ"), 0, ref PropValue, 1f);
        // The empty-word transition beside the field-detail rule makes naming a field optional.
        oGrammarState1.AddWordTransition(oGrammarState2, null, StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
        oGrammarState2.AddRuleTransition(oGrammarState3, contactListRule, StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒯᓒᓎᓕᓍᒭᓊᓝᓊ"), 0, ref PropValue, 1f);
        oGrammarState3.AddRuleTransition(null, suffixRule, StringDecoder.DecodeText("ᒭᓒᓊᓕᒸᓞᓝᒵᓘᓌᓊᓝᓒᓘᓗ"), 0, ref PropValue, 1f);
        // In the same way, the suffix can be left out and the phrase can end after the contact
        // name.
        oGrammarState3.AddWordTransition(null, null, StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);

        GrammarDialOut.Rules.Commit();
        GrammarDialOut.CmdSetRuleState("", SpeechRuleState.SGDSActive);

        commandRule = null;
        if (commandRule == null)
        {
            // Rule ID iLoadCount + 20 keeps this rule distinct from the other two top-level rules.
            commandRule = GrammarSendMessage.Rules.Add(StringDecoder.DecodeText("ᒼᓎᓗᓍᒶᓜᓐᒻᓞᓕᓎ"), activeExportRuleAttributes, iLoadCount + 20);

            if (commandRule == null)
            {
                sTestSpeechRuleState = StringDecoder.DecodeText("ᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓛᓎᓊᓝᓒᓗᓐᒉᓝᓑᓎᒉᓜᓎᓗᓍᒉᓖᓎᓜᓜᓊᓐᓎᒉᓛᓞᓕᓎ");
                return false;
            }
        }
        commandRule.Clear();

        PropValue = "";

        oGrammarState0 = commandRule.InitialState;
        oGrammarState1 = commandRule.AddState();
        oGrammarState2 = commandRule.AddState();

        oGrammarState0.AddWordTransition(oGrammarState1, StringDecoder.DecodeText("ᒼᓎᓗᓍ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
        oGrammarState0.AddWordTransition(oGrammarState1, StringDecoder.DecodeText("ᒻᓎᓊᒉᓌᓘᓛᓍ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
        oGrammarState0.AddWordTransition(oGrammarState1, StringDecoder.DecodeText("ᒼᓝᓊᓛᓝ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
        oGrammarState0.AddWordTransition(oGrammarState1, StringDecoder.DecodeText("ᓀᓛᓒᓝᓎ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);

        // Any of the four opening words can be followed by any of these three phrases.
        oGrammarState1.AddWordTransition(oGrammarState2, StringDecoder.DecodeText("ᓊᓗᒉᓎᓖᓊᓒᓕᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
        oGrammarState1.AddWordTransition(oGrammarState2, StringDecoder.DecodeText("ᓊᒉᓖᓎᓜᓜᓊᓐᓎᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);
        oGrammarState1.AddWordTransition(oGrammarState2, StringDecoder.DecodeText("ᓊᓗᒉᓎᓖᓊᓒᓕᒉᓖᓎᓜᓜᓊᓐᓎᒉᓝᓘ"), StringDecoder.DecodeText("ᒉ"), wordType, "", 0, ref PropValue, 1f);

        // The phrase ends with the send-message contact list filled by PopulateContactRules.
        oGrammarState2.AddRuleTransition(null, tertiaryContactRule, StringDecoder.DecodeText("ᒼᓎᓗᓍᒶᓜᓐᒯᓒᓎᓕᓍᒭᓊᓝᓊ"), 0, ref PropValue, 1f);

        GrammarSendMessage.Rules.Commit();
        GrammarSendMessage.CmdSetRuleState("", SpeechRuleState.SGDSActive);

        return true;
    }

    /// <summary>
    /// Turns a recognized contact-grammar phrase into a spoken answer. Values are parsed as
    /// integers and split by range: 200 and above give the contact position, 100 to 199 the label
    /// position, and 1 to 99 the preposition. Zero and below are ignored, and when several values
    /// fall in one range the last one wins. A wrong key returns an empty string.
    /// </summary>
    internal string BuildResponseText(string sPhrase, string[] saPropertyValues, int[] iaPropertyIds, int iKey, ref string sDialString, ref string strEmailAddresses, ref string strSpokenEmail)
    {
        sDialString = "";
        strEmailAddresses = "";

        if (iKey != 9301921)
            return "";

        int iField = -1;
        int iContact = -1;
        int iPreposition = -1;

        // saPropertyValues is read at every index of iaPropertyIds, so it must be at least as
        // long.
        if (iaPropertyIds.Length < 1)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᒉᓌᓘᓗᓝᓊᓌᓝᒉᓛᓎᓚᓞᓎᓜᓝᒉᓒᓜᒉᓖᓒᓜᓜᓒᓗᓐᒗ");

        try
        {
            for (int iCount = iaPropertyIds.Length, i = 0; i < iCount; i++)
            {
                if (saPropertyValues[i] != null)
                {
                    int iValue = Convert.ToInt32(saPropertyValues[i]);
                    if (iValue > 0)
                    {
                        // Example: values "201", "116" and "2" give iContact 1, iField 16 and
                        // iPreposition 2.
                        if (iValue >= 200)
                            iContact = iValue - 200;
                        else if (iValue >= 100)
                            iField = iValue - 100;
                        else
                            iPreposition = iValue;
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // A value that is not a number stops the loop. Values parsed before it are kept, and
            // the checks below decide the answer.
            Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒬᓘᓗᓝᓊᓌᓝᒭᓊᓝᓊᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }

        if (iContact < 0)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓊᓝᒉᓌᓘᓗᓝᓊᓌᓝᒉᓜᓎᓎᓖᓜᒉᓝᓘᒉᓋᓎᒉᓖᓒᓜᓜᓒᓗᓐᒗ");

        // With a contact but no field, the answer names the contact through GetDisplayName and
        // SanitizeText.
        if (iField < 0)
        {
            string[] saText = new string[5];
            saText[0] = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓍᓘᓗᒐᓝᒉᓑᓊᓟᓎᒉᓊᒉ");
            saText[1] = "detail";
            saText[2] = StringDecoder.DecodeText("ᒉᓏᓘᓛᒉ");
            saText[3] = SanitizeText(GetDisplayName(GetContactItem(iContact), true), true);
            saText[4] = StringDecoder.DecodeText("ᒗ");
            return string.Concat(saText);
        }

        return BuildFieldResponse(iField, iContact, iPreposition, ref sDialString, ref strEmailAddresses, ref strSpokenEmail);
    }

    /// <summary>
    /// Reads mode iField + 1 for the contact at grammar position iContact and builds the answer
    /// around categoryNames[iField] and GetDisplayName. An empty value gives one fixed sentence
    /// form, and a non-empty value gives another that ends with the value. sDialString and the
    /// e-mail outputs are filled by GetFieldValue as a side effect.
    /// </summary>
    internal string BuildFieldResponse(int iField, int iContact, int iPreposition, ref string sDialString, ref string strEmailAddresses, ref string strSpokenEmail)
    {
        string sResponse = "";

        ContactItem oContact = GetContactItem(iContact);
        // Null means the position did not resolve to a ContactItem, such as an item in the folder
        // that is some other type.
        if (oContact == null)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓊᓝᒉᓖᓊᓢᒉᓋᓎᒉᓊᒉᓍᓒᓜᓝᓛᓒᓋᓞᓝᓒᓘᓗᒉᓕᓒᓜᓝᒗ");

        string sValue = GetFieldValue(iField + 1, oContact, true, ref sDialString, ref strEmailAddresses, ref strSpokenEmail);

        if (sValue == "")
        {
            sResponse = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓎᓗᓝᓛᓢᒉᓏᓘᓛᒉᓝᓑᓎᒉ") + categoryNames[iField].ToString();
            // Prepositions 0 and 1 add the same fixed text, 2 adds another, and any other value,
            // including the -1 default, adds nothing.
            switch (iPreposition)
            {
                case 0:
                    sResponse += StringDecoder.DecodeText("ᒉᓏᓘᓛᒉ");
                    break;
                case 1:
                    sResponse += StringDecoder.DecodeText("ᒉᓏᓘᓛᒉ");
                    break;
                case 2:
                    sResponse += StringDecoder.DecodeText("ᒉᓘᓏᒉ");
                    break;
            }
            sResponse = sResponse + GetDisplayName(oContact, true) + StringDecoder.DecodeText("ᒗ");
        }
        else
        {
            sResponse = StringDecoder.DecodeText("ᒽᓑᓎᒉ") + categoryNames[iField].ToString();
            switch (iPreposition)
            {
                case 0:
                    sResponse += StringDecoder.DecodeText("ᒉᓏᓘᓛᒉ");
                    break;
                case 1:
                    sResponse += StringDecoder.DecodeText("ᒉᓏᓘᓛᒉ");
                    break;
                case 2:
                    sResponse += StringDecoder.DecodeText("ᒉᓘᓏᒉ");
                    break;
            }
            sResponse += GetDisplayName(oContact, true);

            // Position 34 is the body text (mode 35 in GetFieldValue), which already starts with
            // its own fixed prefix. It therefore uses a different joining text and no closing
            // text.
            if (iField == 34)
                sResponse = sResponse + StringDecoder.DecodeText("ᒉᓊᓛᓎᒉ") + sValue;
            else
                sResponse = sResponse + StringDecoder.DecodeText("ᒉᓒᓜᒉ") + sValue + StringDecoder.DecodeText("ᒗ");
        }
        return sResponse;
    }

    /// <summary>
    /// Picks the number to dial for a recognized dial-out phrase. It parses values like
    /// BuildResponseText but ignores those below 100, and records where the contact value appeared.
    /// With no field named, it either searches the words after the contact's last name or calls
    /// PickPhoneNumber. The choice is written back to saPropertyValues[0], and GetFieldValue then
    /// fills sDialString and the e-mail outputs.
    /// </summary>
    internal string BuildContactResponse(string sPhrase, ref string[] saPropertyValues, int[] iaPropertyIds, int iKey, ref string sDialString, ref string strEmailAddresses, ref string strSpokenEmail)
    {
        sDialString = "";
        strEmailAddresses = "";

        if (iKey != 9302921)
            return "";

        int iField = -1;
        int iContact = -1;

        if (iaPropertyIds.Length < 1)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓍᓒᓍᒉᓗᓘᓝᒉᓞᓗᓍᓎᓛᓜᓝᓊᓗᓍᒉᓝᓑᓊᓝᒉᓛᓎᓚᓞᓎᓜᓝᒗ");

        int iCount = iaPropertyIds.Length;
        int iContactPosition = 0;
        for (int i = 0; i < iCount; i++)
        {
            if (saPropertyValues[i] != null)
            {
                int iValue = Convert.ToInt32(saPropertyValues[i]);
                if (iValue > 0)
                {
                    if (iValue >= 200)
                    {
                        iContact = iValue - 200;
                        // iContactPosition stays 0 when the contact value is the first or the last
                        // one, which sends the no-field case to PickPhoneNumber.
                        if (i < iCount - 1)
                            iContactPosition = i;
                    }
                    else if (iValue >= 100)
                    {
                        iField = iValue - 100;
                    }
                }
            }
        }

        if (iContact < 0)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓗᓊᓖᓎᒉᓝᓘᒉᓌᓊᓕᓕᒗ");

        string sResponse = "";
        ContactItem oContact = GetContactItem(iContact);
        if (oContact == null)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓊᓝᒉᓖᓊᓢᒉᓋᓎᒉᓊᒉᓍᓒᓜᓝᓛᓒᓋᓞᓝᓒᓘᓗᒉᓕᓒᓜᓝᒗ");

        if (iField < 0)
        {
            // A contact value followed by more values means words were recognized after the name.
            // The text after the last name is lower-cased and searched for fixed words to pick
            // position 15 (mobile, mode 16), 55 (business pair, mode 56) or 28 (home pair, mode
            // 29). If none is found, iField stays -1 and the no-number answer follows.
            if (iContactPosition > 0)
            {
                string sRest = sPhrase;
                int iPosition = sRest.IndexOf(oContact.LastName);
                sRest = sRest.Substring(iPosition + oContact.LastName.Length).ToLower();

                if (sRest.IndexOf(StringDecoder.DecodeText("ᒉᓌᓎᓕᓕ")) > -1 || sRest.IndexOf(StringDecoder.DecodeText("ᒉᓌᓎᓕᓕᓞᓕᓊᓛ")) > -1 || sRest.IndexOf(StringDecoder.DecodeText("ᒉᓖᓘᓋᓒᓕᓎ")) > -1)
                    iField = 15;
                else if (sRest.IndexOf(StringDecoder.DecodeText("ᒉᓠᓘᓛᓔ")) > -1 || sRest.IndexOf(StringDecoder.DecodeText("ᒉᓘᓏᓏᓒᓌᓎ")) > -1)
                    iField = 55;
                else if (sRest.IndexOf(StringDecoder.DecodeText("ᒉᓑᓘᓖᓎ")) > -1)
                    iField = 28;
            }
            else
            {
                // Only this path fills sResponse. The keyword path and the named-field path return
                // an empty string alongside the dial data.
                sResponse = PickPhoneNumber(ref iField, iContact, oContact);
            }
        }

        if (iField < 0)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓗᓞᓖᓋᓎᓛᒉᓝᓘᒉᓌᓊᓕᓕᒗ");

        // The caller reads the final field from here. Example: PickPhoneNumber choosing 55 writes
        // "155".
        saPropertyValues[0] = (iField + 100).ToString();
        // The returned text is not kept; only the ref outputs matter here.
        GetFieldValue(iField + 1, oContact, true, ref sDialString, ref strEmailAddresses, ref strSpokenEmail);
        return sResponse;
    }

    /// <summary>
    /// For a send-message phrase, takes the contact from the last value of 200 or more and returns
    /// its first e-mail address made speakable by ReplaceNameTokens. The raw address is left in
    /// strEmailAddresses. A value below 200 does not clear an earlier contact. Each failure returns
    /// a fixed sentence that includes FormMainBRALERIX.UserName.
    /// </summary>
    internal string BuildFullNameResponse(string sPhrase, string[] saPropertyValues, int[] iaPropertyIds, int iKey, ref string sDialString, ref string strEmailAddresses)
    {
        sDialString = "";
        strEmailAddresses = "";

        if (iKey != 9303921)
            return "";

        int iContact = -1;

        if (iaPropertyIds.Length < 1)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + BRALERIX.FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒕᒉᒲᒉᓍᓒᓍᒉᓗᓘᓝᒉᓞᓗᓍᓎᓛᓜᓝᓊᓗᓍᒉᓝᓑᓊᓝᒉᓛᓎᓚᓞᓎᓜᓝᒗ");

        for (int iCount = iaPropertyIds.Length, i = 0; i < iCount; i++)
        {
            if (saPropertyValues[i] != null)
            {
                int iValue = Convert.ToInt32(saPropertyValues[i]);
                if (iValue >= 200)
                    iContact = iValue - 200;
            }
        }

        if (iContact < 0)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + BRALERIX.FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒕᒉᓝᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓗᓊᓖᓎᒉᓝᓘᒉᓜᓎᓗᓍᒉᓊᓗᒉᓎᒖᓖᓊᓒᓕᒗ");

        ContactItem oContact = GetContactItem(iContact);
        if (oContact == null)
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + BRALERIX.FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒕᒉᓝᓑᓊᓝᒉᓖᓊᓢᒉᓋᓎᒉᓊᒉᓍᓒᓜᓝᓛᓒᓋᓞᓝᓒᓘᓗᒉᓕᓒᓜᓝᒗ");

        // safeContact has to point at this contact before GetFirstEmailAddress reads its slots.
        safeContact.Item = oContact;
        int PrimaryEmailCount = 0;
        int SecondaryEmailCount = 0;
        int OtherEmailCount = 0;
        strEmailAddresses = GetFirstEmailAddress(ref PrimaryEmailCount, ref SecondaryEmailCount, ref OtherEmailCount);

        // An empty address gives an empty result and falls through to the final fixed sentence
        // ending with the contact's FullName.
        string sResult = ReplaceNameTokens(strEmailAddresses, oContact);
        if (sResult != "")
            return sResult;

        return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + BRALERIX.FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒕᒉᒲᒉᓑᓊᓟᓎᒉᓗᓘᒉᓎᒖᓖᓊᓒᓕᒉᓊᓍᓍᓛᓎᓜᓜᒉᓏᓘᓛᒉ") + oContact.FullName;
    }

    /// <summary>
    /// Reads the three e-mail slots of whatever contact safeContact currently points at. Checking
    /// slot 3, then 2, then 1 lets each earlier slot overwrite a later one, so the result is the
    /// first non-empty slot in the order 1, 2, 3. Example: with only slots 2 and 3 filled, it
    /// returns slot 2 with counts 0, 1, 1. With no slot filled, it returns an empty string.
    /// </summary>
    internal string GetFirstEmailAddress(ref int PrimaryEmailCount, ref int SecondaryEmailCount, ref int OtherEmailCount)
    {
        string sEmailAddress = "";
        // Each count is a flag, 1 when its slot is non-empty and 0 otherwise; GetFieldValue sums
        // them to choose how many addresses to speak.
        PrimaryEmailCount = SecondaryEmailCount = OtherEmailCount = 0;

        if (safeContact.Email3Address != null && safeContact.Email3Address.Length > 0)
        {
            OtherEmailCount = 1;
            sEmailAddress = safeContact.Email3Address;
        }
        if (safeContact.Email2Address != null && safeContact.Email2Address.Length > 0)
        {
            SecondaryEmailCount = 1;
            sEmailAddress = safeContact.Email2Address;
        }
        if (safeContact.Email1Address != null && safeContact.Email1Address.Length > 0)
        {
            PrimaryEmailCount = 1;
            sEmailAddress = safeContact.Email1Address;
        }

        if (PrimaryEmailCount + SecondaryEmailCount + OtherEmailCount > 0)
            return sEmailAddress;
        return "";
    }

    /// <summary>
    /// Prepares an e-mail address for speech. After one fixed pattern rewrite, every
    /// case-insensitive occurrence of the contact's first name, nickname, last name and company
    /// words is wrapped in a fixed separator text. Three more fixed patterns then run, and the
    /// result is trimmed. On an exception the error is logged and the partly rewritten text is
    /// returned.
    /// </summary>
    internal string ReplaceNameTokens(string sText, ContactItem oContact)
    {
        string sResult = sText;
        char[] caSeparators = new char[] { ' ', ',', '.' };
        string[] saCompanyWords = null;
        string sCompany = "";
        string sFirst = "";
        string sNick = "";
        string sLast = "";

        try
        {
            sResult = System.Text.RegularExpressions.Regex.Replace(sResult, StringDecoder.DecodeText("ᒘᒗᒗᒨᒦᒗᒓᒦᓛᓎᓌᓒᓙᓒᓎᓗᓝᓜᒘᓌᓗᒦᒑᒗᒓᒒ"), StringDecoder.DecodeText("ᒮᓡᓌᓑᓊᓗᓐᓎᒉᒮᒖᓖᓊᓒᓕᒉᒪᓍᓍᓛᓎᓜᓜᒉᒍᒚ"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // Missing or empty name parts stay as empty strings, which the containment tests below
            // then exclude.
            if (oContact.FirstName != null && oContact.FirstName.Length > 0)
                sFirst = oContact.FirstName;
            if (oContact.NickName != null && oContact.NickName.Length > 0)
                sNick = oContact.NickName;
            if (oContact.LastName != null && oContact.LastName.Length > 0)
                sLast = oContact.LastName;
            if (oContact.CompanyName != null && oContact.CompanyName.Length > 0)
            {
                sCompany = oContact.CompanyName;
                // The company is split on spaces, commas and periods. Adjacent separators leave
                // empty words, which the loop below skips.
                saCompanyWords = sCompany.Split(caSeparators);
            }

            // A name part that occurs inside another part is left alone so its letters are not
            // wrapped twice. Example: first name "Jo" and last name "Jones": "Jones".IndexOf("Jo")
            // is 0, so only "Jones" is wrapped. An empty part is never used, because IndexOf of an
            // empty string returns 0.
            if (sNick.IndexOf(sFirst) == -1 && sLast.IndexOf(sFirst) == -1 && sCompany.IndexOf(sFirst) == -1)
                sResult = System.Text.RegularExpressions.Regex.Replace(sResult, sFirst, string.Concat(StringDecoder.DecodeText("ᒉ"), oContact.FirstName, StringDecoder.DecodeText("ᒉ")), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (sFirst.IndexOf(sNick) == -1 && sLast.IndexOf(sNick) == -1 && sCompany.IndexOf(sNick) == -1)
                sResult = System.Text.RegularExpressions.Regex.Replace(sResult, sNick, string.Concat(StringDecoder.DecodeText("ᒉ"), oContact.NickName, StringDecoder.DecodeText("ᒉ")), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (sFirst.IndexOf(sLast) == -1 && sNick.IndexOf(sLast) == -1 && sCompany.IndexOf(sLast) == -1)
                sResult = System.Text.RegularExpressions.Regex.Replace(sResult, sLast, string.Concat(StringDecoder.DecodeText("ᒉ"), oContact.LastName, StringDecoder.DecodeText("ᒉ")), System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            // Company words first drop any word found inside another word of the list
            // (case-sensitive), then the rest are wrapped unless they occur in a personal name
            // part. Example: "Corp Co" blanks "Co" because "Corp" contains it, and only "Corp" is
            // wrapped.
            if (saCompanyWords != null)
            {
                for (int i = 0; i < saCompanyWords.Length; i++)
                {
                    for (int j = 0; j < saCompanyWords.Length; j++)
                    {
                        // Blanking happens in place, so a later word is compared against the
                        // already-blanked list. Of two identical words, only the first is dropped.
                        if (i != j && saCompanyWords[j].IndexOf(saCompanyWords[i]) > -1)
                            saCompanyWords[i] = "";
                    }
                    if (saCompanyWords[i] != "" && sFirst.IndexOf(saCompanyWords[i]) == -1 && sNick.IndexOf(saCompanyWords[i]) == -1 && sLast.IndexOf(saCompanyWords[i]) == -1)
                        sResult = System.Text.RegularExpressions.Regex.Replace(sResult, saCompanyWords[i], string.Concat(StringDecoder.DecodeText("ᒉ"), saCompanyWords[i], StringDecoder.DecodeText("ᒉ")), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                }
            }

            sResult = System.Text.RegularExpressions.Regex.Replace(sResult, StringDecoder.DecodeText("ᒉᒔ"), StringDecoder.DecodeText("ᒉ"));
            sResult = System.Text.RegularExpressions.Regex.Replace(sResult, StringDecoder.DecodeText("ᒉᒨᒩᒉᒨ"), StringDecoder.DecodeText("ᒩ"));
            // These three rewrites run in this fixed order after all wrapping, and the final Trim
            // removes leading and trailing whitespace.
            sResult = System.Text.RegularExpressions.Regex.Replace(sResult, StringDecoder.DecodeText("ᒉᒨᓅᒗᒉᒨ"), StringDecoder.DecodeText("ᒗ")).Trim();
        }
        catch (System.Exception ex)
        {
            Logger.Log(string.Concat(StringDecoder.DecodeText("ᒽᓑᓎᒯᓛᓒᓎᓗᓍᓕᓢᒪᓍᓍᓛᓎᓜᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), ex.ToString()));
        }
        return sResult;
    }

    /// <summary>
    /// Picks the phone number most likely to reach the contact at the current time of day
    /// </summary>
    internal string PickPhoneNumber(ref int iField, int iContact, ContactItem oContact)
    {
        string sRetPhoneText = "";
        try
        {
            bool bOffice = false;

            // Office hours mean hour 8 through 17 on a weekday, so 18:00 and later, times before
            // 8:00, and all of Saturday and Sunday count as off-hours. The local clock is read on
            // each call.
            int iHour = System.DateTime.Now.TimeOfDay.Hours;
            if (iHour > 7 && iHour < 18)
            {
                if (System.DateTime.Now.DayOfWeek != DayOfWeek.Saturday)
                {
                    if (System.DateTime.Now.DayOfWeek != DayOfWeek.Sunday)
                    {
                        bOffice = true;
                    }
                }
            }

            // mobile
            if (oContact.MobileTelephoneNumber != null && oContact.MobileTelephoneNumber.ToString() != "")
            {
                // A mobile number wins at any hour. Each iField is one below the GetFieldValue
                // mode for the same number: 15 is mode 16 (mobile), 55 is 56 (business pair), 28
                // is 29 (home pair), 44 is 45 (other), 21 is 22 (company main), 3 is 4
                // (assistant), and 12 is 13 (car).
                iField = 15;
                sRetPhoneText = StringDecoder.DecodeText("ᒲᒐᓕᓕᒉᓝᓛᓢᒉᓝᓑᓎᒉᓌᓎᓕᓕᒉᓙᓑᓘᓗᓎᒗ");
            }
            // business
            else if (oContact.BusinessTelephoneNumber != null && oContact.BusinessTelephoneNumber.ToString() != ""
                && (bOffice || oContact.HomeTelephoneNumber == null || oContact.HomeTelephoneNumber.ToString() == ""))
            {
                // Business is picked during office hours, or at any hour when there is no home
                // number. Example: Tuesday 10:00 with business and home numbers and no mobile
                // picks business; the same contact on Saturday falls to the home branch.
                iField = 55;
                sRetPhoneText = StringDecoder.DecodeText("ᒲᒐᓕᓕᒉᓝᓛᓢᒉᓝᓑᓎᒉᓠᓘᓛᓔᒉᓙᓑᓘᓗᓎᒗ");
            }
            // home
            else if (oContact.HomeTelephoneNumber != null && oContact.HomeTelephoneNumber.ToString() != ""
                && (!bOffice || oContact.BusinessTelephoneNumber == null || oContact.BusinessTelephoneNumber.ToString() == ""))
            {
                iField = 28;
                sRetPhoneText = StringDecoder.DecodeText("ᒲᒐᓕᓕᒉᓝᓛᓢᒉᓝᓑᓎᒉᓑᓘᓖᓎᒉᓙᓑᓘᓗᓎᒗ");
            }
            // other
            else if (oContact.OtherTelephoneNumber != null && oContact.OtherTelephoneNumber.ToString() != ""
                && (!bOffice || oContact.BusinessTelephoneNumber == null || oContact.BusinessTelephoneNumber.ToString() == ""))
            {
                // Other is used only off-hours or when there is no business number. Company main
                // and assistant are tried only during office hours.
                iField = 44;
                sRetPhoneText = StringDecoder.DecodeText("ᒲᒐᓕᓕᒉᓝᓛᓢᒉᓝᓑᓎᒉᒐᓘᓝᓑᓎᓛᒐᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒗ");
            }
            // Office
            else if (bOffice && oContact.CompanyMainTelephoneNumber != null && oContact.CompanyMainTelephoneNumber.ToString() != "")
            {
                iField = 21;
                sRetPhoneText = StringDecoder.DecodeText("ᒲᒐᓕᓕᒉᓝᓛᓢᒉᓝᓑᓎᒉᓌᓘᓖᓙᓊᓗᓢᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒗ");
            }
            // Assistant
            else if (bOffice && oContact.AssistantTelephoneNumber != null && oContact.AssistantTelephoneNumber.ToString() != "")
            {
                iField = 3;
                sRetPhoneText = StringDecoder.DecodeText("ᒲᒐᓕᓕᒉᓝᓛᓢᒉᓝᓑᓎᒉᓊᓜᓜᓒᓜᓝᓊᓗᓝᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒗ");
            }
            // Car Telephone
            else if (oContact.CarTelephoneNumber != null && oContact.CarTelephoneNumber.ToString() != "")
            {
                // If no branch matches, iField keeps its incoming value and the text stays empty.
                // BuildContactResponse passes -1, so it then gives its no-number answer.
                iField = 12;
                sRetPhoneText = StringDecoder.DecodeText("ᒲᒐᓕᓕᒉᓝᓛᓢᒉᓝᓑᓎᒉᓌᓊᓛᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛᒗ");
            }
        }
        catch (System.Exception ex)
        {
            // A property read that throws is logged, and the text chosen so far, usually empty, is
            // returned.
            Logger.Log(StringDecoder.DecodeText("ᒰᓞᓎᓜᓜᒽᓑᓎᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }

        return sRetPhoneText;
    }

    /// <summary>
    /// Turns a grammar contact position into an Outlook ContactItem. It returns null when the
    /// position is out of range, maps to a non-Outlook entry, names an item that is not a
    /// ContactItem, or any step throws. Example: with skippedRowCount 1 and sortedRowIndexes [0, 2,
    /// 0], position 0 maps to sorted position 1, then table row 2, then Items[3], since Items is
    /// one-based.
    /// </summary>
    internal ContactItem GetContactItem(int iIndex)
    {
        object oItem = null;
        ContactItem oContact = null;
        try
        {
            Items oItems = OutlookSession.ContactItems;
            int iRow = iIndex + skippedRowCount;
            // Without this class's own contact rules the index is a position among the contact grammar's
            // names, whose Outlook entries (Kind 0) keep their Items position.
            if (sortedRowIndexes == null)
            {
                ContactGrammarManager.ResultStatus oEntry = (ContactGrammarManager.ResultStatus)ContactGrammarManager.ContactNames.GetByIndex(iIndex);
                iRow = oEntry.Kind == 0 ? oEntry.Index : -1;
            }
            else if (iRow > -1 && iRow < sortedRowIndexes.Count)
                iRow = (int)sortedRowIndexes[iRow] + 1;

            // Positions outside 1 to Count, including the -1 given for a non-Outlook entry, leave
            // oItem null.
            if (iRow > -1 && iRow <= oItems.Count)
                oItem = oItems[iRow];

            if (oItem is ContactItem)
                oContact = (ContactItem)oItem;
        }
        catch (System.Exception ex)
        {
            Logger.Log(string.Concat(StringDecoder.DecodeText("ᒰᓎᓝᒽᓑᓎᒬᓘᓗᓝᓊᓌᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), ex.ToString()));
        }
        return oContact;
    }

    /// <summary>
    /// Fills categoryNames with 57 fixed field labels and copies them into the list control. The
    /// order is shared with GetFieldValue modes, the grammar values (100 + position) and the
    /// positions hard-coded in PickPhoneNumber, BuildContactResponse and BuildFieldResponse.
    /// Inserting, removing or reordering entries shifts all of these.
    /// </summary>
    internal void PopulateCategories(ref System.Windows.Forms.ListBox oValues)
    {
        categoryNames.Clear();
        categoryNames.Add(StringDecoder.DecodeText("ᒪᓗᓗᓒᓟᓎᓛᓜᓊᓛᓢ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒪᓜᓜᓒᓜᓝᓊᓗᓝᒉᒷᓊᓖᓎ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒪᓜᓜᓒᓜᓝᓊᓗᓝᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒪᓜᓜᓒᓜᓝᓊᓗᓝᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒪᓜᓜᓒᓜᓝᓊᓗᓝᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒫᓒᓛᓝᓑᓍᓊᓢ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒪᓍᓍᓛᓎᓜᓜ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓊᓛᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓊᓛᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓊᓛᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓊᓝᓎᓐᓘᓛᓒᓎᓜ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓎᓕᓕᒉᒹᓑᓘᓗᓎ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓎᓕᓕᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓎᓕᓕᓞᓕᓊᓛᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᒷᓊᓖᓎ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒮᒖᒶᓊᓒᓕᒉᒪᓍᓍᓛᓎᓜᓜ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒯᓞᓕᓕᒉᒷᓊᓖᓎ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒪᓍᓍᓛᓎᓜᓜ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒳᓘᓋᒉᒽᓒᓝᓕᓎ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒶᓘᓋᓒᓕᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒶᓘᓋᓒᓕᓎᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒶᓘᓋᓒᓕᓎᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒷᓘᓝᓎᓜ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒪᓍᓍᓛᓎᓜᓜ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒷᓊᓖᓎ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒪᓍᓍᓛᓎᓜᓜ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒹᓊᓐᓎᓛᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒹᓊᓐᓎᓛᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒹᓊᓐᓎᓛᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒹᓛᓘᓏᓎᓜᓜᓒᓘᓗ"));
        categoryNames.Add(StringDecoder.DecodeText("ᒼᓙᓘᓞᓜᓎ"));
        categoryNames.Add(StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒪᓍᓍᓛᓎᓜᓜ"));
        categoryNames.Add(StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒷᓊᓖᓎ"));
        categoryNames.Add(StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.Add(StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ"));
        categoryNames.TrimToSize();

        foreach (string item in categoryNames)
        {
            oValues.Items.Add(item);
        }
        oValues.Update();
        // Preselects position 16, the label read by GetFieldValue mode 17.
        oValues.SelectedIndex = 16;
    }

    #region Get Data Functions
    /// <summary>
    /// Reads a contact's business (kind 1) or home (kind 2) numbers. With two numbers both are told;
    /// the first is the one to dial.
    /// </summary>
    internal string populateTextForPhones(ContactItem oContact, int kind, ref string sDialString)
    {
        // Any kind other than 1 reads the home pair.
        string sFirst = kind == 1 ? oContact.BusinessTelephoneNumber : oContact.HomeTelephoneNumber;
        string sSecond = kind == 1 ? oContact.Business2TelephoneNumber : oContact.Home2TelephoneNumber;
        // When the first number is empty, the second moves up and nothing is appended. Example:
        // business empty and second business "555 0100" returns "555 0100" and dials it.
        if (sFirst == null || sFirst == "")
        {
            sFirst = sSecond;
            sSecond = "";
        }
        if (sFirst == null || sFirst == "")
            return "";
        // Only the first number is dialed, passed through
        // PhoneNumberFormatter.NormalizePhoneNumber. With no number at all, sDialString is left as
        // the caller set it.
        sDialString = PhoneNumberFormatter.NormalizePhoneNumber(sFirst);
        if (sSecond == null || sSecond == "")
            return sFirst;
        // With both numbers present, both are spoken, joined by a fixed connecting text.
        return sFirst + StringDecoder.DecodeText("ᒕᒉᓊᓗᓍᒉᓝᓑᓎᒉᓜᓎᓌᓘᓗᓍᒉᓒᓜᒉ") + sSecond;
    }

    /// <summary>
    /// Builds the name used in answers: the first non-empty (after trimming) of nickname, first
    /// name, title or company, followed by a fixed separator, then the last name after the same
    /// fixed rewrite used for grammar names. A contact with none of these gives an empty string.
    /// Any exception is logged and also gives an empty string.
    /// </summary>
    internal string GetDisplayName(ContactItem oContact, bool bFormat)
    {
        string strHeaderData = "";
        try
        {
            if (oContact.NickName != null && oContact.NickName.Trim().Length > 0)
                strHeaderData = oContact.NickName + StringDecoder.DecodeText("ᒉ");
            else if (oContact.FirstName != null && oContact.FirstName.Trim().Length > 0)
                strHeaderData = oContact.FirstName + StringDecoder.DecodeText("ᒉ");
            else if (oContact.Title != null && oContact.Title.Trim().Length > 0)
                strHeaderData = oContact.Title + StringDecoder.DecodeText("ᒉ");
            else if (oContact.CompanyName != null && oContact.CompanyName.Trim().Length > 0)
                strHeaderData = oContact.CompanyName + StringDecoder.DecodeText("ᒉ");

            if (oContact.LastName != null)
            {
                string sLast = System.Text.RegularExpressions.Regex.Replace(oContact.LastName,
                    StringDecoder.DecodeText("ᒑᓅᓠᒒᒐᒑᓅᓠᒔᒒ"),
                    StringDecoder.DecodeText("ᒍᒚᒉᒍᒛ"));
                strHeaderData = strHeaderData + sLast;
            }
        }
        catch (System.Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍᒭᓊᓝᓊᒯᓘᓛᒵᓒᓜᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            strHeaderData = "";
        }

        return strHeaderData;
    }

    /// <summary>
    /// Reads one contact field chosen by Mode, the one-based position in categoryNames, and returns
    /// it through SanitizeText. Phone modes also set sDialString, and mode 24 fills the e-mail
    /// outputs. Several consecutive modes read one property (3 to 5, 12 to 14, 16 to 18, 32 to 34
    /// and others), so different labels reach the same value. Modes outside 1 to 57 return an empty
    /// string.
    /// </summary>
    internal string GetFieldValue(int Mode,
        ContactItem oContact, bool bFormat, ref string sDialString, ref string strEmailAddresses, ref string strSpokenEmail)
    {
        string strHeaderData = "";
        // These two outputs are cleared first. strSpokenEmail is written only by mode 24 and
        // otherwise keeps the caller's value.
        sDialString = "";
        strEmailAddresses = "";

        try
        {
            switch (Mode)
            {
                case 1:
                    // Outlook reports an unset date with year 4501, so that year means there is no
                    // date to speak.
                    if (oContact.Anniversary.Year != 4501)
                        strHeaderData = oContact.Anniversary.ToString(StringDecoder.DecodeText("ᒭ"));
                    else
                    {
                        strHeaderData = "";
                    }
                    break;

                case 2:
                    strHeaderData = (string)oContact.AssistantName;
                    break;
                case 3:
                    strHeaderData = oContact.AssistantTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;
                case 4:
                    strHeaderData = (string)oContact.AssistantTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;
                case 5:
                    strHeaderData = (string)oContact.AssistantTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 6:
                    if (oContact.Birthday.Year != 4501)
                        strHeaderData = oContact.Birthday.ToString(StringDecoder.DecodeText("ᒭ"));
                    else
                    {
                        strHeaderData = "";
                    }
                    break;

                case 7:
                    strHeaderData = (string)oContact.BusinessAddress;
                    break;

                case 8:
                    strHeaderData = (string)oContact.BusinessFaxNumber;
                    break;

                case 9:
                    // Modes 9 to 11, 39 to 41 and 55 to 57 all speak the business pair through
                    // populateTextForPhones, which also sets the dial string.
                    strHeaderData = populateTextForPhones(oContact, 1, ref sDialString);
                    break;

                case 10:
                    strHeaderData = populateTextForPhones(oContact, 1, ref sDialString);
                    break;

                case 11:
                    strHeaderData = populateTextForPhones(oContact, 1, ref sDialString);
                    break;

                case 12:
                    strHeaderData = (string)oContact.CarTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;
                case 13:
                    strHeaderData = (string)oContact.CarTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;
                case 14:
                    strHeaderData = (string)oContact.CarTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 15:
                    strHeaderData = (string)oContact.Categories;
                    break;

                case 16:
                    strHeaderData = (string)oContact.MobileTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 17:
                    strHeaderData = (string)oContact.MobileTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 18:
                    strHeaderData = (string)oContact.MobileTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 19:
                    strHeaderData = (string)oContact.CompanyName;
                    break;

                case 20:
                    strHeaderData = (string)oContact.CompanyName;
                    break;

                case 21:
                    strHeaderData = oContact.CompanyMainTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;
                case 22:
                    strHeaderData = oContact.CompanyMainTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 23:
                    strHeaderData = oContact.CompanyMainTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                // E-mail goes through safeContact, which must point at this contact first.
                // strEmailAddresses gets the first address, and each filled slot is made speakable
                // by ReplaceNameTokens.
                case 24:
                    this.safeContact.Item = oContact;
                    int PrimaryEmailCount = 0;
                    int SecondaryEmailCount = 0;
                    int OtherEmailCount = 0;
                    strEmailAddresses = this.GetFirstEmailAddress(ref PrimaryEmailCount, ref SecondaryEmailCount, ref OtherEmailCount);

                    string sPrimaryEmail = PrimaryEmailCount == 1 ? ReplaceNameTokens(safeContact.Email1Address, oContact) : "";
                    string sSecondaryEmail = SecondaryEmailCount == 1 ? ReplaceNameTokens(safeContact.Email2Address, oContact) : "";
                    string sOtherEmail = OtherEmailCount == 1 ? ReplaceNameTokens(safeContact.Email3Address, oContact) : "";

                    // The spoken address defaults to the primary slot. It changes below only for a
                    // single address or for the secondary-plus-other pair.
                    strSpokenEmail = sPrimaryEmail;

                    // Counts are 0 or 1, so the sum runs from 0 to 3. Example: primary and other
                    // filled gives 2, and the answer joins the primary and other addresses with a
                    // fixed connecting text.
                    switch (PrimaryEmailCount + SecondaryEmailCount + OtherEmailCount)
                    {
                        case 0:
                            {
                                strHeaderData = "";
                                break;
                            }
                        case 1:
                            {
                                // With one address only one part is non-empty, so the
                                // concatenation is that address, and it also becomes the spoken
                                // one.
                                strHeaderData = strSpokenEmail = sPrimaryEmail + sSecondaryEmail + sOtherEmail;
                                break;
                            }
                        case 2:
                            {
                                if (PrimaryEmailCount == 1)
                                {
                                    if (SecondaryEmailCount == 1)
                                    {
                                        strHeaderData = sPrimaryEmail + StringDecoder.DecodeText("ᒕᒉᓊᓗᓍᒉᓝᓑᓎᒉᓜᓎᓌᓘᓗᓍᒉᓒᓜᒉ") + sSecondaryEmail;
                                    }
                                    else
                                    {
                                        strHeaderData = sPrimaryEmail + StringDecoder.DecodeText("ᒕᒉᓊᓗᓍᒉᓝᓑᓎᒉᓜᓎᓌᓘᓗᓍᒉᓒᓜᒉ") + sOtherEmail;
                                    }
                                }
                                else
                                {
                                    // Without a primary address, the secondary one is spoken
                                    // instead.
                                    strSpokenEmail = sSecondaryEmail;
                                    strHeaderData = sSecondaryEmail + StringDecoder.DecodeText("ᒕᒉᓊᓗᓍᒉᓝᓑᓎᒉᓜᓎᓌᓘᓗᓍᒉᓒᓜᒉ") + sOtherEmail;
                                }
                                break;
                            }
                        case 3:
                            {
                                strHeaderData = sPrimaryEmail + StringDecoder.DecodeText("ᒗᒉᒉᒽᓑᓎᒉᓜᓎᓌᓘᓗᓍᒉᓒᓜᒉ") + sSecondaryEmail + StringDecoder.DecodeText("ᒕᒉᓊᓗᓍᒉᓝᓑᓎᒉᓝᓑᓒᓛᓍᒉᓒᓜᒉ") + sOtherEmail;
                                break;
                            }
                    }
                    break;

                case 25:
                    strHeaderData = (string)oContact.FullName;
                    break;

                case 26:
                    strHeaderData = (string)oContact.HomeAddress;
                    break;

                case 27:
                    strHeaderData = (string)oContact.HomeFaxNumber;
                    break;

                case 28:
                    strHeaderData = strHeaderData = populateTextForPhones(oContact, 2, ref sDialString);
                    break;

                case 29:
                    strHeaderData = strHeaderData = populateTextForPhones(oContact, 2, ref sDialString);
                    break;

                case 30:
                    strHeaderData = strHeaderData = populateTextForPhones(oContact, 2, ref sDialString);
                    break;

                case 31:
                    strHeaderData = (string)oContact.JobTitle;
                    break;

                case 32:
                    strHeaderData = (string)oContact.MobileTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 33:
                    strHeaderData = (string)oContact.MobileTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 34:
                    strHeaderData = (string)oContact.MobileTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 35:
                    // The body is read through the Redemption item. A non-null body gets a fixed
                    // prefix, which BuildFieldResponse allows for at position 34.
                    this.safeContact.Item = oContact;
                    strHeaderData = this.safeContact.Body;
                    if (strHeaderData != null)
                        strHeaderData = StringDecoder.DecodeText("ᒗᒉᒉ") + strHeaderData;
                    break;

                case 36:
                    strHeaderData = (string)oContact.BusinessAddress;
                    break;

                case 37:
                    strHeaderData = (string)oContact.BusinessFaxNumber;
                    break;

                case 38:
                    strHeaderData = (string)oContact.CompanyName;
                    break;

                case 39:
                    strHeaderData = populateTextForPhones(oContact, 1, ref sDialString);
                    break;

                case 40:
                    strHeaderData = populateTextForPhones(oContact, 1, ref sDialString);
                    break;

                case 41:
                    strHeaderData = populateTextForPhones(oContact, 1, ref sDialString);
                    break;

                case 42:
                    strHeaderData = oContact.OtherAddress;
                    break;

                case 43:
                    strHeaderData = oContact.OtherFaxNumber;
                    break;

                case 44:
                    strHeaderData = oContact.OtherTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 45:
                    strHeaderData = oContact.OtherTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 46:
                    strHeaderData = oContact.OtherTelephoneNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 47:
                    strHeaderData = oContact.PagerNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 48:
                    strHeaderData = oContact.PagerNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 49:
                    strHeaderData = oContact.PagerNumber;
                    sDialString = PhoneNumberFormatter.NormalizePhoneNumber(strHeaderData);
                    break;

                case 50:
                    strHeaderData = (string)oContact.Profession;
                    break;

                case 51:
                    strHeaderData = (string)oContact.Spouse;
                    break;

                case 52:
                    strHeaderData = (string)oContact.BusinessAddress;
                    break;

                case 53:
                    strHeaderData = (string)oContact.BusinessFaxNumber;
                    break;

                case 54:
                    strHeaderData = (string)oContact.CompanyName;
                    break;

                case 55:
                    strHeaderData = populateTextForPhones(oContact, 1, ref sDialString);
                    break;

                case 56:
                    strHeaderData = populateTextForPhones(oContact, 1, ref sDialString);
                    break;

                case 57:
                    strHeaderData = populateTextForPhones(oContact, 1, ref sDialString);
                    break;
            }
        }
        catch (System.Exception ex)
        {
            Logger.Log(string.Concat(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒯᓒᓎᓕᓍᒭᓊᓝᓊᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), ex.ToString()));
            // After an exception the field reads as empty, but sDialString and the e-mail outputs
            // may already have been set by the failing case.
            strHeaderData = "";
        }

        // A null field is returned as empty without going through SanitizeText.
        if (strHeaderData == null) { return ""; }

        strHeaderData = SanitizeText(strHeaderData, bFormat);

        return strHeaderData;
    }
    #endregion

    /// <summary>
    /// Adds or removes a fixed category text on the contact at a grammar position, resolved by
    /// GetContactItem, and saves it. With flagcate true, the text is appended after a fixed
    /// separator unless it already occurs as a substring. An unresolved contact, or a removal on a
    /// contact with no categories, ends in the exception handler and is only logged.
    /// </summary>
    internal void UpdateContactCategory(bool flagcate, int index)
    {
        try
        {
            ContactItem oContact = GetContactItem(index);
            string categories = oContact.Categories;
            if (flagcate)
            {
                if (categories == null || categories.Trim() == "")
                {
                    oContact.Categories = StringDecoder.DecodeText("ᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ");
                }
                else if (categories.IndexOf(StringDecoder.DecodeText("ᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ")) < 0)
                {
                    oContact.Categories = categories + StringDecoder.DecodeText("ᒕᒉᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ");
                }
            }
            else
            {
                // Removing the separator-plus-text first keeps a separator from being left behind.
                // Example: existing categories C joined with the fixed text T become C; a lone T
                // becomes empty through the second Replace.
                categories = categories.Replace(StringDecoder.DecodeText("ᒕᒉᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ"), "");
                oContact.Categories = categories.Replace(StringDecoder.DecodeText("ᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ"), "");
            }
            // Save writes the changed categories back to Outlook; without it the change would stay
            // in memory only.
            oContact.Save();
        }
        catch (System.Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᓀᓛᓒᓝᓎᒷᓎᓠᒱᓘᓝᒬᓘᓗᓝᓊᓌᓝᒼᓝᓊᓝᓞᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }
    }

    /// <summary>
    /// Returns the e-mail addresses and e-mail display names of a contact, trimmed and in lower case
    /// </summary>
    internal ArrayList GetContactEmails(int iIndex)
    {
        ArrayList alEmails = new ArrayList();

        // Outside advanced mode, InitializeCategoryList has already set the AuthKey; in advanced
        // mode it is set here instead.
        if (BRALERIX.FormMainBRALERIX.AdvancedMode)
        {
            safeContact.AuthKey = StringDecoder.DecodeText("ᓃᒝᓃᒟᒢᒳᓀᒛᒵᒠᒰᒭ");
        }

        try
        {
            ContactItem olkItm = GetContactItem(iIndex);
            safeContact.Item = olkItm;

            // Addresses come first, then display names. Null slots are skipped, so the list holds
            // 0 to 6 entries, and empty strings are kept.
            if (safeContact.Email1Address != null)
                alEmails.Add(safeContact.Email1Address.Trim().ToLower());
            if (safeContact.Email2Address != null)
                alEmails.Add(safeContact.Email2Address.Trim().ToLower());
            if (safeContact.Email3Address != null)
                alEmails.Add(safeContact.Email3Address.Trim().ToLower());
            if (safeContact.Email1DisplayName != null)
                alEmails.Add(safeContact.Email1DisplayName.Trim().ToLower());
            if (safeContact.Email2DisplayName != null)
                alEmails.Add(safeContact.Email2DisplayName.Trim().ToLower());
            if (safeContact.Email3DisplayName != null)
                alEmails.Add(safeContact.Email3DisplayName.Trim().ToLower());
        }
        catch (System.Exception ex)
        {
            // On failure, the entries added so far are still returned.
            Logger.Log(StringDecoder.DecodeText("ᒽᓑᓎᓜᓎᒷᓎᓠᒪᓍᓍᓛᓎᓜᓜᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }

        return alEmails;
    }

    /// <summary>
    /// Drops the shared Redemption item. Methods that read safeContact cannot be used after this.
    /// </summary>
    internal void ClearContact()
    {
        safeContact = null;
    }

    /// <summary>
    /// Reads the same five MAPI columns as PopulateContactRules and adds each named row to
    /// slContacts under its spoken name, with Kind 0. sLongestName ends as the longest name added.
    /// Returns false when there is no Items collection or no rows, or when a row fails. A second
    /// contact with the same name makes SortedList.Add throw, which stops the load there.
    /// </summary>
    internal bool LoadContactList(ref SortedList slContacts, ref string sLongestName)
    {
        ContactGrammarManager.ResultStatus oEntry = default(ContactGrammarManager.ResultStatus);

        //MAPITable Columns
        long PR_DISPLAY_NAME_PREFIX = 0x3A45001E;
        long PR_GIVEN_NAME = 0x3A06001E;
        long PR_SURNAME = 0x3A11001E;
        long PR_NICKNAME = 0x3A4F001E;
        long PR_COMPANY_NAME = 0x3A16001E;

        safeContact.AuthKey = StringDecoder.DecodeText("ᓃᒝᓃᒟᒢᒳᓀᒛᒵᒠᒰᒭ");

        long[] MAPIPropTags = { PR_DISPLAY_NAME_PREFIX, PR_GIVEN_NAME, PR_SURNAME, PR_NICKNAME, PR_COMPANY_NAME };

        System.Type mapiTableType = typeof(Redemption.MAPITable);
        Redemption.MAPITable oMAPITable = (Redemption.MAPITable)Activator.CreateInstance(mapiTableType);

        oMAPITable.Item = OutlookSession.ContactItems;
        // A missing contact collection shows up as a null Item and ends the load with false.
        if (oMAPITable.Item == null)
        {
            Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᒸᓞᓝᓕᓘᓘᓔᒉᓌᓘᓗᓝᓊᓌᓝᓜᒉᓒᓝᓎᓖᓜᒉᓏᓘᓞᓗᓍ"));
            return false;
        }
        oMAPITable.Columns = MAPIPropTags;
        oMAPITable.GoToFirst();

        int intMAPITableRowCount = oMAPITable.RowCount;
        if (intMAPITableRowCount < 1)
        {
            Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᒸᓞᓝᓕᓘᓘᓔᒉᓌᓘᓗᓝᓊᓌᓝᓜᒉᓏᓘᓞᓗᓍ"));
            return false;
        }

        // This count is shared with PopulateContactRules, and whichever ran last sets the offset
        // GetContactItem adds.
        skippedRowCount = 0;
        string[] saMAPITableColumns = new string[5];
        oEntry.Kind = 0;
        for (int i = 0; i < intMAPITableRowCount; i++)
        {
            object oRow = oMAPITable.GetRow();
            object[] saColumns = (object[])oRow;
            for (int k = 0; k < 5; k++)
            {
                // A contact without the property gives a null column, read as empty.
                saMAPITableColumns[k] = saColumns[k] == null ? "" : saColumns[k].ToString().Trim();
                if (saMAPITableColumns[k] == StringDecoder.DecodeText("ᒖᒛᒚᒝᒠᒛᒛᒚᒛᒜᒜ") || saMAPITableColumns[k] == null)
                {
                    saMAPITableColumns[k] = "";
                }
            }

            string sLastSorting = "";
            try
            {
                if (saMAPITableColumns[3] != "")
                    sLastSorting = string.Concat(saMAPITableColumns[3], StringDecoder.DecodeText("ᒉ"));
                else if (saMAPITableColumns[1] != "")
                    sLastSorting = string.Concat(saMAPITableColumns[1], StringDecoder.DecodeText("ᒉ"));
                else if (saMAPITableColumns[0] != "")
                    sLastSorting = string.Concat(saMAPITableColumns[0], StringDecoder.DecodeText("ᒉ"));
                else if (saMAPITableColumns[4] != "")
                    sLastSorting = string.Concat(saMAPITableColumns[4], StringDecoder.DecodeText("ᒉ"));

                string sLastName = System.Text.RegularExpressions.Regex.Replace(saMAPITableColumns[2],
                    StringDecoder.DecodeText("ᒑᓅᓠᒒᒐᒑᓅᓠᒔᒒ"),
                    StringDecoder.DecodeText("ᒍᒚᒉᒍᒛ"));

                if (sLastSorting.Trim() == "" && sLastName.Trim() == "")
                {
                    skippedRowCount++;
                }
                else
                {
                    // The spoken name is built exactly as in PopulateContactRules, so both paths
                    // produce the same text for a contact.
                    oEntry.Name = string.Concat(sLastSorting, sLastName);
                    // Index is the one-based Outlook Items position, not a grammar index.
                    oEntry.Index = i + 1;
                    slContacts.Add(oEntry.Name, oEntry);
                    // sLongestName must not be null. It starts from the caller's value, so only
                    // names longer than that value replace it.
                    if (oEntry.Name.Length > sLongestName.Length)
                        sLongestName = oEntry.Name;
                }
            }
            catch (System.Exception ex)
            {
                Logger.Log(string.Concat(StringDecoder.DecodeText("ᒓᒓᒓᒉᒸᓞᓝᓕᓘᓘᓔᒉᒬᓘᓗᓝᓊᓌᓝᒉᒯᓒᓕᓕᒉᒷᓊᓖᓎᒉᒵᓒᓜᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), ex.ToString()));
                return false;
            }
        }

        oMAPITable = null;
        return true;
    }

    /// <summary>
    /// sets the check in the list based on the values in the array list
    /// </summary>
    /// <param name="oCheckedListBox"></param>
    internal void CheckMatchingContacts(ref System.Windows.Forms.CheckedListBox oCheckedListBox)
    {
        // Nothing is checked when there are no exported names or no control. Items are matched by
        // their exact text, and this method never unchecks an item.
        if ((OutlookSession.ExportedNames == null) || (OutlookSession.ExportedNames.Count < 1) || (oCheckedListBox == null))
        {
            Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓕᓒᓜᓝᒉᓘᓏᒉᓑᓘᓝᒉᓌᓘᓗᓝᓊᓌᓝᒉᓏᓛᓒᓎᓗᓍᓕᓢᒉᓗᓊᓖᓎᓜᒗ"));
            return;
        }
        try
        {
            for (int i = 0; i < oCheckedListBox.Items.Count; ++i)
            {
                if (OutlookSession.ExportedNames.Contains(oCheckedListBox.Items[i].ToString()))
                    oCheckedListBox.SetItemChecked(i, true);
            }
        }
        catch (System.Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒬᓑᓎᓌᓔᒸᓏᓏᒱᓘᓝᒬᓘᓗᓝᓊᓌᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒉᒣᒉ") + ex.ToString());
        }
    }

    /// <summary>
    /// Same category toggle as UpdateContactCategory, but index is used directly as the one-based
    /// position in the Outlook contact Items, not as a grammar position. The contact is also left
    /// in currentContact.
    /// </summary>
    internal void SetContactCategory(bool flagcate, int index)
    {
        try
        {
            outlookContacts = OutlookSession.ContactItems;
            currentContact = (ContactItem)outlookContacts[index];
            if (currentContact == null)
            {
                Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓌᓘᓗᓝᓊᓌᓝᒉᓏᓘᓞᓗᓍᒉᓝᓘᒉᓝᓘᓐᓐᓕᓎᒉᓑᓘᓝᒉᓌᓘᓗᓝᓊᓌᓝᒉᓜᓝᓊᓝᓞᓜᒗ"));
                return;
            }

            string categories = currentContact.Categories;
            if (flagcate)
            {
                if (categories == null || categories.Trim() == "")
                {
                    currentContact.Categories = StringDecoder.DecodeText("ᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ");
                }
                else if (categories.IndexOf(StringDecoder.DecodeText("ᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ")) < 0)
                {
                    currentContact.Categories = categories + StringDecoder.DecodeText("ᒕᒉᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ");
                }
            }
            else
            {
                categories = categories.Replace(StringDecoder.DecodeText("ᒕᒉᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ"), "");
                currentContact.Categories = categories.Replace(StringDecoder.DecodeText("ᒱᓘᓝᒉᒬᓘᓗᓝᓊᓌᓝᓜ"), "");
            }
            currentContact.Save();
        }
        catch (System.Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒽᓘᓐᓐᓕᓎᒉᓑᓘᓝᒉᓜᓝᓊᓝᓞᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }
    }

    /// <summary>
    /// Returns the speakable first e-mail address of the contact at a one-based Items position,
    /// with the raw address in strEmailAddresses. There is no exception handler here, so a failed
    /// read, or an item that is not a ContactItem, reaches the caller.
    /// </summary>
    internal string GetContactText(int index, ref string strEmailAddresses)
    {
        safeContact.AuthKey = StringDecoder.DecodeText("ᓃᒝᓃᒟᒢᒳᓀᒛᒵᒠᒰᒭ");

        outlookContacts = OutlookSession.ContactItems;
        currentContact = (ContactItem)outlookContacts[index];
        if (currentContact == null)
            return "";

        // The shared Redemption item must point at this contact before its address slots are read.
        safeContact.Item = currentContact;
        int PrimaryEmailCount = 0;
        int SecondaryEmailCount = 0;
        int OtherEmailCount = 0;
        strEmailAddresses = GetFirstEmailAddress(ref PrimaryEmailCount, ref SecondaryEmailCount, ref OtherEmailCount);
        return ReplaceNameTokens(strEmailAddresses, currentContact);
    }

    #region EventFunctionality
    /// <summary>
    /// Handlers are added and removed under a lock on this instance, so concurrent subscriptions do
    /// not overwrite each other.
    /// </summary>
    internal event ContactsChangedHandler ContactsChanged
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            contactsChanged += value;
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            contactsChanged -= value;
        }
    }

    /// <summary>
    /// Same as subscribing to ContactsChanged directly.
    /// </summary>
    internal void AddContactsChangedHandler(ContactsChangedHandler handler)
    {
        ContactsChanged += handler;
    }

    /// <summary>
    /// Calls every attached handler with this object as sender; with no handler attached, nothing
    /// happens.
    /// </summary>
    internal virtual void OnOutlookContactsChanged()
    {
        if (contactsChanged != null)
        {
            contactsChanged(this);
        }
    }
    #endregion

    /// <description>
    /// This delegate defines the data type of the contacts changed event.
    /// </description>
    internal delegate void ContactsChangedHandler(object sender);
}
