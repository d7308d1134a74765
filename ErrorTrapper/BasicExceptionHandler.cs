namespace ErrorTrapper
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Simple Error Reporter to use with ErrorTrapper UI
	/// </summary>
	public class BasicExceptionHandler : IErrorReporter
	{
		/// <summary>
		/// Show exception in a message box. Replace with custom code!
		/// </summary>
		/// <param name="exception">Exception to report on.</param>
		/// <returns>Whether the error was reported or not.</returns>
		public bool ReportError(Exception exception)
		{
			// The message box blocks until dismissed, and the reporter always returns true; the
			// handler ignores the returned value anyway.
			MessageBox.Show("Error Handled:" + Environment.NewLine + exception.ToString());
			return true;
		}
	}
}
