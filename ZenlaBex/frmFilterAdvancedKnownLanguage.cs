/*
 * Reports which of the employees chosen in the inherited filter speak a selected language.
 * ShowDialog initialises and fills the language drop-down before the base dialog opens. OpenReport
 * reads the chosen language ID and the secondary-language checkbox and resolves the criteria to a
 * batch on one connection. It then asks PeopleExtended for the matching rows and a permission
 * flag, and shows either a message or a person-by-language report in a viewer.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SelriVel;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	public class frmFilterAdvancedKnownLanguage : ZenlaBex.frmFilterAdvanced
	{
		private SelriVel.ctlSelectLanguage ctlSelectLanguage1;
        private System.Windows.Forms.CheckBox chkSecondary;
        private System.Windows.Forms.Label label1;

		public frmFilterAdvancedKnownLanguage()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, FilterCriteriaEmployees criteria)
		{
            ctlSelectLanguage1.Init(global);
			ctlSelectLanguage1.Requery(NullableInt.Null, "");

            base.ShowDialog(owner, global, criteria);
        }

        protected override void OpenReport()
        {
            bool bAuthorized = false;
            System.Data.DataTable dt;

            // The language ID is read before the connection opens, and the checkbox state is
            // passed with it to decide whether secondary speakers count.
            int langID = ctlSelectLanguage1.SelectedInt;

            using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
            {
                int Batch = m_oCriteria.Batch(cn);

                dt = PeopleExtended.ListWhoSpeakAsTable(cn, Batch, langID, this.chkSecondary.Checked, out bAuthorized);
            }
            // Lets pending window messages run after the query returns and before the report is
            // built.
            System.Windows.Forms.Application.DoEvents();

            // process table
            if (dt.Rows.Count == 0)
            {
                StandardMsgs.Inform(this, bAuthorized ? "No one matched your criteria." : "You lack permission to see known languages.", "Empty Report");
            }
            else
            {
                ZenlaBex.rptPersonXLanguages rpt = new ZenlaBex.rptPersonXLanguages();
                rpt.Run(dt, "Employees Who Speak " + this.ctlSelectLanguage1.SelectedText);

                // load report in viewer
                Form wParent;
                    wParent = WindowUtilities.GetMDIParent(this.Owner);

                    frmReportViewer frmViewer = new frmReportViewer();
                    this.Close();
                    frmViewer.Show(wParent, m_oGlobal, rpt);

                    // A non-empty table with a false flag means some people's languages were
                    // hidden, so the report is marked as possibly incomplete.
                    if (!bAuthorized) StandardMsgs.Warn("This report may be incomplete because you lack permission to see everyone's known languages.", "Incomplete Report");
            }
        }
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ctlSelectLanguage1 = new SelriVel.ctlSelectLanguage();
            this.label1 = new System.Windows.Forms.Label();
            this.chkSecondary = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(336, 112);
            this.btnCancel.TabIndex = 102;
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(232, 112);
            this.btnPreview.TabIndex = 100;
            this.btnPreview.Visible = true;
            // 
            // ctlSelectLanguage1
            // 
            this.ctlSelectLanguage1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlSelectLanguage1.Location = new System.Drawing.Point(72, 48);
            this.ctlSelectLanguage1.Name = "ctlSelectLanguage1";
            this.ctlSelectLanguage1.Size = new System.Drawing.Size(176, 21);
            this.ctlSelectLanguage1.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 23);
            this.label1.TabIndex = 10;
            this.label1.Text = "&Language";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkSecondary
            // 
            this.chkSecondary.Checked = true;
            this.chkSecondary.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkSecondary.Location = new System.Drawing.Point(8, 80);
            this.chkSecondary.Name = "chkSecondary";
            this.chkSecondary.Size = new System.Drawing.Size(408, 24);
            this.chkSecondary.TabIndex = 20;
            this.chkSecondary.Text = "Include employees who speak this language as a secondary language";
            // 
            // frmFilterAdvancedKnownLanguage
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(442, 144);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.chkSecondary,
                                                                          this.label1,
                                                                          this.ctlSelectLanguage1});
            this.Name = "frmFilterAdvancedKnownLanguage";
            this.Text = "Filter Employees Who Speak Selected Language";
            this.ResumeLayout(false);

        }
		#endregion
	}
}
