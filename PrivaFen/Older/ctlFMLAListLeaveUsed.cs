/*
 * Lists the leave entries returned for one FMLA record as checkable rows showing date range, hours
 * used and note. Checking or clearing a row immediately writes that leave's FMLA link to the
 * database. Requery(connection, personID, FMLAID) stores the person and FMLA and loads rows, and
 * each load subscribes the control to the Global's leave sync. Leave change and add notifications
 * that name the stored person trigger a reload through the Global's connection. Both Add and Add
 * Unpaid open a leave pre-add dialog for today. Delete removes the leave and sends a change
 * notification for that person and start date.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using TorreRix;
using WellaRia;
using WelleFen;
namespace PrivaFen
{
	internal class ctlFMLAListLeaveUsed : ctlAxDetail, IRequeryLeave
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
		/// <summary>
		/// Person whose leave notifications trigger a reload, and for whom new leave is added.
		/// </summary>
		private int m_iPersonID;
		/// <summary>
		/// FMLA whose leave entries are listed and which the checkboxes link to.
		/// </summary>
		private int m_iFMLAID;
		/// <summary>
		/// Set only by Init, which must run before any Requery, checkbox change, add, edit or
		/// delete.
		/// </summary>
		private WellaRia.Global m_oGlobal;
		private System.Windows.Forms.Button btnUnpaid;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.ComponentModel.Container components = null;

		public ctlFMLAListLeaveUsed()
		{
			InitializeComponent();
		}

		#region Init
		public void Init(Global global)
		{
			m_oGlobal = global;
		}
		#endregion

		/// <summary>
		/// A change counts if either the new or the old args name this person, so leave moved to or
		/// away from this person both cause a reload.
		/// </summary>
		public void RequeryBCEntryChanged(RequeryLeaveArgs newArg, RequeryLeaveArgs oldArg)
		{
			if (DoRequeryLeaveArgsMatch(newArg) || DoRequeryLeaveArgsMatch(oldArg))
			{
				Requery();
			}
		}
		/// <summary>
		/// The loop stops at the first matching arg; an empty array leaves the flag false, so no
		/// reload happens.
		/// </summary>
		public void RequeryBCEntryAdded(RequeryLeaveArgs[] newArgs)
		{
			bool bRequery = false;
			foreach (RequeryLeaveArgs oArg in newArgs)
			{
				bRequery = DoRequeryLeaveArgsMatch(oArg);
				if (bRequery) break;
			}
			if (bRequery)
			{
				Requery();
			}
		}

		/// <summary>
		/// Only EmployeeID is compared; other fields of the args are ignored. For example, with
		/// person 12, an arg with EmployeeID 12 gives true, while a null arg gives false.
		/// </summary>
		private bool DoRequeryLeaveArgsMatch(RequeryLeaveArgs arg)
		{
			bool bRequery = false;
			if (arg != null)
			{
				bRequery = (arg.EmployeeID == m_iPersonID);
			}
			return bRequery;
		}

		#region Requery
		/// <summary>
		/// The caller owns the open connection; both IDs are stored before loading so that later
		/// notifications and checkbox writes use them.
		/// </summary>
		public void Requery(SqlConnection openConnection, int personID, int FMLAID)
		{
			m_iPersonID = personID;
			m_iFMLAID = FMLAID;
			Requery(openConnection);
		}

		public void Requery()
		{
			m_oGlobal.Connection.Open();
			try
			{
				Requery(m_oGlobal.Connection);
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}
		}

		private void Requery(SqlConnection openConnection)
		{
			Requery(List(openConnection));
		}

		private FMLAUsedLeave[] List(SqlConnection openConnection)
		{
			// Rows are listed by FMLA ID, while notifications are matched by person ID.
			return FMLAs.ListFMLALeaveUsed(openConnection, m_iFMLAID);
		}

		#endregion

		/// <summary>
		/// The empty override makes a double-click routed here do nothing.
		/// </summary>
		protected override void DoubleClickedItem(object sender, System.EventArgs e)
		{
		}

		private void Requery(FMLAUsedLeave[] leaves)
		{
			// The first selected index is remembered so that the selection can be restored after
			// the rows are rebuilt; it defaults to 0 when nothing is selected.
			int iFirstSelectedIndex = lvItems.SelectedIndices.Count == 0 ? 0 : lvItems.SelectedIndices[0];

			// The ItemCheck handler is detached while rows are built, so setting Checked from
			// stored data does not run CheckChanged and write an update back to the database.
			lvItems.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this.CheckChanged);
			lvItems.Items.Clear();
			string sDate;
			foreach (FMLAUsedLeave leave in leaves)
			{
				sDate = DateUtilities.FormatDateRange(leave.Start, leave.Stop,
					DateFormat.Long);
				ListViewItem oItem = lvItems.Items.Add(sDate);
				oItem.Checked = leave.Included;
				// The Tag holds the whole FMLAUsedLeave, which CheckChanged, EditObject and
				// DeleteObject read.
				oItem.Tag = leave;
				oItem.SubItems.Add(DateUtilities.ConvertSecondsToHoursText(leave.Seconds, HoursFormat.HoursAndMinutes));
				oItem.SubItems.Add(WelleFen.StringUtilities.CleanNote(leave.Note));
			}
			lvItems.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.CheckChanged);

			EnableDisableButtons();

			// The restored index is clamped to the new row count. For example, if row 5 was
			// selected and 3 rows come back, row 2 is selected; with 0 rows the index becomes -1
			// and nothing is selected.
			if (iFirstSelectedIndex >= lvItems.Items.Count) iFirstSelectedIndex = lvItems.Items.Count - 1;
			if (iFirstSelectedIndex >= 0) lvItems.Items[iFirstSelectedIndex].Selected = true;
			// Subscribe to RequeryLeave events
			m_oGlobal.Syncs.LeaveSync.Subscribe(this);
		}
		private void CheckChanged(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Rows whose Tag is not an FMLAUsedLeave are ignored.
			FMLAUsedLeave item = this.Items[e.Index].Tag as FMLAUsedLeave;
			if (item != null)
			{
				// The database is written only when the check state actually changes. The first
				// NullableID argument is true when the box is being cleared, and it is paired with
				// this FMLA ID.
				if (e.CurrentValue != e.NewValue)
				{
					m_oGlobal.Connection.Open();
					try
					{
						EmployeeLeaves.UpdateFMLA(m_oGlobal.Connection, item.LeaveID,
							new NullableID(e.NewValue == System.Windows.Forms.CheckState.Unchecked, m_iFMLAID));
					}
					finally
					{
						m_oGlobal.Connection.Close();
					}
				}
			}
		}

		protected override void AddObject()
		{
			PrivaFen.frmLeavePreAdd frm = new PrivaFen.frmLeavePreAdd();
			// The menu item for unpaid leave and the Add Unpaid button both run btnUnpaid_Click,
			// which opens this same dialog with the same arguments.
			frm.ShowDialog(this, m_oGlobal, new NullableID(m_iPersonID), DateTime.Today, DateTime.Today);
		}

		private void btnUnpaid_Click(object sender, System.EventArgs e)
		{
			PrivaFen.frmLeavePreAdd frm = new PrivaFen.frmLeavePreAdd();
			frm.ShowDialog(this, m_oGlobal, new NullableID(m_iPersonID), DateTime.Today, DateTime.Today);
		}

		protected override void EditObject()
		{
			FMLAUsedLeave leave = (FMLAUsedLeave)this.SelectedObject;
			frmLeaveUsedUpdate frm = new frmLeaveUsedUpdate();
			// The dialog receives the connection and the leave sync, not the whole Global.
			frm.ShowDialog(this, m_oGlobal.Connection, leave.LeaveID, m_oGlobal.Syncs.LeaveSync);
		}
		protected override void DeleteObject()
		{
			FMLAUsedLeave leave = (FMLAUsedLeave)this.SelectedObject;			
			if (PrisaTia.StandardMsgs.ConfirmDelete(this))
			{
				m_oGlobal.Connection.Open();
				try
				{
					UsedLeaves.Delete(m_oGlobal.Connection, leave.LeaveID);
				}
				finally
				{
					m_oGlobal.Connection.Close();
				}
				// The args carry the person, the leave's start date and a TypeMask with every bit
				// set except the sign bit, and they are sent with a null old arg. No row is
				// removed here, so the list changes only if a requery follows.
				RequeryLeaveArgs arg = new RequeryLeaveArgs();
				arg.EmployeeID = m_iPersonID;
				arg.Start = leave.Start;
				arg.TypeMask = Int32.MaxValue;

				m_oGlobal.Syncs.LeaveSync.RequeryBCEntryChanged(this, arg, null);

				this.EnableDisableButtons();
			}
		}
		
		protected override void Dispose(bool disposing )
		{
			if( disposing )
			{
				// Remove subscription to RequeryLeave events
				if (m_oGlobal.Syncs.LeaveSync != null)
				{
					m_oGlobal.Syncs.LeaveSync.Unsubscribe(this);
				}
				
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
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
			this.btnUnpaid = new System.Windows.Forms.Button();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.CheckBoxes = true;
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.columnHeader1,
																					   this.columnHeader3,
																					   this.columnHeader4});
			this.lvItems.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.CheckChanged);
			// 
			// mnuItems
			// 
			this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.menuItem1});
			// 
			// mnuAdd
			// 
			this.mnuAdd.Text = "&Add Paid Leave...";
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Date";
			this.columnHeader1.Width = 160;
			// 
			// columnHeader3
			// 
			this.columnHeader3.Text = "Used";
			this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.columnHeader3.Width = 64;
			// 
			// columnHeader4
			// 
			this.columnHeader4.Text = "Note";
			this.columnHeader4.Width = 160;
			// 
			// btnUnpaid
			// 
			this.btnUnpaid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnUnpaid.Location = new System.Drawing.Point(392, 32);
			this.btnUnpaid.Name = "btnUnpaid";
			this.btnUnpaid.Size = new System.Drawing.Size(96, 24);
			this.btnUnpaid.TabIndex = 4;
			this.btnUnpaid.Text = "Add &Unpaid...";
			this.btnUnpaid.Click += new System.EventHandler(this.btnUnpaid_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 3;
			this.menuItem1.Text = "Add &Unpaid Leave...";
			this.menuItem1.Click += new System.EventHandler(this.btnUnpaid_Click);
			// 
			// ctlFMLAListLeaveUsed
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.btnUnpaid});
			this.Name = "ctlFMLAListLeaveUsed";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
