/*
 * Shows a dialog for listing employees on a benefit's waiting list, with the benefit picker and
 * employee filter supplied by the base frmFilterAdvancedBenefit. ShowDialog restores the last
 * benefit and criteria from BenefitWLSettings. OpenReport is invoked by the base. It builds a
 * BenefitFilter, turns it into a batch on one connection, lists that batch as a table on a second
 * connection, and shows the table as a matrix report whose columns MyLayoutColumns arranges.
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
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterAdvancedBenefitWL.
	/// </summary>
	public class frmFilterAdvancedBenefitWL : frmFilterAdvancedBenefit
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedBenefitWL()
		{
			InitializeComponent();
		}

		public void
		ShowDialog(
			IWin32Window		owner,
			Global				global)
		{
            // The saved criteria and benefit ID seed the base dialog, so it reopens with the
            // user's previous choices.
            BenefitWLSettings settings = global.UserSettings.BenefitWLSettings;
            base.ShowDialog(owner, global, settings.Criteria, settings.BenefitID);
		}

		protected override void OpenReport()
		{
            Int32 batch;
            Int32 result;
            // The filter combines the picked benefit, WaitListed.Raise() and the employee
            // criteria. A null BenefitID is accepted, and the heading below treats it as no single
            // benefit.
            BenefitFilter filter = new BenefitFilter();
            filter.BenefitID        = ctlBenefitID.SelectedID;
            filter.WaitListed.Raise();
            filter.FilterEmployees  = m_oCriteria;

            // create batch
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                // Batch returns the batch ID and reports a count through result, and a count of
                // zero ends with the empty-report message.
                batch = filter.Batch(cn, out result);
            }

            if (result == 0)
            {
                StandardMsgs.Inform(this, "No benefit selections matched your criteria.", "Empty Report");
            }
            else
            {
                // Settings are saved only after a non-empty batch, so an empty run leaves the
                // previous choices in place.
                BenefitWLSettings settings = m_oGlobal.UserSettings.BenefitWLSettings;
                settings.BenefitID = filter.BenefitID;
                settings.Criteria = m_oCriteria;

                // build table
                DataTable table;
                string description;
                bool authorized;
                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    // The batch ID from the first connection is used again here on a new
                    // connection.
                    table = BenefitFilter.ListAsTable(cn, batch, out authorized);
                    description = m_oCriteria.GetDescriptions(cn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
                }

                // compose heading
                string heading = filter.BenefitID.IsNull
                    ? "Benefit Waiting List"
                    : ctlBenefitID.SelectedText + " Waiting List";

                // Unlike in the other reports, this warning appears before the report is built and
                // the viewer is opened, while the dialog is still up.
                if (!authorized)
                {
                    StandardMsgs.Warn(
                        this,
                        "This report is incomplete because you lack read permission on some employee selections.",
                        "Incomplete Report");
                }

                rptMatrix report = new rptMatrix();
                // MyLayoutColumns is passed as a delegate so the report takes its column order and
                // captions from that method.
                report.Run(table.DefaultView, heading, description, LayoutColumnCollectionFlagEnum.None, new LayoutMatrixDelegate(MyLayoutColumns));

                this.Close();

                Form owner = WindowUtilities.GetMDIParent(this.Owner);
                frmReportViewer viewer = new frmReportViewer();
                viewer.Show(owner, m_oGlobal, report);
			}
		}

        /// <summary>
        /// Sets a fixed column order and shortens several captions. Benefit is added only when no
        /// single benefit is picked, because otherwise the heading already names it. Each named
        /// column must exist: the DataColumnCollection string indexer returns null for a missing
        /// name, and the Caption assignments would then throw a NullReferenceException.
        /// </summary>
        private void MyLayoutColumns(ReportColumns engine, DataColumnCollection columns)
        {
            engine.Add(columns["Employee"],			LayoutColumnFlagEnum.None);
            engine.Add(columns["SSN"],				LayoutColumnFlagEnum.None);
            if (ctlBenefitID.SelectedID.IsNull)
            {
                engine.Add(columns["Benefit"],			LayoutColumnFlagEnum.None);
            }
            DataColumn dc = columns["Wait List Queue"];
            dc.Caption = "WL Queue";
            engine.Add(dc,							LayoutColumnFlagEnum.None);
            dc = columns["Wait List Date"];
            dc.Caption = "WL Date";
            engine.Add(dc,							LayoutColumnFlagEnum.None);
            engine.Add(columns["Home Address"],		LayoutColumnFlagEnum.None);
            dc = columns["Home Address (cont.)"];
            dc.Caption = "Address (cont.)";
            engine.Add(dc,	LayoutColumnFlagEnum.None);
            dc = columns["Home City"];
            dc.Caption = "City";
            engine.Add(dc,							LayoutColumnFlagEnum.None);
            dc = columns["Home State"];
            dc.Caption = "State";
            engine.Add(dc,							LayoutColumnFlagEnum.None);
            dc = columns["Home ZIP"];
            dc.Caption = "ZIP";
            engine.Add(dc,							LayoutColumnFlagEnum.None);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so only the base Dispose does any work
			// here.
			if( disposing )
			{
				if(components != null)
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
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Visible = true;
			// 
			// ctlBenefitID
			// 
			this.ctlBenefitID.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(344, 40);
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(240, 40);
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// frmFilterAdvancedBenefitWL
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 72);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ctlBenefitID);
			this.Controls.Add(this.ctlFilter1);
			this.Controls.Add(this.labelInclude0);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Name = "frmFilterAdvancedBenefitWL";
			this.Text = "Benefit Waiting List";
			this.ResumeLayout(false);

		}
        #endregion
	}
}
