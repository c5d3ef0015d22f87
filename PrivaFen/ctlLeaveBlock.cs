/*
 * Lists a departing employee's blocked-out leave as rows in the inherited list view, and lets the
 * user add, edit and delete blocks through a frmBlockFilter dialog. Init must run first: it stores
 * the shared Global and the employee-ID and temporary-save delegates, and it loads the leave type
 * labels. Requery loads saved items and marks the control clean. Each add, edit or delete changes
 * m_oBlocks, updates the rows and raises DirtyRaised once. The host saves through Save inside its
 * own transaction and then calls AcceptChanges.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using QuaroTo;
using WellaRia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlLeaveBlock.
	/// </summary>
	public class ctlLeaveBlock : ctlAxDetail
	{
		#region members

		private System.Windows.Forms.ColumnHeader colPeriod;
		private System.Windows.Forms.ColumnHeader colTypes;
		private System.Windows.Forms.ColumnHeader colTotalHours;
		private System.Windows.Forms.ColumnHeader colHours;
        private System.Windows.Forms.ColumnHeader colDays;

		/// <summary>
		/// Raised by AddObject when unsaved changes must be saved before more leave is blocked out;
		/// a handler sets Cancel to stop the new block.
		/// </summary>
		public event CancelEventHandler RequestSave;

		private Global									m_oGlobal;
		private LeaveTypesLabel							m_oLeaveTypesLabel;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Returns the currently chosen employee; a null result makes AddObject refuse to open the
		/// dialog.
		/// </summary>
		private VoidReturnNullableIntDelegate m_fnGetEmployeeID;
		/// <summary>
		/// Passed unchanged to the block dialog on both insert and update.
		/// </summary>
		private SqlTransactionDelegate m_fnTempSave;

		/// <summary>
		/// Raised before the dialog opens so the host can supply date limits; with no subscriber
		/// the dialog gets null limits.
		/// </summary>
		public event DateStringArrayEventHandler RequestedUpperLimits;

		/// <summary>
		/// Set by MaybeRaiseDirty and cleared by Requery and AcceptChanges; AddObject checks it to
		/// force a save first.
		/// </summary>
		public bool Dirty = false;

		#endregion

		#region construction and destruction

		public ctlLeaveBlock()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		public void Init(Global global, VoidReturnNullableIntDelegate fnGetEmployeeID, SqlTransactionDelegate fnTempSave)
		{
			m_fnTempSave = fnTempSave;

			// remember the employee id function
			m_fnGetEmployeeID = fnGetEmployeeID;

			m_oGlobal = global;

			LeaveTypeSelect[] selects;
			// The connection is needed only to read the leave type list and is closed as soon as
			// the list is read.
			using(SqlConnection oConnection = global.OpenConnection())
			{
				selects = LeaveTypes.List(oConnection, TriState.Null);
			}

			m_oLeaveTypesLabel = new LeaveTypesLabel(selects);
		}

		#endregion

		#region public members

		public bool Initialized
		{
			get {return m_fInitialized;}
			set {m_fInitialized = value;}
		}

		/// <summary>
		/// Holds every block shown; AddItems rebuilds the list view from it, and DeleteObject
		/// removes one row directly.
		/// </summary>
		private UsedLeaveItemBlockCollection m_oBlocks = new UsedLeaveItemBlockCollection();
		private bool m_fInitialized = false;

		/// <summary>
		/// Replaces all blocks with the given items and resets Dirty, so loading data never raises
		/// DirtyRaised.
		/// </summary>
		public void Requery(UsedLeaveItem[] items)
		{
			m_oBlocks.Clear();
			AddItems(items);
			Dirty = false;
			m_fInitialized = true;
		}

		public bool GetStartStop(out DateTime start, out DateTime stop)
		{
			return m_oBlocks.GetStartStop(out start, out stop);
		}

		#endregion

		#region protected members

		private void AddItems(UsedLeaveItem[] items)
		{
			// Rows are rebuilt from the whole collection, not just the new items, so after Add the
			// list mirrors m_oBlocks.
			lvItems.Items.Clear();
			m_oBlocks.Add(items);

			foreach(UsedLeaveItemBlock block in m_oBlocks.Items())
			{
				// The type ID and the advanced mask are OR'd into one value, so the label covers
				// both the base type and any advanced type bits.
				string types = m_oLeaveTypesLabel.GetLabel(block.TypeID | block.AdvancedTypeMask);

				ListViewItem lvit = lvItems.Items.Add(NullableDate.FormatDateRange(block.Date, block.Stop, DateFormat.ShortCommaWeekday));
                // Subitems must follow the designer column order: Days, Hrs/Day from Seconds, Hrs
                // from TotalSeconds, then Types.
                lvit.SubItems.Add(block.Days.ToString());
				lvit.SubItems.Add(NullableDate.ConvertSecondsToHoursText(block.Seconds, HoursDaysFormat.Max2));
				lvit.SubItems.Add(NullableDate.ConvertSecondsToHoursText(block.TotalSeconds, HoursDaysFormat.Max2));
				lvit.SubItems.Add(types);
				lvit.Tag = block;
			}
			EnableDisableButtons();
		}

		protected override void AddObject()
		{
			// before anything else, get the employee id
			NullableInt employeeID = m_fnGetEmployeeID();
			if(employeeID.IsNull)
			{
				StandardMsgs.Warn("You must select a departing employee before you can block out leave. Select an employee and try again.");
				return;
			}

			// if we"re dirty, save
			if(Dirty)
			{
				DialogResult result = StandardMsgs.Ask("You must save your changes before you can block out more leave. Do you want to save your changes now?", "Save Changes Now?");
				// If the user answers No, or nothing handles RequestSave, no block is opened; a
				// handler that sets Cancel also stops it.
				if(result == DialogResult.Yes && RequestSave != null)
				{
					CancelEventArgs e = new CancelEventArgs();
					RequestSave(this, e);
					if(!e.Cancel)
						BlockOut(employeeID.ID);
				}
			}
			else
				BlockOut(employeeID.ID);
		}

		private void BlockOut(int employeeID)
		{
			// figure out default start
			DateTime dateDefault = DateTime.Today;
			// Defaults to today with no advanced type bits; once blocks exist, the default moves
			// to the day after the last one (a last day on the 5th gives the 6th), and that day's
			// advanced mask is kept.
			int intlt = 0;
			UsedLeaveItem item = m_oBlocks.LastDay;
			if(item != null)
			{
				dateDefault = item.Date.AddDays(1);
				intlt = item.AdvancedTypeMask;
			}

			DateString[] limits = null;
			if(RequestedUpperLimits != null)
			{
				DateStringArrayEventArgs e = new DateStringArrayEventArgs();
				RequestedUpperLimits(this, e);
				limits = e.DateStringArray;
			}

			// block out
			using(frmBlockFilter dlg = new frmBlockFilter())
			{
				dlg.ShowDialogForInsert(this, m_oGlobal, NullableInt.Int(employeeID), dateDefault, intlt, limits, m_fnTempSave);
				if(dlg.DialogResult == DialogResult.OK)
				{
					// Only on OK are the dialog's items merged in and the control marked dirty;
					// Cancel leaves everything unchanged.
					AddItems(dlg.GetItems(employeeID));
					MaybeRaiseDirty();
				}
			}
		}

		public event EventHandler DirtyRaised;

		/// <summary>
		/// Dirty is set only after DirtyRaised is handled, so the event fires once per change from
		/// clean to dirty; with no handler, Dirty stays false.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if(!Dirty && DirtyRaised != null)
			{
				DirtyRaised(this, new System.EventArgs());
				Dirty = true;
			}
		}

		/// <summary>
		/// Clears Dirty and calls the collection's AcceptChanges, so the next change raises
		/// DirtyRaised again.
		/// </summary>
		public void AcceptChanges()
		{
			Dirty = false;
			m_oBlocks.AcceptChanges();
		}

		protected override void EditObject()
		{
			UsedLeaveItemBlock block = (UsedLeaveItemBlock)SelectedObject;

			// before anything else, get the employee id
			int employeeID = m_fnGetEmployeeID().ID;

			DateString[] limits = null;
			if(RequestedUpperLimits != null)
			{
				DateStringArrayEventArgs e = new DateStringArrayEventArgs();
				RequestedUpperLimits(this, e);
				limits = e.DateStringArray;
			}

			// block out
			using(frmBlockFilter dlg = new frmBlockFilter())
			{
				// The dialog opens preset with the selected block's start, stop, type, mask and
				// seconds.
				dlg.ShowDialogForUpdate(this, m_oGlobal, employeeID, block.Date, block.AdvancedTypeMask, limits, block.TypeID, block.Seconds, block.Stop, m_fnTempSave);
				if(dlg.DialogResult == DialogResult.OK)
				{
					// The old block is removed before AddItems so the edited items replace it
					// rather than join it.
					m_oBlocks.Remove(block);
					AddItems(dlg.GetItems(employeeID));
					MaybeRaiseDirty();
				}
			}
		}

		protected override void DeleteObject()
		{
			if(StandardMsgs.ConfirmDelete(this))
			{
				UsedLeaveItemBlock block = (UsedLeaveItemBlock)SelectedObject;
				m_oBlocks.Remove(block);
				// Here the row is removed directly instead of rebuilding the list.
				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons();
				MaybeRaiseDirty();
			}
		}

		/// <summary>
		/// Writes the blocks under the caller's transaction and leave ID, and returns the date the
		/// collection reports.
		/// </summary>
		public DateTime Save(SqlTransaction transaction, int leaveID)
		{
			return m_oBlocks.Save(transaction, leaveID);
		}

		public DateTime GetFirstDate()
		{
			return m_oBlocks.FirstChange;
		}

		#endregion

		#region clean up

		protected override void Dispose( bool disposing )
		{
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
			this.colPeriod = new System.Windows.Forms.ColumnHeader();
			this.colTotalHours = new System.Windows.Forms.ColumnHeader();
			this.colTypes = new System.Windows.Forms.ColumnHeader();
			this.colHours = new System.Windows.Forms.ColumnHeader();
			this.colDays = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colPeriod,
																					  this.colDays,
																					  this.colHours,
																					  this.colTotalHours,
																					  this.colTypes});
			// 
			// colPeriod
			// 
			this.colPeriod.Text = "Period";
			this.colPeriod.Width = 120;
			// 
			// colTotalHours
			// 
			this.colTotalHours.Text = "Hrs";
			this.colTotalHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colTotalHours.Width = 48;
			// 
			// colTypes
			// 
			this.colTypes.Text = "Types";
			this.colTypes.Width = 180;
			// 
			// colHours
			// 
			this.colHours.Text = "Hrs/Day";
			this.colHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// colDays
			// 
			this.colDays.Text = "Days";
			this.colDays.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colDays.Width = 40;
			// 
			// ctlLeaveBlock
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.panel1});
			this.Name = "ctlLeaveBlock";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
