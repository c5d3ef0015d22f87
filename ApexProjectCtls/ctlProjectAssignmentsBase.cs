/*
 * Edits an employee's project assignments in an editable grid and writes the changes back to the
 * database. Init builds the table columns and their column styles in a fixed order, and
 * GetColumnValuesFromObject must follow that same order. Requery fills rows from loaded entries
 * while the change handlers are detached. Edits, row validation and deletions all lead to
 * MaybeRaiseDirty, which fires DirtyRaised once until the flag is reset. Save runs deletes,
 * updates and inserts inside one transaction, and AcceptChanges then copies the new database keys
 * into inserted rows and clears Dirty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;

namespace ApexProjectCtls
{
	/// <summary>
	/// Subclasses call Init before Requery or Save, because every column field and m_oGlobal are
	/// set there; SaveAlso lets them add work to the same transaction.
	/// </summary>
	public class ctlProjectAssignmentsBase : PrisaTia.ctlAxGridX
	{
		protected System.Windows.Forms.Button btnProjects;
		
		/// <summary>
		/// Backing delegate for DirtyRaised, invoked directly by MaybeRaiseDirty.
		/// </summary>
		private EventHandler m_oDirtyRaised;
		public event EventHandler DirtyRaised { add { m_oDirtyRaised += value; } remove { m_oDirtyRaised -= value; } }

		/// <summary>
		/// Set by MaybeRaiseDirty on the first change and cleared by Requery and AcceptChanges;
		/// while it is true, no further DirtyRaised events fire.
		/// </summary>
		public bool Dirty;

		private bool m_fInitialized;

		protected Global m_oGlobal;

		private DataGridCheckBoxColumnStyle m_oDefaultColumnStyle;
		private DataGridPersonColumnStyle m_oEmployeeColumnStyle;
		private DataGridDateTimeColumnStyle m_oStartColumnStyle;
		private DataGridDateTimeColumnStyle m_oStopColumnStyle;
		private DataGridNUDColumnStyle m_oPercentColumnStyle;
		private DataGridNUDColumnStyle m_oPayRateColumnStyle;
		private DataGridNUDColumnStyle m_oFixedPayColumnStyle;
		private DataGridTextBoxColumnStyle m_oCommentStyle;
		private DataGridComboColumnStyle m_oProjectIDColumnStyle;
		private DataGridNUDColumnStyle m_oBillingRateColumnStyle;
		private DataGridNUDColumnStyle m_oFixedBillingColumnStyle;

		private DataColumn m_oCommentColumn;
		private DataColumn m_oPercentColumn;
		private DataColumn m_oStopColumn;
		private DataColumn m_oStartColumn;
		private DataColumn m_oPayRateColumn;
		private DataColumn m_oFixedPayColumn;
		/// <summary>
		/// Holds the database key of each entry; rows added in the grid keep their default value
		/// here until AcceptChanges writes the key returned by Insert.
		/// </summary>
		private DataColumn m_oItemIDColumn;
		private DataColumn m_oProjectIDColumn;
		private DataColumn m_oBillingRateColumn;
		private DataColumn m_oFixedBillingColumn;
		private DataColumn m_oDefaultColumn;
		/// <summary>
		/// Protected so a subclass can change its DefaultValue after Init.
		/// </summary>
		protected DataColumn m_oEmployeeIDColumn;

		//*******************************************************************************
		// Designer definitions
		public ctlProjectAssignmentsBase()
		{
			InitializeComponent();
		}

		//*******************************************************************************
		// Temporary components
		private System.ComponentModel.Container components = null;

		//*******************************************************************************
		// Members
		private Hashtable m_oRowsHashedByKeyOfNewlyInsertedItem = new Hashtable();

		/// <summary>
		/// Signature matches the DataTable row events so it can be attached to RowDeleted.
		/// </summary>
		protected void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Signature matches EventHandler so it can be attached to each column style's BeganEdit.
		/// </summary>
		protected void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		protected void MaybeRaiseDirty()
		{
			// Only the false-to-true transition raises the event, so a burst of edits produces a
			// single DirtyRaised.
			if (Dirty == false)
			{
				if (m_oDirtyRaised != null)
				{
					m_oDirtyRaised(this, new System.EventArgs());
				}

				Dirty = true;
			}
		}

		protected void Requery(EmployeeProjectSelect[] oEntries)
		{
			// Handlers are detached while rows are loaded so that filling the table neither
			// validates rows nor marks the control dirty; they are reattached after Bind.
			Table.RowDeleted -= MaybeRaiseDirty;
			Table.RowChanging -= ValidateRow;
			Unbind();

			// A null array adds no rows, but the table is still rebound and Dirty is still
			// cleared.
			if (oEntries != null)
			{
				foreach (EmployeeProjectSelect oEmployee in oEntries)
				{
					// Values come back in column order, so Rows.Add maps them by position.
					object [] oRow = GetColumnValuesFromObject(oEmployee);

					Table.Rows.Add(oRow);
				}
			}

			Bind();
			Table.RowDeleted += MaybeRaiseDirty;
			Table.RowChanging += ValidateRow;

			// Reset last, after the handlers are reattached, so the loaded rows count as the clean
			// state.
			Dirty = false;
		}

		private void ValidateRow(object sender, DataRowChangeEventArgs e)
		{
			// Deletes and other actions skip these checks but still mark the control dirty below.
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
			{
				// The proposed version is the value about to be written; throwing from RowChanging
				// rejects the change, and the message reaches the user as a FriendlyException.
				NullableInt iEmployeeID = (NullableInt)e.Row[m_oEmployeeIDColumn, DataRowVersion.Proposed];
				if (iEmployeeID.IsNull == true)
				{
					throw new FriendlyException("An employee must be selected.");
				}

				// The project column allows DBNull and defaults to it, so the value goes through
				// the NullableInt constructor; a direct cast of DBNull.Value would throw.
				NullableInt iProjectID = new NullableInt(e.Row[m_oProjectIDColumn, DataRowVersion.Proposed]);
				if (iProjectID.IsNull == true)
				{
					throw new FriendlyException("A project must be selected.");
				}
			}

			MaybeRaiseDirty();
		}

		/// <summary>
		/// The version argument lets Save read deleted rows through their Original values and
		/// edited or added rows through their Current values.
		/// </summary>
		private void FillItemFromRow(EmployeeProject item, DataRow row, DataRowVersion version)
		{
			// Flags are rebuilt from zero, so only the Default bit reflects the check box.
			item.Flags = 0;
			if ((bool)row[m_oDefaultColumn, version] == true)
			{
				item.Flags |= EmployeeProjectFlagEnum.Default;
			}

			item.EmployeeID = ((NullableInt)row[m_oEmployeeIDColumn, version]).ID;

			// The direct int cast relies on ValidateRow having already rejected rows with no
			// project selected.
			item.ProjectID = (int)row[m_oProjectIDColumn, version];

			item.BillingRate = (NullableDecimal)row[m_oBillingRateColumn, version];
			item.FixedBilling = (NullableDecimal)row[m_oFixedBillingColumn, version];
			item.PayRate = (NullableDecimal)row[m_oPayRateColumn, version];
			item.FixedPay = (NullableDecimal)row[m_oFixedPayColumn, version];

			item.Start = (DateTime)row[m_oStartColumn, version];
			item.Stop = (NullableDate)row[m_oStopColumn, version];
			item.Percent = (int)row[m_oPercentColumn, version];

			item.Comment = (string)row[m_oCommentColumn, version];
		}

		/// <summary>
		/// The values here must follow the order of the Columns.Add calls in Init: item ID,
		/// employee, default flag, project, billing rate, fixed billing, pay rate, fixed pay,
		/// start, stop, percent, comment. Adding or reordering a column means changing both places.
		/// </summary>
		protected object[] GetColumnValuesFromObject(EmployeeProjectX item)
		{
			ArrayList oRow = new ArrayList();

			oRow.Add(item.ItemID);
			oRow.Add(NullableInt.Int(item.EmployeeID));
			// Only the Default bit of Flags is kept, shown as the check box column.
			oRow.Add(((item.Flags & EmployeeProjectFlagEnum.Default) != 0));

			oRow.Add(item.ProjectID);

			oRow.Add(item.BillingRate);
			oRow.Add(item.FixedBilling);
			oRow.Add(item.PayRate);
			oRow.Add(item.FixedPay);
			oRow.Add(item.Start);
			oRow.Add(item.Stop);
			oRow.Add(item.Percent);
			oRow.Add(item.Comment);

			return (oRow.ToArray());
		}

		//*******************************************************************************
		// Public properties

		[ReadOnly(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Initialized
		{
			get
			{
				return (m_fInitialized);
			}
			set
			{
				m_fInitialized = value;
			}
		}

		//*******************************************************************************
		// Public methods
		protected virtual void Init(Global global, SelectPersonOptionEnum employeeColumnOptionMask, bool showEmployeeColumn)
		{
			// Must be set first, because the employee column style and RequeryProjects both read
			// it.
			m_oGlobal = global;

			string sProjectLabel = global.CompanySettings.ProjectLabel;
			string sProjectsLabel = StringUtilities.MakePlural(global.CompanySettings.ProjectLabel);

			// The leading ampersand makes the first letter of the plural label the button's
			// keyboard mnemonic.
			btnProjects.Text = "&" + sProjectsLabel;

			Caption = sProjectLabel + " Assignments";

			// This column gets no column style, so the key is kept in the table but never shown.
			m_oItemIDColumn = Columns.Add("ItemID", typeof(object));

			// Attach to the edits of all the columns in the grid
			EventHandler oDirtyChecker = new EventHandler(this.MaybeRaiseDirty);

			// Employee
			m_oEmployeeColumnStyle = new DataGridPersonColumnStyle("Employee", "Employee");
			m_oEmployeeColumnStyle.Init(m_oGlobal, employeeColumnOptionMask);
			m_oEmployeeColumnStyle.NullText = "<Required>";
			m_oEmployeeColumnStyle.BeganEdit += oDirtyChecker;
			// The employee column disallows DBNull and defaults to NullableInt.Null, so an empty
			// selection stays a null NullableInt, which ValidateRow rejects.
			m_oEmployeeIDColumn = Columns.Add(m_oEmployeeColumnStyle.MappingName, typeof(NullableInt));
			m_oEmployeeIDColumn.AllowDBNull = false;
				m_oEmployeeIDColumn.DefaultValue = NullableInt.Null;
			// When the style is not added, the column still exists in the table and new rows take
			// its default value.
			if (showEmployeeColumn == true)
			{
				ColumnStyles.Add(m_oEmployeeColumnStyle);
			}

			// Default
			m_oDefaultColumnStyle = new DataGridCheckBoxColumnStyle("Default");
			m_oDefaultColumnStyle.BeganEdit += oDirtyChecker;
			m_oDefaultColumn = Columns.Add(m_oDefaultColumnStyle.MappingName, typeof(bool));
			m_oDefaultColumn.AllowDBNull = false;
			m_oDefaultColumn.DefaultValue = new bool();
			ColumnStyles.Add(m_oDefaultColumnStyle);

			// Project
			m_oProjectIDColumnStyle = new DataGridComboColumnStyle("ProjectID", sProjectLabel);
			m_oProjectIDColumnStyle.NullText = "<Required>";
			// Loads the combo's items before the column is added; this step needs only m_oGlobal
			// and the column style.
			this.RequeryProjects();
			m_oProjectIDColumnStyle.BeganEdit += oDirtyChecker;
			m_oProjectIDColumn = Columns.Add(m_oProjectIDColumnStyle.MappingName, typeof(int));
			m_oProjectIDColumn.AllowDBNull = true;
			m_oProjectIDColumn.DefaultValue = DBNull.Value;
			// Lets the combo reload its items by calling RequeryProjects.
			m_oProjectIDColumnStyle.EnableRequery(new VoidDelegate(RequeryProjects), typeof(ProjectSelect));
			ColumnStyles.Add(m_oProjectIDColumnStyle);
			// Refreshes the combo's project list whenever the project sync reports a change.
			m_oGlobal.Syncs.ProjectSync.Subscribe(false, m_oProjectIDColumnStyle.Requery);

			// Billing Rate
			m_oBillingRateColumnStyle = new DataGridNUDColumnStyle("Billing Rate");
			// The four money columns share this setup: four decimal places, with an unspecified
			// amount stored as NullableDecimal.Null rather than DBNull.
			m_oBillingRateColumnStyle.ExpectNullableDecimals = true;
			m_oBillingRateColumnStyle.ShowCheckBox = true;
			m_oBillingRateColumnStyle.DecimalPlaces = 4;
			m_oBillingRateColumnStyle.BeganEdit += oDirtyChecker;
			m_oBillingRateColumnStyle.SetLongWidth();
			m_oBillingRateColumnStyle.NullText = "<Unspecified>";
			m_oBillingRateColumn = Columns.Add(m_oBillingRateColumnStyle.MappingName, typeof(NullableDecimal));
			m_oBillingRateColumn.AllowDBNull = false;
				m_oBillingRateColumn.DefaultValue = NullableDecimal.Null;
			ColumnStyles.Add(m_oBillingRateColumnStyle);

			// Fixed Billing
			m_oFixedBillingColumnStyle = new DataGridNUDColumnStyle("Fixed Billing");
			m_oFixedBillingColumnStyle.ExpectNullableDecimals = true;
			m_oFixedBillingColumnStyle.ShowCheckBox = true;
			m_oFixedBillingColumnStyle.DecimalPlaces = 4;
			m_oFixedBillingColumnStyle.BeganEdit += oDirtyChecker;
			m_oFixedBillingColumnStyle.SetLongWidth();
			m_oFixedBillingColumnStyle.NullText = "<Unspecified>";
			m_oFixedBillingColumn = Columns.Add(m_oFixedBillingColumnStyle.MappingName, typeof(NullableDecimal));
			m_oFixedBillingColumn.AllowDBNull = false;
				m_oFixedBillingColumn.DefaultValue = NullableDecimal.Null;
			ColumnStyles.Add(m_oFixedBillingColumnStyle);

			// Pay Rate
			m_oPayRateColumnStyle = new DataGridNUDColumnStyle("Pay Rate");
			m_oPayRateColumnStyle.ExpectNullableDecimals = true;
			m_oPayRateColumnStyle.ShowCheckBox = true;
			m_oPayRateColumnStyle.DecimalPlaces = 4;
			m_oPayRateColumnStyle.BeganEdit += oDirtyChecker;
			m_oPayRateColumnStyle.SetLongWidth();
			m_oPayRateColumnStyle.NullText = "<Unspecified>";
			m_oPayRateColumn = Columns.Add(m_oPayRateColumnStyle.MappingName, typeof(NullableDecimal));
			m_oPayRateColumn.AllowDBNull = false;
				m_oPayRateColumn.DefaultValue = NullableDecimal.Null;
			ColumnStyles.Add(m_oPayRateColumnStyle);

			// Fixed Pay
			m_oFixedPayColumnStyle = new DataGridNUDColumnStyle("Fixed Pay");
			m_oFixedPayColumnStyle.ExpectNullableDecimals = true;
			m_oFixedPayColumnStyle.ShowCheckBox = true;
			m_oFixedPayColumnStyle.DecimalPlaces = 4;
			m_oFixedPayColumnStyle.BeganEdit += oDirtyChecker;
			m_oFixedPayColumnStyle.SetLongWidth();
			m_oFixedPayColumnStyle.NullText = "<Unspecified>";
			m_oFixedPayColumn = Columns.Add(m_oFixedPayColumnStyle.MappingName, typeof(NullableDecimal));
			m_oFixedPayColumn.AllowDBNull = false;
				m_oFixedPayColumn.DefaultValue = NullableDecimal.Null;
			ColumnStyles.Add(m_oFixedPayColumnStyle);

			// Start Column
			m_oStartColumnStyle = new DataGridDateTimeColumnStyle("Start", false);
			m_oStartColumnStyle.ClipTime = true;
			m_oStartColumnStyle.BeganEdit += oDirtyChecker;
			m_oStartColumn = base.Columns.Add(m_oStartColumnStyle.MappingName, typeof(System.DateTime));
			m_oStartColumn.AllowDBNull = false;
			// DateTime.Today is read once here, so new rows default to the date Init ran, not the
			// date the row was added.
			m_oStartColumn.DefaultValue = DateTime.Today;
			base.ColumnStyles.Add(m_oStartColumnStyle);

			// Stop Column
			m_oStopColumnStyle = new DataGridDateTimeColumnStyle("Stop", true);
			m_oStopColumnStyle.ClipTime = true;
			m_oStopColumnStyle.BeganEdit += oDirtyChecker;
			m_oStopColumnStyle.NullText = "<Unspecified>";
			m_oStopColumn = base.Columns.Add(m_oStopColumnStyle.MappingName, typeof(NullableDate));
			m_oStopColumn.AllowDBNull = false;
				m_oStopColumn.DefaultValue = NullableDate.Null;
			base.ColumnStyles.Add(m_oStopColumnStyle);

			// Percent column
			m_oPercentColumnStyle = new DataGridNUDColumnStyle("% Allocated");
			// The editor limits input to whole percentages from 0 through 100; the column stores
			// an int that defaults to 0.
			m_oPercentColumnStyle.DecimalPlaces = 0;
			m_oPercentColumnStyle.Maximum = 100;
			m_oPercentColumnStyle.Minimum = 0;
			m_oPercentColumnStyle.BeganEdit += oDirtyChecker;
			m_oPercentColumn = Columns.Add(m_oPercentColumnStyle.MappingName, typeof(int));
			m_oPercentColumn.AllowDBNull = false;
			m_oPercentColumn.DefaultValue = 0;
			ColumnStyles.Add(m_oPercentColumnStyle);

			// Comment column
			m_oCommentStyle = new DataGridTextBoxColumnStyle("Comment");
			m_oCommentStyle.BeganEdit += oDirtyChecker;
			m_oCommentColumn = Columns.Add(m_oCommentStyle.MappingName, typeof(string));
			m_oCommentColumn.AllowDBNull = false;
			m_oCommentColumn.DefaultValue = "";
			base.ColumnStyles.Add(m_oCommentStyle);

			// Set only after every column exists, so a caller that checks Initialized sees a fully
			// built table.
			m_fInitialized = true;
		}

		/// <summary>
		/// Rebuilds the project combo with an "&lt;Unspecified&gt;" entry first, then active
		/// projects, then inactive projects added separately; both lists are read on one
		/// connection, which is closed before the combo changes.
		/// </summary>
		private void RequeryProjects()
		{
			ProjectSelect[] oProject;
			ProjectSelect[] oProjectInactive;

			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				oProject = Projects.List(oConnection, ProjectFilter.ActiveOnly);
				oProjectInactive = Projects.List(oConnection, ProjectFilter.Inactive);
			}

			m_oProjectIDColumnStyle.Clear();
			m_oProjectIDColumnStyle.AddItem("<Unspecified>");
			m_oProjectIDColumnStyle.AddItems(oProject);
			m_oProjectIDColumnStyle.AddInactiveItems(oProjectInactive);
		}

		/// <summary>
		/// Opens the project dialog modally and disposes it when it closes.
		/// </summary>
		private void btnProjects_Click(object sender, EventArgs e)
		{
			using (frmProjects oProjects = new frmProjects())
			{
				oProjects.ShowDialog(this,m_oGlobal);
			}
		}

		/// <summary>
		/// Opens its own connection and transaction; use the overload that takes a transaction to
		/// combine this save with other work.
		/// </summary>
		public void Save()
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				SqlTransaction otxn = oConnection.BeginTransaction();

				try
				{
					Save(otxn);
					otxn.Commit();
				}
				catch
				{
					// Rollback errors are swallowed so that the original exception is the one
					// rethrown.
					try
					{
						otxn.Rollback();
					}
					catch
					{
					}
					throw;
				}
			}

			// Runs only after a successful commit, so after a failure every row keeps its pending
			// state and the save can be retried.
			AcceptChanges();
		}

		public void Save(SqlTransaction transaction)
		{
			EmployeeProject oItem = null;
			DataRow oDeletedRow = null;

			// Commits any in-progress cell edit into the table so the selects below include it.
			EndCurrentEdit();

			// Deletes run first, then updates, then inserts, all on the caller's transaction.
			try
			{
				// Deleted rows
				DataRow [] oRows = Table.Select("", "", DataViewRowState.Deleted);
				if (oRows != null)
				{
					foreach (DataRow oRow in oRows)
					{
						// Remembered so that a failure while deleting this row can restore it in
						// the grid.
						oDeletedRow = oRow;

						oItem = new EmployeeProject();

						// Filled only so the error handler can name the employee, project and
						// start date of the failing entry.
						FillItemFromRow(oItem, oRow, DataRowVersion.Original);

						// Deleted rows expose their values only through the Original version.
						int iItemID = (int)oRow[m_oItemIDColumn, DataRowVersion.Original];
						EmployeeProjects.Delete(transaction, iItemID);
					}
				}
				// Cleared so that failures in the update or insert phases do not restore a deleted
				// row.
				oDeletedRow = null;

				// Modified rows
				oRows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
				if (oRows != null)
				{
					foreach (DataRow oRow in oRows)
					{
						int iItemID = (int)oRow[m_oItemIDColumn];
						oItem = new EmployeeProject();

						FillItemFromRow(oItem, oRow, DataRowVersion.Current);
						oItem.Update(transaction, iItemID);
					}
				}

				// Inserted rows
				m_oRowsHashedByKeyOfNewlyInsertedItem.Clear();
				// The key-to-row map is cleared first, and keys are written into rows only in
				// AcceptChanges after commit, so a rolled-back insert leaves no key in the grid.
				oRows = Table.Select("", "", DataViewRowState.Added);
				if (oRows != null)
				{
					foreach (DataRow oRow in oRows)
					{
						oItem = new EmployeeProject();

						FillItemFromRow(oItem, oRow, DataRowVersion.Current);
						int iItemID = oItem.Insert(transaction);

						m_oRowsHashedByKeyOfNewlyInsertedItem[iItemID] = oRow;
					}
				}
			}
			catch (Exception e)
			{
				string sMessage;
				// Looks for an inner SqlException; when there is one, its text is replaced by a
				// friendly message.
				SqlException oSqlException = Data.GetInnerSqlException(e, out sMessage);
				if (oSqlException != null)
				{
					sMessage = TALLETRAUtilities.GetFriendlySqlMessage(oSqlException);
				}

				// oItem holds the most recently processed entry; its employee name, project text
				// and start date are appended to the message in parentheses.
				if (oItem != null)
				{
					if (oDeletedRow != null)
					{
						// Undoes the delete so the entry reappears in the grid.
						oDeletedRow.RejectChanges();
						sMessage += " The entry was resurrected.";
					}
					string sEmployeeName = People.GetFullNameFromPersonID(transaction, oItem.EmployeeID);
					sMessage = sMessage + " (" + sEmployeeName;
					// The project text comes from the combo's items and is left out when the
					// project is not among them.
					if (m_oProjectIDColumnStyle.Hash.Contains(oItem.ProjectID))
					{
						IListItem oEntry = m_oProjectIDColumnStyle.Hash[oItem.ProjectID] as IListItem;
						if (oEntry != null)
						{
							sMessage = sMessage + " " + oEntry.Text;
						}
					}
					sMessage = sMessage + " " + oItem.Start.ToShortDateString() + ")";
				}

				// Database errors surface as a FriendlyException with no inner exception; any
				// other error becomes an ApplicationException that wraps the original.
				if (oSqlException != null)
				{
					throw new FriendlyException(sMessage);
				}
				else
				{
					throw new ApplicationException(sMessage, e);
				}
			}

			// Runs only when the row changes have succeeded, inside the same transaction.
			SaveAlso(transaction);
		}

		/// <summary>
		/// Empty hook that subclasses override to save related data within the save transaction.
		/// </summary>
		protected virtual void SaveAlso(SqlTransaction transaction)
		{
		}

		public override void AcceptChanges()
		{
			// Writing the new keys before base.AcceptChanges makes each key part of the accepted
			// values. These writes raise RowChanging, so ValidateRow can set Dirty, which is why
			// Dirty is cleared afterwards.
			foreach (int iNewItemID in m_oRowsHashedByKeyOfNewlyInsertedItem.Keys)
			{
				DataRow oRow = (DataRow) m_oRowsHashedByKeyOfNewlyInsertedItem[iNewItemID];
				oRow[m_oItemIDColumn] = iNewItemID;
			}
			m_oRowsHashedByKeyOfNewlyInsertedItem.Clear();
			base.AcceptChanges();
			Dirty = false;
		}

		//*******************************************************************************
		// Proper Dispose
		protected override void Dispose(bool disposing)
		{
			if(disposing)
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnProjects = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// btnProjects
			// 
			this.btnProjects.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnProjects.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnProjects.Location = new System.Drawing.Point(352, 272);
			this.btnProjects.Name = "btnProjects";
			this.btnProjects.Size = new System.Drawing.Size(96, 23);
			this.btnProjects.TabIndex = 20;
			this.btnProjects.Text = "&Projects...";
			this.btnProjects.Click += new System.EventHandler(this.btnProjects_Click);
			// 
			// ctlProjectAssignmentsBase
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
							this.btnDelete,
							this.btnAdd,
							this.btnProjects});
			this.Name = "ctlProjectAssignmentsBase";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
