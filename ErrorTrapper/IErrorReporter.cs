namespace ErrorTrapper
{
	using System;

	/// <summary>
	/// Interface for exception handling assemblies. Provide a class
	/// that implements this interface if you wish to use a custom
	/// error reporting assembly.
	/// </summary>
	public interface IErrorReporter
	{
		/// <summary>
		/// Handle the exception's reporting to wherever it needs to be.
		/// </summary>
		/// <param name="exception">The exception caught.</param>
		/// <returns>Return true if the exception was reported; vice versa.</returns>
		bool ReportError(Exception exception);
	}
}
