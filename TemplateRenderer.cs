/*
 * Fills a text template from a license record and its options, and orders lists of product entries
 * by a date parsed from one of their text fields. Render first replaces the record's own tokens in
 * the outer template. It then builds a block by running each option through an item template and a
 * trailer template, and finally inserts that block at one token. ItemLimit is state shared across
 * calls: Render may rewrite it, so later calls see the clamped value. The list type wraps
 * CollectionBase, and the comparer is meant to be passed to its SortEntries.
 */
using System;

internal class TemplateRenderer {
    [System.Runtime.CompilerServices.SpecialName]
    internal int GetItemLimit() {
        return ItemLimit;
    }
    
    /// <summary>
    /// Sets how many options Render emits; zero means every option of the next record rendered.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    internal void SetItemLimit(int value) {
        ItemLimit = value;
    }
    
    /// <summary>
    /// Each string.Replace returns a new string, and a null field value removes its token. The
    /// option block is inserted last, so tokens inside option text stay as they are.
    /// </summary>
    internal string Render(LicenseRecord record, string template, string itemTemplate, string itemTrailerTemplate) {
        string result = template;
        result = result.Replace(StringDecoder.DecodeText("ᒎᒽᓒᓝᓕᓎᒎ"), record.Title);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒎ"), record.Description);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒵᓒᓗᓔᒎ"), record.Company);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒵᓊᓗᓐᓞᓊᓐᓎᒎ"), record.Email);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒬᓘᓙᓢᓛᓒᓐᓑᓝᒎ"), record.Address);
        result = result.Replace(StringDecoder.DecodeText("ᒎᓀᓎᓋᓖᓊᓜᓝᓎᓛᒎ"), record.City);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒹᓞᓋᒭᓊᓝᓎᒎ"), record.State);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒵᓊᓜᓝᒫᓞᓒᓕᓍᒭᓊᓝᓎᒎ"), record.Country);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒬᓊᓝᓎᓐᓘᓛᓢᒎ"), record.Zip);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒰᓎᓗᓎᓛᓊᓝᓘᓛᒎ"), record.Phone);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒽᓝᓕᒎ"), record.Fax);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒻᓊᓝᓒᓗᓐᒎ"), record.Website);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒼᓔᓒᓙᓑᓘᓞᓛᓜᒎ"), record.Notes);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒼᓔᓒᓙᓍᓊᓢᓜᒎ"), record.Edition);
        result = result.Replace(StringDecoder.DecodeText("ᒎᒶᓊᓗᓊᓐᓒᓗᓐᒮᓍᓒᓝᓘᓛᒎ"), record.Serial);
        string items = StringDecoder.DecodeText("");
        string item = StringDecoder.DecodeText("");
        // The clamp is stored back into the field. Example: a limit of 0 with 5 options becomes 5;
        // a later record with 3 options lowers it to 3, and a record with 8 options after that
        // still gets only 3.
        if ((ItemLimit == 0) || (ItemLimit > record.LicenseOptions.Count)) {
            ItemLimit = record.LicenseOptions.Count;
        }
        for (int index = 0; (index < ItemLimit); index++) {
            item = itemTemplate;
            item = item.Replace(StringDecoder.DecodeText("ᒎᒽᓒᓝᓕᓎᒎ"), record.LicenseOptions.GetItem(index).Key);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒎ"), record.LicenseOptions.GetItem(index).Name);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒵᓒᓗᓔᒎ"), record.LicenseOptions.GetItem(index).Company);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒪᓞᓝᓑᓘᓛᒎ"), record.LicenseOptions.GetItem(index).Email);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒬᓘᓖᓖᓎᓗᓝᓜᒎ"), record.LicenseOptions.GetItem(index).Address);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒹᓞᓋᓍᓊᓝᓎᒎ"), record.LicenseOptions.GetItem(index).Phone);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒰᓞᓒᓍᒎ"), record.LicenseOptions.GetItem(index).Comment);
            // For each option the item text is appended and then the trailer text, so the block
            // reads item, trailer, item, trailer.
            items = (items + item);
            item = itemTrailerTemplate;
            item = item.Replace(StringDecoder.DecodeText("ᒎᒽᓒᓝᓕᓎᒎ"), record.LicenseOptions.GetItem(index).Key);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒭᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗᒎ"), record.LicenseOptions.GetItem(index).Name);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒵᓒᓗᓔᒎ"), record.LicenseOptions.GetItem(index).Company);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒪᓞᓝᓑᓘᓛᒎ"), record.LicenseOptions.GetItem(index).Email);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒬᓘᓖᓖᓎᓗᓝᓜᒎ"), record.LicenseOptions.GetItem(index).Address);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒹᓞᓋᓍᓊᓝᓎᒎ"), record.LicenseOptions.GetItem(index).Phone);
            item = item.Replace(StringDecoder.DecodeText("ᒎᒰᓞᓒᓍᒎ"), record.LicenseOptions.GetItem(index).Comment);
            items = (items + item);
        }
        result = result.Replace(StringDecoder.DecodeText("ᒎᒲᓝᓎᓖᓜᒎ"), items);
        return result;
    }
    
    /// <summary>
    /// Zero means no limit; Render overwrites this with the clamped count.
    /// </summary>
    internal int ItemLimit = 0;
}

[System.SerializableAttribute()]
[System.Reflection.DefaultMemberAttribute("Item")]
internal class PageEntryList : System.Collections.CollectionBase {
    [System.Runtime.CompilerServices.SpecialName]
    internal ProductInfo2 GetItem(int index) {
        return GetEntry(index);
    }
    
    internal void AddEntry(ProductInfo2 entry) {
        base.List.Add(entry);
    }
    
    /// <summary>
    /// Returns false for an index outside 0..Count-1 instead of throwing; otherwise the later
    /// entries shift down by one.
    /// </summary>
    internal bool RemoveEntry(int index) {
        if (((index > (base.Count - 1)) 
                    || (index < 0))) {
            return false;
        }
        base.List.RemoveAt(index);
        return true;
    }
    
    /// <summary>
    /// Throws for an out-of-range index, or if the stored object is not a ProductInfo2.
    /// </summary>
    internal ProductInfo2 GetEntry(int index) {
        return ((ProductInfo2)(base.List[index]));
    }
    
    internal void SortEntries(System.Collections.IComparer comparer) {
        // Sorts InnerList directly, so CollectionBase's change hooks are not called, and
        // ArrayList.Sort does not keep the order of equal entries.
        base.InnerList.Sort(comparer);
    }
}

internal class PageEntryComparer : System.Collections.IComparer {
    /// <summary>
    /// Parses y's text before x's, so when y's date is later the result is positive and entries
    /// sort newest first.
    /// </summary>
    public int Compare(object x, object y) {
        string firstText = StringDecoder.DecodeText("");
        string secondText = StringDecoder.DecodeText("");
        // Both dates start as the current time, so when either text is null neither is parsed and
        // the pair is compared by two clock reads taken a moment apart rather than by their data.
        System.DateTime firstDate = System.DateTime.Now;
        System.DateTime secondDate = System.DateTime.Now;
        try {
            firstText = ((ProductInfo2)(y)).Phone;
            secondText = ((ProductInfo2)(x)).Phone;
            if (((firstText != null) 
                        && (secondText != null))) {
                firstDate = this.Resolver.ParseRfcDate(firstText);
                secondDate = this.Resolver.ParseRfcDate(secondText);
            }
        }
        catch (System.Exception ex) {
            string[] parts = new string[6];
            parts[0] = StringDecoder.DecodeText("ᒻᒼᒼᒉᒽᓒᓖᓎᒬᓘᓖᓙᓊᓛᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒑᒉ");
            parts[1] = firstText;
            parts[2] = StringDecoder.DecodeText("ᒕᒉ");
            parts[3] = secondText;
            parts[4] = StringDecoder.DecodeText("ᒉᒒᒣᒉ");
            parts[5] = ex.Message;
            Logger.Log(string.Concat(parts));
        }
        return firstDate.CompareTo(secondDate);
    }
    /// <summary>
    /// Each comparer owns its own converter, used only for parsing the dates.
    /// </summary>
    internal TimeZoneConverter Resolver = new TimeZoneConverter();
}
