using System;
using System.IO;

/// <summary>
/// The program's log: one time-stamped line a call, written to Log.txt in Folder while logging is on
/// (the main window sets Enabled from its logging options). Lines are buffered; Flush writes them out and
/// Close closes the file, which the next line opens again.
/// </summary>
internal class Logger
{
	internal static bool Enabled;

	internal static string Folder = AppResources.DataFolder;

	internal static readonly object Sync = new object();

	internal static StreamWriter Writer;

	internal static string FilePath
	{
		get { return Path.Combine(Folder, "Log.txt"); }
	}

	internal static void Log(string text)
	{
		if (!Enabled)
			return;
		lock (Sync)
		{
			try
			{
				if (Writer == null)
				{
					Directory.CreateDirectory(Folder);
					Writer = new StreamWriter(FilePath, true);
				}
				Writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + text);
			}
			catch (IOException)
			{
				// A log that can't be written must not stop the program.
			}
		}
	}

	internal void WriteSeparator()
	{
		Log(new string('-', 60));
	}

	/// <summary>Writes the buffered lines to the file.</summary>
	internal void Flush()
	{
		lock (Sync)
		{
			if (Writer != null)
				Writer.Flush();
		}
	}

	/// <summary>Closes the file; the next line opens it again.</summary>
	internal void Close()
	{
		lock (Sync)
		{
			if (Writer != null)
				Writer.Close();
			Writer = null;
		}
	}
}
