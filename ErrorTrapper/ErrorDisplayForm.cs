/*
 * A Windows Forms dialog that shows a caught exception and lets the user report it or dismiss it.
 * The caller sets ExceptionShown, which fills the read-only details box, and subscribes to
 * SendCommand. Send raises that event with the stored exception, while Don't Send closes and
 * disposes the form. Show Details toggles the window height to reveal or hide the text box, which
 * sits below the initial client area.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ErrorTrapper;

namespace ErrorTrapper
{
    public class ErrorDisplayForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblIntro;
        private System.Windows.Forms.Button btnDontSend;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Button btnDetails;
        private System.Windows.Forms.TextBox txtExceptionText;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        internal ErrorDisplayForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDontSend = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.btnDetails = new System.Windows.Forms.Button();
            this.lblIntro = new System.Windows.Forms.Label();
            this.txtExceptionText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // btnDontSend
            // 
            this.btnDontSend.Location = new System.Drawing.Point(344, 72);
            this.btnDontSend.Name = "btnDontSend";
            this.btnDontSend.Size = new System.Drawing.Size(88, 23);
            this.btnDontSend.TabIndex = 0;
            this.btnDontSend.Text = "Don\'t Send";
            this.btnDontSend.Click += new System.EventHandler(this.btnDontSend_Click);
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(248, 72);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(88, 23);
            this.btnSend.TabIndex = 1;
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnDetails
            // 
            this.btnDetails.Location = new System.Drawing.Point(152, 72);
            this.btnDetails.Name = "btnDetails";
            this.btnDetails.Size = new System.Drawing.Size(88, 23);
            this.btnDetails.TabIndex = 2;
            this.btnDetails.Text = "Show Details";
            this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
            // 
            // lblIntro
            // 
            this.lblIntro.Location = new System.Drawing.Point(8, 8);
            this.lblIntro.Name = "lblIntro";
            this.lblIntro.Size = new System.Drawing.Size(424, 56);
            this.lblIntro.TabIndex = 3;
            this.lblIntro.Text = "This application has caused an error. We want to provide you the best possible " +
                "service and software on earth. In order to meet that goal, we need to know when " +
                "things break, so we\'ve provided you a way of reporting errors that occur. Would " +
                "you like to report this error to us so that we can build better software in the" +
                " future?";
            // 
            // txtExceptionText
            // 
            this.txtExceptionText.BackColor = System.Drawing.SystemColors.ControlLight;
            this.txtExceptionText.Location = new System.Drawing.Point(8, 104);
            this.txtExceptionText.Multiline = true;
            this.txtExceptionText.Name = "txtExceptionText";
            this.txtExceptionText.ReadOnly = true;
            this.txtExceptionText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtExceptionText.Size = new System.Drawing.Size(424, 88);
            this.txtExceptionText.TabIndex = 4;
            this.txtExceptionText.Text = "textBox1";
            // 
            // ErrorDisplayForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(440, 103);
            this.Controls.Add(this.txtExceptionText);
            this.Controls.Add(this.lblIntro);
            this.Controls.Add(this.btnDetails);
            this.Controls.Add(this.btnSend);
            this.Controls.Add(this.btnDontSend);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "ErrorDisplayForm";
            this.Text = "Whoops!";
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Starts false because the initial client height of 103 ends just above the details box at
        /// y 104.
        /// </summary>
        private bool blnDetailsVisible = false;
        private Exception __exceptionShown = null;
        private void btnDetails_Click(object sender, System.EventArgs e)
        {
            if (blnDetailsVisible) 
            {
                btnDetails.Text = "Show Details";
                this.Height=135;
            }
            else 
            {
                btnDetails.Text = "Hide Details";
                // The taller height exposes the details box (top 104, height 88) beneath the
                // buttons.
                this.Height=232;
            }
            blnDetailsVisible=!blnDetailsVisible;
        }
        public Exception ExceptionShown
        {
            get { return this.__exceptionShown; }
            set
            {
                __exceptionShown = value;
                // ToString is called on the new value, so assigning null throws here after the
                // field has already been set.
                this.txtExceptionText.Text=__exceptionShown.ToString();
            }
        }
        /// <summary>
        /// Backing delegate for SendCommand; it stays null until a handler is added, which the Send
        /// click checks for.
        /// </summary>
        private ErrorTrapperEventHandler sendCommandHandler = null;

        private void btnSend_Click(object sender, System.EventArgs e)
        {
                //
                // fire any event handlers that have been wired up
                //
                if (sendCommandHandler != null)
                {
                    // The form stays open after sending; closing it is left to the handlers.
                    ErrorTrapperEventArgs et = new ErrorTrapperEventArgs(this.__exceptionShown);
                    sendCommandHandler(this,et);
                }
            }
        private void btnDontSend_Click(object sender, System.EventArgs e)
        {
            this.Close();
            // Dispose after Close releases the form's controls and the designer container.
            this.Dispose();
        }
        public event ErrorTrapperEventHandler SendCommand
        {
            // Synchronized locks the form instance, so concurrent add and remove calls cannot lose
            // a handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add 
            {
                this.sendCommandHandler = (ErrorTrapperEventHandler) System.Delegate.Combine(sendCommandHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove 
            {
                this.sendCommandHandler = (ErrorTrapperEventHandler) System.Delegate.Remove(sendCommandHandler, value);
            }
        }
        /// <summary>
        /// Maps to the window title, which defaults to "Whoops!".
        /// </summary>
        public string UILabel
        {
            get { return this.Text; }
            set { this.Text=value; }
        }
        public string Introduction
        {
            get { return this.lblIntro.Text; }
            set { this.lblIntro.Text=value; }
        }
    }
}
