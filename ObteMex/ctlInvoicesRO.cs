using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using System.Data.SqlClient;

namespace ObteMex
{
	/// <summary>
	/// Summary description for ctlInvoicesRO.
	/// </summary>
	public partial class ctlInvoicesRO : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ColumnHeader colInvoiceID;
		private System.Windows.Forms.ColumnHeader colStatus;
		private System.Windows.Forms.ColumnHeader colDue;
		private System.Windows.Forms.ColumnHeader colTotal;
		private System.Windows.Forms.ColumnHeader colBalance;
		private System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;
		InvoiceFilter m_oFilter = null;
		VoidDelegate m_fnRequery = null;

		public ctlInvoicesRO()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Requery is the only place that subscribes, so both fields are set only if it
				// ran. This removes the handler from the invoices sync before the control goes
				// away.
				if(m_oGlobal != null && m_fnRequery != null)
					m_oGlobal.Syncs.InvoicesSync.Unsubscribe(m_fnRequery);
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvItems = new System.Windows.Forms.ListView();
			this.colInvoiceID = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.colDue = new System.Windows.Forms.ColumnHeader();
			this.colTotal = new System.Windows.Forms.ColumnHeader();
			this.colBalance = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.lvItems.BackColor = System.Drawing.SystemColors.Control;
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colInvoiceID,
																					  this.colStatus,
																					  this.colDue,
																					  this.colTotal,
																					  this.colBalance});
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvItems.Location = new System.Drawing.Point(0, 16);
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(536, 168);
			this.lvItems.TabIndex = 0;
			this.lvItems.View = System.Windows.Forms.View.Details;
			// 
			// colInvoiceID
			// 
			this.colInvoiceID.Text = "InvoiceID";
			this.colInvoiceID.Width = 64;
			// 
			// colStatus
			// 
			this.colStatus.Text = "Status";
			this.colStatus.Width = 120;
			// 
			// colDue
			// 
			this.colDue.Text = "Due";
			this.colDue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// colTotal
			// 
			this.colTotal.Text = "Total";
			this.colTotal.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// colBalance
			// 
			this.colBalance.Text = "Balance";
			this.colBalance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colBalance.Width = 90;
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(360, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "label1";
			// 
			// ctlInvoicesRO
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.lvItems});
			this.Name = "ctlInvoicesRO";
			this.Size = new System.Drawing.Size(536, 184);
			this.ResumeLayout(false);

		}
		#endregion

		
		/// <summary>
		/// Standard initialization function.
		/// </summary>
		public void Init(Global global)
		{
			m_oGlobal = global; // this global is the same as used to instantiate this control in the container
		}

		/// <summary>
		/// Clear the list.  use Requery() to restore it.
		/// </summary>
		public void Clear()
		{
			label1.Text = "Select an employee.";
			lvItems.Items.Clear();
			// Clearing the filter leaves the subscription in place. Requery(int) sets a new filter
			// before it fetches again.
			m_oFilter = null;
		}

		/// <summary>
		/// Lists the invoices of the current filter; after Clear there is no filter and the sync
		/// leaves the list empty.
		/// </summary>
		private void MyRequery()
		{
			if(m_oFilter == null) return;
			InvoiceSelect[] invoices;
			using(SqlConnection cn = m_oGlobal.OpenConnection())
				invoices = m_oFilter.List(cn);
			string dateFormat = NullableDate.GetShortDateYYFormatString();
			lvItems.Items.Clear();
			foreach(InvoiceSelect invoice in invoices)
			{
				ListViewItem item = lvItems.Items.Add(invoice.InvoiceID.ToString());
				item.SubItems.Add(invoice.Status);
				item.SubItems.Add(invoice.Due.ToString(dateFormat));
				item.SubItems.Add(invoice.Total.ToString("0.00"));
				item.SubItems.Add(invoice.Balance.ToString("0.00"));
				item.Tag = invoice.InvoiceID;
			}
			label1.Text = invoices.Length == 0 ? "No invoices." : "Invoices";
		}

		/// <summary>
		/// Standard requery action.  Shows the invoices of the given employee.
		/// </summary>
		public void Requery(int employeeID)
		{
			// The filter is set before MyRequery runs, so the fetch uses this employee.
			m_oFilter = InvoiceFilter.InvoicesForEmployee(employeeID);
			MyRequery();
			// Subscribe at most once. Later calls only replace m_oFilter, and a second Subscribe
			// would add a duplicate handler.
			if(m_fnRequery == null) // only once, since it will refetch the right filter
			{
				m_fnRequery = new VoidDelegate(MyRequery);
				m_oGlobal.Syncs.InvoicesSync.Subscribe(m_fnRequery);
			}
		}
	}
}
