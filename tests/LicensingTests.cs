using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using Xunit;

// Messages are compared with Assert.True, so that a failure prints no decoded text.
#pragma warning disable xUnit2009

namespace BRALERIX.Tests
{
	/// <summary>A window licensed the way the main window is, through LicenseKey.</summary>
	[LicenseProvider(typeof(LicenseKey))]
	public class LicensedWindow
	{
	}

	/// <summary>
	/// Answers the windows a licensing step opens: on a timer, the first pending step is offered every window
	/// open on this thread until it takes one. Message boxes are read and closed. Past the deadline every window is closed.
	/// </summary>
	sealed class Dialogs : IDisposable
	{
		readonly Queue<Func<Form, Action>> steps = new Queue<Func<Form, Action>>();
		readonly Timer timer = new Timer { Interval = 50 };
		readonly DateTime deadline = DateTime.Now.AddSeconds(60);
		internal readonly List<string> Messages = new List<string>();

		readonly System.Threading.SynchronizationContext runner = System.Threading.SynchronizationContext.Current;

		/// <summary>
		/// Web calls made from the windows complete on the thread pool: Mono's windows synchronization context posts
		/// to the thread of the process's first window, in a test run another test's thread, and the test runner's
		/// context to threads that may all be busy.
		/// </summary>
		internal Dialogs()
		{
			WindowsFormsSynchronizationContext.AutoInstall = false;
			System.Threading.SynchronizationContext.SetSynchronizationContext(null);
			// The main-window harness closes message boxes unread; it waits while these steps read them.
			MainWindowHarness.dismisser?.Stop();
			timer.Tick += Tick;
			timer.Start();
		}

		internal bool Done { get { return steps.Count == 0; } }

		/// <summary>Adds a step for the first open window of type T.</summary>
		internal Dialogs Then<T>(Action<T> step) where T : Form
		{
			steps.Enqueue(f => f is T ? (Action)(() => step((T)f)) : null);
			return this;
		}

		/// <summary>Adds a step that reads and closes the next message box.</summary>
		internal Dialogs ThenMessageBox()
		{
			steps.Enqueue(f => f.GetType().Name != "MessageBoxForm" ? null : (Action)(() =>
			{
				FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
				Messages.Add(text == null ? f.Text : (string)text.GetValue(f));
				f.Close();
			}));
			return this;
		}

		void Tick(object sender, EventArgs e)
		{
			foreach (Form form in new ArrayList(Application.OpenForms))
			{
				if (form.InvokeRequired)
					continue;
				if (DateTime.Now > deadline)
					form.Close();
				else if (steps.Count > 0 && form.Visible)
				{
					Action action = steps.Peek()(form);
					if (action == null)
						continue;
					steps.Dequeue();
					// Run outside the tick, so the timer goes on ticking in the window loops the step opens.
					form.BeginInvoke(action);
					return;
				}
			}
		}

		public void Dispose()
		{
			timer.Dispose();
			MainWindowHarness.dismisser?.Start();
			WindowsFormsSynchronizationContext.AutoInstall = true;
			System.Threading.SynchronizationContext.SetSynchronizationContext(runner);
		}
	}

	/// <summary>Validates a ServerLicense as another copy of the program would, in its own AppDomain.</summary>
	public class SecondCopy : MarshalByRefObject
	{
		public string Validate(int port)
		{
			ProtectedLicense license = new ProtectedLicense();
			ServerLicense limit = new ServerLicense(1, port);
			license.GetLicenseList().AddItem(limit);
			return limit.Validate(LicenseManager.CurrentContext, typeof(LicensedWindow), null) ? null : license.GetValidationMessage();
		}
	}

	/// <summary>The licensing windows' tests answer every open window, so they run alone.</summary>
	[CollectionDefinition("Licensing windows", DisableParallelization = true)]
	public class LicensingWindows
	{
	}

	[Collection("Licensing windows")]
	public class LicensingTests
	{
		/// <summary>
		/// The protected records are kept under a key every Windows registry has in its classes root; the registry
		/// here starts without it.
		/// </summary>
		static LicensingTests()
		{
			Registry.ClassesRoot.CreateSubKey(StringDecoder.DecodeText("ᒬᒵᒼᒲᒭ")).Close();
		}

		static string Text(string scrambled)
		{
			return LocalizationManager.Instance.TranslateText(StringDecoder.DecodeText(scrambled));
		}

		/// <summary>A licence file whose licence carries a signature nothing can verify.</summary>
		static string WriteUnverifiableFile(string path)
		{
			ProtectedLicense license = new ProtectedLicense();
			license.SetCacheKey("bm90IGEgc2lnbmF0dXJl");
			license.GetLicenseList().AddItem(new ServerLicense(1));
			FileDownloader file = new FileDownloader();
			file.g(0, license);
			file.SaveAs(path, true);
			return path;
		}

		static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>Starts the program as its Main does; gives the licence error it shows.</summary>
		static string StartRefusal()
		{
			using (Dialogs dialogs = new Dialogs().ThenMessageBox())
			{
				Program.Main();
				FormMainBRALERIX.SingleInstanceMutex.ReleaseMutex();
				FormMainBRALERIX.SingleInstanceMutex.Close();
				Assert.True(dialogs.Done);
				return dialogs.Messages[0];
			}
		}

		[Fact]
		public void TheStartIsRefusedWithTheCodesOwnMessageWithoutALicenceFileAndWithAnUnverifiableOne()
		{
			Assert.Empty(LicenseKey.FindLicenseFiles());
			Assert.Equal("No licence file was found for " + typeof(FormMainBRALERIX).FullName + ".", StartRefusal());

			string folder = ProtectedLicense.GetLicenseDirectory();
			Directory.CreateDirectory(folder);
			string path = WriteUnverifiableFile(Path.Combine(folder, "BRALERIX.lic"));
			try
			{
				Assert.True(StartRefusal() == Text("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒼᓒᓐᓗᓊᓝᓞᓛᓎ"));
				File.WriteAllText(path, "<licences>");
				Assert.Equal(ErrorFormatter.Format(Record.Exception(() => new FileDownloader(path))), StartRefusal());
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void RegistrationFillsTheFormIsRefusedOnlineAndRemindsAfterTheTrialDays()
		{
			ProtectedLicense license = new ProtectedLicense();
			license.SetOwnerName("Ann B Lee");
			license.ConfigReader("Acme Ltd");
			TrialLicense trial = new TrialLicense();
			trial.InfoUrl = "http://127.0.0.1:9/register.asmx";
			license.GetLicenseList().AddItem(trial);
			string[] fields = null;
			using (Dialogs dialogs = new Dialogs()
				.Then<LicenseActivationForm>(form =>
				{
					fields = new[] { form.FirstName, form.Company, form.LastName, form.Email };
					form.OnActivateClick(null, EventArgs.Empty);
				})
				.ThenMessageBox()
				.Then<LicenseActivationForm>(form => form.OnCancelClick(null, EventArgs.Empty)))
			{
				Assert.True(trial.Validate(LicenseManager.CurrentContext, typeof(LicensedWindow), null));
				Assert.True(dialogs.Done);
				Assert.True(dialogs.Messages[0].Contains(Text("ᒮᒻᓈᒬᓘᓞᓕᓍᒷᓘᓝᒻᓎᓐᓒᓜᓝᓎᓛ")));
			}
			Assert.Equal(new[] { "Ann", "B", "Lee", "Acme Ltd" }, fields);
			Assert.Equal(DateTime.Today.AddDays(7).ToString(CultureInfo.InvariantCulture), license.GetSharedSettings()[StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᒻᓎᓖᓒᓗᓍᓎᓛ")]);
		}

		[Fact]
		public void ActivationCountsTheGraceDaysFromTheFirstRunAndIsRefusedOnline()
		{
			ProtectedLicense license = new ProtectedLicense();
			WebLicense limit = new WebLicense("http://127.0.0.1:" + FreePort() + "/activate.asmx");
			limit.AttemptCount = 30;
			license.GetLicenseList().AddItem(limit);
			string daysLeft = null;
			using (Dialogs dialogs = new Dialogs()
				.Then<LicenseDialog>(dialog =>
				{
					daysLeft = dialog.DaysLeftLabel.Text;
					dialog.ConfirmClick(null, EventArgs.Empty);
				})
				.ThenMessageBox()
				.Then<LicenseDialog>(dialog => dialog.DialogResult = DialogResult.Cancel))
			{
				Assert.False(limit.Validate(LicenseManager.CurrentContext, typeof(LicensedWindow), null));
				Assert.True(dialogs.Done);
				Assert.True(dialogs.Messages[0] == Text("ᒮᓈᒬᓘᓞᓕᓍᒷᓘᓝᒪᓌᓝᓒᓟᓊᓝᓎ"));
			}
			Assert.Equal("29", daysLeft);
			Assert.False(limit.IsActivated);
		}

		[Fact]
		public void GraceDaysFollowTheRecordedFirstRunAndAnAlteredRecordEndsThem()
		{
			ProtectedLicense license = new ProtectedLicense();
			RecordFirstRun(license, LicenseLimit.ProtectValue(XmlConvert.ToString(DateTime.UtcNow.AddDays(-10), XmlDateTimeSerializationMode.Utc)));
			Assert.Equal("19", TrialShown(license).Text);
			RecordFirstRun(license, Convert.ToBase64String(new byte[32]));
			Assert.False(TrialShown(license).Enabled);
		}

		static void RecordFirstRun(ProtectedLicense license, string value)
		{
			bool created;
			RegistryKey record = LicenseLimit.OpenOrCreateRegistryKey(typeof(LicensedWindow).FullName + StringDecoder.DecodeText("ᒗ") + license.GetSerialNumber(), false, out created);
			record.SetValue("Start", value);
			record.Close();
		}

		/// <summary>The trial choice of the activation dialog a new 30-day grace period shows.</summary>
		static Control TrialShown(ProtectedLicense license)
		{
			WebLicense limit = new WebLicense();
			limit.AttemptCount = 30;
			license.GetLicenseList().AddItem(limit);
			Control shown = null;
			using (new Dialogs().Then<LicenseDialog>(dialog =>
			{
				shown = dialog.TrialOption.Enabled ? (Control)dialog.DaysLeftLabel : dialog.TrialOption;
				dialog.DialogResult = DialogResult.Cancel;
			}))
				limit.Validate(LicenseManager.CurrentContext, typeof(LicensedWindow), null);
			return shown;
		}

		[Fact]
		public void AnInstalledLicenceFileIsCopiedBesideTheLicenceAndRefused()
		{
			string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			ProtectedLicense license = new ProtectedLicense();
			new FileDownloader(Path.Combine(folder, "BRALERIX.lic")).g(0, license);
			// Refused like every licence here; the check records the type it was for.
			license.ValidateLicense(LicenseManager.CurrentContext, typeof(LicensedWindow), null, false);
			string chosen = WriteUnverifiableFile(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lic"));
			try
			{
				using (LicenseForm form = new LicenseForm(license))
				{
					form.FilePathTextBox.Text = chosen;
					form.InstallInAppFolderRadio.Checked = true;
					form.OnSaveClick(null, EventArgs.Empty);
					Assert.Equal(DialogResult.OK, form.DialogResult);
				}
				Assert.Equal(Path.Combine(folder, Path.GetFileName(chosen)), license.GetLicensePath());
				string message = null;
				Assert.Null(LicenseKey.ValidateFile(license.GetLicensePath(), LicenseManager.CurrentContext, typeof(LicensedWindow), null, true, ref message));
				Assert.True(message == Text("ᒮᓈᒲᓗᓟᓊᓕᓒᓍᒼᓒᓐᓗᓊᓝᓞᓛᓎ"));
			}
			finally
			{
				File.Delete(chosen);
				Directory.Delete(folder, true);
			}
		}

		/// <summary>The store behind the purchase window, on this machine: every order is unpaid.</summary>
		static HttpListener UnpaidStore(out string address)
		{
			address = "http://127.0.0.1:" + FreePort() + "/";
			HttpListener store = new HttpListener();
			store.Prefixes.Add(address);
			store.Start();
			store.BeginGetContext(Answer, store);
			return store;
		}

		static void Answer(IAsyncResult call)
		{
			HttpListener store = (HttpListener)call.AsyncState;
			HttpListenerContext context = store.EndGetContext(call);
			context.Response.StatusCode = 402;
			context.Response.Close();
			store.BeginGetContext(Answer, store);
		}

		[Fact]
		public void TheNagIsRefusedUntilItsTermsAreAcceptedAndThePurchaseStaysUnpaid()
		{
			string address;
			HttpListener store = UnpaidStore(out address);
			ProtectedLicense license = new ProtectedLicense();
			NagLicense limit = new NagLicense("Evaluation copy", address + "order", true);
			license.GetLicenseList().AddItem(limit);
			// Refused like every licence here; the check records the type it was for.
			license.ValidateLicense(LicenseManager.CurrentContext, typeof(LicensedWindow), null, false);
			using (Dialogs dialogs = new Dialogs()
				.Then<PurchaseDialog>(dialog => dialog.OnPurchaseLinkClicked(null, null))
				.Then<PurchaseForm>(window => window.browser.Navigate(StringDecoder.DecodeText("ᓍᓘᓠᓗᓕᓘᓊᓍᓕᓒᓌᓎᓗᓜᓎᒣ") + "BRALERIX.lic"))
				.ThenMessageBox()
				.Then<PurchaseForm>(window => window.DialogResult = DialogResult.Cancel)
				.Then<PurchaseDialog>(dialog => dialog.DialogResult = DialogResult.Cancel))
			{
				Assert.False(limit.Validate(LicenseManager.CurrentContext, typeof(LicensedWindow), null));
				Assert.True(dialogs.Done);
				Assert.True(dialogs.Messages[0] == Text("ᒮᒫᓈᒬᓘᓞᓕᓍᒷᓘᓝᒭᓘᓠᓗᓕᓘᓊᓍ"));
			}
			store.Stop();
			Assert.Null(license.GetLicensePath());
			Assert.True(license.GetValidationMessage().EndsWith(Text("ᒮᓈᒭᓒᓍᒷᓘᓝᒬᓘᓗᓝᓒᓗᓞᓎ")));
			Assert.False(limit.Accepted);
			string terms = null;
			using (new Dialogs().Then<PurchaseDialog>(dialog =>
			{
				terms = dialog.TermsBox.Text;
				dialog.ContinueButton.PerformClick();
			}))
				Assert.True(limit.Validate(LicenseManager.CurrentContext, typeof(LicensedWindow), null));
			Assert.Equal("Evaluation copy", terms);
			Assert.True(limit.Accepted);
		}

		[Fact]
		public void AnExpiredLicenceShowsItsNoticeAndIsRefused()
		{
			ProtectedLicense license = new ProtectedLicense();
			ExpiringLicense limit = new ExpiringLicense("http://127.0.0.1:9/update", DateTime.UtcNow.AddDays(-1));
			license.GetLicenseList().AddItem(limit);
			string notice = null;
			using (new Dialogs().Then<ExpiryForm>(form =>
			{
				notice = form.MessageText.Text;
				form.OkButton.PerformClick();
			}))
				Assert.False(limit.Validate(LicenseManager.CurrentContext, typeof(LicensedWindow), null));
			Assert.Equal("http://127.0.0.1:9/update", notice);
			Assert.True(license.GetValidationMessage() == Text("ᒮᓈᒫᓎᓝᓊᒮᓡᓙᓒᓛᓎᓍ"));
		}

		[Fact]
		public void ASecondCopyPastTheLimitIsRefused()
		{
			int port = FreePort();
			ProtectedLicense license = new ProtectedLicense();
			ServerLicense limit = new ServerLicense(1, port);
			license.GetLicenseList().AddItem(limit);
			Assert.True(limit.Validate(LicenseManager.CurrentContext, typeof(LicensedWindow), null));
			AppDomain other = AppDomain.CreateDomain("second copy", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
			try
			{
				SecondCopy copy = (SecondCopy)other.CreateInstanceAndUnwrap(typeof(SecondCopy).Assembly.FullName, typeof(SecondCopy).FullName);
				Assert.True(copy.Validate(port) == LocalizationManager.Instance.FormatString(StringDecoder.DecodeText("ᒮᓈᒪᓙᓙᒵᓒᓖᓒᓝᒻᓎᓊᓌᓑᓎᓍ"), 1));
			}
			finally
			{
				AppDomain.Unload(other);
			}
		}

		[Fact]
		public void TheTryOrBuyChoiceSavesItsFlagsAndItsRefusedCheckReportsTheError()
		{
			string refusal = Assert.ThrowsAny<System.ComponentModel.LicenseException>(() => LicenseManager.Validate(typeof(FormMainBRALERIX), null)).Message;
			// The choice is stored with the Connect account, which later windows read: it is put back.
			string setupKey = StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒼᓎᓝᓞᓙ"), choice = StringDecoder.DecodeText("ᒿᓘᒲᒹᒼᓎᓛᓟᓒᓌᓎ");
			object account = AppResources.ReadSetting(setupKey, choice, 0);
			// Opened as the main window's licence menu item opens it.
			PurchaseDialog2 dialog = new PurchaseDialog2(false);
			using (Dialogs dialogs = new Dialogs().ThenMessageBox())
			{
				dialog.ContinueButton.PerformClick();
				Assert.True(dialogs.Messages.Single() == "XLicense exception: " + refusal);
			}
			Assert.Equal("FreeTrialChoice", BralerixLicenseClient.LicenseKey);
			AppResources.WriteSetting(setupKey, choice, account);
			Assert.True(dialog.IsDisposed);
			using (RegistryKey setup = Registry.CurrentUser.OpenSubKey(setupKey))
			{
				Assert.True((string)setup.GetValue(StringDecoder.DecodeText("ᒭᓘᒼᒲᒹᒹᓛᓘᓡᓢ")) == StringDecoder.DecodeText("ᒯᓊᓕᓜᓎ"));
				Assert.True((string)setup.GetValue(StringDecoder.DecodeText("ᒭᓘᒻᓎᓖᓘᓝᓎᒽᓛᓊᓒᓗᓒᓗᓐ")) == StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
				Assert.True((string)setup.GetValue(StringDecoder.DecodeText("ᒭᓒᓍᒼᒲᒹᒼᓎᓛᓟᓒᓌᓎᓜ")) == StringDecoder.DecodeText("ᒽᓛᓞᓎ"));
			}
			Assert.ThrowsAny<System.ComponentModel.LicenseException>(() => LicenseManager.Validate(typeof(FormMainBRALERIX), null));
		}

		/// <summary>A licence made here, as the start would hand the main window one that passed.</summary>
		static ProtectedLicense Profile(string userName)
		{
			ProtectedLicense license = new ProtectedLicense();
			license.SetSerialNumber("BX-2041");
			license.GetSharedSettings()[StringDecoder.DecodeText("ᒾᓜᓎᓛᒷᓊᓖᓎ")] = userName;
			return license;
		}

		[Fact]
		public void TheTrialWindowShowsTheLicencesDetails()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			try
			{
				form.Profile = Profile("ann.lee");
				form.HistoryCount = 0;
				form.MenuHelpItem.MenuItems[3].PerformClick();
				TrialInfoForm window = form.HistoryWindow;
				Assert.True(window.Visible);
				Assert.EndsWith("BX-2041", window.InfoLine2.Text);
				Assert.EndsWith(ClockSource.GetCurrent().GetMachineId(), window.InfoLine3.Text);
				Assert.EndsWith("ann.lee", window.InfoLine5.Text);
				Assert.EndsWith(form.bgy.ToString(), window.InfoLine6.Text);
				Assert.False(window.InfoLine7.Visible);
				window.Dispose();
			}
			finally
			{
				form.Dispose();
			}
		}

		[Fact]
		public void ConnectTrialTimeAndTheScheduledRefreshAreRefusedAndGainNothing()
		{
			FormMainBRALERIX form = MainWindowHarness.Start();
			string userName = FormMainBRALERIX.UserName;
			try
			{
				string cache = FormMainBRALERIX.SharedStringA + StringDecoder.DecodeText("ᒹᒪᒵᒬᓘᓗᓗᓎᓌᓝᒗᓕᓒᓌ");
				string title = form.StatusLabel.Text;
				form.HistoryCount = 120;
				form.CountValue = 30;
				// A call of 30 seconds has ended: the next second's tick spends them.
				form.fgi(null, EventArgs.Empty);
				Assert.Equal(120, form.HistoryCount);
				Assert.Equal(title, form.StatusLabel.Text);
				Assert.False(File.Exists(cache));

				// The refresh runs once at the hour, minute and second the user name gives; it can't fall in a minute 59.
				while (DateTime.Now.Minute == 59 || DateTime.Now.Second < 1 || DateTime.Now.Second > 57)
					System.Threading.Thread.Sleep(500);
				DateTime now = DateTime.Now;
				FormMainBRALERIX.UserName = new string(new[] { (char)now.Hour, (char)(now.Minute * 2), (char)0 });
				// The program never marks itself online (IsDebugMode) on its own; the refresh asks the server only then.
				FormMainBRALERIX.IsDebugMode = true;
				form.Profile = Profile("ann.lee");
				form.Narration.RunScheduledCheck(form.Profile);
				Assert.True(form.Narration.validationDone);
				Assert.False(form.Narration.serverReachable);
				Assert.False(File.Exists(cache));
			}
			finally
			{
				FormMainBRALERIX.IsDebugMode = false;
				FormMainBRALERIX.UserName = userName;
				form.Dispose();
			}
		}

		[Fact]
		public void TheErrorReporterTheConfigNamesSendsNothingWithoutALicence()
		{
			Assert.False(new MailErrorReporter().ReportError(new InvalidOperationException("disk full")));
		}
	}
}
