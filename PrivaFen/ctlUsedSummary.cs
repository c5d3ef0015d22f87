/*
 * Shows a grid of used-leave totals for a stored date range and employee filter. Requery runs the
 * database query on a worker thread while a modal busy dialog waits on it. It then rethrows any
 * worker exception, rebuilds the column styles from the returned table and binds it. After the
 * first successful load the control subscribes to leave change notifications, and Dispose
 * unsubscribes. Init must come before Requery, because the worker and the subscription both use
 * the stored Global.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using QuaroTo;
using WellaRia;
using PrisaTia;
using WelleFen;

namespace PrivaFen
{
	public class ctlUsedSummary : ctlAxGrid, IRequeryLeave2
	{
		private DateTime m_dtStart;
		private DateTime m_dtStop;
		private FilterCriteriaEmployees m_oFilterCriteriaEmployees;
		private IntDelegate m_fnOpenPersonLeave;
		private Global m_oGlobal;
		private bool m_fSubscribed=false;
		private System.ComponentModel.Container components = null;

		public ctlUsedSummary()
		{
			InitializeComponent();

			this.AllowNew = false;
			this.AllowDelete = false;
			this.AllowSorting = false;

			this.RowHeaderWidth = 180;

			this.RowHeaderColumnIndex = 1;

		}

        public void Init(Global global, IntDelegate fnOpenPersonLeave)
        {
            m_oGlobal = global;
            m_fnOpenPersonLeave = fnOpenPersonLeave;
        }

		public void Requery(RequeryLeaveReasonEnum reasonMask)
		{
			// The reason is ignored; any notification triggers a full reload with the range and
			// filter stored by the last four-argument call.
			Requery();
		}

        public void Requery(System.Data.SqlClient.SqlConnection openConnection, DateTime start, DateTime stop, FilterCriteriaEmployees filter)
		{
			// Stored so that later reloads from change notifications reuse the same range and
			// filter.
			m_dtStart = start;
			m_dtStop = stop;
			m_oFilterCriteriaEmployees = filter;
			Requery();
		}

        public void Requery()
		{
			MyAsyncRequery oAsyncRequery = new MyAsyncRequery(m_oGlobal, m_oFilterCriteriaEmployees, m_dtStart, m_dtStop);
			System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(oAsyncRequery.Work));
			thread.Start();
			using (frmBusyMessageCancel oBusyForm = new frmBusyMessageCancel())
			{
				// Blocks until the worker thread ends or the user cancels; on cancel the method
				// returns before the grid is cleared, so the previous contents remain.
				oBusyForm.ShowDialog((IWin32Window)this.ParentForm, thread, "Refreshing used leave summary...", TimeSpan.MaxValue, true);
				if (oBusyForm.Cancel)
				{
					return;
				}
			}
			// Exceptions from the worker are captured there and raised here on the UI thread.
			if (oAsyncRequery.Exception != null)
			{
				throw oAsyncRequery.Exception;
			}

			DataTable table = oAsyncRequery.Table;
			
			this.Caption = "Used Leave Summary, " + 
				NullableDate.FormatDateRange(m_dtStart, m_dtStop, DateFormat.ddMMMyyyy);

			this.Clear();

			// The first column is an open button bound to RowID and built with the delegate given
			// to Init.
			DataGridButtonColumnStyle2 dgbObject = new DataGridButtonColumnStyle2("RowID", StandardImages.OpenButtonUp, StandardImages.OpenButtonDn, m_fnOpenPersonLeave);
			this.ColumnStyles.Add(dgbObject);
			
			DataGridTextRO dgtc;
			
			using (Graphics g = this.CreateGraphics())
			{
				// Text columns start at index 2, so the table's first two columns get no text
				// style.
				for (int ix = 2; ix < table.Columns.Count; ix++)
				{
					DataColumn dc = table.Columns[ix];
					dgtc = new DataGridTextRO();
					dgtc.HeaderText = dc.ColumnName;
					dgtc.MappingName = dc.ColumnName;
					dgtc.Alignment = HorizontalAlignment.Right;
					// The width is the header text width plus 8 pixels, with a minimum of 90; a
					// header measuring 50 pixels gives 58, which becomes 90.
					int width = (int)g.MeasureString(dc.ColumnName, this.Font).Width + 8;
					dgtc.Width = width > 90 ? width : 90;
					this.ColumnStyles.Add(dgtc);
				}
			}

			table.AcceptChanges();
			table.DefaultView.AllowDelete = false;
			table.DefaultView.AllowNew = false;
			table.DefaultView.ApplyDefaultSort = false;

			this.Table = table;
			this.Bind();

			// The flag keeps this to a single subscription, although Requery runs many times.
			if (!m_fSubscribed)
			{
				m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
				m_fSubscribed = true;
			}
		}

		protected override void Dispose( bool disposing )
		{
            if (disposing)
            {
                if ((m_oGlobal != null) && m_fSubscribed)
                {
                    m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
		}
		#endregion

		private class MyAsyncRequery
		{
			private Global m_oGlobal;
			private FilterCriteriaEmployees m_oFilter;
			private DateTime m_dtStart;
			private DateTime m_dtStop;

			public System.Data.DataTable Table;
			public bool Authorized;

			public System.Exception Exception=null;

            public MyAsyncRequery(Global global, FilterCriteriaEmployees filter, DateTime start, DateTime stop)
            {
                m_oGlobal = global;
                m_oFilter = filter;
                m_dtStart = start;
                m_dtStop = stop;
            }

			public void Work()
			{
				try
				{
					// Runs on the worker thread with its own connection, opened and closed here.
					// The filter is turned into a batch number that is passed to SummarizeUsed.
					using (SqlConnection oConnection = m_oGlobal.OpenConnection())
					{
						int intBatch = m_oFilter.Batch(oConnection);
						Table = EmployeeLeaves.SummarizeUsed(oConnection, m_dtStart, m_dtStop, 
							intBatch, LeaveSummaryReportEnum.Employee, 
							UsedLeaveReportFlagEnum.None, out Authorized);
					}
				}
				catch (Exception e)
				{
					// Catching every exception keeps a failure from ending the thread unseen;
					// Requery checks this field after the dialog closes.
					Exception = e;
				}
			}
		}
    }
}
