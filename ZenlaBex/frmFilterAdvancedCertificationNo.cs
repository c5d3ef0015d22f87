/*
 * Shows a dialog that lists employees who lack a chosen certification as of a date, on top of the
 * base employee filter. ShowDialog refreshes the certification list from the database before the
 * base shows the form. OpenReport builds the filter batch, queries the employees without the
 * certification and opens a two-column matrix report, or explains why the result is empty.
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
	/// Summary description for frmFilterAdvancedCertificationNo.
	/// </summary>
	public class frmFilterAdvancedCertificationNo : frmFilterAdvanced
	{
        private Label label1;
        private Label label2;
        private DateTimePicker dateTimePicker1;
        private SelriVel.ctlSelectCertification ctlCertifications;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedCertificationNo()
		{
			InitializeComponent();
            // This runs after InitializeComponent, so the picker starts on the current day each
            // time the form is created.
            dateTimePicker1.Value   = DateTime.Today;
		}

		public void
		ShowDialog(
			IWin32Window		owner,
			Global				global,
            FilterCriteriaEmployees    criteria)
		{
			using (SqlConnection cn = global.OpenConnection())
			{
				// Requery uses a connection that is closed right after, so the list matches the
				// database at the moment the dialog opens.
				ctlCertifications.Requery(cn);
			}

            base.ShowDialog(owner, global, criteria);
		}

		protected override void OpenReport()
		{
			// All inputs are read from the controls before any connection opens.
			DateTime            date            = dateTimePicker1.Value;
			int                 certificationID = ctlCertifications.SelectedInt;
			string              certification   = ctlCertifications.SelectedText;
            string              description;
			DataTable			table;
			bool                authorized;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
                System.Int32 batch = m_oCriteria.Batch(cn);

                // The description is built on the same connection right after the batch and is
                // passed to the report next to the title.
                description = m_oCriteria.GetDescriptions(cn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);

                table = Certifications.ListEmployeesWithoutCertificationAsTable(
                    cn,
					batch,
					certificationID,
					date,
					out authorized);
			}

			if (table.Rows.Count > 0)
			{
                rptMatrix report = new rptMatrix();
                // The title appends the selected certification's text, so one shown as X gives
                // "Employees without X".
                report.Run(table.DefaultView, "Employees without " + certification, description, LayoutColumnCollectionFlagEnum.None, new LayoutMatrixDelegate(LayoutColumns));

                // The MDI parent of this form is captured before Close and becomes the viewer's
                // owner.
                Form owner = WindowUtilities.GetMDIParent(this);

                this.Close();

                frmReportViewer viewer = new frmReportViewer();
                viewer.Show(owner, m_oGlobal, report);

				// On a partial result, the note that some records were left out comes after the
				// viewer opens.
				if (!authorized)
				{
					StandardMsgs.Inform(
						this,
						"Some records were not shown because you lacked read permissions on some employees' certifications.",
						"Incomplete Report");
				}
			}
			else
			{
				// The two empty-report messages are told apart only by the authorized flag.
				if (authorized)
				{
					StandardMsgs.Inform(
						this,
						"The report was empty.",
						"Empty Report");
				}
                else
                {
                    StandardMsgs.Inform(
                        this,
                        "You are not authorized to see certifications.",
                        "Not Authorized");
                }
            }
		}

		/// <summary>
		/// Lays out only the Employee and Certifications columns, in that order.
		/// </summary>
		private void LayoutColumns(ReportColumns engine, DataColumnCollection columns)
		{
            engine.Add(columns["Employee"],         LayoutColumnFlagEnum.None);
            engine.Add(columns["Certifications"],   LayoutColumnFlagEnum.None);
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.ctlCertifications = new SelriVel.ctlSelectCertification();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(336, 104);
            this.btnCancel.TabIndex = 110;
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(232, 104);
            this.btnPreview.TabIndex = 100;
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
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 21);
            this.label1.TabIndex = 2;
            this.label1.Text = "List &employees without";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 20);
            this.label2.TabIndex = 20;
            this.label2.Text = "&as of";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker1.Location = new System.Drawing.Point(136, 72);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new System.Drawing.Size(96, 20);
            this.dateTimePicker1.TabIndex = 30;
            // 
            // ctlCertifications
            // 
            this.ctlCertifications.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlCertifications.Location = new System.Drawing.Point(136, 40);
            this.ctlCertifications.MaxDropDownItems = 8;
            this.ctlCertifications.Name = "ctlCertifications";
            this.ctlCertifications.Size = new System.Drawing.Size(200, 21);
            this.ctlCertifications.TabIndex = 3;
            // 
            // frmFilterAdvancedCertificationNo
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(444, 136);
            this.Controls.Add(this.ctlCertifications);
            this.Controls.Add(this.dateTimePicker1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ctlFilter1);
            this.Controls.Add(this.labelInclude0);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Name = "frmFilterAdvancedCertificationNo";
            this.Text = "List Employees Without Certification";
            this.ResumeLayout(false);

		}
        #endregion
    }
}
