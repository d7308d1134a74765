/*
 * Turns text made of digit runs and keywords into numbers and combines two numbers with an
 * operation chosen by a matched word. The constructor fills a table of 13 operation words.
 * TryConsumeNumberWord and FindFirstNumberWord return a table index, and ApplyOperation uses that
 * index as its operation code. SplitAtKeyword splits text into a whole part and a fraction part.
 * ParseLargeNumber then reads the whole part one scaled group at a time through ParseGroup and
 * ParseUnits, which take the text by ref and cut off what they read, and ParseFraction reads the
 * fraction digits. Precision is kept in an application setting.
 */
using System;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;

[ComVisible(false)]
internal class SpokenNumberParser
{
	/// <summary>
	/// Order matters: the index of each entry is the operation code handled by ApplyOperation, and
	/// the matching methods try lower indices first.
	/// </summary>
	internal string[] NumberWords = new string[13];

	internal double Accumulator = 0;

	/// <summary>
	/// Stays 2 until LoadPrecision or SavePrecision replaces it.
	/// </summary>
	internal int Precision = 2;

	internal SpokenNumberParser()
	{
		this.NumberWords[0] = StringDecoder.DecodeText("ᓝᓒᓖᓎᓜ");
		this.NumberWords[1] = StringDecoder.DecodeText("ᓖᓞᓕᓝᓒᓙᓕᓒᓎᓍᒉᓋᓢ");
		this.NumberWords[2] = StringDecoder.DecodeText("ᓙᓕᓞᓜ");
		this.NumberWords[3] = StringDecoder.DecodeText("ᓊᓍᓍᓎᓍᒉᓝᓘ");
		this.NumberWords[4] = StringDecoder.DecodeText("ᓖᓒᓗᓞᓜ");
		this.NumberWords[5] = StringDecoder.DecodeText("ᓍᓒᓟᓒᓍᓎᓍᒉᓒᓗᓝᓘ");
		this.NumberWords[6] = StringDecoder.DecodeText("ᓝᓊᓔᓎᒉᓊᓠᓊᓢ");
		this.NumberWords[7] = StringDecoder.DecodeText("ᓍᓒᓟᓒᓍᓎᓍᒉᓋᓢ");
		this.NumberWords[8] = StringDecoder.DecodeText("ᓜᓞᓋᓝᓛᓊᓌᓝᓎᓍᒉᓏᓛᓘᓖ");
		this.NumberWords[9] = StringDecoder.DecodeText("ᓏᓛᓘᓖ");
		this.NumberWords[10] = StringDecoder.DecodeText("ᓙᓎᓛᓌᓎᓗᓝᒉᓘᓏ");
		this.NumberWords[11] = StringDecoder.DecodeText("ᓝᓑᓎᒉᓜᓚᓞᓊᓛᓎᒉᓛᓘᓘᓝᒉᓘᓏ");
		this.NumberWords[12] = StringDecoder.DecodeText("ᓒᓗᓝᓘ");
	}

	internal int LoadPrecision()
	{
		// Reads the stored setting with a default of 1, then clamps it to 0..9, so a stored 12
		// becomes 9 and -3 becomes 0.
		int num = (int)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᒪᒵᒭᓊᓝᓊ"), StringDecoder.DecodeText("ᒭᓎᓌᓒᓖᓊᓕᒹᓕᓊᓌᓎᓜ"), 1);
		this.Precision = Math.Max(0, num);
		this.Precision = Math.Min(9, this.Precision);
		// Writes the clamped value back, so an out-of-range stored value is corrected for later
		// reads.
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᒪᒵᒭᓊᓝᓊ"), StringDecoder.DecodeText("ᒭᓎᓌᓒᓖᓊᓕᒹᓕᓊᓌᓎᓜ"), this.Precision);
		return this.Precision;
	}

	/// <summary>
	/// A null spinner leaves both the field and the setting unchanged.
	/// </summary>
	internal void SavePrecision(NumericUpDown spinner)
	{
		if (spinner == null)
		{
			return ;
		}
		// The decimal value is cast to int, which drops any fraction, and is not clamped here the
		// way LoadPrecision clamps it.
		this.Precision = (int)spinner.Value;
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᒪᒵᒭᓊᓝᓊ"), StringDecoder.DecodeText("ᒭᓎᓌᓒᓖᓊᓕᒹᓕᓊᓌᓎᓜ"), this.Precision);
	}

	/// <summary>
	/// Returns the input only when it equals the constant exactly, using floating equality; any
	/// other value, even one very close, gives -1.
	/// </summary>
	internal double ValidateSentinel(double value)
	{
		double num = 3.1119470621198e+06;
		if (value == num)
		{
			return value;
		}
		return -1;
	}

	internal bool ContainsSymbol(string text)
	{
		string str = StringDecoder.DecodeText("ᒙᒚᒛᒜᒝᒞᒟᒠᒡᒢ");
		// True when any character of text is in the decoded character set, so the parsers call it
		// on one-character substrings to test a single character.
		return text.IndexOfAny(str.ToCharArray()) > -1;
	}

	internal bool TryConsumeNumberWord(ref string text, ref int wordIndex)
	{
		bool flag = false;
		int num = 0;
		// The first table entry that text starts with wins, so if one word is a prefix of another,
		// the lower index is the one taken.
		while (!flag && num < this.NumberWords.Length)
		{
			flag = text.IndexOf(this.NumberWords[num]) == 0;
			if (flag)
			{
				wordIndex = num;
				text = text.Remove(0, this.NumberWords[num].Length);
				// An empty char array trims whitespace, so the remaining text starts at the next
				// token.
				text = text.TrimStart(new char[0]);
				return true;
			}
			else
			{
				num++;
			}
		}
		return false;
	}

	internal bool FindFirstNumberWord(string text, ref int position, ref int wordIndex)
	{
		// Both outputs start at int.MaxValue, so a false return leaves them there.
		position = 0x7fffffff;
		wordIndex = 0x7fffffff;
		int num = -1;
		int num1 = 0;
		while (num1 < this.NumberWords.Length)
		{
			num = text.IndexOf(this.NumberWords[num1]);
			// The strict less-than keeps the lower table index when two words start at the same
			// position.
			if (num > -1 && num < position)
			{
				position = num;
				wordIndex = num1;
			}
			num1++;
		}
		return position < 0x7fffffff;
	}

	internal bool TryConsumeWord(ref string text)
	{
		if (text.IndexOf(StringDecoder.DecodeText("ᓕᓊᓜᓝ")) != 0)
		{
			return false;
		}
		// Removes four characters, but only after confirming that text begins with the keyword.
		text = text.Remove(0, 4);
		text = text.TrimStart(new char[0]);
		return true;
	}

	internal bool SplitAtKeyword(string text, ref string before, ref string after)
	{
		before = StringDecoder.DecodeText("");
		after = StringDecoder.DecodeText("");
		// Empty text returns false with both outputs empty; any other text returns true.
		if (text == StringDecoder.DecodeText(""))
		{
			return false;
		}
		int length = text.Length;
		int num = text.IndexOf(StringDecoder.DecodeText("ᓙᓘᓒᓗᓝ"));
		if (num <= -1)
		{
			before = text;
			after = StringDecoder.DecodeText("");
		}
		else
		{
			// The whole part stops one character before the keyword, dropping that character;
			// after is taken from five characters past the keyword start. For length 10 with the
			// keyword at 4, before is Substring(0,3) and after is Substring(9,1).
			before = text.Substring(0, Math.Max(0, num - 1));
			after = text.Substring(Math.Min(num + 5, length), length - (num + 5));
			before = before.Trim();
			after = after.Trim();
		}
		return true;
	}

	internal double ParseLargeNumber(string text)
	{
		double num = 0;
		if (text.Length == 0)
		{
			return 0;
		}
		// Groups are tried from the largest multiplier down. A group whose keyword is absent adds
		// 0 and leaves text unchanged, so the next group still sees all of it.
		num = num + this.ParseGroup(ref text, StringDecoder.DecodeText("ᓚᓞᓒᓗᓝᓒᓕᓕᓒᓘᓗ")) * 1E+18;
		if (text == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref text, StringDecoder.DecodeText("ᓚᓞᓊᓍᓛᓒᓕᓕᓒᓘᓗ")) * 1E+15;
		if (text == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref text, StringDecoder.DecodeText("ᓝᓛᓒᓕᓕᓒᓘᓗ")) * 1E+12;
		if (text == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref text, StringDecoder.DecodeText("ᓋᓒᓕᓕᓒᓘᓗ")) * 1E+09;
		if (text == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref text, StringDecoder.DecodeText("ᓖᓒᓕᓕᓒᓘᓗ")) * 1E+06;
		if (text == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref text, StringDecoder.DecodeText("ᓝᓑᓘᓞᓜᓊᓗᓍ")) * 1000;
		if (text == StringDecoder.DecodeText(""))
		{
			return num;
		}
		// Leftover text with no group found yet is read by ParseUnits. Otherwise ParseGroup with
		// an empty keyword reads to the end, so 3 groups of 1000 plus a tail of 25 gives 3025.
		if (num == 0)
		{
			num = this.ParseUnits(ref text);
		}
		else
		{
			num += this.ParseGroup(ref text, StringDecoder.DecodeText(""));
		}
		return num;
	}

	internal double ParseGroup(ref string text, string keyword)
	{
		double num = 0;
		string str = StringDecoder.DecodeText("");
		int length = 0;
		if (text.Length == 0)
		{
			return 0;
		}
		// An empty keyword bounds the scan by the whole text. A keyword that is not found returns
		// 0 without consuming anything.
		if (keyword == StringDecoder.DecodeText(""))
		{
			length = text.Length;
		}
		else
		{
			length = text.IndexOf(keyword);
		}
		if (length < 0)
		{
			return 0;
		}
		int num1 = 0;
		while (true)
		{
			// Collects one run of symbol characters before the bound. Each run is converted on its
			// own and added, so the runs 20 and 5 sum to 25.
			while (num1 < length)
			{
				if (!this.ContainsSymbol(text.Substring(num1, 1)))
				{
					break;
				}
				str = string.Concat(str, text.Substring(num1, 1));
				num1++;
			}
			str = str.TrimStart(new char[0]);
			str = str.TrimEnd(new char[0]);
			try
			{
				if (str.Length > 0)
				{
					// Converts through float, so values longer than about seven significant digits
					// lose precision. A run that fails to convert is logged and adds nothing.
					num = num + (double)Convert.ToSingle(str);
				}
			}
			catch (Exception exception)
			{
				Logger.Log(StringDecoder.DecodeText("ᒹᓊᓛᓜᓎᓀᓑᓘᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
			}
			str = StringDecoder.DecodeText("");
			while (num1 < length && text.Substring(num1, 1) == StringDecoder.DecodeText("ᒉ"))
			{
				num1++;
			}
			// The loop ends at the bound or at the first character after separators that is not a
			// symbol.
			if (num1 >= length || !this.ContainsSymbol(text.Substring(num1, 1)))
			{
				break;
			}
		}
		// Text is cut at the scan position plus the keyword length and then trimmed, so the next
		// group starts after this one.
		int length1 = num1 + keyword.Length;
		int num2 = text.Length - length1;
		text = text.Substring(length1, num2);
		text = text.Trim();
		return num;
	}

	internal double ParseUnits(ref string text)
	{
		bool flag = true;
		float single = 0;
		string str = StringDecoder.DecodeText("");
		if (text.Length == 0)
		{
			return 0;
		}
		int num = 0;
		int num1 = 0;
		while (true)
		{
			while (num1 < text.Length)
			{
				if (!this.ContainsSymbol(text.Substring(num1, 1)))
				{
					break;
				}
				str = string.Concat(str, text.Substring(num1, 1));
				num1++;
			}
			str = str.TrimStart(new char[0]);
			str = str.TrimEnd(new char[0]);
			try
			{
				if (str.Length > 0)
				{
					// Single-character runs are joined as decimal digits while flag is true. The
					// runs 2 and 5 give 2*10+5 = 25. The first longer run clears flag, and from
					// then on every run is added instead.
					if (str.Length != 1 || !flag)
					{
						flag = false;
						single = single + Convert.ToSingle(str);
					}
					else
					{
						single = single * 10 + Convert.ToSingle(str);
					}
				}
			}
			catch (Exception exception)
			{
				Logger.Log(StringDecoder.DecodeText("ᒹᓊᓛᓜᓎᓀᓑᓘᓕᓎᒼᓎᓛᓒᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
			}
			str = StringDecoder.DecodeText("");
			while (num1 < text.Length && text.Substring(num1, 1) == StringDecoder.DecodeText("ᒉ"))
			{
				num1++;
			}
			if (num1 >= text.Length || !this.ContainsSymbol(text.Substring(num1, 1)))
			{
				break;
			}
		}
		int length = text.Length - num1;
		// Keeps only the text after the last character read.
		text = text.Substring(num1, length);
		text = text.Trim();
		return (double)single;
	}

	internal double ParseFraction(string text)
	{
		if (text == StringDecoder.DecodeText(""))
		{
			return 0;
		}
		// Separator characters are removed first, so the fraction digits are read as one run.
		string str = text.Replace(StringDecoder.DecodeText("ᒉ"), StringDecoder.DecodeText(""));
		double single = 0;
		double single1 = 0;
		int num = 0;
		int num1 = 0;
		while (num < str.Length && this.ContainsSymbol(str.Substring(num, 1)))
		{
			num1++;
			single1 = Convert.ToDouble(str.Substring(num, 1));
			// The k-th leading digit is divided by 10 k times, so 25 gives 0.2 + 0.05 = 0.25.
			// Reading stops at the first non-symbol character.
			for (int i = 0; i < num1; i++)
			{
				single1 = single1 / 10;
			}
			single = single + single1;
			num++;
		}
		return single;
	}

	/// <summary>
	/// The operation indexes NumberWords. Indices 5 and 12 divide second by first, and 8 and 9 subtract in
	/// reverse. Unknown indices return 0 with an empty message.
	/// </summary>
	internal double ApplyOperation(double first, double second, int operation, ref string message)
	{
		// Clearing message first means a message left from an earlier call does not carry over
		// when this call succeeds.
		message = StringDecoder.DecodeText("");
		double single = 0;
		int num = operation;
		switch (num)
		{
			case 0:
			{
				single = first * second;
				break;
			}
			case 1:
			{
				single = first * second;
				break;
			}
			case 2:
			{
				single = first + second;
				break;
			}
			case 3:
			{
				single = first + second;
				break;
			}
			case 4:
			{
				// Codes 4 and 6 both compute first minus second, unlike codes 8 and 9.
				single = first - second;
				break;
			}
			case 5:
			{
				if (first != 0)
				{
					single = second / first;
					break;
				}
				else
				{
					// On failure the result is 0 and message tells why, so callers must
					// check message and not the value.
					message = StringDecoder.DecodeText("ᓜᓘᓛᓛᓢᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓒᓟᓒᓍᓎᒉᓋᓢᒉᓣᓎᓛᓘ");
					single = 0;
					break;
				}
			}
			case 6:
			{
				single = first - second;
				break;
			}
			case 7:
			{
				// Code 7 divides first by second, the opposite order from codes 5 and 12, so here
				// the zero check is on second.
				if (second != 0)
				{
					single = first / second;
					break;
				}
				else
				{
					message = StringDecoder.DecodeText("ᓜᓘᓛᓛᓢᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓒᓟᓒᓍᓎᒉᓋᓢᒉᓣᓎᓛᓘ");
					single = 0;
					break;
				}
			}
			case 8:
			{
				single = second - first;
				break;
			}
			case 9:
			{
				single = second - first;
				break;
			}
			case 10:
			{
				// first percent of second, so 50 and 200 give 100.
				single = first * 0.01 * second;
				break;
			}
			case 11:
			{
				// Only the first number is used. A negative value reports an error instead of returning NaN.
				if (first < 0)
				{
					message = StringDecoder.DecodeText("ᓜᓘᓛᓛᓢᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓘᒉᓝᓑᓎᒉᓜᓚᓞᓊᓛᓎᒉᓛᓘᓘᓝᒉᓘᓏᒉᓊᒉᓗᓎᓐᓊᓝᓒᓟᓎᒉᓗᓞᓖᓋᓎᓛ");
					single = 0;
					break;
				}
				else
				{
					single = Math.Sqrt(first);
					break;
				}
			}
			case 12:
			{
				if (first != 0)
				{
					single = second / first;
					break;
				}
				else
				{
					message = StringDecoder.DecodeText("ᓜᓘᓛᓛᓢᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓒᓟᓒᓍᓎᒉᓋᓢᒉᓣᓎᓛᓘ");
					single = 0;
					break;
				}
			}
			default:
			{
				single = 0;
				break;
			}
		}
		return single;
	}

	internal string ExpandShorthand(string text)
	{
		string str = text;
		bool flag = false;
		bool flag1 = false;
		int num = 0;
		string str1 = StringDecoder.DecodeText("ᒙᒚᒛᒜᒝᒞᒟᒠᒡᒢᒗᒔᒖ");
		try
		{
			// Passes only when every character is in the allowed set or is the marker letter
			// (matched without regard to case), and the marker appears exactly once. A second
			// marker sets flag1 and fails the check.
			while (!flag1 && num < str.Length)
			{
				if (str.Substring(num, 1).ToLower() != StringDecoder.DecodeText("ᓎ"))
				{
					flag1 = str.Substring(num, 1).IndexOfAny(str1.ToCharArray()) == -1;
				}
				else
				{
					flag1 = flag;
					flag = true;
				}
				num++;
			}
			// If the check fails, the input is returned unchanged.
			if (!flag1 && flag)
			{
				str = StringDecoder.DecodeText("");
				int num1 = 0;
				int num2 = text.Length;
				while (num1 < num2)
				{
					// Three characters are replaced by decoded words. Every other character is
					// copied with the separator appended, so each token is separated the way
					// ParseGroup expects.
					if (text.Substring(num1, 1) != StringDecoder.DecodeText("ᒗ"))
					{
						if (text.Substring(num1, 1) != StringDecoder.DecodeText("ᒔ"))
						{
							if (text.Substring(num1, 1) != StringDecoder.DecodeText("ᒖ"))
							{
								str = string.Concat(str, text.Substring(num1, 1));
								str = string.Concat(str, StringDecoder.DecodeText("ᒉ"));
							}
							else
							{
								str = str + StringDecoder.DecodeText("ᓖᓒᓗᓞᓜᒉ");
							}
						}
						else
						{
							str = str + StringDecoder.DecodeText("ᓙᓕᓞᓜᒉ");
						}
					}
					else
					{
						str = str + StringDecoder.DecodeText("ᓙᓘᓒᓗᓝᒉ");
					}
					num1++;
				}
			}
		}
		catch (Exception exception)
		{
			// After a logged exception the method returns whatever str held at that point, which
			// may be only partly built.
			Logger.Log(StringDecoder.DecodeText("ᒬᓘᓗᓟᓎᓛᓝᒮᓗᓐᓒᓗᓎᓎᓛᓒᓗᓐᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
		}
		return str;
	}
}
