using System.Media;
using System.Windows.Forms;

/// <summary>
/// What the setup wizards and startup dialogs report as they open, finish or are cancelled. Startup
/// waits while one is open; the main window goes on with startup on StartupContinued and ends the
/// program on StartupCancelled.
/// </summary>
internal static class AppLifecycle
{
	/// <summary>The startup dialogs open now.</summary>
	internal static int OpenDialogs;

	internal static event VoidCallback StartupContinued;

	internal static event VoidCallback StartupCancelled;

	/// <summary>A dialog has opened: it is counted, and painted before its caller goes on.</summary>
	internal static void NotifyDialogOpened()
	{
		OpenDialogs++;
		Application.DoEvents();
	}

	/// <summary>A dialog finished: startup goes on.</summary>
	internal static void NotifyDialogFinished()
	{
		Closed(StartupContinued);
	}

	/// <summary>A dialog was cancelled: startup ends.</summary>
	internal static void NotifyDialogCancelled()
	{
		Closed(StartupCancelled);
	}

	internal static void Closed(VoidCallback next)
	{
		if (OpenDialogs > 0)
			OpenDialogs--;
		if (next != null)
			next();
	}

	internal static void playSoundBRALERIX_DialogQuestion()
	{
		SystemSounds.Question.Play();
	}
}
