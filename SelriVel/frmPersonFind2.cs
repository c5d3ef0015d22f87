/*
 * The constructor builds the controls in code. ShowDialog seeds the list with the requested
 * special string entries, splits the find text into the name boxes and searches at once when that
 * text is not empty. Find replaces only the person entries. OK, double-click and Open all go
 * through Choose, which sets the public result fields that the caller reads after the dialog
 * closes.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using WelleFen;

namespace SelriVel
{
	/// <summary>
	/// The find dialog of ctlSelectPerson: finds people of the roles the options name by first
	/// name, last name or employee number. Besides a found person, the choice can be the
	/// "&lt;None&gt;", "&lt;All&gt;" or "&lt;Unspecified&gt;" entry the picker offers; with
	/// allowOpen, Open chooses the person and asks for the record to be opened (OpenPersonID).
	/// </summary>
	public class frmPersonFind2 : Form
	{
		private TextBox txtFirstName = new TextBox();
		private TextBox txtLastName = new TextBox();
		private TextBox txtEmployeeNumber = new TextBox();
		private ListBox lstPeople = new ListBox();
		private Button btnFind = new Button();
		private Button btnOpen = new Button();
		private Button btnOK = new Button();
		private Button btnCancel = new Button();
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Set from the options by GetRoleMask and passed to every search.
		/// </summary>
		private PersonRoleEnum m_iRoleMask;

		/// <summary>
		/// Choose sets these three flags according to which special entry was picked; all are false
		/// when a person is picked.
		/// </summary>
		public bool IsNoneSelected;
		public bool IsAnySelected;
		public bool IsUnspecifiedSelected;
		/// <summary>
		/// Set only when a person is chosen; otherwise it keeps its earlier value.
		/// </summary>
		public int PersonID;
		/// <summary>
		/// Set by Open when the chosen entry is a person.
		/// </summary>
		public NullableInt OpenPersonID = NullableInt.Null;

		/// <summary>
		/// The special entries are plain strings in the list, which is how Find and Choose tell
		/// them apart from people.
		/// </summary>
		private const string None = "<None>";
		private const string All = "<All>";
		private const string Unspecified = "<Unspecified>";

		public frmPersonFind2()
		{
			Text = "Find Person";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(380, 300);
			string[] labels = { "First name:", "Last name:", "Employee #:" };
			TextBox[] boxes = { txtFirstName, txtLastName, txtEmployeeNumber };
			// Each label sits 3 px below its box and rows are 28 px apart: for Employee #, at i =
			// 2, the label top is 69 and the box top is 66.
			for (int i = 0; i < boxes.Length; i++)
			{
				Label label = new Label();
				label.Text = labels[i];
				label.SetBounds(10, 13 + i * 28, 80, 20);
				boxes[i].SetBounds(95, 10 + i * 28, 190, 20);
				Controls.Add(label);
				Controls.Add(boxes[i]);
			}
			lstPeople.SetBounds(10, 95, 360, 160);
			// A double-click acts as OK.
			lstPeople.DoubleClick += new EventHandler(btnOK_Click);
			btnFind.Text = "&Find";
			btnFind.SetBounds(295, 10, 75, 25);
			btnFind.Click += new EventHandler(btnFind_Click);
			btnOpen.Text = "&Open";
			btnOpen.SetBounds(125, 265, 75, 25);
			btnOpen.Click += new EventHandler(btnOpen_Click);
			btnOK.Text = "OK";
			btnOK.SetBounds(210, 265, 75, 25);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(295, 265, 75, 25);
			Controls.AddRange(new Control[] { lstPeople, btnFind, btnOpen, btnOK, btnCancel });
			// Enter runs Find, not OK.
			AcceptButton = btnFind;
			CancelButton = btnCancel;
		}

		/// <summary>
		/// The person roles that the picker's options list: applicants, employees, or both;
		/// employees when the options name neither.
		/// </summary>
		public static PersonRoleEnum GetRoleMask(SelectPersonOptionEnum options)
		{
			PersonRoleEnum roles = 0;
			if ((options & SelectPersonOptionEnum.Employees) != 0)
				roles |= PersonRoleEnum.Employee;
			if ((options & SelectPersonOptionEnum.Applicants) != 0)
				roles |= PersonRoleEnum.Applicant;
			// Employees together with Applicants gives Employee|Applicant; options that name
			// neither give Employee.
			return roles == 0 ? PersonRoleEnum.Employee : roles;
		}

		/// <summary>
		/// The find text fills the name boxes: "Last, First", or a last name alone.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, SelectPersonOptionEnum options, bool allowOpen,
			bool unspecified, bool none, bool all, string find)
		{
			m_oGlobal = global;
			m_iRoleMask = GetRoleMask(options);
			btnOpen.Visible = allowOpen;
			lstPeople.Items.Clear();
			// The special entries are added in the order Unspecified, None, All, ahead of any
			// person.
			if (unspecified)
				lstPeople.Items.Add(Unspecified);
			if (none)
				lstPeople.Items.Add(None);
			if (all)
				lstPeople.Items.Add(All);
			// "Smith, John" gives last name "Smith" and first name "John"; "Smith" gives "Smith"
			// and an empty first name. find must not be null.
			int comma = find.IndexOf(',');
			txtLastName.Text = (comma < 0 ? find : find.Substring(0, comma)).Trim();
			txtFirstName.Text = comma < 0 ? "" : find.Substring(comma + 1).Trim();
			if (find.Length > 0)
				btnFind_Click(this, EventArgs.Empty);
			ShowDialog(owner);
		}

		private void btnFind_Click(object sender, EventArgs e)
		{
			PersonFilter filter = new PersonFilter();
			filter.FirstName = txtFirstName.Text.Trim();
			filter.LastName = txtLastName.Text.Trim();
			filter.EmployeeNumber = txtEmployeeNumber.Text.Trim();
			filter.RoleMask = m_iRoleMask;
			PersonListItem[] people;
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
				people = filter.List(cnn);
			// The loop walks backwards so that RemoveAt does not shift entries not yet visited;
			// string entries are kept.
			for (int i = lstPeople.Items.Count - 1; i >= 0; i--)
				if (!(lstPeople.Items[i] is string))
					lstPeople.Items.RemoveAt(i);
			lstPeople.Items.AddRange(people);
			// On a match, the first person found is preselected.
			if (people.Length == 0)
				PrisaTia.StandardMsgs.NothingMatched(this);
			else
				lstPeople.SelectedItem = people[0];
		}

		private bool Choose()
		{
			object item = lstPeople.SelectedItem;
			// When nothing is selected, item is null and all three flags come out false.
			IsNoneSelected = None.Equals(item);
			IsAnySelected = All.Equals(item);
			IsUnspecifiedSelected = Unspecified.Equals(item);
			if (item is PersonListItem)
				PersonID = ((IListItem)item).Key;
			else if (!(item is string))
			{
				PrisaTia.StandardMsgs.SelectOne(this, "person");
				return false;
			}
			DialogResult = DialogResult.OK;
			return true;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Choose();
		}

		private void btnOpen_Click(object sender, EventArgs e)
		{
			// Open on a special entry closes the dialog like OK but leaves OpenPersonID as it was.
			if (Choose() && lstPeople.SelectedItem is PersonListItem)
				OpenPersonID = NullableInt.Int(PersonID);
		}
	}
}
