/*
 * Defines a checklist report whose layout is loaded from an embedded .rpx resource. The
 * constructor binds its sections and controls by position and sets the output format of the date
 * box. Init writes the title label, so it has to be called after construction for the title to
 * replace the layout's text.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using Label = DataDynamics.ActiveReports.Label;
using TextBox = DataDynamics.ActiveReports.TextBox;
using DataDynamics.ActiveReports.Document;
using QuaroTo;
using WellaRia;
using WelleFen;
using TorvaTor;
using GalneTec;
namespace ZenlaBex
{
	public class rptEmployeeChecklist : ActiveReport
	{
		public rptEmployeeChecklist()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
			
			// This runs after InitializeReport because txtDate is only assigned there; the
			// short-date pattern comes from NullableDate.
			txtDate.OutputFormat=NullableDate.GetShortDateYYFormatString();
			
		}

        public void Init(string title)
        {
            // This overwrites whatever text the layout gave the title label.
            lblTitle.Text=title;
        }
        
        #region ActiveReports Designer generated code
        
        private GroupHeader GroupHeader1 = null;
        private Label Label2 = null;
        private Label Label3 = null;
        private Line Line1 = null;
        private Label lblTitle = null;
        private Detail Detail = null;
        private TextBox txtDate = null;
        private TextBox TextBox2 = null;
        private GroupFooter GroupFooter1 = null;
		
		public void InitializeReport()
		{
            // Controls are fetched by index within each section, so reordering them in the .rpx
            // changes which field each cast receives or makes a cast throw.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptEmployeeChecklist.rpx");
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.Label2 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[0]));
            this.Label3 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[2]));
            this.lblTitle = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[3]));
            this.txtDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
        }
        
		#endregion
    
    }
}
