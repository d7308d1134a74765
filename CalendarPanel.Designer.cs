using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRALERIX;

internal partial class CalendarPanel : UserControl
{
    internal FormMainBRALERIX MainForm;
    internal OptionPromptForm Options;
    internal bool IsLoaded;
    /// <summary>True while LoadSettings restores the choices, which the change handlers then don't save.</summary>
    internal bool IsRestoring;
    internal Image IconImage01;
    internal Image IconImage02;
    internal Image IconImage03;
    internal Image IconImage04;
    internal Image DefaultImage;
    internal Image HoverImage;
    internal Image IconImage07;
    internal Image IconImage08;
    internal Image IconImage09;
    internal Image IconImage10;
    internal Image IconImage11;
    internal Image IconImage12;
    internal Image IconImage13;
    internal Image IconImage14;
    internal Image IconImage15;
    internal Image IconImage16;
    internal Button[] NavigationButtons;
    internal Button[] ToolbarButtons;
    internal Label FieldLabel1;
    internal Label FieldLabel2;
    internal Label FieldLabel3;
    internal Label FieldLabel4;
    internal Label FieldLabel5;
    internal Label FieldLabel6;
    internal ComboBox FieldCombo1;
    internal Label FieldLabel7;
    internal Label FieldLabel8;
    internal Label FieldLabel9;
    internal ComboBox DayCombo;
    internal Label FieldLabel10;
    internal Label FieldLabel11;
    internal Label FieldLabel12;
    internal Label FieldLabel13;
    internal MonthCalendar Calendar;
    internal Label FieldLabel14;
    internal Label FieldLabel15;
    internal Label FieldLabel16;
    internal Label FieldLabel17;
    internal Label FieldLabel18;
    internal LinkLabel HelpLink;
    internal ComboBox CodeBox;
    internal Label FieldLabel19;
    internal ComboBox FieldCombo4;
    internal Label FieldLabel20;
    internal ComboBox EndCombo;
    internal ComboBox FieldCombo6;
    internal ComboBox FieldCombo7;
    internal Label FieldLabel21;
    internal Label FieldLabel22;
    internal Label FieldLabel23;
    internal Label FieldLabel24;
    internal Label FieldLabel25;
    internal ToolTip ToolTipHelper;
    internal LinkLabel ExternalLink1;
    internal LinkLabel ExternalLink2;
    internal LinkLabel ExternalLink3;
    internal Label FieldLabel26;
    internal Label FieldLabel27;
    internal Label FieldLabel28;
    internal Label FieldLabel29;
    internal Label FieldLabel30;
    internal Label FieldLabel31;
    internal Label FieldLabel32;
    internal Label FieldLabel33;
    internal Button ConfirmButton;
    internal Button CancelButton;
    internal Panel ContentPanel;
    internal Label FieldLabel34;
    internal Button ActionButton1;
    internal Button ActionButton2;
    internal Button ActionButton3;
    internal Button ActionButton4;
    internal Button ActionButton5;
    internal Button ActionButton6;
    internal Button ActionButton7;
    internal Button ActionButton8;
    internal Button ActionButton9;
    internal Button ActionButton10;
    internal Button ActionButton11;
    internal Button ActionButton12;
    internal Button ActionButton;
    internal Button ActionButton14;
    internal Button ActionButton15;
    internal Button ActionButton16;
    internal Button PreviousButton;
    internal Button NextButton;
    /// <summary>The page of options the main window last turned to (the mail or the schedule reading).</summary>
    internal int PageIndex;
    internal Button ActionButton17;
    internal Button ActionButton18;
    internal Button ActionButton19;
    internal Button ActionButton20;
    internal Button ActionButton21;
    internal IContainer Components;

    internal CalendarPanel(FormMainBRALERIX parent)
    {
        MainForm = parent;
        InitializeComponent();
        ArrangeControls();
        InitializeButtons();
    }

    /// <summary>
    /// Creates the controls the panel's code uses: the option buttons with their labels, the
    /// contact, field and time lists, and the images of the four picture buttons.
    /// </summary>
    internal void InitializeComponent()
    {
        Components = new Container();
        ToolTipHelper = new ToolTip(Components);
        Image[] images = new Image[18];
        for (int i = 0; i < images.Length; i++)
        {
            images[i] = AppResources.Blank();
        }
        IconImage01 = images[0]; IconImage02 = images[1]; IconImage03 = images[2]; IconImage04 = images[3];
        DefaultImage = images[4]; HoverImage = images[5]; IconImage07 = images[6]; IconImage08 = images[7];
        IconImage09 = images[8]; IconImage10 = images[9]; IconImage11 = images[10]; IconImage12 = images[11];
        IconImage13 = images[12]; IconImage14 = images[13]; IconImage15 = images[14]; IconImage16 = images[15];
        Calendar = Put(new MonthCalendar(), 258, 243);
        Button[] buttons = new Button[21];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = Put(new Button(), 10 + (i % 7) * 40, 10 + (i / 7) * 40);
            buttons[i].Size = new Size(32, 32);
        }
        ActionButton1 = buttons[0]; ActionButton2 = buttons[1]; ActionButton3 = buttons[2]; ActionButton4 = buttons[3];
        ActionButton5 = buttons[4]; ActionButton6 = buttons[5]; ActionButton7 = buttons[6]; ActionButton8 = buttons[7];
        ActionButton9 = buttons[8]; ActionButton10 = buttons[9]; ActionButton11 = buttons[10]; ActionButton12 = buttons[11];
        ActionButton = buttons[12]; ActionButton14 = buttons[13]; ActionButton15 = buttons[14]; ActionButton16 = buttons[15];
        ActionButton17 = buttons[16]; ActionButton18 = buttons[17]; ActionButton19 = buttons[18]; ActionButton20 = buttons[19];
        ActionButton21 = buttons[20];
        PreviousButton = Put(new Button(), 10, 130 + 240);
        NextButton = Put(new Button(), 50, 130 + 240);
        PreviousButton.Size = NextButton.Size = new Size(32, 32);
        ActionButton12.MouseEnter += OnFirstButtonEnter;
        ActionButton12.MouseLeave += OnFirstButtonLeave;
        ActionButton12.MouseDown += OnFirstButtonDown;
        ActionButton12.MouseUp += OnFirstButtonUp;
        ActionButton14.MouseEnter += OnPrimaryButtonEnter;
        ActionButton14.MouseLeave += OnPrimaryButtonLeave;
        ActionButton14.MouseDown += OnPrimaryButtonDown;
        ActionButton14.MouseUp += OnPrimaryButtonUp;
        ActionButton17.MouseEnter += OnSecondaryButtonEnter;
        ActionButton17.MouseLeave += OnSecondaryButtonLeave;
        ActionButton17.MouseDown += OnSecondaryButtonDown;
        ActionButton17.MouseUp += OnSecondaryButtonUp;
        ActionButton.MouseEnter += OnThirdButtonEnter;
        ActionButton.MouseLeave += OnThirdButtonLeave;
        ActionButton.MouseDown += OnThirdButtonDown;
        ActionButton.MouseUp += OnThirdButtonUp;
        FieldLabel3 = Put(new Label(), 300, 10); FieldLabel4 = Put(new Label(), 300, 30);
        FieldLabel5 = Put(new Label(), 300, 50); FieldLabel6 = Put(new Label(), 300, 70);
        FieldLabel13 = Put(new Label(), 420, 10); FieldLabel15 = Put(new Label(), 258, 101);
        FieldLabel18 = Put(new Label(), 420, 30); FieldLabel23 = Put(new Label(), 105, 230);
        FieldLabel24 = Put(new Label(), 184, 277); FieldLabel25 = Put(new Label(), 184, 352);
        FieldLabel26 = Put(new Label(), 420, 50); FieldLabel27 = Put(new Label(), 420, 70);
        FieldLabel31 = Put(new Label(), 300, 101); FieldLabel32 = Put(new Label(), 350, 101);
        FieldLabel33 = Put(new Label(), 409, 101);
        FieldCombo6 = Put(new ComboBox(), 10, 140); EndCombo = Put(new ComboBox(), 10, 170);
        DayCombo = Put(new ComboBox(), 10, 200); FieldCombo7 = Put(new ComboBox(), 10, 250);
        FieldCombo4 = Put(new ComboBox(), 10, 280); FieldCombo1 = Put(new ComboBox(), 280, 159);
        CodeBox = Put(new ComboBox(), 10, 310);
        foreach (ComboBox list in new ComboBox[] { FieldCombo6, EndCombo, DayCombo, FieldCombo4, FieldCombo1 })
        {
            list.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        // The contact fields a call or a message goes to; without the contact groups of the
        // advanced mode, the sixth is the default.
        FieldCombo4.Items.AddRange(new object[] { "Business Phone", "Business Phone 2", "Home Phone", "Home Phone 2", "Other Phone", "Mobile Phone", "E-Mail", "E-Mail 2", "E-Mail 3" });
        // The number of days, the second entry being the default.
        FieldCombo1.Items.AddRange(new object[] { "0", "1", "2", "3", "4", "5", "6", "7" });
    }

    internal T Put<T>(T control, int x, int y) where T : Control
    {
        control.Location = new Point(x, y);
        Controls.Add(control);
        return control;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (Components != null)) 
        {
            Components.Dispose();
        }
        base.Dispose(disposing);
    }
}
