/// <summary>
/// Handler signature for status events that carry text arguments.
/// </summary>
internal delegate void StatusEventHandler(object sender, TextEventArgs e);
