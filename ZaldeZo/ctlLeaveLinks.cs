/*
 * Shows and edits a grid of links, each row tying a leave record to a leave type and an optional
 * employee. The constructor builds three columns (ItemID, Type and Linked Employee) and routes
 * cell edits and row deletions into a dirty tracker that raises DirtyRaised once per
 * clean-to-dirty change. Init must run before either Requery overload, since both open their
 * connection through the stored Global. Requery loads the rows and the leave-type list and clears
 * the dirty flag. Save writes deletes, updates and inserts inside the caller's transaction and
 * returns an employee/type pair for each row state it gathers.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;
using SelriVel;

namespace ZaldeZo
{
    public class ctlLeaveLinks : ctlAxGridX
    {
        private QuaroTo.Global m_oGlobal;
        private DataGridPersonColumnStyle m_oEmployeeIDColumnStyle;
        private DataGridComboColumnStyle m_oLeaveTypeStyle;
		// event raised when row added or changed indicating that parent form needs to update its dirty flag
        public event EventHandler DirtyRaised;

        public ctlLeaveLinks()
        {
            Dirty = false;

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // One handler instance is shared by both column styles, so any edit of Type or Linked
            // Employee goes through the same dirty check.
            EventHandler dirtyHandler = new EventHandler(this.MaybeRaiseDirty);
            
			// Set Table Style
            base.AlternatingBackColor = Color.Honeydew;

			// Set column types
			base.Columns.Add("ItemID", typeof(int));

            m_oLeaveTypeStyle = new DataGridComboColumnStyle("Type");
            base.AddColumnAndStyle(m_oLeaveTypeStyle, typeof(int), false);
            m_oLeaveTypeStyle.BeganEdit += dirtyHandler;

            m_oEmployeeIDColumnStyle = new DataGridPersonColumnStyle("Linked Employee", "Linked Employee");
            // New rows start with NullableInt.Null here, so an added link has no employee until
            // one is picked.
            base.AddColumnAndStyle(m_oEmployeeIDColumnStyle, typeof(NullableInt), false, NullableInt.Null);
            m_oEmployeeIDColumnStyle.BeganEdit += dirtyHandler;
            
            // Deleting a row does not start a cell edit, so it is hooked separately to still mark
            // the control dirty.
            base.Table.RowDeleted += new System.Data.DataRowChangeEventHandler(MaybeRaiseDirty);
        }

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.pnlHost.SuspendLayout();
            this.pnlReadOnly.SuspendLayout();
            this.pnlGridROContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.AccessibleName = "DataGrid";
            this.dataGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
            this.dataGrid1.Size = new System.Drawing.Size(344, 280);
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(344, 16);
            // 
            // pnlHost
            // 
            this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            // 
            // pnlReadOnly
            // 
            this.pnlReadOnly.Size = new System.Drawing.Size(344, 280);
            // 
            // pnlGridROContainer
            // 
            this.pnlGridROContainer.Size = new System.Drawing.Size(344, 280);
            // 
            // ctlEmployeeLeaveUsedLinks
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnDelete,
                                                                          this.btnAdd,
                                                                          this.pnlHost});
            this.Name = "ctlEmployeeLeaveUsedLinks";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.pnlHost.ResumeLayout(false);
            this.pnlReadOnly.ResumeLayout(false);
            this.pnlGridROContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        #region Dirty Tracker
        public bool Dirty;

        private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// DirtyRaised fires only on the change from clean to dirty, so ten edits in a row raise it
		/// once. Requery sets Dirty back to false, which lets the next edit raise it again.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!Dirty)
			{
				if (this.DirtyRaised != null) 
				{
					this.DirtyRaised(this, new EventArgs());
				}
				Dirty = true;
			}
		}
        #endregion

        #region Setup column styles
        public void Init(QuaroTo.Global global)
        {
            m_oGlobal = global;
            m_oEmployeeIDColumnStyle.Init(global, SelectPersonOptionEnum.Employees);
        }
        #endregion

        #region Requery Grid
        public void Requery(int leaveID)
        {
            // get db info
            EmployeeLeaveUsedLinkX[] rows;
            IListItem[] types;

            // The connection is disposed as soon as both lists are read, so the grid is filled
            // with no connection open.
            using (SqlConnection connection = m_oGlobal.OpenConnection())
            {
                rows = EmployeeLeaveUsedLinks.List(connection, leaveID);
                types = LeaveTypes.List(connection);
            }

            this.RequeryTypes(types);

            // populate datatable
            this.Unbind();
            foreach (EmployeeLeaveUsedLinkX row in rows)
            {
                base.Table.Rows.Add(GetColumnValuesFromObject(row));
            }
            this.Bind();

            this.Dirty = false;
        }

        private void RequeryTypes(IListItem[] types)
		{
			m_oLeaveTypeStyle.Clear();
			// The unspecified entry is added ahead of the loaded types, so the list holds it even
			// when no leave types come back.
			m_oLeaveTypeStyle.AddItem("<Unspecified>");
			m_oLeaveTypeStyle.AddItems(types);
		}

        /// <summary>
        /// Reloads only the type list and binds whatever rows the table already holds, with no
        /// query for links.
        /// </summary>
        public void Requery()
        {
            IListItem[] types;
            // get db info
            using (SqlConnection connection = m_oGlobal.OpenConnection())
            {
                types = LeaveTypes.List(connection);
            }

            this.RequeryTypes(types);

            this.Bind();
            
            this.Dirty = false;
        }
        #endregion

        #region GetSetColumnValues
        /// <summary>
        /// The array order must match the column order set in the constructor: index 0 ItemID, 1
        /// Type, 2 Linked Employee.
        /// </summary>
        private object[] GetColumnValuesFromObject(WellaRia.EmployeeLeaveUsedLinkX item)
		{
            object[] data = new object[3];
            data[0] = item.ItemID;
			data[1] = (item.TypeID);
			data[2] = new NullableInt(item.EmployeeID);
			return data;
		}

		/// <summary>
		/// Reads columns by index, so it depends on the same column order as
		/// GetColumnValuesFromObject.
		/// </summary>
		private EmployeeLeaveUsedLink GetObjectFromColumnValues(DataRow row, int leaveID, DataRowVersion v)
		{
            EmployeeLeaveUsedLink item = new EmployeeLeaveUsedLink();
			item.TypeID = (int)row[1, v];
			item.EmployeeID = new WelleFen.NullableInt(row[2, v]).ID;
            item.LeaveID = leaveID;
            return item;
        }
        #endregion

        // Apply changes to database
        public WelleFen.IntInt[] Save(SqlTransaction transaction, int leaveID)
        {
            ArrayList intints = new ArrayList();
            
            // Ends the current edit so that a value still being typed into a cell is part of the
            // changes gathered below.
            base.EndCurrentEdit();

            // handle deleted
            System.Data.DataRow[] deleted = base.GetChanges(DataViewRowState.Deleted);
            foreach (System.Data.DataRow row in deleted)
            {
                // A deleted DataRow only exposes its Original version, so both the link values and
                // the ItemID are read from it.
                WellaRia.EmployeeLeaveUsedLink link = this.GetObjectFromColumnValues(row, leaveID, DataRowVersion.Original);
                intints.Add(new WelleFen.IntInt(link.EmployeeID, link.TypeID));
                WellaRia.EmployeeLeaveUsedLinks.Delete(transaction, (int)row[0, DataRowVersion.Original]);
            }

            // handle modified
            System.Data.DataRow[] modified = base.GetChanges(DataViewRowState.ModifiedCurrent);
            foreach (System.Data.DataRow row in modified)
            {
                WellaRia.EmployeeLeaveUsedLink link = this.GetObjectFromColumnValues(row, leaveID, DataRowVersion.Current);
                link.Update(transaction, (int)row[0]);
                intints.Add(new WelleFen.IntInt(link.EmployeeID, link.TypeID));
            }

            // handle added 
            System.Data.DataRow[] newrows = base.GetChanges(DataViewRowState.Added);
            foreach (System.Data.DataRow row in newrows)
            {
                WellaRia.EmployeeLeaveUsedLink link = this.GetObjectFromColumnValues(row, leaveID, DataRowVersion.Current);
                // place new id in the row
                row[0] = link.Insert(transaction);
                intints.Add(new WelleFen.IntInt(link.EmployeeID, link.TypeID));
            }
            
            // unchanged rows
            System.Data.DataRow[] unchanged = base.GetChanges(DataViewRowState.Unchanged);
            foreach (System.Data.DataRow row in unchanged)
            {
                WellaRia.EmployeeLeaveUsedLink link = this.GetObjectFromColumnValues(row, leaveID, DataRowVersion.Current);
                intints.Add(new WelleFen.IntInt(link.EmployeeID, link.TypeID));
            }

            // original values of modified rows
            System.Data.DataRow[] undone = base.GetChanges(DataViewRowState.ModifiedOriginal);
            foreach (System.Data.DataRow row in undone)
            {
                WellaRia.EmployeeLeaveUsedLink link = this.GetObjectFromColumnValues(row, leaveID, DataRowVersion.Original);
                intints.Add(new WelleFen.IntInt(link.EmployeeID, link.TypeID));
            }

            // The pairs follow the order of the gathering steps: deleted, modified, added,
            // unchanged, then the original values of modified rows.
            return (WelleFen.IntInt[])intints.ToArray(typeof(WelleFen.IntInt));
        }
    }
}
