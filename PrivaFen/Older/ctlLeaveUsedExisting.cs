/*
 * Loads one stored leave-used record for editing and saves changes back inside a transaction.
 * Init(connection, leaveID) opens the connection, reads the leave and its items, fills the select
 * boxes, and closes the connection. It then copies the stored values into the controls and the
 * grid. Save reopens the same connection held in m_oConnection, so Init must run first and the
 * connection must be closed between calls. The departing-employee and FMLA selectors are exposed
 * as properties that read and write the combo boxes directly.
 */
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;
using TorreRix;

namespace PrivaFen
{
    /// <summary>
    /// Summary description for ctlLeaveUsedExisting.
    /// </summary>
    public class ctlLeaveUsedExisting : PrivaFen.ctlLeaveUsed
    {
        protected System.Windows.Forms.Label label1;
        protected SelriVel.ctlSelectFMLA ctlSelectFMLA1;
        protected System.Windows.Forms.Label label2;
        protected SelriVel.ctlSelectEmployee ctlEmployeeID;

        public RequeryLeaveArgs Init(SqlConnection closedConnection, int leaveID)
        {
            m_oConnection = closedConnection;
            m_oLeaveID.ID = leaveID;
            m_oConnection.Open();
            UsedLeave loItem;
            UsedLeaveItemX[] item;
            try
            {
                loItem = UsedLeaves.Select(m_oConnection, leaveID);
                item = UsedLeaveItems.List(m_oConnection, leaveID);
                this.FillSelectBoxes(m_oConnection, loItem.DepartingEmployeeID, loItem.ReasonID,
                    loItem.CoveringEmployeeID, loItem.ApprovedByEmployeeID, loItem.FMLAID);
            }
            finally
            {
                m_oConnection.Close();
            }
            // These assignments happen after the connection is closed because they only use the
            // record already read.
            Requested = loItem.Requested;
            Approved = loItem.Approved;
            Note = loItem.Note;
            Confirmed = loItem.Confirmed;
            ctlGrid.AddItems(item);

            // A freshly loaded record has no edits yet. The returned args describe the employee
            // and the grid's leave types and start, for the caller to requery with.
            Dirty = false;
            Saved = false;
            return GetRequeryLeaveArgs();
        }

        /// <summary>
        /// Needs an open connection. The inherited Init gets a delegate instead of the employee ID,
        /// so it can read the current selection whenever it calls it. The FMLA list is then limited
        /// to the given employee, with "&lt;Unspecified&gt;" as the empty choice.
        /// </summary>
        protected void FillSelectBoxes(SqlConnection openConnection, int employeeID,
            NullableID reasonID,
            NullableID coveringEmployeeID,
            NullableID approvedByEmployeeID,
            NullableID FMLAID)
        {
            Init(openConnection, new VoidReturnIntDelegate(GetDepartingEmployeeID),
                reasonID,
                coveringEmployeeID,
                approvedByEmployeeID,
                true);
            ctlEmployeeID.Requery(openConnection, employeeID);
            ctlSelectFMLA1.Init(openConnection, employeeID);
            ctlSelectFMLA1.Requery(openConnection, FMLAID, "<Unspecified>");
        }

        public ctlLeaveUsedExisting()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public NullableID FMLAID
        {
            get
            {
                return ctlSelectFMLA1.SelectedID;
            }
            set
            {
                ctlSelectFMLA1.SelectedID = value;
            }
        }

        /// <summary>
        /// Adapts the DepartingEmployeeID property to VoidReturnIntDelegate for the call in
        /// FillSelectBoxes.
        /// </summary>
        private int GetDepartingEmployeeID()
        {
            return DepartingEmployeeID;
        }

        public int DepartingEmployeeID
        {
            get
            {
                return ctlEmployeeID.SelectedInt;
            }
            set
            {
                // m_oDirtyHandler is detached while the value is set from code, so the assignment
                // is not routed to that handler. It is then reattached so later user choices reach
                // it again.
                ctlEmployeeID.SelectionChangeCommitted -= m_oDirtyHandler;
                ctlEmployeeID.SelectedInt = value;
                ctlEmployeeID.SelectionChangeCommitted += m_oDirtyHandler;
            }
        }

        public RequeryLeaveArgs GetRequeryLeaveArgs()
        {
            RequeryLeaveArgs args = new RequeryLeaveArgs();
            args.EmployeeID = DepartingEmployeeID;
            // The type mask and start date come from the leave items in the grid, not from any
            // picker.
            ctlGrid.GetTypeMaskAndStart(out args.TypeMask, out args.Start);
            return args;
        }

        /// <summary>
        /// Throws InvalidOperationException if the connection is already open, since
        /// SqlConnection.Open does not allow a second open.
        /// </summary>
        public void Save()
        {
            m_oConnection.Open();
            try
            {
                SqlTransaction transaction = m_oConnection.BeginTransaction();
                try
                {
                    Save(transaction, FMLAID);
                    transaction.Commit();
                }
                catch
                {
                    // A failure during rollback is swallowed, so the bare throw rethrows the
                    // exception from saving or committing rather than the rollback error.
                    try
                    {
                        transaction.Rollback();
                    }
                    catch { }
                    throw;
                }
                // AcceptChanges must be called in the connection scope
                AcceptChanges();
            }
            finally
            {
                m_oConnection.Close();
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.ctlSelectFMLA1 = new SelriVel.ctlSelectFMLA();
            this.label2 = new System.Windows.Forms.Label();
            this.ctlEmployeeID = new SelriVel.ctlSelectEmployee();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.groupBox1.Location = new System.Drawing.Point(0, 112);
            this.txtNote.Location = new System.Drawing.Point(0, 392);
            this.label8.Location = new System.Drawing.Point(0, 376);
            this.label6.Location = new System.Drawing.Point(0, 48);
            this.ctlApprovedByEmployeeID.Location = new System.Drawing.Point(112, 48);
            this.label5.Location = new System.Drawing.Point(0, 24);
            this.ctlCoveringEmployeeID.Location = new System.Drawing.Point(112, 24);
            this.chkConfirmed.Location = new System.Drawing.Point(456, 368);
            this.label1.Location = new System.Drawing.Point(0, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 21);
            this.label1.TabIndex = 96;
            this.label1.Text = "FMLA";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlSelectFMLA1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlSelectFMLA1.Location = new System.Drawing.Point(112, 72);
            this.ctlSelectFMLA1.Name = "ctlSelectFMLA1";
            this.ctlSelectFMLA1.SelectedIndex = -1;
            this.ctlSelectFMLA1.SelectedInt = 0;
            this.ctlSelectFMLA1.SelectedValue = null;
            this.ctlSelectFMLA1.Size = new System.Drawing.Size(176, 21);
            this.ctlSelectFMLA1.TabIndex = 95;
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 21);
            this.label2.TabIndex = 93;
            this.label2.Text = "Departing Employee";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ctlEmployeeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlEmployeeID.Location = new System.Drawing.Point(112, 0);
            this.ctlEmployeeID.Name = "ctlEmployeeID";
            this.ctlEmployeeID.SelectedIndex = -1;
            this.ctlEmployeeID.SelectedInt = 0;
            this.ctlEmployeeID.SelectedValue = null;
            this.ctlEmployeeID.Size = new System.Drawing.Size(176, 21);
            this.ctlEmployeeID.TabIndex = 94;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.label1,
                                                                          this.ctlSelectFMLA1,
                                                                          this.label2,
                                                                          this.ctlEmployeeID,
                                                                          this.chkConfirmed,
                                                                          this.groupBox1,
                                                                          this.txtNote,
                                                                          this.label8,
                                                                          this.dtpRequested,
                                                                          this.dtpApproved,
                                                                          this.btnEditReasons,
                                                                          this.label7,
                                                                          this.label6,
                                                                          this.ctlApprovedByEmployeeID,
                                                                          this.label5,
                                                                          this.ctlCoveringEmployeeID,
                                                                          this.label4,
                                                                          this.ctlReasonID,
                                                                          this.label3});
            this.Name = "ctlLeaveUsedExisting";
            this.Size = new System.Drawing.Size(648, 456);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
