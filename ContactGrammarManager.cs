/*
 * Keeps the contact grammar's shared tables and the form controls filled from them, and maps
 * recognised values back to rules, contacts and dialling modes. LoadGrammarInto is the entry
 * point: it builds the mode choices, creates each chosen contact source on first use, gathers
 * their names into ContactNames, and rebuilds GrammarRules with a fixed set of field rules for the
 * chosen sources. It then fills the list box, combo box and checked list from those tables.
 * BuildGrammar hands both tables to a new ContactGrammarClass to add SpeechLib rules, and
 * BuildGrammarFromSelection reuses that object, so BuildGrammar must run first. GrammarRules,
 * ContactNames, ModeChoices, SelectedKey and GrammarName are static, so every instance reads and
 * rebuilds the same tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows.Forms.VisualStyles;
using System.Web;

using ErrorTrapper;
using BRALERIX;

[ComVisibleAttribute(false)]
internal partial class ContactGrammarManager
{
  // grammar rules for all contact fields are held here
  internal static SortedList GrammarRules = new SortedList(0);
  /// <summary>
  /// The person/group containing all contacts
  /// </summary>
  static internal SortedList ContactNames = null;

  /// <summary>
  /// Keyed by ModeChoice.Key and kept in key order; PopulateModeChoices refills it and
  /// GetChoiceValue reads it. Being static, it is shared by every instance, so a refill from one
  /// manager changes what all of them see.
  /// </summary>
  internal static SortedList ModeChoices = new SortedList(0);

  /// <summary>
  /// PopulateLists overwrites this with the name of one group rule, picked by which sources are in
  /// use; until PopulateLists runs it keeps its starting text.
  /// </summary>
  internal static string GrammarName = StringDecoder.DecodeText("");
  /// <summary>
  /// CollectContactNames resets this and passes it by reference to each source's loader in turn;
  /// SkypeContacts loads after LocalContacts, so any value it writes is the one left behind.
  /// </summary>
  internal static string SelectedKey;
  /// <summary>
  /// Set only by BuildGrammar and null until then; BuildGrammarFromSelection calls through it, so
  /// it needs BuildGrammar to have run on this instance.
  /// </summary>
  internal ContactGrammarClass ContactGrammar = null;
  /// <summary>
  /// Created by LoadGrammarInto when the Outlook flag is set; CollectContactNames and
  /// RemoveFromCheckedList call it whenever their Outlook flag is true, so those flags must only be
  /// set once this exists.
  /// </summary>
  internal ContactSpeechManager LocalContacts = null;
  /// <summary>
  /// Created by LoadGrammarInto when the Skype flag is set; like LocalContacts, callers may only
  /// pass a true Skype flag once it exists.
  /// </summary>
  internal SkypeContactClass SkypeContacts = null;
  /// <summary>
  /// Read through SelectedIndex, which returns 0 for any value outside 1 to GrammarRules.Count - 1,
  /// so the raw -1 from the constructor never reaches callers.
  /// </summary>
  internal int selectedIndex;
  internal int activeIndex;
  /// <summary>
  /// Backing field of Mode; SelectModeForScore and FindContact set it through that property.
  /// </summary>
  internal ContactMode contactMode;
  internal ListMode listMode;

  /// <summary>
  /// Where a contact is dialled: through Skype, as an Outlook contact on the SIP phone, or on the smart phone.
  /// </summary>
  internal enum ContactMode
  {
    Skype,
    Outlook,
    SmartPhone
  }

  /// <summary>
  /// All is the only member, so the constructor's listMode = 0 is ListMode.All.
  /// </summary>
  internal enum ListMode
  {
    All
  }

  /// <summary>
  /// A contact field the grammar offers: its rule id, its number category and whether it names a group.
  /// </summary>
  internal struct GrammarRule
  {
    /// <summary>
    /// Several rows share one RuleId (17, 18 and 16 each appear for more than one field), so RuleId
    /// does not pick out a single row; the row number itself does, through GetRuleIdOf and
    /// GetRuleAt.
    /// </summary>
    internal int RuleId;
    /// <summary>
    /// Values 1 to 8 are the phone kinds that ToOutlookFields maps to reader field numbers; 0 and 9
    /// are mapped to 0 there.
    /// </summary>
    internal int Category;
    internal string Name;
    /// <summary>
    /// Only rules with IsGroup set go into the group combo box in PopulateLists; every rule goes
    /// into the names list box.
    /// </summary>
    internal bool IsGroup;
  }

  /// <summary>
  /// An entry of ModeChoices: Key is its sort key there, Value is the text GetChoiceValue returns,
  /// and Id is its position in the order PopulateModeChoices adds them, from 1 to 9.
  /// </summary>
  internal struct ModeChoice
  {
    internal string Key;
    internal string Value;
    internal int Id;
  }

  /// <summary>
  /// A contact as its source lists it: Kind 1 for a Skype friend and 0 for an Outlook contact, Index its
  /// position in that source, counted from 1.
  /// </summary>
  internal struct ResultStatus
  {
    internal int Kind;
    internal string Name;
    internal int Index;
    internal int State;
    internal string Text;
    internal int Code;
  }
  /// <summary>
  /// Raised by OnContactsChanged with this manager as sender; both source handlers forward to it,
  /// so subscribers do not learn which source changed.
  /// </summary>
  internal delegate void ContactsChangedHandler(object sender);
  internal event ContactsChangedHandler ContactsChanged;

  internal ContactGrammarManager()
  {
    // Mode starts as Skype here whatever DefaultMode or StoredMode would give; callers wanting the
    // saved choice have to set Mode themselves.
    contactMode = ContactMode.Skype;
    ContactGrammar = null;
    LocalContacts = null;
    SkypeContacts = null;
    listMode = 0;
    // -1 marks that no row is selected or active yet; SelectedIndex reports it as 0, ActiveIndex
    // returns it as is.
    selectedIndex = -1;
    activeIndex = -1;
  }

  /// <summary>
  /// Use in place of a constructor
  /// </summary>
  /// <returns></returns>
  internal bool LoadGrammarInto(ref ComboBox comboBoxContactGroup, ref ListBox listBoxContactNames,
    ref CheckedListBox checkedListBoxContactPrefOrder, bool bUseOL, bool bUseSK)
  {
    // At least one source must be chosen; with neither, nothing is built, and no table or control
    // is touched.
    if (false == bUseOL && false == bUseSK)
    {
      return false;
    }

    // Mode choices do not depend on the sources, so they are rebuilt even when a later step fails.
    PopulateModeChoices();

    if (true == bUseOL)
    {
      // The null check makes the source and its change subscription happen once per instance;
      // later calls reuse the source and do not subscribe a second handler.
      if (null == LocalContacts)
      {
        LocalContacts = new ContactSpeechManager();
        // Changes in the local contacts flow through OnSourceChanged into this manager's
        // ContactsChanged event.
        this.LocalContacts.AddContactsChangedHandler(new ContactSpeechManager.ContactsChangedHandler(OnSourceChanged));
      }
    }

    // This statement creates the Skype Contacts object
    if (true == bUseSK)
    {
      if (null == SkypeContacts)
      {
        SkypeContacts = new SkypeContactClass();
        // Changes in the Skype contacts flow through OnChildChanged into the same ContactsChanged
        // event.
        this.SkypeContacts.AddContactsChangedHandler(new SkypeContactClass.ContactsChangedHandler(this.OnChildChanged));
      }
    }

    // The order matters: ContactNames must be filled before FillCheckedList reads it, and
    // GrammarRules is rebuilt between them. The first step to fail ends the chain with false,
    // leaving the earlier steps' results in the tables and controls.
    if (true == CollectContactNames(bUseOL, bUseSK))
    {
      if (true == PopulateLists(ref comboBoxContactGroup,
        ref listBoxContactNames, bUseOL, bUseSK))
      {
        if (true == FillCheckedList(ref checkedListBoxContactPrefOrder, ContactNames))
        {
          return true;
        }
      }
    }

    return false;
  }

  /// <summary>
  /// Reads the contact names of the used sources
  /// </summary>
  /// <returns></returns>
  internal bool CollectContactNames(bool bUseOL, bool bUseSK)
  {
    //assume outlook or skype
    if ((false == bUseOL) && (false == bUseSK))
    {
      // With no source chosen this reports success without creating or clearing ContactNames, so
      // the table keeps whatever it held before.
      return true;
    }

    // The static list is created once and afterwards cleared in place, so every instance keeps
    // pointing at the same object.
    if (null == ContactNames)
    {
      ContactNames = new SortedList(0);
    }
    else
      ContactNames.Clear();

    // SelectedKey is reset before the loaders run, so a key left from an earlier load does not
    // survive a reload.
    ContactGrammarManager.SelectedKey = StringDecoder.DecodeText("");

    if (true == bUseOL)
    {
      // Both loaders add into the one sorted list, so Outlook and Skype names end up merged in a
      // single key order.
      this.LocalContacts.LoadContactList(ref ContactNames, ref SelectedKey);
    }

    if (true == bUseSK)
    {
      this.SkypeContacts.LoadContacts(ref ContactNames, ref SelectedKey);
    }

    // An empty result is a failure, which stops LoadGrammarInto before any control is filled.
    if (ContactNames.Count < 1)
      return false;

    return true;
  }

  internal void PopulateModeChoices()
  {
    // Clearing first is needed because SortedList.Add throws ArgumentException on a key already
    // present, which a second call would otherwise hit on the first entry.
    ModeChoices.Clear();
    // One struct is reused for every entry; Add stores a boxed copy, so changing the fields for
    // the next entry does not alter the ones already stored.
    ModeChoice value = new ModeChoice();

    value.Key = StringDecoder.DecodeText("ᒪᓜᓜᓝᒉᒹᓑᓘᓗᓎ");
    value.Value = StringDecoder.DecodeText("ᒪᓜᓜᓒᓜᓝᓊᓗᓝᒉᒷᓞᓖᓋᓎᓛ");
    value.Id = 1;
    ModeChoices.Add(value.Key, value);

    value.Key = StringDecoder.DecodeText("ᒬᓊᓛᒉᒹᓑᓘᓗᓎ");
    value.Value = StringDecoder.DecodeText("ᒬᓊᓛᒉᒷᓞᓖᓋᓎᓛ");
    value.Id = 2;
    ModeChoices.Add(value.Key, value);

    value.Key = StringDecoder.DecodeText("ᒬᓎᓕᓕᒉᒹᓑᓘᓗᓎ");
    value.Value = StringDecoder.DecodeText("ᒬᓎᓕᓕᒉᒹᓑᓘᓗᓎ");
    value.Id = 3;
    ModeChoices.Add(value.Key, value);

    value.Key = StringDecoder.DecodeText("ᒶᓊᓒᓗᒉᒹᓑᓘᓗᓎ");
    value.Value = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒷᓞᓖᓋᓎᓛ");
    value.Id = 4;
    ModeChoices.Add(value.Key, value);

    value.Key = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒹᓑᓘᓗᓎ");
    value.Value = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒷᓞᓖᓋᓎᓛ");
    value.Id = 5;
    ModeChoices.Add(value.Key, value);

    value.Key = StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒹᓑᓘᓗᓎ");
    value.Value = StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒷᓞᓖᓋᓎᓛ");
    value.Id = 6;
    ModeChoices.Add(value.Key, value);

    value.Key = StringDecoder.DecodeText("ᒹᓊᓐᓎᓛᒉᒹᓑᓘᓗᓎ");
    value.Value = StringDecoder.DecodeText("ᒹᓊᓐᓎᓛᒉᒷᓞᓖᓋᓎᓛ");
    value.Id = 7;
    ModeChoices.Add(value.Key, value);

    value.Key = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒹᓑᓘᓗᓎ");
    value.Value = StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒷᓞᓖᓋᓎᓛ");
    value.Id = 8;
    ModeChoices.Add(value.Key, value);

    // The ninth choice is offered only when FormMainBRALERIX.DisplayOnly is set.
    if (true == FormMainBRALERIX.DisplayOnly)
    {
      // FormMainBRALERIX.DisplayOnly is read only at the moment of the call, so changing it later
      // needs another call to add or drop this entry.
      value.Key = StringDecoder.DecodeText("ᒱᓊᓗᓍᓕᓎ");
      value.Value = StringDecoder.DecodeText("ᒱᓊᓗᓍᓕᓎᒉᒷᓞᓖᓋᓎᓛ");
      value.Id = 9;
      ModeChoices.Add(value.Key, value);
    }
  }

  /// <summary>
  /// Populates the contacts listbox
  /// </summary>
  internal bool PopulateLists(ref ComboBox comboBoxContactGroup,
    ref ListBox listBoxContactNames, bool bUseOL, bool bUseSK)
  {
    // Null controls fail before anything is cleared, so the lists and GrammarRules keep their old
    // contents.
    if ((null == listBoxContactNames) || (null == comboBoxContactGroup))
      return false;

    listBoxContactNames.Items.Clear();
    comboBoxContactGroup.Items.Clear();

    // GrammarRules is static, so this rebuild replaces the rules every instance sees, and row
    // numbers held elsewhere from the old table can point at different rules afterwards.
    GrammarRules.Clear();
    // Fields carry over from one entry to the next unless reassigned; for example the entry at 272
    // keeps RuleId 13 and Category 1 from the entry before it, and only IsGroup changes.
    GrammarRule gGContact = new GrammarRule();

    // Three blocks pick the rule set: this one runs whenever Outlook is used, the next only for
    // Skype alone, and the last only for both. Names within a run must be distinct, since Add
    // throws on a duplicate; the first two blocks never run together, so they may repeat names.
    if (true == bUseOL)
    {
      gGContact.RuleId = 11;
      gGContact.Category = 0;
      gGContact.Name = StringDecoder.DecodeText("ᒪᓗᓗᓒᓟᓎᓛᓜᓊᓛᓢ");
      gGContact.IsGroup = true;
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.RuleId = 12;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒪᓜᓜᓒᓜᓝᓊᓗᓝᒉᒷᓊᓖᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 13;
      gGContact.Category = 1;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒪᓜᓜᓒᓜᓝᓊᓗᓝᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒪᓜᓜᓒᓜᓝᓊᓗᓝᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.Name = StringDecoder.DecodeText("ᒪᓜᓜᓒᓜᓝᓊᓗᓝᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 7;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒫᓒᓛᓝᓑᓍᓊᓢ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 17;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒪᓍᓍᓛᓎᓜᓜ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 18;
      gGContact.Category = 0;
      gGContact.Name = StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 19;
      gGContact.Category = 8;
      gGContact.Name = StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒷᓞᓖᓋᓎᓛ");
      gGContact.IsGroup = false;
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.Name = StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.Name = StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.Name = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.Name = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      gGContact.IsGroup = true;
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 20;
      gGContact.Category = 2;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓊᓛᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓊᓛᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓊᓛᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 21;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓊᓝᓎᓐᓘᓛᓒᓎᓜ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 0;
      gGContact.Category = 3;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓎᓕᓕᒉᒹᓑᓘᓗᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓎᓕᓕᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      // With Outlook in use, GrammarName becomes the name of this group rule.
      GrammarName = gGContact.Name;
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒬᓎᓕᓕᓞᓕᓊᓛᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      gGContact.IsGroup = false;
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒶᓘᓋᓒᓕᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒶᓘᓋᓒᓕᓎᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒶᓘᓋᓒᓕᓎᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 16;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᒷᓊᓖᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.RuleId = 31;
      gGContact.Category = 4;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 22;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒮᒖᒶᓊᓒᓕᒉᒪᓍᓍᓛᓎᓜᓜ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 9;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒯᓞᓕᓕᒉᒷᓊᓖᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 23;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒪᓍᓍᓛᓎᓜᓜ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 24;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 2;
      gGContact.Category = 5;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 14;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒳᓘᓋᒉᒽᓒᓝᓕᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 25;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒷᓘᓝᓎᓜ");
      GrammarRules.Add(gGContact.Name, gGContact);

      // RuleId 17 is reused here for a different field than at 284; the same happens with 18 and
      // 16 below.
      gGContact.RuleId = 17;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒪᓍᓍᓛᓎᓜᓜ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 18;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 16;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᒷᓊᓖᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 26;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒪᓍᓍᓛᓎᓜᓜ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 27;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 28;
      gGContact.Category = 6;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒸᓝᓑᓎᓛᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 29;
      gGContact.Category = 7;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒹᓊᓐᓎᓛᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒹᓊᓐᓎᓛᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.Name = StringDecoder.DecodeText("ᒹᓊᓐᓎᓛᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 15;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒹᓛᓘᓏᓎᓜᓜᓒᓘᓗ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 30;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒼᓙᓘᓞᓜᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 17;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒪᓍᓍᓛᓎᓜᓜ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 18;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒯᓊᓡᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 16;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒷᓊᓖᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 32;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒵᓊᓜᓝᒉᒷᓊᓖᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);
    }
    //skype only contacts
    if (true == bUseSK && false == bUseOL)
    {
      gGContact.RuleId = 0;
      gGContact.Category = 3;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓎᓕᓕᒉᓙᓑᓘᓗᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓎᓕᓕᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      // With Skype alone, GrammarName becomes this rule's name instead.
      GrammarName = gGContact.Name;
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓎᓕᓕᓞᓕᓊᓛᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      // Every entry from here to 576 carries RuleId 1 and Category 8; only Name and IsGroup change
      // between them.
      gGContact.RuleId = 1;
      gGContact.Category = 8;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᓙᓑᓘᓗᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒸᓏᓏᓒᓌᓎᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒫᓞᓜᓒᓗᓎᓜᓜᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒬᓘᓖᓙᓊᓗᓢᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒹᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᓀᓘᓛᓔᒉᒽᓎᓕᓎᓙᓑᓘᓗᓎᒉᒷᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 2;
      gGContact.Category = 5;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᓙᓑᓘᓗᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒱᓘᓖᓎᒉᓝᓎᓕᓎᓙᓑᓘᓗᓎᒉᓗᓞᓖᓋᓎᓛ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 3;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓒᓝᓢ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 4;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒼᓝᓊᓝᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);
      gGContact.Name = StringDecoder.DecodeText("ᒹᓛᓘᓟᓒᓗᓌᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 5;
      gGContact.Category = 0;
      gGContact.IsGroup = false;
      gGContact.Name = StringDecoder.DecodeText("ᒬᓘᓞᓗᓝᓛᓢ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 6;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒪᓍᓍᓛᓎᓜᓜ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 7;
      gGContact.Category = 0;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒫᓒᓛᓝᓑᓍᓊᓢ");
      GrammarRules.Add(gGContact.Name, gGContact);

      gGContact.RuleId = 10;
      gGContact.Category = 9;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒱᓊᓗᓍᓕᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);
    }

    // With both sources, this single rule is added on top of the full Outlook set.
    if ((true == bUseSK) && true == bUseOL)
    {
      gGContact.RuleId = 10;
      gGContact.Category = 9;
      gGContact.IsGroup = true;
      gGContact.Name = StringDecoder.DecodeText("ᒱᓊᓗᓍᓕᓎ");
      GrammarRules.Add(gGContact.Name, gGContact);
    }

    // TrimToSize only drops spare capacity; the order and row numbers of the rules stay the same.
    GrammarRules.TrimToSize();

    // Rules are added in GrammarRules row order, so list box row n is GrammarRules row n, which is
    // the row GetRuleAt and SelectedIndex work with.
    for (int ct = 0; ct < GrammarRules.Count; ct++)
    {
      gGContact = (GrammarRule)GrammarRules.GetByIndex(ct);

      listBoxContactNames.Items.Add(gGContact.Name);
    }
    listBoxContactNames.Update();

    // Only group rules go into the combo, so combo positions do not match GrammarRules rows.
    for (int ct = 0; ct < GrammarRules.Count; ct++)
    {
      gGContact = (GrammarRule)GrammarRules.GetByIndex(ct);

      if (true == gGContact.IsGroup)
      {
        comboBoxContactGroup.Items.Add(gGContact.Name);
      }
    }

    comboBoxContactGroup.Update();

    comboBoxContactGroup.Sorted = true;

    return true;
  }

  internal bool BuildGrammar(ref SpeechLib.ISpeechRecoGrammar sISpeechRecoGrammar,
    ref SpeechLib.ISpeechRecoGrammar sISpeechRecoGrammar2, ref SpeechLib.ISpeechRecoGrammar sISpeechRecoGrammar3, int RuleID)
  {
    // Each build makes a new ContactGrammarClass, and BuildGrammarFromSelection later adds rules
    // through this newest one.
    ContactGrammar = new ContactGrammarClass();

    // Rule ids are offsets from the caller's base; with RuleID 1000 the first grammar gets 1002,
    // 1003 and 1004 and the second 1012, 1013 and 1015. Steps run in this order and the first
    // false ends the build.
    if (false == ContactGrammar.AddSortedItemRule(ref sISpeechRecoGrammar, ref GrammarRules, RuleID + 2))
    {
      return false;
    }

    if (false == ContactGrammar.AddActionRule(ref sISpeechRecoGrammar, RuleID + 3))
    {
      return false;
    }
    if (false == ContactGrammar.AddEnumRule(ref sISpeechRecoGrammar, RuleID + 4))
    {
      return false;
    }

    if (false == ContactGrammar.AddItemListRule(ref sISpeechRecoGrammar2, GrammarRules, RuleID + 12))
    {
      return false;
    }

    if (false == ContactGrammar.AddSelectionRule(ref sISpeechRecoGrammar2, RuleID + 13))
    {
      return false;
    }

    if (false == ContactGrammar.AddClosingRule(ref sISpeechRecoGrammar2, RuleID + 15))
    {
      return false;
    }

    // Contact rules use all three grammars, the current ContactNames and the base RuleID; they
    // must be in place before BuildContactGrammar runs as the last step.
    if (false == ContactGrammar.AddContactRules(ref sISpeechRecoGrammar, ref sISpeechRecoGrammar2, ref sISpeechRecoGrammar3, ContactNames, RuleID))
    {
      return false;
    }

    if (false == ContactGrammar.BuildContactGrammar(ref sISpeechRecoGrammar, ref sISpeechRecoGrammar2, ref sISpeechRecoGrammar3, RuleID))
    {
      return false;
    }

    return true;
  }

  /// <summary>
  /// Fills the listbox Task pane for preference order with Prefecence options
  /// </summary>
  /// <returns></returns>
  internal bool FillCheckedList(ref CheckedListBox checkedListBoxContactPrefOrder, SortedList sortListContactPref)
  {
    // A null control is logged and reported as false before the source list is read.
    if (null == checkedListBoxContactPrefOrder)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓜᓘᓛᓝᓎᓍᒉᓗᓊᓖᓎᒉᓌᓑᓎᓌᓔᓎᓍᒉᓕᓒᓜᓝᒉᓒᓗᒉᓌᓘᓗᓝᓊᓌᓝᓜ"));

      return false;
    }

    // An empty name list is logged and fails, leaving the checked list's old items in place.
    if (sortListContactPref.Count < 1)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓜᓘᓛᓝᓎᓍᒉᓍᓒᓜᓙᓕᓊᓢᒉᓗᓊᓖᓎᓜᒉᓒᓗᒉᓌᓘᓗᓝᓊᓌᓝᓜ"));

      return false;
    }

    // Items are the ContactNames keys in the list's sorted order; the values are not shown.
    checkedListBoxContactPrefOrder.Items.Clear();
    for (int ct = 0; ct < sortListContactPref.Count; ct++)
    {
      checkedListBoxContactPrefOrder.Items.Add(sortListContactPref.GetKey(ct));
    }
    return true;
  }

  internal void RemoveFromCheckedList(ref CheckedListBox checkedListBoxContactPrefOrder,
    bool bIsOutlookUsed, bool bIsSkypeUsed)
  {
    // RemoveFromCheckedList needs a checked list that exists and has items; otherwise it logs and
    // returns without calling the sources.
    if (null == checkedListBoxContactPrefOrder)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓜᓘᓛᓝᓎᓍᒉᓗᓊᓖᓎᒉᓌᓑᓎᓌᓔᓎᓍᒉᓕᓒᓜᓝᒉᓏᓘᓛᒉᓑᓘᓝᒉᓌᓘᓗᓝᓊᓌᓝᓜ"));

      return;
    }

    if (1 > checkedListBoxContactPrefOrder.Items.Count)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓜᓘᓛᓝᓎᓍᒉᓍᓒᓜᓙᓕᓊᓢᒉᓗᓊᓖᓎᓜᒉᓏᓘᓛᒉᓑᓘᓝᒉᓌᓘᓗᓝᓊᓌᓝᓜ"));

      return;
    }

    // Each source being used gets the same checked list in turn, Outlook first, and works on its
    // items; the flags must only be true for sources already created.
    if (true == bIsOutlookUsed)
    {
      LocalContacts.CheckMatchingContacts(ref checkedListBoxContactPrefOrder);
    }
    if (true == bIsSkypeUsed)
    {
      SkypeContacts.CheckContactItems(ref checkedListBoxContactPrefOrder);
    }
  }

  /// <summary>
  /// Builds specific command in LG to add this contact (if outlook exists) is chosen
  /// </summary>
  /// <param name="sISpeechRecoGrammar"></param>
  /// <param name="sISpeechRecoGrammar2"></param>
  /// <param name="sISpeechRecoGrammar3"></param>
  /// <param name="checkedListBoxContactPrefOrder"></param>
  /// <param name="bUseOutlookExists"></param>
  /// <param name="bUseSkypeIsRunning"></param>
  /// <param name="RuleID"></param>
  /// <returns></returns>
  internal bool BuildGrammarFromSelection(ref SpeechLib.ISpeechRecoGrammar sISpeechRecoGrammar,
    ref SpeechLib.ISpeechRecoGrammar sISpeechRecoGrammar2, ref SpeechLib.ISpeechRecoGrammar sISpeechRecoGrammar3,
    ref CheckedListBox checkedListBoxContactPrefOrder, bool bUseOutlookExists, bool bUseSkypeIsRunning, int RuleID)
  {
    // The && chain stops at the first false: names are recollected, the checked list refilled,
    // then contact rules added through the ContactGrammar that BuildGrammar made. GrammarRules is
    // not rebuilt here.
    if ((true == this.CollectContactNames(bUseOutlookExists, bUseSkypeIsRunning)) &&
      (true == this.FillCheckedList(ref checkedListBoxContactPrefOrder, ContactNames)) &&
      (true == ContactGrammar.AddContactRules(ref sISpeechRecoGrammar, ref sISpeechRecoGrammar2,
      ref sISpeechRecoGrammar3, ContactNames, RuleID)))
    {
      return true;
    }

    return false;
  }

  internal ContactMode SelectModeForScore(int itemDataOfCell)
  {
    // Thresholds are checked from the top down; for example 250000 is below 401000 but at least
    // 201000, so it gives Outlook, while 999 falls through every test.
    if (itemDataOfCell >= 400000 + 1000)
    {
      this.Mode = ContactMode.Skype;
      return ContactMode.Skype;
    }
    else if (itemDataOfCell >= 200000 + 1000)
    {
      this.Mode = ContactMode.Outlook;
      return ContactMode.Outlook;
    }
    else if (itemDataOfCell >= 1000)
    {
      this.Mode = ContactMode.SmartPhone;
      return ContactMode.SmartPhone;
    }
    //Note that if index is not set, it will reset to Skype by default.
    this.Mode = ContactMode.Skype;
    return ContactMode.Skype;
  }

  /// <summary>
  /// Replaces characters outside the printable range and commas with a space;
  /// with bIsRAWUsedinCallID, carriage returns and commas get a separator text instead.
  /// </summary>
  /// <param name="stringIndirectCallID"></param>
  /// <param name="bIsRAWUsedinCallID"></param>
  /// <returns></returns>
  internal string EscapeText(string stringIndirectCallID,
    bool bIsRAWUsedinCallID)
  {
    // Input equal to the DecodeText("") text is returned as is, without running the loop.
    if (StringDecoder.DecodeText("") == stringIndirectCallID)
    {
      return stringIndirectCallID;
    }

    string sOutString = StringDecoder.DecodeText("");

    for (int ct = 0; ct < stringIndirectCallID.Length; ct++)
    {
      // Anything below ' ' catches control characters such as \r, \n and \t; anything above 'z'
      // catches {, |, }, ~ and every non-ASCII character, accented letters included. Commas are
      // caught explicitly.
      if (stringIndirectCallID[ct] < ' ' || stringIndirectCallID[ct] > 'z' ||
        stringIndirectCallID[ct] == ',')
      {
        if (true == bIsRAWUsedinCallID)
        {
          // Only \r and the comma get the separator text; other caught characters, \n included,
          // still get the single replacement, so "\r\n" becomes the separator followed by one
          // replacement.
          if ((stringIndirectCallID[ct] == '\r' || stringIndirectCallID[ct] == ','))
          {
            sOutString += StringDecoder.DecodeText("ᔔᔐᔤ");
            continue;
          }
        }
        sOutString += StringDecoder.DecodeText("ᒉ");
      }
      else
      {
        sOutString += stringIndirectCallID[ct];
      }
    }

    return sOutString;
  }

  /// <summary>
  /// Reads back a mode stored by its name; anything else gives the default mode.
  /// </summary>
  internal ContactMode ParseContactMode(string modeName)
  {
    // IsDefined with a string matches names exactly, case included, so "skype" or a number such as
    // "1" is not accepted and falls back to DefaultMode.
    if (Enum.IsDefined(typeof(ContactMode), modeName))
    {
      return (ContactMode)Enum.Parse(typeof(ContactMode), modeName);
    }
    return DefaultMode;
  }

  /// <summary>
  /// Returns the row of the rule with the given name (-1 when there is none) and sets the mode to iType.
  /// </summary>
  internal int FindRule(string strMapStr, int iType, ref ContactMode mode)
  {
    // The mode is set even when the rule is not found, and the cast does not check its range, so
    // iType 3 gives a ContactMode value outside the three members.
    mode = (ContactMode)iType;
    // IndexOfKey returns the rule's row, or -1 when no rule has that name.
    return GrammarRules.IndexOfKey(strMapStr);
  }

  /// <summary>
  /// The contact a recognised phrase names: among its values, the one of 200 and up is the contact's
  /// place in ContactNames. Mode becomes the way to reach it: Skype for a Skype friend, Outlook for an
  /// Outlook contact.
  /// </summary>
  internal bool FindContact(string[] values, ref ResultStatus contact)
  {
    // The first value in range wins; for example {"105", "203"} skips 105, as it is below 200, and
    // takes ContactNames row 3. ContactNames must exist once a value of 200 or more parses.
    foreach (string value in values)
    {
      int number;
      if (int.TryParse(value, out number) && number >= 200 && number - 200 < ContactNames.Count)
      {
        contact = (ResultStatus)ContactNames.GetByIndex(number - 200);
        // Any Kind other than 1 is treated as an Outlook contact.
        Mode = contact.Kind == 1 ? ContactMode.Skype : ContactMode.Outlook;
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Turns the field values of a recognised phrase into the Outlook contact reader's field numbers: the
  /// contact grammars give a field 100 plus its row in GrammarRules, the reader 100 plus its own number,
  /// which for the phone kinds (Category 1 to 8) are those of the assistant's, car, mobile, company,
  /// home, other, pager and business numbers. A field that is no number gives 0.
  /// </summary>
  internal static void ToOutlookFields(string[] values)
  {
    // Indexed by Category - 1, so Category 1 picks 3 and Category 3 picks 15.
    int[] phoneFields = { 3, 12, 15, 21, 28, 44, 47, 55 };
    for (int i = 0; i < values.Length; i++)
    {
      int number;
      // Example: "105" whose GrammarRules row 5 has Category 3 becomes "115". Values that do not
      // parse, or fall outside 100 to 100 + GrammarRules.Count - 1, are left as they are, and the
      // array is changed in place.
      if (int.TryParse(values[i], out number) && number >= 100 && number - 100 < GrammarRules.Count)
      {
        int category = ((GrammarRule)GrammarRules.GetByIndex(number - 100)).Category;
        // Categories outside 1 to 8, namely 0 and 9 in the tables built here, give "0".
        values[i] = (category >= 1 && category <= 8 ? 100 + phoneFields[category - 1] : 0).ToString();
      }
    }
  }

  /// <summary>
  /// Returns the name and rule id of the rule at the given row
  /// </summary>
  /// <param name="itemDataOfCell"></param>
  /// <param name="gContactGroup"></param>
  /// <param name="ct"></param>
  /// <returns></returns>
  internal bool GetRuleAt(int itemDataOfCell, out string gContactGroup, out int ct)
  {
    // Both outputs are set before the range check, so callers get defined values even when false
    // is returned.
    gContactGroup = StringDecoder.DecodeText("");
    ct = -1;

    if (itemDataOfCell < 0 || itemDataOfCell >= GrammarRules.Count)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒫᓊᓍᒉᓌᓘᓗᓝᓊᓌᓝᒉᓏᓒᓎᓕᓍᒉᓒᓗᓍᓎᓡᒉ"));
      return false;
    }

    gContactGroup = ((GrammarRule)GrammarRules.GetByIndex(itemDataOfCell)).Name;
    // Since RuleId repeats across rows, callers should use the row and not this id to find the
    // rule again.
    ct = ((GrammarRule)GrammarRules.GetByIndex(itemDataOfCell)).RuleId;
    return true;
  }

  /// <summary>
  /// returns MapItemData given a string
  /// </summary>
  /// <param name="strMapStr"></param>
  /// <returns></returns>
  internal static int GetRuleIdOf(string strMapStr)
  {
    // Short names fail before the lookup; the -1 result lies outside the 100 and up range these
    // codes use.
    if (strMapStr.Length < 1)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓏᓒᓎᓕᓍᒉᓗᓊᓖᓎᒉᓐᓒᓟᓎᓗ"));

      return -1;
    }
    // The result is 100 plus the row, so row 7 gives 107, which ToOutlookFields turns back into
    // row 7 and ContainsRuleCode recognises.
    int index = GrammarRules.IndexOfKey(strMapStr);
    if (index < 0 || index > GrammarRules.Count)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᓏᓒᓎᓕᓍᒉᓗᓊᓖᓎᒉᓠᓊᓜᒉᓗᓘᓝᒉᓏᓘᓞᓗᓍᒉᓘᓛᒉᓘᓞᓝᒉᓘᓏᒉᓛᓊᓗᓐᓎᒣᒉ") + strMapStr + StringDecoder.DecodeText("ᒉᒦᒉ") +
        index.ToString());

      return -1;
    }

    return index + 100;
  }

  /// <summary>
  /// Given a choice key, provide the text value
  /// </summary>
  /// <param name="strMapStr"></param>
  /// <returns></returns>
  internal static string GetChoiceValue(string strMapStr)
  {
    if (strMapStr.Length < 1)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓜᓎᓕᓎᓌᓝᓎᓍᒉᓙᓑᓘᓗᓎᒉᓗᓊᓖᓎᒗ"));

      return StringDecoder.DecodeText("");
    }

    // An empty ModeChoices means PopulateModeChoices has not run yet, which is reported the same
    // way as an unknown key.
    if (ModeChoices.Count < 1)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒷᓘᒉᓙᓑᓘᓗᓎᒉᓝᓢᓙᓎᒉᓕᓒᓜᓝᒉᓎᓗᓝᓛᓒᓎᓜ"));

      return StringDecoder.DecodeText("");
    }

    // Lookup is by Key, and the returned text is the matching ModeChoice's Value.
    int index = ModeChoices.IndexOfKey(strMapStr);
    if (index < 0 || index > ModeChoices.Count)
    {
      Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒹᓑᓘᓗᓎᒉᓗᓊᓖᓎᒉᓠᓊᓜᒉᓗᓘᓝᒉᓏᓘᓞᓗᓍᒉᓘᓛᒉᓘᓞᓝᒉᓘᓏᒉᓛᓊᓗᓐᓎᒣᒉ") + strMapStr + StringDecoder.DecodeText("ᒉᒦᒉ") +
        index.ToString());

      return StringDecoder.DecodeText("");
    }

    return ((ModeChoice)ModeChoices.GetByIndex(index)).Value;
  }

  /// <summary>
  /// Given a rule name, a type and a RAW bool
  /// </summary>
  /// <param name="strMapStr"></param>
  /// <param name="iType"></param>
  /// <param name="bIsRawUsedinCallID"></param>
  /// <returns></returns>
  internal string ConvertPhrase(string strMapStr, int iType, bool bIsRawUsedinCallID)
  {
    if (strMapStr.Length < 1)
    {
      return StringDecoder.DecodeText("");
    }

    ContactMode rt = ContactMode.Skype;

    //get row for navigation
    int ct = FindRule(strMapStr, (int)ContactMode.Skype, ref rt);
    if (ct < 0) // error
    {
      return StringDecoder.DecodeText("");
    }

    return StringDecoder.DecodeText("");
  }

  /// <summary>
  /// Returns true when any entry converts to a number from 100 to 999
  /// </summary>
  /// <param name="saAddress"></param>
  /// <returns></returns>
  internal bool ContainsRuleCode(string[] saAddress)
  {
    int iStrLen = saAddress.Length;

    // An empty array has no codes and returns false at once.
    if (iStrLen < 1)
    {
      return false;
    }

    try
    {
      for (int ct = 0; ct < iStrLen; ct++)
      {
        // Null entries and entries that do not parse as whole numbers are passed over, so one bad
        // entry does not stop the search.
        if (null != saAddress[ct])
        {
          // Entries that are not a number are skipped, so a later entry can still match.
          int val;
          if (false == int.TryParse(saAddress[ct], out val))
          {
            continue;
          }

          // For example {"abc", "42", "250"} returns true on 250, while {"42", "1000"} returns
          // false. The 100 to 999 range covers GetRuleIdOf codes while GrammarRules has fewer than
          // 900 rows, and FindContact's codes from 200 up.
          if (val > 0 && val >= 100 && val < 1000)
          {
            return true;
          }
        }
      }

      return false;
    }
    catch (Exception ex)
    {
      // Any exception inside the loop is logged with its details, and the method reports that no
      // code was found.
      Logger.Log(StringDecoder.DecodeText("ᒮᓡᓝᓛᓊᓌᓝᒯᓒᓎᓕᓍᒬᓘᓗᓝᓊᓌᓝᒹᓛᓎᓙᓘᓜᓒᓝᓒᓘᓗᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") +
        ex.ToString());

      return false;
    }
  }

  /// <summary>
  /// Just reset the status values to default.
  /// </summary>
  internal void ResetStatus()
  {
    ResultStatus status = new ResultStatus();

    status.State = 2;
    status.Text = StringDecoder.DecodeText("");
    status.Code = 0;
  }

  /// <summary>
  /// Raised by the SkypeContacts source and passed on unchanged as ContactsChanged.
  /// </summary>
  internal void OnChildChanged(object SenderParam)
  {
    OnContactsChanged();
  }

  /// <summary>
  /// Raised by the LocalContacts source and passed on the same way as OnChildChanged.
  /// </summary>
  internal void OnSourceChanged(object SenderParam)
  {
    OnContactsChanged();
  }

  // Raises an event
  internal virtual void OnContactsChanged()
  {
    // The event is null while nobody subscribes, so the check prevents a NullReferenceException.
    if (this.ContactsChanged != null)
      this.ContactsChanged(this);
  }

  /// <summary>
  /// Current contact mode
  /// </summary>
  internal ContactMode Mode
  {
    get
    {
      return this.contactMode;
    }
    set
    {
      this.contactMode = value;
    }
  }

  /// <summary>
  /// Returns an initial value for the contact mode
  /// </summary>
  internal ContactMode DefaultMode
  {
    get
    {
      // The order sets priority: FormMainBRALERIX.Active gives SmartPhone even when DisplayOnly is also
      // set.
      if (FormMainBRALERIX.Active == true) // SP has priority
      {
        return ContactMode.SmartPhone;
      }

      if (FormMainBRALERIX.DisplayOnly == true)
      {
        return ContactMode.Outlook;
      }

      // With neither FormMainBRALERIX flag set, Skype is the default.
      return ContactMode.Skype;
    }
  }

  /// <summary>
  /// Gets or sets the current contact preference in the registry.
  /// </summary>
  internal ContactMode StoredMode
  {
    get
    {
      // CreateSubKey opens the current user's key or creates it when absent; a null result makes
      // the getter fall back to DefaultMode.
      RegistryKey key = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᓅᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒬᓘᓗᓝᓊᓌᓝᓜ"));

      if (null == key)
      {
        // in initialize we do not get a key ie. no user has signed in once
        return this.DefaultMode;
      }

      String strKeyValue = StringDecoder.DecodeText("");

      if (key.GetValue(StringDecoder.DecodeText("ᒹᓛᓎᓏᓎᓛᓛᓎᓍᒬᓘᓗᓝᓊᓌᓝᒽᓢᓙᓎ")) != null)
      {
        strKeyValue = key.GetValue(StringDecoder.DecodeText("ᒹᓛᓎᓏᓎᓛᓛᓎᓍᒬᓘᓗᓝᓊᓌᓝᒽᓢᓙᓎ")).ToString();
      }

      // The key is closed before parsing, so the handle is released even when ParseContactMode
      // falls back.
      key.Close();

      // The stored text is the enum name written by the setter; anything that is not one of those
      // names gives DefaultMode.
      return ParseContactMode(strKeyValue);
    }
    set
    {
      RegistryKey key = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᓅᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒬᓘᓗᓝᓊᓌᓝᓜ"));

      if (null == key)
      {
        // When the key cannot be opened the new mode is dropped silently, and the getter keeps
        // returning the old one.
        return;
      }

      // The mode is stored by its name, for example ContactMode.SmartPhone as "SmartPhone", which
      // ParseContactMode reads back.
      key.SetValue(StringDecoder.DecodeText("ᒹᓛᓎᓏᓎᓛᓛᓎᓍᒬᓘᓗᓝᓊᓌᓝᒽᓢᓙᓎ"), value.ToString());//write it to key

      key.Close();
    }
  }

  /// <summary>
  /// Current Index of Outlook Contact User sees
  /// </summary>
  internal ListMode ListKind
  {
    get
    {
      return this.listMode;
    }
    set
    {
      this.listMode = value;
    }
  }

  /// <summary>
  /// Holds currently selected contact row for expression building: 
  ///returns group 0 as default a.k.a first row
  /// </summary>
  internal int SelectedIndex
  {
    get
    {
      // Only rows 1 to Count - 1 are returned as set; -1, 0 and anything past the end all give 0.
      // For example, with 40 rules, 40 gives 0.
      if (this.selectedIndex < ContactGrammarManager.GrammarRules.Count && this.selectedIndex > 0)
      {
        return this.selectedIndex;
      }

      return 0;
    }
    set
    {
      // The raw value is stored without checks; the getter does the clamping.
      selectedIndex = value;
    }
  }

  /// <summary>
  /// sets or gets the active index
  /// </summary>
  internal int ActiveIndex
  {
    get
    {
      return activeIndex;
    }
    set
    {
      activeIndex = value;
    }
  }
}
