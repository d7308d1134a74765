#region Using directives

using System; 
using System.Drawing; 
using System.ComponentModel; 
using System.Windows.Forms;


using System.Runtime.InteropServices;
using Microsoft.Win32;

#endregion

internal partial class HotkeyControl : System.Windows.Forms.UserControl
{
	
	#region global variables
    internal string RegistryName;
    internal int HotkeyId;
    internal bool Initializing;
    protected Win32Native.HiddenWindow HotkeyWindow;

    internal event System.EventHandler Changed;	

	#endregion



	#region Control
    internal System.Windows.Forms.ComboBox KeyCombo;
    internal System.Windows.Forms.CheckBox ShiftCheck;
    internal System.Windows.Forms.CheckBox AltCheck;
    internal System.Windows.Forms.CheckBox CtrlCheck;

    // Required designer variable.
    internal System.ComponentModel.Container Components;

	#endregion


 
	#region Support Functions
    // the key value
    internal byte KeyLetter 
    {
        get
        {
            // Combo items are "D" plus one character, so index 1 is the letter or digit; its
            // character code equals the virtual key code for A–Z and 0–9.
            return (byte)((string)KeyCombo.SelectedItem)[1];
        }
        set
        {
            foreach (object item in this.KeyCombo.Items)
            {
                // Matches the item text built in PopulateKeyLetters; a value with no matching item
                // leaves the selection unchanged.
                if (item.ToString() == "D" + (char)value)
                {
                    this.KeyCombo.SelectedItem = item;
                    return;
                }
            }
        }
    }

    // Modifiers
    internal byte Modifiers
    {
        get
        {
            byte val = 0;
            if (this.ShiftCheck.Checked)
            {
                // These bit values are the MOD_ALT (1), MOD_CONTROL (2) and MOD_SHIFT (4) flags
                // RegisterHotKey expects, so Ctrl+Shift gives 6.
                val += 4;
            }
            if (this.CtrlCheck.Checked)
            {
                val += 2;
            }
            if (this.AltCheck.Checked)
            {
                val += 1;
            }
            return val;
        }

    }

    // whole hotkey
    internal Keys Hotkey
    {
        get
        {
            Keys value = (Keys)this.KeyLetter;
            if (this.CtrlCheck.Checked)
            {
                value |= Keys.Control;
            }
            if (this.AltCheck.Checked)
            {
                value |= Keys.Alt;
            }
            if (this.ShiftCheck.Checked)
            {
                value |= Keys.Shift;
            }
            return value;
        }
        set
        {
            Keys sVal = value;
            // Flags are only ever set here, never cleared, so this relies on the checkboxes
            // starting unchecked.
            if ((sVal & Keys.Control) == Keys.Control) { this.CtrlChecked = true; }
            if ((sVal & Keys.Alt) == Keys.Alt) { this.AltChecked = true; }
            if ((sVal & Keys.Shift) == Keys.Shift) { this.ShiftChecked = true; }
            this.KeyLetter = GetKeyLetter(sVal);
        }
    }

    // control
    internal bool CtrlChecked
    {
        get
        {
            return this.CtrlCheck.Checked;
        }
        set
        {
            this.CtrlCheck.Checked = value;
        }
    }

    // alt
    internal bool AltChecked
    {
        get
        {
            return this.AltCheck.Checked;
        }
        set
        {
            this.AltCheck.Checked = value;
        }
    }

    // shift
    internal bool ShiftChecked
    {
        get
        {
            return this.ShiftCheck.Checked;
        }
        set
        {
            this.ShiftCheck.Checked = value;
        }
    }

	#endregion


    #region Constructor 
	internal HotkeyControl(string regName)
	{
        this.RegistryName = "";
        this.HotkeyId = 0;
        // Stays true until LoadFromRegistry finishes, so setting the checkboxes and combo from the
        // stored value does not register or save partway through.
        this.Initializing = true;
        this.HotkeyWindow = new Win32Native.HiddenWindow();
        this.Components = null;
		InitializeComponent();
        this.PopulateKeyLetters();
        this.RegistryName = regName;
	}
	#endregion Constructor 

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.Components != null)
        {
            this.Components.Dispose();
        }
        base.Dispose(disposing);
    }


	#region Windows Form Designer generated code

    #region Initialize Control
	internal void InitializeComponent()
	{
		this.KeyCombo = new System.Windows.Forms.ComboBox();
		this.AltCheck = new System.Windows.Forms.CheckBox();
		this.CtrlCheck = new System.Windows.Forms.CheckBox();
		this.ShiftCheck = new System.Windows.Forms.CheckBox();
		this.SuspendLayout();
		// 
		// KeyCombo
		// 
		this.KeyCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.KeyCombo.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.KeyCombo.ForeColor = System.Drawing.Color.DarkBlue;
		this.KeyCombo.Location = new System.Drawing.Point(50, 10);
		this.KeyCombo.Name = StringDecoder.DecodeText("ᓌᓘᓖᓋᓘᒫᓘᓡᒱᓘᓝᒴᓎᓢ");
		this.KeyCombo.Size = new System.Drawing.Size(47, 23);
		this.KeyCombo.TabIndex = 4;
		this.KeyCombo.SelectionChangeCommitted += new System.EventHandler(this.OnKeyLetterCommitted);
		// 
		// AltCheck
		// 
		this.AltCheck.BackColor = System.Drawing.Color.Transparent;
		this.AltCheck.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.AltCheck.ForeColor = System.Drawing.Color.DarkBlue;
		this.AltCheck.Location = new System.Drawing.Point(0, 30);
		this.AltCheck.Name = StringDecoder.DecodeText("ᓌᓑᓎᓌᓔᒫᓘᓡᒪᓕᓝ");
		this.AltCheck.Size = new System.Drawing.Size(36, 13);
		this.AltCheck.TabIndex = 3;
		this.AltCheck.Text = "Alt";
		this.AltCheck.CheckedChanged += new System.EventHandler(this.OnAltChanged);
		// 
		// CtrlCheck
		// 
		this.CtrlCheck.BackColor = System.Drawing.Color.Transparent;
		this.CtrlCheck.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.CtrlCheck.ForeColor = System.Drawing.Color.DarkBlue;
		this.CtrlCheck.Location = new System.Drawing.Point(0, 15);
		this.CtrlCheck.Name = StringDecoder.DecodeText("ᓌᓑᓎᓌᓔᒫᓘᓡᒬᓝᓛᓕ");
		this.CtrlCheck.Size = new System.Drawing.Size(41, 13);
		this.CtrlCheck.TabIndex = 2;
		this.CtrlCheck.Text = "Ctrl";
		this.CtrlCheck.CheckedChanged += new System.EventHandler(this.OnCtrlChanged);
		// 
		// ShiftCheck
		// 
		this.ShiftCheck.BackColor = System.Drawing.Color.Transparent;
		this.ShiftCheck.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
		this.ShiftCheck.ForeColor = System.Drawing.Color.DarkBlue;
		this.ShiftCheck.Location = new System.Drawing.Point(0, 0);
		this.ShiftCheck.Name = StringDecoder.DecodeText("ᓌᓑᓎᓌᓔᒫᓘᓡᒼᓑᓒᓏᓝ");
		this.ShiftCheck.Size = new System.Drawing.Size(46, 13);
		this.ShiftCheck.TabIndex = 1;
		this.ShiftCheck.Text = "Shift";
		this.ShiftCheck.CheckedChanged += new System.EventHandler(this.OnShiftChanged);
		// 
		// HotkeyControl
		// 
		this.BackColor = System.Drawing.Color.FromArgb(245, 246, 248);
		this.Controls.Add(this.KeyCombo);
		this.Controls.Add(this.AltCheck);
		this.Controls.Add(this.CtrlCheck);
		this.Controls.Add(this.ShiftCheck);
		this.Name = StringDecoder.DecodeText("ᒱᓘᓝᒴᓎᓢᒬᓘᓗᓝᓛᓘᓕ");
		this.Size = new System.Drawing.Size(100, 44);
		this.ResumeLayout(false);

	}
    #endregion Initialize Control

	#endregion

    #region Key List
    // load the keys
    internal void PopulateKeyLetters()
	{
		// Character codes 65–90 are 'A'..'Z' and 48–57 are '0'..'9', giving 36 items from "DA" to
		// "D9".
		for(int i = 65; i<91; i++)
		{
			KeyCombo.Items.Add("D" + ((char)i).ToString());
		}
		for(int i = 48; i<58; i++)
		{
			KeyCombo.Items.Add("D" + ((char)i).ToString());			
		}
        // Selecting an item up front keeps KeyLetter from reading a null SelectedItem before a
        // stored key is loaded.
        KeyCombo.SelectedIndex = 0;
	}
    #endregion Key List

    #region convert key and modifier
    // convert modifier
    internal byte GetModifierBits(Keys ap_key) 
    {
        byte mod = 0;
        if ((ap_key & Keys.Shift) == Keys.Shift)
        {
            mod += 4;
        }
        if ((ap_key & Keys.Control) == Keys.Control)
        {
            mod += 2;
        }
        if ((ap_key & Keys.Alt) == Keys.Alt)
        {
            mod += 1;
        }
        return mod;
    }

    // convert key
    internal byte GetKeyLetter(Keys ap_key)
    {
        byte no=0;
        // Keys.ToString gives a name such as "A" or "A, Shift, Control"; a single letter, or a
        // second character of ',', means the key name is one character long, so its first
        // character is taken. A digit key is named "D5" alone or "D5, Shift" with modifiers, so
        // its second character is taken.
        if (ap_key.ToString().Length == 1 || (ap_key.ToString().Length > 2 && ap_key.ToString().ToCharArray()[1] == ','))
        {
            no = (byte)ap_key.ToString().ToCharArray()[0];
        }
        else if (ap_key.ToString().ToCharArray()[0] == 'D' 
            && (ap_key.ToString().Length == 2 || ap_key.ToString().Length > 3 && ap_key.ToString().ToCharArray()[2] == ','))
        {
            no = (byte)ap_key.ToString().ToCharArray()[1];
        } 
        return no;
    }


    #endregion convert key and modifier

    #region register and unregister hotkey
    internal void RegisterHotkey()
    {
        try
        {
            // The atom name combines the thread id and RegistryName so each control instance gets
            // its own hotkey id from GlobalAddAtom.
            string atomname = System.AppDomain.GetCurrentThreadId().ToString(StringDecoder.DecodeText("ᓁᒡ")) + StringDecoder.DecodeText("ᒪᓍᓘᓗᓍᓘᒉᒹᒪᒵᒉ") + this.RegistryName;
            this.HotkeyId = Win32Native.GlobalAddAtom(atomname);
            if (this.HotkeyId == 0)
            {
                Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒾᓗᓊᓋᓕᓎᒉᓝᓘᒉᓐᓎᓗᓎᓛᓊᓝᓎᒉᓑᓘᓝᓔᓎᓢᒲᒭᒗᒉᒮᓛᓛᓘᓛᒉᓌᓘᓍᓎᒣᒉ") + Marshal.GetLastWin32Error().ToString());
            }
            bool result = Win32Native.RegisterHotKey(HotkeyWindow.Handle, this.HotkeyId, GetModifierBits(this.Hotkey), GetKeyLetter(this.Hotkey));
            if (result)
            {
                Logger.Log(StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᓎᓍᒱᒴᒉᒬᓘᓍᓎᒉ") + ((int)this.Modifiers).ToString() + StringDecoder.DecodeText("ᒕᒉᒲᒭᒉ") + this.HotkeyId);
            }
            else
            {
                Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒯᓊᓒᓕᓎᓍᒉᓝᓘᒉᓛᓎᓐᓒᓜᓝᓎᓛᒉᓑᓘᓝᓔᓎᓢᒗᒉᒮᓛᓛᓘᓛᒉᓌᓘᓍᓎᒣᒉ") + Marshal.GetLastWin32Error().ToString());
				System.Windows.Forms.MessageBox.Show(StringDecoder.DecodeText("ᒼᓘᓛᓛᓢᒕᒉᓝᓑᓊᓝᒉᒱᓘᓝᒴᓎᓢᒉᓊᓙᓙᓎᓊᓛᓜᒉᓝᓘᒉᓋᓎᒉᓝᓊᓔᓎᓗᒉᓋᓢᒉᓊᓗᓘᓝᓑᓎᓛᒉᓊᓙᓙᓕᓒᓌᓊᓝᓒᓘᓗᒗᒉᒉᒉᑳᒹᓕᓎᓊᓜᓎᒉᓌᓑᓘᓜᓎᒉᓊᒉᓍᓒᓏᓏᓎᓛᓎᓗᓝᒉᒱᓘᓝᒴᓎᓢᒗᑳ"), StringDecoder.DecodeText("ᒱᓘᓝᒴᓎᓢᒉᓒᓜᒉᒽᓊᓔᓎᓗ"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        catch (Exception ex)
        {
            Logger.Log(StringDecoder.DecodeText("ᒻᓎᓐᓒᓜᓝᓎᓛᒰᓕᓘᓋᓊᓕᒱᓘᓝᒴᓎᓢᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + ex.ToString());
            // After an exception the id is released so a later attempt starts with HotkeyId 0.
            this.UnregisterHotkey();
        }
    }

    internal void UnregisterHotkey()
    {
        if (this.HotkeyId != 0)
        {
            // Must run before the atom is deleted, because the id is what identifies the
            // registration.
            bool delid = Win32Native.UnregisterHotKey(HotkeyWindow.Handle, this.HotkeyId);
            if (delid)
            {
                Logger.Log(StringDecoder.DecodeText("ᒾᓗᒻᓎᓐᓒᓜᓝᓎᓛᒱᒴᒉᒬᓘᓍᓎᒉ") + ((int)this.Modifiers).ToString() + StringDecoder.DecodeText("ᒕᒉᒲᒭᒉ") + this.HotkeyId);
            }
            else
            {
                Logger.Log(StringDecoder.DecodeText("ᒓᒓᒓᒉᒯᓊᓒᓕᓎᓍᒉᓝᓘᒉᓞᓗᓛᓎᓐᓒᓜᓝᓎᓛᒉᓑᓘᓝᓔᓎᓢᒗᒉᒮᓛᓛᓘᓛᒉᓌᓘᓍᓎᒣᒉ") + Marshal.GetLastWin32Error().ToString());
            }
            Win32Native.GlobalDeleteAtom(this.HotkeyId);
            // Reset so a repeated call does nothing and RegisterHotkey can assign a fresh id.
            this.HotkeyId = 0;
        }
    }
    #endregion register and unregister hotkey


    #region default key
    // set the default key
    internal void LoadFromRegistry(int sVal, string regname)
    {
        // sVal is the default; it is written on first use or when the stored value is blank, and
        // it stays in effect if parsing fails.
        string sVal1 = sVal.ToString();
        int tVal = sVal;

        RegistryKey swKey;
        swKey = Registry.CurrentUser.CreateSubKey(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"));
        if (swKey != null)
        {
            try
            {

                if (swKey.GetValue(regname) == null)
                {
                    // for the first time to create registry value
                    swKey.SetValue(regname, sVal1);

                }
                else
                {
                    // registered before, get it out
                    sVal1 = swKey.GetValue(regname).ToString().Trim();
                    if (sVal1 == "")
                    {
                        // in case it registered, but error
                        sVal1 = sVal.ToString();
                        swKey.SetValue(regname, sVal1);
                    }
                }
                // A non-numeric stored value throws here and is logged, leaving tVal at the
                // default.
                tVal = Int32.Parse(sVal1);
            }
            catch (System.Exception err)
            {
                Logger.Log(StringDecoder.DecodeText("ᒰᓎᓝᒱᓘᓝᒴᓎᓢᒉᒮᓡᓌᓎᓙᓝᓒᓘᓗᒣᒉ") + err.ToString());
            }
            swKey.Close();
        }

        // The stored int is the Keys value SaveSettings writes, i.e. the key code ORed with
        // modifier flags.
        this.Hotkey = (Keys)tVal;
        // Cleared only after the controls reflect the loaded key, so later UI changes re-register
        // and save.
        this.Initializing = false;
    }

	#endregion

	
	#region Save Key

    // save hotkeys
    internal void SaveSettings()
    {
        AppResources.WriteSetting(StringDecoder.DecodeText("ᒼᓘᓏᓝᓠᓊᓛᓎᓅᒪᓍᓘᓗᓍᓘᓅᒹᒪᒵᓅᒸᓙᓝᓒᓘᓗᓜ"), this.RegistryName, (int)this.Hotkey);
    }

	#endregion Save Key


	#region Helping Event Handler
    internal void OnKeyLetterCommitted(object sender, System.EventArgs e)
	{
		// Keeps the visible text in step with the committed selection before the hotkey is rebuilt
		// from it.
		KeyCombo.Text = KeyCombo.SelectedItem.ToString();
        this.ApplyHotkey();
	}
	internal void OnCtrlChanged(object sender, System.EventArgs e)
	{
        this.ApplyHotkey();
	}
	internal void OnAltChanged(object sender, System.EventArgs e)
	{
        this.ApplyHotkey();
	}
	internal void OnShiftChanged(object sender, System.EventArgs e)
	{
        this.ApplyHotkey();
	}

    #endregion 

	
	#region preprocess wndproc
    internal void ApplyHotkey()
    {
        if (this.Initializing)
        {
            return;
        }
        // The old combination must be released before registering the new one, otherwise both
        // could stay bound under different ids.
        this.UnregisterHotkey();
        this.RegisterHotkey();
        // Saved even when registration fails, so the stored choice always follows the panel.
        this.SaveSettings();
    }

	#endregion
} 
