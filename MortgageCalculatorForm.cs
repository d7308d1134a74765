/*
 * Runs a loan calculator window in two parts that share the double fields declared below. Four
 * linked amount boxes (total, part, percentage and remaining) re-derive one another when focus
 * leaves one of them. Each Leave handler uses FieldOrder, a recency list of tags filled on Load,
 * to pick which other value stays fixed. The Derive methods then update the fields, and
 * RefreshDisplayFields writes them back rounded. A keypad builds a number in EntryText, and the
 * payment, loan amount and term Compute buttons take one value per press through RunSelectedMode,
 * which calls ComputePayment, ComputeLoanAmount or ComputeTermFromPayment after the third value,
 * with the annual rate turned into a monthly fraction. Prompts and results go through ShowStatus,
 * which writes StatusBox and has the host form speak them.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BRALERIX;

internal partial class MortgageCalculatorForm : Form
{
    /// <summary>
    /// The window that owns this calculator. ShowStatus calls its SpeakText for every message, so
    /// it must be set before any handler can post a status. The constructor assigns it from its
    /// argument before BuildLayout runs.
    /// </summary>
    internal FormMainBRALERIX HostForm;

    /// <summary>
    /// Armed by PressKeyPad0 when the entry is exactly "0", and cleared only by ResetCalculator.
    /// While it is set, the next press of the 0 key resets the whole form instead of adding a
    /// digit.
    /// </summary>
    internal bool ResetPending;

    /// <summary>
    /// The number being keyed on the keypad, held as text, with EntryBox mirroring it. An empty
    /// string means nothing is keyed, and RunSelectedMode then keeps the value already in the
    /// target box.
    /// </summary>
    internal string EntryText;

    /// <summary>
    /// Recency list of the tags "Salvage", "Deprec", "Prin" and "Int", oldest first. It stays empty
    /// until the form's Load event fills it. Each Recalculate handler moves its own tag to the end.
    /// </summary>
    internal ArrayList FieldOrder;

    /// <summary>
    /// Backing value of TotalAmountBox. The Recalculate handlers read this field, not the box text,
    /// for the values they hold fixed, so it is current only after the last Leave or derivation.
    /// </summary>
    internal double TotalAmount;

    /// <summary>
    /// Backing value of PartAmountBox. After most derivations it equals TotalAmount minus
    /// RemainingAmount.
    /// </summary>
    internal double PartAmount;

    /// <summary>
    /// The part as a percentage of the total, backing PartPercentBox. It is stored as a whole
    /// percentage, so 20 means 20%, and the Derive methods divide by 100.
    /// </summary>
    internal double PartPercent;

    /// <summary>
    /// Annual interest rate in percent. RunSelectedMode reloads it from RateBox on each calculation
    /// and divides it by 1200, so 6 becomes a monthly rate of 0.005.
    /// </summary>
    internal double DefaultRate;

    /// <summary>
    /// Backing value of RemainingBox. The keypad calculations share it: ComputeLoanAmount writes
    /// its unrounded result here, so the next Recalculate handler may hold that value fixed.
    /// </summary>
    internal double RemainingAmount;

    /// <summary>
    /// Term in months. ConvertYearsToMonths and ComputeTermFromPayment write it, but the keypad
    /// calculations read the months box text instead, so the field and the box can differ.
    /// </summary>
    internal double TermMonths;

    /// <summary>
    /// Term in years. ConvertMonthsToYears writes it rounded to two decimals, and ResetCalculator
    /// sets it back to 30.
    /// </summary>
    internal double TermYears;

    /// <summary>
    /// Last result of ComputePayment, unrounded. The rounded text goes to LoanAmountBox instead.
    /// </summary>
    internal double Payment;

    /// <summary>
    /// The calculation of the Compute button pressed last; the codes follow the boxes beside the
    /// buttons: 6 the payment, 4 the loan amount, 5 the term in months.
    /// </summary>
    internal int SelectedMode;

    /// <summary>The calculation whose values are being keyed.</summary>
    internal int StepIndex;

    /// <summary>How many of its values have been keyed so far.</summary>
    internal int InputStep;

    /// <summary>
    /// Digit keys follow. Each has TabStop off and calls its own PressKeyPad handler, which appends
    /// through AppendDigit. The 0 key also arms and performs the reset.
    /// </summary>
    internal Button KeyPad1;

    internal Button KeyPad2;

    internal Button KeyPad3;

    internal Button KeyPad4;

    internal Button KeyPad5;

    internal Button KeyPad6;

    internal Button KeyPad7;

    internal Button KeyPad8;

    internal Button KeyPad9;

    internal Button KeyPad0;

    /// <summary>
    /// Backspace key. Its Click runs PressKeyPadClear.
    /// </summary>
    internal Button KeyPadClear;

    /// <summary>
    /// Decimal point key. PressKeyPadPoint allows one point per number.
    /// </summary>
    internal Button KeyPadPoint;

    /// <summary>
    /// Compute buttons. Each stores a code in SelectedMode through its SelectMode handler. Only
    /// codes 4, 5 and 6 have a case in RunSelectedMode. Buttons 0 to 3, 7, 8 and 9 are created with
    /// Visible false, and their codes return at once.
    /// </summary>
    internal Button ModeButton0;

    internal Button ModeButton1;

    internal Button ModeButton2;

    internal Button ModeButton3;

    /// <summary>
    /// Compute for the loan amount, code 4. It sits on the same row as RemainingBox, which receives
    /// its result.
    /// </summary>
    internal Button ModeButton4;

    /// <summary>
    /// Compute for the term, code 5. It sits on the row of TermMonthsBox, which receives its
    /// result.
    /// </summary>
    internal Button ModeButton5;

    internal Button ModeButton8;

    /// <summary>
    /// Compute for the payment, code 6. It sits on the row of LoanAmountBox, which receives its
    /// result.
    /// </summary>
    internal Button ModeButton6;

    internal Button ModeButton7;

    internal Button ModeButton9;

    internal Label SummaryCaption;

    internal Label TitleLabel;

    internal Label PeriodCaption;

    internal Label PartCaption;

    internal Label LoanCaption;

    internal Label DownPaymentNote;

    internal Label ModeCaption;

    internal Label ModeNameLabel;

    /// <summary>
    /// Twelve captions placed above the keypad rows in BuildLayout. BuildLayout attaches no handler
    /// to them.
    /// </summary>
    internal Label ButtonLabel1;

    internal Label ButtonLabel2;

    internal Label ButtonLabel3;

    internal Label ButtonLabel4;

    internal Label ButtonLabel5;

    internal Label ButtonLabel6;

    internal Label ButtonLabel7;

    internal Label ButtonLabel8;

    internal Label ButtonLabel9;

    internal Label ButtonLabel10;

    internal Label ButtonLabel11;

    internal Label ButtonLabel12;

    /// <summary>
    /// Holds the input fields, their captions and the Compute buttons. BuildLayout adds it to the
    /// form last, so it sits behind the keypad.
    /// </summary>
    internal Panel LayoutPanel;

    /// <summary>
    /// Four radio buttons inside LayoutPanel, all created disabled. ResetCalculator sets Checked on
    /// two of them.
    /// </summary>
    internal RadioButton RateModeRadio;

    internal RadioButton TotalModeRadio;

    internal RadioButton PartModeRadio;

    internal RadioButton PercentModeRadio;

    /// <summary>
    /// Input boxes for the four linked amounts follow. Each has FilterNumericKey on KeyPress and a
    /// Recalculate handler on Leave.
    /// </summary>
    internal TextBox TotalAmountBox;

    internal TextBox PartAmountBox;

    internal TextBox PartPercentBox;

    /// <summary>
    /// Annual rate in percent. It is the third input of all three keypad calculations and the
    /// source of DefaultRate.
    /// </summary>
    internal TextBox RateBox;

    /// <summary>
    /// Remaining amount. It is also the first input of the payment and term calculations and the
    /// result box of the loan amount calculation.
    /// </summary>
    internal TextBox RemainingBox;

    /// <summary>
    /// Years of the term. Leaving it converts the value to months.
    /// </summary>
    internal TextBox TermYearsBox;

    /// <summary>
    /// Months of the term. It is the second input of the payment and loan amount calculations and
    /// the result box of the term calculation.
    /// </summary>
    internal TextBox TermMonthsBox;

    /// <summary>
    /// Monthly payment box. It takes the result of code 6, the first input of code 4 and the second
    /// input of code 5.
    /// </summary>
    internal TextBox LoanAmountBox;

    /// <summary>
    /// ResetCalculator sets it back to "0".
    /// </summary>
    internal TextBox ExtraBox;

    /// <summary>
    /// ResetCalculator also sets it back to "0".
    /// </summary>
    internal TextBox SummaryBox;

    /// <summary>
    /// Shows EntryText as it is keyed.
    /// </summary>
    internal TextBox EntryBox;

    /// <summary>
    /// Shows the last keypad result, rounded to two decimals. ResetCalculator sets it to "0".
    /// </summary>
    internal TextBox DisplayBox;

    /// <summary>
    /// Holds the latest prompt or message from ShowStatus, in its raw, unescaped form.
    /// </summary>
    internal TextBox StatusBox;

    /// <summary>
    /// The File menu holds two submenus of twenty entries each. BuildLayout builds them but
    /// attaches no Click handler to any of them.
    /// </summary>
    internal MenuItem FileMenu;

    internal MenuItem CalculatorMenu;

    internal MenuItem ToolsMenu;

    internal MenuItem CalculatorItem1;

    internal MenuItem CalculatorItem2;

    internal MenuItem CalculatorItem3;

    internal MenuItem CalculatorItem4;

    internal MenuItem CalculatorItem5;

    internal MenuItem CalculatorItem6;

    internal MenuItem CalculatorItem7;

    internal MenuItem CalculatorItem8;

    internal MenuItem CalculatorItem9;

    internal MenuItem CalculatorItem10;

    internal MenuItem CalculatorItem11;

    internal MenuItem CalculatorItem12;

    internal MenuItem CalculatorItem13;

    internal MenuItem CalculatorItem14;

    internal MenuItem CalculatorItem15;

    internal MenuItem CalculatorItem16;

    internal MenuItem CalculatorItem17;

    internal MenuItem CalculatorItem18;

    internal MenuItem CalculatorItem19;

    internal MenuItem CalculatorItem20;

    internal MenuItem ToolsItem1;

    internal MenuItem ToolsItem2;

    internal MenuItem ToolsItem3;

    internal MenuItem ToolsItem4;

    internal MenuItem ToolsItem5;

    internal MenuItem ToolsItem6;

    internal MenuItem ToolsItem7;

    internal MenuItem ToolsItem8;

    internal MenuItem ToolsItem9;

    internal MenuItem ToolsItem10;

    internal MenuItem ToolsItem11;

    internal MenuItem ToolsItem12;

    internal MenuItem ToolsItem13;

    internal MenuItem ToolsItem14;

    internal MenuItem ToolsItem15;

    internal MenuItem ToolsItem16;

    internal MenuItem ToolsItem17;

    internal MenuItem ToolsItem18;

    internal MenuItem ToolsItem19;

    internal MenuItem ToolsItem20;

    internal Label NoteLabel1;

    internal Label NoteLabel2;

    internal Label NoteLabel3;

    /// <summary>
    /// Assigned to Form.Menu near the end of BuildLayout.
    /// </summary>
    internal MainMenu MainMenuBar;

    internal Label RateCaption;

    internal Label TotalCaption;

    /// <summary>
    /// It starts as null. Dispose releases it only when it has been assigned.
    /// </summary>
    internal Container Components = null;

    /// <summary>
    /// Hosts the home-loan calculator. The constructor seeds the starting term as 30 years and 360
    /// months, and the rate as 6, matching the text placed in TermYearsBox, TermMonthsBox and
    /// RateBox by BuildLayout, so the fields and the displayed values agree before the first edit.
    /// </summary>
    internal MortgageCalculatorForm(FormMainBRALERIX parent)
    {
        ResetPending = false;
        EntryText = "";
        // Left empty here because the Load handler adds the four tags. A Leave handler must not
        // run before Load, since the handlers index the list's last entries.
        FieldOrder = new ArrayList();
        // Code 9 has no case in RunSelectedMode, so at start no calculation counts as chosen.
        SelectedMode = 9;
        // 0 differs from the codes 4, 5 and 6, so the first Compute press of any of them starts
        // its inputs at step 0.
        StepIndex = 0;
        InputStep = 0;
        TotalAmount = 0.0;
        PartAmount = 0.0;
        PartPercent = 0.0;
        DefaultRate = 6.0;
        RemainingAmount = 0.0;
        TermMonths = 360.0;
        TermYears = 30.0;
        Payment = 0.0;
        // Stored before BuildLayout, so ShowStatus can reach the host from the first event onward.
        HostForm = parent;
        // Creates and places every control and wires the event handlers. Until it runs, each
        // control field is null.
        BuildLayout();
        // Keeps the window above other windows.
        TopMost = true;
        Icon = AppResources.akw;
        BackgroundImage = AppResources.GetImage("BRALERIX.TakeOff.gif");
    }

    protected override void Dispose(bool disposing)
    {
        // When Components is null, only the base disposal runs. The base disposal of a Form also
        // releases the child controls added to Controls.
        if (disposing && Components != null)
        {
            Components.Dispose();
        }
        // Runs in both paths, so the window handle and child controls are released even when there
        // are no components.
        base.Dispose(disposing);
    }

    internal void BuildLayout()
    {
        // Every control is created first, then configured, then added, so the Controls.Add calls
        // below never meet a null field.
        PeriodCaption = new Label();
        LayoutPanel = new Panel();
        TotalCaption = new Label();
        RateCaption = new Label();
        ModeButton6 = new Button();
        DownPaymentNote = new Label();
        LoanAmountBox = new TextBox();
        ModeButton7 = new Button();
        LoanCaption = new Label();
        ExtraBox = new TextBox();
        ModeButton4 = new Button();
        PartCaption = new Label();
        RemainingBox = new TextBox();
        ModeButton5 = new Button();
        ModeButton8 = new Button();
        ModeButton0 = new Button();
        ModeButton2 = new Button();
        ModeButton1 = new Button();
        ModeButton3 = new Button();
        RateBox = new TextBox();
        ModeButton9 = new Button();
        SummaryCaption = new Label();
        SummaryBox = new TextBox();
        TotalAmountBox = new TextBox();
        TitleLabel = new Label();
        TermYearsBox = new TextBox();
        TermMonthsBox = new TextBox();
        PartModeRadio = new RadioButton();
        PercentModeRadio = new RadioButton();
        PartAmountBox = new TextBox();
        PartPercentBox = new TextBox();
        TotalModeRadio = new RadioButton();
        RateModeRadio = new RadioButton();
        KeyPad1 = new Button();
        KeyPad2 = new Button();
        KeyPad3 = new Button();
        KeyPad4 = new Button();
        KeyPad5 = new Button();
        KeyPad6 = new Button();
        KeyPad7 = new Button();
        KeyPad8 = new Button();
        KeyPad9 = new Button();
        KeyPad0 = new Button();
        KeyPadClear = new Button();
        KeyPadPoint = new Button();
        EntryBox = new TextBox();
        DisplayBox = new TextBox();
        ModeCaption = new Label();
        ModeNameLabel = new Label();
        StatusBox = new TextBox();
        ButtonLabel1 = new Label();
        ButtonLabel2 = new Label();
        ButtonLabel3 = new Label();
        ButtonLabel4 = new Label();
        ButtonLabel5 = new Label();
        ButtonLabel6 = new Label();
        ButtonLabel7 = new Label();
        ButtonLabel8 = new Label();
        ButtonLabel9 = new Label();
        ButtonLabel10 = new Label();
        ButtonLabel11 = new Label();
        ButtonLabel12 = new Label();
        MainMenuBar = new MainMenu();
        FileMenu = new MenuItem();
        CalculatorMenu = new MenuItem();
        CalculatorItem1 = new MenuItem();
        CalculatorItem2 = new MenuItem();
        CalculatorItem3 = new MenuItem();
        CalculatorItem4 = new MenuItem();
        CalculatorItem5 = new MenuItem();
        CalculatorItem6 = new MenuItem();
        CalculatorItem7 = new MenuItem();
        CalculatorItem8 = new MenuItem();
        CalculatorItem9 = new MenuItem();
        CalculatorItem10 = new MenuItem();
        CalculatorItem11 = new MenuItem();
        CalculatorItem12 = new MenuItem();
        CalculatorItem13 = new MenuItem();
        CalculatorItem14 = new MenuItem();
        CalculatorItem15 = new MenuItem();
        CalculatorItem16 = new MenuItem();
        CalculatorItem17 = new MenuItem();
        CalculatorItem18 = new MenuItem();
        CalculatorItem19 = new MenuItem();
        CalculatorItem20 = new MenuItem();
        ToolsMenu = new MenuItem();
        ToolsItem1 = new MenuItem();
        ToolsItem2 = new MenuItem();
        ToolsItem3 = new MenuItem();
        ToolsItem4 = new MenuItem();
        ToolsItem5 = new MenuItem();
        ToolsItem6 = new MenuItem();
        ToolsItem7 = new MenuItem();
        ToolsItem8 = new MenuItem();
        ToolsItem9 = new MenuItem();
        ToolsItem10 = new MenuItem();
        ToolsItem11 = new MenuItem();
        ToolsItem12 = new MenuItem();
        ToolsItem13 = new MenuItem();
        ToolsItem14 = new MenuItem();
        ToolsItem15 = new MenuItem();
        ToolsItem16 = new MenuItem();
        ToolsItem20 = new MenuItem();
        ToolsItem17 = new MenuItem();
        ToolsItem18 = new MenuItem();
        ToolsItem19 = new MenuItem();
        NoteLabel1 = new Label();
        NoteLabel2 = new Label();
        NoteLabel3 = new Label();
        // Layout is suspended on the panel and the form while dozens of properties change, and
        // resumed at the end, so positions are computed in one pass.
        LayoutPanel.SuspendLayout();
        SuspendLayout();
        PeriodCaption.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        PeriodCaption.ForeColor = Color.DarkOrchid;
        PeriodCaption.Location = new Point(48, 162);
        // Name is the control's string key and doesn't have to match the field name. A lookup by
        // name must use this string.
        PeriodCaption.Name = "Label10";
        PeriodCaption.Size = new Size(96, 16);
        PeriodCaption.TabIndex = 0;
        PeriodCaption.Text = "Number of Years";
        PeriodCaption.TextAlign = ContentAlignment.MiddleLeft;
        // A transparent panel lets the form's background image show through behind the fields.
        LayoutPanel.BackColor = Color.Transparent;
        LayoutPanel.BorderStyle = BorderStyle.FixedSingle;
        // Adding these controls to LayoutPanel makes their Locations relative to the panel's
        // top-left corner, not the form's.
        LayoutPanel.Controls.Add(TotalCaption);
        LayoutPanel.Controls.Add(RateCaption);
        LayoutPanel.Controls.Add(ModeButton6);
        LayoutPanel.Controls.Add(DownPaymentNote);
        LayoutPanel.Controls.Add(LoanAmountBox);
        LayoutPanel.Controls.Add(ModeButton7);
        LayoutPanel.Controls.Add(LoanCaption);
        LayoutPanel.Controls.Add(ExtraBox);
        LayoutPanel.Controls.Add(ModeButton4);
        LayoutPanel.Controls.Add(PartCaption);
        LayoutPanel.Controls.Add(RemainingBox);
        LayoutPanel.Controls.Add(ModeButton5);
        LayoutPanel.Controls.Add(ModeButton8);
        LayoutPanel.Controls.Add(ModeButton0);
        LayoutPanel.Controls.Add(ModeButton2);
        LayoutPanel.Controls.Add(ModeButton1);
        LayoutPanel.Controls.Add(ModeButton3);
        LayoutPanel.Controls.Add(PeriodCaption);
        LayoutPanel.Controls.Add(RateBox);
        LayoutPanel.Controls.Add(ModeButton9);
        LayoutPanel.Controls.Add(SummaryCaption);
        LayoutPanel.Controls.Add(SummaryBox);
        LayoutPanel.Controls.Add(TotalAmountBox);
        LayoutPanel.Controls.Add(TitleLabel);
        LayoutPanel.Controls.Add(TermYearsBox);
        LayoutPanel.Controls.Add(TermMonthsBox);
        LayoutPanel.Controls.Add(PartModeRadio);
        LayoutPanel.Controls.Add(PercentModeRadio);
        LayoutPanel.Controls.Add(PartAmountBox);
        LayoutPanel.Controls.Add(PartPercentBox);
        LayoutPanel.Controls.Add(TotalModeRadio);
        LayoutPanel.Controls.Add(RateModeRadio);
        // At -1,-1 the panel's single-line border falls just outside the form's left and top
        // edges.
        LayoutPanel.Location = new Point(-1, -1);
        LayoutPanel.Name = "pnlInputData";
        LayoutPanel.Size = new Size(289, 401);
        LayoutPanel.TabIndex = 0;
        TotalCaption.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        TotalCaption.ForeColor = Color.FromArgb(51, 102, 153);
        TotalCaption.Location = new Point(48, 52);
        TotalCaption.Name = "Label15";
        TotalCaption.Size = new Size(104, 17);
        TotalCaption.TabIndex = 11;
        TotalCaption.Text = "Depreciable Base";
        TotalCaption.TextAlign = ContentAlignment.MiddleLeft;
        RateCaption.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        RateCaption.ForeColor = Color.MediumPurple;
        RateCaption.Location = new Point(48, 198);
        RateCaption.Name = "Label7";
        RateCaption.Size = new Size(104, 17);
        RateCaption.TabIndex = 10;
        RateCaption.Text = "Interest Earned";
        RateCaption.TextAlign = ContentAlignment.MiddleLeft;
        ModeButton6.FlatStyle = FlatStyle.System;
        ModeButton6.Location = new Point(314, 287);
        ModeButton6.Name = "cmdDepreciableOnly";
        ModeButton6.Size = new Size(60, 20);
        ModeButton6.TabIndex = 0;
        ModeButton6.TabStop = false;
        ModeButton6.Text = "Compute";
        // Payment Compute runs SelectMode6.
        ModeButton6.Click += new EventHandler(SelectMode6);
        DownPaymentNote.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        DownPaymentNote.ForeColor = Color.Silver;
        DownPaymentNote.Location = new Point(40, 286);
        DownPaymentNote.Name = "Label12";
        DownPaymentNote.Size = new Size(111, 21);
        DownPaymentNote.TabIndex = 0;
        DownPaymentNote.Text = "Annual Annuity Payment";
        DownPaymentNote.TextAlign = ContentAlignment.MiddleLeft;
        // Created disabled with "0". For code 6, RunSelectedMode writes the payment result here.
        LoanAmountBox.Enabled = false;
        LoanAmountBox.Location = new Point(152, 287);
        LoanAmountBox.Name = "txtAnnualPayment";
        LoanAmountBox.RightToLeft = RightToLeft.No;
        LoanAmountBox.Size = new Size(115, 20);
        LoanAmountBox.TabIndex = 7;
        LoanAmountBox.Text = "0";
        LoanAmountBox.TextAlign = HorizontalAlignment.Right;
        // The same KeyPress filter is attached to each numeric box and limits typed keys to
        // digits, '.' and backspace.
        LoanAmountBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        ModeButton7.FlatStyle = FlatStyle.System;
        ModeButton7.Location = new Point(314, 326);
        ModeButton7.Name = "cmdRate";
        ModeButton7.Size = new Size(60, 20);
        ModeButton7.TabIndex = 0;
        ModeButton7.TabStop = false;
        ModeButton7.Text = "Compute";
        // Hidden. Its code 7 returns at once in RunSelectedMode.
        ModeButton7.Visible = false;
        ModeButton7.Click += new EventHandler(SelectMode7);
        LoanCaption.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        LoanCaption.ForeColor = Color.Silver;
        LoanCaption.Location = new Point(14, 312);
        LoanCaption.Name = "Label13";
        LoanCaption.Size = new Size(136, 21);
        LoanCaption.TabIndex = 0;
        LoanCaption.Text = "Annual Interest Rate (%)";
        LoanCaption.TextAlign = ContentAlignment.MiddleLeft;
        ExtraBox.Enabled = false;
        ExtraBox.Location = new Point(152, 312);
        ExtraBox.Name = "txtRate";
        ExtraBox.RightToLeft = RightToLeft.No;
        ExtraBox.Size = new Size(115, 20);
        ExtraBox.TabIndex = 8;
        ExtraBox.Text = "0";
        ExtraBox.TextAlign = HorizontalAlignment.Right;
        ExtraBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        ModeButton4.FlatStyle = FlatStyle.System;
        ModeButton4.Location = new Point(314, 133);
        ModeButton4.Name = "cmdSalvageOnly";
        ModeButton4.Size = new Size(60, 20);
        ModeButton4.TabIndex = 0;
        ModeButton4.TabStop = false;
        ModeButton4.Text = "Compute";
        // Loan amount Compute runs SelectMode4.
        ModeButton4.Click += new EventHandler(SelectMode4);
        PartCaption.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        PartCaption.ForeColor = Color.FromArgb(51, 102, 153);
        PartCaption.Location = new Point(32, 133);
        PartCaption.Name = "Label9";
        PartCaption.Size = new Size(112, 21);
        PartCaption.TabIndex = 0;
        PartCaption.Text = "Salvage Value";
        PartCaption.TextAlign = ContentAlignment.MiddleLeft;
        RemainingBox.Enabled = false;
        RemainingBox.Location = new Point(152, 134);
        RemainingBox.Name = "txtSalvageValue";
        RemainingBox.RightToLeft = RightToLeft.No;
        RemainingBox.Size = new Size(115, 20);
        RemainingBox.TabIndex = 3;
        RemainingBox.Text = "0";
        RemainingBox.TextAlign = HorizontalAlignment.Right;
        RemainingBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        // Leave, not a text change, drives recalculation, so a typed value takes effect only when
        // focus moves away from the box.
        RemainingBox.Leave += new EventHandler(RecalculateFromRemaining);
        ModeButton5.FlatStyle = FlatStyle.System;
        ModeButton5.Location = new Point(314, 213);
        ModeButton5.Name = "cmdPresentValue";
        ModeButton5.Size = new Size(60, 20);
        ModeButton5.TabIndex = 0;
        ModeButton5.TabStop = false;
        ModeButton5.Text = "Compute";
        // Term Compute runs SelectMode5.
        ModeButton5.Click += new EventHandler(SelectMode5);
        ModeButton8.FlatStyle = FlatStyle.System;
        ModeButton8.Location = new Point(314, 238);
        ModeButton8.Name = "cmdUnitOfProduction";
        ModeButton8.Size = new Size(60, 20);
        ModeButton8.TabIndex = 0;
        ModeButton8.TabStop = false;
        ModeButton8.Text = "Compute";
        ModeButton8.Visible = false;
        ModeButton8.Click += new EventHandler(SelectMode8);
        ModeButton0.FlatStyle = FlatStyle.System;
        ModeButton0.Location = new Point(314, 16);
        ModeButton0.Name = "cmdAllFive";
        ModeButton0.Size = new Size(60, 20);
        ModeButton0.TabIndex = 0;
        ModeButton0.TabStop = false;
        ModeButton0.Text = "Compute";
        ModeButton0.Visible = false;
        ModeButton0.Click += new EventHandler(SelectMode0);
        ModeButton2.FlatStyle = FlatStyle.System;
        ModeButton2.Location = new Point(314, 61);
        ModeButton2.Name = "cmdDepreciableBase";
        ModeButton2.Size = new Size(60, 20);
        ModeButton2.TabIndex = 0;
        ModeButton2.TabStop = false;
        ModeButton2.Text = "Compute";
        ModeButton2.Visible = false;
        ModeButton2.Click += new EventHandler(SelectMode2);
        ModeButton1.FlatStyle = FlatStyle.System;
        ModeButton1.Location = new Point(314, 85);
        ModeButton1.Name = "cmdPrinciple";
        ModeButton1.Size = new Size(60, 20);
        ModeButton1.TabIndex = 0;
        ModeButton1.TabStop = false;
        ModeButton1.Text = "Compute";
        ModeButton1.Visible = false;
        ModeButton1.Click += new EventHandler(SelectMode1);
        ModeButton3.FlatStyle = FlatStyle.System;
        ModeButton3.Location = new Point(314, 163);
        ModeButton3.Name = "cmdGeometricAnnuity";
        ModeButton3.Size = new Size(60, 20);
        ModeButton3.TabIndex = 0;
        ModeButton3.TabStop = false;
        ModeButton3.Text = "Compute";
        ModeButton3.Visible = false;
        ModeButton3.Click += new EventHandler(SelectMode3);
        RateBox.Enabled = false;
        RateBox.Location = new Point(152, 163);
        RateBox.Name = "txtGeometricAnnualityPayment";
        RateBox.RightToLeft = RightToLeft.No;
        RateBox.Size = new Size(115, 20);
        RateBox.TabIndex = 4;
        // The text "6" matches the starting DefaultRate. RunSelectedMode reads this text, not the
        // field.
        RateBox.Text = "6";
        RateBox.TextAlign = HorizontalAlignment.Right;
        RateBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        ModeButton9.FlatStyle = FlatStyle.System;
        ModeButton9.Location = new Point(314, 356);
        ModeButton9.Name = "cmdEffectiveInterestRate";
        ModeButton9.Size = new Size(60, 20);
        ModeButton9.TabIndex = 0;
        ModeButton9.TabStop = false;
        ModeButton9.Text = "Compute";
        ModeButton9.Visible = false;
        ModeButton9.Click += new EventHandler(SelectMode9);
        SummaryCaption.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        SummaryCaption.ForeColor = Color.FromArgb(51, 102, 153);
        SummaryCaption.Location = new Point(8, 355);
        SummaryCaption.Name = "Label11";
        SummaryCaption.Size = new Size(144, 21);
        SummaryCaption.TabIndex = 0;
        SummaryCaption.Text = "Periodic Interest Rate (%)";
        SummaryCaption.TextAlign = ContentAlignment.MiddleLeft;
        SummaryBox.Enabled = false;
        SummaryBox.Location = new Point(152, 356);
        SummaryBox.Name = "txtEffectiveInterstRate";
        SummaryBox.RightToLeft = RightToLeft.No;
        SummaryBox.Size = new Size(115, 20);
        SummaryBox.TabIndex = 9;
        SummaryBox.Text = "0";
        SummaryBox.TextAlign = HorizontalAlignment.Right;
        SummaryBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        TotalAmountBox.Enabled = false;
        TotalAmountBox.Location = new Point(152, 16);
        TotalAmountBox.Name = "txtDepreciableBase";
        TotalAmountBox.RightToLeft = RightToLeft.No;
        TotalAmountBox.Size = new Size(115, 20);
        TotalAmountBox.TabIndex = 0;
        TotalAmountBox.Text = "0";
        TotalAmountBox.TextAlign = HorizontalAlignment.Right;
        TotalAmountBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        // Recalculation from the total runs when focus leaves this box.
        TotalAmountBox.Leave += new EventHandler(RecalculateFromTotal);
        TitleLabel.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        TitleLabel.ForeColor = Color.FromArgb(51, 102, 153);
        TitleLabel.Location = new Point(48, 16);
        TitleLabel.Name = "Label1";
        TitleLabel.Size = new Size(72, 16);
        TitleLabel.TabIndex = 0;
        TitleLabel.Text = "Cost";
        TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
        TermYearsBox.Enabled = false;
        TermYearsBox.Location = new Point(152, 240);
        TermYearsBox.Name = "txtUOP";
        TermYearsBox.RightToLeft = RightToLeft.No;
        TermYearsBox.Size = new Size(115, 20);
        TermYearsBox.TabIndex = 6;
        // The text "30" matches the starting TermYears. Leave converts it to months.
        TermYearsBox.Text = "30";
        TermYearsBox.TextAlign = HorizontalAlignment.Right;
        TermYearsBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        TermYearsBox.Leave += new EventHandler(ConvertYearsToMonths);
        TermMonthsBox.Enabled = false;
        TermMonthsBox.Location = new Point(152, 216);
        TermMonthsBox.Name = "txtPresentValue";
        TermMonthsBox.RightToLeft = RightToLeft.No;
        TermMonthsBox.Size = new Size(115, 20);
        TermMonthsBox.TabIndex = 5;
        // The text "360" matches the starting TermMonths. Leave converts it to years.
        TermMonthsBox.Text = "360";
        TermMonthsBox.TextAlign = HorizontalAlignment.Right;
        TermMonthsBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        TermMonthsBox.Leave += new EventHandler(ConvertMonthsToYears);
        // The radio buttons are created disabled, so they can't be clicked.
        PartModeRadio.Enabled = false;
        PartModeRadio.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        PartModeRadio.ForeColor = Color.DimGray;
        PartModeRadio.Location = new Point(64, 214);
        PartModeRadio.Name = "rboPresentValue";
        PartModeRadio.Size = new Size(89, 24);
        PartModeRadio.TabIndex = 0;
        PartModeRadio.Text = "Present Value";
        PercentModeRadio.Enabled = false;
        PercentModeRadio.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        PercentModeRadio.ForeColor = Color.DimGray;
        PercentModeRadio.Location = new Point(64, 235);
        PercentModeRadio.Name = "rboUOP";
        PercentModeRadio.Size = new Size(64, 24);
        PercentModeRadio.TabIndex = 0;
        PercentModeRadio.Text = "UOP";
        PartAmountBox.Enabled = false;
        PartAmountBox.Location = new Point(152, 94);
        PartAmountBox.Name = "txtPrinciple";
        PartAmountBox.RightToLeft = RightToLeft.No;
        PartAmountBox.Size = new Size(115, 20);
        PartAmountBox.TabIndex = 2;
        PartAmountBox.Text = "0";
        PartAmountBox.TextAlign = HorizontalAlignment.Right;
        PartAmountBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        // Part and percentage boxes trigger their own Recalculate handlers on Leave, like the
        // total and remaining boxes.
        PartAmountBox.Leave += new EventHandler(RecalculateFromPart);
        PartPercentBox.Enabled = false;
        PartPercentBox.Location = new Point(152, 70);
        PartPercentBox.Name = "txtDepreciableOnly";
        PartPercentBox.RightToLeft = RightToLeft.No;
        PartPercentBox.Size = new Size(115, 20);
        PartPercentBox.TabIndex = 1;
        PartPercentBox.Text = "0";
        PartPercentBox.TextAlign = HorizontalAlignment.Right;
        PartPercentBox.KeyPress += new KeyPressEventHandler(FilterNumericKey);
        PartPercentBox.Leave += new EventHandler(RecalculateFromPercent);
        TotalModeRadio.Enabled = false;
        TotalModeRadio.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        TotalModeRadio.ForeColor = Color.DimGray;
        TotalModeRadio.Location = new Point(64, 68);
        TotalModeRadio.Name = "rboDepreciableOnly";
        TotalModeRadio.Size = new Size(80, 24);
        TotalModeRadio.TabIndex = 0;
        TotalModeRadio.Text = "Depreciable";
        RateModeRadio.Enabled = false;
        RateModeRadio.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        RateModeRadio.ForeColor = Color.DimGray;
        RateModeRadio.Location = new Point(64, 90);
        RateModeRadio.Name = "rboPrinciple";
        RateModeRadio.Size = new Size(64, 24);
        RateModeRadio.TabIndex = 0;
        RateModeRadio.Text = "Principle";
        // Keypad buttons sit on the form itself, at x 328, 392 and 456, in rows 56 pixels apart
        // from y 116 to y 284.
        KeyPad1.FlatStyle = FlatStyle.System;
        KeyPad1.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad1.Location = new Point(328, 116);
        KeyPad1.Name = "cmd1";
        KeyPad1.Size = new Size(40, 24);
        KeyPad1.TabIndex = 0;
        KeyPad1.TabStop = false;
        KeyPad1.Text = "1";
        // Each digit button has its own handler, not a shared one that reads the button's Text.
        KeyPad1.Click += new EventHandler(PressKeyPad1);
        KeyPad2.FlatStyle = FlatStyle.System;
        KeyPad2.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad2.Location = new Point(392, 116);
        KeyPad2.Name = "cmd2";
        KeyPad2.Size = new Size(40, 24);
        KeyPad2.TabIndex = 0;
        KeyPad2.TabStop = false;
        KeyPad2.Text = "2";
        KeyPad2.Click += new EventHandler(PressKeyPad2);
        KeyPad3.FlatStyle = FlatStyle.System;
        KeyPad3.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad3.Location = new Point(456, 116);
        KeyPad3.Name = "cmd3";
        KeyPad3.Size = new Size(40, 24);
        KeyPad3.TabIndex = 0;
        KeyPad3.TabStop = false;
        KeyPad3.Text = "3";
        KeyPad3.Click += new EventHandler(PressKeyPad3);
        KeyPad4.FlatStyle = FlatStyle.System;
        KeyPad4.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad4.Location = new Point(328, 172);
        KeyPad4.Name = "cmd4";
        KeyPad4.Size = new Size(40, 24);
        KeyPad4.TabIndex = 0;
        KeyPad4.TabStop = false;
        KeyPad4.Text = "4";
        KeyPad4.Click += new EventHandler(PressKeyPad4);
        KeyPad5.FlatStyle = FlatStyle.System;
        KeyPad5.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad5.Location = new Point(392, 172);
        KeyPad5.Name = "cmd5";
        KeyPad5.Size = new Size(40, 24);
        KeyPad5.TabIndex = 0;
        KeyPad5.TabStop = false;
        KeyPad5.Text = "5";
        KeyPad5.Click += new EventHandler(PressKeyPad5);
        KeyPad6.FlatStyle = FlatStyle.System;
        KeyPad6.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad6.Location = new Point(456, 172);
        KeyPad6.Name = "cmd6";
        KeyPad6.Size = new Size(40, 24);
        KeyPad6.TabIndex = 0;
        KeyPad6.TabStop = false;
        KeyPad6.Text = "6";
        KeyPad6.Click += new EventHandler(PressKeyPad6);
        KeyPad7.FlatStyle = FlatStyle.System;
        KeyPad7.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad7.Location = new Point(328, 228);
        KeyPad7.Name = "cmd7";
        KeyPad7.Size = new Size(40, 24);
        KeyPad7.TabIndex = 0;
        KeyPad7.TabStop = false;
        KeyPad7.Text = "7";
        KeyPad7.Click += new EventHandler(PressKeyPad7);
        KeyPad8.FlatStyle = FlatStyle.System;
        KeyPad8.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad8.Location = new Point(392, 228);
        KeyPad8.Name = "cmd8";
        KeyPad8.Size = new Size(40, 24);
        KeyPad8.TabIndex = 0;
        KeyPad8.TabStop = false;
        KeyPad8.Text = "8";
        KeyPad8.Click += new EventHandler(PressKeyPad8);
        KeyPad9.FlatStyle = FlatStyle.System;
        KeyPad9.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad9.Location = new Point(456, 228);
        KeyPad9.Name = "cmd9";
        KeyPad9.Size = new Size(40, 24);
        KeyPad9.TabIndex = 0;
        KeyPad9.TabStop = false;
        KeyPad9.Text = "9";
        KeyPad9.Click += new EventHandler(PressKeyPad9);
        KeyPad0.FlatStyle = FlatStyle.System;
        KeyPad0.Font = new Font("Symbol", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPad0.Location = new Point(392, 284);
        KeyPad0.Name = "cmdDecimal";
        KeyPad0.Size = new Size(40, 24);
        KeyPad0.TabIndex = 0;
        KeyPad0.TabStop = false;
        KeyPad0.Text = "0";
        // Its Click runs PressKeyPad0, which appends a zero or arms and performs the reset. Its
        // Name string plays no part in that.
        KeyPad0.Click += new EventHandler(PressKeyPad0);
        KeyPadClear.FlatStyle = FlatStyle.System;
        KeyPadClear.Font = new Font("Wingdings", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 2);
        KeyPadClear.Location = new Point(328, 284);
        KeyPadClear.Name = "cmdBackspace";
        KeyPadClear.Size = new Size(40, 24);
        KeyPadClear.TabIndex = 0;
        KeyPadClear.TabStop = false;
        KeyPadClear.Text = "?";
        // Its Click runs PressKeyPadClear, which removes one character.
        KeyPadClear.Click += new EventHandler(PressKeyPadClear);
        KeyPadPoint.FlatStyle = FlatStyle.System;
        KeyPadPoint.Font = new Font("Symbol", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
        KeyPadPoint.Location = new Point(456, 284);
        KeyPadPoint.Name = "cmd0";
        KeyPadPoint.Size = new Size(40, 24);
        KeyPadPoint.TabIndex = 0;
        KeyPadPoint.TabStop = false;
        KeyPadPoint.Text = ".";
        // PressKeyPadPoint adds at most one point per number.
        KeyPadPoint.Click += new EventHandler(PressKeyPadPoint);
        // Created disabled. AppendDigit, PressKeyPadClear and the 0 key write EntryText into it.
        EntryBox.Enabled = false;
        EntryBox.Font = new Font("Symbol", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        EntryBox.Location = new Point(328, 28);
        EntryBox.Name = "txtNote";
        EntryBox.RightToLeft = RightToLeft.No;
        EntryBox.Size = new Size(168, 20);
        EntryBox.TabIndex = 2;
        EntryBox.Text = "";
        EntryBox.TextAlign = HorizontalAlignment.Right;
        // Created disabled with "0". RunSelectedMode writes each rounded result here.
        DisplayBox.Enabled = false;
        DisplayBox.Font = new Font("Symbol", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        DisplayBox.Location = new Point(328, 68);
        DisplayBox.Name = "txtNumeric";
        DisplayBox.RightToLeft = RightToLeft.No;
        DisplayBox.Size = new Size(168, 20);
        DisplayBox.TabIndex = 3;
        DisplayBox.Text = "0";
        DisplayBox.TextAlign = HorizontalAlignment.Right;
        ModeCaption.BackColor = Color.Transparent;
        ModeCaption.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        ModeCaption.Location = new Point(328, 12);
        ModeCaption.Name = "Label6";
        ModeCaption.Size = new Size(111, 16);
        ModeCaption.TabIndex = 10;
        ModeCaption.Text = "Calculated Result";
        ModeNameLabel.BackColor = Color.Transparent;
        ModeNameLabel.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        ModeNameLabel.Location = new Point(328, 52);
        ModeNameLabel.Name = "Label3";
        ModeNameLabel.Size = new Size(103, 16);
        ModeNameLabel.TabIndex = 11;
        ModeNameLabel.Text = "Numeric Entry";
        // ShowStatus writes every message here before the message is spoken.
        StatusBox.Enabled = false;
        StatusBox.Font = new Font("Symbol", 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        StatusBox.Location = new Point(312, 357);
        StatusBox.Name = "txtMessage";
        StatusBox.RightToLeft = RightToLeft.No;
        StatusBox.Size = new Size(200, 18);
        StatusBox.TabIndex = 14;
        StatusBox.Text = "";
        // The ButtonLabel captions sit above the keypad rows, at y 98, 154, 210 and 266.
        ButtonLabel1.BackColor = Color.Transparent;
        ButtonLabel1.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        ButtonLabel1.ForeColor = Color.FromArgb(51, 102, 153);
        ButtonLabel1.Location = new Point(320, 98);
        ButtonLabel1.Name = "Label16";
        ButtonLabel1.Size = new Size(56, 16);
        ButtonLabel1.TabIndex = 16;
        ButtonLabel1.Text = "Keypad";
        ButtonLabel1.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel2.BackColor = Color.Transparent;
        ButtonLabel2.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        ButtonLabel2.ForeColor = Color.FromArgb(51, 102, 153);
        ButtonLabel2.Location = new Point(385, 98);
        ButtonLabel2.Name = "Label18";
        ButtonLabel2.Size = new Size(56, 16);
        ButtonLabel2.TabIndex = 17;
        ButtonLabel2.Text = "A = P(F/P)";
        ButtonLabel2.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel3.BackColor = Color.Transparent;
        ButtonLabel3.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        ButtonLabel3.ForeColor = Color.FromArgb(51, 102, 153);
        ButtonLabel3.Location = new Point(449, 98);
        ButtonLabel3.Name = "Label17";
        ButtonLabel3.Size = new Size(56, 16);
        ButtonLabel3.TabIndex = 18;
        ButtonLabel3.Text = "P = A(P/F)";
        ButtonLabel3.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel4.BackColor = Color.Transparent;
        ButtonLabel4.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        ButtonLabel4.ForeColor = Color.MediumPurple;
        ButtonLabel4.Location = new Point(450, 154);
        ButtonLabel4.Name = "Label20";
        ButtonLabel4.Size = new Size(56, 16);
        ButtonLabel4.TabIndex = 21;
        ButtonLabel4.Text = "Interest";
        ButtonLabel4.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel5.BackColor = Color.Transparent;
        ButtonLabel5.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        ButtonLabel5.ForeColor = Color.FromArgb(51, 102, 153);
        ButtonLabel5.Location = new Point(382, 154);
        ButtonLabel5.Name = "Label21";
        ButtonLabel5.Size = new Size(62, 16);
        ButtonLabel5.TabIndex = 20;
        ButtonLabel5.Text = "P = A(P/A)";
        ButtonLabel5.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel6.BackColor = Color.Transparent;
        ButtonLabel6.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        ButtonLabel6.ForeColor = Color.DarkOrchid;
        ButtonLabel6.Location = new Point(320, 154);
        ButtonLabel6.Name = "Label19";
        ButtonLabel6.Size = new Size(56, 16);
        ButtonLabel6.TabIndex = 19;
        // Left with empty text.
        ButtonLabel6.Text = "";
        ButtonLabel6.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel7.BackColor = Color.Transparent;
        ButtonLabel7.Font = new Font("Verdana", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
        ButtonLabel7.ForeColor = Color.MediumPurple;
        ButtonLabel7.Location = new Point(449, 210);
        ButtonLabel7.Name = "Label24";
        ButtonLabel7.Size = new Size(56, 16);
        ButtonLabel7.TabIndex = 24;
        ButtonLabel7.Text = "UOP";
        ButtonLabel7.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel8.BackColor = Color.Transparent;
        ButtonLabel8.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        ButtonLabel8.ForeColor = Color.Silver;
        ButtonLabel8.Location = new Point(385, 210);
        ButtonLabel8.Name = "Label23";
        ButtonLabel8.Size = new Size(56, 16);
        ButtonLabel8.TabIndex = 23;
        ButtonLabel8.Text = "Cost - Salvage";
        ButtonLabel8.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel9.BackColor = Color.Transparent;
        ButtonLabel9.Font = new Font("Verdana", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        ButtonLabel9.ForeColor = Color.Silver;
        ButtonLabel9.Location = new Point(320, 210);
        ButtonLabel9.Name = "Label22";
        ButtonLabel9.Size = new Size(56, 16);
        ButtonLabel9.TabIndex = 22;
        ButtonLabel9.Text = "Cost - Salvage";
        ButtonLabel9.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel10.BackColor = Color.Transparent;
        ButtonLabel10.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
        ButtonLabel10.ForeColor = Color.MediumSeaGreen;
        ButtonLabel10.Location = new Point(449, 266);
        ButtonLabel10.Name = "Label26";
        ButtonLabel10.Size = new Size(56, 16);
        ButtonLabel10.TabIndex = 27;
        ButtonLabel10.Text = "Power";
        ButtonLabel10.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel11.BackColor = Color.Transparent;
        ButtonLabel11.Font = new Font("Verdana", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        ButtonLabel11.ForeColor = Color.FromArgb(51, 102, 153);
        ButtonLabel11.Location = new Point(385, 266);
        ButtonLabel11.Name = "Label27";
        ButtonLabel11.Size = new Size(56, 16);
        ButtonLabel11.TabIndex = 26;
        ButtonLabel11.Text = "SYD";
        ButtonLabel11.TextAlign = ContentAlignment.MiddleCenter;
        ButtonLabel12.BackColor = Color.Transparent;
        ButtonLabel12.Font = new Font("Verdana", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
        ButtonLabel12.ForeColor = Color.DarkGoldenrod;
        ButtonLabel12.Location = new Point(320, 266);
        ButtonLabel12.Name = "Label25";
        ButtonLabel12.Size = new Size(56, 16);
        ButtonLabel12.TabIndex = 25;
        ButtonLabel12.Text = "Linear";
        ButtonLabel12.TextAlign = ContentAlignment.MiddleCenter;
        // The form's menu bar holds one top-level File item, and its two submenus each hold twenty
        // entries.
        MainMenuBar.MenuItems.AddRange(new MenuItem[1]
        {
           FileMenu
        });
        FileMenu.Index = 0;
        FileMenu.MenuItems.AddRange(new MenuItem[2]
        {
           CalculatorMenu,
           ToolsMenu
        });
        FileMenu.Text = "File";
        // Index sets each item's position among its siblings and matches the order passed to
        // AddRange.
        CalculatorMenu.Index = 0;
        CalculatorMenu.MenuItems.AddRange(new MenuItem[20]
        {
           CalculatorItem1,
           CalculatorItem2,
           CalculatorItem3,
           CalculatorItem4,
           CalculatorItem5,
           CalculatorItem6,
           CalculatorItem7,
           CalculatorItem8,
           CalculatorItem9,
           CalculatorItem10,
           CalculatorItem11,
           CalculatorItem12,
           CalculatorItem13,
           CalculatorItem14,
           CalculatorItem15,
           CalculatorItem16,
           CalculatorItem17,
           CalculatorItem18,
           CalculatorItem19,
           CalculatorItem20
        });
        CalculatorMenu.Text = "Single Step Calculations";
        CalculatorItem1.Index = 0;
        CalculatorItem1.Text = "Depreciable Base Given";
        CalculatorItem2.Index = 1;
        CalculatorItem2.Text = "Present Value of Depreciation";
        CalculatorItem3.Index = 2;
        CalculatorItem3.Text = "Unit of Production";
        CalculatorItem4.Index = 3;
        CalculatorItem4.Text = "";
        CalculatorItem5.Index = 4;
        CalculatorItem5.Text = "Geometric Annuity Payment (\\@:\\A/c=C/(1-(1/(1+i)^n)\\0:\\\\)";
        CalculatorItem6.Index = 5;
        CalculatorItem6.Text = "Annual Annuity Payment (\\@:\\A/c=(C-V)(A/P/n,i)\\0:\\\\)";
        CalculatorItem7.Index = 6;
        CalculatorItem7.Text = "Effective Interest Rate per Period (\\@:\\i=j/m\\0:\\\\)";
        CalculatorItem8.Index = 7;
        CalculatorItem8.Text = "Effective Annual Interest Rate (\\@:\\ij=(1+i)^m - 1\\0:\\\\)";
        CalculatorItem9.Index = 8;
        CalculatorItem9.Text = "";
        CalculatorItem10.Index = 9;
        CalculatorItem10.Text = "Depreciation Base Given";
        CalculatorItem11.Index = 10;
        CalculatorItem11.Text = "Present Value of Depreciation";
        CalculatorItem12.Index = 11;
        CalculatorItem12.Text = "";
        CalculatorItem13.Index = 12;
        CalculatorItem13.Text = "Annual Depreciation - SYD (\\@:\\Ak=[(n-k+1)/(n(n+1)/2)](C-Vs)\\0:\\\\)";
        CalculatorItem14.Index = 13;
        CalculatorItem14.Text = "";
        CalculatorItem15.Index = 14;
        CalculatorItem15.Text = "Depreciation Schedule Given";
        CalculatorItem16.Index = 15;
        CalculatorItem16.Text = "Annual Annuity/Principle Payment ";
        CalculatorItem17.Index = 16;
        CalculatorItem17.Text = "";
        CalculatorItem18.Index = 17;
        CalculatorItem18.Text = "Geometric Annuity Payment (\\@:\\A/c=C/(1-(1/(1+i)^n)\\0:\\\\)";
        CalculatorItem19.Index = 18;
        CalculatorItem19.Text = "Annual Annuity Payment (\\@:\\A/c=(C-V)(A/P/n,i)\\0:\\\\)";
        CalculatorItem20.Index = 19;
        CalculatorItem20.Text = "Annual Depreciation - SYD (\\@:\\Ak=[(n-k+1)/(n(n+1)/2)](C-Vs)\\0:\\\\)";
        ToolsMenu.Index = 1;
        // ToolsItem20 is passed seventeenth, between ToolsItem16 and ToolsItem17, and its Index of
        // 16 matches that place.
        ToolsMenu.MenuItems.AddRange(new MenuItem[20]
        {
           ToolsItem1,
           ToolsItem2,
           ToolsItem3,
           ToolsItem4,
           ToolsItem5,
           ToolsItem6,
           ToolsItem7,
           ToolsItem8,
           ToolsItem9,
           ToolsItem10,
           ToolsItem11,
           ToolsItem12,
           ToolsItem13,
           ToolsItem14,
           ToolsItem15,
           ToolsItem16,
           ToolsItem20,
           ToolsItem17,
           ToolsItem18,
           ToolsItem19
        });
        ToolsMenu.Text = "About";
        ToolsItem1.Index = 0;
        ToolsItem1.Text = "Depreciable Base Given";
        ToolsItem2.Index = 1;
        ToolsItem2.Text = "Unit of Production (\\@:\\UOP (in hours)=Cost/Million\\0:\\\\)";
        ToolsItem3.Index = 2;
        ToolsItem3.Text = "Salvage Value of Properies \\@:\\(\\(\\@:\\Vs=Ci-artA/(1-r_a)\\0:\\\\)/(1-r_t)=Ca-Cm(1-r_c)/(1-r_t)\\0:\\\\)";
        ToolsItem4.Index = 3;
        ToolsItem4.Text = "";
        ToolsItem5.Index = 4;
        ToolsItem5.Text = "MACRS \\@:\\(Ak=C-Sigma_k^(j=1)Dt_j;Sigma_(k=1)^nDt_j=C\\0:\\\\)";
        ToolsItem6.Index = 5;
        ToolsItem6.Text = "";
        ToolsItem7.Index = 6;
        ToolsItem7.Text = "Depreciable Base (\\@:\\Cs=C(1-rc)+Map ra/(1-rt)\\0:\\\\)";
        ToolsItem8.Index = 7;
        ToolsItem8.Text = "UOP (in hours)=Cost/Million (\\@:\\UOP Rate (PPM)=Cost/U\\0:\\\\)";
        ToolsItem9.Index = 8;
        ToolsItem9.Text = "";
        ToolsItem10.Index = 9;
        ToolsItem10.Text = "Present Value of Depreciation (\\@:\\(r_a-1)/(r_a(r_a^n-1))\\0:\\\\)";
        ToolsItem11.Index = 10;
        ToolsItem11.Text = "";
        ToolsItem12.Index = 11;
        ToolsItem12.Text = "Salvage Value of Properties (\\@:\\Vs=Pi-artA/(1-r_a)-(Ca-Cm)(1-rc)/(1-rt)\\0:\\\\)";
        ToolsItem13.Index = 12;
        ToolsItem13.Text = "Tax Salvage (\\@:\\Vv=Cs-Sigma_k^nD_k\\0:\\\\)";
        ToolsItem14.Index = 13;
        ToolsItem14.Text = "";
        ToolsItem15.Index = 14;
        ToolsItem15.Text = "Annual Depreciation - SYD";
        ToolsItem16.Index = 15;
        ToolsItem16.Text = "";
        ToolsItem20.Index = 16;
        ToolsItem20.Text = "Depreciation Schedule Given (\\@:\\\\)(i_e=((P-r_c*F)/(1-r_c))/(sum_(k=1)^n(P_k/(1+r_a)*)^k)\\0:\\\\)";
        ToolsItem17.Index = 17;
        ToolsItem17.Text = "(\\@:\\I_(e(Min Annual %))=I_(e(Min Annual Amt))/I_(loan(beginningbalance))\\0:\\\\)";
        ToolsItem18.Index = 18;
        ToolsItem18.Text = "";
        ToolsItem19.Index = 19;
        ToolsItem19.Text = "Annual Payment/Depreciartion (\\@:\\Pn=d_R(F/V)(O_th+Si+Ti/O_Mh+SS/Mg)(N_S)\\0:\\):\\(\\N_s <(M_B/O_T)*R(F/V)*(CF)(P_S)\\0:\\";
        // Three small note labels placed over the lower keypad area and added to the form
        // directly.
        NoteLabel1.BackColor = Color.Transparent;
        NoteLabel1.Font = new Font("Verdana", 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        NoteLabel1.ForeColor = Color.IndianRed;
        NoteLabel1.Location = new Point(378, 317);
        NoteLabel1.Name = "Label5";
        NoteLabel1.Size = new Size(71, 30);
        NoteLabel1.TabIndex = 28;
        NoteLabel1.Text = "\\@:\\\n\\@(\\S^B<CD=}bgA&\\E)\\@(\\A<cB|ju}bAu)\\@(\\EbA(}bN\\Z!0000\\V!)\\0:\\\n\\@(\\uv@\\E)\\@(\\D=4G@:y\\0:\\)<CD>~\\@(\\S^B<CD=}bgA&\\E)\\@(\\A<cB|ju}bAu)\\@(\\EbA(}bN\\S!0000\\U!)\\0:\\\n\\@(\\uv@\\E)\\@(\\D=4G@:y\\0:\\)<CD>~\\@(\\S^B<CD=}bgA&\\E)\\@(\\A<cB|ju}bAu)\\@(\\EbA(}bN\\T!0000\\R!)\\0:\\\n\\@(\\uv@\\E)\\@(\\D=4G@:y\\0:\\)\\0:\\";
        NoteLabel2.BackColor = Color.Transparent;
        NoteLabel2.Font = new Font("Verdana", 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        NoteLabel2.ForeColor = Color.MediumSeaGreen;
        NoteLabel2.Location = new Point(288, 312);
        NoteLabel2.Name = "NoteLabel2";
        NoteLabel2.Size = new Size(88, 34);
        NoteLabel2.TabIndex = 29;
        // Left with empty text.
        NoteLabel2.Text = "";
        NoteLabel2.TextAlign = ContentAlignment.TopCenter;
        NoteLabel3.BackColor = Color.Transparent;
        NoteLabel3.Font = new Font("Verdana", 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        NoteLabel3.ForeColor = Color.MediumSeaGreen;
        NoteLabel3.Location = new Point(454, 317);
        // Reuses the Name given to NoteLabel1, so a search of Controls by that name finds two
        // labels.
        NoteLabel3.Name = "Label5";
        NoteLabel3.Size = new Size(64, 20);
        NoteLabel3.TabIndex = 30;
        NoteLabel3.Text = "\\@:\\\n\\@(\\S^B<CD=}bgA&\\Q)\\@(\\A<cB|ju}bAu)\\@(\\EbA(}bN\\V!0000\\S!)\\0:\\\n\\@(\\uv@\\Q)\\@(\\U<4GKz:\\0:\\)\\0:\\";
        // AutoScaleBaseSize is the font size the layout was designed against. The form scales its
        // controls when the actual font differs.
        AutoScaleBaseSize = new Size(5, 13);
        // The client area is 530 by 387 pixels. LayoutPanel fills the left part and the keypad
        // fills the right.
        ClientSize = new Size(530, 387);
        // Controls added first are at the front of the z-order. The note labels are on top, and
        // LayoutPanel, added last, sits behind everything.
        Controls.Add(NoteLabel3);
        Controls.Add(NoteLabel2);
        Controls.Add(NoteLabel1);
        Controls.Add(ButtonLabel10);
        Controls.Add(ButtonLabel11);
        Controls.Add(ButtonLabel12);
        Controls.Add(ButtonLabel7);
        Controls.Add(ButtonLabel8);
        Controls.Add(ButtonLabel9);
        Controls.Add(ButtonLabel4);
        Controls.Add(ButtonLabel5);
        Controls.Add(ButtonLabel6);
        Controls.Add(ButtonLabel3);
        Controls.Add(ButtonLabel2);
        Controls.Add(ButtonLabel1);
        Controls.Add(StatusBox);
        Controls.Add(DisplayBox);
        Controls.Add(EntryBox);
        Controls.Add(ModeNameLabel);
        Controls.Add(ModeCaption);
        Controls.Add(KeyPadPoint);
        Controls.Add(KeyPadClear);
        Controls.Add(KeyPad0);
        Controls.Add(KeyPad9);
        Controls.Add(KeyPad8);
        Controls.Add(KeyPad7);
        Controls.Add(KeyPad6);
        Controls.Add(KeyPad5);
        Controls.Add(KeyPad4);
        Controls.Add(KeyPad3);
        Controls.Add(KeyPad2);
        Controls.Add(KeyPad1);
        Controls.Add(LayoutPanel);
        // A fixed tool window can't be resized, and with MaximizeBox off it can't be maximized
        // either.
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        MaximizeBox = false;
        // Attaches the menu built above.
        Menu = MainMenuBar;
        Name = "frmBralerixCalculator";
        SizeGripStyle = SizeGripStyle.Hide;
        StartPosition = FormStartPosition.CenterScreen;
        Text = "BRALERIX |  Corporate Financial Calculations";
        // FieldOrder is filled on Load, so it is still empty while the constructor and BuildLayout
        // run.
        Load += new EventHandler(AddDefaultFieldOrder);
        // ResumeLayout(false) ends the suspension without forcing an immediate layout pass. A
        // layout pass follows when the form is shown.
        LayoutPanel.ResumeLayout(false);
        ResumeLayout(false);
    }

    /// <summary>
    /// Runs on Load. It fills FieldOrder with the four field tags: "Salvage" for the total amount,
    /// "Deprec" for the remaining amount, "Prin" for the percentage and "Int" for the part amount.
    /// The last entry is the field the user edited most recently. ResetCalculator rebuilds the same
    /// order, so keep the two lists in step.
    /// </summary>
    internal void AddDefaultFieldOrder(object sender, EventArgs e)
    {
        // The order matters. The Recalculate handlers read the last tag, and sometimes the one
        // before it, to decide which value to hold fixed. After Load the tail is "Int", then
        // "Prin".
        FieldOrder.Add("Salvage");
        FieldOrder.Add("Deprec");
        FieldOrder.Add("Prin");
        // Load is raised once per form instance, before the first display, so these tags are added
        // once. ArrayList.Remove takes out only the first match, so a duplicate tag would upset
        // the Count - 1 reads in the handlers.
        FieldOrder.Add("Int");
    }

    internal void FilterNumericKey(object sender, KeyPressEventArgs e)
    {
        // KeyChar is widened to its character code. 48 to 57 are the digits '0' to '9', 46 is '.',
        // and 8 is backspace.
        int num = e.KeyChar;
        // Any other key is suppressed. For example, '-' (45) and ',' (44) never reach the box, so
        // a negative number can't be typed. Pasted text doesn't pass through KeyPress, so it isn't
        // filtered here.
        if ((num < 48 || num > 57) && num != 46 && num != 8)
        {
            // Handled = true tells the box to ignore the character.
            e.Handled = true;
        }
    }

    /// <summary>
    /// Runs on Leave of the months box. The result is rounded to two decimals, so 100 months shows
    /// as 8.33 years. An empty box leaves TermYears unchanged.
    /// </summary>
    internal void ConvertMonthsToYears(object sender, EventArgs e)
    {
        double parsedMonths;
        // The empty check and TryParse skip blank or unparsable text. TryParse follows the current
        // culture's number format.
        if (TermMonthsBox.Text != "" && double.TryParse(TermMonthsBox.Text, out parsedMonths))
        {
            // Only TermYears is written. TermMonths keeps its value, because the months box is
            // read directly where it is needed.
            TermYears = Math.Round(parsedMonths / 12.0, 2);
            // The value is already rounded, so the text shows at most two decimals.
            TermYearsBox.Text = TermYears.ToString();
        }
    }

    /// <summary>
    /// Runs on Leave of the years box. For example, 8.33 years becomes 99.96 months, not 100.
    /// Converting back and forth between the two boxes can therefore drift by a small amount.
    /// </summary>
    internal void ConvertYearsToMonths(object sender, EventArgs e)
    {
        double parsedYears;
        // Blank or unparsable text leaves both TermMonths and the months box unchanged.
        if (TermYearsBox.Text != "" && double.TryParse(TermYearsBox.Text, out parsedYears))
        {
            // TermMonths keeps the unrounded product, and only the box text is rounded. TermYears
            // isn't updated here.
            TermMonths = 12.0 * parsedYears;
            // Writing the months box doesn't raise its Leave event, so ConvertMonthsToYears
            // doesn't run in return.
            TermMonthsBox.Text = Convert.ToString(Math.Round(TermMonths, 2));
        }
    }

    /// <summary>
    /// Runs when the total amount is edited. The total's own tag is taken out first, so the tail of
    /// FieldOrder is the field edited most recently among the other three. That field stays fixed
    /// and the rest are derived from it. The tag is then appended, which makes the total the newest
    /// entry.
    /// </summary>
    internal void RecalculateFromTotal(object sender, EventArgs e)
    {
        // A lone or doubled decimal point, which the key filter lets through, is not a number and
        // leaves everything as it was.
        double parsedTotal;
        if (TotalAmountBox.Text != "" && double.TryParse(TotalAmountBox.Text, out parsedTotal))
        {
            // The total must be removed before the switch is read. If it stayed, the last tag
            // could be "Salvage", which has no case here, and nothing would be derived.
            FieldOrder.Remove("Salvage");
            // The parsed value goes into the field before the switch, because every Derive method
            // reads TotalAmount from the field.
            TotalAmount = parsedTotal;
            // FieldOrder always holds all four tags on entry, because every handler removes one
            // tag and adds it back. After the Remove there are three, so indexing Count - 1 is
            // valid.
            switch (FieldOrder[FieldOrder.Count - 1].ToString())
            {
                case "Int":
                    // The part amount was edited last among the others, so the part stays, and the
                    // remaining amount and percentage follow. For example, a new total of 250000
                    // with a part of 50000 gives remaining 200000 and 20%.
                    DerivePartAndPercent();
                    break;
                case "Prin":
                    // The percentage was edited last, so it stays, and the part and remaining
                    // follow. For example, a new total of 250000 at 20% gives a part of 50000 and
                    // remaining 200000.
                    DerivePartFromPercent();
                    break;
                case "Deprec":
                    // The remaining amount was edited last, so it stays, and the part absorbs the
                    // change. For example, total 250000 with remaining 200000 gives a part of
                    // 50000 and 20%.
                    DerivePartFromRemaining();
                    break;
            }
            // Re-added at the end, so the total becomes the most recent edit.
            FieldOrder.Add("Salvage");
            // Writes back rounded values. The box text can then differ from the unrounded fields
            // it shows.
            RefreshDisplayFields();
        }
    }

    /// <summary>
    /// Runs when the remaining loan amount is edited. It follows the same remove, derive, re-add
    /// pattern as RecalculateFromTotal, keyed on the "Deprec" tag.
    /// </summary>
    internal void RecalculateFromRemaining(object sender, EventArgs e)
    {
        double parsedRemaining;
        if (RemainingBox.Text != "" && double.TryParse(RemainingBox.Text, out parsedRemaining))
        {
            // Removing its own tag first leaves the other three, so the switch sees the latest of
            // those.
            FieldOrder.Remove("Deprec");
            RemainingAmount = parsedRemaining;
            switch (FieldOrder[FieldOrder.Count - 1].ToString())
            {
                case "Salvage":
                    // The total was edited last, so it stays, and the part becomes total minus
                    // remaining. For example, total 200000 and remaining 170000 give a part of
                    // 30000 and 15%.
                    DerivePartFromRemaining();
                    break;
                case "Int":
                    // The part amount was the latest edit, so the total is rebuilt as remaining
                    // plus part.
                    DeriveTotalFromParts();
                    break;
                case "Prin":
                    // The percentage was edited last, so it stays, and the part and total are
                    // rebuilt from the remaining amount. For example, remaining 170000 at 15%
                    // gives 170000 * 15 / 85 = 30000, so the total is 200000.
                    DerivePartFromRemainingPercent();
                    break;
            }
            // The remaining amount is now the newest entry.
            FieldOrder.Add("Deprec");
            RefreshDisplayFields();
        }
    }

    /// <summary>
    /// Runs when the percentage is edited. When the part amount ("Int") was the latest edit, the
    /// percentage can't be derived from it. The handler falls back to the tag before it to decide
    /// whether the total or the remaining amount is the base.
    /// </summary>
    internal void RecalculateFromPercent(object sender, EventArgs e)
    {
        double parsedPercent;
        if (PartPercentBox.Text != "" && double.TryParse(PartPercentBox.Text, out parsedPercent))
        {
            // Trace after Load: the list is Salvage, Deprec, Prin, Int. Removing "Prin" leaves
            // Salvage, Deprec, Int, so the last tag is "Int" and Count - 2 gives "Deprec".
            FieldOrder.Remove("Prin");
            PartPercent = parsedPercent;
            switch (FieldOrder[FieldOrder.Count - 1].ToString())
            {
                case "Salvage":
                    // The total was edited last, so the part and remaining follow from it and the
                    // new percentage.
                    DerivePartFromPercent();
                    break;
                case "Deprec":
                    // The remaining amount was edited last, so the part and total follow from it.
                    DerivePartFromRemainingPercent();
                    break;
                case "Int":
                    // Count - 2 is the second most recent of the other three fields. This index is
                    // valid because three tags remain after the Remove.
                    if (FieldOrder[FieldOrder.Count - 2].ToString() == "Salvage")
                    {
                        // The total is the newer of the two bases. The part is recomputed from it,
                        // which replaces the part amount typed before.
                        DerivePartFromPercent();
                    }
                    else
                    {
                        // Otherwise the remaining amount is the base. The part is rebuilt from it,
                        // so the part typed before is replaced here too.
                        DerivePartFromRemainingPercent();
                    }
                    break;
            }
            // The percentage is now the newest entry.
            FieldOrder.Add("Prin");
            RefreshDisplayFields();
        }
    }

    /// <summary>
    /// Runs when the part amount is edited. This mirrors RecalculateFromPercent: when the
    /// percentage was the latest edit, the tag before it decides between holding the total and
    /// holding the remaining amount.
    /// </summary>
    internal void RecalculateFromPart(object sender, EventArgs e)
    {
        double parsedPart;
        if (PartAmountBox.Text != "" && double.TryParse(PartAmountBox.Text, out parsedPart))
        {
            // Trace after Load: removing "Int" leaves Salvage, Deprec, Prin. The last tag is
            // "Prin" and Count - 2 gives "Deprec", so DeriveTotalFromParts runs and the total
            // becomes remaining plus part.
            FieldOrder.Remove("Int");
            PartAmount = parsedPart;
            switch (FieldOrder[FieldOrder.Count - 1].ToString())
            {
                case "Salvage":
                    // The total was edited last, so it stays, and the remaining amount and
                    // percentage follow.
                    DerivePartAndPercent();
                    break;
                case "Deprec":
                    // The remaining amount was edited last, so it stays, and the total moves with
                    // the part.
                    DeriveTotalFromParts();
                    break;
                case "Prin":
                    if (FieldOrder[FieldOrder.Count - 2].ToString() == "Salvage")
                    {
                        // The total is the newer base. The percentage is recomputed from the part,
                        // which replaces the percentage typed before.
                        DerivePartAndPercent();
                    }
                    else
                    {
                        // The remaining amount is the newer base. The total is rebuilt as
                        // remaining plus part, and the percentage is recomputed.
                        DeriveTotalFromParts();
                    }
                    break;
            }
            // The part amount is now the newest entry.
            FieldOrder.Add("Int");
            RefreshDisplayFields();
        }
    }

    /// <summary>
    /// Holds the total and the part amount fixed. For example, total 200000 and part 40000 give
    /// remaining 160000 and 20%. When the total is 0, PartPercent keeps its previous value instead
    /// of dividing by zero.
    /// </summary>
    internal void DerivePartAndPercent()
    {
        // A part larger than the total gives a negative remaining amount, and nothing here limits
        // that.
        RemainingAmount = TotalAmount - PartAmount;
        // Checked before the total, so a zero part gives 0% even when the total is also 0.
        if (PartAmount == 0.0)
        {
            PartPercent = 0.0;
            return;
        }
        if (TotalAmount != 0.0)
        {
            // For example, a part of 30000 out of a total of 120000 gives 25.
            PartPercent = 100.0 * PartAmount / TotalAmount;
        }
    }

    /// <summary>
    /// Holds the total and the remaining amount fixed. For example, total 200000 and remaining
    /// 150000 give a part of 50000, which is 25%. A remaining amount larger than the total makes
    /// the part and the percentage negative.
    /// </summary>
    internal void DerivePartFromRemaining()
    {
        // Same shape as DerivePartAndPercent, but the part is derived here instead of the
        // remaining amount.
        PartAmount = TotalAmount - RemainingAmount;
        if (PartAmount == 0.0)
        {
            PartPercent = 0.0;
            return;
        }
        if (TotalAmount != 0.0)
        {
            // For example, total 80000 and remaining 100000 give a part of -20000 and -25.
            PartPercent = 100.0 * PartAmount / TotalAmount;
        }
    }

    /// <summary>
    /// For example, total 200000 at 10% gives a part of 20000 and remaining 180000. There is no
    /// zero guard here, because nothing is divided.
    /// </summary>
    internal void DerivePartFromPercent()
    {
        // Percentages above 100 aren't clamped. For example, total 1000 at 150% gives a part of
        // 1500 and remaining -500.
        PartAmount = TotalAmount * PartPercent / 100.0;
        // The remaining amount is the total less the part, whatever the percentage.
        RemainingAmount = TotalAmount - PartAmount;
    }

    /// <summary>
    /// The total is the sum of remaining and part. For example, 160000 plus 40000 gives 200000, and
    /// the part is 20% of that.
    /// </summary>
    internal void DeriveTotalFromParts()
    {
        // Remaining and part are taken as they stand, even when negative.
        TotalAmount = RemainingAmount + PartAmount;
        if (PartAmount == 0.0)
        {
            PartPercent = 0.0;
            return;
        }
        if (TotalAmount != 0.0)
        {
            // For example, remaining 90000 and part 10000 give a total of 100000 and 10.
            PartPercent = 100.0 * PartAmount / TotalAmount;
        }
    }

    /// <summary>
    /// Recovers the part amount from the remaining amount and the percentage. With p% as the part,
    /// the remaining amount is (100 - p)% of the total. For example, remaining 160000 at 20% gives
    /// 160000 * 20 / 80 = 40000, so the total is 200000. At exactly 100% the division is skipped,
    /// and PartAmount keeps its previous value.
    /// </summary>
    internal void DerivePartFromRemainingPercent()
    {
        // Above 100% the denominator turns negative. For example, remaining 1000 at 125% gives
        // 1000 * 125 / -25 = -5000 as the part and -4000 as the total.
        if (PartPercent != 100.0)
        {
            PartAmount = RemainingAmount * PartPercent / (100.0 - PartPercent);
        }
        // This runs even when the division was skipped, so at 100% the total is remaining plus the
        // old part.
        TotalAmount = RemainingAmount + PartAmount;
    }

    /// <summary>
    /// Nothing in the code shown calls this method. For example, part 40000 at 20% gives a total of
    /// 200000. At 0% the old total is kept.
    /// </summary>
    internal void DeriveTotalFromPart()
    {
        if (PartPercent != 0.0)
        {
            // For example, a part of 15000 at 25% gives a total of 60000.
            TotalAmount = PartAmount * 100.0 / PartPercent;
        }
        // The remaining amount follows the total, so at 0% it is the old total less the new part.
        RemainingAmount = TotalAmount - PartAmount;
    }

    /// <summary>
    /// Writes all four values back, rounded to two decimals. It runs at the end of every
    /// Recalculate handler, and then the rounded text in the boxes becomes the input for the next
    /// Leave.
    /// </summary>
    internal void RefreshDisplayFields()
    {
        // Math.Round to two digits rounds halves to even, so 0.125 becomes 0.12 and 0.375 becomes
        // 0.38. Convert.ToString formats with the current culture.
        TotalAmountBox.Text = Convert.ToString(Math.Round(TotalAmount, 2));
        PartAmountBox.Text = Convert.ToString(Math.Round(PartAmount, 2));
        PartPercentBox.Text = Convert.ToString(Math.Round(PartPercent, 2));
        // Setting Text on these boxes doesn't raise Leave, so one recalculation never chains into
        // another.
        RemainingBox.Text = Convert.ToString(Math.Round(RemainingAmount, 2));
    }

    /// <summary>
    /// Each SelectMode handler stores the code of its button and calls RunSelectedMode. The codes
    /// follow the button names, not their order on screen.
    /// </summary>
    internal void SelectMode0(object sender, EventArgs e)
    {
        // Code 0 hits the default case in RunSelectedMode, which returns before StepIndex or
        // InputStep change.
        SelectedMode = 0;
        RunSelectedMode();
    }

    internal void SelectMode2(object sender, EventArgs e)
    {
        // Code 2 also returns at once in RunSelectedMode.
        SelectedMode = 2;
        RunSelectedMode();
    }

    internal void SelectMode1(object sender, EventArgs e)
    {
        // Code 1 also returns at once in RunSelectedMode.
        SelectedMode = 1;
        RunSelectedMode();
    }

    internal void SelectMode3(object sender, EventArgs e)
    {
        // Code 3 also returns at once in RunSelectedMode.
        SelectedMode = 3;
        RunSelectedMode();
    }

    internal void SelectMode4(object sender, EventArgs e)
    {
        // Code 4 computes the loan amount from the payment, the months and the rate.
        SelectedMode = 4;
        RunSelectedMode();
    }

    internal void SelectMode5(object sender, EventArgs e)
    {
        // Code 5 computes the months from the loan amount, the payment and the rate.
        SelectedMode = 5;
        RunSelectedMode();
    }

    internal void SelectMode8(object sender, EventArgs e)
    {
        // Code 8 also returns at once in RunSelectedMode.
        SelectedMode = 8;
        RunSelectedMode();
    }

    internal void SelectMode6(object sender, EventArgs e)
    {
        // Code 6 computes the payment from the loan amount, the months and the rate.
        SelectedMode = 6;
        RunSelectedMode();
    }

    internal void SelectMode7(object sender, EventArgs e)
    {
        // Code 7 also returns at once in RunSelectedMode.
        SelectedMode = 7;
        RunSelectedMode();
    }

    internal void SelectMode9(object sender, EventArgs e)
    {
        // Code 9 is also the starting value of SelectedMode, and it returns at once in
        // RunSelectedMode.
        SelectedMode = 9;
        RunSelectedMode();
    }

    /// <summary>
    /// Computes the standard annuity payment A = P*i / (1 - (1+i)^-n), with rate as a fraction per
    /// period. For example, P = 100000, i = 0.005 and n = 360 give about 599.55. A rate of 0
    /// divides 0 by 0 and yields NaN rather than throwing, so the catch does not cover that case.
    /// The result is also stored in Payment.
    /// </summary>
    internal double ComputePayment(double principal, double periods, double rate)
    {
        try
        {
            // Zero periods make the denominator 1 - 1/1 = 0. For example, principal 100000 at
            // 0.005 then gives 500 / 0, which is infinity, and RunSelectedMode discards it.
            // Payment is written before the return, even with such a result.
            Payment = principal * rate / (1.0 - 1.0 / Math.Pow(1.0 + rate, periods));
            return Payment;
        }
        catch
        {
            return 0.0;
        }
    }

    /// <summary>
    /// This is the inverse of ComputePayment: P = A(1 - (1+i)^-n)/i. For example, 599.55 at 0.005
    /// over 360 periods gives about 100000. A rate of 0 yields NaN. The result overwrites
    /// RemainingAmount.
    /// </summary>
    internal double ComputeLoanAmount(double payment, double periods, double rate)
    {
        try
        {
            // Zero periods give a zero numerator, so the loan amount is 0 at any non-zero rate.
            RemainingAmount = payment * (1.0 - 1.0 / Math.Pow(1.0 + rate, periods)) / rate;
            return RemainingAmount;
        }
        catch
        {
            return 0.0;
        }
    }

    /// <summary>
    /// Solves the number of periods n = ln(A/(A - P*i)) / ln(1+i). For example, P = 100000, A =
    /// 599.55 and i = 0.005 give about 360. When the payment is no larger than the interest per
    /// period, the loan never amortizes, so the method returns infinity and reports the case
    /// through ShowStatus.
    /// </summary>
    internal double ComputeTermFromPayment(double principal, double payment, double rate)
    {
        try
        {
            // num is the interest due in the first period, and the payment must exceed it for the
            // balance to fall. For example, 100000 at 0.005 gives 500, so a payment of 599.55
            // qualifies.
            double num = principal * rate;
            // At A = P*i, the denominator A - P*i is zero and the logarithm is undefined.
            if (payment == num)
            {
                // Both refusal paths post a message and return infinity. RunSelectedMode then
                // leaves every box as it was.
                ShowStatus(payment + " is equal to C*i, the n is undefined on (t(" + RemainingAmount);
                return double.PositiveInfinity;
            }
            if (payment < num)
            {
                ShowStatus("Cannot solve n analytically, A > Ci is required. It's best to solve annuity payment answer or use n = ((A + Fln(1-i))/((A-Ci)ln(1+i))");
                return double.PositiveInfinity;
            }
            // The result is stored in TermMonths, which makes the value a count of periods,
            // whatever unit the rate uses.
            TermMonths = Math.Log(payment / (payment - num)) / Math.Log(1.0 + rate);
            // At a rate of 0, num is 0 and both logarithms above are 0, so TermMonths is NaN. It
            // is returned like any other value.
            return TermMonths;
        }
        catch
        {
            return 0.0;
        }
    }

    /// <summary>
    /// Each press of a Compute button takes the number keyed on the keypad as the next value of its
    /// calculation (when nothing was keyed, the value shown stays) and asks for the one after it.
    /// Once all three are in, the result is shown in the button's box and spoken. Payment: loan
    /// amount, months, annual rate (%). Loan amount: payment, months, rate. Term: loan amount,
    /// payment, rate.
    /// </summary>
    internal void RunSelectedMode()
    {
        // boxes holds the three input boxes in keying order, then the result box at index 3. names
        // holds the matching prompts, then the prefix spoken with the result.
        TextBox[] boxes;
        string[] names;
        switch (SelectedMode)
        {
            case 6:
                // Payment takes remaining, months and rate as inputs, and its result goes to
                // LoanAmountBox.
                boxes = new TextBox[] { RemainingBox, TermMonthsBox, RateBox, LoanAmountBox };
                names = new string[] { "the loan amount", "the number of months", "the annual interest rate", "The monthly payment is " };
                break;
            case 4:
                // Loan amount takes payment, months and rate as inputs, and its result goes to
                // RemainingBox.
                boxes = new TextBox[] { LoanAmountBox, TermMonthsBox, RateBox, RemainingBox };
                names = new string[] { "the monthly payment", "the number of months", "the annual interest rate", "The loan amount is " };
                break;
            case 5:
                // Term takes remaining, payment and rate as inputs, and its result goes to
                // TermMonthsBox.
                boxes = new TextBox[] { RemainingBox, LoanAmountBox, RateBox, TermMonthsBox };
                names = new string[] { "the loan amount", "the monthly payment", "the annual interest rate", "The number of months is " };
                break;
            default:
                // Codes other than 4, 5 and 6 return here, before any step state or entry text
                // changes. A keyed number stays in EntryText.
                return;
        }
        // Switching to another calculation midway restarts at its first value. For example, two
        // presses of payment Compute followed by one of loan amount Compute set StepIndex to 4 and
        // InputStep to 0 before the value is stored.
        if (StepIndex != SelectedMode)
        {
            StepIndex = SelectedMode;
            InputStep = 0;
        }
        // With nothing keyed, the box keeps its text, so pressing Compute three times in a row
        // reuses the values already shown.
        if (EntryText != "")
        {
            // InputStep is 0, 1 or 2 here and picks the box for this value.
            boxes[InputStep].Text = EntryText;
        }
        // The entry is cleared after each press, so the next value starts empty.
        EntryBox.Text = (EntryText = "");
        InputStep++;
        // Trace: the first press makes InputStep 1 and prompts with names[1]. The second makes it
        // 2 and prompts with names[2]. The third makes it 3 and goes on to compute.
        if (InputStep < 3)
        {
            ShowStatus("Enter " + names[InputStep] + ", then press Compute");
            return;
        }
        // Reset before computing, so the next press starts a new round even when the result is
        // discarded.
        InputStep = 0;
        double first = Convert.ToDouble(boxes[0].Text);
        double second = Convert.ToDouble(boxes[1].Text);
        // Index 2 is RateBox in all three cases, so the rate is read straight from it.
        DefaultRate = Convert.ToDouble(RateBox.Text);
        // Turns percent per year into a fraction per month: 6 / 1200 = 0.005.
        double rate = DefaultRate / 1200.0;
        // The second argument means months for codes 6 and 4 but the payment for code 5, matching
        // each method's parameter order.
        double result = SelectedMode == 6 ? ComputePayment(first, second, rate) : SelectedMode == 4 ? ComputeLoanAmount(first, second, rate) : ComputeTermFromPayment(first, second, rate);
        // Infinity means there is no answer. The result box, DisplayBox and StatusBox are left as
        // they were, apart from any message the compute method posted. For code 6 with 0 months,
        // no message is posted at all.
        if (double.IsInfinity(result))
        {
            return;
        }
        // The rounded result goes to both the result box and DisplayBox. Setting Text raises no
        // Leave, so the linked amounts aren't recalculated, although ComputeLoanAmount has already
        // written RemainingAmount.
        boxes[3].Text = DisplayBox.Text = Convert.ToString(Math.Round(result, 2));
        // Spoken as the prefix plus the displayed text. For example, a loan of 100000 over 360
        // months at 6 gives "The monthly payment is 599.55".
        ShowStatus(names[3] + DisplayBox.Text);
    }

    /// <summary>Adds a digit to the number being keyed.</summary>
    internal void AppendDigit(string digit)
    {
        // No length limit applies. The text becomes a number only when RunSelectedMode has stored
        // it into a box and converts it.
        EntryText += digit;
        EntryBox.Text = EntryText;
    }

    /// <summary>Backspace: takes the last character off the number being keyed.</summary>
    internal void PressKeyPadClear(object sender, EventArgs e)
    {
        // On an empty entry it does nothing, and it doesn't disarm ResetPending. For example,
        // "12.5" becomes "12.".
        if (EntryText.Length > 0)
        {
            EntryBox.Text = (EntryText = EntryText.Substring(0, EntryText.Length - 1));
        }
    }

    /// <summary>Adds the decimal point, once a number.</summary>
    internal void PressKeyPadPoint(object sender, EventArgs e)
    {
        // An empty entry gets "0.", so the stored text starts with a digit. For example, "12"
        // becomes "12.".
        if (EntryText.IndexOf(".") < 0)
        {
            AppendDigit(EntryText == "" ? "0." : ".");
        }
    }

    internal void PressKeyPad1(object sender, EventArgs e)
    {
        // The digit keys 1 to 9 leave ResetPending as it is.
        AppendDigit("1");
    }

    internal void PressKeyPad2(object sender, EventArgs e)
    {
        AppendDigit("2");
    }

    internal void PressKeyPad3(object sender, EventArgs e)
    {
        AppendDigit("3");
    }

    internal void PressKeyPad4(object sender, EventArgs e)
    {
        AppendDigit("4");
    }

    internal void PressKeyPad5(object sender, EventArgs e)
    {
        AppendDigit("5");
    }

    internal void PressKeyPad6(object sender, EventArgs e)
    {
        AppendDigit("6");
    }

    internal void PressKeyPad7(object sender, EventArgs e)
    {
        AppendDigit("7");
    }

    internal void PressKeyPad8(object sender, EventArgs e)
    {
        AppendDigit("8");
    }

    internal void PressKeyPad9(object sender, EventArgs e)
    {
        AppendDigit("9");
    }

    /// <summary>
    /// The 0 key doubles as a clear key. When the entry is exactly "0", the entry is blanked and a
    /// reset is armed. The next 0 press then resets every field. Any other path leaves the armed
    /// state set until ResetCalculator clears it.
    /// </summary>
    internal void PressKeyPad0(object sender, EventArgs e)
    {
        // Trace from an empty entry: the first 0 appends "0". The second finds "0", blanks it and
        // arms the reset. The third press resets.
        if (EntryText == "0")
        {
            EntryBox.Text = (EntryText = "");
            ShowStatus("Zeroed");
            ResetPending = true;
        }
        else if (ResetPending)
        {
            // Once the reset is armed, the 0 key resets whatever was keyed since. For example,
            // arming, keying 5, then pressing 0 gives a reset rather than "50".
            ResetCalculator();
        }
        else
        {
            // Reached only while no reset is armed and the entry isn't exactly "0".
            AppendDigit("0");
        }
    }

    /// <summary>
    /// Restores the constructor defaults, the default FieldOrder and the default box text. Setting
    /// the box text does not fire the Leave handlers, so the fields and their backing values are
    /// set separately here and must be kept matching.
    /// </summary>
    internal void ResetCalculator()
    {
        TotalAmount = 0.0;
        PartAmount = 0.0;
        PartPercent = 0.0;
        DefaultRate = 6.0;
        RemainingAmount = 0.0;
        TermMonths = 360.0;
        TermYears = 30.0;
        Payment = 0.0;
        // Cleared first, then refilled in the same order as AddDefaultFieldOrder, so the list
        // holds exactly the four tags again.
        FieldOrder.Clear();
        FieldOrder.Add("Salvage");
        FieldOrder.Add("Deprec");
        FieldOrder.Add("Prin");
        FieldOrder.Add("Int");
        // Emptied, so a partly keyed number doesn't carry into the next calculation.
        EntryText = "";
        EntryBox.Text = "";
        // Shows the cleared state of the result display.
        DisplayBox.Text = "0";
        TotalAmountBox.Text = "0";
        PartAmountBox.Text = "0";
        PartPercentBox.Text = "0";
        RemainingBox.Text = "0";
        RateBox.Text = "6";
        TermYearsBox.Text = "30";
        TermMonthsBox.Text = "360";
        LoanAmountBox.Text = "0";
        ExtraBox.Text = "0";
        SummaryBox.Text = "0";
        // Sets Checked on two of the disabled radio buttons.
        TotalModeRadio.Checked = true;
        PartModeRadio.Checked = true;
        // InputStep goes back to 0 but StepIndex keeps its code, so the next press of the same
        // Compute button stores into that calculation's first box.
        InputStep = 0;
        // Disarms the 0 key, so it appends zeros again.
        ResetPending = false;
        // This message is shown and spoken like any other.
        ShowStatus("Zeroed some entries");
    }

    /// <summary>
    /// Shows the message and speaks it through the host form. Refresh repaints first, so the text
    /// appears before the speech call runs.
    /// </summary>
    internal void ShowStatus(string noteText)
    {
        // The raw text is shown before any escaping below.
        StatusBox.Text = noteText;
        Refresh();
        // Before speaking, any '&' that is not already the start of a known entity is replaced
        // with "&amp;", so markup-style text passed to SpeakText keeps its ampersands. Entities
        // that already exist are left as they are. The text shown in StatusBox is the raw,
        // unescaped string.
        if (noteText.IndexOf("&") > -1)
        {
            noteText = Regex.Replace(noteText, "&(?!(amp;|lt;|gt;|quot;|apos;))", "&amp;");
            noteText = Regex.Replace(noteText, "(&){1,}(?!(amp;|amp;|lt;|gt;|quot;|apos;))", "&amp;");
            noteText = noteText.Replace("&&&", "&amp;").Replace("&&", "&amp;");
        }
        // The escaped text is passed on, and HostForm must be set here. ShowStatus also runs
        // inside ComputeTermFromPayment, so a compute call can speak before it returns.
        HostForm.SpeakText(noteText);
    }
}
