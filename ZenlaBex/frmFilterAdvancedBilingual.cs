/*
 * Shows the base employee-filter dialog and, on preview, lists bilingual employees from the
 * filtered batch in an rptPersonXLanguages report, closing this dialog and opening the report in a
 * viewer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterAdvancedBilingual.
	/// </summary>
	public class frmFilterAdvancedBilingual : frmFilterAdvanced
	{
		public frmFilterAdvancedBilingual()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Passes the caller's criteria straight to the base, with no saved settings involved.
		/// </summary>
		public void
		ShowDialog(
			IWin32Window		owner,
			Global				global,
            FilterCriteriaEmployees    criteria)
		{
            base.ShowDialog(owner, global, criteria);
		}

		protected override void OpenReport()
		{
			DataTable            table;
			bool                 authorized;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
                System.Int32 batch = m_oCriteria.Batch(cn);
                // authorized reports whether the known languages could be read for everyone. It
                // chooses the empty-report message and triggers the warning shown after the viewer
                // opens.
                table = PeopleExtended.ListBilingualAsTable(cn, batch, out authorized);
			}

			// let the screen refresh
			Application.DoEvents();

			// display result
			if (table.Rows.Count == 0)
			{
				PrisaTia.StandardMsgs.Inform(
					this,
					authorized
						? "No one matched your criteria."
						: "You lack permission to see known languages.",
					"Empty Report");
			}
			else
			{
				rptPersonXLanguages report = new ZenlaBex.rptPersonXLanguages();
				// Only the table and a fixed title are passed, so no filter description appears on
				// this report.
				report.Run(table, "Bilingual Employees");

				Form owner = WindowUtilities.GetMDIParent(Owner);

				frmReportViewer viewer = new frmReportViewer();
				this.Close();
				viewer.Show(owner, m_oGlobal, report);

				if (!authorized)
				{
					PrisaTia.StandardMsgs.Warn(
						"This report may be incomplete because you lack permission to see everyone's known languages.",
						"Incomplete Report");
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Visible = true;
			// 
			// frmFilterAdvancedBilingual
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 72);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Name = "frmFilterAdvancedBilingual";
			this.Text = "Filter Bilingual Employees";
			this.ResumeLayout(false);

		}
        #endregion
	}
}
