/// <summary>
/// Declares a parameterless delegate with no return value.
/// </summary>
internal delegate void VoidCallback();
