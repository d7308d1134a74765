/*
 * Resolves a request name against the preset tables on MainForm.Presets (document, traffic,
 * weather, stocks) and turns the matching entry's URL into text. Each lookup scans its table for
 * the first name that matches after normalizing. It then stores that entry's url in CurrentUrl,
 * rewrites the caller's ref string to the preset's own name and passes navxy to ParseSizeFields
 * before fetching content. LoadDocument chooses a reader from the URL's suffix: Word automation,
 * Excel automation, an OleDb query, or a plain file read that is re-wrapped into an export file.
 * Most lookups catch exceptions, log them through Logger and return their default text.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

partial class BrowserPanel : UserControl
{
  /// <summary>
  /// Returns the document's text, or the default message in txtDoc when no preset matches or
  /// reading fails. wlTable is ref so the caller gets the preset's spelling of the name.
  /// </summary>
  internal string LoadDocument(ref string wlTable)
  {
    var txtDoc = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᓝᓑᓊᓝᒉᓍᓘᓌᓞᓖᓎᓗᓝᒗ");

    try
    {
      // The first matching row wins. The break at the end of the match block ends the scan even
      // when no suffix branch applies.
      for (var i = 0; i < MainForm.Presets.document.Rows.Count; i++)
      {
        if (MainForm.NormalizeText(MainForm.Presets.document[i].name) == MainForm.NormalizeText(wlTable))
        {
          CurrentUrl = MainForm.Presets.document[i].url;
          wlTable = MainForm.Presets.document[i].name;
          ParseSizeFields(MainForm.Presets.document[i].navxy);
          // Lower-casing the URL makes every suffix test below case-insensitive.
          var txtDocURL = CurrentUrl.ToString().ToLower();
          // For this suffix no file is read; a message built around the user's name is returned at
          // once.
          if (txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓙᓍᓏ"))) {
            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ") + BRALERIX.FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒕᒉᓛᓎᓊᓍᓒᓗᓐᒉᓝᓎᓡᓝᒉᓏᓛᓘᓖᒉᒹᒭᒯᒉᓏᓒᓕᓎᓜᒉᓒᓜᒉᓛᓎᓊᓕᓕᓢᒉᓍᓒᓏᓏᓒᓌᓞᓕᓝᒗᒉᒉᒯᓘᓛᒉᓗᓘᓠᒕᒉᒲᒉᓓᓞᓜᓝᒉᓌᓊᓗᒐᓝᒉᓍᓘᒉᓒᓝᒗ");
          }
          // The Word reader is used only while IsLogEnabled is set. Otherwise the same three
          // suffixes fall through to the plain-text branch below, which reads the file raw.
          if (BRALERIX.FormMainBRALERIX.IsLogEnabled) {
            if ((txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓛᓝᓏ")) || txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓍᓘᓌ"))) || txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓍᓘᓌᓡ"))) {
              ReadWordText(ref txtDoc);//Read_Word
              break;
            }
          }
          if (txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓡᓕᓜ")) || 
              txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓡᓕᓜᓡ"))) {
          
            // IsKioskMode selects COM automation of Excel; otherwise the workbook is read through
            // OleDb.
            if (BRALERIX.FormMainBRALERIX.IsKioskMode) {
              ReadExcelText(ref txtDoc, CurrentUrl.ToString());//Read_Excel_Com()
              break;
            } else {
              ReadOleDbText(ref txtDoc, CurrentUrl.ToString()); //Read_Excel_Fast()
              break;
            }
          }
          if (txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓝᓡᓝ")) || 
              txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓛᓝᓏ")) || 
              txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓍᓘᓌ")) || 
              txtDocURL.EndsWith(StringDecoder.DecodeText("ᒗᓍᓘᓌᓡ"))) {
            // The whole file is read into txtDoc. That unsplit text is what the method returns.
            var fsRTF = new FileStream(CurrentUrl.ToString(), FileMode.Open, FileAccess.Read);
            var streamReaderX = new StreamReader(fsRTF);
            txtDoc = streamReaderX.ReadToEnd();
            streamReaderX.Close();
            fsRTF.Close();
            // The wrapped lines go only to the export file, not to the return value.
            var txtDocLine = SplitIntoLines(txtDoc, 83);
            txtDocURL = BRALERIX.FormMainBRALERIX.ExportFolder + StringDecoder.DecodeText("ᓝᓎᓖᓙᒗᓝᓡᓝ");
            // CurrentUrl is redirected to the export file, so later users of CurrentUrl see the
            // rewritten copy and not the source.
            CurrentUrl = txtDocURL;
            
            // An empty file is created first because FileMode.Truncate at the next step throws if
            // the file does not exist.
            if (!AppResources.DataFileExists(BRALERIX.FormMainBRALERIX.ExportFolder, StringDecoder.DecodeText("ᓝᓎᓖᓙᒗᓝᓡᓝ"))) {
              var fsWR = new FileStream(txtDocURL, FileMode.OpenOrCreate, FileAccess.Write);
              fsWR.Close();
            }
            
            if (AppResources.DataFileExists(BRALERIX.FormMainBRALERIX.ExportFolder, StringDecoder.DecodeText("ᓝᓎᓖᓙᒗᓝᓡᓝ"))) {
              var fsWR = new FileStream(txtDocURL, FileMode.Truncate, FileAccess.Write);
              var fsSW = new StreamWriter(fsWR);
              for (var j = 0; j < txtDocLine.Length; j++) {
                fsSW.WriteLine(txtDocLine[j].ToString());
              }
              fsSW.Close();
              fsWR.Close();
            }
            
            break;
          }
          break;
        }
      }
    } catch (Exception ex) {
      Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓍᒭᓘᓌᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
    }
    return txtDoc;
  }
    
  /// <summary>
  /// Reads CurrentUrl rather than a parameter, so LoadDocument must set it first. The document is
  /// opened read-only, its full content text is copied into the ref argument, and then it is closed
  /// and Word is quit without saving. Every optional interop argument is passed as Type.Missing.
  /// </summary>
  internal void ReadWordText(ref string @do) //Read_Word
  {
    Microsoft.Office.Interop.Word.ApplicationClass wordD;
    object oMissD;
    wordD = new Microsoft.Office.Interop.Word.ApplicationClass();
    oMissD = System.Type.Missing;
    object readOnly = true;
    object fileName = CurrentUrl;
    Microsoft.Office.Interop.Word.Document doc = wordD.Documents.Open(ref fileName, ref oMissD, ref readOnly, ref oMissD, ref oMissD, ref oMissD, ref oMissD, ref oMissD, ref oMissD, ref oMissD, ref oMissD, ref oMissD, ref oMissD, ref oMissD, ref oMissD, ref oMissD);
    @do = doc.Content.Text;
    object saveChanges = Microsoft.Office.Interop.Word.WdSaveOptions.wdDoNotSaveChanges;
    ((Microsoft.Office.Interop.Word._Document) doc).Close(ref saveChanges, ref oMissD, ref oMissD);
    wordD.Quit(ref saveChanges, ref oMissD, ref oMissD);
  }
      
  /// <summary>
  /// Flattens a workbook into one text string through Excel COM. It uses WorkbookCleaner helpers
  /// for row and column counts, waiting on refresh and shutdown.
  /// </summary>
  internal void ReadExcelText(ref string txtDoc, string txtDocURL)//Read_Excel
  {     
    int xlRoww = 0;
    int xlColumnn = 0;
    string cellValue = "";
    Microsoft.Office.Interop.Excel.Worksheet xlWorksheet = null;
    var worksheetin = new ArrayList();
    var workbookClass = new WorkbookCleaner();
    // Both sides are cast to string, so this compares values. When the previous result is the same
    // URL, the open Excel instance is closed and stuck processes are killed before a new
    // application is started.
    if ((string) LastResult == (string) CurrentUrl) {
      MainForm.ExcelReportProcessorInstance.CloseExcel(true);
      workbookClass.KillStuckExcelProcesses();
    }
    var xlApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
    var xlWorkbooks = xlApp.Workbooks;
    object misValue = System.Type.Missing;
    Microsoft.Office.Interop.Excel.Workbook workbook = xlWorkbooks.Open(txtDocURL, misValue, true,
                                                        misValue, misValue, misValue, misValue, misValue, misValue, misValue, 
                                                        misValue, misValue, misValue, misValue, misValue);
    // Waiting here lets cell Text reflect refreshed data rather than stale values.
    workbookClass.WaitForRefreshComplete(workbook);
    var worksheetCount = workbook.Sheets.Count;
    // With several sheets, a sheet is kept if it has more than one row and more than one column,
    // or if cell A1 is not empty. For example, a one-row, three-column sheet with a blank A1 is
    // skipped. A single-sheet workbook keeps sheet 1 without any check.
    if (worksheetCount > 1) {
      for (var ixlWS = 1; ixlWS <= worksheetCount; ixlWS++) {
        xlWorksheet = (Microsoft.Office.Interop.Excel.Worksheet) workbook.Sheets[ixlWS];
        xlRoww = workbookClass.GetRowCount(xlWorksheet);
        xlColumnn = workbookClass.GetColumnCount(xlWorksheet);
        cellValue = (string) ((Microsoft.Office.Interop.Excel.Range) xlWorksheet.Cells[1, 1]).Text;
        if ((xlRoww > 1 && xlColumnn > 1) || cellValue.Length > 0) worksheetin.Add(ixlWS);   
      }
    } else {
      worksheetin.Add(1);
    }
    // The heading text depends on how many sheets were kept.
    if (worksheetin.Count > 1) {
      txtDoc = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓊᓛᓎᒉ") + worksheetin.Count + StringDecoder.DecodeText("ᒉᓠᓘᓛᓔᒉᓜᓑᓎᓎᓝᓜᒉᓒᓗᒉᓝᓑᓒᓜᒉᓠᓘᓛᓔᒉᓋᓘᓘᓔᒗᒉᒉ");
    } else {
      txtDoc = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓓᓞᓜᓝᒉᓘᓗᓎᒉᓠᓘᓛᓔᒉᓜᓑᓎᓎᓝᒉᓒᓗᒉᓝᓑᓒᓜᒉᓠᓘᓛᓔᒉᓋᓘᓘᓔᒗᒉᒉ");
    }
    // Output layout: a per-sheet heading only when more than one sheet was kept, a 1-based row
    // label, and then each non-empty cell followed by a separator. Blank cells are dropped, so
    // column positions are not preserved.
    foreach (int ixlWC in worksheetin) {
      if (worksheetin.Count > 1) txtDoc = txtDoc + StringDecoder.DecodeText("ᒽᓑᓒᓜᒉᓒᓜᒉᒼᓑᓎᓎᓝᒉ") + ixlWC + StringDecoder.DecodeText("ᒣᒉᔔᔐᔤᔔᔐᔤᔔᔐᔤᒉ");
      xlWorksheet = (Microsoft.Office.Interop.Excel.Worksheet) workbook.Sheets[ixlWC];
      xlRoww = workbookClass.GetRowCount(xlWorksheet);
      xlColumnn = workbookClass.GetColumnCount(xlWorksheet);
      for (var ixlR = 1; ixlR <= xlRoww; ixlR++) {
        txtDoc = txtDoc + StringDecoder.DecodeText("ᒻᓘᓠᒉ") + ixlR + StringDecoder.DecodeText("ᒣᒉᔔᔐᔤᔔᔐᔤᒉ");
        for (var ixlC = 1; ixlC <= xlColumnn; ixlC++) {
          cellValue = (string) ((Microsoft.Office.Interop.Excel.Range) xlWorksheet.Cells[ixlR, ixlC]).Text;
          if (cellValue.Length > 0) {
            txtDoc = txtDoc + cellValue + StringDecoder.DecodeText("ᒉᔔᔐᔤᒕᒉ");
          }
        }
      }
    }
    // Releases the worksheet, workbook, workbook collection and application through the cleaner.
    // The references are passed by ref.
    workbookClass.ShutdownExcel(true, ref xlWorksheet, ref workbook, ref xlWorkbooks, ref xlApp);
  }

  /// <summary>
  /// The OleDb counterpart of ReadExcelText. Sheets come from GetTableNames, and indexes and row
  /// labels are 0-based here.
  /// </summary>
  internal void ReadOleDbText(ref string txtDoc, string txtDocURL) //Read_Excel_Fast()
  {
    int xlRoww = 0;
    int xlColumnn = 0;
    string cellValue = "";
    DataTable dt = new DataTable();
    var worksheetin = new ArrayList();
    try {
      // The connection string is the decoded provider text with the workbook path appended.
      var conn = new OleDbConnection(StringDecoder.DecodeText("ᒹᓛᓘᓟᓒᓍᓎᓛᒦᒶᓒᓌᓛᓘᓜᓘᓏᓝᒗᒳᓎᓝᒗᒸᒵᒮᒭᒫᒗᒝᒗᒙᒤᒉᒮᓡᓝᓎᓗᓍᓎᓍᒉᒹᓛᓘᓙᓎᓛᓝᓒᓎᓜᒦᒋᒮᓡᓌᓎᓕᒉᒡᒗᒙᒤᒉᒱᒭᒻᒦᒷᓘᒤᒉᒲᒶᒮᓁᒦᒚᒋᒤᒉᒹᓎᓛᓜᓒᓜᓝᒉᒼᓎᓌᓞᓛᓒᓝᓢᒉᒲᓗᓏᓘᒦᒯᓊᓕᓜᓎᒤᒉᒭᓊᓝᓊᒉᒼᓘᓞᓛᓌᓎᒦ") + txtDocURL);
      var wordNames = MainForm.ExcelReportProcessorInstance.GetTableNames(conn);
      int wordNameCount = wordNames.Length;
      // Uses the same keep rule as the COM reader, applied to each filled DataTable. Row count and
      // the first cell of row 0 stand in for the sheet checks.
      if (wordNameCount > 1) {
        for (var w = 0; w < wordNameCount; w++) {
          var da = new OleDbDataAdapter(StringDecoder.DecodeText("ᒼᒮᒵᒮᒬᒽᒉᒓᒉᒯᒻᒸᒶᒉᓄ") + wordNames[w] + StringDecoder.DecodeText("ᓆ"), conn);
          dt = new DataTable();
          da.Fill(dt);
          xlRoww = dt.Rows.Count;
          xlColumnn = dt.Columns.Count;
          cellValue = Convert.ToString(dt.Rows[0].ItemArray[0]);
          if ((xlRoww > 1 && xlColumnn > 1) || cellValue.Length > 0) worksheetin.Add(w);
        }
      } else if (wordNameCount == 1) {
        worksheetin.Add(0);
      }
      if (worksheetin.Count > 1) {
        txtDoc = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓊᓛᓎᒉ") + worksheetin.Count + StringDecoder.DecodeText("ᒉᓠᓘᓛᓔᒉᓜᓑᓎᓎᓝᓜᒉᓒᓗᒉᓝᓑᓒᓜᒉᓠᓘᓛᓔᒉᓋᓘᓘᓔᒗᒉᒉ");
      } else {
        txtDoc = StringDecoder.DecodeText("ᒽᓑᓎᓛᓎᒉᓒᓜᒉᓓᓞᓜᓝᒉᓘᓗᓎᒉᓠᓘᓛᓔᒉᓜᓑᓎᓎᓝᒉᓒᓗᒉᓝᓑᓒᓜᒉᓠᓘᓛᓔᒉᓋᓘᓘᓔᒗᒉᒉ");
      }


      foreach (int w in worksheetin) {
        var da = new OleDbDataAdapter(StringDecoder.DecodeText("ᒼᒮᒵᒮᒬᒽᒉᒓᒉᒯᒻᒸᒶᒉᓄ") + wordNames[w] + StringDecoder.DecodeText("ᓆ"), conn );
        dt = new DataTable();
        da.Fill(dt);
        // Walks up from the bottom and deletes trailing rows whose first column is null, stopping
        // at the first non-null one. For example, with rows 0 to 4 where rows 3 and 4 are null in
        // column 0, rows 0 to 2 remain. Null rows in the middle are kept.
        for (var lastRow = dt.Rows.Count - 1; lastRow > (-1); lastRow--) {
          if (!dt.Rows[lastRow].IsNull(0)) {
            break;
          } else {

            dt.Rows[lastRow].Delete();
          }
        }

        // AcceptChanges removes the rows marked deleted, so Rows.Count below counts only the kept
        // rows.
        dt.AcceptChanges();

        // The sheet number printed is the 0-based table index w, unlike the 1-based number in
        // ReadExcelText.
        if (worksheetin.Count > 1) txtDoc = txtDoc + StringDecoder.DecodeText("ᒽᓑᓒᓜᒉᓒᓜᒉᒼᓑᓎᓎᓝᒉ") + w + StringDecoder.DecodeText("ᒣᒉᔔᔐᔤᔔᔐᔤᔔᔐᔤᒉ");
        xlRoww = dt.Rows.Count;
        xlColumnn = dt.Columns.Count;

        for (var ixlR = 0; ixlR < xlRoww; ixlR++) {
          txtDoc = txtDoc + StringDecoder.DecodeText("ᒻᓘᓠᒉ") + ixlR + StringDecoder.DecodeText("ᒣᒉᔔᔐᔤᔔᔐᔤᒉ");
          for (var ixlC = 0; ixlC < xlColumnn; ixlC++) {
            // Null cells become empty strings and are then skipped like blank cells.
            if (!dt.Rows[ixlR].IsNull(ixlC)) cellValue = Convert.ToString(dt.Rows[ixlR].ItemArray[ixlC]);
            else cellValue = "";
            if (cellValue.Length > 0) {
              txtDoc = txtDoc + cellValue + StringDecoder.DecodeText("ᒉᔔᔐᔤᒕᒉ");
            }
          }
        }
     
      }
    } catch (Exception ex) {
      Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓍᒸᓕᓎᒭᓋᒮᓡᓌᓎᓕᒭᓘᓌᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
    }
  }

  /// <summary>
  /// Returns a traffic report for the matched preset. It can append a report for the opposite
  /// direction as well.
  /// </summary>
  internal String LookupTraffic(ref string @do) {
    string what = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᒽᓛᓊᓏᓏᓒᓌᒗ");
 
    // Without an ArticleSummarizerInstance no lookup is attempted.
    if (MainForm.ArticleSummarizerInstance == null) { return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓐᓎᓝᒉᓝᓑᓎᒉᓝᓛᓊᓏᓏᓒᓌᒗ"); } 
    try {
      // The request is normalized with number stripping, while preset names are normalized without
      // it.
      @do = NormalizeName(@do, true);
      var i = 0;   
      for (i = 0; i < MainForm.Presets.traffic.Rows.Count; i++) {
        var tgtname = NormalizeName(MainForm.Presets.traffic[i].name, false);
        if (tgtname == @do) {
          @do = MainForm.Presets.traffic[i].name;
          CurrentUrl = MainForm.Presets.traffic[i].url;
          ParseSizeFields(MainForm.Presets.traffic[i].navxy);
          what = MainForm.ArticleSummarizerInstance.BuildReport(@do, CurrentUrl, 9968261);
          break;
        }
      }
      // Runs whether or not the first loop matched. It uses the canonical name if one was found,
      // otherwise the normalized request. An empty result from MapLastWord skips the second
      // search.
      var what2 = NormalizeName(MapLastWord(@do), true);
      if (what2.Length > 0) {
        for (i = 0; i < MainForm.Presets.traffic.Rows.Count; i++) {
          var trgtname2 = NormalizeName(MainForm.Presets.traffic[i].name, false);
          if (trgtname2 == what2) {
            what2 = MainForm.Presets.traffic[i].name;
            var trgurl = MainForm.Presets.traffic[i].url;
            var otherWay = MainForm.ArticleSummarizerInstance.BuildReport(what2, trgurl, 9968261);
            // The opposite-direction report is appended only when it is not blank.
            if (otherWay.Trim().Length > 0) { what = what + StringDecoder.DecodeText("ᒉᒉᒰᓘᓒᓗᓐᒉᓝᓑᓎᒉᓘᓝᓑᓎᓛᒉᓠᓊᓢᒣᒉ") + otherWay; }
            break;
          }
        }
      }
    } catch (Exception ex) {
      Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒽᓛᓊᓏᓏᓒᓌᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
    }
    return what;            
  }

  /// <summary>
  /// The ends-with and starts-with tests run on a lower-cased, trimmed copy, but the regex
  /// replacements apply to the original text with IgnoreCase. The result is always lower-cased and
  /// trimmed.
  /// </summary>
  internal string NormalizeName(string what, bool stripNum) //Normalized
  {
    //----normalize----------
    var src = what.ToLower().Trim();
    if (src.EndsWith(StringDecoder.DecodeText("ᓋᓘᓞᓗᓍ"))) {
      what = Regex.Replace(what, StringDecoder.DecodeText("ᒑᒗᒓᒒᓋᓘᓞᓗᓍᓅᓋ"), StringDecoder.DecodeText("ᒍᒚ"), RegexOptions.IgnoreCase);
    }
    if (src.StartsWith(StringDecoder.DecodeText("ᓝᓑᓎᒉ"))) {
      what = Regex.Replace(what, StringDecoder.DecodeText("ᒽᓑᓎᒉᒉᒨᒑᒗᒓᒒ"), StringDecoder.DecodeText("ᒍᒚ"), RegexOptions.IgnoreCase);
    }
    if (src.StartsWith(StringDecoder.DecodeText("ᓒᓗᓝᓎᓛᓜᓝᓊᓝᓎᒉ"))) {
      what = Regex.Replace(what, StringDecoder.DecodeText("ᒲᓗᓝᓎᓛᓜᓝᓊᓝᓎᒉᒉᒨᒑᒗᒓᒒ"), StringDecoder.DecodeText("ᒲᒖᒍᒚ"), RegexOptions.IgnoreCase);
    }
    // Only with stripNum set does the recognizer's RemoveNumbers pass run on the name.
    if (stripNum) what = MainForm.ArticleSummarizerInstance.RemoveNumbers(what);
    return what.ToLower().Trim();
  }

  /// <summary>Swaps the last word for its counterpart, or returns an empty string.</summary>
  internal string MapLastWord(string what) {
    // The text is split on single spaces only, so the last word is whatever follows the final
    // space.
    what = what.ToLower().Trim();
    var src = what;
    var words = src.Split(new char[] {
      ' '
    });
  
    var lastWord   = words[words.Length - 1];
    var lastWord2  = StringDecoder.DecodeText("ᓎᓊᓜᓝ");
    var lastWordTo = StringDecoder.DecodeText("ᓠᓎᓜᓝ");
    var lastWord3  = StringDecoder.DecodeText("ᓗᓘᓛᓝᓑ");
    var lastWord2To= StringDecoder.DecodeText("ᓜᓘᓞᓝᓑ");
    var lastWordq  = StringDecoder.DecodeText("ᓒᓗ");
    var lastWordTo2= StringDecoder.DecodeText("ᓘᓞᓝ");
    // Three word pairs are checked in both directions. Replace substitutes every occurrence in the
    // whole string, not just the last word.
    if (lastWord == lastWord2) {
      what = what.Replace(lastWord2, lastWordTo);
    } else if (lastWord == lastWordTo) {
      what = what.Replace(lastWordTo, lastWord2);
    } else if (lastWord == lastWord3) {
      what = what.Replace(lastWord3, lastWord2To);
    } else if (lastWord == lastWord2To) {
      what = what.Replace(lastWord2To, lastWord3);
    } else if (lastWord == lastWordq) {
      what = what.Replace(lastWordq, lastWordTo2);
    } else if (lastWord == lastWordTo2) {
      what = what.Replace(lastWordTo2, lastWordq);
    } else {
      // An empty result tells LookupTraffic there is no counterpart to look up.
      what = "";
    }
    return what;
  }

  /// <summary>
  /// Fetches the matched preset's URL over HTTP and hands the raw response body to FormatForecast.
  /// </summary>
  internal String FetchWeather(ref string @do) { //MonitorWeather
    string what = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᓀᓎᓊᓝᓑᓎᓛᒗ");
   
    // Without a WeatherDataProviderInstance no request is made.
    if (MainForm.WeatherDataProviderInstance == null) { return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓐᓎᓝᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒗ"); }
    try {
      for (var i = 0; i < MainForm.Presets.weather.Rows.Count; i++) {
        if (MainForm.NormalizeText(MainForm.Presets.weather[i].name) == MainForm.NormalizeText(@do)) {
          CurrentUrl = MainForm.Presets.weather[i].url;
          @do = MainForm.Presets.weather[i].name;
          ParseSizeFields(MainForm.Presets.weather[i].navxy);
          var wr = WebRequest.Create((string) CurrentUrl);
          // The timeout is in milliseconds, so the request gives up after ten seconds and the
          // exception is logged.
          wr.Timeout = 10000;
          var webres = wr.GetResponse();
          var ss = webres.GetResponseStream();
          var sr = new StreamReader(ss);
          var src = sr.ReadToEnd();
          webres.Close();
          what = MainForm.WeatherDataProviderInstance.FormatForecast(src);
          break;
        }
      }
    } catch (Exception ex) {
      Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᓀᓎᓊᓝᓑᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
    }
    return what;
  }

  /// <summary>
  /// Uses the matched preset's symbol and name to build the report through FetchReport.
  /// </summary>
  internal String LookupStockQuote(ref string @do) { //MonitorStocks
    string what = "";     
    try {
      for (var i = 0; i < MainForm.Presets.stocks.Rows.Count; i++) {
        if (MainForm.NormalizeText(MainForm.Presets.stocks[i].name) == MainForm.NormalizeText(@do)) {
          CurrentUrl = MainForm.Presets.stocks[i].url;
          @do = MainForm.Presets.stocks[i].name;
          ParseSizeFields(MainForm.Presets.stocks[i].navxy);
          what = FetchReport(MainForm.Presets.stocks[i].symbol, @do);
          break;
        }
      }
      // Any result shorter than five characters counts as a failure. This includes the empty
      // string left when no preset matches, and it is replaced by the apology text.
      if (what.Length < 5) {
        what = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓑᓊᓍᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓝᓛᓢᓒᓗᓐᒉᓝᓘᒉᓐᓎᓝᒉᓝᓑᓊᓝᒉᓜᓝᓘᓌᓔᒉᓚᓞᓘᓝᓎᒗ"); 
      }
    } catch (Exception ex) {
      Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒼᓝᓘᓌᓔᒺᓞᓘᓝᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
    }
    return what;
  }
}
