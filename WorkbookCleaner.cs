/*
 * Helper routines for a COM-driven Excel instance: waiting for query refreshes, reading the used
 * range's size with retries, releasing COM objects on shutdown, and killing leftover processes.
 * GetRowCount and GetColumnCount retry a throwing UsedRange read up to 100 times and return -1
 * when every try fails. ShutdownExcel releases the sheet, the workbook and the Workbooks
 * collection in that order and can quit the application, nulling each caller reference through
 * ref. The class keeps no state between calls.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using ErrorTrapper;


/// <summary>
/// Hides the class from COM clients.
/// </summary>
[ComVisible(false)]
class WorkbookCleaner
{
    internal WorkbookCleaner()
    {
    }

    /// <summary>
    /// Polls the query tables on every worksheet, last sheet first, for up to 20 passes until none
    /// is refreshing and Excel has finished calculating. Once a pass finds something busy, each
    /// remaining query table in that pass adds a 50 ms sleep. Returns false after 20 passes or on
    /// any exception, logging both; a workbook with no query tables returns true after one pass.
    /// </summary>
    internal bool WaitForRefreshComplete(Workbook workbook)
    {
        try
        {
            Worksheet sheet = null;
            QueryTable query = null;
            int num = workbook.Sheets.Count;
            int num2 = 0;
            bool flag = true;
            int num3 = 0;
            while (flag && num3 < 20)
            {
                flag = false;
                for (int i = num; i >= 1; i--)
                {
                    sheet = workbook.Sheets[i] as Worksheet;
                    // Sheets that are not worksheets give null from the cast and are skipped.
                    if (sheet == null)
                    {
                        continue;
                    }
                    num2 = sheet.QueryTables.Count;
                    for (int j = 1; j <= num2; j++)
                    {
                        query = sheet.QueryTables.Item(j);
                        if (query.Refreshing || sheet.Application.CalculationState != XlCalculationState.xlDone)
                        {
                            flag = true;
                        }
                        if (flag)
                        {
                            Thread.Sleep(50);
                        }
                    }
                }
                num3++;
            }
            // num3 goes past 19 only when all 20 passes ran.
            if (num3 > 19)
            {
                Logger.Log(StringDecoder.DecodeText("ᒮᓡᓌᓎᓕᒻᓎᓏᓛᓎᓜᓑᒉᒻᓎᓝᓛᓒᓎᓜᒣᒉ") + workbook.Name + StringDecoder.DecodeText("ᒉᓏᓊᓒᓕᓎᓍᒉᓊᓏᓝᓎᓛᒉᒛᒙᒉᓊᓝᓝᓎᓖᓙᓝᓜ"));
                return false;
            }
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᓀᓊᓒᓝᒯᓘᓛᒻᓎᓏᓛᓎᓜᓑᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
            return false;
        }
        return true;
    }

    /// <summary>
    /// Each throwing read is retried, up to 100 tries with 50 ms pauses, about 5 s in all; -1 means
    /// every try failed.
    /// </summary>
    internal int GetRowCount(Worksheet sheet)
    {
        int result = 0;
        int num = -1;
        bool flag = false;
        while (!flag && result < 100)
        {
            try
            {
                result++;
                num = sheet.UsedRange.Cells.Rows.Count;
                flag = true;
            }
            catch
            {
                Thread.Sleep(50);
            }
        }
        return num;
    }

    /// <summary>
    /// Same retry as GetRowCount, applied to the column count.
    /// </summary>
    internal int GetColumnCount(Worksheet sheet)
    {
        int result = 0;
        int num = -1;
        bool flag = false;
        while (!flag && result < 100)
        {
            try
            {
                result++;
                num = sheet.UsedRange.Cells.Columns.Count;
                flag = true;
            }
            catch
            {
                Thread.Sleep(50);
            }
        }
        return num;
    }

    /// <summary>
    /// Close failures are swallowed so the release still happens; other errors are logged. Without
    /// quitApp the application stays running and excelApp is left untouched.
    /// </summary>
    internal void ShutdownExcel(bool quitApp, ref Worksheet sheet, ref Workbook workbook, ref Workbooks workbooks, ref ApplicationClass excelApp)
    {
        try
        {
            if (sheet != null)
            {
                this.ReleaseObject(sheet);
                sheet = null;
            }
            if (workbook != null)
            {
                try
                {
                    workbook.Close(false, Missing.Value, Missing.Value);
                }
                catch
                {
                }
                this.ReleaseObject(workbook);
                workbook = null;
            }
            if (workbooks != null)
            {
                try
                {
                    workbooks.Close();
                }
                catch
                {
                }
                this.ReleaseObject(workbooks);
                workbooks = null;
            }
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᒬᓕᓘᓜᓎᒼᓑᓎᓎᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
        }
        if (!quitApp)
        {
            return;
        }
        try
        {
            if (excelApp != null)
            {
                try
                {
                    excelApp.Quit();
                }
                catch
                {
                }
                this.ReleaseObject(excelApp);
                excelApp = null;
                // Forces a collection so wrappers that are no longer referenced can be finalized.
                GC.Collect();
            }
        }
        catch (Exception exception2)
        {
            Logger.Log(StringDecoder.DecodeText("ᒬᓕᓘᓜᓎᒮᓡᓌᓎᓕᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception2.ToString());
        }
    }

    internal void ReleaseObject(object obj)
    {
        try
        {
            if (obj != null)
            {
                // Lowers the wrapper's COM reference count; a failure is logged, not thrown.
                Marshal.ReleaseComObject(obj);
            }
        }
        catch (Exception exception)
        {
            Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓕᓕᓢᒬᓕᓎᓊᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
        }
    }

    /// <summary>
    /// Kills every process whose upper-cased name equals the string from DecodeText and whose main
    /// window title is empty, so instances with a titled window are left alone; a failed Kill is
    /// ignored.
    /// </summary>
    internal void KillStuckExcelProcesses()
    {
        Process[] processes = Process.GetProcesses();
        foreach (Process process in processes)
        {
            if (process.ProcessName.ToUpper() == StringDecoder.DecodeText("ᒮᓁᒬᒮᒵ") && process.MainWindowTitle == "")
            {
                try
                {
                    process.Kill();
                }
                catch
                {
                }
            }
        }
    }
}
