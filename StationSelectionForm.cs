/*
 * Shows a grid of radio stations so the user can tick the ones to keep as presets, and writes the
 * ticked stations back to the presets file. LoadStations reads the station file, then
 * ImportStationFiles folds each stored preset into those rows: it marks a matching row as selected
 * and puts the preset's name in its synonyms. Unmatched presets are added as new rows. Clicking
 * the first grid column toggles a row's selected flag. On OK, CommitSelection rebuilds the presets
 * file and the caller's combo box from every selected row's synonyms, then disposes the form.
 */
using System;
using System.Web;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using BRALERIX;
using BRALERIX.Data;

[ System.Runtime.InteropServices.ComVisibleAttribute(false) ]

internal class StationSelectionForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Typed dataset that holds the station rows; the grid's view wraps its station table, so ticks
	/// in the grid change these rows directly.
	/// </summary>
	internal AvailableStations availableStations = new AvailableStations();
	internal System.Data.DataView stationView;
	internal System.Windows.Forms.ComboBox stationComboBox;
	internal System.Windows.Forms.Label titleLabel; 
	internal System.Windows.Forms.Button okButton;
	internal System.Windows.Forms.Button cancelButton;
	internal System.Windows.Forms.ErrorProvider errorProvider;
	internal ItemsGrid stationGrid;
	internal System.ComponentModel.Container components = null;
	/// <summary>
	/// The combo box is stored only after LoadStations runs; this order is fine because only
	/// CommitSelection uses it. Items added there appear in the caller's combo box, since the same
	/// control object is shared.
	/// </summary>
	internal StationSelectionForm(ref System.Windows.Forms.ComboBox comboBoxGetStations)
	{
		InitializeComponent();
		Icon = AppResources.akw;
		BackgroundImage = AppResources.akx;
		BringToFront();
		LoadStations();
		stationComboBox = comboBoxGetStations;
	}
	protected override void Dispose(bool disposing)
	{
		if(disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	internal void InitializeComponent()
	{
		this.okButton = new System.Windows.Forms.Button();
		this.cancelButton = new System.Windows.Forms.Button();
		this.titleLabel = new System.Windows.Forms.Label();
		this.errorProvider = new System.Windows.Forms.ErrorProvider();
		this.stationGrid = new ItemsGrid();
		((System.ComponentModel.ISupportInitialize)(this.stationGrid)).BeginInit();
		this.SuspendLayout();
		// 
		// okButton
		// 
		this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.okButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.okButton.Location = new System.Drawing.Point(532, 496);
		this.okButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒼᓊᓟᓎᒬᓘᓗᓏᓒᓐ");
		this.okButton.Size = new System.Drawing.Size(64, 24);
		this.okButton.TabIndex = 3;
		this.okButton.Text = StringDecoder.DecodeText("ᒼᓊᓟᓎ");
		this.okButton.Click += new System.EventHandler(this.OnOkClick);
		// 
		// cancelButton
		// 
		this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.cancelButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.cancelButton.Location = new System.Drawing.Point(620, 496);
		this.cancelButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒬᓊᓗᓌᓎᓕᒬᓘᓗᓏᓒᓐ");
		this.cancelButton.Size = new System.Drawing.Size(64, 24);
		this.cancelButton.TabIndex = 4;
		this.cancelButton.Text = StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕ");
		this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
		// 
		// titleLabel
		// 
		this.titleLabel.BackColor = System.Drawing.Color.White;
		this.titleLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.titleLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
		this.titleLabel.Location = new System.Drawing.Point(-2, -2);
		this.titleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒽᓒᓝᓕᓎ");
		this.titleLabel.Size = new System.Drawing.Size(718, 42);
		this.titleLabel.TabIndex = 1;
		this.titleLabel.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᒉᒻᓊᓍᓒᓘᒉᒉᒼᓝᓊᓝᓒᓘᓗᓜᒉᒉᒬᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉᒉᒽᓘᓘᓕ");
		this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// errorProvider
		// 
		this.errorProvider.ContainerControl = this;
		// 
		// stationGrid
		// 
		this.stationGrid.CaptionText = StringDecoder.DecodeText("ᒬᓑᓎᓌᓔᒉᓝᓑᓎᒉᒻᓊᓍᓒᓘᒉᒼᓝᓊᓝᓒᓘᓗᓜᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᒹᒪᒵᒉᓝᓘᒉᓖᓘᓗᓒᓝᓘᓛᒗ");
		this.stationGrid.DataMember = StringDecoder.DecodeText("");
		this.stationGrid.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.stationGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
		this.stationGrid.Location = new System.Drawing.Point(16, 56);
		this.stationGrid.Name = StringDecoder.DecodeText("ᓍᓊᓝᓊᒰᓛᓒᓍᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜ");
		this.stationGrid.Size = new System.Drawing.Size(672, 432);
		this.stationGrid.TabIndex = 2;
		this.stationGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnStationGridMouseUp);
		// 
		// StationSelectionForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.FromArgb(220, 226, 230);
		this.CancelButton = this.cancelButton;
		this.ClientSize = new System.Drawing.Size(712, 534);
		this.Controls.Add(this.stationGrid);
		this.Controls.Add(this.titleLabel);
		this.Controls.Add(this.cancelButton);
		this.Controls.Add(this.okButton);
		this.ForeColor = System.Drawing.Color.DarkBlue;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜᒯᓘᓛᓖ");
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringDecoder.DecodeText("ᒪᓍᓘᓗᓍᓘᒉᒖᒉᒹᒪᒵᒉᓀᓎᓋᒉᒹᓛᓎᓜᓎᓝᓜᒉᒑᒉᒪᓍᓍᒉᓖᓘᓛᓎᒉᒻᓊᓍᓒᓘᒉᒼᓝᓊᓝᓒᓘᓗᓜᒗᒗᒗᒉᒒ");
		((System.ComponentModel.ISupportInitialize)(this.stationGrid)).EndInit();
		this.ResumeLayout(false);
	}
	/// <summary>
	/// Returns false only when building the view or the styles throws. The constructor ignores the
	/// result, so a failure leaves the grid without a data source.
	/// </summary>
	internal bool LoadStations()
	{
		try
		{
			// ImportStationFiles logs and swallows its own errors, so the view is still built over
			// whatever rows were loaded, possibly none.
			ImportStationFiles();
			stationView = new DataView(availableStations.station);
			// The view blocks adding and deleting rows, so the grid can only edit cells of rows
			// that already exist.
			stationView.AllowNew = false;
			stationView.AllowDelete = false;
			stationGrid.DataSource = stationView;
			BuildGridStyles();
			return true;
		}
		catch(Exception e)
		{
			Logger.Log(StringDecoder.DecodeText("ᒫᓞᓒᓕᓍᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜᒭᓊᓝᓊᒰᓛᓒᓍᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+e.ToString());
			return false;
		}
	}
	internal void BuildGridStyles()
	{
		DataGridTableStyle tableStyle = new DataGridTableStyle();
		DataGridColumnStyle isSelected = new DataGridBoolColumn();
		DataGridColumnStyle stationName = new DataGridTextBoxColumn();
		DataGridColumnStyle call = new DataGridTextBoxColumn();
		DataGridColumnStyle city = new DataGridTextBoxColumn();
		DataGridColumnStyle synonyms = new DataGridTextBoxColumn();
		DataGridColumnStyle url = new DataGridTextBoxColumn();
		stationGrid.CaptionText = StringDecoder.DecodeText("ᒬᓑᓎᓌᓔᒉᓝᓑᓎᒉᓜᓝᓊᓝᓒᓘᓗᓜᒉᓢᓘᓞᒉᓠᓊᓗᓝᒉᒹᒪᒵᒉᓝᓘᒉᓖᓘᓗᓒᓝᓘᓛᒗᒉᒉᒮᓍᓒᓝᒉᒯᓛᓒᓎᓗᓍᓕᓢᒉᒷᓊᓖᓎᓜᒕᒉᓜᓎᓙᓎᓛᓊᓝᓎᓍᒉᓋᓢᒉᓌᓘᓖᓖᓊᓜᒗ");
		// A table style applies only when its mapping name equals the bound table's name;
		// otherwise the grid falls back to default columns.
		tableStyle.MappingName = StringDecoder.DecodeText("ᓜᓝᓊᓝᓒᓘᓗ");
		isSelected.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
		isSelected.Width = 40;
		isSelected.MappingName = StringDecoder.DecodeText("ᓜᓎᓕᓎᓌᓝᓎᓍ");
		isSelected.HeaderText = StringDecoder.DecodeText("ᒨ");
		((System.Windows.Forms.DataGridBoolColumn)isSelected).AllowNull = false;
		stationName.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
		stationName.MappingName = StringDecoder.DecodeText("ᓌᓒᓝᓢ");
		stationName.HeaderText = StringDecoder.DecodeText("ᒬᓒᓝᓢ");
		stationName.Width = 110;
		stationName.ReadOnly = true;
		call.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
		call.MappingName = StringDecoder.DecodeText("ᓜᓝᓊᓝᓒᓘᓗᒲᒭ");
		call.HeaderText = StringDecoder.DecodeText("ᒼᓝᓊᓝᓒᓘᓗᒉᒲᒭ");
		call.Width = 125;
		call.ReadOnly = true;
		city.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
		city.MappingName = StringDecoder.DecodeText("ᓐᓎᓗᓛᓎ");
		city.HeaderText = StringDecoder.DecodeText("ᒰᓎᓗᓛᓎ");
		city.Width = 180;
		city.ReadOnly = true;
		synonyms.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
		synonyms.MappingName = StringDecoder.DecodeText("ᓜᓢᓗᓘᓗᓢᓖᓜ");
		synonyms.HeaderText = StringDecoder.DecodeText("ᒯᓛᓒᓎᓗᓍᓕᓢᒉᒷᓊᓖᓎᓜ");
		synonyms.Width = 175;
		url.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
		url.MappingName = StringDecoder.DecodeText("ᓞᓛᓕ");
		url.HeaderText = StringDecoder.DecodeText("ᒾᒻᒵ");
		// A width of zero hides the URL column while keeping it in the style.
		url.Width = 0;
		tableStyle.AlternatingBackColor = System.Drawing.Color.FromArgb(250, 249, 251);
		tableStyle.GridColumnStyles.Add(isSelected);
		tableStyle.GridColumnStyles.Add(stationName);
		tableStyle.GridColumnStyles.Add(call);
		tableStyle.GridColumnStyles.Add(city);
		tableStyle.GridColumnStyles.Add(synonyms);
		tableStyle.GridColumnStyles.Add(url);
		tableStyle.RowHeaderWidth = 20;
		// Clearing first lets this method run more than once, because the collection rejects a
		// second style with the same mapping name.
		stationGrid.TableStyles.Clear();
		stationGrid.TableStyles.Add(tableStyle);
	}
	internal void ImportStationFiles()
	{
		try
		{
			// When EnsureDataFile reports false, nothing is read and the grid stays empty.
			if(!AppResources.EnsureDataFile(FormMainBRALERIX.DataFilePath,StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜᒗᓡᓖᓕ"),StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒘ"))) return;
			// Clearing before ReadXml stops rows from an earlier load from being merged with the
			// file's rows.
			availableStations.Clear();
			availableStations.ReadXml(FormMainBRALERIX.DataFilePath+StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜᒗᓡᓖᓕ"));
			Presets presets = new BRALERIX.Data.Presets();
			presets.Clear();
			presets.ReadXml(FormMainBRALERIX.DataFilePath+StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
			bool Found;
			// Holds the rows that have already received a preset name. A row's first match
			// replaces its synonyms, and later matches append to them.
			System.Collections.ArrayList named = new System.Collections.ArrayList();
			foreach(Presets.radioRow presetsrow in presets.radio)
			{
				Found = false;
				foreach(AvailableStations.stationRow stationsrow in availableStations.station)
				{
					// A preset belongs to a station when either the call or the URL matches, and
					// it can mark more than one row. Its name is added to the synonyms column
					// so the grid shows all the saved friendly names of the station.
					if((stationsrow.stationID == presetsrow.call) || (stationsrow.url == presetsrow.url))
					{
						stationsrow.selected = true;
						// Worked example: presets "A" then "B" share one call. The first match
						// sets synonyms to "A", and the second sees the row in named and gives "A,
						// B".
						stationsrow.synonyms = named.Contains(stationsrow) ? stationsrow.synonyms + ", " + presetsrow.name : presetsrow.name;
						named.Add(stationsrow);
						Found = true;
					}
				}
				if(!Found)
				{
					// An unmatched preset becomes a new selected row holding its call, name and
					// URL. The row goes into named, so a later preset that matches it appends its
					// own name.
					named.Add(availableStations.station.AddstationRow(true,StringDecoder.DecodeText("ᓞᓗᓔᓗᓘᓠᓗ"),presetsrow.call,StringDecoder.DecodeText("ᓞᓗᓔᓗᓘᓠᓗ"),presetsrow.name,presetsrow.url));
				}
			}
		}
		catch(Exception e)
		{Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓍᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜᓁᒶᒵᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+e.ToString());return;}
	}
	/// <summary>
	/// Writes the whole station dataset, including merged synonyms and ticks, back to the station
	/// file. It writes nothing if the folder check fails.
	/// </summary>
	internal void SaveStations()
	{
		try
		{
			if(availableStations == null) return;
			if(AppResources.EnsureFolder(FormMainBRALERIX.DataFilePath)) availableStations.WriteXml(FormMainBRALERIX.DataFilePath+StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜᒗᓡᓖᓕ"));
		}
		catch(Exception e){Logger.Log(StringDecoder.DecodeText("ᓀᓛᓒᓝᓎᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜᓁᒶᒵᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+e.ToString());return;}
	}
	internal void OnStationGridMouseUp(object sender,System.Windows.Forms.MouseEventArgs e)
	{
		System.Windows.Forms.DataGrid.HitTestInfo hti = stationGrid.HitTest(e.X,e.Y);
		try
		{
			// Column 0 is the selected flag, because that style is added first. The value is
			// flipped by writing through the grid indexer; a cast failure, such as a null cell, is
			// logged.
			if((hti.Type == DataGrid.HitTestType.Cell) && (hti.Column == 0)) stationGrid[hti.Row,hti.Column] = ! (bool)stationGrid[hti.Row,hti.Column];
		}
		catch(Exception ex)
		{Logger.Log(StringDecoder.DecodeText("ᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᓜᒶᓘᓞᓜᓎᒾᓙᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+ex.ToString());}
	}
	internal void OnCancelClick(object sender,System.EventArgs e)
	{
		CloseForm();
	}
	internal void OnOkClick(object sender,System.EventArgs e)
	{
		this.CommitSelection();
	}
	/// <summary>
	/// The presets table is emptied and refilled only from selected rows, so unticked stations lose
	/// their presets. If the first check fails, the method returns before the form is disposed.
	/// </summary>
	internal void CommitSelection()
	{
		if(!AppResources.EnsureDataFile(FormMainBRALERIX.DataFilePath,StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"),StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒘ"))) return;
		Presets presets = new BRALERIX.Data.Presets();
		presets.ReadXml(FormMainBRALERIX.DataFilePath+StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
		presets.radio.Clear();
		stationComboBox.Items.Clear();
		// The combo box gets a fixed first entry, then one entry per preset name.
		stationComboBox.Items.Add(StringDecoder.DecodeText("ᒉ㒋ᒉᒪᓍᓍᒉᓖᓘᓛᓎᒉᓛᓊᓍᓒᓘᒉᓜᓝᓊᓝᓒᓘᓗᓜ"));
		AvailableStations.stationDataTable stationsdt = (AvailableStations.stationDataTable)((DataView)stationGrid.DataSource).Table;
		for(int i=0;i<stationsdt.Count;i++)
		{
			try
			{
				if(stationsdt[i].selected)
				{
					string[] names;
					string pattern = StringDecoder.DecodeText("ᓅᓜᒓᒑᓅᓋᓄᓇᒕᓆᒔᒒᓅᓋᓅᓜᒓ");
					// The pattern splits the synonyms text into names; group 1 of each match,
					// trimmed, is one name, so one station can yield several presets.
					MatchCollection matches = Regex.Matches(stationsdt[i].synonyms, pattern);
					try
					{
						names = new string[matches.Count];
						// A failure here skips only this station, through continue.
						for(int j=0;j<matches.Count;j++) names[j] = matches[j].Groups[1].Value.Trim();
					}
					catch(Exception ex)
					{Logger.Log(StringDecoder.DecodeText("ᒼᓝᓊᓝᓒᓘᓗᒷᓊᓖᓎᒻᓎᓐᓎᓡᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+ex.ToString());continue;}
					
					string stationURL = stationsdt[i].url;
					string stationID = stationsdt[i].stationID;
					string lastValue = StringDecoder.DecodeText("ᒙᒕᒙ");
					for(int j=0;j<names.Length;j++)
					{
						try
						{
							// The array order must follow the radio table's column order: name,
							// the station's ID and URL, then two fixed values.
							presets.radio.Rows.Add(new string[]{names[j], stationID, stationURL, StringDecoder.DecodeText("ᒟᒙ"), lastValue});
							stationComboBox.Items.Add(names[j]);
						}
						catch(Exception ex)
						{Logger.Log(StringDecoder.DecodeText("ᒼᓝᓊᓝᓒᓘᓗᒷᓊᓖᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+ex.ToString());}
					}
				}
			}
			catch(Exception e)
			{Logger.Log(StringDecoder.DecodeText("ᒼᓊᓟᓎᒪᓟᓊᓒᓕᓊᓋᓕᓎᒼᓝᓊᓝᓒᓘᓗᒬᓑᓊᓗᓐᓎᓜᓄ")+i+StringDecoder.DecodeText("ᓆᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+e.ToString());}
		}
		if((presets != null)&&(AppResources.EnsureFolder(FormMainBRALERIX.DataFilePath)))
		{
			presets.WriteXml(FormMainBRALERIX.DataFilePath+StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
		}
		// Disposing closes the form once the presets have been written.
		this.Dispose();
		
	}
	/// <summary>
	/// Disposes without saving anything, so grid changes are lost.
	/// </summary>
	internal void CloseForm()
	{
		this.Dispose();
	}
}
