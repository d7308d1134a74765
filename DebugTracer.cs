/// <summary>The main window's tracer; it holds one while the debug log is on.</summary>
internal class DebugTracer
{
}
