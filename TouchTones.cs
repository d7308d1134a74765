/// <summary>
/// The keypad tones of the dial tab's panel (SettingsPanel.ToneKeys), which only holds them.
/// </summary>
internal class TouchTones
{
}
