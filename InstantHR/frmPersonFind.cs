/*
 * Builds a fixed-size search dialog in code, lists people whose trimmed first name, last name and
 * employee number match across six roles, and opens the one chosen. Callers must use the
 * ShowDialog overload that takes a Global, because it stores both the connection source and the
 * tab that the Find and Open handlers rely on. Find fills the list and preselects the first match.
 * Open, or a double-click on the list, closes the dialog and passes the selected person's key and
 * the stored tab to Global.FnOpenPerson.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using QuaroTo;
using WellaRia;

namespace InstantHR
{
	/// <summary>
	/// Employees > Find Person: finds people by name or employee number and opens the one chosen,
	/// at the given tab or, unless that is forced, at the user's default tab for found people.
	/// </summary>
	public class frmPersonFind : Form
	{
		private TextBox txtFirstName = new TextBox();
		private TextBox txtLastName = new TextBox();
		private TextBox txtEmployeeNumber = new TextBox();
		private ListBox lstPeople = new ListBox();
		private Button btnFind = new Button();
		private Button btnOpen = new Button();
		private Button btnClose = new Button();
		private Global m_oGlobal;
		private PersonTabEnum m_iTab;

		public frmPersonFind()
		{
			Text = "Find Person";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(380, 300);
			string[] labels = { "First name:", "Last name:", "Employee #:" };
			TextBox[] boxes = { txtFirstName, txtLastName, txtEmployeeNumber };
			// Each label shares index i with its box, and each row sits 28 pixels below the last;
			// labels start 3 pixels lower than their boxes, so row 2 puts its label at y=69 and
			// its box at y=66.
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
			lstPeople.DoubleClick += new EventHandler(btnOpen_Click);
			btnFind.Text = "&Find";
			btnFind.SetBounds(295, 10, 75, 25);
			btnFind.Click += new EventHandler(btnFind_Click);
			btnOpen.Text = "&Open";
			btnOpen.SetBounds(210, 265, 75, 25);
			btnOpen.Click += new EventHandler(btnOpen_Click);
			btnClose.Text = "Close";
			btnClose.DialogResult = DialogResult.Cancel;
			btnClose.SetBounds(295, 265, 75, 25);
			Controls.AddRange(new Control[] { lstPeople, btnFind, btnOpen, btnClose });
			// Enter runs Find, not Open, and Escape closes through btnClose's Cancel result.
			AcceptButton = btnFind;
			CancelButton = btnClose;
		}

		public void ShowDialog(IWin32Window owner, Global global, bool forceDefaultTab, PersonTabEnum tab)
		{
			m_oGlobal = global;
			// When forceDefaultTab is true the passed tab is used; when it is false the user's
			// DefaultFindPersonGotoTab setting is used and tab is ignored.
			m_iTab = forceDefaultTab ? tab : global.UserSettings.DefaultFindPersonGotoTab;
			ShowDialog(owner);
		}

		private void btnFind_Click(object sender, EventArgs e)
		{
			PersonFilter filter = new PersonFilter();
			filter.FirstName = txtFirstName.Text.Trim();
			filter.LastName = txtLastName.Text.Trim();
			filter.EmployeeNumber = txtEmployeeNumber.Text.Trim();
			filter.RoleMask = PersonRoleEnum.Employee | PersonRoleEnum.Applicant | PersonRoleEnum.Recruiter
				| PersonRoleEnum.Physician | PersonRoleEnum.EmergencyContact | PersonRoleEnum.Dependent;
			PersonListItem[] people;
			// The connection is disposed before the list box is touched.
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				people = filter.List(cnn);
			}
			lstPeople.Items.Clear();
			lstPeople.Items.AddRange(people);
			// With no matches the list stays cleared and a message is shown; otherwise the first
			// item is selected, so Open works at once.
			if (people.Length == 0)
				PrisaTia.StandardMsgs.NothingMatched(this);
			else
				lstPeople.SelectedIndex = 0;
		}

		private void btnOpen_Click(object sender, EventArgs e)
		{
			// The as-cast yields null when nothing is selected, which leads to the select-one
			// prompt.
			PersonListItem person = lstPeople.SelectedItem as PersonListItem;
			if (person == null)
			{
				PrisaTia.StandardMsgs.SelectOne(this, "person");
				return;
			}
			Close();
			m_oGlobal.FnOpenPerson(person.Key, m_iTab);
		}
	}
}
