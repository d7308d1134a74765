using System;
using System.IO;

/// <summary>
/// The program's error log: ErrorLog.txt beside the log, written at once while logging is on.
/// </summary>
internal class ErrorLogger
{
	internal static void Log(string text)
	{
		if (!Logger.Enabled)
			return;
		lock (Logger.Sync)
		{
			try
			{
				Directory.CreateDirectory(Logger.Folder);
				File.AppendAllText(Path.Combine(Logger.Folder, "ErrorLog.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text + Environment.NewLine);
			}
			catch (IOException)
			{
				// A log that can't be written must not stop the program.
			}
		}
	}
}
