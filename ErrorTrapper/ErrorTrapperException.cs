namespace ErrorTrapper
{
	using System;

	/// <summary>
	/// Programmatic exception for ErrorTrapper class.
	/// </summary>
	public class ErrorTrapperException : ApplicationException
	{
		/// <summary>
		/// Message is overridden to return this field, so the base constructor is never given a
		/// message.
		/// </summary>
		private string __msg = string.Empty;

		/// <summary>
		/// Overloaded constructor.
		/// </summary>
		/// <param name="msg">Message to be used in exception.</param>
		internal ErrorTrapperException(string msg)
		{
			// A null argument makes Message return null, not the empty default.
			__msg = msg;
		}

		/// <summary>
		/// Gets the message describing this exception.
		/// </summary>
		/// <returns>A <see cref="T:System.String"/> containing text that describes this exception.</returns>
		public override string Message
		{
			get
			{
				return __msg;
			}
		}
	}
}
