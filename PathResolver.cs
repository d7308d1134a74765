/// <summary>The main window's path helper; it holds one from startup on.</summary>
internal class PathResolver
{
}
