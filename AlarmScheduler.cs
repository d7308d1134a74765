using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BRALERIX;

/// <summary>
/// Holds the scripts and daily alarms DataSet, the parallel response list and the per-minute check
/// state. Rows are bound to two grids and saved to and loaded from XML beside the shared path.
/// </summary>
internal class AlarmScheduler
{
	#region Public Variables
	internal System.Windows.Forms.Timer alarmTimer = new System.Windows.Forms.Timer();
	internal Scripts scripts = new Scripts();
	internal System.Collections.ArrayList responses = new System.Collections.ArrayList();
	internal int lastMinute  = -1;
	internal bool isBusy = false;
	#endregion

	#region Public Methods
	internal AlarmScheduler()
	{ /*EMPTY*/ }

	//return alarm message and command
	internal string RefreshAlarms(ref System.Collections.ArrayList alCommands, ref ItemsGrid cdUserScript, ref ItemsGrid cdDailyAlarm, bool bUpdate, string command) 
	{
		// Guards against re-entry: a call made while one is in progress returns at once without
		// touching the grids or lists. Every exit path below must reset isBusy, or later calls
		// would always return early.
		if (isBusy) return StringDecoder.DecodeText("");
		isBusy = true;
		
		try 
		{
			bool bResult = false;
			if(bUpdate) 
				bResult = TryInitialize(ref cdUserScript, ref cdDailyAlarm, command);
			else 
			{
				//in wallpaper change script.
				int nHour = DateTime.Now.Hour;
				// Shows the hour in 12-hour form. 15 becomes 3, while 12 and 0 are shown as they
				// are.
				if(nHour>12) 
					scripts.dailyAlarms.methodColumn.DefaultValue = (nHour - 12) + StringDecoder.DecodeText("ᒣᒙᒙᒉᒹᒶ");
				else 
					scripts.dailyAlarms.methodColumn.DefaultValue = nHour + StringDecoder.DecodeText("ᒣᒙᒙᒉᒪᒶ");

				// Commands shorter than 5 characters fall back to a fixed default. This overwrites
				// the hour-based value set just above.
				if(command.Length<5) 
					scripts.dailyAlarms.methodColumn.DefaultValue = StringDecoder.DecodeText("ᒼᓙᓎᓊᓔᓎᓛᓜ");
				else scripts.dailyAlarms.methodColumn.DefaultValue = command;
			}
            
			// Without bUpdate the lists are always rebuilt. With bUpdate, they are rebuilt only
			// when loading and binding succeeded.
			if(!bUpdate || bResult ) 
			{
				if(alCommands != null) alCommands.Clear();
				if(responses!= null) responses.Clear();

				// alCommands and responses are filled in step, so index i in each refers to the
				// same user script row. alCommands must not be null here.
				for(int indx = 0; indx < scripts.userScripts.Count; indx++ ) 
				{
					alCommands.Add(scripts.userScripts[indx].command);
					responses.Add(scripts.userScripts[indx].response);
				}

				SaveData();

				// A 10-second interval is shorter than a minute, so every minute gets at least one
				// CheckDueAlarms call.
				alarmTimer.Interval =   10 * 1000;
				alarmTimer.Start();			

				Logger.Log(StringDecoder.DecodeText("ᒻᓎᓋᓞᓒᓕᓍᒰᓛᓒᓍᓜᒉᒼᓌᓛᓒᓙᓝᓜᒣᒉ") + scripts.userScripts.Rows.Count + StringDecoder.DecodeText("ᒕᒉᒪᓕᓊᓛᓖᓜᒣᒉ") + scripts.dailyAlarms.Rows.Count);

				isBusy = false;
				return StringDecoder.DecodeText("");
			} 
			else 
			{
				isBusy = false;

				return StringDecoder.DecodeText("ᒗᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓕᓘᓊᓍᒉᒼᓌᓛᓒᓙᓝᓜᒉᓊᓗᓍᒉᒪᓕᓊᓛᓖᓜᒗ");
			}
		} 
		catch (System.Exception exc) 
		{
			isBusy = false;
			Logger.Log(StringDecoder.DecodeText("ᒻᓎᓋᓞᓒᓕᓍᒼᓌᓛᓒᓙᓝᓜᒪᓕᓊᓛᓖᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString());
			return StringDecoder.DecodeText("ᒗᒉᒲᒉᓌᓊᓗᓗᓘᓝᒉᓘᓙᓎᓗᒉᒼᓌᓛᓒᓙᓝᓜᒉᓊᓗᓍᒉᒪᓕᓊᓛᓖᓜᒗ");
		}
	}

	internal bool TryInitialize(ref ItemsGrid cdUserScript, ref ItemsGrid cdDailyAlarm, string command) 
	{
		try 
		{
			scripts.dailyAlarms.methodColumn.DefaultValue = StringDecoder.DecodeText("ᒸᒷ");
			int nHour = DateTime.Now.Hour;
			if(nHour>12) scripts.dailyAlarms.methodColumn.DefaultValue = (nHour - 12) + StringDecoder.DecodeText("ᒣᒙᒙᒉᒹᒶ");
			else scripts.dailyAlarms.methodColumn.DefaultValue = nHour + StringDecoder.DecodeText("ᒣᒙᒙᒉᒪᒶ");
			scripts.dailyAlarms.methodColumn.DefaultValue = StringDecoder.DecodeText("ᒮᓟᓎᓛᓢᒉᒭᓊᓢ");
			if(command.Length<5) scripts.dailyAlarms.methodColumn.DefaultValue = StringDecoder.DecodeText("ᒼᓙᓎᓊᓔᓎᓛᓜ");
			else scripts.dailyAlarms.methodColumn.DefaultValue = command;
			scripts.dailyAlarms.methodColumn.DefaultValue = StringDecoder.DecodeText("ᓄᓖᓎᓜᓜᓊᓐᓎᓆ");
			scripts.userScripts.patternColumn.DefaultValue = StringDecoder.DecodeText("ᓄᓌᓘᓖᓖᓊᓗᓍᓆ");
			scripts.userScripts.patternColumn.DefaultValue = StringDecoder.DecodeText("ᓄᓛᓎᓜᓙᓘᓗᓜᓎᓆ");
			// Loads before the styles are built, because the styles size their message columns by
			// the row counts.
			LoadAndBind(ref cdUserScript, ref cdDailyAlarm);
			BuildScriptsGridStyle(ref cdUserScript);
			BuildAlarmsGridStyle(ref cdDailyAlarm);
			return true;                   
		} 
		catch( System.Exception exc) 
		{
			Logger.Log( StringDecoder.DecodeText("ᒫᓞᓒᓕᓍᒭᓊᓝᓊᒰᓛᓒᓍᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString());
			return false;
		}
	}

	internal void BuildScriptsGridStyle(ref ItemsGrid grid) 
	{
		DataGridTableStyle dgts = new DataGridTableStyle();
		dgts.MappingName = StringDecoder.DecodeText("ᓞᓜᓎᓛᒼᓌᓛᓒᓙᓝᓜ");
		System.Windows.Forms.DataGridColumnStyle cmdCol = new DataGridTextBoxColumn();
		cmdCol.MappingName = StringDecoder.DecodeText("ᓌᓘᓖᓖᓊᓗᓍ");
		cmdCol.HeaderText = StringDecoder.DecodeText("ᒾᓜᓎᓛᒉᒬᓘᓖᓖᓊᓗᓍ");
		cmdCol.Width = 230;
		dgts.GridColumnStyles.Add(cmdCol);

		DataGridColumnStyle valCol = new DataGridTextBoxColumn();
		valCol.MappingName = StringDecoder.DecodeText("ᓛᓎᓜᓙᓘᓗᓜᓎ");
		valCol.HeaderText = StringDecoder.DecodeText("ᒹᒪᒵᒉᒻᓎᓜᓙᓘᓗᓜᓎ");
		valCol.Width =  412;

		// Past 10 rows a vertical scrollbar appears, so the column is narrowed by its width to
		// avoid a horizontal one.
		if( scripts.userScripts.Rows.Count > 10)
			valCol.Width -= SystemInformation.VerticalScrollBarWidth;

		dgts.GridColumnStyles.Add(valCol);

		dgts.AllowSorting = false;
		dgts.AlternatingBackColor = Color.FromArgb(250,249,251);
		dgts.ForeColor = Color.FromArgb(100,0,0);
		dgts.RowHeaderWidth = 20;

		grid.TableStyles.Clear();
		grid.TableStyles.Add(dgts);
	}

	internal void BuildAlarmsGridStyle(ref ItemsGrid grid) 
	{						
		DataGridTableStyle dgts = new DataGridTableStyle();
		dgts.MappingName = StringDecoder.DecodeText("ᓍᓊᓒᓕᓢᒪᓕᓊᓛᓖᓜ");

		// The combo columns require a change handler. OnIdle takes the value and does nothing.
		System.Windows.Forms.DataGridColumnStyle dayCol = new ComboBoxColumn(new RowValueChangedHandler(this.OnIdle));
		dayCol.MappingName = StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐ");
		dayCol.HeaderText = StringDecoder.DecodeText("ᒼᓎᓝ");
		dayCol.Width = 50;
		dgts.GridColumnStyles.Add(dayCol);
		// Rows are made 3 pixels taller than the combo editor so it fits in a cell. The time
		// column below sets the same value again.
		dgts.PreferredRowHeight = (dayCol as ComboBoxColumn).auh.Height + 3;
		(dayCol as ComboBoxColumn).auh.Items.Clear();
		(dayCol as ComboBoxColumn).auh.DropDownStyle = ComboBoxStyle.DropDownList;            
		(dayCol as ComboBoxColumn).auh.Items.Add(StringDecoder.DecodeText("ᒸᓏᓏ"));
		(dayCol as ComboBoxColumn).auh.Items.Add(StringDecoder.DecodeText("ᒸᒷ"));
		
		System.Windows.Forms.DataGridColumnStyle timeCol = new ComboBoxColumn(new RowValueChangedHandler(this.OnIdle));
		timeCol.MappingName = StringDecoder.DecodeText("ᓝᓒᓖᓎ");
		timeCol.HeaderText = StringDecoder.DecodeText("ᒽᓒᓖᓎ");
		timeCol.Width = 85;
		dgts.GridColumnStyles.Add(timeCol);
		dgts.PreferredRowHeight = (timeCol as ComboBoxColumn).auh.Height + 3;
		(timeCol as ComboBoxColumn).auh.Items.Clear();
		(timeCol as ComboBoxColumn).auh.DropDownStyle = ComboBoxStyle.DropDown;

		(timeCol as ComboBoxColumn).auh.Items.AddRange(new object[]{StringDecoder.DecodeText("ᒚᒛᒣᒙᒙᒉᒪᒶ"),
		StringDecoder.DecodeText("ᒚᒛᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒚᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒚᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒛᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒛᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒜᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒜᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒝᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒝᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒞᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒞᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒟᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒟᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒠᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒠᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒡᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒡᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒢᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒢᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒚᒙᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒚᒙᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒚᒚᒣᒙᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒚᒚᒣᒜᒙᒉᒪᒶ"),
			StringDecoder.DecodeText("ᒚᒛᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒚᒛᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒚᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒚᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒛᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒛᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒜᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒜᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒝᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒝᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒞᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒞᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒟᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒟᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒠᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒠᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒡᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒡᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒢᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒢᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒚᒙᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒚᒙᒣᒜᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒚᒚᒣᒙᒙᒉᒹᒶ"),
			StringDecoder.DecodeText("ᒚᒚᒣᒜᒙᒉᒹᒶ")});

		DataGridColumnStyle colAlarmPattern = new System.Windows.Forms.DataGridTextBoxColumn();
		colAlarmPattern.MappingName = StringDecoder.DecodeText("ᓙᓊᓝᓝᓎᓛᓗ");
		colAlarmPattern.HeaderText = StringDecoder.DecodeText("ᒹᓊᓝᓝᓎᓛᓗ");
		colAlarmPattern.Alignment = HorizontalAlignment.Center;
		colAlarmPattern.Width = 105;
		dgts.GridColumnStyles.Add(colAlarmPattern);
        			
		DataGridColumnStyle colAlarmSetting = new System.Windows.Forms.DataGridTextBoxColumn();
		colAlarmSetting.MappingName = StringDecoder.DecodeText("ᓖᓎᓝᓑᓘᓍ");
		colAlarmSetting.HeaderText = StringDecoder.DecodeText("ᒶᓎᓝᓑᓘᓍ");
		colAlarmSetting.Alignment = HorizontalAlignment.Center;
		colAlarmSetting.Width = 160;
		dgts.GridColumnStyles.Add(colAlarmSetting);						

		DataGridColumnStyle colAlarmMessage = new System.Windows.Forms.DataGridTextBoxColumn();
		colAlarmMessage.MappingName = StringDecoder.DecodeText("ᓖᓎᓜᓜᓊᓐᓎ");
		colAlarmMessage.HeaderText = StringDecoder.DecodeText("ᒹᒪᒵᒉᒶᓎᓜᓜᓊᓐᓎ");
		colAlarmMessage.Width = 242;

		// Same rule as the scripts grid, with a threshold of 6 visible rows.
		if( scripts.dailyAlarms.Rows.Count > 6)
			colAlarmMessage.Width -= SystemInformation.VerticalScrollBarWidth;

		dgts.GridColumnStyles.Add(colAlarmMessage);						

		dgts.AllowSorting = false;
		dgts.AlternatingBackColor = Color.FromArgb(250,249,251);
		dgts.ForeColor = Color.DarkBlue;
		dgts.RowHeaderWidth = 20;

		grid.TableStyles.Clear();
		grid.TableStyles.Add(dgts);
	}
    
	internal void OnIdle(int nJunk, object o) { /*EMPTY*/ } 
    		
	internal void LoadData() 
	{
		try 
		{
			if (!AppResources.EnsureDataFile(FormMainBRALERIX.SharedStringB, StringDecoder.DecodeText("ᒼᓌᓛᓒᓙᓝᓜᒗᓡᓖᓕ"), StringDecoder.DecodeText("ᒹᓛᓎᓜᓎᓝᓜᒘ"))) return;

			// Clears the old rows so a reload does not append to them.
			scripts.Clear();

			if (AppResources.DataFileExists(FormMainBRALERIX.SharedStringB, StringDecoder.DecodeText("ᒼᓌᓛᓒᓙᓝᓜᒗᓡᓖᓕ")))
				scripts.ReadXml(FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒼᓌᓛᓒᓙᓝᓜᒗᓡᓖᓕ"));
            
			// Invalid rows are removed right after reading, so the grids and the alarm check only
			// see complete rows.
			RemoveInvalidScripts();
			RemoveInvalidAlarms();
		} 
		catch (System.Exception exc) 
		{
			Logger.Log(StringDecoder.DecodeText("ᒻᓎᓊᓍᒼᓌᓛᓒᓙᓝᓜᓁᒶᒵᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉᓄᓙᓊᓝᓑᓜᒉᒦᒉᓑᓝᓝᓙᒣᒘᒘᒟᒢᒗᒡᒝᒗᒚᒜᒚᒗᒠᒡᒘᒬᓘᓗᓏᓒᓐᒘᒕᒉ") + FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᓆᒉ") + exc.ToString());
		}
	}
    
	internal void LoadAndBind(ref ItemsGrid cdUserScript, ref ItemsGrid cdDailyAlarm) 
	{
		// Loading errors are logged inside LoadData. Binding then goes ahead with whatever rows
		// remain.
		LoadData();
		
		cdUserScript.DataSource = scripts.userScripts;
		cdDailyAlarm.DataSource = scripts.dailyAlarms;					
	}
    
	internal void SaveData() 
	{
		try 
		{                 
			// Write failures are logged and not rethrown, so a failed save does not stop the timer
			// from being restarted.
			if (scripts != null && AppResources.EnsureFolder(FormMainBRALERIX.SharedStringB))
				scripts.WriteXml(FormMainBRALERIX.SharedStringB + StringDecoder.DecodeText("ᒼᓌᓛᓒᓙᓝᓜᒗᓡᓖᓕ"));
		} 
		catch (System.Exception exc) 
		{
			Logger.Log(StringDecoder.DecodeText("ᓀᓛᓒᓝᓎᒼᓌᓛᓒᓙᓝᓜᓁᒶᒵᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString()); 
		}
	}
    
	internal void RemoveInvalidScripts() 
	{
		// Turns freshly read rows from Added into Unchanged, so the Delete calls below mark them
		// rather than removing them mid-loop.
		scripts.AcceptChanges();
		try 
		{
			int nCount = scripts.userScripts.Rows.Count;
			// Delete on a row that was already accepted only marks it Deleted. It stays in Rows
			// until AcceptChanges, so nCount and the indexes stay valid through the loop. The
			// AcceptChanges call above is needed for this: deleting an Added row removes it at
			// once and would shift every later index.
			for (int indx = 0; indx < nCount; indx++) 
			{
				if(scripts.userScripts[indx].IsNull(StringDecoder.DecodeText("ᓌᓘᓖᓖᓊᓗᓍ")) || scripts.userScripts[indx].IsNull(StringDecoder.DecodeText("ᓛᓎᓜᓙᓘᓗᓜᓎ"))) 
				{
					scripts.userScripts[indx].Delete();
				}
				else 
					if(scripts.userScripts[indx].command.Trim() == StringDecoder.DecodeText("") || scripts.userScripts[indx].response.Trim() == StringDecoder.DecodeText("")) 
				{
					scripts.userScripts[indx].Delete();
				}
			}
		}
		catch( System.Exception exc ) 
		{
			Logger.Log( StringDecoder.DecodeText("ᒹᓞᓛᓐᓎᒼᓌᓛᓒᓙᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString());
		}

		// Commits the deletions, which removes the marked rows from the table.
		scripts.AcceptChanges();
	}
    
	internal void RemoveInvalidAlarms() 
	{
		// Same reason as in RemoveInvalidScripts: rows must be Unchanged before the indexed Delete
		// loop.
		scripts.AcceptChanges();

		try 
		{
			int nCount = scripts.dailyAlarms.Rows.Count;
			for(int indx = 0; indx < nCount; indx++ ) 
			{
				// A row is dropped if any of the five fields is null. Blank or whitespace-only
				// values are dropped in the next branch, so every remaining alarm has all fields
				// filled.
				if(scripts.dailyAlarms[indx].IsNull(StringDecoder.DecodeText("ᓖᓎᓜᓜᓊᓐᓎ")) || scripts.dailyAlarms[indx].IsNull(StringDecoder.DecodeText("ᓖᓎᓝᓑᓘᓍ")) || scripts.dailyAlarms[indx].IsNull(StringDecoder.DecodeText("ᓙᓊᓝᓝᓎᓛᓗ")) || scripts.dailyAlarms[indx].IsNull(StringDecoder.DecodeText("ᓜᓎᓝᓝᓒᓗᓐ")) || scripts.dailyAlarms[indx].IsNull(StringDecoder.DecodeText("ᓝᓒᓖᓎ"))) 
				{
					scripts.dailyAlarms[indx].Delete();
				} 
				else 
					if(scripts.dailyAlarms[indx].message.Trim() == StringDecoder.DecodeText("") || scripts.dailyAlarms[indx].method.Trim() == StringDecoder.DecodeText("") || scripts.dailyAlarms[indx].pattern.Trim() == StringDecoder.DecodeText("") || scripts.dailyAlarms[indx].setting.Trim() == StringDecoder.DecodeText("") || scripts.dailyAlarms[indx].time.Trim() == StringDecoder.DecodeText(""))
				{
					scripts.dailyAlarms[indx].Delete();
				}
			}
		}
		catch( System.Exception exc) 
		{
			Logger.Log(StringDecoder.DecodeText("ᒹᓞᓛᓐᓎᒼᓌᓛᓒᓙᓝᓜᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString());
		}
		// Removes the rows marked as deleted above.
		scripts.AcceptChanges();
	}
    
	internal string CheckDueAlarms(ref string result) 
	{
		DateTime dt = System.DateTime.Now;

		// lastMinute starts at -1, so the first call always runs. The timer ticks every 10
		// seconds, so this skips the later ticks in the same minute and each alarm fires at most
		// once per minute. The check compares only the minute, so two calls exactly 60 minutes
		// apart with none in between would also be skipped.
		if(dt.Minute == lastMinute) return StringDecoder.DecodeText(""); 

		lastMinute = dt.Minute;
					
		System.Collections.ArrayList aryMessages = new System.Collections.ArrayList();
		aryMessages.Clear();

		// Each row has its own try, so a bad time or pattern in one alarm is logged and the rest
		// are still checked.
		for(int indx = 0; indx < scripts.dailyAlarms.Rows.Count; indx++ ) 
		{
			try 
			{
				if(scripts.dailyAlarms[indx].setting.ToString().ToUpper().Trim() == StringDecoder.DecodeText("ᒸᒷ")) 
				{
					System.Text.RegularExpressions.Regex patTime = new System.Text.RegularExpressions.Regex(StringDecoder.DecodeText("ᒑᓅᓍᓤᒚᒕᒛᓦᒒᒣᒨᒑᓅᓍᓤᒚᒕᒛᓦᒒᒨᒉᓤᒙᒕᒜᓦᒑᒪᒶᓥᒹᒶᓥᓊᓖᓥᓙᓖᒒᒨ"));
					System.Text.RegularExpressions.Match matchTime = patTime.Match( scripts.dailyAlarms[indx].time.ToString());
					
					if(matchTime.Success) 
					{
						int nMinute = 0;
						// The minute group is optional. A time with no minutes counts as minute 0.
						if(matchTime.Groups[2].Success) nMinute = int.Parse(matchTime.Groups[2].Value);
				
						if( dt.Minute == nMinute) 
						{
											
							int nHour = int.Parse(matchTime.Groups[1].Value);
							// Converts a 12-hour time to the 0-23 range of DateTime.Hour. With the
							// first suffix, hours 1-11 gain 12 (7 becomes 19). With the other
							// suffix, 12 becomes 0. Any other hour is used as written.
							if(nHour<12 && matchTime.Groups[3] != null && matchTime.Groups[3].Value.ToUpper() == StringDecoder.DecodeText("ᒹᒶ")) 
							{
								nHour += 12;
							} 
							else 
								if(nHour == 12 && matchTime.Groups[3] != null && matchTime.Groups[3].Value.ToUpper() == StringDecoder.DecodeText("ᒪᒶ")) 
							{
								nHour = 0;
							}

							if (dt.Hour == nHour)
							{	
								string dayPattern = StringDecoder.DecodeText("");
								string sAlarmPattern = scripts.dailyAlarms[indx].pattern.ToString().ToLower();
								// The pattern is lower-cased, then day words are rewritten into
								// space-padded short tokens that the checks below look for. Full
								// names are replaced before their short forms, and longer short
								// forms before their prefixes. Otherwise a prefix would be
								// rewritten first and leave the rest of the word behind.
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓜᓞᓗᓍᓊᓢ"), StringDecoder.DecodeText("ᒉᓜᓞᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓖᓘᓗᓍᓊᓢ"), StringDecoder.DecodeText("ᒉᓖᓘᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓝᓞᓎᓜᓍᓊᓢ"), StringDecoder.DecodeText("ᒉᓝᓞᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓠᓎᓍᓗᓎᓜᓍᓊᓢ"), StringDecoder.DecodeText("ᒉᓠᓎᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓝᓑᓞᓛᓜᓍᓊᓢ"), StringDecoder.DecodeText("ᒉᓝᓑᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓏᓛᓒᓍᓊᓢ"), StringDecoder.DecodeText("ᒉᓏᓛᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓜᓊᓝᓞᓛᓍᓊᓢ"), StringDecoder.DecodeText("ᒉᓜᓊᒉ"));

								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓜᓞᓗ"), StringDecoder.DecodeText("ᒉᓜᓞᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓖᓘᓗ"), StringDecoder.DecodeText("ᒉᓖᓘᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓝᓞᓎᓜ"), StringDecoder.DecodeText("ᒉᓝᓞᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓝᓞᓎ"), StringDecoder.DecodeText("ᒉᓝᓞᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓠᓎᓍ"), StringDecoder.DecodeText("ᒉᓠᓎᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓝᓑᓞᓛᓜ"), StringDecoder.DecodeText("ᒉᓝᓑᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓝᓑᓞᓛ"), StringDecoder.DecodeText("ᒉᓝᓑᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓝᓑᓞ"), StringDecoder.DecodeText("ᒉᓝᓑᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓏᓛᓒ"), StringDecoder.DecodeText("ᒉᓏᓛᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓜᓊᓝ"), StringDecoder.DecodeText("ᒉᓜᓊᒉ"));

								// Combined abbreviations expand into several padded day tokens.
								// They run after the single-day replacements, so the tokens they
								// insert are not rewritten again.
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓖᓠᓏ"), StringDecoder.DecodeText("ᒉᓖᓘᒉᓠᓎᒉᓏᓛᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓖᓝᓠᓝᓏ"), StringDecoder.DecodeText("ᒉᓖᓘᒉᓝᓞᒉᓠᓎᒉᓝᓑᒉᓏᓛᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓖᓝᓠ"), StringDecoder.DecodeText("ᒉᓖᓘᒉᓝᓞᒉᓠᓎᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓜᓜ"), StringDecoder.DecodeText("ᒉᓜᓊᒉᓜᓞᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓝᓝ"), StringDecoder.DecodeText("ᒉᓝᓞᒉᓝᓑᒉ"));
								sAlarmPattern = sAlarmPattern.Replace(StringDecoder.DecodeText("ᓠᓝᓏ"), StringDecoder.DecodeText("ᒉᓠᓎᒉᓝᓑᒉᓏᓛᒉ"));

								// dayPattern collects digits matching (int)DayOfWeek, with Sunday
								// = 0 through Saturday = 6. The same digit may be added more than
								// once; that does no harm because only IndexOf is used.
								if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓍᓊᓒᓕᓢ")) > - 1) 
								{
									dayPattern += StringDecoder.DecodeText("ᒙᒚᒛᒜᒝᒞᒟ");
								}

								if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓎᓟᓎᓛᓢ")) > - 1) 
								{
									if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᒉᓍᓊᓢ")) > - 1 || sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓢᓍᓊᓢ")) > - 1) 
									{
										dayPattern += StringDecoder.DecodeText("ᒙᒚᒛᒜᒝᒞᒟ");
									}
								}

								if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓊᓗᓢ")) > - 1) 
								{
									if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᒉᓍᓊᓢ")) > - 1 || sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓢᓍᓊᓢ")) > - 1) 
									{
										dayPattern += StringDecoder.DecodeText("ᒙᒚᒛᒜᒝᒞᒟ");
									}
								}

								if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓊᓕᓕ")) > - 1) 
								{
									if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᒉᓍᓊᓢᓜ")) > - 1 || sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓕᓍᓊᓢᓜ")) > - 1) 
									{
										dayPattern += StringDecoder.DecodeText("ᒙᒚᒛᒜᒝᒞᒟ");
									}
								}

								if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓠᓎᓎᓔ")) > - 1) 
								{
									if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᒉᓎᓗᓍ")) > - 1 || sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓔᓎᓗᓍ")) > - 1) 
									{
										dayPattern += StringDecoder.DecodeText("ᒙᒟ");
									}
								}

								if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓠᓎᓎᓔ")) > - 1) 
								{
									if(sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᒉᓍᓊᓢ")) > - 1 || sAlarmPattern.ToLower().IndexOf(StringDecoder.DecodeText("ᓔᓍᓊᓢ")) > - 1) 
									{
										dayPattern += StringDecoder.DecodeText("ᒚᒛᒜᒝᒞ");
									}
								}
								
								if(sAlarmPattern.IndexOf(StringDecoder.DecodeText("ᒉᓜᓞᒉ")) > - 1) 
								{
									dayPattern += StringDecoder.DecodeText("ᒙ"); // sunday
								}

								if(sAlarmPattern.IndexOf(StringDecoder.DecodeText("ᒉᓖᓘᒉ")) > - 1) 
								{
									dayPattern += StringDecoder.DecodeText("ᒚ"); //monday
								}

								if(sAlarmPattern.IndexOf(StringDecoder.DecodeText("ᒉᓝᓞᒉ")) > - 1) 
								{
									dayPattern += StringDecoder.DecodeText("ᒛ"); // tuesday
								}

								if(sAlarmPattern.IndexOf(StringDecoder.DecodeText("ᒉᓠᓎᒉ")) > - 1) 
								{
									dayPattern += StringDecoder.DecodeText("ᒜ"); //wednesday
								}

								if(sAlarmPattern.IndexOf(StringDecoder.DecodeText("ᒉᓝᓑᒉ")) > - 1) 
								{
									dayPattern += StringDecoder.DecodeText("ᒝ"); // thursday
								}

								if(sAlarmPattern.IndexOf(StringDecoder.DecodeText("ᒉᓏᓛᒉ")) > - 1) 
								{
									dayPattern += StringDecoder.DecodeText("ᒞ"); //friday
								}

								if(sAlarmPattern.IndexOf(StringDecoder.DecodeText("ᒉᓜᓊᒉ")) > - 1)
								{
									dayPattern += StringDecoder.DecodeText("ᒟ");
								}

								// The alarm fires only when today's digit appears in dayPattern.
								// If no day word matched, dayPattern is empty and the alarm never
								// fires.
								if(dayPattern.IndexOf( ((int) dt.DayOfWeek) .ToString())  > - 1)
								{																	
									aryMessages.Add(scripts.dailyAlarms[indx].message.ToString());
														
									// result is overwritten only while it holds no digit. Once it
									// holds a method containing a digit, later alarms in the same
									// minute keep their messages but do not replace it.
									if(result.IndexOfAny(new char[]{'0','1','2','3','4','5','6','7','8','9'}) < 0) // "0123456789"
									{
										result = scripts.dailyAlarms[indx].method.ToString();
									}
								}
							}
						}
					}
				}
			} catch(System.Exception exc) 
			{
				Logger.Log(StringDecoder.DecodeText("ᒬᓑᓎᓌᓔᒭᓊᓒᓕᓢᒪᓕᓊᓛᓖᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString());
			}
		}
		aryMessages.TrimToSize();

		// Returns an empty string when no alarm is due this minute.
		if( aryMessages.Count < 1) return StringDecoder.DecodeText("");

		string sMessages = StringDecoder.DecodeText("");

		for (int indx = 0; indx < aryMessages.Count; indx++)
		{
			string sData = aryMessages[indx].ToString();

			// Parts of a message that match this pattern are removed from the displayed text. Each
			// captured group is passed to Process.Start. If one start fails, it is logged and the
			// remaining matches are still opened.
			System.Text.RegularExpressions.MatchCollection matches = System.Text.RegularExpressions.Regex.Matches(sData, StringDecoder.DecodeText("ᓅᓄᒉᒓᒻᒾᒷᒉᒓᒑᒗᒓᒨᒒᒉᒓᓅᓆ"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);

			if( matches != null && matches.Count > 0)
			{
				sData = System.Text.RegularExpressions.Regex.Replace( sData, StringDecoder.DecodeText("ᓅᓄᒉᒓᒻᒾᒷᒉᒓᒑᒗᒓᒨᒒᒉᒓᓅᓆ"), StringDecoder.DecodeText(""), System.Text.RegularExpressions.RegexOptions.IgnoreCase).Trim();

				for( int indMatch = 0; indMatch < matches.Count; indMatch++ )
				{
					string url = matches[indMatch].Groups[1].Value;
					try
					{
						System.Diagnostics.Process.Start(url);
					}
					catch (System.Exception exc) { Logger.Log(StringDecoder.DecodeText("ᒹᓛᓘᓌᓎᓜᓜᒼᓝᓊᓛᓝᒪᓕᓊᓖᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + exc.ToString()); }
				}
			}
			// Each message is prefixed with a separator, so the result starts with one when not
			// empty.
			sMessages += StringDecoder.DecodeText("ᔔᔐᔤ") + sData;
		}
		return sMessages;
	}
	#endregion
}
