using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace BRALERIX.Tests
{
	public class PanelTests
	{
		// The options key HotkeyControl keeps its hotkeys under (scrambled as in the code).
		static readonly string OptionsKey = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ");

		static void DeleteOption(string name)
		{
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(OptionsKey, true))
				if (key != null)
					key.DeleteValue(name, false);
		}

		[Fact]
		public void AChangedHotkeyIsSavedAndLoadsBackIntoANewControl()
		{
			string name = "TestHotkey" + Guid.NewGuid().ToString("N");
			try
			{
				HotkeyControl first = new HotkeyControl(name);
				first.LoadFromRegistry((int)(Keys.Alt | Keys.M), name);
				Assert.Equal(Keys.Alt | Keys.M, first.Hotkey);
				// A change in the panel registers (not possible here: logged) and saves the new key.
				first.CtrlChecked = true;
				Assert.Equal((int)(Keys.Control | Keys.Alt | Keys.M), int.Parse(AppResources.ReadSetting(OptionsKey, name, 0).ToString()));

				HotkeyControl second = new HotkeyControl(name);
				second.LoadFromRegistry((int)Keys.F, name);
				Assert.Equal(Keys.Control | Keys.Alt | Keys.M, second.Hotkey);
				Assert.Equal(3, second.Modifiers);
			}
			finally
			{
				DeleteOption(name);
			}
		}

		[Fact]
		public void StoredHotkeysParseIntoTheKeyAndModifiersRegisterHotKeyTakes()
		{
			string name = "TestHotkey" + Guid.NewGuid().ToString("N");
			try
			{
				HotkeyControl control = new HotkeyControl(name);
				// A stored digit key without modifiers.
				AppResources.WriteSetting(OptionsKey, name, ((int)Keys.D5).ToString());
				control.LoadFromRegistry((int)Keys.A, name);
				Assert.Equal(Keys.D5, control.Hotkey);
				Assert.Equal((byte)'5', control.GetKeyLetter(control.Hotkey));
				Assert.Equal((byte)'5', control.GetKeyLetter(Keys.D5 | Keys.Shift));
				Assert.Equal((byte)'K', control.GetKeyLetter(Keys.K | Keys.Control | Keys.Alt));
				Assert.Equal(6, control.GetModifierBits(Keys.K | Keys.Control | Keys.Shift));

				// A stored value that is not a number leaves the default in force.
				AppResources.WriteSetting(OptionsKey, name, "not a key");
				HotkeyControl other = new HotkeyControl(name);
				other.LoadFromRegistry((int)(Keys.Shift | Keys.D7), name);
				Assert.Equal(Keys.Shift | Keys.D7, other.Hotkey);
			}
			finally
			{
				DeleteOption(name);
			}
		}

		[Fact]
		public void AudioDeviceLookupsGiveZeroWithoutTheNativeLibrary()
		{
			SafeRunner runner = new SafeRunner();
			Assert.Equal(0, runner.TryRunPrimary("Speakers"));
			Assert.Equal(0, runner.TryRunSecondary("Microphone"));
		}

		[Fact]
		public void TheBarPaintsTheDarkToneOverTheLightOne()
		{
			TwoToneBar bar = new TwoToneBar();
			bar.Height = 4;
			bar.PrimaryColor = Color.White;
			bar.SecondaryColor = Color.Black;
			using (Bitmap bitmap = new Bitmap(bar.Width, bar.Height))
			{
				bar.DrawToBitmap(bitmap, new Rectangle(0, 0, bar.Width, bar.Height));
				Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(50, 1).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(50, 2).ToArgb());

				bar.TwoTone = false;
				bar.DrawToBitmap(bitmap, new Rectangle(0, 0, bar.Width, bar.Height));
				Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(50, 1).ToArgb());
			}
		}
	}
}
