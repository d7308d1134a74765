using System.Windows.Forms;
using Xunit;

// Window tests share one UI thread's worth of state under Mono: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRALERIX.Tests
{
	/// <summary>
	/// Starts the main window as Program.Main does once the licence check has passed: the window,
	/// InitializeServices, StartApplication, on the stand-ins, with the first-run setup marked done.
	/// </summary>
	internal static class MainWindowHarness
	{
		internal static FormMainBRALERIX Start()
		{
			DismissMessageBoxes();
			AppResources.WriteSetting(FormMainBRALERIX.SetupKey, StringDecoder.DecodeText("ᒭᓒᓍᒪᓞᓍᓒᓘᒭᓎᓟᓒᓌᓎᓜ"), "True");
			AppResources.WriteSetting(FormMainBRALERIX.SetupKey, StringDecoder.DecodeText("ᒭᓒᓍᒽᒽᒼᒿᓘᓒᓌᓎ"), "True");
			FormMainBRALERIX form = new FormMainBRALERIX();
			form.Disposed += (sender, e) => StopDismissing();
			form.InitializeServices();
			form.StartApplication();
			Application.DoEvents();
			return form;
		}

		/// <summary>
		/// The program's own message boxes (no audio device here, and the like) are answered with
		/// their default button, as a user would, so startup goes on.
		/// </summary>
		internal static void DismissMessageBoxes()
		{
			if (dismisser != null)
				return;
			dismisser = new Timer { Interval = 200 };
			dismisser.Tick += (sender, e) =>
			{
				foreach (Form open in new System.Collections.ArrayList(Application.OpenForms))
					if (open.GetType().FullName.Contains("MessageBox"))
						open.Close();
			};
			dismisser.Start();
		}

		/// <summary>Message boxes are answered only while the harness's window is up; its logging ends with it.</summary>
		internal static void StopDismissing()
		{
			if (dismisser != null)
				dismisser.Stop();
			dismisser = null;
			Logger.Enabled = false;
			new Logger().Close();
		}

		internal static Timer dismisser;
	}
}
