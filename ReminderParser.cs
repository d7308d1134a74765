/*
 * Turns free text into a reminder time and a sentence describing it, and can save a time as an
 * Outlook appointment. BuildTimeDescription normalises the text with a chain of string and regex
 * replacements, then takes one of two paths. The clock-time path parses a time of day onto today's
 * date and moves it forward in 12- or 24-hour steps. The relative path adds up day, hour and
 * minute counts into an offset from now. Both paths report through the ref parameters success and
 * reminderTime and return a sentence, and early exits return fixed messages. CreateAppointment
 * takes any DateTime, such as that reminderTime, and saves a one-minute appointment that has a
 * reminder set.
 */
using System;
using System.Text.RegularExpressions;

[System.Runtime.InteropServices.ComVisible(false)]
internal partial class ReminderParser
{
    internal int state;

    internal ReminderParser()
    {

        this.state = 0;
    }

    /// <summary>
    /// Applies the two numbers of the call profile (the stored ones, or the texts of the two boxes)
    /// to its switches: each flag tells whether its number is given. The night hours are the hours
    /// chosen in the two hour lists (an index is the hour); with none chosen they stay as they are.
    /// </summary>
    internal void Apply(string number, string secondNumber, ref System.Windows.Forms.ComboBox mode, ref bool hasNumber, ref bool hasSecondNumber, ref System.Windows.Forms.ComboBox beginHours, ref System.Windows.Forms.ComboBox endHours, ref int nightBegin, ref int nightEnd)
    {
        hasNumber = !string.IsNullOrEmpty(number);
        hasSecondNumber = !string.IsNullOrEmpty(secondNumber);
        // SelectedIndex is -1 when no item is chosen, and then nightBegin keeps its incoming
        // value. Otherwise the index itself is the hour, so index 7 gives 7.
        if (beginHours.SelectedIndex >= 0)
            nightBegin = beginHours.SelectedIndex;
        if (endHours.SelectedIndex >= 0)
            nightEnd = endHours.SelectedIndex;
    }

    /// <summary>
    /// Reads the current Text of both boxes and hands it to the string overload, so both overloads
    /// set the flags and hours in the same way.
    /// </summary>
    internal void Apply(ref System.Windows.Forms.TextBox number, ref System.Windows.Forms.TextBox secondNumber, ref System.Windows.Forms.ComboBox mode, ref bool hasNumber, ref bool hasSecondNumber, ref System.Windows.Forms.ComboBox beginHours, ref System.Windows.Forms.ComboBox endHours, ref int nightBegin, ref int nightEnd)
    {
        Apply(number.Text, secondNumber.Text, ref mode, ref hasNumber, ref hasSecondNumber, ref beginHours, ref endHours, ref nightBegin, ref nightEnd);
    }

    /// <summary>
    /// Returns its argument unchanged only when it equals the constant exactly, and returns -1 for
    /// any other value. Because the comparison is on doubles, a value that differs in the last
    /// digit still fails.
    /// </summary>
    internal double ValidateToken(double value)
    {

        double expected = 3288517.0621198;
        if (value == expected)
        {
            return value;
        }
        return -1;
    }

    internal string BuildTimeDescription(string text, double token, ref bool success, ref DateTime reminderTime)
    {
        // Work goes on only when ValidateToken hands back the same value. Otherwise a fixed
        // message is returned, and success and reminderTime are left as the caller passed them.
        if (token != this.ValidateToken(token))
        {

            return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉᓢᓘᓞᒉᓊᓛᓎᒉᓗᓘᓝᒉᓊᓞᓝᓑᓘᓛᓒᓣᓎᓍᒉᓝᓘᒉᓞᓜᓎᒉᓝᓑᓒᓜᒉᓏᓎᓊᓝᓞᓛᓎ");
        }

        string durationText = "";
        string dayText = "";
        bool isClockTime = true;
        // Upper-casing first lets every later IndexOf, Replace and regex match against upper-case
        // literals only.
        string input = text.ToUpper().Trim();
        // Deletes six characters at each occurrence of this sequence and searches again from the
        // start, so repeated occurrences are all removed before any keyword test.
        while (input.IndexOf(StringDecoder.DecodeText("ᒹᒵᒮᒪᒼᒮ")) > -1)
        {

            input = input.Remove(input.IndexOf(StringDecoder.DecodeText("ᒹᒵᒮᒪᒼᒮ")), 6);
        }
        // When any of these five sequences occurs anywhere in the text, parsing stops. success
        // becomes true, reminderTime becomes the current moment, and a fixed message is returned.
        if (input.IndexOf(StringDecoder.DecodeText("ᒷᒸᓀ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒲᒶᒶᒮᒭᒲᒪᒽᒮᒵᓂ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒽᒱᒲᒼᒉᒶᒲᒷᒾᒽᒮ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒽᒱᒲᒼᒉᒼᒮᒬᒸᒷᒭ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒼᒸᒸᒷ")) > -1)
        {
            success = true;
            reminderTime = System.DateTime.Now;
            return StringDecoder.DecodeText("ᒬᓊᓕᓕᒉᓋᓊᓌᓔᒉᓗᓘᓠᒨ");
        }
        // Only these three tests send the text to the relative path that begins after the
        // clock-time block. Any other text, whether or not it matches the list below, is treated
        // as a clock time.
        if (input.IndexOf(StringDecoder.DecodeText("ᒭᒪᓂᒼ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒱᒸᒾᒻᒼ")) > -1 || input.EndsWith(StringDecoder.DecodeText("ᒶᒲᒷᒾᒽᒮᒼ")))
        {
            isClockTime = false;
        }
        else if (input.IndexOf(StringDecoder.DecodeText("ᒸᒐᒬᒵᒸᒬᒴ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒪᒗᒶᒗ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒹᒗᒶᒗ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒪᒯᒽᒮᒻᒉ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒹᒪᒼᒽᒉ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒫᒮᒯᒸᒻᒮᒉ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒉᒷᒸᒸᒷ")) > -1 || input.IndexOf(StringDecoder.DecodeText("ᒶᒲᒭᒷᒲᒰᒱᒽ")) > -1)
        {
            isClockTime = true;
        }
        else
        {
            isClockTime = true;
        }
        if (isClockTime)
        {
            bool subtractHour;
            string minutesText, minutesPattern;
            bool isMorning, isEvening, isToday, isTomorrow;

            TimeSpan remaining;
            string dayPrefix;
            System.DateTime now;
            // Strips filler sequences together with their neighbouring character, so the later
            // regexes see only the parts they capture.
            input = input.Replace(StringDecoder.DecodeText("ᒪᒷᒭᒉ"), "");
            input = input.Replace(StringDecoder.DecodeText("ᒉᒪᒷᒭ"), "");
            input = input.Replace(StringDecoder.DecodeText("ᒲᒷᒉᒽᒱᒮᒉ"), "");
            input = input.Replace(StringDecoder.DecodeText("ᒉᒲᒷᒉᒽᒱᒮ"), "");
            input = input.Replace(StringDecoder.DecodeText("ᒪᒽᒉ"), "");
            input = input.Replace(StringDecoder.DecodeText("ᒉᒪᒽ"), "");
            input = input.Replace(StringDecoder.DecodeText("ᒲᒷᒉ"), "");
            input = input.Replace(StringDecoder.DecodeText("ᒉᒲᒷ"), "");
            // A single pass turns a run of four into two. The second pass therefore leaves runs of
            // up to four as one character.
            input = input.Replace(StringDecoder.DecodeText("ᒉᒉ"), StringDecoder.DecodeText("ᒉ"));
            input = input.Replace(StringDecoder.DecodeText("ᒉᒉ"), StringDecoder.DecodeText("ᒉ"));
            input = input.Replace(StringDecoder.DecodeText("ᒉᒷᒸᒸᒷ"), StringDecoder.DecodeText("ᒉᒚᒛᒉᒙᒙᒉᒹᒶ"));
            input = input.Replace(StringDecoder.DecodeText("ᒶᒲᒭᒷᒲᒰᒱᒽ"), StringDecoder.DecodeText("ᒙᒙᒉᒙᒙᒉᒪᒶ"));
            input = input.Replace(StringDecoder.DecodeText("ᒸᒱᒉ"), StringDecoder.DecodeText("ᒙ"));
            input = input.Replace(StringDecoder.DecodeText("ᒸᒐᒬᒵᒸᒬᒴ"), StringDecoder.DecodeText("ᒙᒙ"));
            // These replacements rebuild the matched parts from their capture groups, so the order
            // of the groups in the output differs from the order in the input.
            input = Regex.Replace(input, StringDecoder.DecodeText("ᓅᓋᒑᓅᓍᒒᒙᒉᒑᓅᓍᒒᒑᓅᓣᓥᒉᒒ"), StringDecoder.DecodeText("ᒍᒚᒍᒛᒍᒜ"));
            input = Regex.Replace(input, StringDecoder.DecodeText("ᒑᒪᒉᒒᒨᒱᒪᒵᒯᒉᒑᒪᒯᒽᒮᒻᓥᒹᒪᒼᒽᒒᒉᒑᓅᓍᓤᒚᒕᒛᓦᒒ"), StringDecoder.DecodeText("ᒍᒜᒉᒜᒙ"));
            input = Regex.Replace(input, StringDecoder.DecodeText("ᒑᒪᒉᒒᒨᒺᒾᒪᒻᒽᒮᒻᒉᒑᒪᒯᒽᒮᒻᓥᒹᒪᒼᒽᒒᒉᒑᓅᓍᓤᒚᒕᒛᓦᒒ"), StringDecoder.DecodeText("ᒍᒜᒉᒚᒞ"));
            // When this pattern matches, subtractHour is set and the match is rewritten. The hour
            // is taken back by one only after parsing, at the Subtract below.
            string hourPattern = StringDecoder.DecodeText("ᒑᒪᒉᒒᒨᒺᒾᒪᒻᒽᒮᒻᒉᒑᒸᒯᓥᒽᒸᓥᒫᒮᒯᒸᒻᒮᒒᒉᒑᓅᓍᓤᒚᒕᒛᓦᒒ");
            subtractHour = false;
            if (Regex.IsMatch(input, hourPattern))
            {
                subtractHour = true;
                input = Regex.Replace(input, hourPattern, StringDecoder.DecodeText("ᒍᒜᒉᒝᒞ"));
            }
            input = Regex.Replace(input, StringDecoder.DecodeText("ᒑᓅᓍᓤᒚᒕᒛᓦᒒᒉᒶᒲᒷᒾᒽᒮᒼᒨᒉᒑᒪᒯᒽᒮᒻᓥᒹᒪᒼᒽᒒᒉᒑᓅᓍᓤᒚᒕᒛᓦᒒ"), StringDecoder.DecodeText("ᒍᒜᒉᒍᒚ"));
            minutesPattern = StringDecoder.DecodeText("ᒑᓅᓍᓤᒚᒕᒛᓦᒒᒉᒶᒲᒷᒾᒽᒮᒼᒨᒉᒑᒸᒯᓥᒽᒸᓥᒫᒮᒯᒸᒻᒮᒒᒉᒑᓅᓍᓤᒚᒕᒛᓦᒒ");
            // The captured count is turned into 60 minus itself. For example, a capture of 20
            // becomes 40, and with the hour taken back by one after parsing, the time lands 20
            // minutes before the whole hour.
            if (Regex.IsMatch(input, minutesPattern))
            {
                subtractHour = true;
                // Wrapping the pattern in extra text and replacing with group 1 reduces the whole
                // input to the captured number. That number is then parsed here, before the try
                // block, so a parse failure reaches the caller instead of the catch below.
                minutesText = Regex.Replace(input, StringDecoder.DecodeText("ᒗᒓ") + minutesPattern + StringDecoder.DecodeText("ᒗᒓ"), StringDecoder.DecodeText("ᒍᒚ"));
                minutesText = (60 - int.Parse(minutesText)).ToString();
                input = Regex.Replace(input, minutesPattern, StringDecoder.DecodeText("ᒍᒜᒉ") + minutesText);
            }
            // Several different wordings are mapped onto the same two markers, so the isMorning
            // and isEvening tests below need to look for only one form each.
            input = input.Replace(StringDecoder.DecodeText("ᒶᒸᒻᒷᒲᒷᒰ"), StringDecoder.DecodeText("ᒪᒶ"));
            input = input.Replace(StringDecoder.DecodeText("ᒪᒯᒽᒮᒻᒷᒸᒸᒷ"), StringDecoder.DecodeText("ᒹᒶ"));
            input = input.Replace(StringDecoder.DecodeText("ᒮᒿᒮᒷᒲᒷᒰ"), StringDecoder.DecodeText("ᒹᒶ"));
            input = input.Replace(StringDecoder.DecodeText("ᒉᒷᒲᒰᒱᒽ"), StringDecoder.DecodeText("ᒉᒹᒶ"));
            input = input.Replace(StringDecoder.DecodeText("ᒽᒸᒷᒲᒰᒱᒽ"), StringDecoder.DecodeText("ᒽᒸᒭᒪᓂ"));
            input = input.Replace(StringDecoder.DecodeText("ᒽᒱᒲᒼ"), StringDecoder.DecodeText("ᒽᒸᒭᒪᓂ"));
            input = input.Replace(StringDecoder.DecodeText("ᒪᒗᒶᒗ"), StringDecoder.DecodeText("ᒪᒶ"));
            input = input.Replace(StringDecoder.DecodeText("ᒹᒗᒶᒗ"), StringDecoder.DecodeText("ᒹᒶ"));
            input = input.Replace(StringDecoder.DecodeText("ᒉᒉ"), StringDecoder.DecodeText("ᒉ"));
            input = input.Replace(StringDecoder.DecodeText("ᒉᒉ"), StringDecoder.DecodeText("ᒉ"));
            // Each flag test removes its marker together with the neighbouring character on either
            // side, so the remaining text holds only the time for DateTime.Parse.
            isMorning = false;
            if (Regex.IsMatch(input, StringDecoder.DecodeText("ᒪᒶ")))
            {
                isMorning = true;
                input = input.Replace(StringDecoder.DecodeText("ᒉᒪᒶ"), "");
                input = input.Replace(StringDecoder.DecodeText("ᒪᒶᒉ"), "");
            }
            isEvening = false;
            if (Regex.IsMatch(input, StringDecoder.DecodeText("ᒹᒶ")))
            {
                isEvening = true;
                input = input.Replace(StringDecoder.DecodeText("ᒉᒹᒶ"), "");
                input = input.Replace(StringDecoder.DecodeText("ᒹᒶᒉ"), "");
            }
            isToday = false;
            if (Regex.IsMatch(input, StringDecoder.DecodeText("ᒽᒸᒭᒪᓂ")))
            {
                isToday = true;
                input = input.Replace(StringDecoder.DecodeText("ᒉᒽᒸᒭᒪᓂ"), "");
                input = input.Replace(StringDecoder.DecodeText("ᒽᒸᒭᒪᓂᒉ"), "");
            }
            isTomorrow = false;
            if (Regex.IsMatch(input, StringDecoder.DecodeText("ᒽᒸᒶᒸᒻᒻᒸᓀ")))
            {
                isTomorrow = true;
                input = input.Replace(StringDecoder.DecodeText("ᒉᒽᒸᒶᒸᒻᒻᒸᓀ"), "");
                input = input.Replace(StringDecoder.DecodeText("ᒽᒸᒶᒸᒻᒻᒸᓀᒉ"), "");
            }
            input = input.Replace(StringDecoder.DecodeText("ᒽᒸ"), StringDecoder.DecodeText("ᒛ"));
            // A text that sets both isMorning and isEvening, or both isToday and isTomorrow, is
            // rejected with a fixed message before any parsing is done.
            if (isMorning)
            {
                if (isEvening)
                {
                    return StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒨ");
                }
            }
            if (isToday)
            {
                if (isTomorrow)
                {
                    return StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒨ");
                }
            }
            // These two regexes put the captured numbers into a fixed pattern with constant parts,
            // so that DateTime.Parse below always receives a complete time.
            input = Regex.Replace(input, StringDecoder.DecodeText("ᒑᓅᓍᓤᒚᒕᒛᓦᒒᒉᒑᓅᓍᓤᒚᒕᒛᓦᒒ"), StringDecoder.DecodeText("ᒍᒚᒣᒍᒛᒣᒙᒙ"));
            input = Regex.Replace(input, StringDecoder.DecodeText("ᓅᒪᓇᒑᓅᓍᓤᒚᒕᒛᓦᒒᒑᒉᓥᓅᓃᒒ"), StringDecoder.DecodeText("ᒍᒚᒣᒙᒙᒣᒙᒙᒍᒛ"));

            // This is the default prefix. The branches below replace it with the prefix that goes
            // with next-day times whenever they push reminderTime to a later date.
            dayPrefix = StringDecoder.DecodeText("ᒽᓑᓒᓜᒉ");

            try
            {
                now = DateTime.Now;
                // The text is parsed onto today's date using the current culture. Text that cannot
                // be parsed throws, and the catch below turns that into a fixed message with
                // success set to false.
                reminderTime = DateTime.Parse(now.ToShortDateString() + StringDecoder.DecodeText("ᒉ") + input);
                if (subtractHour)
                {
                    reminderTime = reminderTime.Subtract(TimeSpan.FromHours(1));
                }
                // isAfternoon records whether the parsed hour is 12 or later before the time is
                // folded into the range 0 to 11. For example, 15:00 becomes 03:00 with isAfternoon
                // true.
                bool isAfternoon = reminderTime.Hour > 11;
                if (reminderTime.Hour > 11)
                {
                    reminderTime = reminderTime.Subtract(TimeSpan.FromHours(12));
                }
                // Only the first case that matches runs. Today combined with a flag wins over
                // tomorrow, tomorrow wins over the plain flags, and the plain flags win over the
                // 24-hour and unflagged cases.
                if (isToday && isEvening)
                {
                    reminderTime = reminderTime.Add(TimeSpan.FromHours(12));
                    if (reminderTime < DateTime.Now)
                    {
                        return StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒨ");
                    }
                }
                else if (isToday && isMorning)
                {
                    // A morning time today that has already passed is rejected only when its hour
                    // is above 3. Earlier hours fall through to the general past-time check
                    // further down.
                    if (reminderTime < DateTime.Now && reminderTime.Hour > 3)
                    {
                        return StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒨ");
                    }
                }
                else if (isTomorrow)
                {
                    dayPrefix = StringDecoder.DecodeText("ᒽᓘᓖᓘᓛᓛᓘᓠᒉ");
                    if (isMorning)
                    {
                        reminderTime = reminderTime.Add(TimeSpan.FromHours(24));
                    }
                    else if (isEvening)
                    {
                        reminderTime = reminderTime.Add(TimeSpan.FromHours(36));
                    }
                    else
                    {
                        // With no flag, isAfternoon decides the shift. A folded 03:00 with
                        // isAfternoon set gets 36 hours and lands on tomorrow at 15:00; without
                        // it, 24 hours gives tomorrow at 03:00.
                        reminderTime = reminderTime.Add(TimeSpan.FromHours(isAfternoon ? 36 : 24));
                    }
                }
                else if (isMorning && (DateTime.Now.TimeOfDay.Hours > 11 || reminderTime < DateTime.Now))
                {
                    reminderTime = reminderTime.Add(TimeSpan.FromHours(24));
                    dayPrefix = StringDecoder.DecodeText("ᒽᓘᓖᓘᓛᓛᓘᓠᒉ");
                }
                else if (isEvening && reminderTime.Add(TimeSpan.FromHours(12)) < DateTime.Now)
                {
                    reminderTime = reminderTime.Add(TimeSpan.FromHours(36));
                    dayPrefix = StringDecoder.DecodeText("ᒽᓘᓖᓘᓛᓛᓘᓠᒉ");
                }
                else if (isEvening)
                {
                    reminderTime = reminderTime.Add(TimeSpan.FromHours(12));
                }
                else if (isAfternoon)
                {
                    // An hour after noon said on the 24-hour clock keeps its half of the day:
                    // today, or tomorrow once it has passed.
                    reminderTime = reminderTime.Add(TimeSpan.FromHours(12));
                    // For example, at 16:00 a parsed 15:00 folds to 03:00 and becomes 15:00 again.
                    // That has passed, so 24 more hours make it tomorrow at 15:00.
                    if (reminderTime < DateTime.Now)
                    {
                        reminderTime = reminderTime.Add(TimeSpan.FromHours(24));
                        dayPrefix = StringDecoder.DecodeText("ᒽᓘᓖᓘᓛᓛᓘᓠᒉ");
                    }
                }
                else if (reminderTime < DateTime.Now)
                {
                    reminderTime = reminderTime.Add(TimeSpan.FromHours(12));
                    if (reminderTime < DateTime.Now)
                    {
                        reminderTime = reminderTime.Add(TimeSpan.FromHours(12));
                        dayPrefix = StringDecoder.DecodeText("ᒽᓘᓖᓘᓛᓛᓘᓠᒉ");
                    }
                    else if (reminderTime.Hour < 12)
                    {
                        dayPrefix = StringDecoder.DecodeText("ᒽᓘᓖᓘᓛᓛᓘᓠᒉ");
                    }
                }
                else
                {
                    dayPrefix = StringDecoder.DecodeText("ᒽᓑᓒᓜᒉ");
                }

                // This catch-all rejects any result still in the past after the branches above
                // have run.
                if (reminderTime < DateTime.Now)
                {
                    return StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒨ");
                }
                // These checks hold each flag to its half of the day. A morning result with an
                // hour above 12, or an evening result with an hour below 13, is rejected.
                if (isMorning)
                {
                    if (reminderTime.TimeOfDay.Hours > 12)
                    {
                        return StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒨ");
                    }
                }
                if (isEvening)
                {
                    if (reminderTime.TimeOfDay.Hours < 13)
                    {
                        return StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒨ");
                    }
                }
                now = DateTime.Now;
                // Between midnight and 03:00 the next-day prefix is always used, whichever branch
                // ran above.
                if (now.TimeOfDay.Hours < 3)
                {
                    dayPrefix = StringDecoder.DecodeText("ᒽᓘᓖᓘᓛᓛᓘᓠᒉ");
                }
                // A word for the part of the day is appended by hour: 0 to 11, 12 to 17, and 18 to
                // 23.
                if (reminderTime.TimeOfDay.Hours < 12)
                {
                    dayPrefix += StringDecoder.DecodeText("ᓖᓘᓛᓗᓒᓗᓐᒉᓊᓝᒉ");
                }
                else if (reminderTime.TimeOfDay.Hours < 18)
                {
                    dayPrefix += StringDecoder.DecodeText("ᓊᓏᓝᓎᓛᓗᓘᓘᓗᒉᓊᓝᒉ");
                }
                else
                {
                    dayPrefix += StringDecoder.DecodeText("ᓎᓟᓎᓗᓒᓗᓐᒉᓊᓝᒉ");
                }
                input = dayPrefix + reminderTime.ToString(StringDecoder.DecodeText("ᓑᓑᒣᓖᓖ"));
                remaining = reminderTime - DateTime.Now;
                // Reminders less than 30 seconds away are refused. This applies even when every
                // earlier check has passed.
                if ((remaining.TotalSeconds < 30))
                {
                    return StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒨ");
                }
                // remaining.Hours and remaining.Minutes below are the components of the TimeSpan,
                // not its totals. For 25 hours 10 minutes the fixed day text is used, then 1 hour
                // and 10 minutes.
                if ((remaining > TimeSpan.FromHours(24)))
                {
                    durationText = StringDecoder.DecodeText("ᒸᓗᓎᒉᓍᓊᓢᒉᓊᓗᓍᒉ");
                }
                else if ((remaining < TimeSpan.FromMinutes(60)))
                {

                    durationText = StringDecoder.DecodeText("ᒳᓞᓜᓝᒉ");
                }
                if (remaining.Hours == 1)
                {
                    durationText += StringDecoder.DecodeText("ᓘᓗᓎᒉᓑᓘᓞᓛᒉᓊᓗᓍᒉ");
                }
                else if (remaining.Hours > 1)
                {
                    durationText += remaining.Hours.ToString() + StringDecoder.DecodeText("ᒉᓑᓘᓞᓛᓜᒉᓊᓗᓍᒉ");
                }
                // When the minutes component is 0, the last five characters of the text built so
                // far are cut off.
                if (remaining.Minutes == 0)
                {
                    durationText = durationText.Remove(durationText.Length - 5, 5);
                }
                else if (remaining.Minutes == 1)
                {
                    durationText += StringDecoder.DecodeText("ᒉᓘᓗᓎᒉᓖᓒᓗᓞᓝᓎ");
                }
                else
                {
                    durationText += remaining.Minutes.ToString() + StringDecoder.DecodeText("ᒉᓖᓒᓗᓞᓝᓎᓜ");
                }
                success = true;
            }
            catch (System.Exception error)
            {
                success = false;
                ErrorLogger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒬᓊᓕᓕᒫᓊᓌᓔᒻᓎᓜᓞᓕᓝᒉᒽᒸᒭᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.ToString());
                return StringDecoder.DecodeText("ᒲᒉᓍᓒᓍᓗᒐᓝᒉᓞᓗᓍᓎᓛᓜᓝᓊᓗᓍᒉᓝᓑᓊᓝᒉᓜᓙᓎᓌᓒᓏᓒᓌᒉᓝᓒᓖᓎᒗ");
            }
            return input + StringDecoder.DecodeText("ᒗᒉᒽᓑᓊᓝᒐᓜᒉᓒᓗᒉ") + durationText + StringDecoder.DecodeText("ᒗᒉᒉᒲᓜᒉᓝᓑᓊᓝᒉᓛᓒᓐᓑᓝᒨ");
        }
        // The relative path starts here. These replacements and regexes turn wordings of fractions
        // into decimal numbers placed before the unit text, so the extraction regexes below can
        // read them.
        input = input.Replace(StringDecoder.DecodeText("ᒉᒪᒷᒉ"), StringDecoder.DecodeText("ᒉᒚᒉ"));
        input = input.Replace(StringDecoder.DecodeText("ᒉᒪᒉ"), StringDecoder.DecodeText("ᒉᒚᒉ"));
        input = Regex.Replace(input, StringDecoder.DecodeText("ᓅᓋᒑᒚᒉᒒᒨᒱᒪᒵᒯᒉᒑᒸᒯᒉᒒᒨᒑᒚᒉᒒᒨᒑᒭᒪᓂᒼᒨᓥᒱᒸᒾᒻᒼᒨᓥᒶᒲᒷᒾᒽᒮᒼᒨᒒ"), StringDecoder.DecodeText("ᒉᒙᒗᒞᒉᒍᒝᒉ"));
        input = Regex.Replace(input, StringDecoder.DecodeText("ᓅᓋᒑᒚᒉᒒᒨᒺᒾᒪᒻᒽᒮᒻᒉᒑᒸᒯᒉᒒᒨᒑᒚᒉᒒᒨᒑᒭᒪᓂᒼᒨᓥᒱᒸᒾᒻᒼᒨᓥᒶᒲᒷᒾᒽᒮᒼᒨᒒ"), StringDecoder.DecodeText("ᒉᒙᒗᒛᒞᒉᒍᒝᒉ"));
        input = Regex.Replace(input, StringDecoder.DecodeText("ᓅᓋᒜᒉᒺᒾᒪᒻᒽᒮᒻᒼᒉᒑᒸᒯᒉᒒᒨᒑᒚᒉᒒᒨᒑᒭᒪᓂᒼᒨᓥᒱᒸᒾᒻᒼᒨᓥᒶᒲᒷᒾᒽᒮᒼᒨᒒ"), StringDecoder.DecodeText("ᒉᒙᒗᒠᒞᒉᒍᒞᒉ"));
        input = Regex.Replace(input, StringDecoder.DecodeText("ᒑᒭᒪᓂᒼᒨᓥᒱᒸᒾᒻᒼᒨᓥᒶᒲᒷᒾᒽᒮᒼᒨᒒᒉᒑᒪᒷᒭᒉᒒᒨᒚᒉᒱᒪᒵᒯ"), StringDecoder.DecodeText("ᒉᒙᒗᒞᒉᒍᒛᒉ"));
        input = Regex.Replace(input, StringDecoder.DecodeText("ᒑᒭᒪᓂᒼᒨᓥᒱᒸᒾᒻᒼᒨᓥᒶᒲᒷᒾᒽᒮᒼᒨᒒᒉᒑᒪᒷᒭᒉᒒᒨᒚᒉᒺᒾᒪᒻᒽᒮᒻ"), StringDecoder.DecodeText("ᒉᒙᒗᒛᒞᒉᒍᒛᒉ"));
        input = Regex.Replace(input, StringDecoder.DecodeText("ᒑᒭᒪᓂᒼᒨᓥᒱᒸᒾᒻᒼᒨᓥᒶᒲᒷᒾᒽᒮᒼᒨᒒᒉᒑᒪᒷᒭᒉᒒᒨᒜᒉᒺᒾᒪᒻᒽᒮᒻᒼ"), StringDecoder.DecodeText("ᒉᒙᒗᒠᒞᒉᒍᒛᒉ"));
        input = input.Replace(StringDecoder.DecodeText("ᒶᒸᒻᒷᒲᒷᒰ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒪᒯᒽᒮᒻᒷᒸᒸᒷ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒮᒿᒮᒷᒲᒷᒰ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒪᒯᒽᒮᒻᒷᒸᒸᒷ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒽᒸᒷᒲᒰᒱᒽ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒽᒱᒲᒼ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒪᒷᒭᒉ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒉᒪᒷᒭ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒲᒷᒉ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒉᒲᒷ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒪᒽᒉ"), "");
        input = input.Replace(StringDecoder.DecodeText("ᒉᒪᒽ"), "");
        // Four passes collapse runs of up to sixteen of this character into one.
        input = input.Replace(StringDecoder.DecodeText("ᒉᒉ"), StringDecoder.DecodeText("ᒉ"));
        input = input.Replace(StringDecoder.DecodeText("ᒉᒉ"), StringDecoder.DecodeText("ᒉ"));
        input = input.Replace(StringDecoder.DecodeText("ᒉᒉ"), StringDecoder.DecodeText("ᒉ"));
        input = input.Replace(StringDecoder.DecodeText("ᒉᒉ"), StringDecoder.DecodeText("ᒉ"));
        input = input.Replace(StringDecoder.DecodeText("ᒽᒸ"), StringDecoder.DecodeText("ᒛ"));
        input = Regex.Replace(input, StringDecoder.DecodeText("ᓅᓋᒑᓅᓍᒒᒙᒙᒉᒑᓅᓍᒒᒙᒉ"), StringDecoder.DecodeText("ᒍᒚᒍᒛᒙᒉ"));
        input = Regex.Replace(input, StringDecoder.DecodeText("ᓅᓋᒑᓅᓍᓤᒚᒕᒛᓦᒒᒙᒉᒑᓅᓍᒒᒉ"), StringDecoder.DecodeText("ᒍᒚᒍᒛᒉ"));
        input = Regex.Replace(input, StringDecoder.DecodeText("ᓅᓋᒑᓅᓍᓤᒚᒕᒜᓦᒒᒉᒙᒑᓅᒗᓅᓍᓤᒚᒕᒛᓦᒒᒉ"), StringDecoder.DecodeText("ᒍᒚᒍᒛᒉ"));
        try
        {
            // Each regex picks out one number with up to three integer digits and an optional one-
            // or two-digit fraction, followed by its unit. Only the first match of each is used.
            Regex daysRegex = new Regex(StringDecoder.DecodeText("ᓅᓋᒑᓅᓍᓤᒚᒕᒜᓦᓅᒗᒨᓅᓍᓤᒙᒕᒛᓦᒒᒉᒭᒪᓂᒼᒨᓅᓋ"));
            Regex hoursRegex = new Regex(StringDecoder.DecodeText("ᓅᓋᒑᓅᓍᓤᒚᒕᒜᓦᓅᒗᒨᓅᓍᓤᒙᒕᒛᓦᒒᒉᒱᒸᒾᒻᒼᒨᓅᓋ"));
            Regex minutesRegex = new Regex(StringDecoder.DecodeText("ᓅᓋᒑᓅᓍᓤᒚᒕᒜᓦᓅᒗᒨᓅᓍᓤᒙᒕᒛᓦᒒᒉᒶᒲᒷᒾᒽᒮᒼᒨᓅᓋ"));
            string daysText = (daysRegex.Match(input)).ToString();
            string hoursText = (hoursRegex.Match(input)).ToString();
            string minutesText = (minutesRegex.Match(input)).ToString();
            daysText = Regex.Replace(daysText, StringDecoder.DecodeText("ᒑᓅᓍᓤᒚᒕᒜᓦᓅᒗᒨᓅᓍᓤᒙᒕᒛᓦᒒᒉᒭᒪᓂᒼᒨ"), StringDecoder.DecodeText("ᒍᒚ"));
            hoursText = Regex.Replace(hoursText, StringDecoder.DecodeText("ᒑᓅᓍᓤᒚᒕᒜᓦᓅᒗᒨᓅᓍᓤᒙᒕᒛᓦᒒᒉᒱᒸᒾᒻᒼᒨ"), StringDecoder.DecodeText("ᒍᒚ"));
            minutesText = Regex.Replace(minutesText, StringDecoder.DecodeText("ᒑᓅᓍᓤᒚᒕᒜᓦᓅᒗᒨᓅᓍᓤᒙᒕᒛᓦᒒᒉᒶᒲᒷᒾᒽᒮᒼᒨ"), StringDecoder.DecodeText("ᒍᒚ"));

            // A unit that is missing or unmatched leaves an empty or non-numeric string, which is
            // replaced by a fixed default so that float.Parse always gets a number.
            if (!(Regex.IsMatch(daysText, StringDecoder.DecodeText("ᓅᓍᓤᒚᒕᒜᓦᓅᒗᒨᓅᓍᓤᒙᒕᒛᓦ"))))
            {
                daysText = StringDecoder.DecodeText("ᒙ");
            }
            if (!(Regex.IsMatch(hoursText, StringDecoder.DecodeText("ᓅᓍᓤᒚᒕᒜᓦᓅᒗᒨᓅᓍᓤᒙᒕᒛᓦ"))))
            {
                hoursText = StringDecoder.DecodeText("ᒙ");
            }
            if (!(Regex.IsMatch(minutesText, StringDecoder.DecodeText("ᓅᓍᓤᒚᒕᒜᓦᓅᒗᒨᓅᓍᓤᒙᒕᒛᓦ"))))
            {
                minutesText = StringDecoder.DecodeText("ᒙ");
            }

            // The invariant culture means a period is always read as the decimal separator,
            // whatever the machine's locale.
            float days = float.Parse(daysText, System.Globalization.CultureInfo.InvariantCulture);
            float hours = float.Parse(hoursText, System.Globalization.CultureInfo.InvariantCulture);
            float minutes = float.Parse(minutesText, System.Globalization.CultureInfo.InvariantCulture);
            // Everything is summed in minutes. For example, 1 day, 2.5 hours and 10 minutes give
            // 10 + 150 + 1440 = 1600 minutes, which is 1 day 2 hours 40 minutes.
            minutes += (60 * hours) + (1440 * days);
            TimeSpan offset = TimeSpan.FromMinutes((double)minutes);

            // A total under 30 seconds, including the case where nothing was matched at all,
            // returns the fixed message.
            if (offset.TotalSeconds < 30)
            {
                return StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒨ");
            }
            // FromDays(1) equals FromHours(24), so the last branch runs only for an offset of
            // exactly 24 hours.
            if (offset < TimeSpan.FromHours(24))
            {
                durationText = "";
            }
            else if (offset > TimeSpan.FromDays(1))
            {
                durationText = offset.Days.ToString() + StringDecoder.DecodeText("ᒉᓍᓊᓢᓜᒕᒉ");
            }
            else
            {
                durationText = StringDecoder.DecodeText("ᒸᓗᓎᒉᓍᓊᓢᒕᒉ");
            }
            // Offsets under an hour replace the text with a fixed word. Then only the minutes
            // component is appended.
            if (offset < TimeSpan.FromMinutes(60))
            {
                durationText = StringDecoder.DecodeText("ᓓᓞᓜᓝᒉ");
            }
            else if (offset.Hours == 1)
            {
                durationText += StringDecoder.DecodeText("ᓘᓗᓎᒉᓑᓘᓞᓛᒉᓊᓗᓍᒉ");
            }
            else
            {
                durationText = durationText + offset.Hours.ToString() + StringDecoder.DecodeText("ᒉᓑᓘᓞᓛᓜᒉᓊᓗᓍᒉ");
            }
            // As with remaining above, Hours and Minutes are components. An exact number of hours
            // trims the last five characters off the text.
            if (offset.Minutes == 0)
            {
                durationText = durationText.Remove(durationText.Length - 5, 5);
            }
            else if (offset.Minutes == 1)
            {
                durationText += StringDecoder.DecodeText("ᒉᓘᓗᓎᒉᓖᓒᓗᓞᓝᓎ");
            }
            else
            {
                durationText = durationText + offset.Minutes.ToString() + StringDecoder.DecodeText("ᒉᓖᓒᓗᓞᓝᓎᓜ");
            }
            // reminderTime is set here, after all the checks, so it is still unchanged when the
            // 30-second check returns.
            reminderTime = DateTime.Now + offset;
            DateTime now = DateTime.Now;
            // The day label is the current day, the next day, a weekday name for dates less than
            // six days ahead, or a fixed far-off label.
            if (reminderTime.Date == now.Date)
            {
                dayText = StringDecoder.DecodeText("ᒽᓑᓒᓜᒉ");
            }
            else if (reminderTime.Date == DateTime.Now.AddDays(1).Date)
            {
                dayText = StringDecoder.DecodeText("ᒽᓘᓖᓘᓛᓛᓘᓠᒉ");
            }
            else if (reminderTime.Date < DateTime.Now.AddDays(6).Date)
            {
                dayText = reminderTime.ToString(StringDecoder.DecodeText("ᓍᓍᓍᓍ")) + StringDecoder.DecodeText("ᒉ");
            }
            else
            {
                dayText = StringDecoder.DecodeText("ᒽᓑᓎᒉ");
            }
            // The part-of-day bands here are 0 to 11, 12 to 16, and 17 onward, which differ from
            // the bands used in the clock-time path.
            if (reminderTime.TimeOfDay.Hours < 12)
            {
                dayText += StringDecoder.DecodeText("ᓖᓘᓛᓗᓒᓗᓐᒉ");
            }
            else if (reminderTime.TimeOfDay.Hours < 17)
            {
                dayText += StringDecoder.DecodeText("ᓊᓏᓝᓎᓛᓗᓘᓘᓗᒉ");
            }
            else
            {
                dayText += StringDecoder.DecodeText("ᓎᓟᓎᓗᓒᓗᓐᒉ");
            }

            // Only the far-off label gets a date written out, since the other labels already name
            // the day.
            if (dayText.StartsWith(StringDecoder.DecodeText("ᒽᓑᓎᒉ")))
            {
                dayText = dayText + StringDecoder.DecodeText("ᓘᓏᒉ") + reminderTime.ToString(StringDecoder.DecodeText("ᒶᒶᒉᓍᓍ")) + StringDecoder.DecodeText("ᒉ");
            }
            dayText = dayText + StringDecoder.DecodeText("ᓊᓝᒉ") + reminderTime.ToString(StringDecoder.DecodeText("ᓑᓑᒣᓖᓖ"));
            // A half-day suffix is chosen from the hour, with hours below 12 getting the first
            // one.
            if (reminderTime.TimeOfDay.Hours < 12)
            {
                dayText += StringDecoder.DecodeText("ᒉᒪᒗᒶᒗ");
            }
            else
            {
                dayText += StringDecoder.DecodeText("ᒉᒹᒗᒶᒗ");
            }

            success = true;
        }
        catch (System.Exception error)
        {
            success = false;
            ErrorLogger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒬᓊᓕᓕᒫᓊᓌᓔᒻᓎᓜᓞᓕᓝᒉᒼᓙᓊᓗᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.ToString());
            return StringDecoder.DecodeText("ᒲᒉᓍᓒᓍᓗᒐᓝᒉᓞᓗᓍᓎᓛᓜᓝᓊᓗᓍᒉᓝᓑᓊᓝᒉᓝᓒᓖᓎᒉᓜᓙᓊᓗᒗ");
        }
        // The sentence puts the duration first and the day and time second, which is the reverse
        // of the clock-time path.
        return durationText + StringDecoder.DecodeText("ᒉᓏᓛᓘᓖᒉᓗᓘᓠᒗᒉᒉ") + dayText + StringDecoder.DecodeText("ᒗᒉᒲᓜᒉᓝᓑᓊᓝᒉᓛᓒᓐᓑᓝᒨ");
    }

    internal bool CreateAppointment(System.DateTime start, string subject)
    {
        // The Outlook application object is created before the try block, so a failure to start it
        // reaches the caller instead of returning false.
        Microsoft.Office.Interop.Outlook.ApplicationClass application = new Microsoft.Office.Interop.Outlook.ApplicationClass();
        Microsoft.Office.Interop.Outlook.AppointmentItem appointment;
        bool result;

        try
        {
            // The namespace returned here is not kept. Only the call itself is made before the
            // item is created.
            application.GetNamespace(StringDecoder.DecodeText("ᓖᓊᓙᓒ"));
            appointment = (Microsoft.Office.Interop.Outlook.AppointmentItem)application.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem);
            appointment.Subject = subject;
            appointment.Body = StringDecoder.DecodeText("ᒪᓍᓘᓗᓍᓘᔗᒉᒹᒪᒵᔗᒉᓜᓘᓏᓝᓠᓊᓛᓎᒉᓌᓛᓎᓊᓝᓎᓍᒉᓝᓑᓒᓜᒉᓊᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒉᓊᓞᓝᓘᓖᓊᓝᓒᓌᓊᓕᓕᓢᒗ");
            // start goes through a string built with a one-character format and back through
            // Convert.ToDateTime in the current culture, so only what that format writes survives.
            appointment.Start = System.Convert.ToDateTime(start.ToString(StringDecoder.DecodeText("ᓐ")));
            // The appointment lasts one minute, and the reminder fires one minute before it
            // starts.
            appointment.End = System.Convert.ToDateTime(start.AddMinutes(1).ToString(StringDecoder.DecodeText("ᓐ")));
            appointment.ReminderSet = true;
            appointment.ReminderMinutesBeforeStart = 1;
            // The method returns true only once Save completes. Any exception in between is logged
            // and gives false.
            appointment.Save();
            result = true;
        }
        catch (System.Exception error)
        {
            ErrorLogger.Log(StringDecoder.DecodeText("ᒬᓛᓎᓊᓝᓎᒪᓙᓙᓘᓒᓗᓝᓖᓎᓗᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + error.ToString());
            result = false;
        }

        return result;
    }
}
