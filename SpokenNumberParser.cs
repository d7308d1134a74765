using System;
using System.Runtime.InteropServices;
using System.Web;
using System.Web.Services;
using System.Windows.Forms;

[ComVisible(false)]
internal class SpokenNumberParser
{
	internal string[] NumberWords = new string[13];

	internal double Accumulator = 0;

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
		// The default of 1 is used when no stored value exists.
		int num = (int)AppResources.ReadSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᒪᒵᒭᓊᓝᓊ"), StringDecoder.DecodeText("ᒭᓎᓌᓒᓖᓊᓕᒹᓕᓊᓌᓎᓜ"), 1);
		// Clamped to 0..9 and written back so that the stored value always stays in range.
		this.Precision = Math.Max(0, num);
		this.Precision = Math.Min(9, this.Precision);
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᒪᒵᒭᓊᓝᓊ"), StringDecoder.DecodeText("ᒭᓎᓌᓒᓖᓊᓕᒹᓕᓊᓌᓎᓜ"), this.Precision);
		return this.Precision;
	}

	internal void SavePrecision(NumericUpDown A_1)
	{
		if (A_1 == null)
		{
			return ;
		}
		// The cast truncates any fractional part of the control value.
		this.Precision = (int)A_1.Value;
		AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜᓅᒹᒪᒵᒭᓊᓝᓊ"), StringDecoder.DecodeText("ᒭᓎᓌᓒᓖᓊᓕᒹᓕᓊᓌᓎᓜ"), this.Precision);
	}

	internal double ValidateSentinel(double A_1)
	{
		double num = 3.1119470621198e+06;
		// Exact floating-point equality: any other value, including a near match, gives -1.
		if (A_1 == num)
		{
			return A_1;
		}
		return -1;
	}

	internal bool ContainsSymbol(string A_1)
	{
		string str = StringDecoder.DecodeText("ᒙᒚᒛᒜᒝᒞᒟᒠᒡᒢ");
		return A_1.IndexOfAny(str.ToCharArray()) > -1;
	}

	internal bool TryConsumeNumberWord(ref string A_1, ref int A_2)
	{
		bool flag = false;
		int num = 0;
		// The first entry that matches at the start wins. Because of this, a word that is a prefix
		// of another must come after the longer one in NumberWords.
		while (!flag && num < this.NumberWords.Length)
		{
			flag = A_1.IndexOf(this.NumberWords[num]) == 0;
			if (flag)
			{
				A_2 = num;
				A_1 = A_1.Remove(0, this.NumberWords[num].Length);
				// An empty char array trims whitespace.
				A_1 = A_1.TrimStart(new char[0]);
				return true;
			}
			else
			{
				num++;
			}
		}
		return false;
	}

	internal bool FindFirstNumberWord(string A_1, ref int A_2, ref int A_3)
	{
		A_2 = 0x7fffffff;
		A_3 = 0x7fffffff;
		int num = -1;
		int num1 = 0;
		while (num1 < this.NumberWords.Length)
		{
			num = A_1.IndexOf(this.NumberWords[num1]);
			// The earliest position wins. On equal positions the lower index is kept. When nothing
			// matches, both outputs stay int.MaxValue and the method returns false.
			if (num > -1 && num < A_2)
			{
				A_2 = num;
				A_3 = num1;
			}
			num1++;
		}
		return A_2 < 0x7fffffff;
	}

	internal bool TryConsumeWord(ref string A_1)
	{
		if (A_1.IndexOf(StringDecoder.DecodeText("ᓕᓊᓜᓝ")) != 0)
		{
			return false;
		}
		// The 4 here is tied to the length of the literal checked above.
		A_1 = A_1.Remove(0, 4);
		A_1 = A_1.TrimStart(new char[0]);
		return true;
	}

	internal bool SplitAtKeyword(string A_1, ref string A_2, ref string A_3)
	{
		A_2 = StringDecoder.DecodeText("");
		A_3 = StringDecoder.DecodeText("");
		if (A_1 == StringDecoder.DecodeText(""))
		{
			return false;
		}
		int length = A_1.Length;
		int num = A_1.IndexOf(StringDecoder.DecodeText("ᓙᓘᓒᓗᓝ"));
		if (num <= -1)
		{
			A_2 = A_1;
			A_3 = StringDecoder.DecodeText("");
		}
		else
		{
			// The num - 1 also drops the character just before the keyword, which is expected to
			// be a space.
			A_2 = A_1.Substring(0, Math.Max(0, num - 1));
			// Skips five characters, the length of the keyword literal. Both lengths must change
			// together.
			A_3 = A_1.Substring(Math.Min(num + 5, length), length - (num + 5));
			A_2 = A_2.Trim();
			A_3 = A_3.Trim();
		}
		return true;
	}

	internal double ParseLargeNumber(string A_1)
	{
		double num = 0;
		if (A_1.Length == 0)
		{
			return 0;
		}
		// Groups are read largest scale first, and each call consumes the text up to and including
		// its scale word. A group whose word is absent adds 0 and leaves the text untouched, so "3
		// <scale 1E+06 word> 20" gives 3E+06 + 20.
		num = num + this.ParseGroup(ref A_1, StringDecoder.DecodeText("ᓚᓞᓒᓗᓝᓒᓕᓕᓒᓘᓗ")) * 1E+18;
		if (A_1 == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref A_1, StringDecoder.DecodeText("ᓚᓞᓊᓍᓛᓒᓕᓕᓒᓘᓗ")) * 1E+15;
		if (A_1 == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref A_1, StringDecoder.DecodeText("ᓝᓛᓒᓕᓕᓒᓘᓗ")) * 1E+12;
		if (A_1 == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref A_1, StringDecoder.DecodeText("ᓋᓒᓕᓕᓒᓘᓗ")) * 1E+09;
		if (A_1 == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref A_1, StringDecoder.DecodeText("ᓖᓒᓕᓕᓒᓘᓗ")) * 1E+06;
		if (A_1 == StringDecoder.DecodeText(""))
		{
			return num;
		}
		num = num + this.ParseGroup(ref A_1, StringDecoder.DecodeText("ᓝᓑᓘᓞᓜᓊᓗᓍ")) * 1000;
		if (A_1 == StringDecoder.DecodeText(""))
		{
			return num;
		}
		// With no scale group found, the whole text is read as plain units. Otherwise the
		// remainder is summed up to the end of the text.
		if (num == 0)
		{
			num = this.ParseUnits(ref A_1);
		}
		else
		{
			num += this.ParseGroup(ref A_1, StringDecoder.DecodeText(""));
		}
		return num;
	}

	internal double ParseGroup(ref string A_1, string A_2)
	{
		double num = 0;
		string str = StringDecoder.DecodeText("");
		int length = 0;
		if (A_1.Length == 0)
		{
			return 0;
		}
		if (A_2 == StringDecoder.DecodeText(""))
		{
			length = A_1.Length;
		}
		else
		{
			length = A_1.IndexOf(A_2);
		}
		if (length < 0)
		{
			return 0;
		}
		int num1 = 0;
		while (true)
		{
			while (num1 < length)
			{
				if (!this.ContainsSymbol(A_1.Substring(num1, 1)))
				{
					break;
				}
				str = string.Concat(str, A_1.Substring(num1, 1));
				num1++;
			}
			str = str.TrimStart(new char[0]);
			str = str.TrimEnd(new char[0]);
			try
			{
				if (str.Length > 0)
				{
					// Space-separated tokens are summed, so "20 3" gives 23. Conversion goes
					// through float, so large groups lose precision.
					num = num + (double)Convert.ToSingle(str);
				}
			}
			catch (Exception exception)
			{
				Logger.Log(StringDecoder.DecodeText("ᒹᓊᓛᓜᓎᓀᓑᓘᓕᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
			}
			str = StringDecoder.DecodeText("");
			while (num1 < length && A_1.Substring(num1, 1) == StringDecoder.DecodeText("ᒉ"))
			{
				num1++;
			}
			if (num1 >= length || !this.ContainsSymbol(A_1.Substring(num1, 1)))
			{
				break;
			}
		}
		// Skips past the scale word. When the word is empty this is the end of the text, which
		// leaves an empty remainder.
		int length1 = num1 + A_2.Length;
		int num2 = A_1.Length - length1;
		A_1 = A_1.Substring(length1, num2);
		A_1 = A_1.Trim();
		return num;
	}

	internal double ParseUnits(ref string A_1)
	{
		bool flag = true;
		float single = 0;
		string str = StringDecoder.DecodeText("");
		if (A_1.Length == 0)
		{
			return 0;
		}
		int num = 0;
		int num1 = 0;
		while (true)
		{
			while (num1 < A_1.Length)
			{
				if (!this.ContainsSymbol(A_1.Substring(num1, 1)))
				{
					break;
				}
				str = string.Concat(str, A_1.Substring(num1, 1));
				num1++;
			}
			str = str.TrimStart(new char[0]);
			str = str.TrimEnd(new char[0]);
			try
			{
				if (str.Length > 0)
				{
					// Single-character tokens build digits while no longer token has been seen, so
					// "1 2" gives 12. After a longer token, everything is added, so "20 5" gives
					// 25.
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
			while (num1 < A_1.Length && A_1.Substring(num1, 1) == StringDecoder.DecodeText("ᒉ"))
			{
				num1++;
			}
			if (num1 >= A_1.Length || !this.ContainsSymbol(A_1.Substring(num1, 1)))
			{
				break;
			}
		}
		int num2 = num1;
		int length = A_1.Length - num2;
		A_1 = A_1.Substring(num2, length);
		A_1 = A_1.Trim();
		return (double)single;
	}

	internal double ParseFraction(string A_1)
	{
		if (A_1 == StringDecoder.DecodeText(""))
		{
			return 0;
		}
		string str = A_1.Replace(StringDecoder.DecodeText("ᒉ"), StringDecoder.DecodeText(""));
		double single = 0;
		double single1 = 0;
		int num = 0;
		int num1 = 0;
		// Each digit is scaled by its position, so "2 5" gives 0.2 + 0.05 = 0.25. Reading stops at
		// the first character that is not a digit.
		while (num < str.Length && this.ContainsSymbol(str.Substring(num, 1)))
		{
			num1++;
			single1 = Convert.ToDouble(str.Substring(num, 1));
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
	/// A_3 indexes NumberWords. Indices 5 and 12 divide A_2 by A_1, and 8 and 9 subtract in
	/// reverse. Unknown indices return 0 with an empty message.
	/// </summary>
	internal double ApplyOperation(double A_1, double A_2, int A_3, ref string A_4)
	{
		A_4 = StringDecoder.DecodeText("");
		double single = 0;
		int num = A_3;
		switch (num)
		{
			case 0:
			{
				single = A_1 * A_2;
				break;
			}
			case 1:
			{
				single = A_1 * A_2;
				break;
			}
			case 2:
			{
				single = A_1 + A_2;
				break;
			}
			case 3:
			{
				single = A_1 + A_2;
				break;
			}
			case 4:
			{
				single = A_1 - A_2;
				break;
			}
			case 5:
			{
				if (A_1 != 0)
				{
					single = A_2 / A_1;
					break;
				}
				else
				{
					// On failure the result is 0 and A_4 carries the message, so callers must
					// check A_4 and not the value.
					A_4 = StringDecoder.DecodeText("ᓜᓘᓛᓛᓢᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓒᓟᓒᓍᓎᒉᓋᓢᒉᓣᓎᓛᓘ");
					single = 0;
					break;
				}
			}
			case 6:
			{
				single = A_1 - A_2;
				break;
			}
			case 7:
			{
				if (A_2 != 0)
				{
					single = A_1 / A_2;
					break;
				}
				else
				{
					A_4 = StringDecoder.DecodeText("ᓜᓘᓛᓛᓢᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓒᓟᓒᓍᓎᒉᓋᓢᒉᓣᓎᓛᓘ");
					single = 0;
					break;
				}
			}
			case 8:
			{
				single = A_2 - A_1;
				break;
			}
			case 9:
			{
				single = A_2 - A_1;
				break;
			}
			case 10:
			{
				// A_1 percent of A_2, so 50 and 200 give 100.
				single = A_1 * 0.01 * A_2;
				break;
			}
			case 11:
			{
				// Only A_1 is used. A negative value reports an error instead of returning NaN.
				if (A_1 < 0)
				{
					A_4 = StringDecoder.DecodeText("ᓜᓘᓛᓛᓢᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓘᒉᓝᓑᓎᒉᓜᓚᓞᓊᓛᓎᒉᓛᓘᓘᓝᒉᓘᓏᒉᓊᒉᓗᓎᓐᓊᓝᓒᓟᓎᒉᓗᓞᓖᓋᓎᓛ");
					single = 0;
					break;
				}
				else
				{
					single = Math.Sqrt(A_1);
					break;
				}
			}
			case 12:
			{
				if (A_1 != 0)
				{
					single = A_2 / A_1;
					break;
				}
				else
				{
					A_4 = StringDecoder.DecodeText("ᓜᓘᓛᓛᓢᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓒᓟᓒᓍᓎᒉᓋᓢᒉᓣᓎᓛᓘ");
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

	internal string ExpandShorthand(string A_1)
	{
		string str = A_1;
		bool flag = false;
		bool flag1 = false;
		int num = 0;
		string str1 = StringDecoder.DecodeText("ᒙᒚᒛᒜᒝᒞᒟᒠᒡᒢᒗᒔᒖ");
		try
		{
			// Rewriting happens only when every character is in the allowed set and at most one
			// 'e' appears, in either case. A second 'e' or any other character ends the scan.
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
			// When the check fails, the input is returned unchanged. When it passes, each
			// character is emitted followed by a space, and three of the symbols become words.
			if (!flag1 && flag)
			{
				str = StringDecoder.DecodeText("");
				int num1 = 0;
				int num2 = A_1.Length;
				while (num1 < num2)
				{
					if (A_1.Substring(num1, 1) != StringDecoder.DecodeText("ᒗ"))
					{
						if (A_1.Substring(num1, 1) != StringDecoder.DecodeText("ᒔ"))
						{
							if (A_1.Substring(num1, 1) != StringDecoder.DecodeText("ᒖ"))
							{
								str = string.Concat(str, A_1.Substring(num1, 1));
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
			Logger.Log(StringDecoder.DecodeText("ᒬᓘᓗᓟᓎᓛᓝᒮᓗᓐᓒᓗᓎᓎᓛᓒᓗᓐᒷᓞᓖᓋᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
		}
		return str;
	}
}
