/*
 * Builds a read-only grid with one row per employee that shows, for each leave type, the accrual
 * rate and period as of a stored date, plus a column of leave accrual plan enrollment text. Init
 * stores a closed connection and two sync objects. Requery opens the connection, rebuilds every
 * column and row from per-type summaries, records the listed employee IDs and the OR of all leave
 * type IDs, and subscribes to the leave sync. Leave notifications come back through
 * RequeryBCEntryChanged or RequeryBCEntryAdded, which rebuild only when an entry touches a listed
 * employee, a shown type and a start on or before the date. The button column opens a per-employee
 * dialog and tells both syncs to requery when that dialog reports a change.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using TorreRix;
using WellaRia;
using LeaveTypes=WellaRia.LeaveTypes;
using PrisaTia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Leave accrual for all employees.
	/// </summary>
	public class ctlAccrual : ctlAxGrid, IRequeryLeave
	{
		/// <summary>
		/// Organization filter passed to every summary query; set by the longer Init or by the
		/// Requery overloads that take one.
		/// </summary>
		private WellaRia.EmployeeOrgFilter m_oOrgFilter;
		/// <summary>
		/// IDs of the employees currently shown, refilled on each rebuild; notifications for other
		/// employees are ignored.
		/// </summary>
		private ArrayList m_oEmployeeIDs = new ArrayList();
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Kept closed between calls; Requery() opens it only for the length of one rebuild.
		/// </summary>
		private SqlConnection m_oConnection;
		private RequeryLeaveSync m_oLeaveSync;
        private RequerySync m_oLeavePlanSync;
        private DateTime m_dtDate;
        /// <summary>
        /// Bitwise OR of every listed leave TypeID, rebuilt on each Requery. With type IDs 1, 2 and
        /// 4 it is 7, so a notification with mask 4 matches and one with mask 8 does not.
        /// </summary>
        private int m_iTypeMask;
			
		public ctlAccrual()
		{
			InitializeComponent();
            // Rows come only from Requery, so the user can't add, delete or reorder them.
            AllowNew = false;
            AllowDelete = false;
            AllowSorting = false;
            RowHeaderColumnIndex = 0;
            RowHeaderWidth = 180;
		}

        /// <summary>
        /// Leaves the date and filter as they were (defaults on the first call), so a Requery
        /// overload that supplies them must run before plain Requery gives meaningful data.
        /// </summary>
        public void Init(SqlConnection closedConnection, RequeryLeaveSync leaveSync, RequerySync leavePlanSync)
		{
            m_oConnection = closedConnection;
			m_oLeaveSync = leaveSync;
            m_oLeavePlanSync = leavePlanSync;
		}
        /// <summary>
        /// Stores the date and filter first, then shares the connection and sync setup with the
        /// shorter overload.
        /// </summary>
        public void Init(SqlConnection closedConnection, RequeryLeaveSync leaveSync, RequerySync leavePlanSync, DateTime dt, WellaRia.EmployeeOrgFilter org)
        {
            m_dtDate = dt;
            m_oOrgFilter = org;
            Init(closedConnection, leaveSync, leavePlanSync);
        }

		/// <summary>
		/// Both the old and the new entry are tested, so an edit that moves an entry into or out of
		/// this grid's scope still causes a rebuild.
		/// </summary>
		public void RequeryBCEntryChanged(RequeryLeaveArgs newArg, RequeryLeaveArgs oldArg)
		{
			if (DoRequeryLeaveArgsMatch(newArg) || DoRequeryLeaveArgsMatch(oldArg))
			{
				Requery();
			}
		}
		/// <summary>
		/// Stops at the first matching entry; an empty array leaves match false and nothing is
		/// rebuilt.
		/// </summary>
		public void RequeryBCEntryAdded(RequeryLeaveArgs [] newArgs)
		{
			bool match = false;
			foreach (RequeryLeaveArgs arg in newArgs)
			{
				match = DoRequeryLeaveArgsMatch(arg);
				if (match)
				{
					break;
				}
			}

			if (match)
			{
				Requery();
			}
		}

		/// <summary>
		/// A null entry never matches. For a listed employee with mask 2 against a grid mask of 7,
		/// but a start one day after m_dtDate, the result is false.
		/// </summary>
		private bool DoRequeryLeaveArgsMatch(RequeryLeaveArgs arg)
		{
			bool match = false;

			if (arg != null)
			{
				match = m_oEmployeeIDs.Contains(arg.EmployeeID);
				if (match)
				{
					match = (arg.TypeMask & m_iTypeMask) != 0;
				}
				if (match)
				{
					match = arg.Start <= m_dtDate;
				}
			}

			return match;
		}

		// IRequery
		public void Requery()
		{
			// The finally returns the connection to the closed state Init expects, even when the
			// rebuild throws.
			m_oConnection.Open();
			try 
			{
				Requery(m_oConnection);
			} 
			finally
			{
				m_oConnection.Close();
			}
		}
        public void Requery(SqlConnection openConnection, DateTime date, WellaRia.EmployeeOrgFilter org)
        {
            m_oOrgFilter = org;
            m_dtDate = date;
            Requery(openConnection);
        }
        public void Requery(DateTime date, WellaRia.EmployeeOrgFilter org)
        {
            m_oOrgFilter = org;
            m_dtDate = date;
            Requery();
        }

        /// <summary>
        /// Called by the button column with the clicked row's EmployeeID; the dialog is modal, so
        /// the sync requeries run only after it closes.
        /// </summary>
        private void OpenPersonAccrual(int personID) 
        {            
            frmLeaveMultiple frm = new frmLeaveMultiple();
            frm.ShowDialog(this, m_oConnection, personID);
            if (frm.RefreshEmployee)
            {
                m_oLeaveSync.Requery();
                m_oLeavePlanSync.Requery();
            }
        }

		public void Requery(SqlConnection openConnection)
		{
            LeaveTypeX[] m_aLeaveTypes = LeaveTypes.List(openConnection, true);
            Assembly executingAssembly;
            Stream resourceStream;
            Image imageUp;
            Image imageDn;
            // One summary array per leave type, each holding one entry per employee. Rows are
            // built by index across these arrays, so each array must list the same employees in
            // the same order as the first.
            WellaRia.AccrualSummary[][] aSummary = new AccrualSummary[m_aLeaveTypes.Length][];
            LAPEnrollment [] aEnroll;

            int iCol = 0;
            foreach (LeaveTypeX leaveType in m_aLeaveTypes)
            {
                aSummary[iCol] = EmployeeLeaves.SummarizeAccruedLeaveForType(openConnection, leaveType.TypeID, m_dtDate, m_oOrgFilter);
                ++iCol;
            }
            // Enrollment text is read by the same row index as the first type's summary.
            aEnroll = EmployeeLeaves.SummarizeLAPEnrollment(openConnection, m_oOrgFilter);
			
			Clear();

			Columns.Add("Employee", typeof(System.String));
			Columns.Add("EmployeeID", typeof(System.Int32));

            // Both button images are embedded resources looked up relative to this type's
            // namespace.
            executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            resourceStream = executingAssembly.GetManifestResourceStream(
                GetType(), "Images.ChangeAccrualButtonUp.bmp");
			imageUp = Image.FromStream(resourceStream);
            resourceStream = executingAssembly.GetManifestResourceStream(
                GetType(), "Images.ChangeAccrualButtonDn.bmp");
			imageDn = System.Drawing.Image.FromStream(resourceStream);
			// The button column is bound to EmployeeID and passes that value to OpenPersonAccrual
			// on click.
			DataGridButtonColumnStyle2 column = new DataGridButtonColumnStyle2("EmployeeID", imageUp, imageDn, new IntDelegate(OpenPersonAccrual));
			ColumnStyles.Add(column);
            DataGridTextRO columnRO;
            int colWidth;
            System.Drawing.Graphics oGraphics = CreateGraphics();

            // Reset before the loop so types no longer listed drop out of the notification filter.
            m_iTypeMask = 0;
            foreach (LeaveTypeX leaveType in m_aLeaveTypes)
            {
                m_iTypeMask |= leaveType.TypeID;
                columnRO = new DataGridTextRO();
                columnRO.HeaderText = leaveType.Type;
                columnRO.MappingName = leaveType.Type;
                columnRO.Alignment = HorizontalAlignment.Center;
                // Header width plus 8 pixels, but at least 90: a header measuring 60 gives 90, one
                // measuring 120 gives 128.
                colWidth = (int)oGraphics.MeasureString(leaveType.Type, Font).Width + 8;
                columnRO.Width = colWidth > 90 ? colWidth : 90;
                AddColumnAndStyle(columnRO, typeof(System.String));
            }
            columnRO = new DataGridTextRO();
            columnRO.HeaderText = "Leave Accrual Plan Enrollment";
            columnRO.MappingName = "Enrollment";
            columnRO.Width = 160;
            AddColumnAndStyle(columnRO, typeof(System.String));
			
			m_oEmployeeIDs.Clear();


            // Employee count comes from the first type's summary; with no leave types there are no
            // rows.
            int n = ((aSummary.Length == 0) ? 0 : aSummary[0].Length);
            for (int i = 0; i < n; ++i)
            {
                DataRow row = Table.NewRow();
                string s = aSummary[0][i].Text;
                row[0] = s;
                row[1] = aSummary[0][i].Key;
                m_oEmployeeIDs.Add(aSummary[0][i].Key);

                int column2;

                // Leave type k goes to table column k + 2, after name and ID. With 3 types this
                // fills columns 2 to 4 and leaves column2 at 5 for enrollment.
                for (column2 = 2; column2 <= m_aLeaveTypes.Length + 1; ++column2)
                {
                    WellaRia.AccrualSummary item = aSummary[column2 - 2][i];
                    // A zero rate is shown as a single space instead of a zero amount.
                    if (item.RateSeconds == 0)
                    {
                        row[column2] = " ";
                    }
                    else 
                    { 
                        s = DateUtilities.ConvertSecondsToHoursText(item.RateSeconds, 
                            WelleFen.HoursFormat.Rate) + " " + item.Period;
                        colWidth = (int)oGraphics.MeasureString(s, Font).Width + 16;
                        row[column2] = s;
                        // Column styles start at the ID button column, so table column c has style
                        // c - 1; widths only ever grow to fit the widest cell.
                        DataGridColumnStyle col = ColumnStyles[column2 - 1];
                        if (col.Width < colWidth)
                        {
                            col.Width = colWidth;
                        }
                    }
                }
                s = aEnroll[i].Enrollment;
                row[column2] = s;
                colWidth = (int)oGraphics.MeasureString(s, Font).Width + 8;
                DataGridColumnStyle col2 = ColumnStyles[column2 - 1];
                if (col2.Width < colWidth)
                {
                    col2.Width = colWidth;
                }

				Rows.Add(row);
			}

			Bind();	
			
			// Sorted after the rows are built; the matching test only asks whether an ID is
			// present.
			m_oEmployeeIDs.Sort();
			// Registers this grid for leave notifications after each rebuild.
			m_oLeaveSync.Subscribe(this);
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(m_oLeaveSync != null)
				{
					// Unsubscribing stops the sync from calling Requery on a disposed control.
					m_oLeaveSync.Unsubscribe(this);
				}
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
