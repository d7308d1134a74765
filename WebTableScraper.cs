/*
 * Loads a web page into a hidden Excel sheet through a query table and returns text taken from
 * single columns of the loaded cells. ExtractTables first calls RunWebQuery, which anchors the
 * query at one cell, waits up to 20 passes for the sheet to settle, and copies the used block into
 * CellValues. Then either the cell ranges found in text1 or the regions that FindTableRegions
 * scores in CellValues go to ReadColumnText, which joins one column's cell texts and drops values
 * similar to the last one kept. The application, workbook and sheet stay in fields from
 * construction until CloseWorkbook hands them to WorkbookCleaner. TableRegion carries a column, a
 * row span and a score, 0-based until Shift makes it 1-based for reading.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using ErrorTrapper;


class WebTableScraper
{
    /// <summary>
    /// Hidden Excel application created by the constructor; CloseWorkbook passes it by ref, so
    /// WorkbookCleaner can quit it and set this field to null.
    /// </summary>
    internal ApplicationClass ExcelApp;

    /// <summary>
    /// Workbooks, Workbook and Sheet are set by CreateWorkbook and released and nulled by
    /// CloseWorkbook; every query and read in this class goes through Sheet.
    /// </summary>
    internal Workbooks Workbooks;

    internal Workbook Workbook;

    internal Worksheet Sheet;

    /// <summary>
    /// First query table on Sheet, taken after RunWebQuery adds one; the wait loop polls its
    /// Refreshing flag.
    /// </summary>
    internal QueryTable Query;

    internal WorkbookCleaner Cleaner;

    /// <summary>
    /// Loaded block as Excel's Range.Value returns it: a 1-based array indexed [row, column], with
    /// null for empty cells. Only RunWebQuery sets it; ReadColumnText and FindTableRegions read it.
    /// </summary>
    internal object[,] CellValues;

    /// <summary>
    /// Compares each cell text with the last text kept in ReadColumnText, so runs of near-identical
    /// values appear once.
    /// </summary>
    internal TextSimilarity Matcher = new TextSimilarity();

    /// <summary>
    /// Starts the Excel instance hidden and opens a blank workbook at once, so RunWebQuery can be
    /// called next; shutting it down is left to CloseWorkbook.
    /// </summary>
    internal WebTableScraper()
    {
        ExcelApp = new ApplicationClass();
        Cleaner = new WorkbookCleaner();
        ExcelApp.Visible = false;
        this.CreateWorkbook();
    }

    /// <summary>
    /// Adds one workbook and takes its first sheet. A failure is only logged, leaving Workbook or
    /// Sheet null for later calls.
    /// </summary>
    internal void CreateWorkbook()
    {
        try
        {
            Workbooks = ExcelApp.Workbooks;
            Workbook = ExcelApp.Workbooks.Add(Missing.Value);
            Sheet = (Worksheet)Workbook.Sheets[1];
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᒸᓙᓎᓗᒺᓞᓎᓛᓢᒼᓑᓎᓎᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
        }
    }

    internal void CloseWorkbook()
    {
        // true makes WorkbookCleaner quit the application as well; the fields passed by ref come
        // back null, so this object is not reusable afterward.
        Cleaner.ShutdownExcel(true, ref Sheet, ref Workbook, ref Workbooks, ref ExcelApp);
    }

    /// <summary>
    /// text is passed to the web query. text1 is searched for range pairs. If text1 has matches,
    /// those explicit ranges are read. Otherwise, detected table regions are read. When the query
    /// fails, or neither gives anything, the preset message in result is returned.
    /// </summary>
    internal string ExtractTables(string text, string text1)
    {
        // Fills CellValues. Both branches below index into it, so nothing is read when it fails.
        bool loaded = this.RunWebQuery(text, false);
        // Once a branch below finds matches or regions, result is reset to an empty string, so a
        // run that then reads nothing returns empty text rather than this message.
        string result = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓖᓙᓒᓕᓒᓗᓐᒉᓝᓑᓎᒉᓜᓌᓛᓒᓙᓝᒗ");
        if (!loaded)
            return result;
        string pattern = StringDecoder.DecodeText("ᒑᓄᒪᒖᓃᓆᓤᒚᒕᒛᓦᓅᓍᓤᒚᒕᒝᓦᒒᒗᒨᒣᒗᒨᒑᓄᒪᒖᓃᓆᓤᒚᒕᒛᓦᓅᓍᓤᒚᒕᒝᓦᒒ");
        // Each match supplies two ends, groups 1 and 2, used below as the first and last cell of a
        // range within one column.
        MatchCollection matchCollection = Regex.Matches(text1, pattern, RegexOptions.IgnoreCase);
        try
        {
            int count = matchCollection.Count;
            if (count > 0)
            {
                result = "";
                for (int i = 0; i < count; i++)
                {
                    string value = matchCollection[i].Groups[1].Value;
                    string value2 = matchCollection[i].Groups[2].Value;
                    // The same pattern takes the part used as the column from each end; only
                    // value3 is read, and value4 serves just for the log line when the two differ.
                    string value3 = Regex.Match(value, StringDecoder.DecodeText("ᓄᒪᒖᓃᓆᓤᒚᒕᒛᓦ"), RegexOptions.IgnoreCase).ToString();
                    string value4 = Regex.Match(value2, StringDecoder.DecodeText("ᓄᒪᒖᓃᓆᓤᒚᒕᒛᓦ"), RegexOptions.IgnoreCase).ToString();
                    if (value3 != value4)
                    {
                        Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒓᒓᒉᒺᓞᓎᓛᓢᒉᒻᓊᓗᓐᓎᒉᒶᓒᓜᓖᓊᓝᓌᓑᒣᒉᒽᓘᓙᒉᒦᒉ") + value3 + StringDecoder.DecodeText("ᒕᒉᒫᓝᓖᒉᒦᒉ") + value4);
                    }
                    // Each end's row comes from a second pattern, and col is passed on as the
                    // first row. int.Parse throws when that pattern finds nothing, and the catch
                    // then ends the loop, keeping text from earlier matches.
                    int col = int.Parse(Regex.Match(value, StringDecoder.DecodeText("ᓅᓍᓤᒚᒕᒝᓦ")).ToString());
                    int num = int.Parse(Regex.Match(value2, StringDecoder.DecodeText("ᓅᓍᓤᒚᒕᒝᓦ")).ToString());
                    // Texts are appended in the order their matches appear in text1.
                    result += this.ReadColumnText(value3, col, num);
                }
            }
            else
            {
                string empty = "";
                // Regions come back sorted by descending score, so the text of the highest-scoring
                // column comes first in result.
                ArrayList r = this.FindTableRegions();
                if (r != null && r.Count > 0)
                {
                    result = "";
                    foreach (TableRegion val in r)
                    {
                        if (val.Column > 0 && val.StartRow > 0 && val.EndRow >= val.StartRow)
                        {
                            if (val.Column > 26)
                            {
                                // Turns the 1-based column number into two letters: for Column 28,
                                // (27 / 26) = 1 gives 'A' and 27 % 26 = 1 gives 'B', so "AB",
                                // which ReadColumnText turns back into 28.
                                empty = System.Convert.ToChar(System.Convert.ToInt32((val.Column - 1) / 26) + System.Convert.ToInt32('A') - 1) + "" + System.Convert.ToChar((val.Column - 1) % 26 + System.Convert.ToInt32('A'));
                            }
                            else
                            {
                                // Columns 1 to 26 map to one letter; for example, 3 gives 'C'.
                                empty = "" + System.Convert.ToChar(System.Convert.ToInt32('A') + val.Column - 1);
                            }
                            result += this.ReadColumnText(empty, val.StartRow, val.EndRow);
                        }
                    }
                }
            }
        }
        catch (Exception exception)
        {
            // A failure is logged, and whatever result holds at that point is returned.
            Logger.Log(StringDecoder.DecodeText("ᒬᓘᓖᓙᓒᓕᓎᒽᓑᓎᒼᓌᓛᓒᓙᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
        }
        return result;
    }

    /// <summary>
    /// Loads the page given by text into Sheet and fills CellValues. Returns false when a matching
    /// window had to be closed, when the row count can't be read, or when the sheet hasn't settled
    /// after 20 passes. flag set to true shows Excel after the refresh.
    /// </summary>
    internal bool RunWebQuery(string text, bool flag)
    {
        try
        {
            // The query is anchored at a single cell, and the same cell is the top-left corner of
            // the block copied into CellValues below.
            Range range = Sheet.get_Range(StringDecoder.DecodeText("ᒪᒚ"), StringDecoder.DecodeText("ᒪᒚ"));
            // text is appended to a fixed prefix from DecodeText to form the query's connection.
            Sheet.QueryTables.Add(StringDecoder.DecodeText("ᒾᒻᒵᒤ") + text, range, Missing.Value);
            // Item(1) takes the first query table on the sheet; on a fresh sheet that is the one
            // just added.
            Query = Sheet.QueryTables.Item(1);
            // The whole page comes in as plain values, which the region search then scans column
            // by column.
            Query.WebSelectionType = XlWebSelectionType.xlEntirePage;
            Query.WebFormatting = XlWebFormatting.xlWebFormattingNone;
            // Errors in this setup are only logged, and the wait loop below still runs.
            Query.Refresh(Missing.Value);
            Workbook.RefreshAll();
            if (flag)
            {
                ExcelApp.Visible = true;
            }
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᒻᓞᓗᓀᓎᓋᒺᓞᓎᓛᓢᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
        }
        // Row count used for the copied block if the loop below never reads one, for example when
        // it throws on its first pass.
        int num = 10;
        try
        {
            int num2 = 274;
            int num3 = 61536;
            int num4 = 0;
            bool flag2 = true;
            // Runs at most 20 passes. A pass ends the call early with false, stops the loop when
            // the sheet is ready, or sleeps 1 s, so the wait is about 20 s plus the retries inside
            // GetRowCount.
            while (flag2 && num4 < 20)
            {
                // If the matching window is open, the message is sent every 250 ms until the
                // window is gone, and then the call gives up with false. Only Windows has such
                // windows (and user32); elsewhere there is none to close.
                IntPtr intPtr = Environment.OSVersion.Platform != PlatformID.Win32NT ? IntPtr.Zero : Win32Native.FindWindow(StringDecoder.DecodeText("ᒌᒜᒛᒠᒠᒙ"), StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒮᓡᓌᓎᓕ"));
                if (intPtr != IntPtr.Zero)
                {
                    while (intPtr != IntPtr.Zero)
                    {
                        Win32Native.SendMessage((int)intPtr, num2, num3, 0);
                        Thread.Sleep(250);
                        intPtr = Win32Native.FindWindow(StringDecoder.DecodeText("ᒌᒜᒛᒠᒠᒙ"), StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒮᓡᓌᓎᓕ"));
                    }
                    return false;
                }
                // GetRowCount gives -1 only after 100 failed reads of UsedRange, and that ends the
                // call with false.
                num = Cleaner.GetRowCount(Sheet);
                if (num < 0)
                {
                    return false;
                }
                // Ready means more than two used rows, a query that is no longer refreshing, and
                // Excel done calculating; a page that fills only two rows keeps the loop waiting
                // until the pass limit.
                if (num > 2 && !Query.Refreshing && Sheet.Application.CalculationState == XlCalculationState.xlDone)
                {
                    flag2 = false;
                }
                else
                {
                    Thread.Sleep(1000);
                }
                num4++;
            }
            // num4 goes past 19 only when all 20 passes ran.
            if (num4 > 19)
            {
                Logger.Log(StringDecoder.DecodeText("ᒺᓞᓎᓛᓢᒻᓎᓏᓛᓎᓜᓑᒉᒻᓎᓝᓛᓒᓎᓜᒣᒉᓏᓊᓒᓕᓎᓍᒉᓊᓏᓝᓎᓛᒉᒛᒙᒉᓊᓝᓝᓎᓖᓙᓝᓜ"));
                return false;
            }
        }
        catch (Exception exception2)
        {
            Logger.Log(StringDecoder.DecodeText("ᒺᓞᓎᓛᓢᒻᓎᓏᓛᓎᓜᓑᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception2.ToString());
        }
        // The block's width is the used range's column count, turned into letters as in
        // ExtractTables; num gives its last row.
        int col = Cleaner.GetColumnCount(Sheet);
        try
        {
            string text2;
            if (col > 26)
            {
                text2 = System.Convert.ToChar(System.Convert.ToInt32((col - 1) / 26) + System.Convert.ToInt32('A') - 1) + "" + System.Convert.ToChar((col - 1) % 26 + System.Convert.ToInt32('A'));
            }
            else
            {
                text2 = "" + System.Convert.ToChar(System.Convert.ToInt32('A') + col - 1);
            }
            Range range2 = Sheet.get_Range(StringDecoder.DecodeText("ᒪᒚ"), text2 + num.ToString());
            CellValues = (object[,])range2.get_Value(Missing.Value);
        }
        catch (Exception exception3)
        {
            Logger.Log(StringDecoder.DecodeText("ᒼᓑᓎᓎᓝᒽᓘᒪᓛᓛᓊᓢᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception3.ToString());
        }
        // Once the wait loop succeeds, the call returns true; a failed copy into CellValues is
        // only logged.
        return true;
    }

    /// <summary>
    /// Joins one column's texts from row value to row value1 inclusive, both 1-based into
    /// CellValues, each followed by a separator from DecodeText. A cell is skipped when it is null
    /// or empty, or when Matcher finds it similar to the last text kept, not to the cell just
    /// above. A failure, such as a start row below 1, is logged with the inputs and current index,
    /// and the text built so far is returned.
    /// </summary>
    internal string ReadColumnText(string text, int value, int value1)
    {
        int num = 0;
        int num2 = 0;
        object objectValue = null;
        string text2 = "";
        string str = "";
        try
        {
            // Turns letters into a 1-based column number, the last letter counting 26^0. For
            // example, "C" gives 3 and "AB" gives 1 × 26 + 2 = 28.
            num = text.Length - 1;
            while (num >= 0)
            {
                num2 += (System.Convert.ToInt32(text[num]) - System.Convert.ToInt32('A') + 1) * System.Convert.ToInt32(Math.Pow(26.0, text.Length - 1 - num));
                num--;
            }
            // A column beyond the copied block gives empty text instead of an error.
            if (num2 > CellValues.GetLength(1))
            {
                return "";
            }
            // An end row past the block is clipped to its last row, so the data that exists is
            // still read; a start row past the end reads nothing.
            if (value1 > CellValues.GetLength(0))
            {
                value1 = CellValues.GetLength(0);
            }
            // Last text kept, empty until the first one is added.
            string text3 = "";
            num = value;
            while (num <= value1)
            {
                objectValue = CellValues[num, num2];
                if (objectValue != null)
                {
                    text2 = objectValue.ToString();
                    if (text2.Length > 0 && !Matcher.AreSimilar(text3, text2, 0.3))
                    {
                        str = str + text2 + StringDecoder.DecodeText("ᔔᔐᔤ");
                        text3 = text2;
                    }
                }
                num++;
            }
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᒬᓘᓖᓙᓒᓕᓎᒬᓘᓕᓞᓖᓗᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒉᒑᒉ") + text + StringDecoder.DecodeText("ᒉ") + value + StringDecoder.DecodeText("ᒉ") + value1 + StringDecoder.DecodeText("ᒉ") + num + StringDecoder.DecodeText("ᒉᒒᒣᒉ") + exception.ToString());
        }
        return str;
    }

    /// <summary>
    /// Scans each column of CellValues from top to bottom for runs of rows with many matches of one
    /// pattern and returns them as TableRegions. A row is strong when its match count reaches
    /// minDigits and weak when it has fewer but some; rows with none are passed over. Strong rows
    /// open or extend a region, while weak rows wait in a small buffer and join it only when a
    /// strong row or the region's end lies within maxGap. Returns null when the sheet has at most
    /// one row and one column.
    /// </summary>
    internal ArrayList FindTableRegions()
    {
        // keepTop regions always survive the final filter and the others need minScore; minDigits
        // marks a strong row, bufferSize caps how many weak rows join at either end, and maxGap
        // caps how far away they may be.
        int keepTop = 3;
        int minScore = 500;
        int minDigits = 20;
        int bufferSize = 2;
        int maxGap = 3;
        ArrayList arrayList = new ArrayList();
        try
        {
            int num = Cleaner.GetRowCount(Sheet);
            int num2 = Cleaner.GetColumnCount(Sheet);
            // The scan is skipped only when both counts are at most 1; a single row with several
            // columns is still scanned.
            if (num <= 1 && num2 <= 1)
            {
                Logger.Log(StringDecoder.DecodeText("ᒬᓊᓗᓗᓘᓝᒉᓊᓞᓝᓘᒖᓌᓘᓗᓏᓒᓐᒉᓝᓑᓎᒉᓠᓎᓋᒖᓙᓊᓐᓎᒗᒉᒉᒷᓘᓝᒉᓎᓗᓘᓞᓐᓑᒉᓛᓘᓠᓜᒉᓊᓗᓍᒉᓌᓘᓕᓞᓖᓗᓜᒗ"));
                return null;
            }
            for (int i = 0; i < num2; i++)
            {
                // Per column: array holds the 0-based rows of up to bufferSize * 2 = 4 recent weak
                // rows, with -1 for a free slot; flag tells whether a region is open, num3 is the
                // last strong row, and num4 counts filled slots.
                int[] array = new int[bufferSize * 2];
                TableRegion val = new TableRegion(0, 0, 0, 0);
                for (int j = 0; j < array.Length; j++)
                {
                    array[j] = -1;
                }
                bool flag = false;
                int num3 = -1;
                int num4 = 0;
                int k = 0;
                while (k < num)
                {
                    int num5 = 0;
                    // k and i are 0-based while CellValues is 1-based, hence the +1 on both.
                    if (CellValues[k + 1, i + 1] != null)
                    {
                        string input = CellValues[k + 1, i + 1].ToString();
                        // num5 counts this pattern's matches, but the cell counts as none when the
                        // next pattern matches more than 15% of its length; for example, a
                        // 100-character cell with 16 such matches scores 0.
                        Regex regex = new Regex(StringDecoder.DecodeText("ᓄᓊᒖᓣᒪᒖᓃᒙᒖᒢᓆ"));
                        num5 = regex.Matches(input).Count;
                        regex = new Regex(StringDecoder.DecodeText("ᓄᓇᓊᒖᓣᒪᒖᓃᒙᒖᒢᒉᒕᒗᓆ"));
                        if (regex.Matches(input).Count > 0.15 * input.Length)
                        {
                            num5 = 0;
                        }
                    }
                    if (flag)
                    {
                        // Inside a region, a strong row extends it: its count and the lengths of
                        // all weak rows buffered since the last strong row are added to Score, and
                        // the buffer empties.
                        if (num5 >= minDigits)
                        {
                            val.Score += num5;
                            num3 = k;
                            for (int l = 0; l < num4; l++)
                            {
                                val.Score += CellValues[array[l] + 1, i + 1].ToString().Length;
                                array[l] = -1;
                            }
                            num4 = 0;
                        }
                        else if (num5 > 0)
                        {
                            // A weak row closes the region when the last strong row is more than
                            // maxGap * 2 = 6 rows back, as with strong row 10 and weak row 17, or
                            // when four weak rows are already waiting.
                            if (num3 < k - maxGap * 2 || num4 >= bufferSize * 2)
                            {
                                flag = false;
                                // EndRow falls back to the last strong row, then moves down to
                                // buffered weak rows no more than maxGap below it, adding their
                                // lengths; at most bufferSize of them are taken, oldest first,
                                // with the buffer shifted each time.
                                val.EndRow = num3;
                                for (int m = 0; m < bufferSize && array[m] >= 0; m++)
                                {
                                    if (array[0] <= num3 + maxGap)
                                    {
                                        val.Score += CellValues[array[0] + 1, i + 1].ToString().Length;
                                        val.EndRow = array[0];
                                    }
                                    for (int n = 0; n < num4 - 1; n++)
                                    {
                                        array[n] = array[n + 1];
                                    }
                                    array[num4 = num4 - 1] = -1;
                                }
                                num3 = -1;
                                // Shift makes the indexes 1-based, as ExtractTables and
                                // ReadColumnText expect, before the region is stored.
                                arrayList.Add(val.Shift());
                                val = new TableRegion(0, 0, 0, 0);
                            }
                            // Either way the weak row is buffered, so after a close it can still
                            // join the start of the next region.
                            num4 += 1;
                            if (num4 <= bufferSize * 2)
                            {
                                array[num4 - 1] = k;
                            }
                        }
                        // At the last row an open region closes with EndRow set first to that row,
                        // then to a buffered weak row within maxGap of the last strong row, when
                        // there is one.
                        if (flag && k + 1 == num)
                        {
                            flag = false;
                            val.EndRow = k;
                            for (int m2 = 0; m2 < bufferSize && array[m2] >= 0; m2++)
                            {
                                if (array[0] <= num3 + maxGap)
                                {
                                    val.Score += CellValues[array[0] + 1, i + 1].ToString().Length;
                                    val.EndRow = array[0];
                                }
                                for (int num6 = 0; num6 < num4 - 1; num6++)
                                {
                                    array[num6] = array[num6 + 1];
                                }
                                array[num4 = num4 - 1] = -1;
                            }
                            num4 = 0;
                            num3 = -1;
                            arrayList.Add(val.Shift());
                            val = new TableRegion(0, 0, 0, 0);
                        }
                    }
                    else if (num5 >= minDigits)
                    {
                        val.Score += num5;
                        num3 = k;
                        val.Column = i;
                        flag = true;
                        val.StartRow = k;
                        for (int m3 = 0; m3 < bufferSize && num4 > 0; m3++)
                        {
                            if (array[num4 - 1] < num3 - maxGap)
                            {
                                break;
                            }
                            val.Score += CellValues[array[num4 - 1] + 1, i + 1].ToString().Length;
                            val.StartRow = array[num4 = num4 - 1];
                            array[num4] = -1;
                        }
                        for (int num7 = 0; num7 < array.Length; num7++)
                        {
                            array[num7] = -1;
                        }
                        num4 = 0;
                    }
                    else if (num5 > 0)
                    {
                        // Outside a region the buffer keeps the four most recent weak rows,
                        // dropping the oldest when full.
                        if (num4 != array.Length)
                        {
                            array[num4++] = k;
                        }
                        else
                        {
                            for (int num8 = 0; num8 < array.Length - 1; num8++)
                            {
                                array[num8] = array[num8 + 1];
                            }
                            array[array.Length - 1] = k;
                        }
                    }
                    k++;
                }
            }
            // Sort uses TableRegion.CompareTo, which orders by descending Score.
            arrayList.Sort();
            // The first keepTop regions stay whatever their score, and later ones below minScore
            // are removed; num9 steps back so the element shifted into the freed slot is checked
            // too. Scores 900, 600, 450, 400, 300 keep the first three. Remove finds val2 by
            // reference, since TableRegion keeps object equality.
            for (int num9 = keepTop; num9 < arrayList.Count; num9++)
            {
                TableRegion val2 = (TableRegion)arrayList[num9];
                if (val2.Score < minScore)
                {
                    arrayList.Remove(val2);
                    num9--;
                }
            }
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᒪᓞᓝᓘᒬᓘᓗᓏᓒᓐᒼᓑᓎᓎᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
        }
        return arrayList;
    }

    /// <summary>
    /// Exchanges the caller's two variables through a temporary.
    /// </summary>
    internal void Swap(ref int num, ref int num1)
    {
        int num2 = num;
        num = num1;
        num1 = num2;
    }

    /// <summary>
    /// Reads the fixed block between the two cells from DecodeText and returns its raw value array,
    /// without touching CellValues or checking the used range.
    /// </summary>
    internal object[,] ReadAllValues()
    {
        Range range = Sheet.get_Range(StringDecoder.DecodeText("ᒪᒚ"), StringDecoder.DecodeText("ᒮᒚᒛᒙ"));
        return (object[,])range.get_Value(Missing.Value);
    }

    /// <summary>
    /// Orders by Column ascending in any Sort given this comparer; anything that is not a
    /// TableRegion sorts ahead of the regions.
    /// </summary>
    internal class ColumnOrderComparer : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            if (y.GetType() != typeof(TableRegion))
            {
                return 1;
            }
            if (x.GetType() != typeof(TableRegion))
            {
                return -1;
            }
            TableRegion val = x as TableRegion;
            TableRegion val2 = y as TableRegion;
            return val.Column.CompareTo(val2.Column);
        }
    }

    /// <summary>
    /// Candidate range in one column: Column, StartRow and EndRow are 0-based while
    /// FindTableRegions builds it and 1-based after Shift, and Score sums match counts and buffered
    /// cell lengths.
    /// </summary>
    internal class TableRegion : IComparable
    {
        internal int Column;

        internal int StartRow;

        internal int EndRow;

        internal int Score;

        /// <summary>
        /// Marks every field -1; only this class can call it.
        /// </summary>
        private TableRegion()
        {
            Column = -1;
            StartRow = -1;
            EndRow = -1;
            Score = -1;
        }

        internal TableRegion(int col, int start, int end, int score)
        {
            Column = col;
            StartRow = start;
            EndRow = end;
            Score = score;
        }

        /// <summary>
        /// Adds one to the column and both rows in place and returns the same instance, so each
        /// call shifts again.
        /// </summary>
        internal TableRegion Shift()
        {
            Column++;
            EndRow++;
            StartRow++;
            return this;
        }

        /// <summary>
        /// Orders by descending Score and places anything not of this instance's type after the
        /// regions: a non-region obj1 gives -1 and a non-region obj gives 1.
        /// </summary>
        internal int CompareByScore(object obj, object obj1)
        {
            if (obj1.GetType() != GetType())
            {
                return -1;
            }
            if (obj.GetType() != GetType())
            {
                return 1;
            }
            TableRegion val = obj as TableRegion;
            TableRegion val2 = obj1 as TableRegion;
            return val2.Score.CompareTo(val.Score);
        }

        /// <summary>
        /// Compares the other Score with this one, reversing the order so higher scores come first:
        /// with this at 600 and the other at 900 the result is 1, placing this after. An object of
        /// another type compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj.GetType() != GetType())
            {
                return 0;
            }
            TableRegion val = obj as TableRegion;
            return val.Score.CompareTo(Score);
        }
    }
}
