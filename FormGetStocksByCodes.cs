/*
 * Takes free text typed into a rich text box, pulls stock codes out of it with a regular
 * expression, and resolves them to display names with one web request. Codes that resolve become
 * rows in the stocks table of an XML presets file, and their names are appended to a combo box
 * owned by the caller. ImportStocks drives this. It calls LookUpStockNames, whose result array
 * lines up by index with the regex matches, and an empty entry marks a code to skip. The form
 * disposes itself once an import ends or the user dismisses it. A separate TimeZone subclass
 * forwards every query to the current system time zone.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Net;
using System.IO;
using BRALERIX;

/// <summary>
/// A dialog that imports stock codes into the presets file and into a combo box it does not create.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal class StockImportForm : System.Windows.Forms.Form
{      
	internal System.Windows.Forms.ComboBox StockComboBox;
	internal System.Windows.Forms.Label TitleLabel;	
	internal System.Windows.Forms.Button DismissButton;
	internal System.Windows.Forms.Button ConfirmButton;
	internal System.Windows.Forms.Label HintLabel;
	internal System.Windows.Forms.RichTextBox InputTextBox;
	
	/// Required designer variable.
	internal System.ComponentModel.Container ComponentContainer=null;
	/// <summary>
	/// The combo box arrives by reference and is only stored, so the names added during an import
	/// show up in the caller's control. The controls must be built first, because the icon,
	/// background and focus calls act on them.
	/// </summary>
	internal StockImportForm(ref System.Windows.Forms.ComboBox comboBoxGetStocks)
	{
		InitializeComponents();		
		this.Icon=AppResources.Stocks;		
		this.BackgroundImage=AppResources.calenderback;
		this.BringToFront();
		this.StockComboBox=comboBoxGetStocks;
		this.InputTextBox.Focus();
		System.Windows.Forms.Cursor.Show();		
	}
	
	/// <summary>
	/// Releases the component container only on an explicit dispose, then lets the base form
	/// release its controls.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if(disposing && (this.ComponentContainer != null))
		{
			this.ComponentContainer.Dispose();
		}
		base.Dispose(disposing);
	}

	
	/// <summary>
	/// Builds every control except StockComboBox, which the constructor supplies. SuspendLayout and
	/// ResumeLayout(false) batch the placement work so the form does not lay itself out once per
	/// property change.
	/// </summary>
	internal void InitializeComponents()
	{
		this.TitleLabel = new System.Windows.Forms.Label();
		this.ConfirmButton = new System.Windows.Forms.Button();
		this.DismissButton = new System.Windows.Forms.Button();
		this.InputTextBox = new System.Windows.Forms.RichTextBox();
		this.HintLabel = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// TitleLabel
		// 
		this.TitleLabel.BackColor = System.Drawing.Color.White;
		this.TitleLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.TitleLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Millimeter, 0);
		this.TitleLabel.Location = new System.Drawing.Point(-2, -2);
		this.TitleLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒽᓒᓝᓕᓎ");
		this.TitleLabel.Size = new System.Drawing.Size(718, 42);
		this.TitleLabel.TabIndex = 1;
		this.TitleLabel.Text = StringDecoder.DecodeText("ᒹᒪᒵᒉᒉᒼᓝᓘᓌᓔᒉᒉᒺᓞᓘᓝᓎᓜᒉᒉᒬᓘᓗᓏᓒᓐᓞᓛᓊᓝᓒᓘᓗᒉᒉᒽᓘᓘᓕ");
		this.TitleLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
		// 
		// ConfirmButton
		// 
		this.ConfirmButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.ConfirmButton.DialogResult = System.Windows.Forms.DialogResult.OK;
		this.ConfirmButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.ConfirmButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, 0);
		this.ConfirmButton.Location = new System.Drawing.Point(532, 496);
		this.ConfirmButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒼᓊᓟᓎᒬᓘᓗᓏᓒᓐ");
		this.ConfirmButton.Size = new System.Drawing.Size(64, 24);
		this.ConfirmButton.TabIndex = 4;
		this.ConfirmButton.Text = StringDecoder.DecodeText("ᒼᓊᓟᓎ");
		// Pressing the confirm button runs the whole import in this handler, not through the
		// DialogResult that is set on the button.
		this.ConfirmButton.Click += new System.EventHandler(this.HandleConfirmClick);
		// 
		// DismissButton
		// 
		this.DismissButton.Cursor = System.Windows.Forms.Cursors.Hand;
		this.DismissButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.DismissButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.DismissButton.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, 0);
		this.DismissButton.Location = new System.Drawing.Point(620, 496);
		this.DismissButton.Name = StringDecoder.DecodeText("ᓋᓞᓝᓝᓘᓗᒬᓊᓗᓌᓎᓕᒬᓘᓗᓏᓒᓐ");
		this.DismissButton.Size = new System.Drawing.Size(64, 24);
		this.DismissButton.TabIndex = 5;
		this.DismissButton.Text = StringDecoder.DecodeText("ᒬᓊᓗᓌᓎᓕ");
		this.DismissButton.Click += new System.EventHandler(this.HandleDismissClick);
		// 
		// InputTextBox
		// 
		this.InputTextBox.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
		this.InputTextBox.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Millimeter, 0);
		this.InputTextBox.Location = new System.Drawing.Point(72, 104);
		this.InputTextBox.Name = StringDecoder.DecodeText("ᓛᓝᓋᒼᓝᓘᓌᓔᓜ");
		this.InputTextBox.Size = new System.Drawing.Size(568, 368);
		this.InputTextBox.TabIndex = 3;
		this.InputTextBox.Text = StringDecoder.DecodeText("");
		// 
		// HintLabel
		// 
		this.HintLabel.BackColor = System.Drawing.Color.Transparent;
		this.HintLabel.Font = new System.Drawing.Font(StringDecoder.DecodeText("ᒶᓒᓌᓛᓘᓜᓘᓏᓝᒉᒼᓊᓗᓜᒉᒼᓎᓛᓒᓏ"), 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Millimeter, 0);
		this.HintLabel.ForeColor = System.Drawing.Color.DarkBlue;
		this.HintLabel.Location = new System.Drawing.Point(8, 64);
		this.HintLabel.Name = StringDecoder.DecodeText("ᓕᓊᓋᓎᓕᒮᓗᓝᓎᓛᒪᓍᓍᓛᓎᓜᓜ");
		this.HintLabel.Size = new System.Drawing.Size(704, 24);
		this.HintLabel.TabIndex = 2;
		this.HintLabel.Text = StringDecoder.DecodeText("ᒮᓗᓝᓎᓛᒉᒽᓒᓌᓔᓎᓛᒉᒼᓢᓖᓋᓘᓕᓜᒉᒖᒖᒉᓜᓎᓙᓊᓛᓊᓝᓎᓍᒉᓋᓢᒉᓌᓘᓖᓖᓊᓜᒕᒉᓜᓙᓊᓌᓎᓜᒕᒉᓘᓛᒉᓛᓎᓝᓞᓛᓗᓜ");
		this.HintLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
		// 
		// StockImportForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		// Makes Escape act as the dismiss button.
		this.CancelButton = this.DismissButton;
		this.ClientSize = new System.Drawing.Size(712, 534);
		this.Controls.Add(this.HintLabel);
		this.Controls.Add(this.InputTextBox);
		this.Controls.Add(this.DismissButton);
		this.Controls.Add(this.ConfirmButton);
		this.Controls.Add(this.TitleLabel);
		this.ForeColor = System.Drawing.Color.DarkBlue;
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = StringDecoder.DecodeText("ᒼᓝᓘᓌᓔᒽᓒᓌᓔᓎᓛᒯᓘᓛᓖ");
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.Text = StringDecoder.DecodeText("ᒪᓍᓘᓗᓍᓘᒉᒖᒉᒹᒪᒵᒉᓀᓎᓋᒉᒹᓛᓎᓜᓎᓝᓜᒉᒑᒉᒪᓍᓍᒉᓖᓘᓛᓎᒉᒼᓝᓘᓌᓔᒉᒺᓞᓘᓝᓎᓜᒗᒗᒗᒉᒒ");
		this.ResumeLayout(false);

	}

	internal void HandleConfirmClick(object sender, System.EventArgs e)
	{
		this.ImportStocks();
	}
	/// <summary>
	/// Replaces the stocks table's contents with the codes from this import, then always disposes
	/// the form, whether the import succeeds, fails or is skipped. If EnsureDataFile returns false,
	/// nothing is read or written.
	/// </summary>
	internal void ImportStocks()
	{
		try
		{
			if(AppResources.EnsureDataFile(FormMainBRALERIX.SharedStringB,StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"),StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒘ")))
			{
				BRALERIX.Data.Presets PresetDataTable=new BRALERIX.Data.Presets();
				PresetDataTable.ReadXml(FormMainBRALERIX.SharedStringB+StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
				// Clearing happens before the lookup, so the saved file holds only this import's
				// rows, even when every code fails to resolve.
				PresetDataTable.stocks.Clear();
				string regexpression=StringDecoder.DecodeText("ᓄᒕᓅᓜᓅᓛᓅᓗᓆᒓᒑᒨᒥᓝᓒᓌᓔᓎᓛᒧᓄᓇᒕᓅᓜᓅᓛᓅᓗᓆᒔᒒᓅᓋ");
				MatchCollection matchcollection=Regex.Matches(this.InputTextBox.Text, regexpression, RegexOptions.IgnoreCase);
				int nCount=matchcollection.Count;
				// Indexes in Codes match indexes in matchcollection. For example, with three
				// matches where the second is not found, Codes[1] is empty, so n=1 is skipped and
				// two rows are added.
				string[] Codes=LookUpStockNames(matchcollection);			
				for ( int n=0;n<nCount;n++)
				{
					if(Codes[n]=="")
					{
						continue;
					}
					try
					{
						// The code is re-read from the match, uppercased and trimmed the same way
						// LookUpStockNames does it, so Code and the looked-up Name stay paired.
						string Code=matchcollection[n].Groups[StringDecoder.DecodeText("ᓝᓒᓌᓔᓎᓛ")].Value.ToUpper().Trim();  
						string FeedName=StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘᓖᓘᓗᓎᓢᓌᓎᓗᓝᓛᓊᓕᒗᓖᓜᓗᒗᓌᓘᓖᒘᓍᓎᓝᓊᓒᓕᒘᓜᓝᓘᓌᓔᓈᓚᓞᓘᓝᓎᒨᒼᓢᓖᓋᓘᓕᒦ")+Code;
						string Name=Codes[n].Trim();
						string Log=StringDecoder.DecodeText("ᒚᒟᒟᒕᒛᒡᒡ");
						// The row's values go in column order: name, code, a feed string made from
						// a fixed prefix plus the code, and a fixed log value.
						PresetDataTable.stocks.Rows.Add(new object[]{Name,Code,FeedName,Log});
						this.StockComboBox.Items.Add(Name);
					}					
					catch(Exception exc)
					{
						ErrorLogger.Log(StringDecoder.DecodeText("ᒼᓝᓘᓌᓔᒷᓊᓖᓎᒻᓎᓐᓎᓡᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+exc.ToString());
					}			
				}        
				if(PresetDataTable!=null)
				{
					// The file is rewritten only if the data folder can be ensured; otherwise this
					// import's changes stay in memory and are lost.
					if(AppResources.EnsureFolder(FormMainBRALERIX.SharedStringB))
					{
						PresetDataTable.WriteXml(FormMainBRALERIX.SharedStringB+StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒗᓡᓖᓕ"));
					}
				}
			}
		}
		catch(Exception exc)
		{
			ErrorLogger.Log(StringDecoder.DecodeText("ᒼᓊᓟᓎᒶᓢᒼᓝᓘᓌᓔᒬᓑᓊᓗᓐᓎᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+exc.ToString());
		}
		this.Dispose();
	}	

	/// <summary>
	/// Returns one entry per match. An entry is the resolved name, or an empty string when the
	/// response has no entry for that code. The first loop fills the array with the uppercased,
	/// trimmed codes. If the request or parsing throws, those codes, or the names already resolved,
	/// are returned as they are. For example, input "msft" with no network gives "MSFT", which
	/// ImportStocks then stores as the name.
	/// </summary>
	internal string[] LookUpStockNames(MatchCollection Codes)
	{
		string StockString=StringDecoder.DecodeText("ᓑᓝᓝᓙᒣᒘᒘᓖᓘᓗᓎᓢᓌᓎᓗᓝᓛᓊᓕᒗᓖᓜᓗᒗᓌᓘᓖᒘᓒᓗᓟᓎᓜᓝᓘᓛᒘᓎᓡᓝᓎᓛᓗᓊᓕᒘᓎᓡᓌᓎᓕᒘᓚᓞᓘᓝᓎᓜᒗᓊᓜᓙᒨᒼᓂᒶᒫᒸᒵᒦ");
		
		string[] ResultCodes=new string [Codes.Count];
		for ( int i=0;i<Codes.Count;i++)
		{
			ResultCodes[i]=Codes[i].Groups[StringDecoder.DecodeText("ᓝᓒᓌᓔᓎᓛ")].Value.ToUpper().Trim();
			// Every code is appended to one request string, with a separator placed before each
			// code after the first, so all codes go out in a single request.
			StockString=StockString+(i>0?StringDecoder.DecodeText("ᒕ"):StringDecoder.DecodeText(""))+ResultCodes[i];
		}
		try
		{
			WebRequest webrequest=WebRequest.Create(ServiceAddress.Resolve(StockString));
			// A 10,000 ms timeout; a timeout throws and lands in the catch below.
			webrequest.Timeout = 10000;
			WebResponse webresponse=webrequest.GetResponse();
			Stream stream=webresponse.GetResponseStream();
			StreamReader sr=new StreamReader(stream);
			string Data = sr.ReadToEnd();
			string CodesNotFound=StringDecoder.DecodeText("");			
			for (int i=0;i<Codes.Count;i++)
			{
				// Three characters in the code are rewritten before it is placed inside the
				// pattern, so the code can be matched within the response text.
				string CodeToSearch=ResultCodes[i];
				CodeToSearch=CodeToSearch.Replace(StringDecoder.DecodeText("ᒍ"), StringDecoder.DecodeText("ᒑᒎᒛᒝᓥᓅᒍᒒ"));
				CodeToSearch=CodeToSearch.Replace(StringDecoder.DecodeText("ᒣ"), StringDecoder.DecodeText("ᒑᒎᒜᒪᓥᒣᒒ"));
				CodeToSearch=CodeToSearch.Replace(StringDecoder.DecodeText("ᒖ"), StringDecoder.DecodeText("ᒑᒎᒛᒭᓥᒖᒒ"));
				Regex pattern=new Regex(StringDecoder.DecodeText("ᓍᓎᓝᓊᓒᓕᒘᓜᓝᓘᓌᓔᓈᓚᓞᓘᓝᓎᓅᒨᒼᓢᓖᓋᓘᓕᒦ")+CodeToSearch+StringDecoder.DecodeText("ᒋᒧᒑᒨᒥᓗᓊᓖᓎᒧᓄᓇᒥᓆᒔᒒ"),RegexOptions.IgnoreCase);
				Match match=pattern.Match(Data);
				// A failed match returns Match.Empty, so this test separates found codes from
				// missing ones.
				if(match != Match.Empty)
				{
					ResultCodes[i]=match.Groups[StringDecoder.DecodeText("ᓗᓊᓖᓎ")].ToString().Trim();
					// Names that match this pattern are lowered before title-casing, because
					// ToTitleCase leaves words that are entirely uppercase unchanged.
					if(Regex.IsMatch(ResultCodes[i],StringDecoder.DecodeText("ᓅᓋᓄᓇᓅᓀᓊᒖᓣᒙᒖᒢᓈᓆᒔᓅᓋᒉᓅᓋᓄᓇᓅᓀᓊᒖᓣᒙᒖᒢᓈᓆᒔᓅᓋ")))
					{
						TextInfo TextInf=new CultureInfo(StringDecoder.DecodeText("ᓎᓗᒖᒾᒼ"), false).TextInfo;
						ResultCodes[i]=TextInf.ToTitleCase(ResultCodes[i].ToLower());
					}
					// Matches of a fixed pattern in the name are replaced, case-insensitively,
					// after the casing step.
					ResultCodes[i]=Regex.Replace(ResultCodes[i], StringDecoder.DecodeText("ᒑᒉᒨᒕᒨᒉᒔᒬᓘᓛᓙᓅᒗᒨᓥᒉᒨᒕᒨᒉᒔᒬᓘᓛᓙᓘᓛᓊᓝᓒᓘᓗᓥᒉᒨᒕᒨᒉᒔᒲᓗᓌᓅᒗᒨᓥᒉᒨᒕᒨᒉᒔᒲᓗᓌᓘᓛᓙᓘᓛᓊᓝᓎᓍᓥᒉᒨᒕᒨᒉᒔᒵᓅᒗᒨᒵᓅᒗᒨᓄᒹᒬᓆᓥᒉᒨᒕᒨᒉᒔᒵᓖᓝᓍᒨᓅᒗᒨᓥᒉᒨᒕᒨᒉᒔᒵᓒᓖᓒᓝᓎᓍᒒᓅᓣ"),StringDecoder.DecodeText(""),RegexOptions.IgnoreCase);
				}
				else
				{
					// A code that is not found is appended to a list, with a separator before
					// every entry after the first, and its slot is set to the empty value that
					// ImportStocks skips.
					CodesNotFound=CodesNotFound+(CodesNotFound==StringDecoder.DecodeText("")?StringDecoder.DecodeText(""):StringDecoder.DecodeText("ᒕᒉ"))+ResultCodes[i];
					ResultCodes[i]=StringDecoder.DecodeText("");
				}
			}
			if(CodesNotFound != StringDecoder.DecodeText(""))
			{	
				// The missing codes are reported together in one message box owned by the form's
				// owner, not once per code.
				MessageBox.Show(this.Owner, StringDecoder.DecodeText("ᒽᓑᓎᒉᓏᓘᓕᓕᓘᓠᓒᓗᓐᒉᓜᓢᓖᓋᓘᓕᓜᒉᓌᓘᓞᓕᓍᒉᓗᓘᓝᒉᓋᓎᒉᓏᓘᓞᓗᓍᒣᒉᑳᑳ")+CodesNotFound,StringDecoder.DecodeText("ᒾᓗᓒᓍᓎᓗᓝᓒᓏᓒᓎᓍᒉᒼᓝᓘᓌᓔᒉᒼᓢᓖᓋᓘᓕᓜ"));
			}			
		}    
		catch(Exception exc)
		{
			ErrorLogger.Log(StringDecoder.DecodeText("ᓕᓘᓘᓔᓞᓙᒬᓘᓖᓙᓊᓗᓢᒷᓊᓖᓎᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ")+exc.ToString());
		}
		return ResultCodes;
	}
	/// <summary>
	/// Dismissing skips any import and only disposes the form.
	/// </summary>
	internal void HandleDismissClick(object sender, System.EventArgs e)
	{
		this.CloseForm();
	}
	internal void CloseForm()
	{
		this.Dispose();
	}
}


/// <summary>
/// A TimeZone whose four overrides each forward to TimeZone.CurrentTimeZone. The values it returns
/// are always those of the system time zone at the moment of the call.
/// </summary>
[System.Runtime.InteropServices.ComVisible(false)]
internal class CurrentTimeZoneProxy:System.TimeZone
{	
	internal CurrentTimeZoneProxy()
	{
	}
	/// <summary>
	/// Passes the time through unchanged, so the offset follows the system's daylight rules for
	/// that date.
	/// </summary>
	public override TimeSpan GetUtcOffset(DateTime time) 
	{      
		return TimeZone.CurrentTimeZone.GetUtcOffset(time);
	}
	public override string DaylightName
	{
		get
		{
			return TimeZone.CurrentTimeZone.DaylightName;
		}           
	}    			
	/// <summary>
	/// The year is forwarded as given, with no range check here.
	/// </summary>
	public override DaylightTime GetDaylightChanges(int year)
	{      		
		return TimeZone.CurrentTimeZone.GetDaylightChanges(year);
	}
	public override string StandardName
	{
		get
		{
			return TimeZone.CurrentTimeZone.StandardName;
		}
	}	      
}
