// Stands in for AxSHDocVw, the Windows Forms wrapper of the Internet Explorer browser control: a blank
// control that takes the settings the forms give it (no ActiveX here).
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : Control, ISupportInitialize
	{
		public AxHost.State OcxState { get; set; }

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}
