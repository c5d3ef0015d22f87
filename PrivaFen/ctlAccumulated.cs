/*
 * Shows a grid of each filtered employee's available leave as of a date, loaded on a background
 * thread. Requery packages the stored global, filter and date into a request object and hands its
 * thread to the base class. The OnRequeryCompleted override builds column styles from whatever
 * columns the returned table has, binds it, and reports the outcome to EndRefreshingList.
 */
namespace PrivaFen{
	using System;
	using System.Drawing;
	using System.Data;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	using System.Threading;
	using WelleFen;
	using PrisaTia;
	using WellaRia;
	using QuaroTo;
	
	public class ctlAccumulated : ctlAxGrid, IRequeryLeave2{

		/// <summary>
		/// Runs on a worker thread and leaves its results and any exception in public fields for
		/// the UI thread to read after Completed is set.
		/// </summary>
		private class MyAsyncRequery{
			public Exception	Exception = null;
			public bool			Completed = false;
			public DataTable	Table = null;
			
			Global					m_oGlobal = null;
			FilterCriteriaEmployees	m_oFilter = null;
			DateTime				m_dtDate;
			
			public MyAsyncRequery(Global global, FilterCriteriaEmployees filter, DateTime date){
				m_oGlobal = global;
				m_oFilter = filter;
				m_dtDate = date;
			}
			
			public void Work(){
				try{
					// Opens its own connection because it runs off the UI thread. Any exception is
					// stored rather than thrown, and Completed is set either way.
					using(SqlConnection conn = m_oGlobal.OpenConnection()){
						int iBatch = m_oFilter.Batch(conn);
						Table = EmployeeLeaves.SummarizeAvailableAsTable(
							conn, m_dtDate, iBatch, false, 500, null
							);

					}
				}catch(Exception e){
					Exception = e;
				}	
				Completed = true;
			}
		}

		private Thread						m_oRequeryThread = null;
		private bool						m_fSubscribed = false;
		private IntDelegate					m_fnOpenPersonLeave;
		private Global 						m_oGlobal = null;
		private FilterCriteriaEmployees		m_oFilter = null;
		private DateTime					m_dtDate;
		private MyAsyncRequery				m_oAsyncRequery = null;
		private System.ComponentModel.Container components = null;

		public ctlAccumulated(){
			InitializeComponent();
			this.RowHeaderColumnIndex=1;
			this.RowHeaderWidth=180;
			this.AllowNew=false;
		}

		public void Init(Global global, IntDelegate fnOpenPersonLeave){
			m_oGlobal = global;
			m_fnOpenPersonLeave = fnOpenPersonLeave;
		}
		
		public void Requery(RequeryLeaveReasonEnum reasonMask){
			Requery();
		}
		
		public void Requery(DateTime current, FilterCriteriaEmployees filter){
			m_dtDate = current;
			m_oFilter = filter;
			Requery();
		}
		
		public void Requery(){
			// Each call makes a new request object, so OnRequeryCompleted reads the newest
			// request's results. A still-running earlier thread is aborted.
			m_oAsyncRequery = new MyAsyncRequery(m_oGlobal, m_oFilter, m_dtDate);
			
			if(m_oRequeryThread != null && m_oRequeryThread.ThreadState == ThreadState.Running){
				m_oRequeryThread.Abort();
			}
			
			m_oRequeryThread = new Thread(new ThreadStart(m_oAsyncRequery.Work));
			BeginRequeryingList(m_oRequeryThread);
		}
		
		protected override void OnRequeryCompleted(){
			if(m_oAsyncRequery.Completed
					&& m_oAsyncRequery.Exception == null){
						
				DataTable table = m_oAsyncRequery.Table;
				this.Clear();
				
				// Styles follow the returned table: a button style on RowID first, then a
				// right-aligned read-only text style for each column from index 2 on, each at
				// least 90 pixels wide.
				DataGridButtonColumnStyle2 colSty = new DataGridButtonColumnStyle2("RowID", StandardImages.OpenButtonUp, StandardImages.OpenButtonDn, m_fnOpenPersonLeave);
				this.ColumnStyles.Add(colSty);
				
				DataGridTextRO txtRO;
				Graphics g = this.CreateGraphics();
				
				try{
					for(int i = 2; i<table.Columns.Count; i++){
						DataColumn col = table.Columns[i];
						
						txtRO = new DataGridTextRO();
						txtRO.HeaderText = col.ColumnName;
						txtRO.MappingName = col.ColumnName;
						txtRO.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
						int iWidth = ((int)g.MeasureString(col.ColumnName, this.Font).Width)+8;
						txtRO.Width = iWidth>90?iWidth:90;
						this.ColumnStyles.Add(txtRO);
					}
				}finally{
					g.Dispose();
				}
				
				// Turning off add, delete and default sort on the view stops the grid from adding
				// or removing rows through it.
				table.AcceptChanges();
				table.DefaultView.AllowDelete = false;
				table.DefaultView.AllowNew = false;
				table.DefaultView.ApplyDefaultSort = false;
				
				this.Table = table;
				this.Bind();
					
				if(!m_fSubscribed){
					m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
					m_fSubscribed = true;
				}
			}
			// Runs even when the request failed, passing its completion flag and exception to the
			// base class.
			base.EndRefreshingList(m_oAsyncRequery.Completed, m_oAsyncRequery.Exception);
		}

		protected override void Dispose( bool disposing){
			if(disposing){
				if(m_oGlobal != null && m_fSubscribed)
					m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);
				if (components != null){
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
