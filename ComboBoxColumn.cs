using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// A grid column edited with a combo box (auh): the value picked is written to the cell and
/// handed to the change handler with the row it belongs to.
/// </summary>
internal class ComboBoxColumn : DataGridTextBoxColumn
{
	internal ComboBox auh = new ComboBox();
	internal RowValueChangedHandler Changed;
	internal int EditedRow = -1;

	internal ComboBoxColumn(RowValueChangedHandler changed)
	{
		Changed = changed;
		auh.Visible = false;
		auh.SelectionChangeCommitted += new EventHandler(OnPicked);
	}

	protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
	{
		base.Edit(source, rowNum, bounds, readOnly, displayText, cellIsVisible);
		EditedRow = rowNum;
		auh.Parent = TextBox.Parent;
		auh.Bounds = bounds;
		auh.Text = Convert.ToString(GetColumnValueAtRow(source, rowNum));
		auh.Visible = cellIsVisible && !readOnly;
		auh.BringToFront();
	}

	protected override bool Commit(CurrencyManager dataSource, int rowNum)
	{
		if (auh.Visible)
			TextBox.Text = auh.Text;
		auh.Visible = false;
		return base.Commit(dataSource, rowNum);
	}

	protected override void Abort(int rowNum)
	{
		auh.Visible = false;
		base.Abort(rowNum);
	}

	internal void OnPicked(object sender, EventArgs e)
	{
		TextBox.Text = auh.Text;
		ColumnStartedEditing(auh);
		Changed(EditedRow, auh.Text);
	}
}
