/*
 * A grid control for editing the daily times of one shift. Each row holds a day index followed by
 * start, lunch out, lunch in and stop time strings. Init must run before the other methods,
 * because it stores the connection source and shift id and applies the user's shift permission.
 * Requery then builds one row per day of the period, and Save replaces every stored schedule of
 * the shift inside one transaction. The first edit in any time column raises DirtyRaised, and it
 * stays silent until something sets Dirty back to false.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using WelleFen;

using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexOrgCtls
{
	public class ctlShiftSchedules : PrisaTia.ctlAxGrid
	{
        public bool EncounteredErrorDuringSave = false;
        private QuaroTo.Global m_oGlobal = null;
        private EventHandler m_dirtyRaised;
        public bool Dirty = false;

        private int m_iShiftID;
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

		public ctlShiftSchedules()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			AlternatingBackColor = Color.Honeydew;

			// The day column is added first, so row[0] holds the day index that
			// GetObjectFromColumnValues reads back. The four time columns follow at indexes 1 to
			// 4, in the order they are added below.
			Columns.Add("D", typeof(int));
            DataColumn dataColumn;
            // One shared handler serves all four time styles, so an edit in any of them marks the
            // grid dirty.
            EventHandler maybeRaiseDirty = new EventHandler(MaybeRaiseDirty);

            DataGridTextBoxColumnStyle startTimeStyle = new DataGridTextBoxColumnStyle("Start Time");
            startTimeStyle.SetShortWidth();
            startTimeStyle.BeganEdit += maybeRaiseDirty;
            dataColumn = AddColumnAndStyle(startTimeStyle, typeof(string), false, "");
            dataColumn.MaxLength = 50;

            DataGridTextBoxColumnStyle lunchOutStyle = new DataGridTextBoxColumnStyle("Lunch Out");
            lunchOutStyle.SetShortWidth();
            lunchOutStyle.BeganEdit += maybeRaiseDirty;
            dataColumn = AddColumnAndStyle(lunchOutStyle, typeof(string), false, "");
            dataColumn.MaxLength = 50;

            DataGridTextBoxColumnStyle lunchInStyle = new DataGridTextBoxColumnStyle("Lunch In");
            lunchInStyle.SetShortWidth();
            lunchInStyle.BeganEdit += maybeRaiseDirty;
            dataColumn = AddColumnAndStyle(lunchInStyle, typeof(string), false, "");
            dataColumn.MaxLength = 50;

            DataGridTextBoxColumnStyle stopTimeStyle = new DataGridTextBoxColumnStyle("Stop Time");
            stopTimeStyle.SetShortWidth();
            stopTimeStyle.BeganEdit += maybeRaiseDirty;
            dataColumn = AddColumnAndStyle(stopTimeStyle, typeof(string), false, "");
            dataColumn.MaxLength = 50;

            RowHeaderRightAlign = true;
            RowHeaderBase = 1;
		}

        // Events
        public event EventHandler DirtyRaised
        {
            // Synchronized accessors lock while handlers are added or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_dirtyRaised += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_dirtyRaised -= value; }
        }

        /// <summary>
        /// DirtyRaised fires only when Dirty goes from false to true, and later edits do nothing
        /// until Dirty is cleared.
        /// </summary>
        private void MaybeRaiseDirty(object sender, EventArgs e)
        {
            if (!Dirty)
            {
                Dirty = true;
                if (m_dirtyRaised != null)
                    m_dirtyRaised(this, e);
            }
        }

        public void Init(QuaroTo.Global global, int shiftID)
        {
            m_iShiftID = shiftID;
            m_oGlobal = global;
            EncounteredErrorDuringSave = false;
            WriteCreateDeleteEnum perm;
            using (SqlConnection conn = m_oGlobal.OpenConnection())
            {
                perm = Permissions.GetPermissionOnObjectForCurrentUser(conn,
                    PermissionObjectWCDEnum.Shifts);
            }

            // Edit rights come from the user's permission on shifts, but rows can never be
            // added, deleted or sorted, so the grid always holds one row per day in order.
            SetPermission(perm);
            AllowDelete = false;
            AllowNew = false;
            AllowSorting = false;
        }

        /// <summary>
        /// Days run from 0 to daysInPeriod - 1. For example, with daysInPeriod 7 and stored
        /// schedules for days 0 and 2, the grid gets seven rows, and rows 1 and 3 to 6 have blank
        /// times. A stored day at or beyond daysInPeriod gets no row, so the next Save drops it,
        /// because Save clears the shift first.
        /// </summary>
        public void Requery(int daysInPeriod)
        {
            ShiftScheduleSelect[] items;
            using (SqlConnection conn = m_oGlobal.OpenConnection())
            {
                items = ShiftSchedules.List(conn, m_iShiftID);
            }

            // If two items share a DayOfShift, the later one in the list wins.
            Hashtable ht = new Hashtable();
            foreach (ShiftScheduleSelect sss in items)
                ht[sss.DayOfShift] = sss;

            Unbind();

            for (int i = 0; i < daysInPeriod; i++)
            {
                if (ht.ContainsKey(i))
                    Table.Rows.Add(GetColumnValuesFromObject((ShiftScheduleSelect)ht[i]));
                else
                    Table.Rows.Add(new object[] {i,"","","",""});
            }
            Bind();
        }

        private object[] GetColumnValuesFromObject(ShiftScheduleSelect item)
        {
            string startTime;
            string lunchOut;
            string lunchIn;
            string stopTime;
            item.GetTimes(out startTime, out lunchOut, out lunchIn, out stopTime);

            return new object[]{item.DayOfShift,startTime,lunchOut,lunchIn,stopTime};
        }

        /// <summary>
        /// A row with an empty start time counts as no schedule for that day and yields null. Save
        /// then skips the row even if its other times were filled in.
        /// </summary>
        private ShiftSchedule GetObjectFromColumnValues(DataRow row)
        {
            string startTime = (string)row[1];
            if (startTime.Length == 0)
                return null;

            return new ShiftSchedule((int)row[0],(string)row[1],(string)row[2],
                (string)row[3],(string)row[4]);
        }

        /// <summary>
        /// Save either returns true or rethrows, so it never returns false. On any failure it sets
        /// EncounteredErrorDuringSave before rethrowing.
        /// </summary>
        public bool Save()
        {
            try
            {
                using (SqlConnection conn = m_oGlobal.OpenConnection())
                {
                    SqlTransaction transaction = conn.BeginTransaction();
                    try
                    {
                        Save(transaction);
                    }
                    catch
                    {
                        // Errors from Rollback are swallowed so that the original exception is the
                        // one rethrown.
                        try {transaction.Rollback();}catch{}
                        throw;
                    }
                    transaction.Commit();
                }
            }
            catch
            {
                EncounteredErrorDuringSave = true;
                throw;
            }

            // AcceptChanges runs only after the commit, so rows stay marked changed when a save
            // fails. Dirty is not reset here.
            AcceptChanges();
            return true;
        }

        private void Save(SqlTransaction transaction)
        {
            // EndCurrentEdit pushes the cell still being edited into the table, so the last typed
            // value is saved too.
            EndCurrentEdit();
            // All stored rows for the shift are deleted, and then each row with a start time is
            // reinserted. This delete-then-insert is why the work shares one transaction.
            ShiftSchedules.Clear(transaction,m_iShiftID);

            ShiftSchedule item;
            foreach (DataRow row in Table.Rows)
            {
                item = GetObjectFromColumnValues(row);
                if (item != null)
                    item.Insert(transaction,m_iShiftID);
            }
        }
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are disposed only on an explicit Dispose call, not from a
			// finalizer.
			if( disposing )
			{
				if(components != null)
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
            this.pnlHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHost
            // 
            this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.pnlHost});
            this.Name = "ctlShiftSchedules";
            this.pnlHost.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
