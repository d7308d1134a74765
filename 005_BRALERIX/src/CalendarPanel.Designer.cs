using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AxSHDocVw;
using BRALERIX;

internal partial class CalendarPanel : UserControl
{
    internal FormMainBRALERIX MainForm;
    internal OptionPromptForm Options;
    internal bool IsLoaded;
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
    internal Button ActionButton17;
    internal Button ActionButton18;
    internal Button ActionButton19;
    internal Button ActionButton20;
    internal Button ActionButton21;
    internal IContainer Components;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (Components != null)) 
        {
            Components.Dispose();
        }
        base.Dispose(disposing);
    }
}
