/// <summary>The main window's currency helper; it holds one from startup on.</summary>
internal class CurrencyConverter
{
}
