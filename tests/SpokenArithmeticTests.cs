using Xunit;

// Texts are compared with Assert.True, so that a failure prints no decoded text.
#pragma warning disable xUnit2009

namespace BRALERIX.Tests
{
	public class SpokenArithmeticTests
	{
		/// <summary>A spoken sum as rule 3000 of the grammar takes it: an opening word of the rule, then the words.</summary>
		static string Sum(params string[] words)
		{
			return StringDecoder.DecodeText("ᒬᓊᓕᓌᓞᓕᓊᓝᓎ") + " " + string.Join(" ", words);
		}

		[Fact]
		public void ASpokenDecimalAndALargeProductAreAnsweredAtTheStoredPrecision()
		{
			MainWindowTests.Run((form, spoken) =>
			{
				string[] operations = form.SpokenNumberParserInstance.NumberWords;
				form.DataViewHostInstance.LevelUpDown.Value = 1;
				form.PrimaryRecoContext.EmulateRecognition("Zorby");

				form.PrimaryRecoContext.EmulateRecognition(Sum("7", StringDecoder.DecodeText("ᓙᓘᓒᓗᓝ"), "5", operations[7], "4"));
				Assert.True(form.LastCommandHeard == (1.9).ToString());
				Assert.True(spoken.ToString().Contains(form.LastCommandHeard));

				// The spinner turned up and back again keeps its last value.
				form.DataViewHostInstance.LevelUpDown.Value = 4;
				form.DataViewHostInstance.LevelUpDown.Value = 1;
				form.PrimaryRecoContext.EmulateRecognition(Sum("7", StringDecoder.DecodeText("ᓙᓘᓒᓗᓝ"), "5", operations[7], "4"));
				Assert.True(form.LastCommandHeard == (1.9).ToString());

				form.PrimaryRecoContext.EmulateRecognition(Sum("3", StringDecoder.DecodeText("ᓝᓛᓒᓕᓕᓒᓘᓗ"), operations[0], "200", StringDecoder.DecodeText("ᓝᓑᓘᓞᓜᓊᓗᓍ")));
				Assert.True(form.LastCommandHeard == "6 E " + StringDecoder.DecodeText("ᓙᓕᓞᓜᒉ") + "1 7 ");
				Assert.True(spoken.ToString().Contains(form.LastCommandHeard.Trim()));
			});
		}

		[Fact]
		public void EachFormTheGrammarBuildsIsReadInTurn()
		{
			MainWindowTests.Run((form, spoken) =>
			{
				string[] operations = form.SpokenNumberParserInstance.NumberWords;
				form.DataViewHostInstance.LevelUpDown.Value = 2;
				form.PrimaryRecoContext.EmulateRecognition("Zorby");

				// The root term first takes the number after it; a term naming the last answer reads it.
				form.PrimaryRecoContext.EmulateRecognition(Sum(operations[11], "16"));
				Assert.True(form.LastCommandHeard == "4");
				form.PrimaryRecoContext.EmulateRecognition(Sum(StringDecoder.DecodeText("ᓝᓑᓊᓝᒉᓊᓗᓜᓠᓎᓛ"), operations[2], "6"));
				Assert.True(form.LastCommandHeard == "10");

				// A sign term, the linking word after a scale word, two operations, and the number term.
				form.PrimaryRecoContext.EmulateRecognition(Sum(StringDecoder.DecodeText("ᓗᓎᓐᓊᓝᓒᓟᓎ"), "5", operations[0], "3"));
				Assert.True(form.LastCommandHeard == "-15");
				form.PrimaryRecoContext.EmulateRecognition(Sum("3", StringDecoder.DecodeText("ᓝᓑᓘᓞᓜᓊᓗᓍ"), StringDecoder.DecodeText("ᓊᓗᓍ"), "20", operations[2], "1"));
				Assert.True(form.LastCommandHeard == "3021");
				form.PrimaryRecoContext.EmulateRecognition(Sum("2", operations[2], "3", operations[0], "4"));
				Assert.True(form.LastCommandHeard == "20");
				form.PrimaryRecoContext.EmulateRecognition(Sum(StringDecoder.DecodeText("ᓝᓑᓎᒉᓗᓞᓖᓋᓎᓛᒉᓙᓒᓎ"), operations[0], "2"));
				Assert.True(form.LastCommandHeard == (6.28).ToString());
			});
		}

		[Fact]
		public void ADivisionByZeroSaysTheParsersMessage()
		{
			MainWindowTests.Run((form, spoken) =>
			{
				form.PrimaryRecoContext.EmulateRecognition("Zorby");
				form.PrimaryRecoContext.EmulateRecognition(Sum("5", form.SpokenNumberParserInstance.NumberWords[7], "0"));

				Assert.True(form.LastCommandHeard == StringDecoder.DecodeText("ᓜᓘᓛᓛᓢᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓒᓟᓒᓍᓎᒉᓋᓢᒉᓣᓎᓛᓘ"));
				Assert.True(spoken.ToString().Contains(form.LastCommandHeard));
			});
		}
	}
}
