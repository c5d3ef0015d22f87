/*
 * Shows a checkable, sortable list of payments and runs the actions on them: add, edit, delete,
 * statements and a payments report. Init stores the shared Global and the filter, and makes the
 * control its own list sorter. Requery then runs the filter's query on a worker thread behind a
 * busy dialog; once that finishes, RefreshList rebuilds the rows. Rows are reached through their
 * Tag, read as the payment ID, which sorting, deleting, statements and printing use to find the
 * PaymentSelect or to work in the database. The first Requery subscribes to the payments sync so
 * later changes reload short lists, and Dispose removes that subscription.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using System.Data;
using System.Data.SqlClient;

using WelleFen;
using QuaroTo;
using PrisaTia;
using WellaRia;
using ZenlaBex;

namespace ObteMex
{
	public class ctlPayments : PrisaTia.ctlAxDetail, IComparer
	{
		private Global m_oGlobal;
		private System.Windows.Forms.ColumnHeader colPaymentID;
		private System.Windows.Forms.ColumnHeader colStatus;
		private System.Windows.Forms.ColumnHeader colEmployee;
		private System.Windows.Forms.Button btnStatement;
		private System.Windows.Forms.ColumnHeader colTransaction;
		private System.Windows.Forms.ColumnHeader colReceived;
		private System.Windows.Forms.ColumnHeader colPayment;
		private System.Windows.Forms.ColumnHeader colApplied;
		private System.Windows.Forms.ColumnHeader colUnapplied;
		private System.Windows.Forms.Button btnUncheckAll;
		private System.Windows.Forms.Button btnCheckAll;
		private System.Windows.Forms.Button btnPrintPayments;
		private System.Windows.Forms.ColumnHeader colInvoices;
		private System.Windows.Forms.ColumnHeader colRefunded;

		/// <summary>
		/// Set by the first Requery so that the payments-sync subscription is made only once.
		/// </summary>
		public bool Requeried = false;

		public ctlPayments()
		{
			InitializeComponent();
		}

		[ReadOnly( true )]
		[DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public PaymentFilter Filter
		{
			get
			{
				// Reads through the worker's lock and returns whatever filter the last Init or
				// Requery(filter) stored.
				return m_oAsyncRequery.Filter;
			}
		}

		/// <summary>
		/// Must run before Requery, because Requery and the action handlers use m_oGlobal, and the
		/// worker needs the connection string and the filter set here. Setting ListViewItemSorter
		/// to this sends every sort through Compare below.
		/// </summary>
		public void Init( Global global, PaymentFilter filter )
		{
			m_oAsyncRequery.ConnectionString = global.ConnectionString;
			m_oAsyncRequery.Filter = filter;
			m_oGlobal = global;

			lvItems.ListViewItemSorter = this;
		}

		private void lvItems_ColumnClick( object sender, System.Windows.Forms.ColumnClickEventArgs e )
		{
			ColumnHeader column = lvItems.Columns[e.Column];

			PaymentFieldEnum SortColumn = this.ConvertColumnObjectToColumnNumber( column );

			// Clicking the column already sorted on flips the direction, and a different column
			// starts ascending. For example, clicking Received, Received, Payment sorts ascending
			// by Received, then descending, then ascending by Total.
			if( SortColumn == this.m_oComparer.SortColumn )
			{
				this.m_oComparer.Descending = ( ! this.m_oComparer.Descending );
			}
			else
			{
				this.m_oComparer.Descending = false;
			}

			this.m_oComparer.SortColumn = SortColumn;

			this.lvItems.Sort();
		}

		private PaymentFieldEnum ConvertColumnObjectToColumnNumber( ColumnHeader column )
		{
			if( column == this.colStatus ) return PaymentFieldEnum.Status;
			if( column == this.colEmployee ) return PaymentFieldEnum.Employee;
			if( column == this.colTransaction ) return PaymentFieldEnum.Type;
			if( column == this.colReceived ) return PaymentFieldEnum.Received;
			if( column == this.colPayment ) return PaymentFieldEnum.Total;
			if( column == this.colApplied ) return PaymentFieldEnum.Applied;
			if( column == this.colUnapplied ) return PaymentFieldEnum.Unapplied;
			if( column == this.colRefunded ) return PaymentFieldEnum.Refund;

			// Both the PaymentID and the Applied Invoices columns end here, so clicking Applied
			// Invoices sorts by payment ID.
			return PaymentFieldEnum.PaymentID;
		}

		private PaymentSelectComparer m_oComparer = new PaymentSelectComparer();

		public int Compare( object a, object b )
		{
			ListViewItem item1 = a as ListViewItem;
			ListViewItem item2 = b as ListViewItem;

			// Rows that lack an int Tag compare as equal instead of throwing.
			if( item1 == null || item2 == null ) return 0;
			if( ! ( item1.Tag is int ) ) return 0;
			if( ! ( item2.Tag is int ) ) return 0;

			int paymentID1 = (int)item1.Tag;
			int paymentID2 = (int)item2.Tag;

			// Looks up the stored PaymentSelect for each ID and lets m_oComparer order them by its
			// SortColumn and Descending, so sorting works on the stored objects, not on the cell
			// text.
			return this.m_oComparer.Compare( this.m_oObjectsHashedByID[ paymentID1 ], this.m_oObjectsHashedByID[ paymentID2 ] );
		}

		public void Requery( PaymentFilter filter )
		{
			m_oAsyncRequery.Filter = filter;
			Requery();
		}

		/// <summary>
		/// Kept so that Dispose can unsubscribe the same delegate instance that Requery subscribed.
		/// </summary>
		private VoidDelegate m_fnRequery = null;

		private void RequeryIfNotTooLong()
		{
			// Sync-triggered reloads run only while the list has fewer than 269 rows: at 268 rows
			// it reloads, and at 269 it leaves the list as it is.
			if( this.lvItems.Items.Count < 269 )
			{
				this.Requery();
			}
		}

		public override void Requery()
		{
			Debug.AssertIfNull( m_oAsyncRequery, "m_oAsyncRequery" );
			Debug.AssertIfNull( m_oAsyncRequery.Filter, "m_oAsyncRequery.Filter" );

			// Only the first call subscribes, so repeated requeries do not stack up sync handlers.
			if( ! this.Requeried )
			{
				this.Requeried = true;
				m_fnRequery = new VoidDelegate( this.RequeryIfNotTooLong );
				m_oGlobal.Syncs.PaymentsSync.Subscribe( m_fnRequery );
			}

			// The employee column is shown only when the filter is not limited to one employee. It
			// goes back in at index 1, right after PaymentID, and a null ListView tells that it is
			// currently out of the list.
			if ( m_oAsyncRequery.Filter.EmployeeID.IsNull )
			{
				if ( colEmployee.ListView == null )
				{
					this.lvItems.Columns.Insert( 1, colEmployee );
				}
			}
			else
			{
				if ( colEmployee.ListView != null )
				{
					lvItems.Columns.Remove( colEmployee );
				}
			}

			// Cleared before the thread starts, so a true left over from the last run cannot pass
			// for this one.
			m_oAsyncRequery.Completed = false;

			Thread workerThread = new Thread( new ThreadStart( m_oAsyncRequery.Work ) );
			workerThread.Start();
			using ( frmBusyMessageCancel oDlg = new frmBusyMessageCancel() )
			{
				// Shows the busy dialog tied to the worker thread while the query runs; Completed
				// below tells whether the worker actually finished.
				oDlg.ShowDialog( this, workerThread, "Retrieving payments...", TimeSpan.MaxValue, true );
			}
			// If the worker did not finish, the list keeps its old rows. A failure caught on the
			// worker is rethrown here on the UI thread, wrapped, with the same message.
			if ( ! m_oAsyncRequery.Completed ) return;
			if ( m_oAsyncRequery.Exception != null ) throw new ApplicationException( m_oAsyncRequery.Exception.Message, m_oAsyncRequery.Exception );

			RefreshList();
		}

		#region Methods for dealing with multiple selections and check boxes

		private void btnCheckAll_Click( object sender, System.EventArgs e )
		{
			this.CheckAll( true );
		}

		private void btnUncheckAll_Click( object sender, System.EventArgs e )
		{
			this.CheckAll( false );
		}

		/// <summary>
		/// Setting Checked raises ItemCheck for each row; the final call with null recomputes from
		/// CheckedItems once all rows have changed.
		/// </summary>
		private void CheckAll( bool val )
		{
			foreach ( ListViewItem li in lvItems.Items )
			{
				li.Checked = val;
			}
			this.EnableDisableBasedOnCheck( null );
		}

		private void EnableDisableBasedOnCheck( ItemCheckEventArgs e )
		{
			// ItemCheck fires before CheckedItems changes, so during that event the count is one
			// step behind.
			int count = lvItems.CheckedItems.Count;
			// If itemcheck was checked but item was also removed value will be correct

			if ( e != null )
			{
				// If 0 items and item is being checked then add one
				if ( ( count == 0 && e.NewValue == CheckState.Checked ) )
				{
					// With no rows checked and one being checked, count goes from 0 to 1, which
					// enables the buttons.
					count += 1;
				}
					// If just removed the last item then, value will be wrong
				else if ( count == 1 && lvItems.CheckedItems[0].Index == e.Index && e.NewValue == CheckState.Unchecked )
				{
					// When the only checked row is being unchecked, count goes from 1 to 0, which
					// disables them. Other counts stay unadjusted, since only the step across zero
					// changes the test below.
					count -= 1;
				}
			}

			// Uncheck All and the statements button need something checked; Check All is set in
			// EnableDisableButtons.
			foreach ( Button b in new Button[] { btnUncheckAll, btnStatement } )
			{
				b.Enabled = ( count > 0 );
			}
		}
		#endregion Methods for dealing with multiple selections and check boxes

		public PaymentSelect GetSelectedPayment()
		{
			// Returns null when nothing is selected; otherwise the selected ID is looked up in the
			// hash and cast.
			if ( this.SelectedObject == null ) return null;
			return ( PaymentSelect )this.m_oObjectsHashedByID[ this.SelectedInt ];
		}

		protected override bool VerifySomethingIsSelected()
		{
			if ( this.lvItems.SelectedItems.Count == 0 )
			{
				StandardMsgs.Inform( this, "No Payment is selected. Select a payment and try again.", "No Payment Selected" );
				return false;
			}
			else
			{
				return true;
			}
		}

		protected override void AddObject()
		{
			frmPayment oPayment = new frmPayment();
			// Passes the filter's EmployeeID, which is null-valued when the list covers all
			// employees.
			oPayment.ShowForInsert( WindowUtilities.GetMDIParent( this ), m_oGlobal, this.m_oAsyncRequery.Filter.EmployeeID );
		}

		protected override void EditObject()
		{
			frmPayment oPayment = new frmPayment();
			oPayment.ShowForUpdate( WindowUtilities.GetMDIParent( this ), m_oGlobal, this.SelectedInt );
		}

		protected override void DeleteObject()
		{
			// Acts on the checked payments, not on the selected one.
			if ( StandardMsgs.ConfirmDelete( this, "checked Payments" ) )
			{
				using ( SqlConnection cn = m_oGlobal.OpenConnection() )
				{
					// All checked payments are deleted in one transaction, so either all of them
					// go or none do.
					SqlTransaction trans = cn.BeginTransaction();

					try
					{
						// Go through the checked items
						// And delete by ID
						foreach ( ListViewItem li in this.lvItems.CheckedItems )
						{
							Payments.Delete( trans, (int)li.Tag );
						}
						trans.Commit();
					}
					catch
					{
						try
						{
							// A failing rollback is swallowed so that the original delete error is
							// what gets rethrown.
							trans.Rollback();
						}
						catch
						{
						}
						throw;
					}
				}
				// Invoices are requeried as well, then this list is reloaded.
				m_oGlobal.Syncs.InvoicesSync.Requery();
				Requery();
			}
		}

		protected bool VerifySomethingIsChecked()
		{
			// We are implying by calling VerifySomethingIsChecked that
			// we need more than selected records
			// If the user has not checked anything then tell
			// them they MUST also check records, no need
			// to check that records were not selected
			if ( this.lvItems.CheckedItems.Count == 0 )
			{
				StandardMsgs.Inform( this, "No payment is checked. Check the box next to a payment and try again.", "No Payments Checked" );
				return false;
			}
			else
			{
				return true;
			}
		}

		private void btnStatement_Click( object sender, EventArgs e )
		{
			int BatchID;

			// With a one-employee filter, the statement batch covers that employee whatever is
			// checked; otherwise at least one row must be checked.
			if ( ! m_oAsyncRequery.Filter.EmployeeID.IsNull )
			{
				using ( SqlConnection cn = m_oGlobal.OpenConnection() )
				{
					BatchID = Batches.Prepare( cn, this.m_oAsyncRequery.Filter.EmployeeID.ID );
				}
			}
			else
			{
				if ( ! this.VerifySomethingIsChecked() ) return;

				// Find an int collection of employees for statements
				// Start with an array list because it handles dynamic sizes better
				ArrayList employeeIDs = new ArrayList();

				PaymentSelect oPaymentSelect;

				foreach ( ListViewItem li in this.lvItems.CheckedItems )
				{
					oPaymentSelect = ( PaymentSelect )m_oObjectsHashedByID[ ( int )li.Tag ];
					// Each employee is added once, so three checked payments from two employees
					// give a batch of two IDs.
					if ( ! employeeIDs.Contains( oPaymentSelect.EmployeeID ) )
					{
						employeeIDs.Add( oPaymentSelect.EmployeeID );
					}
				}

				using ( SqlConnection cn = m_oGlobal.OpenConnection() )
				{
					BatchID = Batches.Prepare( cn, (int[])employeeIDs.ToArray( typeof(int) ) );
				}
			}
			// The batch exists only for the statement dialog and is deleted once the dialog
			// closes.
			using ( frmStatementFilter oDlg = new frmStatementFilter() )
			{
				oDlg.ShowDialog( this, m_oGlobal, BatchID );
			}
			using ( SqlConnection cn = m_oGlobal.OpenConnection() )
			{
				Batches.Delete( cn, BatchID );
			}
		}

		#region Component designer generated code

		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// Unsubscribes only if Requery subscribed; m_fnRequery stays null until then.
				if ( m_oGlobal != null && m_fnRequery != null )
				{
					m_oGlobal.Syncs.PaymentsSync.Unsubscribe( m_fnRequery );
				}
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			this.colPaymentID = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.colTransaction = new System.Windows.Forms.ColumnHeader();
			this.colReceived = new System.Windows.Forms.ColumnHeader();
			this.colPayment = new System.Windows.Forms.ColumnHeader();
			this.colApplied = new System.Windows.Forms.ColumnHeader();
			this.colEmployee = new System.Windows.Forms.ColumnHeader();
			this.btnStatement = new System.Windows.Forms.Button();
			this.colUnapplied = new System.Windows.Forms.ColumnHeader();
			this.colRefunded = new System.Windows.Forms.ColumnHeader();
			this.btnUncheckAll = new System.Windows.Forms.Button();
			this.btnCheckAll = new System.Windows.Forms.Button();
			this.btnPrintPayments = new System.Windows.Forms.Button();
			this.colInvoices = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point( 576, 64 );
			this.btnDelete.TabIndex = 120;
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point( 576, 32 );
			this.btnEdit.TabIndex = 110;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point( 576, 0 );
			this.btnAdd.TabIndex = 100;
			// 
			// lvItems
			// 
			this.lvItems.CheckBoxes = true;
			this.lvItems.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.colPaymentID,
            this.colStatus,
            this.colEmployee,
            this.colTransaction,
            this.colInvoices,
            this.colReceived,
            this.colPayment,
            this.colRefunded,
            this.colApplied,
            this.colUnapplied} );
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
			this.lvItems.Size = new System.Drawing.Size( 568, 416 );

			this.lvItems.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler( this.lvItems_ColumnClick );
			this.lvItems.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler( this.lvItems_ItemCheck );

			// 
			// panel1
			// 
			this.panel1.Size = new System.Drawing.Size( 568, 416 );
			// 
			// colPaymentID
			// 
			this.colPaymentID.Text = "PaymentID";
			this.colPaymentID.Width = 72;
			// 
			// colStatus
			// 
			this.colStatus.Text = "Status";
			this.colStatus.Width = 180;
			// 
			// colTransaction
			// 
			this.colTransaction.Text = "Transaction";
			this.colTransaction.Width = 136;
			// 
			// colReceived
			// 
			this.colReceived.Text = "Received";
			this.colReceived.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// colPayment
			// 
			this.colPayment.Text = "Payment";
			this.colPayment.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// colApplied
			// 
			this.colApplied.Text = "Applied";
			this.colApplied.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// colEmployee
			// 
			this.colEmployee.Text = "Employee";
			this.colEmployee.Width = 120;
			// 
			// btnStatement
			// 
			this.btnStatement.Anchor = ( ( System.Windows.Forms.AnchorStyles )( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
			this.btnStatement.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnStatement.Location = new System.Drawing.Point( 576, 208 );
			this.btnStatement.Name = "btnStatement";
			this.btnStatement.Size = new System.Drawing.Size( 96, 24 );
			this.btnStatement.TabIndex = 160;
			this.btnStatement.Text = "Chkd Statemnts...";
			this.btnStatement.Click += new System.EventHandler( this.btnStatement_Click );
			// 
			// colUnapplied
			// 
			this.colUnapplied.Text = "Unapplied";
			this.colUnapplied.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// colRefunded
			// 
			this.colRefunded.Text = "Refund";
			this.colRefunded.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// btnUncheckAll
			// 
			this.btnUncheckAll.Anchor = ( ( System.Windows.Forms.AnchorStyles )( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
			this.btnUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUncheckAll.Location = new System.Drawing.Point( 576, 144 );
			this.btnUncheckAll.Name = "btnUncheckAll";
			this.btnUncheckAll.Size = new System.Drawing.Size( 96, 24 );
			this.btnUncheckAll.TabIndex = 140;
			this.btnUncheckAll.Text = "Uncheck All";
			this.btnUncheckAll.Click += new System.EventHandler( this.btnUncheckAll_Click );
			// 
			// btnCheckAll
			// 
			this.btnCheckAll.Anchor = ( ( System.Windows.Forms.AnchorStyles )( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
			this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAll.Location = new System.Drawing.Point( 576, 112 );
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new System.Drawing.Size( 96, 24 );
			this.btnCheckAll.TabIndex = 130;
			this.btnCheckAll.Text = "Check All";
			this.btnCheckAll.Click += new System.EventHandler( this.btnCheckAll_Click );
			// 
			// btnPrintPayments
			// 
			this.btnPrintPayments.Anchor = ( ( System.Windows.Forms.AnchorStyles )( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
			this.btnPrintPayments.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPrintPayments.Location = new System.Drawing.Point( 576, 176 );
			this.btnPrintPayments.Name = "btnPrintPayments";
			this.btnPrintPayments.Size = new System.Drawing.Size( 96, 24 );
			this.btnPrintPayments.TabIndex = 150;
			this.btnPrintPayments.Text = "Chkd Payments...";
			this.btnPrintPayments.Click += new System.EventHandler( this.btnPrintPayments_Click );
			// 
			// colInvoices
			// 
			this.colInvoices.Text = "Applied Invoices";
			this.colInvoices.Width = 90;
			// 
			// ctlPayments
			// 
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
            this.btnPrintPayments,
            this.btnUncheckAll,
            this.btnCheckAll,
            this.btnDelete,
            this.btnEdit,
            this.btnAdd,
            this.lvItems,
            this.panel1,
            this.btnStatement} );
			this.Name = "ctlPayments";
			this.Size = new System.Drawing.Size( 672, 416 );
			this.panel1.ResumeLayout( false );
			this.ResumeLayout( false );
		}

		#endregion

		/// <summary>
		/// Fills the list from the last completed query, one row a payment keyed by its ID, with
		/// the values in the order the columns stand now (the employee column comes and goes).
		/// </summary>
		private void RefreshList()
		{
			// Reached only after a completed run with no exception, which is when the worker has
			// stored Payments.
			PaymentSelect[] payments = m_oAsyncRequery.Payments;
			string dateFormat = NullableDate.GetShortDateYYFormatString();
			BeginRefreshingList( payments.Length );
			try
			{
				foreach ( PaymentSelect payment in payments )
				{
					// Stops adding rows as soon as the base class reports Canceled, leaving a
					// partial list.
					if ( Canceled ) break;
					// Values are built in the list's current column order, so cells line up
					// whether or not the employee column is present.
					ArrayList values = new ArrayList( lvItems.Columns.Count );
					foreach ( ColumnHeader column in lvItems.Columns )
					{
						// Type and number are joined and trimmed, so an empty part leaves no stray
						// space; the final else fills the Unapplied column.
						if ( column == colPaymentID ) values.Add( payment.PaymentID.ToString() );
						else if ( column == colStatus ) values.Add( payment.Status );
						else if ( column == colEmployee ) values.Add( payment.Employee );
						else if ( column == colTransaction ) values.Add( ( payment.Type + " " + payment.TransactionNumber ).Trim() );
						else if ( column == colInvoices ) values.Add( payment.Invoices );
						else if ( column == colReceived ) values.Add( payment.Received.ToString( dateFormat ) );
						else if ( column == colPayment ) values.Add( payment.Total.ToString( "0.00" ) );
						else if ( column == colRefunded ) values.Add( payment.Refund.ToString( "0.00" ) );
						else if ( column == colApplied ) values.Add( payment.Applied.ToString( "0.00" ) );
						else values.Add( payment.Unapplied.ToString( "0.00" ) );
					}
					AddItem( payment, values, payment.PaymentID );
				}
			}
			finally
			{
				// Runs in finally, so the refresh is ended even if building a row throws.
				EndRefreshingList();
			}
		}

		protected override void EnableDisableButtons()
		{
			base.EnableDisableButtons();

			EnableDisableBasedOnCheck( null );

			// Check All needs at least one row in the list.
			this.btnCheckAll.Enabled = ( this.lvItems.Items.Count > 0 );
			this.btnCheckAll.Enabled = ( this.lvItems.Items.Count > 0 );
		}

		#region Implementation of asynchronous requery

		/// <summary>
		/// Performs a requery on a separate thread 
		/// </summary>
		private class MyAsyncRequery
		{
			/// <summary>
			/// Written by the worker as its last step and read by Requery after the busy dialog
			/// closes.
			/// </summary>
			public bool Completed = false;

			private string m_tConnectionString;

			public Exception m_oException = null;

			private PaymentSelect[] m_oPayments;

			public PaymentFilter m_oFilter = new PaymentFilter();

			/// <summary>
			/// Runs on the worker thread that Requery starts. It clears old results and copies the
			/// connection string under the lock, runs the filter's List on its own connection, and
			/// stores either the rows or the exception, so no error escapes the thread. Completed
			/// is set only after the result or the error has been stored.
			/// </summary>
			public void Work()
			{
				string ConnectionString;

				lock ( this )
				{
					this.m_oPayments = null;
					this.m_oException = null;

					ConnectionString = this.m_tConnectionString;
				}

				try
				{
					PaymentSelect[] results;

					using ( SqlConnection cn = Data.OpenConnection( ConnectionString ) )
					{
						results = this.m_oFilter.List( cn );
					}

					m_oPayments = results;
				}
				catch ( Exception ex )
				{
					m_oException = ex;
				}

				this.Completed = true;
			}

			public PaymentSelect[] Payments
			{
				get
				{
					// Each getter copies the field under the same lock that Work and the setters
					// use.
					PaymentSelect[] local;
					lock ( this )
					{
						local = m_oPayments;
					}
					return local;
				}
			}

			public Exception Exception
			{
				get
				{
					Exception local;
					lock ( this )
					{
						local = m_oException;
					}
					return local;
				}
			}

			public PaymentFilter Filter
			{
				get
				{
					PaymentFilter local;
					lock ( this )
					{
						local = m_oFilter;
					}
					return local;
				}
				set
				{
					lock ( this )
					{
						m_oFilter = value;
					}
				}
			}

			public string ConnectionString
			{
				set
				{
					lock ( this )
					{
						m_tConnectionString = value;
					}
				}
			}
		}

		private MyAsyncRequery m_oAsyncRequery = new MyAsyncRequery();

		#endregion
		#region Click event handlers

		/// <summary>
		/// Handles click of summary button
		/// </summary>
		private void btnPrintPayments_Click( object sender, System.EventArgs e )
		{
			int checkedCount = this.lvItems.CheckedItems.Count;

			// With nothing checked, an empty list only informs the user. A list of up to 269 rows
			// offers to check them all. A longer one tells the user to check rows, and nothing
			// prints.
			if ( checkedCount == 0 )
			{
				// If there are no records to show say so
				if ( this.lvItems.Items.Count == 0 )
				{
					StandardMsgs.Inform( this, "There are no payments to print. Select a different filter.", "Empty" );
					return;
				}
				// If there are records then ask to check all so we can
				else if ( this.lvItems.Items.Count <= 269 )
				{
					DialogResult result = StandardMsgs.Ask( this, "Would you like to check all of the payments?", "No Payments Checked" );
					if ( result == DialogResult.No )
					{
						return;
					}
					else
					{
						CheckAll( true );
						// Recounted after CheckAll so that the array below is sized to the rows
						// now checked.
						checkedCount = this.lvItems.CheckedItems.Count;
					}
				}
					// If the list is too long then say so
				else
				{
					StandardMsgs.Inform( this, "Check the Payments that you want to summarize and try again.", "No Checked Payments" );
				}
			}
			if ( checkedCount > 0 )
			{
				// Create paymentID array out of checked items
				int[] paymentIDArray = new int[ checkedCount ];

				int i = 0;
				foreach ( ListViewItem li in this.lvItems.CheckedItems )
				{
					// Fills the array with the payment ID of each checked row.
					paymentIDArray[ i++ ] = (int)li.Tag;
				}

				// Get the data table
				ReportColumnCollection reportColumnCollection;
				DataTable dataTable;
				PaymentsReportSettings settings;

				// Show the report

				using ( SqlConnection cn = this.m_oGlobal.OpenConnection() )
				{
					settings = PaymentsReportSettings.SelectDefault( cn );
					reportColumnCollection = settings.GetReportColumnCollection( cn );
					// The checked payment IDs are put in a batch, and ListAllColumns reads the
					// report rows through that batch ID.
					int BatchID = Batches.Prepare( cn, paymentIDArray );
					dataTable = Payments.ListAllColumns( cn, BatchID );
				}

				// The chosen column IDs come from the default settings matched against the column
				// collection read above.
				ReportColumnSelections reportColumnSelections = settings.GetColumnIDs( reportColumnCollection );
				Reports.RunPaymentsReport( this.ParentForm, m_oGlobal, dataTable, settings.ToString(), reportColumnCollection, reportColumnSelections );
			}
		}

		/// <summary>
		/// Handles transition of item from one state to another
		/// This is used only for checking and unchecking items
		/// </summary>
		private void lvItems_ItemCheck( object sender, System.Windows.Forms.ItemCheckEventArgs e )
		{
			// When the state of an item is about to change
			// Take that state into account when determining our enable/disable states
			this.EnableDisableBasedOnCheck( e );
		}

		#endregion
	}
}
