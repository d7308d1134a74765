using System.Windows.Forms;
using Xunit;

namespace BRALERIX.Tests
{
	public class SpeechTests
	{
		[Fact]
		public void SpokenNumbersBecomeValues()
		{
			SpokenNumberParser parser = new SpokenNumberParser();
			string units = "1 2";
			Assert.Equal(12, parser.ParseUnits(ref units));
			Assert.Equal(23, parser.ParseLargeNumber("20 3"));
			Assert.Equal(0.25, parser.ParseFraction("2 5"), 10);
			string error = null;
			Assert.Equal(100, parser.ApplyOperation(50, 200, 10, ref error));
			Assert.Equal("", error);
		}

		[Fact]
		public void DivisionByZeroAnswersWithAMessageNotAValue()
		{
			SpokenNumberParser parser = new SpokenNumberParser();
			string error = null;
			Assert.Equal(0, parser.ApplyOperation(0, 8, 5, ref error));
			Assert.NotEqual("", error);
			Assert.Equal(4, parser.ApplyOperation(2, 8, 5, ref error));
		}

		[Fact]
		public void StoredPrecisionIsClampedAndWrittenBack()
		{
			SpokenNumberParser parser = new SpokenNumberParser();
			parser.SavePrecision(new NumericUpDown { Value = 15 });
			Assert.Equal(9, parser.LoadPrecision());
			Assert.Equal(9, new SpokenNumberParser().LoadPrecision());
		}

		[Fact]
		public void ChosenVoiceAndRateComeBackNextTime()
		{
			VoiceRegistryStore store = new VoiceRegistryStore();
			store.VoiceKeyNames.Add("VoiceA");
			store.VoiceKeyNames.Add("VoiceB");
			ComboBox voices = Combo(2), rates = Combo(21);
			voices.SelectedIndex = 1;
			rates.SelectedIndex = 13;
			store.SaveSelections(ref voices, ref rates);

			VoiceRegistryStore next = new VoiceRegistryStore();
			next.VoiceKeyNames.AddRange(store.VoiceKeyNames);
			ComboBox voices2 = Combo(2), rates2 = Combo(21);
			next.RestoreSelections(ref voices2, ref rates2);
			Assert.Equal(1, voices2.SelectedIndex);
			Assert.Equal("VoiceB", next.SelectedVoiceName);
			Assert.Equal(13, rates2.SelectedIndex);
			Assert.Equal("3", AppResources.ReadSetting("Software\\BRALERIX", "TTSSpeed", 0));
		}

		static ComboBox Combo(int items)
		{
			ComboBox combo = new ComboBox();
			for (int i = 0; i < items; i++) combo.Items.Add("item " + i);
			return combo;
		}
	}
}
