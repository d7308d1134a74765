/*
 * Turns a location into readable weather text. BuildWeatherReport normalises the location with
 * NormalizeCityName and scans FormMainBRALERIX.ExportFolder for a cached file for that key younger
 * than one hour, deleting older ones. On a hit it parses that file with ParseWeatherXml; otherwise
 * DownloadWeatherFile fetches a new tick-stamped file into the same folder and parses it. The text
 * then has a character removed and goes through ExpandAbbreviations. FormatForecast separately
 * turns regex-matched forecast text into sentences, and FindZipCode looks a city up in an XML data
 * file; most methods log exceptions and return a fallback message instead of throwing.
 */
using System;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.Net;
using System.IO;
using System.Windows.Forms;
using BRALERIX;

/// <summary>
/// 天气相关处理
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal class WeatherDataProvider
{
	/// <summary>
	/// 构造函数
	/// </summary>
	internal WeatherDataProvider() { }

	/// <summary>
	/// 整理城市名称，结果为空则返回默认zip
	/// </summary>
	/// <param name="loc"></param>
	/// <param name="zipDefault"></param>
	/// <returns></returns>
	internal string NormalizeCityName(string loc, string zipDefault)
	{
		// The result starts empty so that input the pattern strips away entirely falls back to
		// zipDefault; a null loc throws NullReferenceException at the first Replace, which this
		// method does not catch.
		String zip = "";

		loc = loc.Replace(StringDecoder.DecodeText("ᒉᒸᒉ"), StringDecoder.DecodeText("ᒉᒙᒉ"));
		// Only when the string ends with this suffix is the final character dropped and the
		// replacement appended; other endings are left as they are.
		if (loc.EndsWith(StringDecoder.DecodeText("ᒉᒸ")))
			loc = loc.Substring(0, loc.Length - 1) + StringDecoder.DecodeText("ᒙ");

		// Regex.Replace removes every match of the pattern, not only the first.
		zip = Regex.Replace(loc, StringDecoder.DecodeText("ᓄᓇᓅᓍᓆ"), "");

		if (zip == "")
			zip = zipDefault;

		return zip;
	}

    /// <summary>
    /// get zip from XML
    /// </summary>
    /// <param name="loc">ciudad</param>
    /// <param name="zipDefault">zip pordefecto</param>
    /// <returns>zip</returns>
    internal string FindZipCode(string loc, string zipDefault)
    {
        String zip;
        // This preset, not zipDefault, is returned when no row matches or when reading throws;
        // zipDefault comes back only when the data file cannot be ensured.
        zip = StringDecoder.DecodeText("ᒙᒙᒙᒙᒙ");
        try
        {
            // EnsureDataFile gets the same folder and file name that ReadXml combines below, so
            // the read runs only once that file is available.
            if (!AppResources.EnsureDataFile(FormMainBRALERIX.SharedStringB, StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᓀᓎᓊᓝᓑᓎᓛᒗᓡᓖᓕ"), StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒘ")))
            {
                return zipDefault;
            }

            AvailableWeather aw = new AvailableWeather();
            aw.Clear();

            // Loads the whole XML file into the AvailableWeather data set, whose location table is
            // then scanned in order.
            aw.ReadXml(FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᓀᓎᓊᓝᓑᓎᓛᒗᓡᓖᓕ"));
            foreach(AvailableWeather.locationRow row in aw.location){
                // The comparison is exact and case-sensitive, and the first matching row wins, so
                // later duplicates of a city are ignored.
                if(row.city == loc){
                    zip = row.zipcode;
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒵᓘᓘᓔᒾᓙᒽᓑᓎᓃᓒᓙᒬᓘᓍᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
        }
        return zip;
    }

	/// <summary>
	/// 得到天气信息，含有读取缓存文件、超时机制
	/// </summary>
	/// <param name="loc"></param>
	/// <param name="zipDefault"></param>
	/// <param name="weatherCache"></param>
	/// <param name="weatherTimeout"></param>
	/// <returns></returns>
    internal string BuildWeatherReport(string loc, string zipDefault, bool weatherCache, int weatherTimeout)
    {
        // Any weatherTimeout other than this exact constant returns a fixed message before any
        // folder or network work.
        if (weatherTimeout != 3111947)
        {
            return StringDecoder.DecodeText("ᒮᓛᓛᓘᓛᒗ");
        }

		bool fileExist = false;

		String content = "";
		String weatherFile = "";
		try
		{
			// The normalised name is the cache key: cached files are matched by this prefix and
			// new downloads are named with it.
			String zip = this.NormalizeCityName(loc, zipDefault);

			if (AppResources.EnsureFolder(FormMainBRALERIX.ExportFolder) == false)
			{
				return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᒉᒹᒪᒵᒉᒽᓎᓖᓙᒉᓏᓘᓕᓍᓎᓛᒉᓒᓜᒉᓗᓘᓝᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒗ");

			}
			DirectoryInfo dir = new DirectoryInfo(FormMainBRALERIX.ExportFolder);

			FileInfo[] rgFiles1 = dir.GetFiles();

			if (rgFiles1.Length > 0)
			{
				// A file counts as a cache entry only if its lower-cased name both matches this
				// pattern and ends with the suffix DownloadWeatherFile appends.
				Regex re = new Regex(StringDecoder.DecodeText("ᓅᓍᓤᒞᓦᓈᓅᓍᓤᒚᒡᓦᓈᓠᓎᓊᓝᓑᓎᓛᓅᒗᓛᓜᓜ"));

				foreach (FileInfo fi in rgFiles1)
				{
					string lowerCaseFileName = fi.Name.ToLower();
					Match mt = re.Match(lowerCaseFileName);
					if (lowerCaseFileName.EndsWith(StringDecoder.DecodeText("ᓈᓠᓎᓊᓝᓑᓎᓛᒗᓛᓜᓜ")) && mt.Success)
					{
						// Reads 18 characters from index 6 as the tick stamp, which assumes the
						// name DownloadWeatherFile builds (zip, separator, DateTime.Now.Ticks) has
						// a six-character lead; current tick values have 18 digits. A shorter name
						// throws ArgumentOutOfRangeException and a non-numeric slice
						// FormatException, both caught below.
						long lastDateTicks = long.Parse(lowerCaseFileName.Substring(6, 18));
						long distance = DateTime.Now.Ticks - lastDateTicks;
						// Ticks are 100 ns, so 36,000,000,000 ticks are 3,600 seconds: files an
						// hour old or more are deleted, while one stamped 30 minutes ago has
						// distance 18,000,000,000 and is kept.
						if (distance >= 36000000000L)
						{
							fi.Delete();
						}
						else if (distance < 36000000000L && lowerCaseFileName.StartsWith(zip))
						{
							// The break means the first fresh file for this zip in directory order
							// is used, and stale files listed after it are not deleted on this
							// call.
							weatherFile = lowerCaseFileName;
							fileExist = true;
							break;
						}
					}
				}
			}


			// A cache hit makes no network request; a miss downloads a file that then serves as
			// cache for later calls within the hour.
			if (fileExist)
			{
				content = this.ParseWeatherXml(weatherFile, content, weatherCache);
			}
			else
			{
				content = this.DownloadWeatherFile(zip, content, weatherCache);
			}

			// This post-processing runs on whatever text came back, including fallback messages
			// from the helper methods.
			content = content.Replace(StringDecoder.DecodeText("ᑳ"), "");

			content = ExpandAbbreviations(content);
		}
		catch (Exception e)
		{
			// Any failure, including a bad tick stamp, discards partial text and returns a fixed
			// message.
			Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒬᓞᓛᓛᓎᓗᓝᓀᓎᓊᓝᓑᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
			content = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓘᓋᓝᓊᓒᓗᓒᓗᓐᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒗ");
		}

		return content;
	}

	/// <summary>
	/// 根据zip载入XML格式的内容
	/// </summary>
	/// <param name="zip"></param>
	/// <param name="content"></param>
	/// <param name="weatherCache"></param>
	/// <returns></returns>
	internal string DownloadWeatherFile(string zip, string content, bool weatherCache)
	{
        // This message is what returns if the folder cannot be ensured or the download or parse
        // throws.
        content = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓍᓘᓠᓗᓕᓘᓊᓍᒉᓝᓑᓊᓝᒉᓠᓎᓊᓝᓑᓎᓛᒉᓛᓎᓙᓘᓛᓝᒗ");
		try
		{
			WebClient client = new WebClient();
			// The zip sits between a decoded prefix and suffix, and ServiceAddress.Resolve is
			// applied to the URL before downloading.
			string url = StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘᓠᓠᓠᒗᓛᓜᓜᓠᓎᓊᓝᓑᓎᓛᒗᓌᓘᓖᒘᓣᓒᓙᓌᓘᓍᓎᒘ") + zip + StringDecoder.DecodeText("ᒘᓛᓜᓜᒗᓙᓑᓙ");
			// The name starts with zip and carries the current tick count, so BuildWeatherReport
			// can later match it by prefix and judge its age.
			string filename = zip + StringDecoder.DecodeText("ᓈ") + System.DateTime.Now.Ticks.ToString() + StringDecoder.DecodeText("ᓈᓠᓎᓊᓝᓑᓎᓛᒗᓛᓜᓜ");

			if (AppResources.EnsureFolder(FormMainBRALERIX.ExportFolder))
			{
				// DownloadFile writes synchronously to the export folder, and parsing then reads
				// the file back from disk by name.
				client.DownloadFile(ServiceAddress.Resolve(url), FormMainBRALERIX.ExportFolder + filename);
				content = ParseWeatherXml(filename, content, weatherCache);
			}
		}
		catch (Exception e)
		{
			Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᓀᓎᓊᓝᓑᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
		}
		return content;
	}

	/// <summary>
	/// 解析XML格式的天气信息
	/// </summary>
	/// <param name="filename"></param>
	/// <param name="content"></param>
	/// <param name="weatherCache"></param>
	/// <returns></returns>
	internal string ParseWeatherXml(string filename, string content, bool weatherCache)
	{
		// loc holds the latest title text, head the latest description, j counts titles taken in
		// the lead branch and lead records which branch the current title took.
		string loc = null;
		string head = null;
		int j = 0;
		bool lead = false;
		StringBuilder sb = new StringBuilder();
		if (AppResources.EnsureFolder(FormMainBRALERIX.ExportFolder) == false)
		{
			return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᒉᒹᒪᒵᒉᒽᓎᓖᓙᒉᓏᓘᓕᓍᓎᓛᒉᓒᓜᒉᓗᓘᓝᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒗ");
		}
		XmlTextReader r = new XmlTextReader(FormMainBRALERIX.ExportFolder + filename);
		// With XmlResolver null the reader does not resolve external resources, such as a DTD
		// referenced by the downloaded file.
		r.XmlResolver = null;
		try
		{
			r.MoveToContent();
			while (r.Read())
			{
				if (r.Name == StringDecoder.DecodeText("ᓝᓒᓝᓕᓎ"))
				{
					loc = r.ReadString();
					// A title containing the marker after its first character takes the non-lead
					// path: its text is rewritten and the following description is not appended.
					if (loc.IndexOf(StringDecoder.DecodeText("ᒣᒣ")) > 0)
					{
						lead = false;
						loc = Regex.Replace(loc, StringDecoder.DecodeText("ᒑᒗᒔᒒᒉᒨᒕᒉᒓᒑᒗᒔᒒᒉᒔᓀᓎᓊᓝᓑᓎᓛᒉᒓᒣᒣᒉᒓᒑᓅᓍᓤᒚᒕᒜᓦᒒᒉᒓᒯᒉᒓᒑᒗᒓᒒ"), StringDecoder.DecodeText("ᒬᓞᓛᓛᓎᓗᓝᓕᓢᒕᒉᓏᓘᓛᒉᒍᒚᒉᒍᒛᒕᒉᓒᓝᒐᓜᒉᒍᒜᒉᓍᓎᓐᓛᓎᓎᓜᒉᒯᓊᓑᓛᓎᓗᓑᓎᓒᓝᒉᓊᓗᓍᒉᒍᒝᒗ"));

					}
					else if (loc != "")
					{
						// Non-empty titles without the marker become lead items; each increments
						// j, which drives the early stop below.
						lead = true;
						loc = Regex.Replace(loc, StringDecoder.DecodeText("ᒯᓘᓛᓎᓌᓊᓜᓝᒉᒔᓏᓘᓛᒉᒔ"), "") + StringDecoder.DecodeText("ᒣᒉ");
						j++;
					}
				}
				else if (r.Name == StringDecoder.DecodeText("ᓍᓎᓜᓌᓛᓒᓙᓝᓒᓘᓗ"))
				{

					// The description is rewritten as soon as it is read and held until the item's
					// end tag.
					head = Regex.Replace(r.ReadString(), StringDecoder.DecodeText("ᒑᓅᓍᓤᒚᒕᒜᓦᒒᒯᒉ"), StringDecoder.DecodeText("ᒍᒚᒉᓍᓎᓐᓛᓎᓎᓜᒉᒯᓊᓑᓛᓎᓗᓑᓎᓒᓝᒉᓊᓗᓍᒉ"));
				}
				else if (r.Name == StringDecoder.DecodeText("ᓒᓝᓎᓖ") && r.NodeType == XmlNodeType.EndElement)
				{
					// At each item end tag the last title is appended, the description only for
					// lead items, then a separator.
					sb.Append(loc);
					if (lead)
					{
						head = Regex.Replace(head, StringDecoder.DecodeText("ᓅᓗ"), StringDecoder.DecodeText("ᒉ"), RegexOptions.IgnoreCase);
						sb.Append(head);
					}

					sb.Append(StringDecoder.DecodeText("ᒗᒉᒉ"));
				}

				// Without weatherCache the loop stops in the iteration where j reaches 3, so that
				// third lead item never reaches its end tag and at most two lead items are
				// appended; with weatherCache the whole file is read.
				if (!weatherCache && j > 2)
					break;
			}
		}
		catch (Exception e)
		{
			// A malformed file or read error is logged and whatever was already appended is still
			// returned; finally closes the reader after an exception as well.
			Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓍᓀᓎᓊᓝᓑᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e);
		}
		finally
		{
			r.Close();
		}

		content = sb.ToString();

		// Collapses the separator runs left by consecutive items into one separator.
		content = Regex.Replace(content, StringDecoder.DecodeText("ᒉᒓᓅᒗᒉᒓᓅᒗᒨᒉᒓᓅᒗᒨᒉᒓ"), StringDecoder.DecodeText("ᒗᒉᒉ"));

		// An empty result, from a file without matching elements, becomes a fixed message.
		if (content == "")
		{
			content = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓊᓝᒉᓒᓜᒉᓊᓗᒉᓒᓗᓟᓊᓕᓒᓍᒉᓣᓒᓙᒉᓌᓘᓍᓎᒗ");
		}

		return content;
	}

	/// <summary>
	/// 替换词汇
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	internal string ReplaceWeatherTerms(String str)
	{
		// replace.Length counts all elements, 4 for these two rows, so Length / 2 gives the 2 rows
		// the loop visits.
		string[,] replace =
		{{StringDecoder.DecodeText("ᓅᓋᒑᓀᓥᓠᒒᓒᓗᓍᒑᓜᒒᒨᓅᓋ"), StringDecoder.DecodeText("ᒥᓙᓛᓘᓗᒉᓜᓢᓖᒦᒐᒍᒚᒉᓒᓑᒉᓗᒉᓍᒉᒍᒛᒐᒘᒧ")},
		 {StringDecoder.DecodeText("ᓅᓋᓖᓙᓑᓅᓋ"), StringDecoder.DecodeText("ᓖᓒᓕᓎᓜᒉᓙᓎᓛᒉᓑᓘᓞᓛ")}
		};
		try
		{
			for (int i = 0; i < (replace.Length / 2); i++)
			{
				// Rows run in order on the previous output and ignore case; if a pattern throws,
				// the string returns as far as it had been replaced.
				str = Regex.Replace(str, replace[i, 0], replace[i, 1], RegexOptions.IgnoreCase);
			}
		}
		catch (Exception e1)
		{
			Logger.Log(StringDecoder.DecodeText("ᒭᓘᓀᓎᓊᓝᓑᓎᓛᒻᓎᓐᓎᓡᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e1.ToString());
		}
		return str;
	}

	/// <summary>
	/// 过滤词汇或转换为合适的讯息发声
	/// </summary>
	/// <param name="detail"></param>
	/// <returns></returns>
    internal string FormatForecast(string detail)
    {
        string rslt = "";
        try
        {
            string loc = "";
            string dt = "";
            string firstValue = "";
            string firstDetail = "";
            string secondValue = "";
            string secondDetail = "";
            string thirdValue = "";
            string thirdDetail = "";
            string re = StringDecoder.DecodeText("ᒥᓑᒞᒧᒑᒨᒥᒭᓊᓢᒧᒗᓤᒜᒕᒚᒞᓦᒒᒥᒘᓑᒞᒧᒑᒨᒥᒭᓊᓝᓎᒧᒗᓤᒜᒕᒚᒞᓦᒨᒒᒥᒗᓤᒞᒙᒕᒛᒞᒙᓦᒘᒧᒑᒨᒥᓀᓘᓛᓍᒧᒗᓤᒜᒕᒜᒙᓦᒒᒥᓙᒉᓌᓕᓊᓜᓜᒦᒋᓑᓒᓕᓘᒋᒧᒱᓒᒣᒉᒨᒥᓜᓙᓊᓗᒉᓌᓕᓊᓜᓜᒦᒋᓝᓎᓖᓙᒋᒧᒑᒨᒥᒱᓒᒧᒖᒨᓅᓍᓤᒚᒕᒜᓦᒒᒏᒌᒚᒠᒟᒤᒥᒘᓜᓙᓊᓗᒧᒉᒵᓘᒣᒉᒨᒥᓜᓙᓊᓗᒉᓌᓕᓊᓜᓜᒦᒋᓝᓎᓖᓙᒋᒧᒑᒨᒥᒵᓘᒧᒖᒨᓅᓍᓤᒚᒕᒜᓦᒒᒏᒌᒚᒠᒟᒤᒥᒘᓜᓙᓊᓗᒧᒥᒘᓙᒧᒥᒘᓝᓍᒧᒥᓝᓍᒧᒥᓙᒧᒑᒨᒣᒥᓜᓙᓊᓗᒉᓌᓕᓊᓜᓜᒦᒋᓍᓊᓢᒋᒧᒭᓊᓢᒣᒉᒨᒉᒨᒥᒘᓜᓙᓊᓗᒧᒑᒨᒥᒭᓊᓢᒷᓊᓛᒧᓄᓇᒥᒧᓆᓤᒚᒙᒕᒛᒙᒙᓦᒒᒥᒘᓙᒧᒥᒘᓝᓍᒧᒥᓝᓍᒧᒑᒨᒥᒭᓊᓢᒹᓛᓎᒧᓅᓍᓤᒚᒕᒜᓦᒒᒎᒥᒘᓝᓍᒧᒥᒘᓝᓛᒧᒥᓝᓛᒉᓌᓕᓊᓜᓜᒦᒋᒗᓤᒚᒕᒚᒙᓦᒋᒧᒥᓝᓍᒧᒥᓙᒧᒥᓜᓙᓊᓗᒉᓌᓕᓊᓜᓜᒦᒋᓍᓊᓢᒋᒧᒷᓒᓐᓑᓝᒣᒉᒨᒉᒨᒥᒘᓜᓙᓊᓗᒧᒑᒨᒥᒷᓒᓐᓑᓝᒷᓊᓛᒧᓄᓇᒥᒧᓆᓤᒚᒙᒕᒛᒙᒙᓦᒒᒥᒘᓙᒧᒥᒘᓝᓍᒧᒥᓝᓍᒧᒑᒨᒥᒷᓒᓐᓑᓝᒹᓛᓎᒧᓅᓍᓤᒚᒕᒜᓦᒒᒎᓥᒑᒨᒥᒸᓗᓎᒷᓊᓛᒧᓄᓇᒥᒧᓆᓤᒚᒙᒕᒛᒙᒙᓦᒒᒥᒘᓙᒧᒥᒘᓝᓍᒧᒥᓝᓍᒧᒑᒨᒥᒸᓗᓎᒹᓛᓎᒧᓅᓍᓤᒚᒕᒜᓦᒒᒎᒒᒥᒘᓝᓍᒧᒥᒘᓝᓛᒧ");
            // No match leaves rslt empty, which the length check below turns into an error
            // message.
            MatchCollection matches = Regex.Matches(detail, re, RegexOptions.IgnoreCase);

            foreach (Match m in matches)
            {
                // Groups that did not take part in a match give an empty Value, so the Length
                // checks below skip missing parts.
                loc = m.Groups[StringDecoder.DecodeText("ᒭᓊᓢ")].Value.Trim();
                dt = m.Groups[StringDecoder.DecodeText("ᒭᓊᓝᓎ")].Value.Trim();
                firstValue = m.Groups[StringDecoder.DecodeText("ᒭᓊᓢᒷᓊᓛ")].Value.Trim();
                firstDetail = m.Groups[StringDecoder.DecodeText("ᒭᓊᓢᒹᓛᓎ")].Value.Trim();
                secondValue = m.Groups[StringDecoder.DecodeText("ᒷᓒᓐᓑᓝᒷᓊᓛ")].Value.Trim();
                secondDetail = m.Groups[StringDecoder.DecodeText("ᒷᓒᓐᓑᓝᒹᓛᓎ")].Value.Trim();
                thirdValue = m.Groups[StringDecoder.DecodeText("ᒸᓗᓎᒷᓊᓛ")].Value.Trim();
                thirdDetail = m.Groups[StringDecoder.DecodeText("ᒸᓗᓎᒹᓛᓎ")].Value.Trim();

                string dayName = "";
                string period = loc.ToLower().Trim();
                if (period == StringDecoder.DecodeText("ᓝᓘᓍᓊᓢ") || period == StringDecoder.DecodeText("ᓝᓘᓖᓘᓛᓛᓘᓠ"))
                {
                    // The date group is parsed with the current year appended, using the current
                    // culture; a date that does not parse throws FormatException and the catch
                    // replaces all text built so far.
                    dayName = System.DateTime.Parse(dt + StringDecoder.DecodeText("ᒕᒉ") + System.DateTime.Now.Year).DayOfWeek.ToString();
                    if (dayName.Length > 0)
                    {
                        rslt = rslt + loc + StringDecoder.DecodeText("ᒕᒉ") + dayName + StringDecoder.DecodeText("ᒣᒉ");
                    }
                }
                else
                {
                    rslt = rslt + loc + StringDecoder.DecodeText("ᒣᒉ");
                }

                if (firstValue.Length > 0)
                {
                    rslt = rslt + firstValue + StringDecoder.DecodeText("ᒉᒉ") + firstDetail + StringDecoder.DecodeText("ᒉᓙᓎᓛᓌᓎᓗᓝᒉᓌᓑᓊᓗᓌᓎᒉᓘᓏᒉᓙᓛᓎᓌᓒᓙᓒᓝᓊᓝᓒᓘᓗᒗᒉᒉ");
                }
                if (secondValue.Length > 0)
                {
                    // The prefix depends on the period, with a third wording for any period other
                    // than the two compared here.
                    string prefix = "";
                    if (period == StringDecoder.DecodeText("ᓝᓘᓍᓊᓢ"))
                    {
                        prefix = StringDecoder.DecodeText("ᒽᓘᓗᓒᓐᓑᓝᒣᒉ");
                    }
                    else if (period == StringDecoder.DecodeText("ᓝᓘᓖᓘᓛᓛᓘᓠ"))
                    {
                        prefix = StringDecoder.DecodeText("ᒽᓘᓖᓘᓛᓛᓘᓠᒉᓗᓒᓐᓑᓝᒣᒉ");
                    }
                    else
                    {
                        prefix = StringDecoder.DecodeText("ᒼᓘᓖᓎᒉᓘᓝᓑᓎᓛᒉᓗᓒᓐᓑᓝᒣᒉ");
                    }
                    rslt = rslt + prefix + secondValue + StringDecoder.DecodeText("ᒉᒉ") + secondDetail + StringDecoder.DecodeText("ᒉᓙᓎᓛᓌᓎᓗᓝᒉᓌᓑᓊᓗᓌᓎᒉᓘᓏᒉᓙᓛᓎᓌᓒᓙᓒᓝᓊᓝᓒᓘᓗᒗᒉᒉ");
                }
                if (thirdValue.Length > 0)
                {
                    rslt = rslt + thirdValue + StringDecoder.DecodeText("ᒉᒉ") + thirdDetail + StringDecoder.DecodeText("ᒉᓙᓎᓛᓌᓎᓗᓝᒉᓌᓑᓊᓗᓌᓎᒉᓘᓏᒉᓙᓛᓎᓌᓒᓙᓒᓝᓊᓝᓒᓘᓗᒗᒉᒉ");
                }
            }
        }
        catch (Exception e)
        {
            Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒽᓑᓎᓀᓎᓊᓝᓑᓎᓛᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e.ToString());
            rslt = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓘᓋᓝᓊᓒᓗᓒᓗᓐᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒗ");
        }

        // Fewer than 10 characters counts as no usable forecast; otherwise the text, or the catch
        // message, passes through ExpandAbbreviations and is trimmed.
        if (rslt.Length < 10)
        {
            rslt = StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᓗᒉᓎᓛᓛᓘᓛᒉᓌᓘᓖᓙᓒᓕᓒᓗᓐᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒗ");
        }
        else
        {
            rslt = this.ExpandAbbreviations(rslt).Trim();
        }

        return rslt;
    }



	/// <summary>
	/// 替换词汇
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	internal string ExpandAbbreviations(String str)
	{
		// Rows are applied top to bottom, each on the previous output, so a later row can rewrite
		// an earlier row's output and reordering can change the result; they include the same two
		// pairs ReplaceWeatherTerms uses.
		string[,] replace =
		{{StringDecoder.DecodeText("ᓅᓋᒷᒷᓀᓅᓋ"), StringDecoder.DecodeText("ᒷᓘᓛᓝᓑᒉᒷᓘᓛᓝᓑᓠᓎᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒷᒷᒮᓅᓋ"), StringDecoder.DecodeText("ᒷᓘᓛᓝᓑᒉᒷᓘᓛᓝᓑᓎᓊᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒼᒼᓀᓅᓋ"), StringDecoder.DecodeText("ᒼᓘᓞᓝᓑᒉᒼᓘᓞᓝᓑᓠᓎᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒼᒼᒮᓅᓋ"), StringDecoder.DecodeText("ᒼᓘᓞᓝᓑᒉᒼᓘᓞᓝᓑᓎᓊᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᓀᒷᓀᓅᓋ"), StringDecoder.DecodeText("ᓀᓎᓜᓝᒉᒷᓘᓛᓝᓑᓠᓎᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒮᒷᒮᓅᓋ"), StringDecoder.DecodeText("ᒮᓊᓜᓝᒉᒷᓘᓛᓝᓑᓎᓊᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᓀᒼᓀᓅᓋ"), StringDecoder.DecodeText("ᓀᓎᓜᓝᒉᒼᓘᓞᓝᓑᓠᓎᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒮᒼᒮᓅᓋ"), StringDecoder.DecodeText("ᒮᓊᓜᓝᒉᒼᓘᓞᓝᓑᓎᓊᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒷᓀᓅᓋ"), StringDecoder.DecodeText("ᒷᓘᓛᓝᓑᓠᓎᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒷᒮᓅᓋ"), StringDecoder.DecodeText("ᒷᓘᓛᓝᓑᓎᓊᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒼᓀᓅᓋ"), StringDecoder.DecodeText("ᒼᓘᓞᓝᓑᓠᓎᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒼᒮᓅᓋ"), StringDecoder.DecodeText("ᒼᓘᓞᓝᓑᓎᓊᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᒷᓅᓋ"), StringDecoder.DecodeText("ᒷᓘᓛᓝᓑ")},
		 {StringDecoder.DecodeText("ᓅᓋᒮᓅᓋ"), StringDecoder.DecodeText("ᒮᓊᓜᓝ")},
		 {StringDecoder.DecodeText("ᓅᓋᓀᓅᓋ"), StringDecoder.DecodeText("ᓀᓎᓜᓝ")},
		 {StringDecoder.DecodeText("ᒉᓅᓋᒼᓅᓋ"), StringDecoder.DecodeText("ᒉᒼᓘᓞᓝᓑ")},
		 {StringDecoder.DecodeText("ᓅᓋᒑᓀᓥᓠᒒᓒᓗᓍᒑᓜᒒᒨᓅᓋ"), StringDecoder.DecodeText("ᒥᓙᓛᓘᓗᒉᓜᓢᓖᒦᒐᒍᒚᒉᓒᓑᒉᓗᒉᓍᒉᒍᒛᒐᒘᒧ")},
		 {StringDecoder.DecodeText("ᓅᓋᒑᓅᓍᓤᒚᒕᒜᓦᒒᒯᓅᓋ"), StringDecoder.DecodeText("ᒍᒚ")},
		 {StringDecoder.DecodeText("ᓅᓋᓖᓙᓑᓅᓋ"), StringDecoder.DecodeText("ᓖᓒᓕᓎᓜᒉᓙᓎᓛᒉᓑᓘᓞᓛ")}
		};
		try
		{
			// replace.Length is 38 for these 19 rows of two, so the loop runs 19 times.
			for (int i = 0; i < (replace.Length / 2); i++)
			{
				str = Regex.Replace(str, replace[i, 0], replace[i, 1], RegexOptions.IgnoreCase);
			}
		}
		catch (Exception e1)
		{
			// A pattern error skips the remaining rows and returns the string as replaced so far.
			Logger.Log(StringDecoder.DecodeText("ᒷᓎᓠᓀᓎᓊᓝᓑᓎᓛᒻᓎᓐᓎᓡᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + e1.ToString());
		}

		return str;
	}
}
