/*
 * Grid control that lists, edits and saves the credits of one course; each row holds an ID, a
 * credit type chosen from a combo list and a decimal amount. Init must supply the Global before
 * Requery or Save, since both open connections through it. Requery loads the credit types once,
 * then loads the course's rows, but only when the user has Write permission. Save writes
 * deletions, updates and inserts in one transaction, then accepts the changes. Any edit start or
 * row deletion raises DirtyRaised once, until Requery or AcceptChanges clears Dirty.
 */
using System;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexCourseCtls
{
	public class ctlCourseCredits : ctlAxGridY
	{
		private System.ComponentModel.Container		components = null;
		private	DataGridComboColumnStyle			m_oCreditTypeColumnStyle;
		private System.Windows.Forms.Button         btnCreditTypes;
		private System.Data.DataColumn              m_oTypeIDColumn;
		private Global								m_oGlobal;
		private bool								m_fRequeriedTypes;
		public bool									Dirty = false;

		public ctlCourseCredits()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			AlternatingBackColor = Color.OldLace;

			// Add [id] column.
			Columns.Add("ItemID", typeof(int));
			
			EventHandler fnDirty = new EventHandler(MaybeRaiseDirty);

			// Add Credit Type column.
			m_oCreditTypeColumnStyle = new DataGridComboColumnStyle("Credit Type");
			m_oCreditTypeColumnStyle.NullText = "<Unspecified>";
			// This column is index 1 of the table; ValidateRow and GetObjectFromColumnValues read
			// it through the returned DataColumn.
			m_oTypeIDColumn = base.AddColumnAndStyle(m_oCreditTypeColumnStyle, typeof(int), true);
			m_oCreditTypeColumnStyle.BeganEdit += fnDirty;

			// Add Credits column.
			DataGridNUDColumnStyle oNUDCS = new DataGridNUDColumnStyle("Credits", "Default Credits");
			oNUDCS.DecimalPlaces = 2;
			oNUDCS.Minimum = -99999.9999M;
			oNUDCS.Maximum = 99999.9999M;
			AddColumnAndStyle(oNUDCS, typeof(decimal), false, 0);
			oNUDCS.BeganEdit += fnDirty;

			// Intercept RowDeleted event so we can flag a change to the user.
			Table.RowDeleted += new DataRowChangeEventHandler(this.MaybeRaiseDirty);
		}


		public void Init(Global global)
		{
			m_oGlobal = global;
		}

		public void Requery(int courseID)
		{
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				Requery(cnn, courseID);
			}
		}

		private object[] GetColumnValuesFromObject(CourseCreditX item)
		{
			object[] args = new object[]{
											item.ItemID,
											item.CreditTypeID,
											item.Credits};
			return args;
		}

		public	void RequeryTypes()
		{
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				RequeryTypes(cnn);
			}
		}

		public	void RequeryTypes(SqlConnection openConnection)
		{
			IListItem[]		rgItems = CreditTypes.List(openConnection);

			m_oCreditTypeColumnStyle.Clear();

			// The placeholder is added first, so the combo lists it ahead of the database types.
			m_oCreditTypeColumnStyle.AddItem("<Unspecified>");
			m_oCreditTypeColumnStyle.AddItems(rgItems);
			m_fRequeriedTypes = true;
		}

		public void Requery(SqlConnection openConnection, int courseID)
		{
			if ((m_iPermission & ReadWriteCreateDeleteEnum.Write) == ReadWriteCreateDeleteEnum.Write)
			{
				// Only requery the types if we haven't done so since the form constructor.
				// We may need to requery deliberately after a change occurs.
				if (!m_fRequeriedTypes)
				{
					RequeryTypes(openConnection);
				}
				 CourseCreditX[]	rgccx = CourseCredits.ListForCourse(openConnection, courseID);

				// Validation is detached while the stored rows load and reattached afterwards.
				// Removing a handler that is not yet attached does nothing, so the first call is
				// harmless.
				Table.RowChanging -= new DataRowChangeEventHandler(this.ValidateRow);

				Unbind();
				foreach (CourseCreditX ccx in rgccx)
					Table.Rows.Add(GetColumnValuesFromObject(ccx));
				Bind();

				Table.RowChanging += new DataRowChangeEventHandler(this.ValidateRow);
			}

			// Dirty is reset even without Write permission, when no rows were loaded.
			Dirty = false;
		}

		private void ValidateRow(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
			{
				// Verify New.CreditTypeID is not DBNull.Value.
				if (DBNull.Value.Equals(e.Row[m_oTypeIDColumn, DataRowVersion.Proposed]))
				{
					throw new FriendlyException("You must select a credit type.");
				}
			}
		}
		private CourseCredit GetObjectFromColumnValues(System.Data.DataRow row)
		{
			CourseCredit	obj = new CourseCredit();

			obj.CreditTypeID = (int)row[m_oTypeIDColumn];
			// Column 2 holds Credits; column 0 is the ID and is not copied.
			obj.Credits = (decimal) row[2];

			return obj;
		}

		public bool Save(int courseID)
		{
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				SqlTransaction trans = cnn.BeginTransaction();

				try
				{
					Save(trans, courseID);

					trans.Commit();
				}
				catch
				{
					try {trans.Rollback();} catch{}
					throw;
				}
			}

			// This line is reached only after a commit. On a failure the rollback runs, the
			// exception passes on, and the table keeps its pending changes.
			AcceptChanges();

			return true;
		}

		public void Save(SqlTransaction transaction, int courseID)
		{
			// Ends any open cell edit so that its value counts among the changed rows.
			EndCurrentEdit();
			DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted);
			if (rows != null)
			{
				foreach (DataRow row in rows)
				{
					// A deleted row's current values cannot be read, so the ID is taken from the
					// Original version.
					int	itemID = (int)row[0, DataRowVersion.Original];
					CourseCredits.Delete(transaction, itemID);
				}
			}

			rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
			if (rows != null)
			{
				foreach (DataRow row in rows)
				{
					CourseCredit obj = GetObjectFromColumnValues(row);
					obj.Update(transaction, (int)row[0]);
				}
			}

			rows = Table.Select("", "", DataViewRowState.Added);
			if (rows != null)
			{
				foreach (DataRow row in rows)
				{
					CourseCredit obj = GetObjectFromColumnValues(row);
					// The new ID returned by Insert is stored in column 0, so after AcceptChanges
					// a later edit is saved as an update.
					row[0] = obj.Insert(transaction, courseID);
				}
			}
		}

		public void AcceptChanges()
		{
			base.AcceptChanges();
			Dirty = false;
		}

		public event EventHandler DirtyRaised;

		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty()
		{
			// The event is raised only on the first change after a reset, so listeners get one
			// notification each time the control goes from clean to dirty.
			if (!Dirty)
			{
				if (DirtyRaised != null) DirtyRaised(this, new EventArgs());
				Dirty = true;
			}	
		}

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
			this.btnCreditTypes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCreditTypes.Location = new System.Drawing.Point(8, 64);
			this.btnCreditTypes.Name = "btnCreditTypes";
			this.btnCreditTypes.Size = new System.Drawing.Size(96, 24);
			this.btnCreditTypes.TabIndex = 10;
			this.btnCreditTypes.Text = "Credit Types...";
			this.btnCreditTypes.Click += new System.EventHandler(this.btnCreditTypes_Click);
			// 
			// ctlCourseCredits
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.pnlHost,
			this.pnlButtons,
			this.pnlLabel});
			this.Name = "ctlCourseCredits";
			this.pnlLabel.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.pnlHost.ResumeLayout(false);
			this.pnlReadOnly.ResumeLayout(false);
			this.pnlGridROContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

        private void btnCreditTypes_Click(object sender, System.EventArgs e)
        {
			bool	fChanged;
			using (frmCreditTypes form = new frmCreditTypes())
			{
				form.ShowDialog(this, m_oGlobal);
				fChanged = form.Changed;
			}

			// The types are re-listed only when the dialog reports a change.
			if (fChanged)
			{
				RequeryTypes();
			}
        }
	}
}
