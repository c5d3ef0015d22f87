/*
 * Edits the employee list in a grid and writes the changes to the database. Init stores the shared
 * Global and subscribes to notices about department, user-field and location changes. Requery then
 * rebuilds the 21 grid columns, loads one row per employee, and fills the department, division and
 * location combo lists. Save writes deleted, modified and added rows in one transaction; after the
 * commit, it copies the new database IDs into the added rows and then accepts the changes.
 * Requery, Save and Delete All each run their work inside a busy-message dialog, and Saved reports
 * whether the last save, import or delete-all finished.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using WellaRia;
using PrisaTia;
using QuaroTo;
using GarriTia;
using SelriVel;

namespace ObveMex
{
	/// <summary>
	/// Implements IRequeryUserField so that UserFieldsSync can call Requery(field, reason) when the
	/// division field's label or items change.
	/// </summary>
	public class ctlEmployeeSA : ctlAxGridX, QuaroTo.IRequeryUserField
	{
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnDeleteAll;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Shared application context. It is null until Init runs, and the public Requery throws
		/// while it is still null.
		/// </summary>
		private Global			m_oGlobal	= null;
		/// <summary>
		/// Each combo's style and column are kept so the RequeryDepartments, RequeryDivisions and
		/// RequeryLocations methods can later refill its item list and reset its new-row default.
		/// They stay null until MyRequery creates them.
		/// </summary>
		private DataGridComboColumnStyle	m_oDepartmentStyle	= null;
		private DataColumn					m_oDepartmentColumn	= null;
		private DataGridComboColumnStyle	m_oDivisionStyle	= null;
		private DataColumn					m_oDivisionColumn	= null;
		private DataGridComboColumnStyle	m_oLocationStyle	= null;
		private DataColumn					m_oLocationColumn	= null;

		/// <summary>
		/// Init and Save set this to false. It becomes true at the end of Save2, when an import
		/// dialog returns OK, or at the end of DeleteAll.
		/// </summary>
		public bool Saved = false;

		public event EventHandler ValueChanged;
		/// <summary>
		/// Ignores its arguments and raises ValueChanged with this control as the sender. MyRequery
		/// hooks it to every column's BeganEdit, so ValueChanged fires when a cell edit starts, not
		/// when a value is committed.
		/// </summary>
		private void RaiseValueChanged(object sender, EventArgs e)
		{
			if (ValueChanged != null)
				ValueChanged(this, new EventArgs());
		}

		public ctlEmployeeSA()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Must run before Requery. The department and location handlers return early while their
		/// styles are null, so notices that arrive before the first Requery do nothing.
		/// </summary>
		public void Init(Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.DepartmentsSync.Subscribe(new VoidDelegate(this.RequeryDepartments));
			m_oGlobal.Syncs.UserFieldsSync.Subscribe(this);
			m_oGlobal.Syncs.LocationsSync.Subscribe(new VoidDelegate(this.RequeryLocations));
			Saved = false;
		}

		/// <summary>
		/// Runs Save2 under a busy dialog and returns Saved, which Save2 sets to true only as its
		/// last step.
		/// </summary>
		public bool Save()
		{
			Saved = false;
			using (frmBusyMessage frm = new frmBusyMessage())
			{
				frm.ShowDialog(this, new VoidDelegate(Save2), "Saving...");
			}
			return Saved;
		}

		private void Save2()
		{
			int employeeID;
			Hashtable unmatched	= new Hashtable();

			// Pushes any grid edit still in progress into the table so that its row appears in the
			// row-state selects below.
			EndCurrentEdit();

			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				SqlTransaction tran = conn.BeginTransaction();
				try
				{
					// Deleted rows are handled first. ADO.NET cannot read the current values of a
					// deleted row, so the ID comes from the Original version.
					DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted);
					if (rows != null)
					{
						foreach (DataRow row in rows)
						{
							employeeID = (int)row[0, DataRowVersion.Original];
							Employees.Delete(tran, employeeID);
						}
					}
					// Each modified row updates its name fields, contact fields, SSN and DOB, and
					// employment fields, all keyed by the ID stored in column 0.
					rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
					if (rows != null)
					{
						foreach (DataRow row in rows)
						{
							string title, first, middle, last, suffix, credentials;
							GetFieldsFromRow(row, out title, out first, out middle, out last, out suffix, out credentials);
							bool male, active;
							DateTime seniority;
							NullableDate terminated;
							string employeeNumber, ssn;
							NullableDate DOB;
							int departmentID, divisionID, locationID;
							string workEmail, workExtension, workPhone, mobile, homePhone;
							GetFieldsFromRow2(row, out male, out active, out seniority, out terminated, out employeeNumber, out ssn, out DOB, out departmentID, out divisionID, out locationID, out workEmail, out workPhone, out workExtension, out mobile, out homePhone);
							
							employeeID = (int)row[0];
							People.Update(tran, employeeID, title, first, middle, last, suffix, credentials);
							People.Update(tran, employeeID, male, workEmail, workPhone, workExtension, mobile, homePhone);
							PeopleExtended.Update(tran, employeeID, ssn, DOB);
							Employees.Update(tran, employeeID, active, seniority, terminated, employeeNumber, departmentID, divisionID, locationID);
						}
					}
					// Added rows have no ID yet. Employees.Insert creates the record from the name
					// fields and returns a new ID; the updates that follow use that ID, and it is
					// remembered together with the row.
					rows = Table.Select("", "", DataViewRowState.Added);
					if (rows != null)
					{
						foreach (DataRow row in rows)
						{
							string title, first, middle, last, suffix, credentials;
							GetFieldsFromRow(row, out title, out first, out middle, out last, out suffix, out credentials);
							employeeID = Employees.Insert(tran, title, first, middle, last, suffix, credentials);
							unmatched.Add(employeeID, row);
							
							bool male, active;
							DateTime seniority;
							NullableDate terminated;
							string employeeNumber, ssn;
							NullableDate DOB;
							int departmentID, divisionID, locationID;
							string workEmail, workExtension, workPhone, mobile, homePhone;
							GetFieldsFromRow2(row, out male, out active, out seniority, out terminated, out employeeNumber, out ssn, out DOB, out departmentID, out divisionID, out locationID, out workEmail, out workPhone, out workExtension, out mobile, out homePhone);

							People.Update(tran, employeeID, male, workEmail, workPhone, workExtension, mobile, homePhone);
							PeopleExtended.Update(tran, employeeID, ssn, DOB);
							Employees.Update(tran, employeeID, active, seniority, terminated, employeeNumber, departmentID, divisionID, locationID);
						}
					}
					tran.Commit();
				}
				catch
				{
					// A failed rollback is swallowed so that the original exception is the one
					// rethrown.
					try { tran.Rollback(); } catch {}
					throw;
				}
			}

			// New IDs are written into the rows only after the commit. If the save rolls back, the
			// added rows keep no ID and stay in the Added state, ready for another attempt.
			DataRow rowUnmatched;
			foreach (int id in unmatched.Keys)
			{
				employeeID = id;
				rowUnmatched = (DataRow)unmatched[employeeID];
				rowUnmatched[0] = employeeID;
			}
			// This point is reached only when the transaction committed. Clearing the row states
			// here means the next save sends only edits made after it.
			AcceptChanges();
			Saved = true;
		}

		/// <summary>
		/// Reads columns 1 to 6 as strings. The casts fail if a cell holds DBNull.
		/// </summary>
		private void GetFieldsFromRow(DataRow row, out string	title,
					 out string first, out string middle, out string last,
					 out string suffix, out string credentials)
		{
			title = (string)row[1];
			first = (string)row[2];
			middle = (string)row[3];
			last = (string)row[4];
			suffix = (string)row[5];
			credentials = (string)row[6];
		}

		/// <summary>
		/// Reads columns 7 to 20 in the order MyRequery adds them. An Unspecified department,
		/// division or location (DBNull) is read as 0, none; the other casts fail if a cell holds
		/// DBNull or another type.
		/// </summary>
		private void GetFieldsFromRow2(DataRow row, out bool male,
					 out bool active, out DateTime seniority, out NullableDate terminated,
					 out string employeeNumber, out string ssn, out NullableDate dob,
					 out int departmentID, out int divisionID, out int locationID,
					 out string workEmail, out string workPhone, out string extension,
					 out string mobile, out string homePhone)
		{
			male = (int)row[7] == 1;
			active = (bool)row[8];
			seniority = (DateTime)row[9];
			terminated = (NullableDate)row[10];
			employeeNumber = (string)row[11];
			ssn = (string)row[12];
			dob = (NullableDate)row[13];
			departmentID = row[14] is int ? (int)row[14] : 0;
            divisionID = row[15] is int ? (int)row[15] : 0;
			locationID = row[16] is int ? (int)row[16] : 0;
            workEmail = (string)row[17];

			string phone = (string)row[18];
			// Splits the phone text at the first 'x'. For example, "555-0100 x42" gives the work
			// phone "555-0100" and the extension "42", while "555-0100" alone gives an empty
			// extension.
			int i = phone.IndexOf('x');
            if (i >= 0)
            {
    			workPhone = phone.Substring(0, i).Trim();
    			extension = phone.Substring(i + 1).Trim();
            }
            else
            {
    			workPhone = phone;
    			extension = "";
            }
			mobile = (string)row[19];
			homePhone = (string)row[20];
		}

		/// <summary>
		/// Fails fast if Init has not run; otherwise it runs MyRequery under a busy dialog.
		/// </summary>
		public void Requery()
		{
			if (m_oGlobal == null)
				throw new ApplicationException("Init must be called before Requery.");
			using (frmBusyMessage frm = new frmBusyMessage())
			{
				frm.ShowDialog(this, new VoidDelegate(MyRequery), "Refreshing list of employees...");
			}
		}

		private void MyRequery()
		{
			// Clear must run first, because every call adds all of the columns again below.
			Clear();
			EmployeeOrgFilter filter = new EmployeeOrgFilter();
			int batchNum;
			PersonRowCollection employees;
			string[] titles, suffixes;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				// The employee list is limited to the batch number that the org filter returns.
				// Titles and suffixes are read on the same connection to fill the two combos.
				batchNum = filter.Batch(conn);
				employees = People.ListAsRows(conn, batchNum, true);
				titles = People.ListTitles(conn);
				suffixes = People.ListSuffixes(conn);
			}

			EventHandler doNull = new EventHandler(RaiseValueChanged);

			// The order of the columns added here sets the indices 0 to 20 used by the row-fill
			// loop, GetFieldsFromRow and GetFieldsFromRow2. Adding, removing or moving a column
			// means changing all of them to match.
			Columns.Add("EmployeeID", typeof(object));
			DataGridComboColumnStyle styTitle = new DataGridComboColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.TitleID]);
			styTitle.AddItems(titles);
			styTitle.DropDownStyle = ComboBoxStyle.DropDownList;
			styTitle.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styTitle, typeof(string), false, "");

			DataGridTextBoxColumnStyle styFirst = new DataGridTextBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.FirstName]); styFirst.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styFirst, typeof(string), false, "");
			DataGridTextBoxColumnStyle styMiddle = new DataGridTextBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.MiddleName]); styMiddle.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styMiddle, typeof(string), false, "");
			DataGridTextBoxColumnStyle styLast = new DataGridTextBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.LastName]); styLast.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styLast, typeof(string), false, "");
			DataGridComboColumnStyle styGeneration = new DataGridComboColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.SuffixID]);
			styGeneration.AddItems(suffixes);
			styGeneration.BeganEdit +=new EventHandler(doNull);
			styGeneration.DropDownStyle = ComboBoxStyle.DropDownList;
			AddColumnAndStyle(styGeneration, typeof(string), false, "");
			DataGridTextBoxColumnStyle styCreds = new DataGridTextBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.Credentials]); styCreds.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styCreds, typeof(string), false, "");
			DataGridComboColumnStyle styMale = new DataGridComboColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.Male]);
			// The male column is stored as an int, 1 or 0, to match these combo values;
			// GetFieldsFromRow2 treats 1 as male.
			styMale.AddItem("Male", 1); styMale.AddItem("Female", 0);
			styMale.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styMale, typeof(int), false, 1);
			DataGridCheckBoxColumnStyle styActive = new DataGridCheckBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.Active]);
			styActive.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styActive, typeof(bool), false, true);
			DataGridDateTimeColumnStyle styStarted = new DataGridDateTimeColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.SeniorityBegins], false); styStarted.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styStarted, typeof(DateTime), false, DateTime.Today);
			DataGridDateTimeColumnStyle styEnd = new DataGridDateTimeColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.Terminated], true); styEnd.BeganEdit +=new EventHandler(doNull);
			// Terminated and DOB use NullableDate, so a missing date shows the NullText set just
			// after each column.
			AddColumnAndStyle(styEnd, typeof(NullableDate), false, NullableDate.Null);
			styEnd.NullText = "<Not Terminated>";
			DataGridTextBoxColumnStyle styEmpNum = new DataGridTextBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.EmployeeNumber]); styEmpNum.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styEmpNum, typeof(string), false, "");
			DataGridTextBoxColumnStyle styEmpSSN = new DataGridTextBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.SSN]); styEmpSSN.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styEmpSSN, typeof(string), false, "");
			DataGridDateTimeColumnStyle styDOB = new DataGridDateTimeColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.DOB], true);
			styDOB.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styDOB, typeof(NullableDate), false, NullableDate.Null);
			styDOB.NullText = "<Unspecified>";
            
			m_oDepartmentStyle = new DataGridComboColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.DepartmentID]);
            m_oDepartmentStyle.BeganEdit +=new EventHandler(doNull);
            // Each combo list is filled right after its style is created, because the matching
            // Requery method returns early while the style is null.
            m_oDepartmentColumn = AddColumnAndStyle(m_oDepartmentStyle, typeof(object), true);
            m_oDepartmentStyle.NullText = "<Unspecified>";
			RequeryDepartments();
            
            // The header starts from the label hash; Requery(field, reason) later replaces it with
            // CompanySettings.DivisionLabel when the label changes.
            m_oDivisionStyle = new DataGridComboColumnStyle("Division", (string)m_oGlobal.LabelHash[PeopleFieldEnum.DivisionID]);
            m_oDivisionStyle.BeganEdit +=new EventHandler(doNull);
            m_oDivisionColumn = AddColumnAndStyle(m_oDivisionStyle, typeof(object), true);
            m_oDivisionStyle.NullText = "<Unspecified>";
			RequeryDivisions();
            
			m_oLocationStyle = new DataGridComboColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.LocationID]);
            m_oLocationStyle.BeganEdit +=new EventHandler(doNull);
            m_oLocationColumn = AddColumnAndStyle(m_oLocationStyle, typeof(object), true);
            m_oLocationStyle.NullText = "<Unspecified>";
			RequeryLocations();

			DataGridTextBoxColumnStyle styWorkEmail = new DataGridTextBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.WorkEmail]); styWorkEmail.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styWorkEmail, typeof(string), false, "");
			// Work phone and extension share this one column as a single phone string, which
			// GetFieldsFromRow2 splits when saving.
			DataGridPhoneExtColumnStyle styWorkPhone = new DataGridPhoneExtColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.WorkPhone]); styWorkPhone.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styWorkPhone, typeof(string), false, "");
			DataGridTextBoxColumnStyle styMobile = new DataGridTextBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.MobilePhone]); styMobile.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styMobile, typeof(string), false, "");
			DataGridTextBoxColumnStyle styHomePhone = new DataGridTextBoxColumnStyle((string)m_oGlobal.LabelHash[PeopleFieldEnum.HomePhone]); styHomePhone.BeganEdit +=new EventHandler(doNull);
			AddColumnAndStyle(styHomePhone, typeof(string), false, "");

			// Cell values are filled by index in the same order as the columns above.
			foreach (PersonRow person in employees)
			{
				DataRow row = Table.NewRow();
				row[0] = person.PersonID;
				row[1] = person.Work.Title;
				row[2] = person.Work.FirstName;
				row[3] = person.Work.MiddleName;
				row[4] = person.Work.LastName;
				row[5] = person.Work.Suffix;
				row[6] = person.Work.Credentials;
				row[7] = person.Work.Male ? 1 : 0;
				row[8] = person.Org.ActiveEmployee;
				row[9] = person.Org.SeniorityBegins;
				row[10] = person.Termination.Terminated;
				row[11] = person.Org.EmployeeNumber;
				row[12] = person.PersonalExt.SSN;
				row[13] = person.PersonalExt.DOB;
				row[14] = person.Org.DepartmentID;
				row[15] = person.Org.DivisionID;
				row[16] = person.Org.LocationID;
				row[17] = person.Work.WorkEmail;
				row[18] = person.Work.FullWorkPhone;
				row[19] = person.Work.MobilePhone;
				row[20] = person.Home.HomePhone;
				Table.Rows.Add(row);
			}

			Bind();
		}

		/// <summary>
		/// Reloads the departments into the combo, with "&lt;Unspecified&gt;" first, and sets the
		/// new-row default to the first department's key. If there are no departments, the default
		/// is the NullableInt null value. For example, departments keyed 5 and then 9 give a
		/// default of 5.
		/// </summary>
		private void RequeryDepartments()
		{
			if (m_oDepartmentStyle == null)
				return;

			WelleFen.IListItem[] departments;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				departments = Departments.ListAsListItems(conn);
			}

			NullableInt defaultDepartment = new NullableInt();
			if (departments.Length == 0)
				defaultDepartment.IsNull = true;
			else
				defaultDepartment.ID = departments[0].Key;

			m_oDepartmentStyle.Clear();
			m_oDepartmentStyle.AddItem("<Unspecified>");
			m_oDepartmentStyle.AddItems(departments);
			m_oDepartmentColumn.DefaultValue = defaultDepartment.Value;
		}

		/// <summary>
		/// The reason is a set of flags, so a label change and an item change can arrive in one
		/// call and are handled in turn. Other fields are ignored, and nothing happens before
		/// MyRequery has created the division style.
		/// </summary>
		public void Requery(UserFieldEnum field, RequeryUserFieldReasonEnum reason)
		{
			if (field == UserFieldEnum.Division && m_oDivisionStyle != null)
			{
				if ((reason & RequeryUserFieldReasonEnum.LabelChanged) != 0)
				{
					m_oDivisionStyle.HeaderText = m_oGlobal.CompanySettings.DivisionLabel;
					Refresh();
				}

				if ((reason & RequeryUserFieldReasonEnum.ItemsChanged) != 0)
				{
					RequeryDivisions();
				}
			}
		}

		/// <summary>
		/// Works like RequeryDepartments for divisions. It is reached from MyRequery and from
		/// Requery(field, reason).
		/// </summary>
		private void RequeryDivisions()
		{
			if (m_oDivisionStyle == null)
				return;

			IListItem[] divisions;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				divisions = Divisions.List(conn);
			}

			NullableInt defaultDivision = new NullableInt();
			if (divisions.Length == 0)
				defaultDivision.IsNull = true;
			else
				defaultDivision.ID = divisions[0].Key;

			m_oDivisionStyle.Clear();
			m_oDivisionStyle.AddItem("<Unspecified>");
			m_oDivisionStyle.AddItems(divisions);
			m_oDivisionColumn.DefaultValue = defaultDivision.Value;
		}

		/// <summary>
		/// Works like RequeryDepartments for locations. It is reached from MyRequery and from
		/// LocationsSync notices.
		/// </summary>
		private void RequeryLocations()
		{
			if (m_oLocationStyle == null)
				return;

			IListItem[] locations;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				locations = Locations.ListAsListItems(conn);
			}

			NullableInt defaultLocation = new NullableInt();
			if (locations.Length == 0)
				defaultLocation.IsNull = true;
			else
				defaultLocation.ID = locations[0].Key;

			m_oLocationStyle.Clear();
			m_oLocationStyle.AddItem("<Unspecified>");
			m_oLocationStyle.AddItems(locations);
			m_oLocationColumn.DefaultValue = defaultLocation.Value;
		}

		/// <summary>
		/// Saves pending edits first, so the import starts from the stored list. If the dialog
		/// returns OK, it marks the data saved and reloads the grid to show the imported employees.
		/// </summary>
		private void btnImport_Click(object sender, System.EventArgs e)
		{
			Save();
			DialogResult result = frmEmployeeImport.ShowDialog(this, m_oGlobal);
			if (result == DialogResult.OK)
			{
				Saved = true;
				Requery();
			}
		}

		/// <summary>
		/// Deletes only after the user answers Yes, then reloads the grid whatever DeleteAll did.
		/// </summary>
		private void btnDeleteAll_Click(object sender, System.EventArgs e)
		{
			DialogResult result = StandardMsgs.Ask(this, "Are you sure that you want to delete all employees?", "Delete All Employees?");
			if (result == DialogResult.Yes)
			{
				using (frmBusyMessage frm = new frmBusyMessage())
				{
					frm.ShowDialog(this, new VoidDelegate(DeleteAll), "Deleting employees may take several minutes...");
				}
				Requery();
			}
		}

		/// <summary>
		/// Deletes through a single call on its own connection, with no transaction of its own, and
		/// sets Saved when that call returns.
		/// </summary>
		private void DeleteAll()
		{
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				Employees.DeleteAll(conn);
			}
			Saved = true;
		}

		#region Dispose and InitializeComponent
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Unsubscribes only if Init ran. The delegates are built for the same target and
			// methods that Init subscribed, so they compare equal to the subscribed ones.
			if( disposing )
			{
				if (m_oGlobal != null)
				{
					m_oGlobal.Syncs.DepartmentsSync.Unsubscribe(new VoidDelegate(this.RequeryDepartments));
					m_oGlobal.Syncs.UserFieldsSync.Unsubscribe(this);
					m_oGlobal.Syncs.LocationsSync.Unsubscribe(new VoidDelegate(this.RequeryLocations));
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
			this.btnImport = new System.Windows.Forms.Button();
			this.btnDeleteAll = new System.Windows.Forms.Button();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(352, 80);
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// btnImport
			// 
			this.btnImport.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnImport.Location = new System.Drawing.Point(352, 48);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(96, 24);
			this.btnImport.TabIndex = 8;
			this.btnImport.Text = "&Import...";
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnDeleteAll
			// 
			this.btnDeleteAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnDeleteAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDeleteAll.Location = new System.Drawing.Point(352, 112);
			this.btnDeleteAll.Name = "btnDeleteAll";
			this.btnDeleteAll.Size = new System.Drawing.Size(96, 24);
			this.btnDeleteAll.TabIndex = 9;
			this.btnDeleteAll.Text = "Delete &All";
			this.btnDeleteAll.Click += new System.EventHandler(this.btnDeleteAll_Click);
			// 
			// ctlEmployeeSA
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost,
																		  this.btnDeleteAll,
																		  this.btnImport});
			this.Name = "ctlEmployeeSA";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion Component Designer generated code
		#endregion Dispose and InitializeComponent
	}
}
