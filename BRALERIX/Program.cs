using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace BRALERIX
{
	internal static class Program
	{
		/// <summary>
		/// One copy at a time; unhandled errors go to the error handler. The licence is checked
		/// before anything else opens: when it is refused, its error shows and the program ends.
		/// Then the main window starts speech and the panels, and runs.
		/// </summary>
		[STAThread]
		internal static void Main()
		{
			bool isNew;
			FormMainBRALERIX.SingleInstanceMutex = new Mutex(true, "BRALERIX", out isNew);
			if (!isNew)
				return;
			Application.ThreadException += new ThreadExceptionEventHandler(FormMainBRALERIX.OnThreadException);
			ProtectedLicense license;
			try
			{
				// No window exists yet, so the type stands for the instance being licensed.
				license = (ProtectedLicense)LicenseManager.Validate(typeof(FormMainBRALERIX), typeof(FormMainBRALERIX));
			}
			catch (System.ComponentModel.LicenseException exception)
			{
				ErrorFormatter.ShowLicenseError(LicenseManager.CurrentContext, typeof(FormMainBRALERIX), null, exception.Message);
				return;
			}
			FormMainBRALERIX form = new FormMainBRALERIX();
			form.Profile = license;
			form.InitializeServices();
			if (!form.IsDisposed)
				form.StartApplication();
			if (!form.IsDisposed)
				Application.Run(form);
		}
	}
}
