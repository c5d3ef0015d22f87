/*
 * Collects a new employee's name parts in six text boxes and inserts the employee when Save is
 * pressed. ShowDialog resets Saved before opening. Afterwards the caller reads Saved, EmployeeID
 * and GetListAs, which describe the new employee only when Saved is true. Every field is trimmed
 * before use, and the first and last names are required.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// Employees > Add Employee: the new employee's name. On Save the employee is inserted;
	/// Saved, EmployeeID and GetListAs then describe the new person.
	/// </summary>
	public class frmEmployeAdd : System.Windows.Forms.Form
	{
		private Global m_oGlobal;
		private TextBox[] m_oBoxes;
		private Button btnSave;
		private Button btnCancel;
		/// <summary>
		/// The box indexes follow this order: 1 is the first name and 3 is the last name, which
		/// GetListAs and btnSave_Click rely on.
		/// </summary>
		private static readonly string[] s_sLabels = {"Title:", "First name:", "Middle name:", "Last name:", "Suffix:", "Credentials:"};

		public bool Saved;
		/// <summary>
		/// Stays null until an insert succeeds, and then holds the ID that Employees.Insert
		/// returns.
		/// </summary>
		public NullableInt EmployeeID = new NullableInt();

		public frmEmployeAdd()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			Saved = false;
			base.ShowDialog(owner);
		}

		/// <summary>The new employee's name as lists show it (Last Suffix, First Middle).</summary>
		public string GetListAs()
		{
			// The title (box 0) and credentials (box 5) are left out of the list name.
			return People.GetListAs(m_oBoxes[1].Text.Trim(), m_oBoxes[2].Text.Trim(), m_oBoxes[3].Text.Trim(), m_oBoxes[4].Text.Trim());
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			string first = m_oBoxes[1].Text.Trim();
			string last = m_oBoxes[3].Text.Trim();
			// A name of only spaces is empty after Trim, so nothing is inserted and the form stays
			// open.
			if (first.Length == 0 || last.Length == 0)
			{
				StandardMsgs.Warn(this, "Enter the employee's first and last names.", "Add Employee");
				return;
			}
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				EmployeeID.ID = Employees.Insert(cn, m_oBoxes[0].Text.Trim(), first, m_oBoxes[2].Text.Trim(), last,
					m_oBoxes[4].Text.Trim(), m_oBoxes[5].Text.Trim());
			}
			Saved = true;
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			m_oBoxes = new TextBox[s_sLabels.Length];
			for (int i = 0; i < s_sLabels.Length; i++)
			{
				Label label = new Label();
				label.Location = new System.Drawing.Point(8, 11 + 26 * i);
				label.Size = new System.Drawing.Size(96, 16);
				label.Text = s_sLabels[i];
				m_oBoxes[i] = new TextBox();
				m_oBoxes[i].Location = new System.Drawing.Point(104, 8 + 26 * i);
				m_oBoxes[i].MaxLength = 50;
				m_oBoxes[i].Size = new System.Drawing.Size(224, 20);
				m_oBoxes[i].TabIndex = i;
				this.Controls.Add(label);
				this.Controls.Add(m_oBoxes[i]);
			}
			this.btnSave = new Button();
			this.btnSave.Location = new System.Drawing.Point(128, 168);
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 10;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel = new Button();
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(232, 168);
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.AcceptButton = this.btnSave;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 200);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEmployeAdd";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Add Employee";
			this.ResumeLayout(false);
		}
	}
}
