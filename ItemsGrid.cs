/// <summary>
/// The grid the panels and selection windows show their tables in: a plain DataGrid.
/// </summary>
internal class ItemsGrid : System.Windows.Forms.DataGrid
{
}
