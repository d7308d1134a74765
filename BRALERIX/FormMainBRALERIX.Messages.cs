/*
 * Turns Outlook events, due alarms, keypad digits and a few voice commands into spoken or mailed
 * text for the main form. New-mail and reminder texts build up in FirmwareVersion and PhoneModel.
 * Each batch is mailed to PhoneNumberText when that text matches the shared pattern, and otherwise
 * spoken when StartAutoTimer returns false; until one of these happens the text keeps growing.
 * LastItemCount is the unread baseline that SyncItemCount and RefreshSounds set and HandleNewMail
 * compares against. ReminderTimer ticks reach ShowConfirmDialog through OnPollTick, and each key
 * restarts AnnouncementTimer, whose tick sets IsNetworkAvailable back.
 */
using BRALERIX;
using System;
using System.Media;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Timers;
using System.Web.Mail;
using System.Windows.Forms;

namespace BRALERIX
{
	internal partial class FormMainBRALERIX : Form
	{
		/// <summary>
		/// Called with the new Redemption item. Appends the item's description to FirmwareVersion
		/// and then either mails or speaks the collected text. Only the outer catch guards the
		/// work, so no failure escapes to the caller.
		/// </summary>
		internal void HandleNewMail(object newItem)
		{
			// Nothing is done when the form is inactive or IsWithinOperatingHours returns true.
			if (!FormMainBRALERIX.Active || this.IsWithinOperatingHours())
			{
				return;
			}
			try
			{
				int unreadCount = this.OutlookSessionInstance.GetUnreadCount();
				if (this.DebugMode)
				{
					object[] logParts = new object[] { StringDecoder.DecodeText("ᒮᒖᒶᓊᓒᓕᒉᒮᓟᓎᓗᓝᒉᒹᓛᓎᒖᒬᓘᓞᓗᓝᒉᒦᒉ"), this.LastItemCount, StringDecoder.DecodeText("ᒕᒉᒹᓘᓜᓝᒖᒬᓘᓞᓗᓝᒉᒦᒉ"), unreadCount };
					Logger.Log(string.Concat(logParts));
				}
				// Any unread count above zero passes this test, so the comparison with
				// LastItemCount matters only when the baseline is negative.
				if (unreadCount > this.LastItemCount || unreadCount > 0)
				{
					object mailItem = null;
					Redemption.MessageItem message = null;
					try
					{
						// A failed cast or a failed lookup of the entry ID ends the handler
						// quietly, before LastItemCount is updated.
						message = (Redemption.MessageItem)newItem;
						string entryId = message.EntryID;
						mailItem = OutlookSession.Application.Session.GetItemFromID(entryId, Missing.Value);
					}
					catch
					{
						return;
					}
					string description = StringDecoder.DecodeText("");
					// TryReadMailItem fills description through ref; when it returns false nothing
					// is added, but the baseline below is still updated.
					if (mailItem != null && this.OutlookSessionInstance.TryReadMailItem(mailItem, ref description))
					{
						this.FirmwareVersion = string.Concat(this.FirmwareVersion, StringDecoder.DecodeText("ᒉᓂᓘᓞᒉᓑᓊᓟᓎᒉᓗᓎᓠᒉᓖᓊᓒᓕᒉᓏᓛᓘᓖᒉ"), description, StringDecoder.DecodeText("ᒗ"));
						// The same pattern guards mailing in HandleReminder and HandleDictation;
						// SendMail uses PhoneNumberText as the recipient.
						if (Regex.IsMatch(this.PhoneNumberText, StringDecoder.DecodeText("ᓇᓄᒪᒖᓃᒙᒖᒢᒗᓈᒎᒖᓆᒔᒩᓄᒪᒖᓃᒙᒖᒢᒗᒖᓆᒔᓅᒗᓄᒪᒖᓃᓆᓤᒛᒕᒝᓦᒍ"), RegexOptions.IgnoreCase))
						{
							string subject = StringDecoder.DecodeText("ᒹᒪᒵᒉᒮᓖᓊᓒᓕᒉᒪᓕᓎᓛᓝ");
							string[] bodyParts = new string[] { this.FirmwareVersion.Trim(), StringDecoder.DecodeText("ᒉ"), message.Subject, StringDecoder.DecodeText("ᑳ"), message.Body };
							this.SendMail(subject, string.Concat(bodyParts));
							// SendMail catches its own errors, so the collected text is cleared
							// even if sending failed.
							this.FirmwareVersion = StringDecoder.DecodeText("");
						}
						else if (!this.StartAutoTimer(3))
						{
							// When StartAutoTimer returns true, FirmwareVersion is kept, and the
							// next new mail appends to it.
							this.ShowAndSpeak(string.Concat(StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒗᒉᒉ"), this.FirmwareVersion), false, true, false);
							this.FirmwareVersion = StringDecoder.DecodeText("");
						}
					}
					// Recorded only after an unread count above zero or above the old baseline.
					this.LastItemCount = unreadCount;
				}
			}
			catch (Exception exception)
			{
				Logger.Log(string.Concat(StringDecoder.DecodeText("ᒮᒖᒶᓊᓒᓕᒉᒮᓟᓎᓗᓝᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), exception.ToString()));
			}
		}

		/// <summary>
		/// Handles one reminder. Appointments whose text contains either of two markers have their
		/// reminder dismissed and get a spoken result. Other appointments are described by subject,
		/// start time and relative day, then mailed or spoken outside operating hours.
		/// </summary>
		internal void HandleReminder(object reminderItem)
		{
			if (!FormMainBRALERIX.Active)
			{
				return;
			}
			Microsoft.Office.Interop.Outlook.AppointmentItem appointment = null;
			try
			{
				// A failed cast or a reminder that is not set ends the handler before anything is
				// loaded.
				appointment = (Microsoft.Office.Interop.Outlook.AppointmentItem)reminderItem;
				if (!appointment.ReminderSet)
				{
					return;
				}
			}
			catch
			{
				return;
			}
			string reminderText = StringDecoder.DecodeText("");
			this.OutlookSessionInstance.LoadAppointments(913609137);
			// Fills reminderText through ref; the marker checks below search this text, not the
			// appointment's own subject.
			this.OutlookSessionInstance.GetNextAppointment(ref reminderText, 69355012, false);
			if (reminderText.IndexOf(StringDecoder.DecodeText("ᒹᒪᒵᒉᓀᓊᓔᓎᒉᒾᓙᒉᒬᓊᓕᓕ")) > -1)
			{
				this.OutlookSessionInstance.DismissReminder(StringDecoder.DecodeText("ᒹᒪᒵᒉᓀᓊᓔᓎᒉᒾᓙᒉᒬᓊᓕᓕ"));
				// Builds the full briefing (greeting, schedule, mail), applies the replacement
				// table and keeps the result in ContactName.
				this.LastErrorText = this.BuildSpokenText(reminderText);
				this.ContactName = this.ExcelReportProcessorInstance.ApplyReplacements(this.LastErrorText);
				try
				{
					if (!this.StartAutoTimer(1))
					{
						this.LastCommandHeard = this.ContactName;
						this.SpeakResponse(this.LastCommandHeard);
					}
				}
				catch (Exception exception)
				{
					Logger.Log(string.Concat(StringDecoder.DecodeText("ᓀᓊᓔᓎᒖᓞᓙᒉᒬᓊᓕᓕᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), exception.ToString()));
				}
			}
			else if (reminderText.IndexOf(StringDecoder.DecodeText("ᒹᒪᒵᒉᒬᓊᓕᓕᒉᒫᓊᓌᓔ")) > -1)
			{
				this.OutlookSessionInstance.DismissReminder(StringDecoder.DecodeText("ᒹᒪᒵᒉᒬᓊᓕᓕᒉᒫᓊᓌᓔ"));
				try
				{
					// StartAutoTimer decides whether the fixed reply is spoken now; when it
					// returns true nothing is said here.
					if (!this.StartAutoTimer(0))
					{
						this.SpeakText(StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒗᒉᒉᒲᒉᓠᓊᓜᒉᓜᓞᓙᓙᓘᓜᓎᓍᒉᓝᓘᒉᓌᓊᓕᓕᒉᓢᓘᓞᒉᓋᓊᓌᓔᒉᓗᓘᓠᒗ"));
					}
				}
				catch (Exception exception)
				{
					Logger.Log(string.Concat(StringDecoder.DecodeText("ᒬᓊᓕᓕᒉᒫᓊᓌᓔᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), exception.ToString()));
				}
			}
			else if (!this.IsWithinOperatingHours())
			{
				string dayText = string.Concat(StringDecoder.DecodeText("ᒉᓘᓗᒉ"), appointment.Start.ToLongDateString(), StringDecoder.DecodeText("ᒗ"));
				DateTime startDate = appointment.Start.Date;
				// Compares whole dates only: a start on today, on the day before or on two days
				// before replaces the long-date text. A start on any other date, including
				// tomorrow, keeps the long date.
				if (startDate == DateTime.Today)
				{
					dayText = StringDecoder.DecodeText("ᒉᓝᓘᓍᓊᓢᒗ");
				}
				else if (startDate == DateTime.Today.AddDays(-1d))
				{
					dayText = StringDecoder.DecodeText("ᒉᓢᓎᓜᓝᓎᓛᓍᓊᓢᒗ");
				}
				else if (startDate == DateTime.Today.AddDays(-2d))
				{
					dayText = StringDecoder.DecodeText("ᒉᓝᓑᓎᒉᓍᓊᓢᒉᓋᓎᓏᓘᓛᓎᒉᓢᓎᓜᓝᓎᓛᓍᓊᓢᒗ");
				}
				string startText = StringDecoder.DecodeText("ᒉᓜᓝᓊᓛᓝᓎᓍᒉᓊᓝᒉ");
				// The start-phrase text changes for appointments that have not started yet, judged
				// to the moment against DateTime.Now.
				if (appointment.Start > DateTime.Now)
				{
					startText = StringDecoder.DecodeText("ᒉᓠᓒᓕᓕᒉᓜᓝᓊᓛᓝᒉᓊᓝᒉ");
				}
				string summary = string.Concat(appointment.Subject, startText, appointment.Start.ToShortTimeString(), dayText);
				// If the appointment's subject already appears in reminderText, that text is
				// appended as it stands. Otherwise the built summary is appended behind a fixed
				// lead-in.
				if (reminderText.IndexOf(appointment.Subject) > -1)
				{
					this.PhoneModel = string.Concat(this.PhoneModel, StringDecoder.DecodeText("ᒉ"), reminderText);
				}
				else
				{
					this.PhoneModel = string.Concat(this.PhoneModel, StringDecoder.DecodeText("ᒉᒽᓑᓒᓜᒉᓒᓜᒉᓊᒉᓛᓎᓖᓒᓗᓍᓎᓛᒣᒉ"), summary);
				}
				try
				{
					if (Regex.IsMatch(this.PhoneNumberText, StringDecoder.DecodeText("ᓇᓄᒪᒖᓃᒙᒖᒢᒗᓈᒎᒖᓆᒔᒩᓄᒪᒖᓃᒙᒖᒢᒗᒖᓆᒔᓅᒗᓄᒪᒖᓃᓆᓤᒛᒕᒝᓦᒍ"), RegexOptions.IgnoreCase))
					{
						string subject = StringDecoder.DecodeText("ᒹᒪᒵᒉᒻᓎᓖᓒᓗᓍᓎᓛ");
						string[] bodyParts = new string[] { summary.Trim(), StringDecoder.DecodeText("ᒉ"), appointment.Location, StringDecoder.DecodeText("ᑳ"), appointment.Body };
						this.SendMail(subject, string.Concat(bodyParts));
						// Cleared after SendMail returns, whether or not sending worked. On the
						// spoken path it is cleared only when StartAutoTimer returns false.
						this.PhoneModel = StringDecoder.DecodeText("");
					}
					else if (!this.StartAutoTimer(2))
					{
						this.SpeakResponse(string.Concat(StringDecoder.DecodeText("ᒮᓡᓌᓞᓜᓎᒉᓖᓎᒗᒉᒉ"), this.PhoneModel));
						this.PhoneModel = StringDecoder.DecodeText("");
					}
				}
				catch (Exception exception)
				{
					Logger.Log(string.Concat(StringDecoder.DecodeText("ᒻᓎᓖᓒᓗᓍᓎᓛᒉᒬᓊᓕᓕᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), exception.ToString()));
				}
			}
		}

		/// <summary>
		/// Sends a plain-text message to PhoneNumberText through System.Web.Mail. Every exception
		/// is logged and swallowed, so callers cannot tell whether the message went out.
		/// </summary>
		internal void SendMail(string subject, string body)
		{
			try
			{
				MailMessage mailMessage = new MailMessage()
				{
					BodyFormat = MailFormat.Text,
					To = this.PhoneNumberText,
					From = StringDecoder.DecodeText("ᒹᒪᒵᒗᒾᓜᓎᓛᒩᒪᓍᓘᓗᓍᓘᒗᓗᓎᓝ"),
					Priority = MailPriority.Normal,
					Subject = subject,
					Body = body
				};
				// The SMTP host is resolved again on every send and stored in the static
				// SmtpMail.SmtpServer, which any other sender in the process shares.
				SmtpMail.SmtpServer = ServiceAddress.Resolve(StringDecoder.DecodeText("ᓖᓊᓒᓕᒗᓊᓍᓘᓗᓍᓘᒗᓗᓎᓝ"));
				SmtpMail.Send(mailMessage);
				string[] logParts = new string[] { StringDecoder.DecodeText("ᒼᒶᒽᒹᒉᒶᓎᓜᓜᓊᓐᓎᒉᒼᓎᓗᓝᒉᓝᓘᒉ"), this.PhoneNumberText, StringDecoder.DecodeText("ᒑ"), subject, StringDecoder.DecodeText("ᒒ") };
				Logger.Log(string.Concat(logParts));
			}
			catch (Exception exception)
			{
				Logger.Log(StringDecoder.DecodeText("ᒼᓎᓗᓍᒼᒶᒼᒶᓎᓜᓜᓊᓐᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
			}
		}

		/// <summary>
		/// Speaks the session opening and then the full briefing. HandleCommand case 4650 follows
		/// the same steps with other page settings.
		/// </summary>
		internal void BeginSession()
		{
			this.BrowserPanelInstance.ViewIndex = 9;
			this.SpeakText(StringDecoder.DecodeText("ᒸᓗᓎᒉᓜᓎᓌᓘᓗᓍᒗ"));
			string appointmentText = StringDecoder.DecodeText("");
			this.OutlookSessionInstance.LoadAppointments(913609137);
			this.LastErrorText = this.BuildSpokenText(appointmentText);
			this.LastCommandHeard = this.ExcelReportProcessorInstance.ApplyReplacements(this.LastErrorText);
			this.SpeakResponse(this.LastCommandHeard);
		}

		/// <summary>
		/// The result is also left in ContactName. On any exception the caller gets a fixed apology
		/// text instead, and StopTimer is skipped.
		/// </summary>
		internal string BuildSpokenText(string appointmentText)
		{
			// The returned number is the minutes to the next appointment, which BuildGreeting
			// turns into words; appointmentText is filled through ref.
			int minutesUntil = this.OutlookSessionInstance.GetNextAppointment(ref appointmentText, 69355012, true);
			this.ContactName = this.BuildGreeting(this.GreetingPrefix, minutesUntil, appointmentText);
			try
			{
				bool hasMail = true;
				string mailSummary = this.OutlookSessionInstance.GetMailSummary(ref hasMail);
				// Lowercases the first character so the summary continues the greeting's sentence.
				// An empty summary makes Substring throw, which sends control to the catch below.
				this.ContactName = this.ContactName + mailSummary.Substring(0, 1).ToLower() + mailSummary.Substring(1, mailSummary.Length - 1);
				if (hasMail)
				{
					// BuildMailSummary(false, true) reads only the next unread message and keeps
					// its sound attachments.
					this.ContactName += this.BuildMailSummary(false, true);
				}
				this.StopTimer();
				return this.ContactName;
			}
			catch (Exception exception)
			{
				Logger.Log(StringDecoder.DecodeText("ᓀᓊᓔᓎᒖᓞᓙᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exception.ToString());
				return StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓎᓛᓎᒉᓠᓊᓜᒉᓊᒉᓙᓛᓘᓋᓕᓎᓖᒉᓙᓛᓎᓟᓒᓎᓠᓒᓗᓐᒉᓝᓘᓍᓊᓢᒗ");
			}
		}

		/// <summary>
		/// Joins a greeting chosen by the hour, the user's name, optional time and weather reports,
		/// the appointment text and a spoken timing phrase.
		/// </summary>
		internal string BuildGreeting(string location, int minutesUntil, string appointmentText)
		{
			string greeting = StringDecoder.DecodeText("");
			string timing;
			string suffix;
			int hours;
			int hourOfDay = DateTime.Now.TimeOfDay.Hours;
			// Hours 0 to 11, 12 to 17 and 18 to 23 each pick one of three greetings.
			if (hourOfDay < 12)
			{
				greeting = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓖᓘᓛᓗᓒᓗᓐᒉ");
			}
			else if (hourOfDay < 18)
			{
				greeting = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓊᓏᓝᓎᓛᓗᓘᓘᓗᒉ");
			}
			else
			{
				greeting = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓎᓟᓎᓗᓒᓗᓐᒉ");
			}
			if (FormMainBRALERIX.UserName == StringDecoder.DecodeText(""))
			{
				greeting += StringDecoder.DecodeText("ᒗᒉᒉ");
			}
			else
			{
				greeting = greeting + StringDecoder.DecodeText("ᒉ") + FormMainBRALERIX.UserName + StringDecoder.DecodeText("ᒗᒉᒉ");
			}
			// The time and weather parts are skipped when their providers were never created.
			if (this.TimeZoneConverterInstance != null)
			{
				greeting += this.TimeZoneConverterInstance.ToOffsetText(StringDecoder.DecodeText("ᓀᓑᓊᓝᒉᓝᓒᓖᓎᒉᓒᓜᒉᓒᓝᒨ"), 615340);
			}
			if (this.WeatherDataProviderInstance != null)
			{
				greeting += this.WeatherDataProviderInstance.BuildWeatherReport(StringDecoder.DecodeText("ᓀᓑᓊᓝᒐᓜᒉᓝᓑᓎᒉᓠᓎᓊᓝᓑᓎᓛᒨ"), location, false, 3111947);
			}
			timing = StringDecoder.DecodeText("");
			suffix = StringDecoder.DecodeText("");
			// When minutesUntil is 9999, no timing or suffix is added; otherwise the sign chooses
			// the wording.
			if (minutesUntil != 9999)
			{
				suffix = StringDecoder.DecodeText("ᒗᒉᒉ");
				if (minutesUntil > 1)
				{
					timing = StringDecoder.DecodeText("ᒗᒉᒉᒽᓑᓊᓝᒐᓜᒉᓒᓗᒉ");
				}
				else if (minutesUntil < -1)
				{
					timing = StringDecoder.DecodeText("ᒗᒉᒉᒲᓝᒉᓜᓝᓊᓛᓝᓎᓍᒉ");
					suffix = StringDecoder.DecodeText("ᒉᓊᓐᓘᒗᒉᒉ");
					minutesUntil = -minutesUntil;
				}
				else
				{
					return greeting + appointmentText + StringDecoder.DecodeText("ᒗᒉᒉᒽᓑᓊᓝᒐᓜᒉᓖᓘᓛᓎᒉᓘᓛᒉᓕᓎᓜᓜᒉᓛᓒᓐᓑᓝᒉᓗᓘᓠᒗᒉᒉᒪᓕᓜᓘᒕᒉ");
				}
				// 135 minutes gives hours = 2 with the plural word; the remainder of 15 is above 4
				// and is added. For 122 the remainder of 2 is dropped, and exactly 60 gives "1"
				// with the singular word.
				if (minutesUntil > 59)
				{
					hours = minutesUntil / 60;
					timing = string.Concat(timing, hours);
					if (hours == 1)
					{
						timing += StringDecoder.DecodeText("ᒉᓑᓘᓞᓛ");
					}
					else
					{
						timing += StringDecoder.DecodeText("ᒉᓑᓘᓞᓛᓜ");
					}
					minutesUntil -= hours * 60;
					if (minutesUntil > 4)
					{
						timing = string.Concat(new object[] { timing, StringDecoder.DecodeText("ᒉᓊᓗᓍᒉ"), minutesUntil, StringDecoder.DecodeText("ᒉᓖᓒᓗᓞᓝᓎᓜ") });
					}
				}
				else if (minutesUntil > 1)
				{
					timing = string.Concat(timing, minutesUntil, StringDecoder.DecodeText("ᒉᓖᓒᓗᓞᓝᓎᓜ"));
				}
			}
			string[] parts = new string[] { greeting, appointmentText, timing, suffix, StringDecoder.DecodeText("ᒪᓕᓜᓘᒕᒉ") };
			return string.Concat(parts);
		}

		/// <summary>
		/// Runs the scheduled narration check and then reports any due alarm. Depending on its
		/// recipient, the alarm is mailed, spoken after an interrupt, or handed to the auto timer.
		/// </summary>
		internal void HandleDictation(object sender, EventArgs e)
		{
			this.Narration.RunScheduledCheck(this.Profile);
			string recipient = StringDecoder.DecodeText("");
			// The recipient is filled through ref. Returned text of one character or less counts
			// as nothing due.
			string dictatedText = this.DataViewHostInstance.AlarmSchedulerInstance.CheckDueAlarms(ref recipient);
			if (dictatedText.Length > 1)
			{
				DateTime now = DateTime.Now;
				string timeStamp = string.Concat(StringDecoder.DecodeText("ᒲᓝᒐᓜᒉ"), now.ToString(StringDecoder.DecodeText("ᓝ")), StringDecoder.DecodeText("ᒗᒉᒉ"));
				// Uses the same hour bands as BuildGreeting: hour 17 falls to the afternoon
				// branch, and only 18 and later pick the evening text.
				if (now.TimeOfDay.Hours < 12)
				{
					this.LastCommandHeard = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓖᓘᓛᓗᓒᓗᓐ");
				}
				else if (now.TimeOfDay.Hours > 17)
				{
					this.LastCommandHeard = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓎᓟᓎᓗᓒᓗᓐ");
				}
				else
				{
					this.LastCommandHeard = StringDecoder.DecodeText("ᒰᓘᓘᓍᒉᓊᓏᓝᓎᓛᓗᓘᓘᓗ");
				}
				if (Regex.IsMatch(recipient, StringDecoder.DecodeText("ᓇᓄᒪᒖᓃᒙᒖᒢᒗᓈᒎᒖᓆᒔᒩᓄᒪᒖᓃᒙᒖᒢᒗᒖᓆᒔᓅᒗᓄᒪᒖᓃᓆᓤᒛᒕᒝᓦᒍ"), RegexOptions.IgnoreCase))
				{
					// Text matching the first argument is removed from the dictated text before it
					// is mailed.
					string[] mailParts = new string[] { this.LastCommandHeard, StringDecoder.DecodeText("ᒉ"), FormMainBRALERIX.UserName, StringDecoder.DecodeText("ᒗᒉᒉ"), timeStamp, dictatedText.Replace(StringDecoder.DecodeText("ᔔᔐᔤ"), StringDecoder.DecodeText("")) };
					this.LastCommandHeard = string.Concat(mailParts);
					this.SendMail(StringDecoder.DecodeText("ᒹᒪᒵᒉᒭᓊᓒᓕᓢᒉᒪᓕᓊᓛᓖ"), this.LastCommandHeard);
					return;
				}
				// A recipient that normalizes to fewer than five characters is spoken locally.
				// Rule 30 runs synchronously first, so anything being said is interrupted before
				// the new message.
				if (PhoneNumberFormatter.NormalizePhoneNumber(recipient).Length < 5)
				{
					string[] messageParts = new string[] { this.LastCommandHeard, StringDecoder.DecodeText("ᒉ"), FormMainBRALERIX.UserName, StringDecoder.DecodeText("ᒗᒉᒉ"), timeStamp, dictatedText };
					this.LastCommandHeard = string.Concat(messageParts);
					this.QueueAction(30, false, StringDecoder.DecodeText("ᒽᓎᓗᒼᓎᓌᓘᓗᓍᒽᓒᓖᓎᓛ"));
					this.ShowAndSpeak(this.LastCommandHeard, true, true, true);
					return;
				}
				this.LastCommandHeard = string.Concat(this.LastCommandHeard, StringDecoder.DecodeText("ᒗᒉᒉ"), timeStamp, dictatedText);
				// The message is also kept in PhoneModel and the recipient in LastMessage, for
				// whatever StartAutoTimer(4) sets going.
				this.PhoneModel = this.LastCommandHeard;
				try
				{
					this.LastMessage = recipient;
					if (!this.StartAutoTimer(4))
					{
						this.ShowAndSpeak(this.LastCommandHeard, true, true, true);
					}
				}
				catch (Exception exception)
				{
					Logger.Log(string.Concat(StringDecoder.DecodeText("ᒭᓊᓒᓕᓢᒪᓕᓊᓛᓖᒉᒬᓊᓕᓕᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), exception.ToString()));
				}
			}
		}

		/// <summary>
		/// A System.Timers tick arrives on a pool thread, so the dialog logic is marshalled to the
		/// window's thread with a blocking Invoke.
		/// </summary>
		internal void OnPollTick(object sender, ElapsedEventArgs e)
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new MethodInvoker(this.ShowConfirmDialog));
				return;
			}
			this.ShowConfirmDialog();
		}

		/// <summary>
		/// Stops ReminderTimer while it decides. It restarts the timer whenever the next tick
		/// should be able to act again.
		/// </summary>
		internal void ShowConfirmDialog()
		{
			this.OutlookSessionInstance.ReminderTimer.Stop();
			if (!this.IsPrimaryEngineActive())
			{
				// With the primary engine inactive, the tick only keeps the timer running.
				this.OutlookSessionInstance.ReminderTimer.Start();
				return;
			}
			if (this.ConfirmForm == null)
			{
				// The timer is restarted before the modal dialog opens. A tick while the dialog is
				// open reaches the else branch below, closes the form and restarts recognition, so
				// an unanswered prompt ends on a later tick.
				this.OutlookSessionInstance.ReminderTimer.Start();
				bool skipPrompt = false;
				this.ConfirmForm = new OptionPromptForm(ref skipPrompt, 2);
				// When the constructor sets skipPrompt, the form is never shown but stays in
				// ConfirmForm, so the next tick takes the else branch and restarts recognition.
				if (!skipPrompt)
				{
					try
					{
						DialogResult result = this.ConfirmForm.ShowDialog();
						if (result == DialogResult.OK)
						{
							this.OutlookSessionInstance.ReminderTimer.Stop();
							this.RestartRecognition();
						}
						else if (result == DialogResult.Cancel)
						{
							// Any other dialog result leaves the timer running.
							this.OutlookSessionInstance.ReminderTimer.Stop();
						}
					}
					catch (Exception exception)
					{
						Logger.Log(string.Concat(StringDecoder.DecodeText("ᒻᓎᓏᓛᓎᓜᓑᒬᓘᓗᓝᓊᓌᓝᓜᒯᓘᓛᓖᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), exception.ToString()));
					}
					finally
					{
						this.ConfirmForm = null;
					}
				}
			}
			else
			{
				this.ConfirmForm.Close();
				this.ConfirmForm = null;
				this.RestartRecognition();
			}
		}

		/// <summary>
		/// Resets all six grammars and reapplies the control settings with the wait cursor shown
		/// and ItemList2 hidden. Any failure is logged, after which the list is shown again and the
		/// searching flag cleared.
		/// </summary>
		internal void RestartRecognition()
		{
			this.Cursor = Cursors.WaitCursor;
			this.SetListeningState(true, StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒉᒻᓎᓏᓛᓎᓜᓑ"));
			this.DataViewHostInstance.IsSearching = true;
			this.DataViewHostInstance.ItemList2.Hide();
			try
			{
				this.GrammarSlot04.Reset(0);
				this.GrammarSlot05.Reset(0);
				this.ConfirmGrammar.Reset(0);
				this.ControlGrammar.Reset(0);
				this.DictationGrammar.Reset(0);
				this.GrammarSlot40.Reset(0);
				// Outside AdvancedMode the return value of StartAutoTimer is ignored; in
				// AdvancedMode the controls are passed by ref so ApplyControlSettings can work on
				// them.
				if (!FormMainBRALERIX.AdvancedMode)
				{
					this.StartAutoTimer(0);
				}
				else
				{
					ListBox profiles = this.DataViewHostInstance.ProfilesList;
					CheckedListBox items = this.DataViewHostInstance.ItemList2;
					ComboBox fieldCombo = this.CalendarPanelInstance.FieldCombo4;
					this.ApplyControlSettings(ref fieldCombo, ref profiles, ref items, FormMainBRALERIX.Active, FormMainBRALERIX.DisplayOnly);
				}
				this.SettingsPanelInstance.SetStatusText(StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᓜ"));
				Logger.Log(string.Concat(StringDecoder.DecodeText("ᒹᒪᒵᒉᒬᓘᓗᓝᓊᓌᓝᓜᒉᒻᓎᓏᓛᓎᓜᓑᓎᓍᒉᒑ"), OutlookSession.ContactItems.Count, StringDecoder.DecodeText("ᒒ")));
			}
			catch (Exception exception)
			{
				Logger.Log(string.Concat(StringDecoder.DecodeText("ᒻᓎᓏᓛᓎᓜᓑᒸᓞᓝᓕᓘᓘᓔᒬᓘᓗᓝᓊᓌᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), exception.ToString()));
			}
			this.DataViewHostInstance.ItemList2.Show();
			this.DataViewHostInstance.ItemList2.Update();
			this.DataViewHostInstance.IsSearching = false;
			// HoldStatus keeps the listening indicator on after the reset.
			if (!this.HoldStatus)
			{
				this.SetListeningState(false, StringDecoder.DecodeText("ᒬᓘᓗᓝᓊᓌᓝᒉᒻᓎᓏᓛᓎᓜᓑ"));
			}
			this.Cursor = Cursors.Default;
		}

		internal void NavigatePrevious()
		{
			this.CalendarPanelInstance.UpdateLabelsAndButtons(false, true);
		}

		internal void NavigateNext()
		{
			this.CalendarPanelInstance.UpdateSecondaryButton(true, true);
		}

		internal void NavigateBack()
		{
			this.CalendarPanelInstance.UpdateSecondaryButton(false, true);
		}

		/// <summary>
		/// The returned text is an error message, and a length of zero means FinishSynthesis
		/// reported none. Logging happens only with EnableLogging.
		/// </summary>
		internal string GetDictationText()
		{
			string error = StringDecoder.DecodeText("");
			if (this.EnableLogging)
			{
				Logger.Log(StringDecoder.DecodeText("ᓀᓊᓟᒻᓎᓌᓘᓛᓍᓒᓗᓐᒉᓜᓝᓘᓙᓙᓎᓍ"));
			}
			error = this.SpeechDeviceManagerInstance.FinishSynthesis();
			if (error.Length > 0 && this.EnableLogging)
			{
				Logger.Log(StringDecoder.DecodeText("ᒪᓞᓍᓒᓘᒉᒬᓘᓖᓙᓒᓕᓊᓝᓒᓘᓗᒉᒮᓛᓛᓘᓛᒣᒉ") + error);
			}
			if (this.EnableLogging)
			{
				Logger.Log(StringDecoder.DecodeText("ᓀᓊᓟᒻᓎᓌᓘᓛᓍᓒᓗᓐᒉᓌᓘᓖᓙᓕᓎᓝᓎ"));
			}
			return error;
		}

		/// <summary>
		/// Stops listening through ActiveCallStateInstance and clears IsAnnouncementQueued whatever
		/// the result, so OnRepeatDelay no longer restarts AnnouncementTimer.
		/// </summary>
		internal string ReadClipboard()
		{
			if (this.EnableLogging)
			{
				Logger.Log(StringDecoder.DecodeText("ᒼᓝᓘᓙᓙᓒᓗᓐᒭᒽᒶᒯ"));
			}
			string error = this.ActiveCallStateInstance.StopListening();
			if (this.EnableLogging)
			{
				if (error.Length == 0)
				{
					Logger.Log(StringDecoder.DecodeText("ᒭᒽᒶᒯᒉᓜᓝᓘᓙᓙᓎᓍ"));
				}
				else
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒼᓝᓘᓙᒉᒭᒽᒶᒯᒉᓎᓛᓛᓘᓛᒉ") + error);
				}
			}
			this.IsAnnouncementQueued = false;
			return error;
		}

		/// <summary>
		/// Starts listening. IsAnnouncementQueued is set only when an announcement is asked for and
		/// AnnouncementTimer exists, so OnRepeatDelay can safely call that timer.
		/// </summary>
		internal string GetSpeechText(bool queueAnnouncement)
		{
			if (this.EnableLogging)
			{
				Logger.Log(StringDecoder.DecodeText("ᒼᓝᓊᓛᓝᓒᓗᓐᒭᒽᒶᒯ"));
			}
			string error = this.ActiveCallStateInstance.StartListening(queueAnnouncement);
			if (this.EnableLogging)
			{
				if (error.Length == 0)
				{
					Logger.Log(StringDecoder.DecodeText("ᒭᒽᒶᒯᒉᓜᓝᓊᓛᓝᓎᓍ"));
				}
				else
				{
					Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒓᒉᒼᓝᓊᓛᓝᒉᒭᒽᒶᒯᒉᓎᓛᓛᓘᓛᒉ") + error);
				}
			}
			if (queueAnnouncement && this.AnnouncementTimer != null)
			{
				this.IsAnnouncementQueued = true;
			}
			return error;
		}

		/// <summary>
		/// Collects keys in CommandKeys until key 11 arrives. For 1, 2, 3 then 11, the text "123"
		/// is checked with MatchesDetailText and then cleared, whether or not it matched.
		/// </summary>
		internal void HandleKeyInput(int key)
		{
			if (key == 11)
			{
				if (this.DataViewHostInstance.MatchesDetailText(this.CommandKeys))
				{
					this.CommandActive = true;
					this.SetCallState(2);
					this.ExecuteCommand(5300, StringDecoder.DecodeText("ᒹᒲᒷ"), null, null);
					if (this.AutoReadAloud && this.IsKeypadLocked)
					{
						this.ReadClipboard();
					}
				}
				else
				{
					this.SpeakAndLog(StringDecoder.DecodeText("ᒹᓕᓎᓊᓜᓎᒉᓝᓛᓢᒉᓊᓐᓊᓒᓗᒗ"));
				}
				this.CommandKeys = StringDecoder.DecodeText("");
				return;
			}
			// Appends the decimal text of the key, so a key value of 10 adds two characters.
			this.CommandKeys += key.ToString();
		}

		/// <summary>
		/// Clears IsNetworkAvailable on each key. OnRepeatTimerTick sets it again only when
		/// AnnouncementTimer fires.
		/// </summary>
		internal void OnRepeatDelay(object sender, int command)
		{
			try
			{
				this.IsNetworkAvailable = false;
				this.HandleKeyInput(command);
				if (this.IsAnnouncementQueued)
				{
					// Stop then Start restarts the countdown, so the timer fires only after a full
					// interval with no further keys.
					this.AnnouncementTimer.Stop();
					this.AnnouncementTimer.Start();
				}
			}
			catch (Exception exception)
			{
				Logger.Log(StringDecoder.DecodeText("ᒭᒽᒶᒯᒉᓖᓊᓒᓗᒉᓛᓎᓌᓘᓐᓗᓒᓝᓒᓘᓗᒉᓎᓡᓌᓎᓙᓝᓒᓘᓗᒉ") + exception.ToString());
			}
		}

		/// <summary>
		/// Stops ExportTimer on its first tick, so it acts once per start and clears both flags.
		/// </summary>
		internal void OnStopTimerTick(object sender, EventArgs e)
		{
			this.ExportTimer.Stop();
			this.IsRecordingEnabled = false;
			this.IsExportReady = false;
		}

		/// <summary>
		/// Hides and disposes the calculator form if one exists; the field is cleared even when it
		/// was already null.
		/// </summary>
		internal void DisposePopup()
		{
			if (this.MortgageCalculatorFormInstance != null)
			{
				this.MortgageCalculatorFormInstance.Hide();
				this.MortgageCalculatorFormInstance.Dispose();
			}
			this.MortgageCalculatorFormInstance = null;
		}

		internal void OnRepeatTimerTick(object sender, EventArgs e)
		{
			this.AnnouncementTimer.Stop();
			this.IsNetworkAvailable = true;
		}

		/// <summary>
		/// Removes every match of the pattern from LastCommandHeard, appends closing text and
		/// speaks the result. PollTimer2 is stopped first and restarted last, so its interval
		/// starts again after speaking.
		/// </summary>
		internal void ClearOutput()
		{
			this.ShowStatus(StringDecoder.DecodeText("ᒪᓕᓕᓘᓠᒉᒭᓒᓊᓕ"));
			this.PollTimer2.Stop();
			this.StopTimer();
			this.LastCommandHeard = Regex.Replace(this.LastCommandHeard, StringDecoder.DecodeText("ᓅᒪᒑᒬᓊᓕᓕᒉᓥᒭᓒᓊᓕᒉᓥᒬᓘᓗᓏᓎᓛᓎᓗᓌᓎᒉᓥᒽᓛᓊᓗᓜᓏᓎᓛᒉᒒᒑᓖᓎᒉᒒᒨᒑᓝᓘᒉᒒᒨᒑᓠᓒᓝᓑᒉᒒᒨ"), StringDecoder.DecodeText("")) + StringDecoder.DecodeText("ᒗᒉᒉ");
			this.ShowAndSpeak(this.LastCommandHeard, false, true, false);
			this.BlinkCount = 0;
			this.CallWaitingCount = 0;
			this.PollTimer2.Start();
		}

		/// <summary>
		/// TryBeginReading returns false only when IsExportEnabled and Active are both set.
		/// Otherwise it speaks its own apology, and this method repeats LastCommandHeard and
		/// returns before the switch.
		/// </summary>
		internal void HandleCommand(int command, bool fromVoice)
		{
			if (this.TryBeginReading())
			{
				this.SayMessage(this.LastCommandHeard, false);
				return;
			}
			switch (command)
			{
				case 3700:
					try
					{
						this.SetActivePage(9);
						this.CalendarPanelInstance.PageIndex = 14;
						this.SetStatusImage(AppResources.ActiveImage);
						// Without an Outlook session, LastCommandHeard is spoken as it was.
						if (this.OutlookSessionInstance != null)
						{
							bool hasMail = true;
							this.LastCommandHeard = this.OutlookSessionInstance.GetMailSummary(ref hasMail);
							if (hasMail)
							{
								this.IsAnsweringMachineOn = false;
								this.ShowAndSpeak(this.LastCommandHeard, false, true, false);
							}
							else
							{
								// With no mail, the summary is said and the method returns before
								// SelectTab.
								this.SayMessage(this.LastCommandHeard, false);
								return;
							}
							// After the summary is shown, only the next unread message is read,
							// with its sounds kept.
							this.LastCommandHeard = this.BuildMailSummary(false, true);
							this.IsAnsweringMachineOn = true;
						}
						this.SpeakResponse(this.LastCommandHeard);
					}
					catch (Exception exception)
					{
						Logger.Log(string.Concat(StringDecoder.DecodeText("ᒬᓘᓖᓖᓊᓗᓍᒰᓎᓝᒮᓖᓊᓒᓕᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ"), exception.ToString()));
					}
					break;
				// Reads every unread message, one GetNextMessage call each.
				case 3701:
					this.SetActivePage(9);
					this.CalendarPanelInstance.PageIndex = 14;
					this.SetStatusImage(AppResources.ActiveImage);
					this.LastCommandHeard = this.BuildMailSummary(true, true);
					this.SpeakResponse(this.LastCommandHeard);
					break;
				case 4650:
					this.SetActivePage(5);
					this.CalendarPanelInstance.PageIndex = 21;
					this.SetStatusImage(AppResources.ActiveImage);
					this.LastCommandHeard = StringDecoder.DecodeText("ᒸᓗᓎᒉᓜᓎᓌᓘᓗᓍᒗ");
					this.ShowAndSpeak(this.LastCommandHeard, false, false, false);
					string appointmentText = StringDecoder.DecodeText("");
					this.OutlookSessionInstance.LoadAppointments(913609137);
					this.LastErrorText = this.BuildSpokenText(appointmentText);
					this.LastCommandHeard = this.ExcelReportProcessorInstance.ApplyReplacements(this.LastErrorText);
					this.SpeakResponse(this.LastCommandHeard);
					break;
			}
			// Reached after cases 3700 (with mail), 3701 and 4650, and also after any other
			// command number.
			this.SelectTab(this.AdvancedTab);
		}

		/// <summary>
		/// A phrase of the contact grammars: the dial-out phrase (3610) calls the contact named, a Skype
		/// friend through Skype, an Outlook contact's number on the SIP phone (through Skype when there is
		/// none); the message phrase (3620) tells the contact's e-mail address. The answer is said.
		/// </summary>
		internal void RunContactCommand(int ruleId, string[] values, int[] ids)
		{
			ContactGrammarManager.ResultStatus contact = default(ContactGrammarManager.ResultStatus);
			if (!this.ContactGrammarManagerInstance.FindContact(values, ref contact))
			{
				return;
			}
			// Only contacts of kind 1 start with a Skype handle. For kind 0, the Outlook responses
			// below fill dialString through ref.
			string dialString = contact.Kind == 1 ? SkypeContactClass.Friends[contact.Index].Handle : "";
			string emailAddresses = "";
			string spokenEmail = "";
			string answer = "";
			ContactSpeechManager outlook = this.ContactGrammarManagerInstance.LocalContacts;
			// For a kind other than 0, answer stays empty and the empty answer is still spoken.
			if (ruleId == 3620 && contact.Kind == 0)
			{
				answer = outlook.BuildFullNameResponse(this.ConfigPath, values, ids, 9303921, ref dialString, ref emailAddresses);
			}
			else if (ruleId == 3610 && contact.Kind == 0)
			{
				ContactGrammarManager.ToOutlookFields(values);
				answer = outlook.BuildContactResponse(this.ConfigPath, ref values, ids, 9302921, ref dialString, ref emailAddresses, ref spokenEmail);
			}
			this.SpeakResponse(answer);
			// Dialing happens only for rule 3610 and only when a number or handle was found.
			if (ruleId != 3610 || dialString == "")
			{
				return;
			}
			string error = "";
			// The SIP phone is used only in Outlook mode; every other case goes to Skype if a
			// controller exists, and otherwise nothing is dialed.
			if (this.ContactGrammarManagerInstance.Mode == ContactGrammarManager.ContactMode.Outlook && this.SipPhone != null)
			{
				if (this.SipPhone.IsLineBusy())
				{
					// A call is in progress: the transfer question (rules 5400-5402) asks what the
					// number, kept in LastMessage, is for.
					this.LastMessage = dialString;
					this.ActivateGrammarForState(this.GrammarSlot25, this.GrammarSlot59);
					this.SpeakResponse(this.LastCommandHeard = "A call is in progress. Transfer it, or a conference?");
				}
				else
				{
					this.SipPhone.BeginDial(dialString, ref error, false);
				}
			}
			else if (this.SkypeControllerInstance != null)
			{
				this.SkypeControllerInstance.PlaceCall(dialString, false);
			}
		}

		/// <summary>
		/// Each call advances Outlook to the next message text and replaces PendingItems with that
		/// session's sound attachments. Playback is stopped first when HighAccuracy is on.
		/// </summary>
		internal string GetNextMessage()
		{
			if (this.HighAccuracy && this.WavePlayerInstance != null)
			{
				this.WavePlayerInstance.StopPlayback(false);
			}
			this.LastErrorText = this.OutlookSessionInstance.GetNextMessageText();
			this.PendingItems = this.OutlookSessionInstance.GetSoundAttachmentsList();
			return this.ExcelReportProcessorInstance.ApplyReplacements(this.LastErrorText);
		}

		/// <summary>
		/// Sets the unread baseline that HandleNewMail compares against. With HighAccuracy,
		/// playback stops and pending sounds are dropped first.
		/// </summary>
		internal void SyncItemCount()
		{
			if (this.HighAccuracy && this.WavePlayerInstance != null)
			{
				this.WavePlayerInstance.StopPlayback(false);
				this.PendingItems.Clear();
			}
			this.LastItemCount = this.OutlookSessionInstance.GetUnreadCount();
		}

		/// <summary>
		/// Takes a fresh unread baseline, reloads sounds when HighAccuracy is on, and clears
		/// IsDoNotDisturb.
		/// </summary>
		internal void RefreshSounds()
		{
			this.LastItemCount = this.OutlookSessionInstance.GetUnreadCount();
			if (this.HighAccuracy)
			{
				this.PendingItems = this.OutlookSessionInstance.GetSoundAttachmentsList();
			}
			this.IsDoNotDisturb = false;
		}

		internal bool TryBeginReading()
		{
			if (this.IsExportEnabled && FormMainBRALERIX.Active)
			{
				return false;
			}
			if (this.EnableLogging)
			{
				Logger.Log(StringDecoder.DecodeText("ᒻᓎᓌᓘᓛᓍᒉᒪᓞᓍᓒᓘᒉᒮᓛᓛᓘᓛᒣᒉᓗᓘᒉᓎᒖᓖᓊᓒᓕᒉᓊᓌᓌᓘᓞᓗᓝ"));
			}
			this.LastCommandHeard = string.Concat(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ"), FormMainBRALERIX.UserName, StringDecoder.DecodeText("ᒕᒉᓝᓑᓎᓛᓎᒉᓒᓜᒉᓗᓘᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒉᓎᒖᓖᓊᓒᓕᒉᓊᓌᓌᓘᓞᓗᓝᒗᒉᒉᒹᓕᓎᓊᓜᓎᒉᓜᓎᓝᒉᓞᓙᒉᓊᓗᒉᓎᒖᓖᓊᓒᓕᒉᓊᓌᓌᓘᓞᓗᓝᒉᓒᓗᒉᒸᓞᓝᓕᓘᓘᓔᒕᒉᓊᓗᓍᒉᓝᓑᓎᓗᒉᓛᓎᓜᓝᓊᓛᓝᒉᒹᒪᒵᒗ"));
			this.SpeakText(this.LastCommandHeard);
			this.SetActivePage(1);
			return true;
		}

		/// <summary>
		/// Mirrors TryBeginReading, but the check is on IsSipLoggedIn with Active and the spoken
		/// text is different.
		/// </summary>
		internal bool TryBeginMailReading()
		{
			if (this.IsSipLoggedIn && FormMainBRALERIX.Active)
			{
				return false;
			}
			if (this.EnableLogging)
			{
				Logger.Log(StringDecoder.DecodeText("ᒻᓎᓌᓘᓛᓍᒉᒪᓞᓍᓒᓘᒉᒮᓛᓛᓘᓛᒣᒉᓗᓘᒉᓊᓞᓍᓒᓘᒉᓎᒖᓖᓊᓒᓕᒉᓏᓞᓗᓌᓝᓒᓘᓗ"));
			}
			this.LastCommandHeard = string.Concat(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒉ"), FormMainBRALERIX.UserName, StringDecoder.DecodeText("ᒕᒉᓊᓞᓍᓒᓘᒉᓎᒖᓖᓊᓒᓕᒉᓒᓜᒉᓊᓟᓊᓒᓕᓊᓋᓕᓎᒉᓠᓒᓝᓑᒉᒹᒪᒵᒉᒹᓛᓘᓏᓎᓜᓜᓒᓘᓗᓊᓕᒉᓊᓗᓍᒉᒹᒪᒵᒉᒮᓗᓝᓎᓛᓙᓛᓒᓜᓎᒗ"));
			this.SpeakText(this.LastCommandHeard);
			this.SetActivePage(1);
			return true;
		}

		/// <summary>
		/// Runs the command of a rule as if it had been heard, queued for the window's thread or at
		/// once; cause says what asked for it. The callers ask for the interrupt (rule 30) when the
		/// user speaks or stays silent while the assistant talks, presses the interrupt key, and
		/// before a due message is said.
		/// </summary>
		internal void QueueAction(int ruleId, bool queue, string cause)
		{
			ErrorLogger.Log("Command " + ruleId + " from " + cause);
			if (queue)
			{
				// BeginInvoke posts the command to the window's message queue and returns at once.
				// The anonymous method captures ruleId and cause.
				this.BeginInvoke(new MethodInvoker(delegate { this.ExecuteCommand(ruleId, cause, null, null); }));
			}
			else
			{
				this.ExecuteCommand(ruleId, cause, null, null);
			}
		}

		/// <summary>
		/// The unread messages as GetNextMessage reads them: only the next one, or all of them with
		/// allMessages; without sounds their sound attachments are not kept for playing.
		/// </summary>
		internal string BuildMailSummary(bool allMessages, bool sounds)
		{
			string summary = "";
			// With allMessages and no unread mail the loop does not run, and an empty string is
			// returned.
			int count = allMessages ? this.OutlookSessionInstance.GetUnreadCount() : 1;
			for (int i = 0; i < count; i++)
			{
				summary = summary + this.GetNextMessage() + " ";
			}
			if (!sounds && this.PendingItems != null)
			{
				this.PendingItems.Clear();
			}
			// Trim drops the space left after the last message.
			return summary.Trim();
		}

		/// <summary>
		/// Shows a view of the web panel (the mail and schedule readings have their own).
		/// </summary>
		internal void SetActivePage(int page)
		{
			this.BrowserPanelInstance.ViewIndex = page;
		}
	}
}
