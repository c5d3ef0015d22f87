/*
 * Lets the user choose which of two twice-monthly pay periods a tour of duty counts in, and passes
 * the choice back through the ref parameter. ShowDialog builds the form, checks the button
 * matching the incoming option, and enables the buttons only for a twice-monthly payroll. It then
 * reports whether OK produced a different value.
 */
using System.Windows.Forms;
using WellaRia;

namespace NorneTo
{
	/// <summary>
	/// Tour of duty option: whether a tour of duty that spans two twice-monthly pay periods counts
	/// in the first or the second. The choice applies only to a twice-monthly payroll.
	/// </summary>
	public class frmTODOption : System.Windows.Forms.Form
	{
		private Label label1;
		private RadioButton radFirst;
		private RadioButton radSecond;
		private Button btnOK;
		private Button btnCancel;

		public frmTODOption()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns true when the user chose OK with another option than the one passed in.
		/// </summary>
		public static bool ShowDialog(IWin32Window owner, string connectionString, bool twiceMonthly, ref TODOptionEnum option)
		{
			using (frmTODOption frm = new frmTODOption())
			{
				frm.radFirst.Checked = option == TODOptionEnum.FirstPeriod;
				frm.radSecond.Checked = option == TODOptionEnum.SecondPeriod;
				frm.radFirst.Enabled = twiceMonthly;
				frm.radSecond.Enabled = twiceMonthly;
				// Cancel returns here, before option is touched.
				if (frm.ShowDialog(owner) != DialogResult.OK)
					return false;
				// If neither button is checked, the result is FirstPeriod.
				TODOptionEnum chosen = frm.radSecond.Checked ? TODOptionEnum.SecondPeriod : TODOptionEnum.FirstPeriod;
				bool changed = chosen != option;
				option = chosen;
				return changed;
			}
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.radFirst = new RadioButton();
			this.radSecond = new RadioButton();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(328, 44);
			this.label1.Text = "With a twice-monthly payroll, a tour of duty that spans two pay periods counts in:";
			this.radFirst.Location = new System.Drawing.Point(16, 56);
			this.radFirst.Name = "radFirst";
			this.radFirst.Size = new System.Drawing.Size(312, 24);
			this.radFirst.TabIndex = 0;
			this.radFirst.Text = "the first pay period";
			this.radSecond.Location = new System.Drawing.Point(16, 80);
			this.radSecond.Name = "radSecond";
			this.radSecond.Size = new System.Drawing.Size(312, 24);
			this.radSecond.TabIndex = 1;
			this.radSecond.Text = "the second pay period";
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(136, 112);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(240, 112);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(344, 144);
			this.Controls.AddRange(new Control[] {this.label1, this.radFirst, this.radSecond, this.btnOK, this.btnCancel});
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmTODOption";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Tour of Duty";
			this.ResumeLayout(false);
		}
	}
}
