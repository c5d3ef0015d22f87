/*
 * Windows Forms controls for editing pay tables, positions, position statuses and races. Most keep
 * the QuaroTo.Global given to Init and open a short-lived SqlConnection from it for each read or
 * write, so Init must run before any requery, add, edit or delete. ctlPayTables and ctlPositions
 * fill lvItems with one row per record and keep the database id in each item's Tag. After their
 * own changes they broadcast through a shared sync object, and that sync calls Requery on every
 * subscriber, themselves included. ctlPositionStatuses hands list, insert, update and delete
 * delegates to its grid base class, while ctlRaces edits a DataTable and writes it back inside a
 * transaction.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
#region org.norriRaControls
namespace ApexRecruitmentCtls
{
	#region ctlPayTables
	/// <summary>
	/// Shows pay tables in a single-column list and opens the setup and schedule dialogs for the
	/// chosen table. It implements IRequeryPay so PaySync can refresh it after a change.
	/// </summary>
	public class ctlPayTables : PrisaTia.ctlAxDetail, QuaroTo.IRequeryPay
	{
		private System.Windows.Forms.Button btnSetuUp;
		private System.Windows.Forms.MenuItem mnuSetUp;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Null until Init runs, which is why Requery and Dispose test it before use.
		/// </summary>
		private QuaroTo.Global m_oGlobal;

		public ctlPayTables()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Call once after construction; the PaySync subscription made here is removed in Dispose.
		/// </summary>
		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.PaySync.Subscribe(this);
		}
		#region IRequeryPay Members

		/// <summary>
		/// Only the TableChanged bit matters; a mask that lacks it leaves the list as it is, and a
		/// mask combining TableChanged with other reasons still reloads.
		/// </summary>
		void QuaroTo.IRequeryPay.Requery(QuaroTo.RequeryPayReasonEnum reasonMask)
		{
			if ((reasonMask & QuaroTo.RequeryPayReasonEnum.TableChanged) != 0)
				Requery();
		}
		#endregion
		/// <summary>
		/// The rows are read and the connection closed before the list is touched. The selected key
		/// is remembered first, so the same table stays selected after the reload; if nothing
		/// matches, the first row is selected instead. Before Init this does nothing.
		/// </summary>
		public override void Requery()
		{
			if (m_oGlobal != null)
			{
				WelleFen.IListItem[] rgi;
				using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				{
					rgi = WellaRia.PayTables.ListV26(oConnection);
				}
				// Starts as Null so that, with no prior selection, no reloaded row is reselected.
				WelleFen.NullableInt ID = WelleFen.NullableInt.Null;
				if (this.SelectedItem != null)
					ID.ID = this.SelectedInt;
				lvItems.Items.Clear();
				ListViewItem item;
				foreach(WelleFen.IListItem i in rgi)
				{
					item = lvItems.Items.Add(i.Text);
					item.Tag = i.Key;
					// Reselects the row whose key equals the remembered ID.
					if(ID.Equals(i.Key))
						item.Selected = true;
				}
				// Buttons are updated before the fallback selection below is applied.
				EnableDisableButtons();
				if (lvItems.Items.Count > 0 && lvItems.SelectedItems.Count == 0)
					lvItems.Items[0].Selected = true;
			}
		}

		#region ricols_overrides
		/// <summary>
		/// Adding takes three dialogs: frmPayTableNew creates the table, then the setup dialog and
		/// the schedule dialog open for its id. If the first dialog returns a Null TableID, nothing
		/// else opens. The id is copied to r before the first form is disposed, so the later
		/// dialogs never read from it.
		/// </summary>
		protected override void AddObject()
		{
			using(frmPayTableNew frmNew = new frmPayTableNew())
			{
				frmNew.ShowDialog(this, m_oGlobal);
				if(!frmNew.TableID.IsNull)
				{
					int r = frmNew.TableID.ID;
					frmNew.Dispose();
					using(frmPayTable frm = new frmPayTable())
					{
						frm.ShowDialogForUpdate(this, m_oGlobal, r);
					}
					frmPaySchedule.ShowDialog(this, m_oGlobal, r);
				}
			}
		}
		/// <summary>
		/// Edit opens the pay schedule for the selected table; table setup is reached through the
		/// Set Up button or menu instead.
		/// </summary>
		protected override void EditObject()
		{
			frmPaySchedule.ShowDialog(this, m_oGlobal, this.SelectedInt);
		}
		#endregion ricols_overrides
		/// <summary>
		/// Serves both the Set Up button and the Set Up menu item. The explicit check is needed
		/// because the button stays enabled whenever the list has rows, even when none is selected.
		/// </summary>
		private void btnSetuUp_Click(object sender, System.EventArgs e)
		{
			if(lvItems.SelectedItems.Count == 0)
			{
				PrisaTia.StandardMsgs.Inform(this, "Nothing is selected. Select something and try again.", "Nothing Selected");
				return;
			}

			using(frmPayTable frm = new frmPayTable())
			{
				frm.ShowDialogForUpdate(this, m_oGlobal, this.SelectedInt);
			}
		}

		/// <summary>
		/// Set Up depends on the row count, not on the selection, unlike the menu item below.
		/// </summary>
		protected override void EnableDisableButtons()
		{
			this.btnSetuUp.Enabled = (lvItems.Items.Count > 0);
			base.EnableDisableButtons();
		}
		protected override void EnableDisableMenuItems()
		{
			mnuSetUp.Visible = (lvItems.SelectedItems.Count > 0);
			base.EnableDisableMenuItems();
		}

		#region ctlOrderCriteria overrides

		/// <summary>
		/// Raising TableChanged after the delete makes every PaySync subscriber reload, this
		/// control included through IRequeryPay.
		/// </summary>
		protected override void DeleteObject()
		{
			if(PrisaTia.StandardMsgs.ConfirmDelete(this))
			{
				using(SqlConnection oConnection = m_oGlobal.OpenConnection())
				{
					WellaRia.PayTables.Delete(oConnection, this.SelectedInt);
				}
				m_oGlobal.Syncs.PaySync.Requery(QuaroTo.RequeryPayReasonEnum.TableChanged);
			}
		}
		#endregion ctlOrderCriteria overrides
		/// <summary>
		/// Unsubscribes so PaySync stops calling back into a disposed control.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (m_oGlobal != null)
					m_oGlobal.Syncs.PaySync.Unsubscribe(this);
				if(components != null)
					components.Dispose();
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
			this.btnSetuUp = new System.Windows.Forms.Button();
			this.mnuSetUp = new System.Windows.Forms.MenuItem();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1});
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(352, 96);
			// 
			// mnuItems
			// 
			this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuSetUp});
			this.mnuDelete.Index = 3;
			// 
			// btnSetuUp
			// 
			this.btnSetuUp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSetuUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSetuUp.Location = new System.Drawing.Point(352, 64);
			this.btnSetuUp.Name = "btnSetuUp";
			this.btnSetuUp.Size = new System.Drawing.Size(96, 24);
			this.btnSetuUp.TabIndex = 5;
			this.btnSetuUp.Text = "&Set Up...";
			this.btnSetuUp.Click += new System.EventHandler(this.btnSetuUp_Click);
			// 
			// mnuSetUp
			// 
			this.mnuSetUp.Index = 2;
			this.mnuSetUp.Text = "&Set Up...";
			this.mnuSetUp.Click += new System.EventHandler(this.btnSetuUp_Click);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Pay Table";
			this.columnHeader1.Width = 320;
			// 
			// ctlPayTables
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.panel1,
																		  this.btnSetuUp});
			this.Name = "ctlPayTables";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion ctlPayTables
	#region ctlPositions
	/// <summary>
	/// Lists positions in ten columns, with actions limited by the current user's permission on
	/// Positions, and reloads when PositionsSync2 reports a relevant change.
	/// </summary>
	public class ctlPositions : PrisaTia.ctlAxDetail, QuaroTo.IRequeryPosition
	{
		private QuaroTo.Global m_oGlobal;
		private System.Windows.Forms.ColumnHeader colCategory;
		private System.Windows.Forms.ColumnHeader colStatus;
		private System.Windows.Forms.ColumnHeader colPayRange;
		private System.Windows.Forms.ColumnHeader colFTE;
		private System.Windows.Forms.ColumnHeader colJobTitle;
		private System.Windows.Forms.ColumnHeader colPayGrade;
		private System.Windows.Forms.ColumnHeader colActive;
		private System.Windows.Forms.Button btnDeleteAll;
		private System.Windows.Forms.ColumnHeader colFLSA;
		private System.Windows.Forms.ColumnHeader colNumber;
		private System.Windows.Forms.ColumnHeader colNote;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlPositions()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// Delete All stays disabled, as the designer sets it, unless the server version is at
		/// least 59 and the current user owns the database. The pay-range header gets the company
		/// currency, for example "Annualized Pay Range (EUR)". Subscribing comes last, after
		/// permissions are applied.
		/// </summary>
		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			WelleFen.ReadWriteCreateDeleteEnum rwcd;
			using(SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				rwcd = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(oConnection, WellaRia.PermissionObjectRWCDEnum.Positions);
				if(WellaRia.Company.GetServerVersion(oConnection) >= 59)
					btnDeleteAll.Enabled = WellaRia.Permissions.IsCurrentUserDBOwner(oConnection);
			}
			SetPermission(rwcd);
			colPayRange.Text = "Annualized Pay Range (" + m_oGlobal.CompanySettings.Currency + ")";
			m_oGlobal.Syncs.PositionsSync2.Subscribe(this);
		}

		#region IRequeryPosition Members
		/// <summary>
		/// Uses a connection the caller already has open instead of opening a new one.
		/// </summary>
		public void Requery(SqlConnection openConnection)
		{
			Requery(WellaRia.Positions.List(openConnection));
		}

		/// <summary>
		/// Reloads for PositionChanged, PayGrade or PositionStatusChanged; any other reason bit is
		/// ignored.
		/// </summary>
		public void Requery(QuaroTo.RequeryPositionReasonEnum reasonMask)
		{
			if((reasonMask & (QuaroTo.RequeryPositionReasonEnum.PositionChanged | QuaroTo.RequeryPositionReasonEnum.PayGrade | QuaroTo.RequeryPositionReasonEnum.PositionStatusChanged)) != 0)
				Requery();
		}

		#endregion IRequeryPosition
		public override void Requery()
		{
			WellaRia.PositionSelect[] rgPositions;
			using(SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				rgPositions = WellaRia.Positions.List(oConnection);
			}
			Requery(rgPositions);
		}
		/// <summary>
		/// Restores the selection by index, not by id, so after an insert or delete a different
		/// position may sit at that index. No selection (-1) becomes index 0. Sub-items are added
		/// in the same order as the column headers, and Tag holds PositionID.
		/// </summary>
		private void Requery(WellaRia.Position[] oPositions)
		{
			int iIndex = SelectedIndex;
			lvItems.Items.Clear();
			WellaRia.PositionSelect oPosition;
			ListViewItem item;
			string FLSAStatus;
			foreach(WellaRia.PositionSelect p in oPositions)
			{
				oPosition = p as WellaRia.PositionSelect;
				item = lvItems.Items.Add(oPosition.PayGrade);
				item.Tag = oPosition.PositionID;
				item.SubItems.Add(oPosition.JobTitle);
				item.SubItems.Add(oPosition.PositionNumber);
				item.SubItems.Add(oPosition.Active ? "Yes" : "No");
				item.SubItems.Add(oPosition.Status);
				item.SubItems.Add(oPosition.Category);
				// Two decimals, so 1 shows as "1.00" and 0.5 as "0.50".
				item.SubItems.Add(oPosition.FTE.ToString("0.00"));
				FLSAStatus = oPosition.FLSAStatus;
				// With no FLSA status text, the exempt flag supplies "Exempt" or "Non-Exempt".
				if(FLSAStatus.Length == 0)
					FLSAStatus = oPosition.FLSAExempt ? "Exempt":"Non-Exempt";
				item.SubItems.Add(FLSAStatus);
				item.SubItems.Add(oPosition.AnnualizedPayRange);
				item.SubItems.Add(WelleFen.StringUtilities.CleanNote(oPosition.Note));
			}
			SelectedIndex = (iIndex < 0 ? 0 : iIndex);
			EnableDisableButtons();
		}
		/// <summary>
		/// Any click on the list enables Edit and Delete, whatever the permission or selection.
		/// </summary>
		private void HandleClick(object sender, System.EventArgs e)
		{
			btnEdit.Enabled = true;
			btnDelete.Enabled = true;
		}
		#region ricols_overrides
		protected override void AddObject()
		{
			using(frmPosition frm = new frmPosition())
			{
				frm.ShowDialogForInsert(this,m_oGlobal);
			}
		}
		protected override void EditObject()
		{
			using(frmPosition frm = new frmPosition())
			{
				frm.ShowDialogForUpdate(this,m_oGlobal,this.SelectedInt);
			}
		}
		/// <summary>
		/// The inactivate delegate is fetched up front on its own connection. The base
		/// DeleteSelectedObject receives the selected position, named by its job title (sub-item 1)
		/// with the id from Tag, plus the test, delete and list delegates. A broadcast goes out
		/// only when that call returns true.
		/// </summary>
		protected override void DeleteObject()
		{
			WelleFen.SqlConnectionIntDelegate testOnlyDelegate;
			using(SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				testOnlyDelegate = WellaRia.Positions.GetInactivateDelegate(oConnection);
			}
			ListViewItem item = this.SelectedItem;
			WelleFen.IListItem listItem = new WelleFen.ListItem(item.SubItems[1].Text, (int)item.Tag);
			if(base.DeleteSelectedObject("Position",
				listItem, m_oGlobal.ConnectionString,
				new WelleFen.SqlConnectionIntReturnStringDelegate(WellaRia.Positions.DeleteTest),
				new WelleFen.SqlConnectionIntNullableIntDelegate(WellaRia.Positions.Delete),
				new WelleFen.SqlConnectionReturnIListItemsDelegate(MyListPositions), testOnlyDelegate))
				m_oGlobal.Syncs.PositionsSync2.Requery(QuaroTo.RequeryPositionReasonEnum.PositionChanged);
		}
		/// <summary>
		/// Copying into an ArrayList allows Sort to use the elements' own comparison. The cast to
		/// IListItem[] throws if any element doesn't implement IListItem.
		/// </summary>
		private WelleFen.IListItem[] MyListPositions(SqlConnection openConnection)
		{
			// List must be loaded in a list so that it can be sorted.
			ArrayList rgObjects = new ArrayList();
			rgObjects.AddRange(WellaRia.Positions.List(openConnection));
			rgObjects.Sort();
			return (WelleFen.IListItem[])rgObjects.ToArray(typeof(WelleFen.IListItem));
		}
		/// <summary>
		/// Only a Yes answer deletes; after DeleteAll every subscriber is told PositionChanged.
		/// </summary>
		private void btnDeleteAll_Click(object sender, System.EventArgs e)
		{
			DialogResult ret = MessageBox.Show(this, "Are you sure that you want to delete all positions? This will change every employee's employment history.", "Delete All?", MessageBoxButtons.YesNo);
			if(ret == DialogResult.Yes)
			{
				using(SqlConnection oConnection = m_oGlobal.OpenConnection())
				{
					WellaRia.Positions.DeleteAll(oConnection);
				}
				m_oGlobal.Syncs.PositionsSync2.Requery(QuaroTo.RequeryPositionReasonEnum.PositionChanged);
			}
		}
		#endregion ricols_overrides
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (m_oGlobal != null)
					m_oGlobal.Syncs.PositionsSync2.Unsubscribe(this);
				if(components != null)
					components.Dispose();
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
			this.colCategory = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.colPayRange = new System.Windows.Forms.ColumnHeader();
			this.colFTE = new System.Windows.Forms.ColumnHeader();
			this.colJobTitle = new System.Windows.Forms.ColumnHeader();
			this.colPayGrade = new System.Windows.Forms.ColumnHeader();
			this.colActive = new System.Windows.Forms.ColumnHeader();
			this.colNote = new System.Windows.Forms.ColumnHeader();
			this.btnDeleteAll = new System.Windows.Forms.Button();
			this.colFLSA = new System.Windows.Forms.ColumnHeader();
			this.colNumber = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colPayGrade,
																					  this.colJobTitle,
																					  this.colNumber,
																					  this.colActive,
																					  this.colStatus,
																					  this.colCategory,
																					  this.colFTE,
																					  this.colFLSA,
																					  this.colPayRange,
																					  this.colNote});
			this.lvItems.Click += new System.EventHandler(this.HandleClick);
			// 
			// colCategory
			// 
			this.colCategory.Text = "Category";
			this.colCategory.Width = 120;
			// 
			// colStatus
			// 
			this.colStatus.Text = "Status";
			this.colStatus.Width = 120;
			// 
			// colPayRange
			// 
			this.colPayRange.Text = "Annualized Pay Range ($)";
			this.colPayRange.Width = 160;
			// 
			// colFTE
			// 
			this.colFTE.Text = "FTE";
			this.colFTE.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colFTE.Width = 40;
			// 
			// colJobTitle
			// 
			this.colJobTitle.Text = "Job Title";
			this.colJobTitle.Width = 120;
			// 
			// colPayGrade
			// 
			this.colPayGrade.Text = "Pay Grade";
			this.colPayGrade.Width = 80;
			// 
			// colActive
			// 
			this.colActive.Text = "Active";
			this.colActive.Width = 56;
			// 
			// colNote
			// 
			this.colNote.Text = "Note";
			this.colNote.Width = 200;
			// 
			// btnDeleteAll
			// 
			this.btnDeleteAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDeleteAll.Enabled = false;
			this.btnDeleteAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDeleteAll.Location = new System.Drawing.Point(352, 96);
			this.btnDeleteAll.Name = "btnDeleteAll";
			this.btnDeleteAll.Size = new System.Drawing.Size(96, 24);
			this.btnDeleteAll.TabIndex = 5;
			this.btnDeleteAll.Text = "Delete &All";
			this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);
			// 
			// colFLSA
			// 
			this.colFLSA.Text = "FLSA";
			this.colFLSA.Width = 120;
			// 
			// colNumber
			// 
			this.colNumber.Text = "Number";
			this.colNumber.Width = 90;
			// 
			// ctlPositions
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.panel1,
																		  this.btnDeleteAll});
			this.Name = "ctlPositions";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion ctlPositions
	#region ctlPositionStatuses
	/// <summary>
	/// Editable grid of position status names. The base class does the listing, inserting, renaming
	/// and deleting through the delegates passed in Init.
	/// </summary>
	public class ctlPositionStatuses : PrisaTia.ctlAxGridXList
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ctlPositionStatuses()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Permission is applied before base.Init. Only the connection string is passed on; the
		/// Global itself is not kept.
		/// </summary>
		public void Init(QuaroTo.Global global)
		{
			WelleFen.WriteCreateDeleteEnum wcd;
			using(SqlConnection oConnection = global.OpenConnection())
			{
				wcd = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(oConnection, WellaRia.PermissionObjectWCDEnum.PositionStatuses);
			}
			SetPermission(wcd);
			base.Init(global.ConnectionString, "Position Status", Color.BlanchedAlmond,
				new WelleFen.SqlConnectionReturnIListItemsDelegate(WellaRia.PositionStatuses.List),
				new WelleFen.SqlConnectionIntNullableIntDelegate(WellaRia.PositionStatuses.Delete),
				new WelleFen.SqlTransactionIntStringDelegate(WellaRia.PositionStatuses.Update),
				new WelleFen.SqlTransactionStringReturnIntDelegate(WellaRia.PositionStatuses.Insert),
				new WelleFen.SqlConnectionIntReturnStringDelegate(WellaRia.PositionStatuses.DeleteTest));
		}
		private WelleFen.IListItem[] MyListPositionStatuses(SqlConnection openConnection)
		{
			return WellaRia.PositionStatuses.List(openConnection);
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.pnlHost.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// ctlPositionStatuses
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost});
			this.Name = "ctlPositionStatuses";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion Component Designer generated code
	}
	#endregion ctlPositionStatuses
	#region ctlRaces
	/// <summary>
	/// Grid of races with a name and an EEO-1 report column. It tracks unsaved edits and writes
	/// them inside a transaction.
	/// </summary>
	public class ctlRaces : PrisaTia.ctlAxGridX
	{
		// public members
		public bool Dirty = false;
		/// <summary>
		/// Set when Save(transaction) fails; cleared again by Requery.
		/// </summary>
		public bool EncounteredErrorDuringSave = false;
		/// <summary>
		/// Fires at most once between Requery calls, on the first cell edit or row deletion.
		/// </summary>
		public event EventHandler DirtyRaised;
		public ctlRaces()
		{
			components = null;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Column order is RaceID, Race, EEO-1 Column, matching row[0], row[1] and row[2] used
			// below.
			base.Columns.Add("RaceID", typeof(int));
			EventHandler myEventHandler = new EventHandler(this.MaybeRaiseDirty);
			PrisaTia.DataGridTextBoxColumnStyle col = new PrisaTia.DataGridTextBoxColumnStyle("Race");
			base.AddColumnAndStyle(col, typeof(string), false, "");
			col.MaxLength = 50;
			col.BeganEdit += myEventHandler;
			PrisaTia.DataGridNUDColumnStyle gridColumn = new PrisaTia.DataGridNUDColumnStyle("EEO-1 Column");
			// Whole numbers only, over the full int range; the grid stores them as decimal and
			// GetObjectFromColumnValues converts them back.
			gridColumn.SetDecimalPlacesAndFormat(0, "0;-0;0");
			gridColumn.Minimum = int.MinValue;
			gridColumn.Maximum = int.MaxValue;
			base.AddColumnAndStyle(gridColumn, typeof(decimal), false, 0);
			base.Table.RowDeleted += new DataRowChangeEventHandler(this.MaybeRaiseDirty);
			base.InterceptDeleteKey = new WelleFen.VoidDelegate(InterceptDeleteKeyHandler);
		}
		private System.ComponentModel.Container components;	// Required designer variable.
		/// <summary>
		/// A row that exists only in memory is simply removed. A saved row is deleted from the
		/// database first, and a failure there leaves the row in place and shows an error.
		/// AcceptChanges before Delete discards any pending edits on that row, and the Deleted
		/// state then keeps it out of Save's modified and added selections.
		/// </summary>
		public void InterceptDeleteKeyHandler()
		{
			// The delete has already been confirmed.
			// Initialize references.
			DataRow row = this.CurrentRow;
			if(row == null)
				return;
			// Deleting an Added row removes it from the table at once.
			if(row.RowState == DataRowState.Added)
			{
				// This row hasn't been inserted yet.
				row.Delete();
				return;
			}
			// Delete row from persistent storage.
			try
			{
				using(SqlConnection oConnection = m_oGlobal.OpenConnection())
				{
					WellaRia.Races.Delete(oConnection, (int)row[0]);
				}
				this.Changed = true;
				// Delete from in-memory table.
				row.AcceptChanges();
				row.Delete();
			}
			catch(Exception ex)
			{
				PrisaTia.StandardMsgs.Err(this, WellaRia.TALLETRAUtilities.GetErrorMessage(ex), "Delete Failed");
			}
		}
		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}
		/// <summary>
		/// Once Dirty is set, later calls do nothing until Requery clears it.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if(!this.Dirty)
			{
				if(this.DirtyRaised != null)
					DirtyRaised(this,new EventArgs());
				this.Dirty = true;
			}
		}
		/// <summary>
		/// Set whenever a write reaches the database; nothing in this class resets it.
		/// </summary>
		public bool Changed = false;
		private QuaroTo.Global m_oGlobal;
		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			WelleFen.WriteCreateDeleteEnum wcd;
			using(SqlConnection oConnection = global.OpenConnection())
			{
				wcd = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(oConnection, WellaRia.PermissionObjectWCDEnum.Races);
			}
			SetPermission(wcd);
		}
		/// <summary>
		/// Besides reloading, this clears Dirty and the save-error flag, so the next edit raises
		/// DirtyRaised again.
		/// </summary>
		public void Requery()
		{
			WellaRia.RaceX[] rgRaces;
			using(SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				rgRaces = WellaRia.Races.List(oConnection);
			}
			// Unbind empties the table, so each call replaces the existing rows with the listed
			// races.
			base.Unbind();
			foreach(WellaRia.RaceX race in rgRaces)
				this.Table.Rows.Add(GetColumnValuesFromObject(race));
			base.Bind();
			EncounteredErrorDuringSave = false;
			this.Dirty = false;
		}
		private object[] GetColumnValuesFromObject(WellaRia.RaceX item)
		{
			return new object[]{item.RaceID, item.Text, item.ReportColumn};
		}
		/// <summary>
		/// Builds a race from the Race and EEO-1 columns; the id travels separately to Update.
		/// decimal.ToInt32 truncates toward zero.
		/// </summary>
		private WellaRia.Race GetObjectFromColumnValues(DataRow row)
		{
			WellaRia.Race item = new WellaRia.Race();
			item.Text = (string)(row[1]);
			item.ReportColumn = decimal.ToInt32(((decimal)(row[2])));
			return item;
		}
		#region saveable implementation
		/// <summary>
		/// Commits only if Save(transaction) returns normally. If it throws, the transaction is
		/// disposed uncommitted and SqlTransaction rolls it back.
		/// </summary>
		public void Save()
		{
			using(SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				using(SqlTransaction transaction = oConnection.BeginTransaction())
				{
					Save(transaction);
					transaction.Commit();
				}
			}
		}
		/// <summary>
		/// Ending the current edit first pushes a cell still being typed into its row. Modified
		/// rows are updated before added rows are inserted. Deletions are not handled here, because
		/// the Delete key handler writes them immediately.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			// Updates the database instead of the table
			try
			{
				// End any current editing on grid.
				this.EndCurrentEdit();
				// Save changes.
				WellaRia.Race item;
				foreach(DataRow row in this.Table.Select("", "", DataViewRowState.ModifiedCurrent))
				{
					item = GetObjectFromColumnValues(row);
					item.Update(transaction, (int)row[0]);
					this.Changed = true;
				}
				// Save Additions.
				foreach(DataRow row in this.Table.Select("", "", DataViewRowState.Added))
				{
					item = GetObjectFromColumnValues(row);
					// The id returned by the insert replaces the new row's RaceID.
					row[0] = item.Insert(transaction);
					this.Changed = true;
				}
			}
			catch
			{
				// Flags the failure and rethrows, so the caller's Commit is skipped.
				EncounteredErrorDuringSave = true;
				throw;
			}
		}
		#endregion saveable implementation

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(352, 32);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(352, 0);
			// 
			// ctlRaces
			// 
			this.Caption = "";
			this.Name = "ctlRaces";
			this.ResumeLayout(false);

		}
		#endregion
	}
	#endregion ctlRaces
}
#endregion org.norriRaControls
