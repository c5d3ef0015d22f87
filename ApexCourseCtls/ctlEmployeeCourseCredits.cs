/*
 * Shows a grid of credit rows, each holding an item ID, a credit type picked from a combo list and
 * a decimal credit amount, and writes edits back to the database. Requery or RequeryDefaults loads
 * rows through MyRequeryItems, which fills the credit-type list on first use, reloads the table
 * with row validation switched off, and clears Dirty. Edits and deletes go through
 * MaybeRaiseDirty, which raises DirtyRaised once per change from clean to dirty. Save sends
 * deletes, updates and inserts inside one transaction and accepts the changes after commit. Init
 * must run first, since every overload that opens its own connection uses the stored Global.
 */
namespace ApexCourseCtls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;

	using PrisaTia;
	using QuaroTo;

	/// <summary>
	/// Summary description for ctlEmployeeCourseCredits.
	/// </summary>
	public class ctlEmployeeCourseCredits : ctlAxGridY
	{
		private System.ComponentModel.Container components = null;
		private DataGridComboColumnStyle m_oCreditTypeColumnStyle;
		private System.Windows.Forms.Button btnCreditTypes;
		private DataColumn m_oTypeIDColumn;
		private Global m_oGlobal;
		/// <summary>
		/// Set once the type list has been loaded, so MyRequeryItems loads it only on the first
		/// requery; RequeryTypes sets it again on every reload.
		/// </summary>
		private bool m_fRequeriedTypes = false;

		/// <summary>
		/// True from the first edit or delete after a load or save, until the next Requery,
		/// RequeryDefaults or AcceptChanges.
		/// </summary>
		public bool Dirty = false;
		public event EventHandler DirtyRaised;

		public ctlEmployeeCourseCredits()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.AlternatingBackColor = Color.OldLace;
			// ItemID is added first so it sits at index 0, which the save code reads as the row
			// key; the credit type then lands at index 1 and credits at index 2, the order
			// GetColumnValuesFromObject fills.
			this.Columns.Add(
				"ItemID",
				typeof(int));

			EventHandler DirtyListener = new EventHandler(this.MaybeRaiseDirty);

			m_oCreditTypeColumnStyle = new DataGridComboColumnStyle(
				"Credit Type");
			// Null type IDs show the same text as the fixed first entry of the combo list.
			m_oCreditTypeColumnStyle.NullText = "<Unspecified>";
			m_oTypeIDColumn = this.AddColumnAndStyle(
				m_oCreditTypeColumnStyle,
				typeof(int),
				true);
			m_oCreditTypeColumnStyle.BeganEdit +=DirtyListener;

			DataGridNUDColumnStyle oCEUColumnStyle = new DataGridNUDColumnStyle(
				"Credits",
				"Credits");
			oCEUColumnStyle.DecimalPlaces = 2;
			// Built from the decimal parts (low 999999999, negative, scale 4), this is
			// -99999.9999, the negative of the Maximum below.
			oCEUColumnStyle.Minimum = new decimal(999999999, 0, 0, true, 4);
			oCEUColumnStyle.Maximum = new decimal(99999.9999);
			this.AddColumnAndStyle(
				oCEUColumnStyle,
				typeof(decimal),
				false,
				0);
			oCEUColumnStyle.BeganEdit +=DirtyListener;

			// Deletions do not pass through a column style, so the table's RowDeleted event marks
			// the grid dirty instead.
			this.Table.RowDeleted += new System.Data.DataRowChangeEventHandler(MaybeRaiseDirty);
		}

		#region Public
		public void Init(Global oGlobal)
		{
			m_oGlobal = oGlobal;
		}

		public void Requery(int employeeCourseID)
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				this.Requery(oConnection,employeeCourseID);
			}
		}

		/// <summary>
		/// The three values must follow the column order set up in the constructor: ID, credit
		/// type, credits.
		/// </summary>
		private object[] GetColumnValuesFromObject(
			WellaRia.ICourseCreditX item)
		{
			object[] values = new object[3];
			values[0] = item.ItemID;
			values[1] = item.CreditTypeID;
			values[2] = item.Credits;
			return values;
		}

		public void RequeryTypes()
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				this.RequeryTypes(oConnection);
			}
		}

		/// <summary>
		/// Clears the combo list before refilling it, so repeated calls do not duplicate entries;
		/// the fixed first entry matches NullText.
		/// </summary>
		public void RequeryTypes(SqlConnection openConnection)
		{
			WelleFen.IListItem[] aItems = WellaRia.CreditTypes.List(openConnection);
			m_oCreditTypeColumnStyle.Clear();
			m_oCreditTypeColumnStyle.AddItem("<Unspecified>");
			m_oCreditTypeColumnStyle.AddItems(aItems);
			m_fRequeriedTypes = true;
		}

		/// <summary>
		/// Loads the course's own credits as a starting set, passing false for acceptChanges where
		/// Requery passes true.
		/// </summary>
		public void RequeryDefaults(int courseID)
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				WellaRia.ICourseCreditX[] items =
					WellaRia.CourseCredits.ListForCourse(
					oConnection,
					courseID);
				this.MyRequeryItems(items,oConnection,false);
			}
		}

		public void Requery(SqlConnection openConnection, int employeeCourseID)
		{
			WellaRia.ICourseCreditX[] items =
				WellaRia.EmployeeCourseCredits.ListForEmployeeCourse(
				openConnection,
				employeeCourseID);
			this.MyRequeryItems(items,openConnection,true);
		}

		/// <summary>
		/// Shared by Requery and RequeryDefaults; acceptChanges is handed to Bind and is the only
		/// difference between the two callers.
		/// </summary>
		private void MyRequeryItems(WellaRia.ICourseCreditX[] items,
			SqlConnection openConnection,
			bool acceptChanges)
		{
			if (!m_fRequeriedTypes)
			{
				this.RequeryTypes(openConnection);
			}

			// Validation is detached while stored rows are loaded and re-attached after Bind.
			// Removing a fresh delegate works because delegates compare by target and method, and
			// removing one that is not attached does nothing.
			this.Table.RowChanging -= new DataRowChangeEventHandler(this.ValidateRow);
			this.Unbind();
			foreach(WellaRia.ICourseCreditX item in items)
			{
				this.Table.Rows.Add(
					GetColumnValuesFromObject(item));
			}
			this.Bind(acceptChanges);
			this.Table.RowChanging += new DataRowChangeEventHandler(this.ValidateRow);
			this.Dirty = false;
		}

		/// <summary>
		/// Rejects an added or changed row without a credit type, which keeps the (int) cast in
		/// GetObjectFromColumnValues from meeting DBNull.
		/// </summary>
		private void ValidateRow(object sender,
			DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Change ||
				e.Action == DataRowAction.Add)
			{
				if (System.DBNull.Value.Equals(
					e.Row[m_oTypeIDColumn,DataRowVersion.Proposed]))
				{
					throw new WelleFen.FriendlyException(
						"You must select a credit type.");
				}
			}
		}

		/// <summary>
		/// The item ID is not copied; Update receives it separately and Insert returns a new one.
		/// </summary>
		private WellaRia.EmployeeCourseCredit GetObjectFromColumnValues(DataRow row)
		{
			WellaRia.EmployeeCourseCredit oEvent = new WellaRia.EmployeeCourseCredit();
			oEvent.CreditTypeID = (int)row[m_oTypeIDColumn];
			oEvent.Credits = (decimal)row[2];
			return oEvent;
		}

		/// <summary>
		/// A failure in Save or Commit triggers a rollback whose own errors are swallowed, and
		/// throw rethrows the first exception. AcceptChanges runs only after a commit, so a failed
		/// save leaves the pending changes in place to retry.
		/// </summary>
		public bool Save(int courseID)
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				SqlTransaction oTransaction = oConnection.BeginTransaction();

				try
				{
					this.Save(oTransaction,courseID);
					oTransaction.Commit();
				}
				catch
				{
					try
					{
						oTransaction.Rollback();
					}
					catch
					{}

					throw;
				}
			}

			this.AcceptChanges();

			return true;
		}

		/// <summary>
		/// Deletes run first, then updates, then inserts. The new ID from each Insert is written
		/// back into column 0 so the row keeps its key after AcceptChanges.
		/// </summary>
		public void Save(SqlTransaction transaction,
			int courseID)
		{
			int iCredit;

			// Commits any cell still being edited so it is counted in the row states selected
			// below.
			this.EndCurrentEdit();

			DataRow[] rowsDeleted = this.Table.Select("","",DataViewRowState.Deleted);
			if (rowsDeleted != null)
			{
				foreach(DataRow rowDeleted in rowsDeleted)
				{
					// A deleted row has no current version, so its key must be read from the
					// Original version.
					iCredit = (int)rowDeleted[0,DataRowVersion.Original];
					WellaRia.EmployeeCourseCredits.Delete(
						transaction,
						iCredit);
				}
			}

			DataRow[] rowsModified = this.Table.Select("","",DataViewRowState.ModifiedCurrent);
			WellaRia.EmployeeCourseCredit oModifiedCredit;
			if (rowsModified != null)
			{
				foreach(DataRow rowModified in rowsModified)
				{
					oModifiedCredit = this.GetObjectFromColumnValues(rowModified);
					oModifiedCredit.Update(
						transaction,
						(int)rowModified[0]);
				}
			}

			DataRow[] rowsAdded = this.Table.Select("","",DataViewRowState.Added);
			WellaRia.EmployeeCourseCredit oAddedCredit;
			if (rowsAdded != null)
			{
				foreach(DataRow rowAdded in rowsAdded)
				{
					oAddedCredit = this.GetObjectFromColumnValues(rowAdded);
					rowAdded[0] = oAddedCredit.Insert(
						transaction,
						courseID);
				}
			}
		}

		public void AcceptChanges()
		{
			base.AcceptChanges();
			this.Dirty = false;
		}
		#endregion


		#region Private
		private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
		{
			this.MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, System.EventArgs e)
		{
			this.MaybeRaiseDirty();
		}

		/// <summary>
		/// Raises DirtyRaised only on the change from clean to dirty; Dirty is set after the event,
		/// so handlers still read false.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!this.Dirty)
			{
				if (this.DirtyRaised != null)
				{
					this.DirtyRaised(this, new System.EventArgs());
				}
				this.Dirty = true;
			}
		}

		private void btnCreditTypes_Click(object sender, System.EventArgs e)
		{
			bool needsRequery;

			// The dialog is disposed before the list is reloaded, and the reload happens only if
			// the dialog reports a change.
			using (frmCreditTypes frm = new frmCreditTypes())
			{
				frm.ShowDialog(this,m_oGlobal);
				needsRequery = frm.Changed;
			}
			
			if (needsRequery)
			{
				this.RequeryTypes();
			}
		}
		#endregion


		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer
		private void InitializeComponent()
		{
			this.btnCreditTypes = new System.Windows.Forms.Button();
			this.pnlLabel.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.pnlHost.SuspendLayout();
			this.pnlReadOnly.SuspendLayout();
			this.pnlGridROContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.btnCreditTypes});
			this.pnlButtons.Location = new System.Drawing.Point(520, 16);
			this.pnlButtons.Size = new System.Drawing.Size(104, 456);
			// 
			// dataGrid1
			// 
			this.dataGrid1.Size = new System.Drawing.Size(520, 456);
			// 
			// pnlHost
			// 
			this.pnlHost.Size = new System.Drawing.Size(520, 456);
			// 
			// pnlReadOnly
			// 
			this.pnlReadOnly.Size = new System.Drawing.Size(520, 456);
			// 
			// pnlGridROContainer
			// 
			this.pnlGridROContainer.Size = new System.Drawing.Size(520, 456);
			// 
			// btnCreditTypes
			// 
			this.btnCreditTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCreditTypes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCreditTypes.Location = new System.Drawing.Point(8, 64);
			this.btnCreditTypes.Name = "btnCreditTypes";
			this.btnCreditTypes.Size = new System.Drawing.Size(96, 24);
			this.btnCreditTypes.TabIndex = 102;
			this.btnCreditTypes.Text = "Credit Types...";
			this.btnCreditTypes.Click += new System.EventHandler(this.btnCreditTypes_Click);
			// 
			// ctlEmployeeCourseCredits
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlHost,
																		  this.pnlButtons,
																		  this.pnlLabel});
			this.Name = "ctlEmployeeCourseCredits";
			this.pnlLabel.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.pnlHost.ResumeLayout(false);
			this.pnlReadOnly.ResumeLayout(false);
			this.pnlGridROContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
