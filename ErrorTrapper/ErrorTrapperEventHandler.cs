namespace ErrorTrapper
{
	/// <summary>
	/// Represents a method that will handle an event in ErrorTrapper
	/// </summary>
	/// <param name="sender">The source of the event.</param>
	/// <param name="e">An <see cref="ErrorTrapper.ErrorTrapperEventArgs"/> instance containing the event data.</param>
	public delegate void ErrorTrapperEventHandler(object sender, ErrorTrapperEventArgs e);
}
