/*
 * Builds an FMLA history report for the selected employee. It loads that employee's FMLA records
 * into a table and shows a notice if there are none; otherwise it closes this form and opens the
 * report in a viewer under the owner's MDI parent.
 */
namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterEmployeeFMLA.
	/// </summary>
	public class frmFilterEmployeeFMLA : ZenlaBex.frmFilterEmployee 
	{
		#region Constructors
		public frmFilterEmployeeFMLA() 
		{
			InitializedComponent();
		}
		#endregion

		#region InitializeComponent

		private void InitializedComponent(){
		}


		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Visible = true;
			// 
			// ctlEmployeeID
			// 
			this.ctlEmployeeID.Visible = true;
			// 
			// label3
			// 
			this.label3.Visible = true;
			// 
			// frmFilterEmployeeFMLA
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(284, 71);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnClose,
																		  this.btnPreview,
																		  this.ctlEmployeeID,
																		  this.label3});
			this.Name = "frmFilterEmployeeFMLA";
			this.Text = "Filter FMLA History";
			this.ResumeLayout(false);

		}
		#endregion

	protected override void OpenReportAfterVerifyingEmployeeSelection() 
	{
		m_oConnection.Open();
		System.Data.DataTable dt;
		try
		{
			System.Data.IDataReader dr = WellaRia.FMLAs.ListAsDataReader(m_oConnection, this.EmployeeID.ID);
			dt = WelleFen.Data.ConvertDataReaderToDataTable(dr);
		}
		finally
		{
			// Closing in finally releases the connection even if the read or conversion throws.
			m_oConnection.Close();
		}
		//check for empty report
		if (dt.Rows.Count == 0) 
		{
			PrisaTia.StandardMsgs.Inform(this, "The employee has no FMLA recorded.", "Empty Report");
			return;
		}
		//grab parent form
		System.Windows.Forms.Form parentform = WelleFen.WindowUtilities.GetMDIParent(this.Owner);
		//close this window
		this.Close();
		// The report is fed the loaded table and run, then shown in a viewer attached to the MDI
		// parent found before this form closed.
		FMLAHistoryReport rpt = new FMLAHistoryReport();
		rpt.DataSource = dt;
		rpt.Run();
		ZenlaBex.frmReportViewer viewer = new frmReportViewer();
		viewer.Show(parentform, rpt);
	}
	}
}
