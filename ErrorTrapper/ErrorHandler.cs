namespace ErrorTrapper
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Handles an exception.
	/// </summary>
	public class ErrorHandler
	{
		internal ErrorHandler()
		{
		}

		/// <summary>
		/// Handles an exception and/or allows the user to report it using
		/// an interactive window.
		/// </summary>
		/// <param name="exception">The exception to be handled</param>
		public static void HandleError(Exception exception)
		{
			// Determine if we should show UI
			ErrorTrapperSettings settings = ErrorTrapperSettings.GetSettings();
			// GetSettings returns null when no handler type is configured, so the exception is
			// shown directly in that case.
			if (settings == null)
			{
				MessageBox.Show(exception.ToString());
				return;
			}
			if (settings.ShowUi == true)
			{
				// Instantiate UI
				ErrorDisplayForm ui = new ErrorDisplayForm();

				// Wire up event handlers
				ui.SendCommand += new ErrorTrapperEventHandler(ui_SendCommand);

				// Set up UI elements
				ui.UILabel = settings.UILabel;
				// The settings never hold an empty label or intro, because the constructor keeps
				// its defaults for empty values.
				ui.Introduction = settings.UIIntro;
				ui.ExceptionShown = exception;

				// Show UI
				ui.ShowDialog();
			}
			else
			{
				// If no UI, call report code directly
				HandleError(settings, exception);
			}
		}

		/// <summary>
		/// Performs error reporting.
		/// </summary>
		/// <param name="settings">Settings for Error Handler</param>
		/// <param name="exception">Exception thrown</param>
		private static void HandleError(ErrorTrapperSettings settings, Exception exception)
		{
			// Find exception handler via .config
			Type ExceptionType = settings.ExceptionHandler;
			// ExceptionHandler yields null for a type name that cannot be resolved, and
			// CreateInstance then throws; the type needs a public parameterless constructor.
			object exceptionHandler = Activator.CreateInstance(ExceptionType);

			IErrorReporter reporter = exceptionHandler as IErrorReporter;
			// This check runs only after construction, so a type that does not implement the
			// interface is still instantiated first.
			if (reporter == null)
			{
				// Bail if this type doesn't implement <see cref="IErrorReporter"/>
				throw new ErrorTrapperException("Provided type does not implement IErrorReporter!");
			}

			// Invoke report code
			reporter.ReportError(exception);
		}

		/// <summary>
		/// Handles the SendCommand event of the Ui control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="ErrorTrapper.ErrorTrapperEventArgs"/> instance containing the event data.</param>
		private static void ui_SendCommand(object sender, ErrorTrapperEventArgs e)
		{
			// Settings are read from configuration again at this point, not passed along from the
			// call that opened the dialog.
			ErrorTrapperSettings settings = ErrorTrapperSettings.GetSettings();

			// Invoke error reporting code
			HandleError(settings, e.ExceptionTrapped);

			// The reporter runs before the dialog closes, so its own UI appears over the
			// still-open modal form.
			ErrorDisplayForm ui = (ErrorDisplayForm)sender;
			ui.Close();
			ui.Dispose();
		}
	}
}
