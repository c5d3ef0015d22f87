/*
 * Turns the chosen period, top-row count and organisation filter from the base filter form into a
 * most-truant employee report. The query result is copied into a table, and then this form closes
 * and a viewer shows the report.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;

using WelleFen;
using PrisaTia;
using WellaRia;

namespace ZenlaBex
{
	public class frmFilterEmployeesPeriodTopTruant : frmFilterEmployeesPeriodTop
	{
		private System.ComponentModel.Container components = null;
		public frmFilterEmployeesPeriodTopTruant()
		{
			InitializeComponent();
		}
		protected override void OpenReport()
		{
			DateTime startDate;
			DateTime endDate;

			this.GetPeriod(out startDate, out endDate);

			m_oConnection.Open();
			System.Data.DataTable oData;
			System.Data.IDataReader oReader;

			try
			{
				oReader = EmployeeLeaves.ListEmployeeMostTruant(m_oConnection, TopRows, startDate, endDate, GetEmployeeOrgFilter());
				// The reader is copied into a table inside the try, so every row is read before
				// the finally block closes the connection.
				oData = Data.ConvertDataReaderToDataTable(oReader);
			}
			finally
			{
				m_oConnection.Close();
			}

			// When nothing matches, the form stays open so the filter can be changed.
			if (oData.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No employees matched your filter.", "Empty Report");
				return;
			}

			// The parent is looked up from Owner before this form closes, and the viewer is then
			// shown under it.
			Form oParent = WindowUtilities.GetMDIParent(this.Owner);
			this.Close();

			MostTruant oReport = new MostTruant();
			oReport.Run(oData); 
			frmReportViewer oViewer = new frmReportViewer ();
			oViewer.Show(oParent, oReport);
		}
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Text = "frmFilterEmployeesPeriodTopTruant";
		}
	}
}
