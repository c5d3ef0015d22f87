/*
 * Shows the parent company's eight name and address fields in a dialog and writes them back when
 * Save is pressed. ShowDialog loads the record over its own connection, copies its fields into
 * m_oBoxes in s_sLabels order, and then opens the form. btnSave_Click rebuilds a record from the
 * boxes by the same indexes and updates it over a new connection. Cancel closes without writing
 * anything.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// The parent company's name and address for the EEO report (frmCompanyEEO's Parent Company
	/// button); saved on OK.
	/// </summary>
	public class frmCompanyParent : System.Windows.Forms.Form
	{
		private Global m_oGlobal;
		private TextBox[] m_oBoxes;
		private Button btnSave;
		private Button btnCancel;
		/// <summary>
		/// One label and one text box are made per entry, so this order fixes the box indexes that
		/// ShowDialog and btnSave_Click use; for example, index 5 is State.
		/// </summary>
		private static readonly string[] s_sLabels = {"Name", "Address", "Address (cont.)", "City", "County", "State", "ZIP", "Country"};

		public frmCompanyParent()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			CompanyParent parent;
			using (SqlConnection cn = global.OpenConnection())
			{
				parent = CompanyParent.Select(cn);
			}
			string[] values = {parent.Name, parent.Address, parent.AddressCont, parent.City, parent.County,
				parent.State, parent.Zip, parent.Country};
			for (int i = 0; i < values.Length; i++)
				m_oBoxes[i].Text = values[i];
			base.ShowDialog(owner);
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			CompanyParent parent = new CompanyParent();
			parent.Name = m_oBoxes[0].Text;
			parent.Address = m_oBoxes[1].Text;
			parent.AddressCont = m_oBoxes[2].Text;
			parent.City = m_oBoxes[3].Text;
			parent.County = m_oBoxes[4].Text;
			parent.State = m_oBoxes[5].Text;
			parent.Zip = m_oBoxes[6].Text;
			parent.Country = m_oBoxes[7].Text;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				parent.Update(cn);
			}
			// OK tells the caller that the record was written.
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
				m_oBoxes[i].Location = new System.Drawing.Point(112, 8 + 26 * i);
				m_oBoxes[i].MaxLength = 50;
				m_oBoxes[i].Size = new System.Drawing.Size(264, 20);
				m_oBoxes[i].TabIndex = i;
				this.Controls.Add(label);
				this.Controls.Add(m_oBoxes[i]);
			}
			this.btnSave = new Button();
			this.btnSave.Location = new System.Drawing.Point(176, 220);
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 20;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel = new Button();
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(280, 220);
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Text = "Cancel";
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.AcceptButton = this.btnSave;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(386, 252);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCompanyParent";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Parent Company";
			this.ResumeLayout(false);
		}
	}
}
