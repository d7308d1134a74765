using System;
using System.IO;
using Xunit;

namespace BRALERIX.Tests
{
	public class HelperTests
	{
		[Fact]
		public void SettingsRoundTripThroughTheRegistry()
		{
			string key = "Software\\BRALERIX.Tests\\" + Guid.NewGuid().ToString("N");
			Assert.Equal("", AppResources.ReadSetting(key, "Name", 0));
			Assert.Equal(1, AppResources.ReadSetting(key, "Precision", 1));

			AppResources.WriteSetting(key, "Name", "Ada");
			AppResources.WriteSetting(key, "Precision", (object)4);
			AppResources.WriteSetting(key, "Secret", AppResources.EncodeValue("sip:ada@example.test", false));

			Assert.Equal("Ada", AppResources.ReadSetting(key, "Name", 0));
			Assert.Equal(4, AppResources.ReadSetting(key, "Precision", 1));
			string stored = (string)AppResources.ReadSetting(key, "Secret", 0);
			Assert.NotEqual("sip:ada@example.test", stored);
			Assert.Equal("sip:ada@example.test", AppResources.euw(stored, false));
			Assert.Equal("", AppResources.euw(stored, true));
		}

		[Fact]
		public void LogLinesReachTheLogFileOnlyWhileLoggingIsOn()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Logger.Folder = folder;
			try
			{
				Logger.Enabled = false;
				Logger.Log("while off");
				ErrorLogger.Log("error while off");
				Logger.Enabled = true;
				Logger.Log("recognizer started");
				ErrorLogger.Log("no audio device");
				new Logger().Close();

				string log = File.ReadAllText(folder + "Log.txt");
				Assert.Contains("recognizer started", log);
				Assert.DoesNotContain("while off", log);
				Assert.Contains("no audio device", File.ReadAllText(folder + "ErrorLog.txt"));
			}
			finally
			{
				Logger.Enabled = false;
				Logger.Folder = AppResources.DataFolder;
			}
		}

		[Fact]
		public void HelpResolvesThePageInTheHelpFolder()
		{
			Assert.Equal(AppResources.HelpFolder + "speech_settings.htm", AppResources.ShowHelpTopic("speech_settings.htm"));
		}

		[Fact]
		public void MissingDataFilesAreWrittenOnlyWhenShipped()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Assert.False(AppResources.EnsureDataFile(folder, "NotShipped.xml", "Data"));
			Assert.True(AppResources.EnsureFolder(folder));
			File.WriteAllText(folder + "Presets.xml", "<Presets />");
			Assert.True(AppResources.EnsureDataFile(folder, "Presets.xml", "Data"));
		}
	}
}
