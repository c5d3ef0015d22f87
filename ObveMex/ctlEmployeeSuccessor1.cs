/*
 * Works as the mirror of the successor grid: the successor is fixed and each row names an employee
 * and a stage, both chosen from combo columns. Requery loads the employees listed for that
 * successor, together with the stage and people lists. Save deletes, updates and inserts rows
 * inside one transaction and parks the new keys until AcceptChanges writes them into the rows.
 * Dirty is raised once through DirtyRaised on the first edit or deletion. Init must come first,
 * because it supplies the Global that every query and save uses and subscribes to stage changes.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ObveMex
{
	public class ctlEmployeeSuccessor1 : ctlAxGridX
	{
		private System.ComponentModel.IContainer components = null;
		public event EventHandler DirtyRaised;
		/// <summary>
		/// Turned on by MaybeRaiseDirty and turned off by Requery and AcceptChanges.
		/// </summary>
		public bool Dirty = false;
		public bool Changed = false;

		/// <summary>
		/// Successor whose employees are listed; set at the end of Requery and written into every
		/// row object that Save sends.
		/// </summary>
		private NullableInt m_oSuccessorID = new NullableInt();
		/// <summary>
		/// Holds new key → inserted row pairs between Save(transaction) and AcceptChanges.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		private Global m_oGlobal;
		private Button btnStages;

		public NullableInt SuccessorID
		{
			get
			{
				return m_oSuccessorID;
			}
		}

		public ctlEmployeeSuccessor1()
		{
			InitializeComponent();

			AlternatingBackColor = Color.LemonChiffon;

			// Position 0 of each row is this key; GetColumnValuesFromObject then places the
			// employee and the stage at positions 1 and 2.
			Columns.Add("ItemID", typeof(int));

			EventHandler oMaybeRaiseDirty = new EventHandler(MaybeRaiseDirty);

			DataGridComboColumnStyle oColumnStyleComboPeople = new DataGridComboColumnStyle("Employee");
			oColumnStyleComboPeople.NullText = "<Not Specified>";
			oColumnStyleComboPeople.BeganEdit += oMaybeRaiseDirty;
			AddColumnAndStyle(oColumnStyleComboPeople, typeof(int), true);

			DataGridComboColumnStyle oColumnStyleComboStages = new DataGridComboColumnStyle("Stage");
			oColumnStyleComboStages.NullText = "<Not Specified>";
			oColumnStyleComboStages.BeganEdit += oMaybeRaiseDirty;
			AddColumnAndStyle(oColumnStyleComboStages, typeof(int), true);

			// Only deletions are hooked here; added and changed rows mark the control dirty inside
			// ValidateRow.
			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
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
		/// Fires DirtyRaised on the first change after a clean state and never again until Dirty is
		/// reset.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!Dirty)
			{
				if (DirtyRaised != null)
				{
					DirtyRaised(this, new EventArgs());
				}
				Dirty = true;
			}
		}

		/// <summary>
		/// Keeps the Global for later connections and subscribes RequeryStages, so the Stage combo
		/// can be refilled on its own.
		/// </summary>
		public void Init(Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.StagesSync.Subscribe(new VoidDelegate(RequeryStages));
		}

		private void RequeryStages()
		{
			IListItem[] stages;

			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				stages = EmployeeSuccessorStages.List(oConnection);
			}

			RequeryComboStages(stages);
		}

		public void Requery(int successorID)
		{
			// Missing the Read permission bit skips all loading; the successor ID is still stored
			// and Dirty cleared.
			if (((int)m_iPermission & (int)WriteCreateDeleteEnum.Read) != 0)
			{
				EmployeeSuccessorSelect[] employees;
				IListItem[] stages, people;

				using (SqlConnection oConnection = m_oGlobal.OpenConnection())
				{
					employees = EmployeeSuccessors.ListEmployeesForSuccessor(oConnection, successorID);
					stages = EmployeeSuccessorStages.List(oConnection);
					people = Employees.List(oConnection, ListEmployeesEvenWhenInactiveEnum.WithoutPending);
				}

				RequeryComboStages(stages);
				RequeryComboPeople(people);

				RequeryList(employees);
			}

			m_oSuccessorID.ID = successorID;

			Dirty = false;
		}

		/// <summary>
		/// Index 0 of ColumnStyles is the Employee combo, which is refilled with "&lt;Not
		/// Specified&gt;" followed by the people list.
		/// </summary>
		private void RequeryComboPeople(IListItem[] people)
		{
			DataGridComboColumnStyle comboPeople = (DataGridComboColumnStyle)ColumnStyles[0];
			comboPeople.Clear();
			comboPeople.AddItem("<Not Specified>");
			comboPeople.AddItems(people);
		}

		private void RequeryComboStages(IListItem[] stages)
		{
			DataGridComboColumnStyle comboStages = (DataGridComboColumnStyle)ColumnStyles[1];
			comboStages.Clear();
			comboStages.AddItem("<Not Specified>");
			comboStages.AddItems(stages);
		}

		private void RequeryList(EmployeeSuccessorSelect[] successors)
		{
			// Validation is switched off while the loaded rows are added, so they raise no errors
			// and no Dirty; it is switched back on after Bind.
			Table.RowChanging -= new DataRowChangeEventHandler(ValidateRow);
			Unbind();

			foreach (EmployeeSuccessorSelect item in successors)
			{
				Table.Rows.Add(GetColumnValuesFromObject(item));
			}

			Bind();
			Table.RowChanging += new DataRowChangeEventHandler(ValidateRow);
		}

		/// <summary>
		/// An added or changed row with no employee or no stage is refused with a
		/// FriendlyException, which protects the int casts in GetObjectFromColumnValues.
		/// </summary>
		private void ValidateRow(object sender, DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
			{
				if (DBNull.Value.Equals(e.Row[1, DataRowVersion.Proposed]))
				{
					throw new WelleFen.FriendlyException("You must select an Employee.");
				}
				if (DBNull.Value.Equals(e.Row[2, DataRowVersion.Proposed]))
				{
					throw new WelleFen.FriendlyException("You must select a Stage.");
				}
			}

			MaybeRaiseDirty();
		}

		private object[] GetColumnValuesFromObject(EmployeeSuccessorX item)
		{
			object[] objValues = new object[3];

			objValues[0] = item.ItemID;
			objValues[1] = item.EmployeeID;
			objValues[2] = item.StageID;

			return objValues;
		}

		private EmployeeSuccessorX GetObjectFromColumnValues(DataRow row)
		{
			EmployeeSuccessorX obj = new EmployeeSuccessorX();

			obj.SuccessorID = m_oSuccessorID.ID;
			obj.EmployeeID = (int)row[1];
			obj.StageID = (int)row[2];

			return obj;
		}

		/// <summary>
		/// AcceptChanges runs after the connection's using block and only once the commit has
		/// succeeded; a failure rolls back, swallows any rollback error and rethrows the original
		/// exception.
		/// </summary>
		public bool Save()
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = oConnection.BeginTransaction();

				try
				{
					Save(transaction);

					transaction.Commit();
				}
				catch
				{
					try
					{
						transaction.Rollback();
					}
					catch
					{
					}
					throw;
				}
			}
			AcceptChanges();

			return true;
		}

		public void Save(SqlTransaction transaction)
		{
			// Commits a pending cell edit so that it shows up in the Deleted, ModifiedCurrent and
			// Added selections.
			EndCurrentEdit();

			DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted);
			int iID;
			if (rows != null)
			{
				foreach (DataRow row in rows)
				{
					// A deleted row's current values cannot be read, so its key comes from the
					// Original version.
					iID = (int)row["ItemID", DataRowVersion.Original];
					EmployeeSuccessors.Delete(transaction, iID);
				}
			}

			rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
			EmployeeSuccessorX obj;
			if (rows != null)
			{
				foreach (DataRow row in rows)
				{
					obj = GetObjectFromColumnValues(row);
					obj.Update(transaction, (int)row["ItemID"]);
				}
			}

			// New keys are held here instead of being written to the rows, so after a rollback the
			// rows keep their old ItemID values.
			m_oKeysForNewlySavedRows.Clear();
			rows = Table.Select("", "", DataViewRowState.Added);
			EmployeeSuccessor objNew;
			int iNewID;
			if (rows != null)
			{
				foreach (DataRow row in rows)
				{
					objNew = GetObjectFromColumnValues(row);
					iNewID = objNew.Insert(transaction);
					m_oKeysForNewlySavedRows.Add(iNewID, row);
				}
			}
		}

		/// <summary>
		/// Copies each held key into its row, for example ItemID 42 for an insert that returned 42,
		/// then accepts the base changes and clears Dirty.
		/// </summary>
		public void AcceptChanges()
		{
			foreach (int iKey in m_oKeysForNewlySavedRows.Keys)
			{
				DataRow row = (DataRow)m_oKeysForNewlySavedRows[iKey];
				row["ItemID"] = iKey;
			}

			m_oKeysForNewlySavedRows.Clear();

			base.AcceptChanges();

			Dirty = false;
		}

		/// <summary>
		/// Unsubscribes RequeryStages with an equal delegate for the same instance and method, and
		/// only when Init has set the Global.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_oGlobal != null)
				{
					m_oGlobal.Syncs.StagesSync.Unsubscribe(new VoidDelegate(RequeryStages));
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.btnStages = new System.Windows.Forms.Button();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// btnStages
			// 
			this.btnStages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnStages.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnStages.Location = new System.Drawing.Point(352, 272);
			this.btnStages.Name = "btnStages";
			this.btnStages.Size = new System.Drawing.Size(96, 24);
			this.btnStages.TabIndex = 4;
			this.btnStages.Text = "&Stages...";
			this.btnStages.Visible = false;
			this.btnStages.Click += new System.EventHandler(this.btnStages_Click);
			// 
			// ctlEmployeeSuccessor1
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.btnDelete,
						this.btnAdd,
						this.pnlHost,
						this.btnStages});
			this.Name = "ctlEmployeeSuccessor1";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// The button is created with Visible false; when clicked, it shows the stages editor
		/// modally with the stored Global.
		/// </summary>
		private void btnStages_Click(object sender, System.EventArgs e)
		{
			using (frmEmployeeSuccessorStages frm = new frmEmployeeSuccessorStages())
			{
				frm.ShowDialog(this, m_oGlobal);
			}
		}
	}
}
