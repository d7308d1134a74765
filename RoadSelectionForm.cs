/*
 * Shows a grid of roads read from an XML data file and lets the user tick the ones to follow, then
 * turns the ticked roads into traffic presets. At construction, LoadRoadData fills the roads data
 * set and ticks each road whose url already appears in the saved presets file, and LoadRoads binds
 * it to the grid through a sorted, read-only-structure view. Clicking a checkbox cell flips its
 * value. OK rebuilds the presets file and the caller's combo box from every synonym-and-direction
 * pairing of each ticked road, then disposes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRALERIX;
using BRALERIX.Data;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using System.Globalization;


using System.Data;

[System.Runtime.InteropServices.ComVisible(false)]
internal class RoadSelectionForm : System.Windows.Forms.Form
{
	/// <summary>
	/// View over roads.road that the grid is bound to; GeneratePresets reaches the underlying table
	/// back through roadGrid.DataSource.
	/// </summary>
	internal System.Data.DataView roadView;

	internal System.Windows.Forms.ComboBox trafficCombo;
	internal System.Windows.Forms.Label titleLabel;
    internal System.Windows.Forms.Button okButton;
    internal System.Windows.Forms.Button cancelButton;
    internal System.Windows.Forms.ErrorProvider errorProvider;
    internal ItemsGrid roadGrid;
    #region objects
    internal BRALERIX.Data.AvailableRoads roads = new BRALERIX.Data.AvailableRoads();
    #endregion
    internal System.ComponentModel.Container components = null;
    #region Constructors and Overrides

    /// <summary>
    /// LoadRoads does not touch trafficCombo, so it can run before the assignment; the stored combo
    /// is the caller's own object, so GeneratePresets changes the caller's list directly.
    /// </summary>
    internal RoadSelectionForm(ref System.Windows.Forms.ComboBox comboBoxGetTraffic)
	{
		InitializeComponent();
        this.Icon = AppResources.akw;
        this.BackgroundImage = AppResources.akx;
		this.BringToFront();
		LoadRoads();
        trafficCombo = comboBoxGetTraffic;

	}
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

    #endregion
    #region Window Generated Code
    internal void InitializeComponent()
    {
        this.okButton = new System.Windows.Forms.Button();
        this.cancelButton = new System.Windows.Forms.Button();
        this.titleLabel = new System.Windows.Forms.Label();
        this.errorProvider = new System.Windows.Forms.ErrorProvider();
        this.roadGrid = new ItemsGrid();
        ((System.ComponentModel.ISupportInitialize)(this.roadGrid)).BeginInit();
        this.SuspendLayout();
        // 
        // buttonSelect
        // 
        this.okButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.okButton.Font = new System.Drawing.Font(StringDecoder.DecodeText(""), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.okButton.Location = new System.Drawing.Point(532, 496);
        this.okButton.Name = StringDecoder.DecodeText("");
        this.okButton.Size = new System.Drawing.Size(64, 24);
        this.okButton.TabIndex = 3;
        this.okButton.Text = StringDecoder.DecodeText("");
        this.okButton.Click += new System.EventHandler(this.OnOkClick);
        // 
        // buttonCancel
        // 
        this.cancelButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
        this.cancelButton.Font = new System.Drawing.Font(StringDecoder.DecodeText(""), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
        this.cancelButton.Location = new System.Drawing.Point(620, 496);
        this.cancelButton.Name = StringDecoder.DecodeText("");
        this.cancelButton.Size = new System.Drawing.Size(64, 24);
        this.cancelButton.TabIndex = 4;
        this.cancelButton.Text = StringDecoder.DecodeText("");
        this.cancelButton.Click += new System.EventHandler(this.OnCancelClick);
        // 
        // labelTitle
        // 
        this.titleLabel.BackColor = System.Drawing.Color.White;
        this.titleLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.titleLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText(""), 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.titleLabel.Location = new System.Drawing.Point(-2, -2);
        this.titleLabel.Name = StringDecoder.DecodeText("");
        this.titleLabel.Size = new System.Drawing.Size(718, 42);
        this.titleLabel.TabIndex = 1;
        this.titleLabel.Text = StringDecoder.DecodeText("");
        this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // errorProvider1
        // 
        this.errorProvider.ContainerControl = this;
        // 
        // dataGrid1
        // 
        this.roadGrid.CaptionFont = new System.Drawing.Font(StringDecoder.DecodeText(""), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.roadGrid.CaptionText = StringDecoder.DecodeText("");
        this.roadGrid.DataMember = StringDecoder.DecodeText("");
        this.roadGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
        this.roadGrid.Location = new System.Drawing.Point(16, 56);
        this.roadGrid.Name = StringDecoder.DecodeText("");
        this.roadGrid.Size = new System.Drawing.Size(672, 432);
        this.roadGrid.TabIndex = 2;
        this.roadGrid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnGridMouseUp);
        // 
        // AvailableRoads
        // 
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.Color.FromArgb(220, 226, 230);
        this.CancelButton = this.cancelButton;
        this.ClientSize = new System.Drawing.Size(712, 534);
        this.Controls.Add(this.roadGrid);
        this.Controls.Add(this.titleLabel);
        this.Controls.Add(this.cancelButton);
        this.Controls.Add(this.okButton);
        this.ForeColor = System.Drawing.Color.DarkBlue;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringDecoder.DecodeText("");
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = StringDecoder.DecodeText("");
        ((System.ComponentModel.ISupportInitialize)(this.roadGrid)).EndInit();
        this.ResumeLayout(false);
    }
    #endregion
    
    /// <summary>
    /// Returns false only for exceptions raised while binding or styling, since LoadRoadData logs
    /// and swallows its own failures.
    /// </summary>
    internal bool LoadRoads()
    {
        try
        {
            LoadRoadData();
            roadView = new System.Data.DataView(roads.road);
            // Blocks the grid's blank append row and row deletion, so the user can only tick the
            // loaded roads.
            roadView.AllowNew = false;
            roadView.AllowDelete = false;
            roadView.Sort = StringDecoder.DecodeText("");
            roadGrid.DataSource = roadView;
            ConfigureGridStyles();
            return true;
        }
        catch (System.Exception e)
        {
            Logger.Log(StringDecoder.DecodeText("") + e.ToString());
            return false;
        }
    }

	#region dataGrid1 Layout

	/// <summary>
	/// Replaces any existing table style with one of four columns: a 30-pixel checkbox, then text
	/// columns of 100, 440 and 60 pixels. With the 20-pixel row header that makes 650 pixels,
	/// inside the 672-pixel grid.
	/// </summary>
	internal void ConfigureGridStyles()
	{
		System.Windows.Forms.DataGridTableStyle tableStyle = new System.Windows.Forms.DataGridTableStyle();

		System.Windows.Forms.DataGridColumnStyle colBool = new System.Windows.Forms.DataGridBoolColumn();
		System.Windows.Forms.DataGridColumnStyle colText = new System.Windows.Forms.DataGridTextBoxColumn();
		System.Windows.Forms.DataGridColumnStyle colTextReadOnly1 = new System.Windows.Forms.DataGridTextBoxColumn();
		System.Windows.Forms.DataGridColumnStyle colTextReadOnly2 = new System.Windows.Forms.DataGridTextBoxColumn();

        roadGrid.CaptionText = StringDecoder.DecodeText("");


		// The DataGrid applies a table style only when its MappingName matches the bound table's
		// name.
		tableStyle.MappingName = StringDecoder.DecodeText("");

		//set values in first column (checkbox column)
		colBool.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
		colBool.Width = 30;
		colBool.MappingName = StringDecoder.DecodeText("");
        colBool.HeaderText = StringDecoder.DecodeText("");

		((System.Windows.Forms.DataGridBoolColumn)colBool).AllowNull = false;

		//set values in second column (text)
		colText.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
		colText.MappingName = StringDecoder.DecodeText("");
		colText.HeaderText = StringDecoder.DecodeText("");
		colText.Width = 100;
		colText.ReadOnly = true;


        //set values in third column (text)
        colTextReadOnly1.Alignment = System.Windows.Forms.HorizontalAlignment.Left;
        // Unlike its neighbours, this column leaves ReadOnly at its default.
        colTextReadOnly1.MappingName = StringDecoder.DecodeText("");
        colTextReadOnly1.HeaderText = StringDecoder.DecodeText("");
        colTextReadOnly1.Width = 440;

        //set values in fourth column (text)
		colTextReadOnly2.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
		colTextReadOnly2.MappingName = StringDecoder.DecodeText("");
		colTextReadOnly2.HeaderText = StringDecoder.DecodeText("");
		colTextReadOnly2.Width = 60;
		colTextReadOnly2.ReadOnly = true;


		//apply
		tableStyle.AlternatingBackColor = System.Drawing.Color.FromArgb(250, 249, 251);
		tableStyle.GridColumnStyles.Add(colBool);
		tableStyle.GridColumnStyles.Add(colText);
		tableStyle.GridColumnStyles.Add(colTextReadOnly1);
		tableStyle.GridColumnStyles.Add(colTextReadOnly2);

		//apply
		tableStyle.RowHeaderWidth = 20;
		roadGrid.TableStyles.Clear();
		roadGrid.TableStyles.Add(tableStyle);
	}

	#endregion

    
    #region Load and save configuration
    
	/// <summary>
	/// When the data-file check fails, roads is left as it was and nothing is ticked.
	/// </summary>
	internal void LoadRoadData()
	{
		try
		{
			if (!AppResources.EnsureDataFile(FormMainBRALERIX.SharedStringB, StringDecoder.DecodeText(""), StringDecoder.DecodeText("")))
            {
                return;
            }
            // Clearing before ReadXml stops rows from an earlier load from being merged with the
            // new ones.
            roads.Clear();
            roads.ReadXml(FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText(""));
			foreach (BRALERIX.Data.AvailableRoads.roadRow row in roads.road)
			{
				// Each row keeps its full list of directions after loading, so OK makes presets for
				// all of them and later saves write back all of them.
				row.directions = row.directions.Trim();
			}
            {
				BRALERIX.Data.Presets presets = new BRALERIX.Data.Presets();
                presets.Clear();
				presets.ReadXml(FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText(""));
				// Compares every preset with every road, so a road is ticked if any preset shares
				// its url, and several roads sharing one url are all ticked. A failure on one
				// preset is logged and the remaining presets are still checked.
				foreach (BRALERIX.Data.Presets.trafficRow r in presets.traffic)
				{
					try
					{
						foreach (BRALERIX.Data.AvailableRoads.roadRow row in roads.road)
						{
							if (row.url == r.url)
							{
								row.selected = true;
							}
						}
					}
					catch (System.Exception e)
					{
						Logger.Log(StringDecoder.DecodeText("") + e.ToString());
					}
				}
			}
		}
		catch (System.Exception e)
		{
			Logger.Log(StringDecoder.DecodeText("") + e.ToString());
		}
	}
	/// <summary>
	/// Writes the roads data set, including the selected flags, only when the folder check
	/// succeeds; errors are logged rather than thrown.
	/// </summary>
	internal void SaveRoadData()
	{
		try
		{
            if (roads == null)
                return;
			if (AppResources.EnsureFolder(FormMainBRALERIX.SharedStringB))
            {
                roads.WriteXml(FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText(""));
            }
		}
		catch (System.Exception e)
		{
			Logger.Log(StringDecoder.DecodeText("") + e.ToString());
		}
	}
    #endregion
    #region Events for Buttons
    

	internal void OnCancelClick(object sender, System.EventArgs e)
	{
		CloseForm();
	}
	
	internal void OnOkClick(object sender, System.EventArgs e)
	{
		GeneratePresets();
	}
	
    /// <summary>
    /// Acts only on mouse-up over a cell in column 0, the checkbox column; clicks on headers or
    /// other columns do nothing.
    /// </summary>
    internal void OnGridMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        System.Windows.Forms.DataGrid.HitTestInfo hit = roadGrid.HitTest(e.X, e.Y);
        try
        {
            if (hit.Type == System.Windows.Forms.DataGrid.HitTestType.Cell && hit.Column == 0)
            {
                // Writes the flipped value through the grid indexer into the bound row's selected
                // field, which GeneratePresets reads.
                roadGrid[hit.Row, hit.Column] = !(bool)roadGrid[hit.Row, hit.Column];
            }
            
        }
        catch (System.Exception exp)
        {
            Logger.Log(StringDecoder.DecodeText("") + exp.ToString());
        }
    }
	#endregion
	internal void GeneratePresets()
	{
        if (!AppResources.EnsureDataFile(FormMainBRALERIX.SharedStringB, StringDecoder.DecodeText(""), StringDecoder.DecodeText("")))
        {
            return;
        }
        BRALERIX.Data.Presets presets = new BRALERIX.Data.Presets();
        presets.ReadXml(FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText(""));

		// Clearing the loaded table means the file written at the end holds only the rows
		// regenerated here, dropping presets for roads no longer ticked.
		presets.traffic.Clear();
        this.trafficCombo.Items.Clear();
        // The combo is reset to one fixed leading entry before the generated names are appended.
        this.trafficCombo.Items.Add(StringDecoder.DecodeText(""));

		BRALERIX.Data.AvailableRoads.roadDataTable trafficTable = (BRALERIX.Data.AvailableRoads.roadDataTable)((System.Data.DataView)roadGrid.DataSource).Table;
		for (int q = 0; q < trafficTable.Count; q++)
		{
			try
			{
				if (trafficTable[q].selected)
				{
					string[] synonym;
					string[] direction;
					//get Synonyms
					string extractFocus = StringDecoder.DecodeText("");
					// Each match's first capture group, trimmed, becomes one synonym; a field with
					// no matches yields an empty array.
					MatchCollection returnedMatches = Regex.Matches(trafficTable[q].synonyms, extractFocus);
					
					try
					{
						int ifMatchesFound = returnedMatches.Count;
						synonym = new string[ifMatchesFound];
						for (int i = 0; i < ifMatchesFound; i++)
						{
							synonym[i] = (returnedMatches[i].Groups[1].Value).Trim();
						}
					}
					catch (System.Exception exp)
					{
						Logger.Log(StringDecoder.DecodeText("") + exp.ToString());
						continue;
					}


                    //get Directions
					returnedMatches = Regex.Matches(trafficTable[q].directions, extractFocus);
					
					try
					{
						int ifMatchesFound = returnedMatches.Count;
						direction = new string[ifMatchesFound];
                        // The title-casing culture is created once per road, outside the
                        // per-direction loop.
                        TextInfo textInfo = new CultureInfo(StringDecoder.DecodeText(""), false).TextInfo;
						for (int i = 0; i < ifMatchesFound; i++)
						{
							// Each direction is lowercased, has one substring replaced and is then
							// title-cased, so mixed-case input comes out with uniform capitals.
							direction[i] = (returnedMatches[i].Groups[1].Value).Trim().ToLower();
                            direction[i] = direction[i].Replace(StringDecoder.DecodeText(""), StringDecoder.DecodeText(""));
                            direction[i] = textInfo.ToTitleCase(direction[i]);
						}
					}
					catch (System.Exception exp)
					{
						Logger.Log(StringDecoder.DecodeText("") + exp.ToString());
						continue;
					}

					//add to traffic data set
					//as combination
					for (int i = 0; i < synonym.Length; i++)
					{
						for (int j = 0; j < direction.Length; j++)
						{
							string combined = synonym[i] + StringDecoder.DecodeText("") + direction[j];
							// Values go in column order: combined name, road url, then a fixed
							// third value.
							presets.traffic.Rows.Add(new object[] { combined, trafficTable[q].url, StringDecoder.DecodeText("") });

                            this.trafficCombo.Items.Add(combined);
						}
					}
				}
			}
			catch (System.Exception exp)
			{
				// The row index is logged so a bad road can be found; the loop then moves on to
				// the next road.
				Logger.Log(StringDecoder.DecodeText("") + q + StringDecoder.DecodeText("") + exp.ToString());
			}
		}
		
		


		if (presets != null && AppResources.EnsureFolder(FormMainBRALERIX.SharedStringB))
        {
            presets.WriteXml(FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText(""));
        }

		// Disposing closes the form right after saving; the OK button's DialogResult lets a modal
		// caller see the outcome.
		base.Dispose();
	}
    internal void CloseForm()
    {
        base.Dispose();
    }

}
