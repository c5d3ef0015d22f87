using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

using System.Data.SqlClient;

using QuaroTo;
using WelleFen;
using PrisaTia;
using WellaRia;
using TalriRex;

namespace NorleFen
{
	/// <summary>
	/// Grid of the refunds made against a payment.
	/// </summary>
	public class ctlPaymentRefund : PrisaTia.ctlAxGridX
	{
        private QuaroTo.Global m_oGlobal;
        public bool Dirty = false;
        
		public event System.EventHandler DirtyRaised;

        private System.Data.DataColumn m_oDateColumn;
        private System.Data.DataColumn m_oRefundIDColumn;
        private System.Data.DataColumn m_oCommentColumn;
        private System.Data.DataColumn m_oAmountColumn;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;

        public ctlPaymentRefund()
        {
            this.PaymentID = NullableInt.Null ;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            //create columns  in the visible order
            //NOTE: that where you want to insert a column you need to do an InsertAt). If not the following col edits are wrong.

            this.m_oRefundIDColumn = this.Columns.Add("ItemID", typeof(System.Int32));
            // Hooking BeganEdit marks the grid dirty as soon as a cell edit starts, before the row
            // change is committed.
            System.EventHandler eh = new System.EventHandler(this.MaybeRaiseDirty);

            DataGridNUDColumnStyle ns = new DataGridNUDColumnStyle("Amount");
            m_oAmountColumn = this.AddColumnAndStyle(ns, typeof(decimal));
            m_oAmountColumn.DefaultValue = 0;
            ns.BeganEdit += eh;

            DataGridDateTimeColumnStyle ds;
            ds = new DataGridDateTimeColumnStyle("Date", false);
            m_oDateColumn = this.AddColumnAndStyle(ds, typeof(System.DateTime));
            // Today is read once, when the control is built. New rows get that date even if the
            // form stays open past midnight.
            m_oDateColumn.DefaultValue = System.DateTime.Today;
            ds.BeganEdit += eh;

            DataGridTextBoxColumnStyle tc;
            tc = new DataGridTextBoxColumnStyle("Comment");
            tc.SetLongWidth();
            m_oCommentColumn = this.AddColumnAndStyle(tc, typeof(System.String), false);
            m_oCommentColumn.DefaultValue = "";
            tc.BeganEdit += eh;

            this.Table.RowDeleted += new DataRowChangeEventHandler(HandleRowChanged);
            this.Table.RowChanged += new DataRowChangeEventHandler(HandleRowChanged);
        }

        public NullableInt PaymentID;

        private void HandleRowChanged(object sender, DataRowChangeEventArgs e)
        {
            //ignore the changes being committed (i.e. been called through AcceptChanges)
            if (e.Action == System.Data.DataRowAction.Commit)
            {
                return;
            }

            MaybeRaiseDirty();

            //check for total
            if (this.TotalChanged != null)
            {
                //this timer is so that it happens when the thread is free i.e.
                //after we have exited the change event.
                //Otherwise we get a DataTable internal index and a rowstate 
                //does not match error
                this.timer1.Enabled = true;
            }
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // The timer is disabled before raising the event so it fires once. Several row changes
            // made before the tick produce a single TotalChanged.
            this.timer1.Enabled = false;
            this.TotalChanged(this, new TotalChangedEventArgs(GetTotal()));
        }
        
        public decimal GetTotal()
        {
            decimal dTotal = 0;
            // Ending the edit first includes a value still being typed in a cell.
            this.EndCurrentEdit();
            //get current refund rows
            DataRow[] rows = this.Table.Select("","", DataViewRowState.CurrentRows);
            PaymentRefund oItem;

            foreach(DataRow row in rows)
            {
                oItem = GetObjectFromColumnValues(row);
                dTotal += oItem.Amount ;
            }

            return dTotal ;
        }
        
        public event TotalChangedEventHandler TotalChanged;

        private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
        {
            MaybeRaiseDirty();
        }

        private void MaybeRaiseDirty(object sender, System.EventArgs e)
        {
            MaybeRaiseDirty();
        }

        private void MaybeRaiseDirty()
        {
            // DirtyRaised fires only on the first change. Later edits raise nothing until
            // AcceptChanges or Requery clears the flag.
            if (this.Dirty == false)
            {
                if (this.DirtyRaised != null)
                {
                    this.DirtyRaised(this, new System.EventArgs());
                }

                this.Dirty = true;
            }
        }

        public void Init(Global global)
        {
            this.m_oGlobal = global;
        }

        public void Requery(int paymentID)
        {
            // The handlers are unhooked while the rows are loaded, so filling the table neither
            // sets Dirty nor starts the total timer. They are hooked again only after Dirty is
            // reset.
            this.Table.RowDeleted -= new DataRowChangeEventHandler(HandleRowChanged);
            this.Table.RowChanged -= new DataRowChangeEventHandler(HandleRowChanged);

            PaymentRefundX[] rCosts;

            using (SqlConnection oConnection = m_oGlobal.OpenConnection())
            {
                rCosts = PaymentRefunds.List( oConnection, paymentID);
            }

            base.Unbind();

            foreach(PaymentRefundX oCost in rCosts)
            {
                this.Table.Rows.Add(GetColumnValuesFromObject(oCost));
            }

            base.Bind();

            // A freshly loaded grid has no unsaved edits.
            this.Dirty = false;

            PaymentID.ID = paymentID;

            this.Table.RowDeleted += new DataRowChangeEventHandler(HandleRowChanged);
            this.Table.RowChanged += new DataRowChangeEventHandler(HandleRowChanged);
        }

        /// <summary>
        /// The order is ItemID, Amount, Date, Comment, matching the order the columns are added in
        /// the constructor.
        /// </summary>
        private object[] GetColumnValuesFromObject(PaymentRefundX item)
        {
            //Must be same order as columns in grid data table

            object[] values = new object[4];

            values[0] = item.RefundID;
            values[1] = item.Amount;
            values[2] = item.Date;
            values[3] = item.Comment;

            return values;
        }

        /// <summary>
        /// The refund ID is not copied onto the object. Update and Insert receive the ID or the
        /// payment ID separately.
        /// </summary>
        private PaymentRefund GetObjectFromColumnValues(DataRow row)
        {
            PaymentRefund item = new PaymentRefund();

            item.Comment = (string)row[this.m_oCommentColumn];
            item.Amount = (decimal)row[this.m_oAmountColumn];
            item.Date = (System.DateTime)row[this.m_oDateColumn];

            return item;
        }

        
        /// <summary>
        /// Row states are left as they are. The caller runs AcceptChanges once the transaction
        /// commits, which clears them and resets Dirty.
        /// </summary>
        public void Save(SqlTransaction transaction, int paymentID)
        {
            //Apply any changes in the current edit before updating the database
            this.EndCurrentEdit();

            DataRow[] rows;

            //Get removed rows to use RowID to delete
            //Because we want to get the data before the delete
            //we select the 'Original' rows with a state of deleted
            rows = this.Table.Select("","", DataViewRowState.Deleted);
            
            int cID;

            foreach(DataRow row in rows)
            {
                //use the original row
                cID = (int)row[this.m_oRefundIDColumn, DataRowVersion.Original];

                PaymentRefunds.Delete(transaction, cID);
            }

            //Get changed rows
            rows = this.Table.Select("","", DataViewRowState.ModifiedCurrent);
        
            PaymentRefund oItem;

            //Update changed rows
            foreach(DataRow row in rows)
            {
                oItem = GetObjectFromColumnValues(row);
                //row[0] will be a refundID
                oItem.Update(transaction, (int)row[this.m_oRefundIDColumn]);
            }

            //Get new rows
            rows = this.Table.Select("","", DataViewRowState.Added);
            
            //Insert new rows
            foreach(DataRow row in rows)
            {
                oItem = GetObjectFromColumnValues(row);
                //row[0] will be a refundID. No id then so will be zero and the parameter
                //mutated by the StoreProc
                row[0] = oItem.Insert(transaction, paymentID);
            }
        }

        public override void AcceptChanges()
        {
            // Dirty is cleared only after the table has accepted its changes.
            base.AcceptChanges ();

            this.Dirty = false;
        }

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
            // ctlPaymentRefund
            // 
            this.Name = "ctlPaymentRefund";
            this.Size = new System.Drawing.Size(656, 464);
            this.ResumeLayout(false);

        }
	}
}
