/*
 * Plain Windows Forms window titled "Using JIRA Extension", sized in InitializeComponent, with its
 * component container released on dispose.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Codice.Client.Extension
{
	public class SplashForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;

		public SplashForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
            if (disposing)
	        {
                if (components != null) 
			    {
                    components.Dispose();
			    }
	        }
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "SplashForm";
			this.Text = "Using JIRA Extension";

		}
	}
}
