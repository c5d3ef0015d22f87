/*
 * Extends the leave type list with Paid and Accrued columns, loads types through the List overload
 * that takes no flag, and opens the insert form with false instead of true. The base Requery still
 * drives loading and selection; only the list call, the row layout and the add dialog differ.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using WellaRia;
using System.Data.SqlClient;

namespace PrivaFen {
	public class ctlLeaveTypes : PrivaFen.ctlLeaveTypeP {
		#region Designer-generated code
		private System.Windows.Forms.ColumnHeader colPaid;
		private System.Windows.Forms.ColumnHeader colAccrued;
		#endregion

		private System.ComponentModel.Container components = null;

        public ctlLeaveTypes()
        {
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		} //constructor

        protected override LeaveTypeX[] List(SqlConnection openConnection)
        {
            // Calls the overload without the flag that the base class passes as true.
            return LeaveTypes.List(openConnection);
        } //func

        #region AddItem - Read Only & Read Write
        protected override void AddItem(LeaveTypeX item)
        {
            ListViewItem oItem = lvItems.Items.Add(item.Type);
            oItem.Tag = item.TypeID;
            // The subitems follow the column order set in InitializeComponent: Paid, then Accrued.
            oItem.SubItems.Add(item.Paid ? "Yes" : "No");
            oItem.SubItems.Add(item.Accrued ? "Yes" : "No");
		} //func
		#endregion

		#region AddObject - Read Only & Read Write
		protected override void AddObject() {
			frmLeaveTypeInsert oForm = new frmLeaveTypeInsert();
			// Passes false where the base AddObject passes true; the result is handled the same
			// way.
			oForm.ShowDialog(this, this.m_oConnection, false);
			if (oForm.DialogResult == DialogResult.OK) {
				this.Requery();
			} //if
		} //func
		#endregion

		#region Dispose - Required by designer
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		} //func
		#endregion

		#region Designer-generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.colPaid = new System.Windows.Forms.ColumnHeader();
			this.colAccrued = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                      this.colPaid,
                                                                                      this.colAccrued});
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			// 
			// colPaid
			// 
			this.colPaid.Text = "Paid";
			this.colPaid.Width = 40;
			// 
			// colAccrued
			// 
			this.colAccrued.Text = "Accrued";
			// 
			// ctlLeaveTypes
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnDelete,
                                                                          this.btnEdit,
                                                                          this.btnAdd,
                                                                          this.lvItems,
                                                                          this.panel1});
			this.Name = "ctlLeaveTypes";
            this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
