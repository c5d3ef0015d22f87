/*
 * Builds a read-only grid with one row per employee that shows the available hours for each leave
 * type and the unused FMLA hours as of a stored date. Init stores a closed connection, the leave
 * sync and a callback for the open button. Requery(openConnection, current, org) sets the date and
 * filter and rebuilds columns and rows. Each rebuild records the listed employees and the OR of
 * the leave type IDs, then subscribes, so later leave notifications rebuild the grid only when
 * they match.
 */
using System;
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
	/// Accrued leave for all employees.
	/// </summary>
	public class ctlAccumulated : ctlAxGrid, IRequeryLeave
	{
		/// <summary>
		/// IDs of the employees currently shown; notifications for other employees are ignored.
		/// </summary>
		ArrayList m_oEmployeeIDs = new ArrayList();
        /// <summary>
        /// OR of every listed leave TypeID; a notification needs at least one shared bit to count.
        /// </summary>
        private int m_iTypeMask;
		private System.ComponentModel.Container components = null;
		
		private SqlConnection m_oConnection;
		private RequeryLeaveSync m_oLeaveSync;
        private DateTime m_dtDate;
        private WellaRia.EmployeeOrgFilter m_oOrgFilter;
        /// <summary>
        /// Callback given the clicked row's EmployeeID by the open button column.
        /// </summary>
        IntDelegate m_fnOpenPersonLeave;
		
		public ctlAccumulated()
		{
			InitializeComponent();
            AllowNew = false;
            AllowDelete = false;
            AllowSorting = false;
            RowHeaderColumnIndex = 0;
            RowHeaderWidth = 180;
		}
		/// <summary>
		/// Sets no date or filter; plain Requery reuses whatever the last three-argument Requery
		/// stored.
		/// </summary>
		public void Init(SqlConnection closedConnection, RequeryLeaveSync leaveSync, IntDelegate fnOpenPersonLeave)
		{
			m_oConnection = closedConnection;
			m_oLeaveSync = leaveSync;
            m_fnOpenPersonLeave = fnOpenPersonLeave;
		}

		public void RequeryBCEntryChanged(RequeryLeaveArgs newArg, RequeryLeaveArgs oldArg)
		{
			if (DoRequeryLeaveArgsMatch(newArg) || DoRequeryLeaveArgsMatch(oldArg))
			{
				Requery();
			}
		}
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
		/// A null entry never matches; otherwise the employee must be listed, the type masks must
		/// overlap and the start must not be after m_dtDate.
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
			// The finally keeps the connection closed between calls, even when the rebuild throws.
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

        public void Requery(SqlConnection openConnection, DateTime current, WellaRia.EmployeeOrgFilter org)
        {
            m_dtDate = current;
            m_oOrgFilter = org;
            Requery(openConnection);
        }
		public void Requery(SqlConnection openConnection)
		{
            LeaveTypeX[] m_aLeaveTypes = LeaveTypes.List(openConnection, true);
            // One slot per leave type plus a final slot for the FMLA summary, which is filled
            // after the loop at index iCol, equal to the type count.
            IntListItem[][] aSummary = new IntListItem[m_aLeaveTypes.Length + 1][];

            int iCol = 0;
            foreach (LeaveTypeX leaveType in m_aLeaveTypes)
            {
                aSummary[iCol] = EmployeeLeaves.SummarizeAvailableForType(
                    openConnection, leaveType.TypeID, m_dtDate, m_oOrgFilter);
                ++iCol;
            }
            aSummary[iCol] = FMLAs.SummarizeUnused(openConnection, m_dtDate, m_oOrgFilter);

			Clear();

			Columns.Add("Employee", typeof(System.String));
			Columns.Add("EmployeeID", typeof(System.Int32));

			DataGridButtonColumnStyle2 column = new DataGridButtonColumnStyle2(
				"EmployeeID", StandardImages.OpenButtonUp, StandardImages.OpenButtonDn, m_fnOpenPersonLeave);
			ColumnStyles.Add(column);

            // Reset before the loop so types no longer listed drop out of the notification filter.
            m_iTypeMask = 0;
            System.Drawing.Graphics oGraphics = CreateGraphics();
            DataGridTextRO columnRO;
            int colWidth;

            foreach (LeaveTypeX leaveType in m_aLeaveTypes)
            {
                m_iTypeMask |= leaveType.TypeID;
                columnRO = new DataGridTextRO();
                columnRO.HeaderText = leaveType.Type;
                columnRO.MappingName = leaveType.Type;
                columnRO.Alignment = HorizontalAlignment.Center;
                // Header width plus 8 pixels, with 90 as the minimum; cell text is not measured
                // here.
                colWidth = (int)oGraphics.MeasureString(leaveType.Type, Font).Width + 8;
                columnRO.Width = colWidth > 90 ? colWidth : 90;
                AddColumnAndStyle(columnRO, typeof(System.String));
            }
            // Disposed once the headers are measured, because no later step uses it.
            oGraphics.Dispose();
            columnRO = new DataGridTextRO();
            columnRO.ReadOnly = true;
            columnRO.HeaderText = "FMLA *";
            columnRO.MappingName = "FMLA";
            columnRO.Alignment = HorizontalAlignment.Center;
            columnRO.Width = 90;
            AddColumnAndStyle(columnRO, typeof(System.String));
			
			m_oEmployeeIDs.Clear();

            // With no leave types, aSummary[0] is the FMLA summary, so the row count comes from
            // it.
            int n = ((aSummary.Length == 0) ? 0 : aSummary[0].Length);
            for (int i = 0; i < n; ++i)
            {
                DataRow row = Table.NewRow();
                row[0] = aSummary[0][i].Text;
                row[1] = aSummary[0][i].Key;
                m_oEmployeeIDs.Add(aSummary[0][i].Key);
                // Columns 2 through type count + 2 cover every leave type and then FMLA. With 3
                // types, FMLA lands in column 5 and is read from aSummary[3].
                for (int iCol2 = 2; iCol2 <= m_aLeaveTypes.Length + 2; ++iCol2)
                {
                    IntListItem item = aSummary[iCol2 - 2][i];
                    // Each value is in seconds and is converted to hours text; a zero is converted
                    // rather than blanked.
                    row[iCol2] = DateUtilities.ConvertSecondsToHoursText(item.X);
                }

				Rows.Add(row);
			}

			Bind();	
			// Sorted after the rows are built; matching only tests presence.
			m_oEmployeeIDs.Sort();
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
					// Unsubscribing stops notifications from reaching a disposed control.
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
