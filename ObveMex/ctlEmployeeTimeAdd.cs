/*
 * Lets a user enter timecards for several employees in one grid. Init stores the closed
 * connection, fills the employee combo, attaches the row validator, sets a default employee and
 * binds the grid. Rows come from the Add button or from copying last week's entries. ValidateRow
 * checks each added or changed row and marks the control dirty. Save opens the connection and
 * inserts every Added row inside one transaction, then accepts the rows.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ObveMex {
	/// <summary>
	/// Multi-employee timecard grid: column 0 is the employee, then In and Out. It only inserts and
	/// never updates or deletes stored rows.
	/// </summary>
	public class ctlEmployeeTimeAdd : ctlAxGridX {
		public bool Changed;

		private SqlConnection m_oConnection;
		private NullableID m_oEmployeeID = new NullableID();
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		private Button btnCopy;
		private System.ComponentModel.IContainer components = null;

		public event EventHandler DirtyRaised;
		/// <summary>
		/// MaybeRaiseDirty raises DirtyRaised only while this is false, so the owner must clear it
		/// before the event can fire again.
		/// </summary>
		public bool Dirty;

		public WelleFen.NullableID EmployeeID {
			get{ return m_oEmployeeID; }
		}

		public ctlEmployeeTimeAdd() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			AlternatingBackColor = Color.LemonChiffon;
			
			EventHandler MaybeDirtyHandler = new EventHandler(MaybeRaiseDirty);

			// The combo is added before In and Out, so it becomes column 0 and ColumnStyles[0];
			// RequeryComboPeople, ValidateRow and Save all depend on that position.
			DataGridComboColumnStyle comboPersons = new DataGridComboColumnStyle("Employee");
			AddColumnAndStyle(comboPersons, typeof(int), false);
			comboPersons.BeganEdit += MaybeDirtyHandler;

			DataGridDateTimeColumnStyle styleIn = new DataGridDateTimeColumnStyle("In");
			AddColumnAndStyle(styleIn, typeof(DateTime), false, DateTime.Today);
			styleIn.CustomFormat = "ddd " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm";
			styleIn.Format = DateTimePickerFormat.Custom;
			styleIn.ClipTime = false;
			styleIn.SetXLongWidth();
			styleIn.BeganEdit += MaybeDirtyHandler;

			DataGridDateTimeColumnStyle styleOut = new DataGridDateTimeColumnStyle("Out");
			// The DBNull default makes each new row start with no Out, shown as the NullText
			// below.
			AddColumnAndStyle(styleOut, typeof(object), true, DBNull.Value);
			styleOut.ShowCheckBox = true;
			styleOut.NullText = "To Be Determined";
			styleOut.CustomFormat = "ddd " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " HH:mm";
			styleOut.Format = DateTimePickerFormat.Custom;
			styleOut.ClipTime = false;
			styleOut.SetXLongWidth();
			styleOut.BeganEdit += MaybeDirtyHandler;
		}

		private void RequeryComboPeople(ListItem[] people) {
			DataGridComboColumnStyle style = (DataGridComboColumnStyle)ColumnStyles[0];
			// Clearing before adding means a repeat call replaces the employee list instead of
			// appending to it.
			style.Clear();
			style.AddItems(people);
		}

		private void ValidateRow(Object sender, DataRowChangeEventArgs e) {
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change) {
				// RowChanging fires before the edit is committed, so only the proposed values hold
				// what the user entered.
				Object Out = e.Row[2, DataRowVersion.Proposed];
				if ( Out != null && ! DBNull.Value.Equals(Out) ) {
					// Equal In and Out pass; for example, In 08:00 and Out 08:00 on the same day
					// are accepted.
					DateTime dtOut = Convert.ToDateTime(Out);
					DateTime dtIn = (DateTime)e.Row[1, DataRowVersion.Proposed];
					if ( dtIn > dtOut ) {
						throw new FriendlyException("In must preceed Out.");
					}
				}
				if (e.Action == DataRowAction.Add) {
					// Each added row's employee becomes the default for the next new row, so
					// entering a run of cards for one person is faster.
					Columns[0].DefaultValue = e.Row[0];
				}
			}
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(Object sender, DataRowChangeEventArgs e) {
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(Object sender, EventArgs e) {
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty() {
			if (! Dirty) {
				if (DirtyRaised != null) DirtyRaised(this, new EventArgs());
			}
			Dirty = true;
		}

		
		/// <summary>
		/// Loads the employee list into the combo. If the list is empty, people[0] throws.
		/// </summary>
		public void Init(SqlConnection closedConnection) {
			m_oConnection = closedConnection;

			m_oConnection.Open();
			try {
				ListItem[] people = Employees.List(m_oConnection, true);
				RequeryComboPeople(people);
	
				// The validator is attached before Bind, so every row the user adds or edits,
				// including rows copied from last week, goes through ValidateRow.
				Table.RowChanging += new DataRowChangeEventHandler(this.ValidateRow);
				// The first employee is the default for new rows until a row is added.
				Columns[0].DefaultValue = people[0].Key;
				Bind();

			} finally {
				m_oConnection.Close();
			}
		}

		private Object[] GetColumnValuesFromObject(EmployeeTimeSelect dto) {
			Object[] rowValues = new Object[3];
			// Column 0 here holds the employee ID, not a timecard key.
			rowValues[0] = dto.EmployeeID;
			rowValues[1] = dto.In;
			rowValues[2] = dto.Out.Value;
			return rowValues;
		}

		private EmployeeTimeX GetObjectFromColumnValues(DataRow row) {
			EmployeeTimeX item = new EmployeeTimeX();
			item.In = (DateTime)row[1];
			item.Out = new NullableDate(row[2]);
			return item;
		}

		/// <summary>
		/// After a successful commit the saved rows are accepted, so a later Save does not
		/// insert them again.
		/// </summary>
		public bool Save() {
			bool fOk = false;
			m_oConnection.Open();
			try {
				SqlTransaction transaction = m_oConnection.BeginTransaction();
				try {
					Save(transaction);
				} catch (Exception exc) {
					try {
						transaction.Rollback();
					} catch {
					}
					throw;
				}
				transaction.Commit();
				// Only after Commit do Added rows become Unchanged, so the Added select skips them
				// next time; if the commit fails, they stay Added for a retry.
				Table.AcceptChanges();
				fOk = true;
			} finally {
				m_oConnection.Close();
			}
			return fOk;
		}

		/// <summary>
		/// Rows stay Added after this overload returns. Only the parameterless Save accepts them,
		/// once its own commit has succeeded.
		/// </summary>
		public void Save(SqlTransaction transaction) {
			// Commits any cell still being edited, so the Added select includes its value.
			EndCurrentEdit();

			m_oKeysForNewlySavedRows.Clear();
			DataRow[] rows = Table.Select("", "", DataViewRowState.Added);
			if (rows != null) {
				foreach(DataRow row in rows) { 
					EmployeeTimeX bo = GetObjectFromColumnValues(row);
					// Rows are inserted under the employee chosen in column 0.
					bo.Insert(transaction, (int)row[0]);
				}
			}
		}

		private void btnCopy_Click(object sender, System.EventArgs e) {
			DateTime sun;
			DateTime sat;
			// The copied rows are only added to the grid. Nothing is stored until Save inserts
			// them.
			DateUtilities.GetLastWeek(out sun, out sat);
			m_oConnection.Open();
			EmployeeTimeSelect[] dtos;
			try {
				// Copies every employee's entries from last week, shifted 7 days forward.
				dtos = EmployeeTimes.List(m_oConnection, sun, sat);
			} finally {
				m_oConnection.Close();
			}
			foreach(EmployeeTimeSelect dto in dtos) {
				dto.In = dto.In.AddDays(7);
				// An open Out stays DBNull. For example, a Tuesday 09:00 In with no Out becomes
				// the next Tuesday 09:00 with no Out.
				if (! dto.Out.IsNull) {
					dto.Out.Date = dto.Out.Date.AddDays(7);
				}
				// Each copy raises RowChanging, so it is validated and marks the control dirty,
				// and the last copy's employee becomes the default for new rows.
				Table.Rows.Add(GetColumnValuesFromObject(dto));
			}
		}


		#region Component Designer generated code

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.btnCopy = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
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
			// dataGrid1
			// 
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.Size = new System.Drawing.Size(344, 296);
			// 
			// lblTitle
			// 
			this.lblTitle.Text = "";
			// 
			// btnCopy
			// 
			this.btnCopy.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCopy.Location = new System.Drawing.Point(352, 64);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(96, 24);
			this.btnCopy.TabIndex = 9;
			this.btnCopy.Text = "&Copy Last Wk";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// ctlEmployeeTimeAdd
			// 
			this.Caption = "";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCopy,
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.dataGrid1,
																		  this.lblTitle});
			this.Name = "ctlEmployeeTimeAdd";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
