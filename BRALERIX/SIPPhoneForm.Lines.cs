using System;
using System.Drawing;
using System.Windows.Forms;
using AxValtaVio;
using ValtaVio;

namespace BRALERIX
{
	internal partial class SIPPhoneForm
	{
		/// <summary>
		/// Starts the SIP stack with the account stored under registryLocation, after loading the
		/// window's options and audio format. Returns an error text, empty when the phone started.
		/// </summary>
		internal string StartPhone(string registryLocation)
		{
			try
			{
				LoadSettings();
				ConfigureAudioFormat();
				SipControl.Start(registryLocation);
			}
			catch (Exception err)
			{
				Logger.Log("SIP phone start exception: "+err.ToString());
				return err.Message;
			}
			return "";
		}

		/// <summary>
		/// Asks the control to register again unless the phone is registered already and forceIt
		/// is false. fromWhere names the caller in the log.
		/// </summary>
		internal void ShowRegistrationStatus(bool forceIt, string fromWhere)
		{
			Logger.Log("SIP registration check: "+fromWhere);
			if (SipControl!=null && (forceIt || !IsConnecting))
			{
				SipControl.RequestAllowSIPRegistration();
			}
		}

		/// <summary>
		/// Shows the registration result: registered opens the keypad and shows the title in the
		/// brand colour; otherwise the phone waits for the reconnect timer.
		/// </summary>
		internal void ApplyRegistrationState(bool registered)
		{
			IsConnecting=registered;
			StatusLabel.Text=StatusText;
			if (!registered)
			{
				BeginConnectWait();
				return;
			}
			IsRegistering=false;
			ReconnectTimer.Stop();
			SetKeypadEnabled(true);
			MainForm.SetButtonImages(true);
			NumberTextBox.ForeColor=TextColor;
			InitNumberText();
			if (ParentLabel!=null)
			{
				ParentLabel.Text=ParentLabelText;
				ParentLabel.ForeColor=BrandColor;
			}
		}

		internal void HandleProxyIdEvent(ICydetecSIPControlEvents_OnNotifyRegisterForProxyIDEvent e)
		{
			Logger.Log("SIP proxy "+e.proxyID+" register: "+e.registered);
		}

		internal void SetStatus(string status)
		{
			StatusText=status;
		}

		internal void SetHighlight(bool highlight)
		{
			NumberTextBox.ForeColor=highlight ? Color.Sienna : TextColor;
		}

		/// <summary>The first line whose indicator shows it in use, 0 when none is.</summary>
		internal int GetActiveLine()
		{
			Label[] indicators={ Line1Indicator, Line2Indicator, Line3Indicator };
			for (int i=0; i<indicators.Length; i++)
			{
				if (indicators[i].BackColor==Color.Chartreuse)
				{
					return i+1;
				}
			}
			return 0;
		}

		internal bool IsLineBusy()
		{
			return GetActiveLine()>0;
		}

		/// <summary>Takes the lowest free line off hook for dialling; returns it, 0 when all are in use.</summary>
		internal int SetPlaceholder(bool waitForSpeech)
		{
			Label[] indicators={ Line1Indicator, Line2Indicator, Line3Indicator };
			for (int i=0; i<indicators.Length; i++)
			{
				if (indicators[i].BackColor!=Color.Chartreuse)
				{
					SetLineActiveIndicator(i+1, false);
					RequestLine(i+1);
					return i+1;
				}
			}
			return 0;
		}

		/// <summary>Dials the number box and keeps the number among the recent ones.</summary>
		internal void PlaceCall()
		{
			string error="";
			string number=PhoneNumberFormatter.NormalizePhoneNumber(NumberTextBox.Text);
			if (!BeginDial(number, ref error, false))
			{
				StatusLabel.Text=error;
				return;
			}
			string formatted=PhoneNumberFormatter.FormatPhoneNumber(number, false, ref error).Trim();
			if (formatted.Length>0)
			{
				AddRecentNumber(formatted);
				RebuildRecentMenu(true);
			}
		}

		/// <summary>A key sends its tone on the line in a call; otherwise it adds its digit to the number box.</summary>
		internal void OnDialKeyClick(object sender, EventArgs e)
		{
			string key=((Button)sender).Tag.ToString();
			if (IsLineBusy())
			{
				SendDigits(key);
				return;
			}
			LimitNumberLength();
			NumberTextBox.Text+=key;
			NumberTextBox.Select(NumberTextBox.Text.Length, 0);
		}

		internal void OnNumberBoxTextChanged(object sender, EventArgs e)
		{
			UpdateCallButtonState();
		}

		/// <summary>Hangs up the lines in use, or clears the number box when none is.</summary>
		internal void OnAltActionClick(object sender, EventArgs e)
		{
			if (IsLineBusy())
			{
				HangUpActiveLines();
				return;
			}
			NumberTextBox.Text="";
		}

		/// <summary>Checks the radio for the number type of the selected contact and fills in that number.</summary>
		internal void ApplyNumberType(NumberType type)
		{
			RadioButton radio=null;
			switch (type)
			{
				case NumberType.Assistant: radio=FirstModeRadio; break;
				case NumberType.Cell: radio=SecondModeRadio; break;
				case NumberType.Work: radio=ThirdModeRadio; break;
				case NumberType.Other: radio=FourthModeRadio; break;
				case NumberType.Home: radio=FifthModeRadio; break;
			}
			if (type==NumberType.Unknown)
			{
				HideCallModes();
			}
			else
			{
				foreach (RadioButton mode in new RadioButton[] { FirstModeRadio, SecondModeRadio, ThirdModeRadio, FourthModeRadio, FifthModeRadio })
				{
					mode.Enabled=true;
					mode.Show();
					mode.Checked=mode==radio;
				}
			}
			MainForm.ApplyDialDigits(Math.Max(ContactListBox.SelectedIndex, 0), MapModeToCode(type));
		}

		/// <summary>The contact-field code of a number type: the inverse of MapCodeToMode, 0 for Unknown.</summary>
		internal int MapModeToCode(NumberType type)
		{
			switch (type)
			{
				case NumberType.Assistant: return 3;
				case NumberType.Car: return 12;
				case NumberType.Cell: return 15;
				case NumberType.Main: return 21;
				case NumberType.Home: return 28;
				case NumberType.Other: return 44;
				case NumberType.Pager: return 47;
				case NumberType.Work: return 55;
			}
			return 0;
		}

		/// <summary>Lights a line's indicator while it is in use; a call that connects takes over the audio controls.</summary>
		internal void OnLineStateNotified(object sender, ICydetecSIPControlEvents_OnNotifyLineStateEvent e)
		{
			if (MainForm.InvokeRequired)
			{
				MainForm.Invoke(new LineStateHandler(HandleLineState), new object[] { e });
				return;
			}
			HandleLineState(e);
		}

		/// <summary>The line that rings until it is answered or hung up, 0 when none does.</summary>
		internal int RingingLine;

		/// <summary>Set while a call placed for a conference rings: once it answers, the lines in a call are joined.</summary>
		internal bool IsConferencePending;

		internal void HandleLineState(ICydetecSIPControlEvents_OnNotifyLineStateEvent e)
		{
			RingingLine=e.connectionState==ESIPConnectionState.EIncoming ? e.lineID : e.lineID==RingingLine ? 0 : RingingLine;
			if (e.connectionState==ESIPConnectionState.EUnused || e.connectionState==ESIPConnectionState.EHungUp)
			{
				IsConferencePending=false;
				HangUpLine(e.lineID, false);
				return;
			}
			SetLineActiveIndicator(e.lineID, false);
			if (e.connectionState==ESIPConnectionState.EEstablished)
			{
				SetCallVolumeMode(true);
				if (IsConferencePending)
				{
					IsConferencePending=false;
					SetConferencingState(true, true);
				}
			}
		}

		/// <summary>Greys the line's indicator; with no line left in use the audio controls go back.</summary>
		internal void OnLineHungUpNotified(object sender, ICydetecSIPControlEvents_OnNotifyLineHungUpEvent e)
		{
			if (MainForm.InvokeRequired)
			{
				MainForm.Invoke(new LineHungUpHandler(HandleLineHungUp), new object[] { e });
				return;
			}
			HandleLineHungUp(e);
		}

		internal void HandleLineHungUp(ICydetecSIPControlEvents_OnNotifyLineHungUpEvent e)
		{
			HangUpLine(e.lineID, false);
			if (!IsLineBusy())
			{
				SetCallVolumeMode(false);
			}
		}

		/// <summary>
		/// The tone collected by OnDtmfNotified is complete: it goes to the main window as a
		/// command digit (0..9, 10 for *, 11 for #).
		/// </summary>
		internal void OnDtmfTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			DtmfTimer.Stop();
			if (LastDtmfEvent.Length==0)
			{
				return;
			}
			int digit=(int)(ESIPDTMFTones)Enum.Parse(typeof(ESIPDTMFTones), LastDtmfEvent);
			LastDtmfEvent="";
			DtmfDuration=0;
			MainForm.Invoke((MethodInvoker)delegate { MainForm.OnRepeatDelay(this, digit); });
		}

		private delegate void LineStateHandler(ICydetecSIPControlEvents_OnNotifyLineStateEvent e);
		private delegate void LineHungUpHandler(ICydetecSIPControlEvents_OnNotifyLineHungUpEvent e);
	}
}
