namespace ErrorTrapper
{
	using System;

	/// <summary>
	/// Container class for expressing events outside the ErrorTrapper UI
	/// </summary>
	public class ErrorTrapperEventArgs : EventArgs
	{
		/// <summary>
		/// The value is set only by the internal constructor, so outside code can read it but never
		/// replace it.
		/// </summary>
		private Exception __exception = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorTrapperEventArgs" /> class.
		/// </summary>
		/// <param name="exceptionCaught">The exception that was caught.</param>
		internal ErrorTrapperEventArgs(Exception exceptionCaught)
		{
			// Null is stored as given; handlers receive the same reference that was caught.
			__exception = exceptionCaught;
		}

		/// <summary>
		/// Gets the exception that was trapped.
		/// </summary>
		/// <value>The exception trapped.</value>
		public Exception ExceptionTrapped
		{
			get
			{
				return __exception;
			}
		}
	}
}
