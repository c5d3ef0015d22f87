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
	/// Property sheet on InvoiceDetail
	///</summary>
	public class ctlInvoiceDetail : PrisaTia.ctlAxGridX
	{
		#region Private Members

		private Global m_oGlobal;

		private DataColumn m_oDetailIDColumn;
		private DataColumn m_oTextColumn;
		private DataColumn m_oSplitAmountColumn;
		private DataColumn m_oOrderColumn;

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
		public ctlInvoiceDetail()
		{
			InvoiceID = NullableInt.Null;

			InitializeComponent();

			// create the grid column objects for the appropriate data fields
			m_oDetailIDColumn = Columns.Add("ItemID", typeof(int));

			// and any other initialization you need on construction
			EventHandler i = new EventHandler(MaybeRaiseDirty);
			DataGridTextBoxColumnStyle o1 = new DataGridTextBoxColumnStyle("Text");
			o1.SetHugeWidth();
			m_oTextColumn = AddColumnAndStyle(o1, typeof(string), false);
			m_oTextColumn.DefaultValue = "";
			o1.BeganEdit += i;

			DataGridNUDColumnStyle o2 = new DataGridNUDColumnStyle("Split Amount");
			m_oSplitAmountColumn = AddColumnAndStyle(o2, typeof(decimal));
			m_oSplitAmountColumn.DefaultValue = 0;
			o2.BeganEdit += i;

			m_oOrderColumn = Columns.Add("Order", typeof(int));

			Table.RowDeleted += new DataRowChangeEventHandler(HandleRowChanged);
			Table.RowChanged += new DataRowChangeEventHandler(HandleRowChanged);
		}

		#endregion

		#region Fill

		private void HandleRowChanged(object sender, DataRowChangeEventArgs e)
		{
			// Commit comes from AcceptChanges after a save; skipping it keeps the grid clean and
			// avoids a needless total.
			if(e.Action == DataRowAction.Commit) return; 
				// kludge, because we're raising this event from this method

			MaybeRaiseDirty();
			// Deferred to the timer so one edit that touches a row several times produces one
			// total recalculation.
			if(TotalChanged != null)
				timer1.Enabled = true;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timer1.Enabled = false;
			// The timer is stopped before the handler runs so the event fires once per burst of
			// changes.
			TotalChanged(this, new TotalChangedEventArgs(GetTotal()));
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
			if(! Dirty)
			{
				if(DirtyRaised != null)
					DirtyRaised(this, new EventArgs());
				Dirty = true;
			}
		}

		public void FillFromPremiums(int employeeID)
		{
			// this should really use the invoice date, but they keep messing it up
			string prefix = "";

			using(frmInput dlg = new frmInput())
			{
				// The default prefix is the current month and year, e.g. "March 2024"; cancelling
				// or clearing it leaves the grid untouched.
				dlg.ShowDialog(this, "Prefix", "Prefix", "OK", System.DateTime.Today.ToString("MMMM yyyy"));
				if (dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
					prefix = dlg.Value;
			}

			if (prefix == null || prefix == "") 
				return; 

			bool denied;
			EmployeeBenefitSelect[] items;
			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// denied is set when the user lacks read permission, in which case no rows are
				// added.
				items = BenefitFilter.Employee(employeeID).List(cn, out denied);
				denied = !denied; // the query reports whether every row could be read
			} // end using cn

			if (denied)
			{
				StandardMsgs.Warn(this, "The premiums cannot be looked up because you lack read permissions on employee benefit enrollment.", "Permission Denied");
				return;
			}
			// One object is reused for every premium; each call copies its current values into a
			// fresh row array, so rows do not share state. DetailID and Order stay at whatever the
			// new object holds.
			InvoiceDetailX item = new InvoiceDetailX();
			foreach(EmployeeBenefitSelect premium in items)
			{
				// Every plan is listed, enrolled or not; as the invoice batch does, only the enrolled ones are invoiced.
				if (premium.Enrollment != "Enrolled")
					continue;
				// Text reads prefix, benefit, coverage, e.g. "March 2024 Dental Family".
				item.Text = prefix+ " " + premium.Benefit + " " + premium.Coverage;
				item.Fixed = premium.EmployeePremium;
				Table.Rows.Add( GetColumnValuesFromObject(item) );
			}
			// Called explicitly because the added rows raise RowChanged anyway, but this also
			// covers the case of no premiums, so the grid is marked dirty even when no row is
			// added.
			MaybeRaiseDirty();
		}  //end FillFromPremiums

		public void Init(Global global)
		{
			m_oGlobal = global;
		}

		public void Requery(int invoiceID)
		{
			InvoiceDetailX[] items;
			
			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{  
				items = InvoiceDetails.List(cn, invoiceID);
			} // end using cn
			
			// Handlers are detached only around the fill, after the query, so loading rows neither
			// sets Dirty nor starts the total timer.
			Table.RowDeleted -= new DataRowChangeEventHandler(HandleRowChanged);
			Table.RowChanged -= new DataRowChangeEventHandler(HandleRowChanged);
			Unbind();

			foreach( InvoiceDetailX item in items )
				Table.Rows.Add( GetColumnValuesFromObject(item) );

			Bind();
			Table.RowDeleted += new DataRowChangeEventHandler(HandleRowChanged);
			Table.RowChanged += new DataRowChangeEventHandler(HandleRowChanged);

			Dirty = false;
			InvoiceID.ID = invoiceID;
		}

		private object[] GetColumnValuesFromObject(InvoiceDetailX item)
		{
			// Order must follow the column order: ItemID, Text, Split Amount, Order.
			object[] values = new object[4];
			values[0] = item.DetailID;
			values[1] = item.Text;
			values[2] = item.Fixed;
			values[3] = item.Order;
			return values;
		}

		private InvoiceDetail GetObjectFromColumnValues(DataRow row)
		{
			// Only Text and Fixed are copied from the row; Order and any unit fields keep the
			// defaults of a new InvoiceDetail.
			InvoiceDetail item = new InvoiceDetail();
			item.Text = (string)row[m_oTextColumn];
			item.Fixed = (decimal)row[m_oSplitAmountColumn];
			return item;
		}
		#endregion

		#region Save

		public void Save(SqlTransaction transaction, int invoiceID)
		{
			EndCurrentEdit(); // finish any row editing before you do select on table

			// delete the rows that are marked as deleted
			DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted);
			foreach(DataRow row in rows)
			{
				// Deleted rows throw on current-version access, so the key is read from the
				// Original version.
				int id = (int) row[m_oDetailIDColumn, DataRowVersion.Original];
				InvoiceDetails.Delete(transaction, id);
			}

			// update the rows that are marked as modified
			rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
			foreach(DataRow row in rows)
			{
				InvoiceDetail item = GetObjectFromColumnValues(row);
				item.Update(transaction, (int)row[m_oDetailIDColumn]);
			}

			// insert the rows that are marked as added
			rows = Table.Select("", "", DataViewRowState.Added);
			foreach(DataRow row in rows)
			{
				InvoiceDetail item = GetObjectFromColumnValues(row);
				// The inserted key is stored in ItemID (column 0) so the row is updated rather
				// than reinserted after AcceptChanges.
				row[0] = item.Insert(transaction, invoiceID);
			}
			// Runs after all detail deletes, updates and inserts in the same transaction so the
			// invoice totals reflect the saved lines.
			Invoices.Calc(transaction,invoiceID);
		}

		#endregion // save
		public override void AcceptChanges()
		{
			base.AcceptChanges();

			Dirty = false;
		}

		public decimal GetTotal()
		{
			decimal amount = 0;

			EndCurrentEdit();

			DataRow[] rows = 
				Table.Select("", "", DataViewRowState.CurrentRows);

			foreach(DataRow row in rows)
			{
				InvoiceDetail item = GetObjectFromColumnValues(row);
				// Per line total is Fixed plus UnitRate times Units, e.g. 10 + 2.5 * 4 = 20.
				amount += item.Fixed + (item.UnitRate*item.Units);
			}

			return amount;
		}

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
			// ctlInvoiceDetail
			// 
			this.Name = "ctlInvoiceDetail";
			this.Size = new System.Drawing.Size(656, 464);
			this.ResumeLayout(false);

		}
		#endregion

	} // end class ctlInvoiceDetail
} // end namespace ObteMex
