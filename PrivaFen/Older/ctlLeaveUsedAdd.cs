/*
 * Sets up a leave-used editor for a new, unsaved record, either from a departure and return date
 * or from a recurring task. Each Init overload works through the same steps. It resets the fields
 * inherited from ctlLeaveUsedExisting, then opens the caller's closed connection to fill the
 * select boxes and read the employee's shift. It closes the connection again and fills the grid
 * from data already in memory. The unused-leave totals grid is reloaded through RequeryTotals
 * whenever the departing employee or the first day off changes.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;

namespace PrivaFen
{
    /// <summary>
    /// Summary description for ctlLeaveUsedAdd.
    /// </summary>
    public class ctlLeaveUsedAdd : PrivaFen.ctlLeaveUsedExisting
    {
        private System.Windows.Forms.Label label9;
        private PrisaTia.ctlAxDateTimePicker dtpFirstDayOff;
        private System.Windows.Forms.Label label10;
        private ctlEmployeeLeaveTotals ctlTotals;

        public ctlLeaveUsedAdd()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public void Init(SqlConnection closedConnection, int employeeID, 
            int typeID, DateTime departing, DateTime returning)
        {
            // The picker and the totals grid both start from the departure date, so the totals
            // shown match the first day of the requested leave.
            dtpFirstDayOff.Value = new NullableDate(departing);
            ctlTotals.Init(closedConnection, null);
            ctlTotals.Requery(employeeID, departing);
            // A null leave ID marks the record as not yet stored, unlike the edit path, which
            // assigns an existing ID.
            m_oLeaveID.IsNull = true;
            m_oConnection = closedConnection;
            Shift shift;
            Holiday[] holiday;
            NullableID NullID = new NullableID();
            Requested = new NullableDate();
            Approved = new NullableDate();
            Confirmed = false;
            Note = "";
            // FillSelectBoxes and the Shifts and Holidays lookups expect an open connection. The
            // finally block closes it again, so the caller gets back a closed connection even when
            // a lookup throws.
            m_oConnection.Open();
            try
            {
                // Only the departing employee is preselected, so reason, covering employee,
                // approver and FMLA all start with nothing chosen.
                FillSelectBoxes(m_oConnection, employeeID, NullID, NullID, NullID, NullID);
                shift = Shifts.SelectShiftFromEmployeeID(m_oConnection, employeeID);
                holiday = Holidays.List(m_oConnection);
            }
            finally
            {
                m_oConnection.Close();
            }
            // Runs after the connection is closed because it only uses the shift and holiday list
            // already loaded. The shift's length in seconds is passed separately.
            this.ctlGrid.AddItems(
                    departing,
                    returning,
                    shift,
                    typeID,
                    true,
                    holiday,
                    shift.Seconds);
            // A new record counts as changed and unsaved from the start, whereas loading an
            // existing leave sets Dirty to false.
            Dirty = true;
            Saved = false;
        }

        public void Init(SqlConnection closedConnection, int employeeID,
            int typeID, RecurringTask oTask)
        {
            dtpFirstDayOff.Value = new NullableDate(oTask.RangeStart);
            ctlTotals.Init(closedConnection, null);
            ctlTotals.Requery(employeeID, oTask.RangeStart);
            m_oLeaveID.IsNull = true;
            m_oConnection = closedConnection;
            Shift shift;
            NullableID NullID = new NullableID();
            Requested = new NullableDate();
            Approved = new NullableDate();
            Confirmed = false;
            Note = "";
            m_oConnection.Open();
            try
            {
                FillSelectBoxes(m_oConnection, employeeID, NullID, NullID, NullID, NullID);
                shift = Shifts.SelectShiftFromEmployeeID(m_oConnection, employeeID);
                Holidays.List(m_oConnection);
            }
            finally
            {
                m_oConnection.Close();
            }
            // The recurring task supplies the dates here, so no departure or return range is
            // passed.
            ctlGrid.AddItems(oTask, shift.Seconds, typeID, true);
            Dirty = true;
            Saved = false;
        }

        /// <summary>
        /// Wired to both the employee selection commit and the first-day-off picker's ValueChanged.
        /// Totals are reloaded for the chosen employee as of the picked date.
        /// </summary>
        private void RequeryTotals(object sender, EventArgs e)
        {
            ctlTotals.Requery(ctlEmployeeID.SelectedID.ID,
                              dtpFirstDayOff.Date);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.ctlTotals = new PrivaFen.ctlEmployeeLeaveTotals();
            this.label9 = new System.Windows.Forms.Label();
            this.dtpFirstDayOff = new PrisaTia.ctlAxDateTimePicker();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            this.label1.Location = new System.Drawing.Point(0, 240);
            this.ctlSelectFMLA1.Location = new System.Drawing.Point(112, 240);
            this.ctlEmployeeID.SelectionChangeCommitted += new System.EventHandler(this.RequeryTotals);
            this.groupBox1.Location = new System.Drawing.Point(0, 272);
            this.txtNote.Location = new System.Drawing.Point(0, 552);
            this.label8.Location = new System.Drawing.Point(0, 536);
            this.dtpRequested.Location = new System.Drawing.Point(368, 192);
            this.dtpApproved.Location = new System.Drawing.Point(368, 240);
            this.btnEditReasons.Location = new System.Drawing.Point(544, 216);
            this.label7.Location = new System.Drawing.Point(312, 240);
            this.label6.Location = new System.Drawing.Point(0, 216);
            this.ctlApprovedByEmployeeID.Location = new System.Drawing.Point(112, 216);
            this.label5.Location = new System.Drawing.Point(0, 192);
            this.ctlCoveringEmployeeID.Location = new System.Drawing.Point(112, 192);
            this.label4.Location = new System.Drawing.Point(312, 216);
            this.ctlReasonID.Location = new System.Drawing.Point(368, 216);
            this.ctlReasonID.Size = new System.Drawing.Size(168, 21);
            this.label3.Location = new System.Drawing.Point(304, 192);
            this.chkConfirmed.Location = new System.Drawing.Point(456, 528);
            this.ctlTotals.AllowDelete = false;
            this.ctlTotals.AllowNew = false;
            this.ctlTotals.AllowSorting = false;
            this.ctlTotals.AlternatingBackColor = System.Drawing.SystemColors.Window;
            this.ctlTotals.Caption = "Current Unused Leave and Current Leave Accrual";
            this.ctlTotals.ColumnHeadersVisible = true;
            this.ctlTotals.CurrentRow = null;
            this.ctlTotals.CurrentRowIndex = -1;
            this.ctlTotals.InterceptDeleteKey = null;
            this.ctlTotals.Location = new System.Drawing.Point(0, 32);
            this.ctlTotals.Name = "ctlTotals";
            this.ctlTotals.PermissionDenied = false;
            this.ctlTotals.ReadOnly = false;
            this.ctlTotals.RowHeaderBase = -1;
            this.ctlTotals.RowHeaderColumnIndex = 0;
            this.ctlTotals.RowHeaderRightAlign = false;
            this.ctlTotals.RowHeadersVisible = true;
            this.ctlTotals.RowHeaderWidth = 120;
            this.ctlTotals.Size = new System.Drawing.Size(648, 128);
            this.ctlTotals.TabIndex = 94;
            this.label9.Location = new System.Drawing.Point(0, 160);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(560, 16);
            this.label9.TabIndex = 95;
            this.label9.Text = "* This employee may be ineligible for FMLA because of company size or duration of" +
                " employment.";
            this.dtpFirstDayOff.Checked = true;
            this.dtpFirstDayOff.Date = new System.DateTime(2004, 8, 8, 21, 50, 58, 185);
            this.dtpFirstDayOff.Location = new System.Drawing.Point(368, 0);
            this.dtpFirstDayOff.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.dtpFirstDayOff.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.dtpFirstDayOff.Name = "dtpFirstDayOff";
            this.dtpFirstDayOff.ShowCheckbox = false;
            this.dtpFirstDayOff.Size = new System.Drawing.Size(104, 20);
            this.dtpFirstDayOff.TabIndex = 98;
            this.dtpFirstDayOff.ValueChanged += new System.EventHandler(this.RequeryTotals);
            this.label10.Location = new System.Drawing.Point(296, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(72, 20);
            this.label10.TabIndex = 97;
            this.label10.Text = "First Day Off";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.dtpFirstDayOff,
                                                                          this.label10,
                                                                          this.label9,
                                                                          this.ctlTotals,
                                                                          this.chkConfirmed,
                                                                          this.label1,
                                                                          this.ctlSelectFMLA1,
                                                                          this.groupBox1,
                                                                          this.txtNote,
                                                                          this.label8,
                                                                          this.dtpApproved,
                                                                          this.btnEditReasons,
                                                                          this.ctlApprovedByEmployeeID,
                                                                          this.ctlCoveringEmployeeID,
                                                                          this.ctlReasonID,
                                                                          this.ctlEmployeeID,
                                                                          this.dtpRequested,
                                                                          this.label7,
                                                                          this.label6,
                                                                          this.label5,
                                                                          this.label4,
                                                                          this.label3,
                                                                          this.label2});
            this.Name = "ctlLeaveUsedAdd";
            this.Size = new System.Drawing.Size(648, 616);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
