using System;
using System.Windows.Forms;
using System.ComponentModel;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using System.Data.SqlClient;
using System.Data;

namespace NorleFen
{
	/// <summary>
	/// Summary description for ctlPaymentDetail.
	/// </summary>
	public partial class ctlPaymentDetail : ctlAxGridX
	{
		private Global m_oGlobal;

		System.Data.DataColumn m_oInvoiceIDColumn;
		System.Data.DataColumn m_oDetailIDColumn;
		System.Data.DataColumn m_oCommentColumn;
		System.Data.DataColumn m_oAppliedColumn;
		
		private System.Windows.Forms.Timer timer1;

		private System.ComponentModel.IContainer components;
		private System.Collections.ArrayList m_oInvoicesAffected;

		private DataGridComboColumnStyle m_oInvoiceIDStyle;

		/// <summary>
		/// The Dirty flag indicates any change was made that requires us to save.
		/// </summary>
		public bool Dirty;

		public event System.EventHandler DirtyRaised;
		public event TotalChangedEventHandler TotalChanged;

		public ctlPaymentDetail()
		{
			PaymentID = NullableInt.Null;
			m_oInvoicesAffected = new System.Collections.ArrayList();

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// ItemID must be the first column. GetColumnValuesFromObject fills the row array in
			// the order ItemID, InvoiceID, Applied, Comment, and Save writes the new ID into
			// row[0].
			m_oDetailIDColumn = Columns.Add("ItemID", typeof(int));

			EventHandler handler = new EventHandler(MaybeRaiseDirty);

			m_oInvoiceIDStyle = new DataGridComboColumnStyle("InvoiceID", "Invoice #", DataGridColumnStyleSizeEnum.Normal, DataGrid);
			m_oInvoiceIDStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			// InvoiceID is kept as a string because the drop-down accepts typed text.
			// CheckInvoiceID rejects values that do not parse as int.
			m_oInvoiceIDColumn = AddColumnAndStyle(m_oInvoiceIDStyle, typeof(string), false, "");
			m_oInvoiceIDStyle.BeganEdit += handler;

			DataGridNUDColumnStyle ds5 = new DataGridNUDColumnStyle("Applied");
			m_oAppliedColumn = AddColumnAndStyle(ds5, typeof(decimal));
			// A default of 0 keeps the (decimal) casts in GetTotal and GetObjectFromColumnValues
			// from failing on new rows.
			m_oAppliedColumn.DefaultValue = 0;
			ds5.BeganEdit += handler;

			DataGridTextBoxColumnStyle ds2 = new DataGridTextBoxColumnStyle("Comment");
			ds2.SetLongWidth();
			m_oCommentColumn = AddColumnAndStyle(ds2, typeof(string), false);
			m_oCommentColumn.DefaultValue = "";
			ds2.BeganEdit += handler;

			Table.RowChanging += new DataRowChangeEventHandler(CheckInvoiceID);
			Table.RowDeleted += new DataRowChangeEventHandler(HandleRowChanged);
			Table.RowChanged += new DataRowChangeEventHandler(HandleRowChanged);
		}

		public NullableInt PaymentID;		

		void CheckInvoiceID(object sender, DataRowChangeEventArgs e)
		{
			// Deletes, rollbacks and commits are not validated. Any other change throws if
			// InvoiceID does not parse, and the exception cancels that row change.
			if(e.Action != DataRowAction.Delete && e.Action != DataRowAction.Rollback && e.Action != DataRowAction.Commit)
			{
				try
				{
					int.Parse((string)e.Row[m_oInvoiceIDColumn]);
				}
				catch
				{
					throw new FriendlyException("The InvoiceID is invalid.");
				}
			}
		}

		void HandleRowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Commits come from AcceptChanges, not from user edits, so they neither set Dirty nor
			// refresh the total.
			if(e.Action == DataRowAction.Commit)
				return;

			MaybeRaiseDirty();
			// The total is computed on the next timer tick instead of inside the row event.
			// Several changes before the tick give a single TotalChanged.
			if(TotalChanged != null)
				timer1.Enabled = true;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			TotalChanged(this, new TotalChangedEventArgs(GetTotal()));
		}

		/// <summary>
		/// Returns the sum of all payments in this control. Does not include deleted lines.
		/// </summary>
		public decimal GetTotal()
		{
			decimal ret = 0;

			// From the data table, select all non-deleted lines.
			EndCurrentEdit();
			// EndCurrentEdit pushes the cell being edited into the table first. CurrentRows then
			// excludes deleted rows.
			DataRow[] rows = Table.Select("", "", DataViewRowState.CurrentRows);
			foreach(DataRow row in rows)
			{
				PaymentDetail item = GetObjectFromColumnValues(row);
				ret += item.Applied;
			}
			return ret;
		}

		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, System.EventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty()
		{
			// DirtyRaised fires only on the first change after Requery or AcceptChanges.
			if(!Dirty)
			{
				// Raise the dirty event so the containing object can enable the
				// save button.
				if(DirtyRaised != null)
					DirtyRaised(this, new EventArgs());
				Dirty = true;
			}
		}

		/// <summary>
		/// Standard initialization function.
		/// </summary>
		public void Init(Global global)
		{
			m_oGlobal = global; // this global is the same as used to instantiate this control in the container			
		}

		/// <summary>
		/// Fills the invoice drop-down with the employee's invoices, so a payment is applied by
		/// choosing one; the cell still accepts a typed number.
		/// </summary>
		public void RequeryInvoicesList(int employeeID)
		{
			InvoiceSelect[] invoices;
			using(SqlConnection oConn = m_oGlobal.OpenConnection())
				invoices = InvoiceFilter.InvoicesForEmployee(employeeID).List(oConn);
			m_oInvoiceIDStyle.Clear();
			foreach(InvoiceSelect invoice in invoices)
				m_oInvoiceIDStyle.AddItem(invoice.InvoiceID.ToString());
		}

		/// <summary>
		/// Based on the given payment, gets all the detail records.
		/// The detail ID is stored in the grid-list along with the column values,
		/// so we can look them up for deleting or updating later.
		/// </summary>
		public void Requery(int paymentID)
		{
			// Handlers are detached while rows are loaded, so loading neither validates, marks
			// Dirty nor starts the timer. They are re-added below with equal delegates.
			Table.RowChanging -= new DataRowChangeEventHandler(CheckInvoiceID);
			Table.RowDeleted -= new DataRowChangeEventHandler(HandleRowChanged);
			Table.RowChanged -= new DataRowChangeEventHandler(HandleRowChanged);

			PaymentDetailX[] rgo;
			using(SqlConnection oConn = m_oGlobal.OpenConnection())
				rgo = PaymentDetails.List(oConn, paymentID);
			// After loading, the affected list holds every invoice currently on the payment. That
			// way, invoices that lose their detail lines are still recalculated.
			m_oInvoicesAffected.Clear();
			
			Unbind();
			foreach (PaymentDetailX item in rgo)
			{
				AddInvoiceIDToAffected(item.InvoiceID);
				Table.Rows.Add(GetColumnValuesFromObject(item));
			}
			Bind();
			Dirty = false;
			PaymentID.ID = paymentID;

			Table.RowChanging += new DataRowChangeEventHandler(CheckInvoiceID);
			Table.RowDeleted += new DataRowChangeEventHandler(HandleRowChanged);
			Table.RowChanged += new DataRowChangeEventHandler(HandleRowChanged);
		}

		/// <summary>
		/// Returns an array of objects that contains column values
		/// for this item. The array is suitable for a call to DataRow.Add.
		/// </summary>
		private object[] GetColumnValuesFromObject(PaymentDetailX item)
		{
			object[] ret = new object[4];
			ret[0] = item.DetailID;
			ret[1] = item.InvoiceID.ToString();
			ret[2] = item.Applied;
			ret[3] = item.Comment;
			return ret;
		}

		/// <summary>
		/// Returns a new PaymentDetail object with the column values from the given
		/// DataRow.
		/// </summary>
		private PaymentDetail GetObjectFromColumnValues(DataRow row)
		{
			PaymentDetail ret = new PaymentDetail();
			ret.Comment = (string)row[m_oCommentColumn];
			ret.Applied = (decimal)row[m_oAppliedColumn];
			ret.InvoiceID = int.Parse((string)row[m_oInvoiceIDColumn]);
			return ret;
		}

		/// <summary>
		/// Save all changed fields into the database, where paymentID is
		/// the parent payment of the payment details.
		/// </summary>
		public void Save(SqlTransaction transaction, int paymentID)
		{
			EndCurrentEdit();
			DataRow[] rows;

			// deal with deleted ones first.
			rows = Table.Select("", "", DataViewRowState.Deleted);
			foreach(DataRow row in rows)
			{
				// Current values of a deleted row cannot be read, so the ID comes from the
				// Original version.
				int iDetailID = (int)row[m_oDetailIDColumn, DataRowVersion.Original];
				PaymentDetails.Delete(transaction, iDetailID);
			}

			// then updates.
			rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
			foreach(DataRow row in rows)
			{
				PaymentDetail item = GetObjectFromColumnValues(row);
				item.Update(transaction, (int)row[m_oDetailIDColumn]);
			}

			// then inserts.
			rows = Table.Select("", "", DataViewRowState.Added);
			foreach(DataRow row in rows)
			{
				PaymentDetail item = GetObjectFromColumnValues(row);
				// The new detail ID goes into ItemID. After AcceptChanges the row can then be
				// updated or deleted by that ID.
				row[0] = item.Insert(transaction, paymentID);
			}
		}

		/// <summary>
		/// Adds the invoiceID given to the m_oInvoicesAffected list if it doesn't already exist there.
		/// </summary>
		/// <param name="invoiceID"></param>
		private void AddInvoiceIDToAffected(int invoiceID)
		{
			// Duplicates are skipped. For example, adding 7, 7 and 9 leaves 7, 9.
			if(!m_oInvoicesAffected.Contains(invoiceID))
				m_oInvoicesAffected.Add(invoiceID);
		}

		/// <summary>
		/// Forms the list of invoices that are affected by examining the current state of the
		/// modified data, and prepares a batch from it.
		/// </summary>
		public int BatchAffectedInvoices(SqlConnection openConnection)
		{
			// Inserts and updates
			DataRow[] rows = Table.Select("", "", DataViewRowState.ModifiedCurrent | DataViewRowState.Added);
			foreach(DataRow row in rows)
			{
				PaymentDetail item = GetObjectFromColumnValues(row);
				AddInvoiceIDToAffected(item.InvoiceID);
			}

			// Deleted ones - taken from the original detail ID.
			rows = Table.Select("", "", DataViewRowState.Deleted);
			foreach(DataRow row in rows)
			{
				int detailID = (int)row[m_oDetailIDColumn, DataRowVersion.Original];
				AddInvoiceIDToAffected(detailID);
			}

			// Commit the list
			return Batches.Prepare(openConnection, (int[])m_oInvoicesAffected.ToArray(typeof(int)));
		}

		/// <summary>
		/// Accept the changes on the modified row - basically just resets changed flags.
		/// </summary>
		public override void AcceptChanges()
		{
			// This resets the state to match a fresh Requery: not dirty, and the affected list
			// equals the invoices now shown.
			base.AcceptChanges ();
			Dirty = false;
			m_oInvoicesAffected.Clear();

			// Now, add all invoice ID's
			DataRow[] rows = Table.Select("", "", DataViewRowState.CurrentRows);
			foreach(DataRow row in rows)
			{
				PaymentDetail item = GetObjectFromColumnValues(row);
				AddInvoiceIDToAffected(item.InvoiceID);
			}			
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(560, 48);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(560, 16);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ctlPaymentDetail
			// 
			this.Name = "ctlPaymentDetail";
			this.Size = new System.Drawing.Size(656, 464);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
