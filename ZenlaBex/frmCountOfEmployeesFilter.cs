/*
 * Lets the user choose which groupings (manager, location, department, division) to count active
 * employees by, then queries the counts and opens the result in a report viewer. The dialog must
 * be shown through the ShowDialog overload that takes the global object: it presets the check
 * boxes, relabels the division box and stores the global object that the Preview handler later
 * uses for its connection and viewer. Preview copies the query results into a table. If the table
 * is empty, the user is told and the dialog stays open; otherwise the report runs, the dialog
 * closes and the viewer opens.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using TorvaTor;
using DataDynamics.ActiveReports;
using QuaroTo;
using WelleFen;
using WellaRia;
using PrisaTia;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmCountOfEmployeesFilter.
	/// </summary>
	public class frmCountOfEmployeesFilter : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkManager;
		private System.Windows.Forms.CheckBox chkDivision;
		private System.Windows.Forms.CheckBox chkDepartment;
		private System.Windows.Forms.CheckBox chkLocation;
		/// <summary>
		/// Assigned only in the ShowDialog overload below and read by btnPreview_Click, so that
		/// overload has to be the one used to show the form.
		/// </summary>
		private QuaroTo.Global m_oGlobal;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmCountOfEmployeesFilter()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, bool manager, bool department, bool division, bool location)
		{
			chkDepartment.Checked=department;
			chkManager.Checked=manager;
			chkDivision.Checked=division;
			chkLocation.Checked=location;

			// The division box shows the company's own label for divisions instead of the
			// designer's text.
			chkDivision.Text=global.CompanySettings.DivisionLabel;
			m_oGlobal=global;
			// Resolves to Form.ShowDialog(IWin32Window), so this is a modal call that returns once
			// the form closes, not a recursive call.
			this.ShowDialog(owner);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose (disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.chkManager = new System.Windows.Forms.CheckBox();
            this.btnPreview = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkDivision = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkLocation = new System.Windows.Forms.CheckBox();
            this.chkDepartment = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkManager
            // 
            this.chkManager.Checked = true;
            this.chkManager.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.chkManager.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkManager.Location = new System.Drawing.Point(120, 48);
            this.chkManager.Name = "chkManager";
            this.chkManager.Size = new System.Drawing.Size(104, 16);
            this.chkManager.TabIndex = 0;
            this.chkManager.Text = "Manager";
            // 
            // btnPreview
            // 
            this.btnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPreview.Location = new System.Drawing.Point(142, 96);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(96, 24);
            this.btnPreview.TabIndex = 1;
            this.btnPreview.Text = "Preview";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(38, 96);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // chkDivision
            // 
            this.chkDivision.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDivision.Location = new System.Drawing.Point(8, 48);
            this.chkDivision.Name = "chkDivision";
            this.chkDivision.Size = new System.Drawing.Size(104, 16);
            this.chkDivision.TabIndex = 3;
            this.chkDivision.Text = "Division";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.chkLocation,
                                                                                    this.chkDepartment,
                                                                                    this.chkManager,
                                                                                    this.chkDivision});
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(232, 80);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Count active employees for each...";
            // 
            // chkLocation
            // 
            this.chkLocation.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkLocation.Location = new System.Drawing.Point(120, 24);
            this.chkLocation.Name = "chkLocation";
            this.chkLocation.Size = new System.Drawing.Size(104, 16);
            this.chkLocation.TabIndex = 5;
            this.chkLocation.Text = "Location";
            // 
            // chkDepartment
            // 
            this.chkDepartment.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDepartment.Location = new System.Drawing.Point(8, 24);
            this.chkDepartment.Name = "chkDepartment";
            this.chkDepartment.Size = new System.Drawing.Size(104, 16);
            this.chkDepartment.TabIndex = 4;
            this.chkDepartment.Text = "Department";
            // 
            // frmCountOfEmployeesFilter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(246, 125);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.groupBox1,
                                                                          this.btnCancel,
                                                                          this.btnPreview});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmCountOfEmployeesFilter";
            this.ShowInTaskbar = false;
            this.Text = "Count of Active Employees Report";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
            DataTable oData;
            // The reader and connection are disposed as soon as the rows are copied into the
            // table, before any report work starts.
            using (SqlConnection cn = m_oGlobal.OpenConnection())
                using (IDataReader dr = Employees.CountBySectionAsDataReader(cn, this.chkManager.Checked, this.chkLocation.Checked, this.chkDepartment.Checked, this.chkDivision.Checked))
                    oData = Data.ConvertDataReaderToDataTable(dr);

            // An empty result returns without closing the dialog, so the user can change the
            // choices and try again.
            if (oData.Rows.Count == 0)
            {
                StandardMsgs.Inform("No data matched the filter you selected.", "Empty report");
                return;
            }

			rptCountOfEmployees oReport=new rptCountOfEmployees();
			oReport.Run(oData);

		    // The MDI parent is taken from Owner before Close, so the viewer opens under the same
		    // parent the dialog had.
		    Form oParent=WindowUtilities.GetMDIParent(this.Owner);
			this.Close();
			frmReportViewer oViewer=new frmReportViewer();
			oViewer.Show(oParent, m_oGlobal, oReport);
		    return;
		}
	}
}
