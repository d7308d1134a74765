/// <summary>A tooltip the main window may keep pending.</summary>
internal class PopupTooltip
{
}
