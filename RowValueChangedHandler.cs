/// <summary>
/// Callback for a new value on a row, given the row's index.
/// </summary>
internal delegate void RowValueChangedHandler(int changingRow, object newValue);
