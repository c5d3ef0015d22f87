using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ObteMex
{
	///<summary>
	/// Property sheet on InvoiceCredit
	///</summary>
	public class ctlInvoiceCredit : PrisaTia.ctlAxGridX
	{
		#region Private Members

		private Global m_oGlobal;

		private DataColumn m_oDateColumn;
		private DataColumn m_oCreditIDColumn;
		private DataColumn m_oCommentColumn;
		private DataColumn m_oAmountColumn;

		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		#endregion

		#region Public Members

		public bool Dirty;
		public NullableInt InvoiceID;

		#endregion

		#region Site Events

		public event EventHandler DirtyRaised;
		public event TotalChangedEventHandler TotalChanged;

		#endregion

		#region Constructors

		///<summary>
		/// Empty Constructor
		///</summary>
		public ctlInvoiceCredit()
		{
			InvoiceID = NullableInt.Null;

			InitializeComponent();

			// create the grid column objects for the appropriate data fields
			m_oCreditIDColumn = Columns.Add("ItemID", typeof(int));

			// and any other initialization you need on construction
			EventHandler i = new EventHandler(MaybeRaiseDirty);
			DataGridNUDColumnStyle o1 = new DataGridNUDColumnStyle("Amount");
			m_oAmountColumn = AddColumnAndStyle(o1, typeof(decimal));
			m_oAmountColumn.DefaultValue = 0;
			o1.BeganEdit += i;

			DataGridDateTimeColumnStyle o2 = new DataGridDateTimeColumnStyle("Date", false);
			m_oDateColumn = AddColumnAndStyle(o2, typeof(DateTime));
			m_oDateColumn.DefaultValue = System.DateTime.Today;
			o2.BeganEdit += i;

			DataGridTextBoxColumnStyle o3 = new DataGridTextBoxColumnStyle("Comment");
			o3.SetLongWidth();
			m_oCommentColumn = AddColumnAndStyle(o3, typeof(string), false);
			m_oCommentColumn.DefaultValue = "";
			o3.BeganEdit += i;

			Table.RowDeleted += new DataRowChangeEventHandler(HandleRowChanged);
			Table.RowChanged += new DataRowChangeEventHandler(HandleRowChanged);
		}

		#endregion

		#region Fill
		private void HandleRowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Commit actions come from AcceptChanges after a save, so they must not mark the grid
			// dirty again or restart the total timer.
			if(e.Action == DataRowAction.Commit) return; // kludge, because we're raising this event from this method
			MaybeRaiseDirty();
			// The total is recomputed on the timer tick, not inside the row event, so a burst of
			// row changes from one edit leads to a single GetTotal call.
			if(TotalChanged != null)
				timer1.Enabled = true;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			// Only reached when TotalChanged had a handler at the time the timer was enabled; the
			// timer is switched off first so each burst of changes fires once.
			TotalChanged(this, new TotalChangedEventArgs(GetTotal()));
		}

		public decimal GetTotal()
		{
			decimal amount = 0;

			// Ends the pending cell edit so the value being typed is counted; deleted rows are
			// left out by CurrentRows.
			EndCurrentEdit();

			DataRow[] rows = 
				Table.Select("", "", DataViewRowState.CurrentRows);

			foreach(DataRow row in rows)
			{
				InvoiceCredit item = GetObjectFromColumnValues(row);
				amount += item.Amount;
			}

			return amount;
		}
		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty()
		{
			// DirtyRaised fires only on the first change after a load or AcceptChanges, never once
			// per edit.
			if(! Dirty)
			{
				if(DirtyRaised != null)
					DirtyRaised(this, new EventArgs());
				Dirty = true;
			}
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
		}

		public void Requery(int invoiceID)
		{
			// Handlers are detached while the loaded rows are added so that filling the grid does
			// not mark it dirty or schedule a total.
			Table.RowDeleted -= new DataRowChangeEventHandler(HandleRowChanged);
			Table.RowChanged -= new DataRowChangeEventHandler(HandleRowChanged);

			InvoiceCreditX[] items;
			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{  
				items = InvoiceCredits.List(cn, invoiceID);
			}

			Unbind();
			foreach( InvoiceCreditX item in items )
				Table.Rows.Add( GetColumnValuesFromObject(item) );
			Bind();

			// Cleared after the fill; Bind has accepted the loaded rows, so they stand unchanged
			// and a Save writes only the rows edited after this.
			Dirty = false;

			InvoiceID.ID = invoiceID;

			Table.RowDeleted += new DataRowChangeEventHandler(HandleRowChanged);
			Table.RowChanged += new DataRowChangeEventHandler(HandleRowChanged);
		}

		public override void AcceptChanges()
		{
			base.AcceptChanges();
			Dirty = false;
		}

		private object[] GetColumnValuesFromObject(InvoiceCreditX item)
		{
			// Order must match the column order: the ItemID column is added first, then Amount,
			// Date, Comment.
			object[] values = new object[4];
			values[0] = item.CreditID;
			values[1] = item.Amount;
			values[2] = item.Date;
			values[3] = item.Comment;
			return values;
		}

		private InvoiceCredit GetObjectFromColumnValues(DataRow row)
		{
			InvoiceCredit item = new InvoiceCredit();
			item.Comment = (string)row[m_oCommentColumn];
			item.Amount = (decimal)row[m_oAmountColumn];
			item.Date = (DateTime)row[m_oDateColumn];
			return item;
		}
		#endregion

		#region Save

		public void Save(SqlTransaction transaction, int InvoiceID)
		{
			EndCurrentEdit(); // finish any row editing before you do select on table

			// delete the rows that are marked as deleted
			DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted);
			foreach(DataRow row in rows)
			{
				// A deleted row only exposes its Original version; reading the current value would
				// throw.
				int id = (int)row[m_oCreditIDColumn, DataRowVersion.Original];
				InvoiceCredits.Delete(transaction, id);
			}

			// update the rows that are marked as modified
			rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
			foreach(DataRow row in rows)
			{
				InvoiceCredit item = GetObjectFromColumnValues(row);
				item.Update(transaction, (int) row[m_oCreditIDColumn]);
			}

			// insert the rows that are marked as added
			rows = Table.Select("", "", DataViewRowState.Added);
			foreach(DataRow row in rows)
			{
				InvoiceCredit item = GetObjectFromColumnValues(row);
				// Writes the new key back into ItemID (column 0) so later saves treat the row as
				// existing once AcceptChanges is called.
				row[0] = item.Insert(transaction, InvoiceID);
			}
		}

		#endregion // save

		#region Windows Form Designer generated code
		///<summary>
		/// Required method for container support. Do not modify
		/// the contents of this method with the code editor.
		///</summary>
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
            // ctlInvoiceCredit
            // 
            this.Name = "ctlInvoiceCredit";
            this.Size = new System.Drawing.Size(656, 464);
            this.ResumeLayout(false);

        }
		#endregion

	} // end class ctlInvoiceCredit
} // end namespace ObteMex
