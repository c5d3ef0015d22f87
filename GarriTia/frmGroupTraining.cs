/*
 * Records one training course for every checked employee in a single database transaction. Callers
 * use the ShowDialog overload taking a Global. It stores the Global, sets up and fills the
 * training picker and the employee list on one short-lived connection, then shows the form.
 * btnOK_Click checks the input and builds one PersonXTraining from the date and hours controls. It
 * inserts that record once per checked employee and commits only if every insert succeeds.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace GarriTia
{
	/// <summary>
	/// Records one training course (the older training engine) for several employees at once:
	/// each checked employee gets a training record with the same dates and hours.
	/// </summary>
	public class frmGroupTraining : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblTraining;
		private SelriVel.ctlSelectTraining ctlTraining;
		private System.Windows.Forms.Label lblBegan;
		private System.Windows.Forms.DateTimePicker dtpBegan;
		private System.Windows.Forms.Label lblCompleted;
		private System.Windows.Forms.DateTimePicker dtpCompleted;
		private System.Windows.Forms.Label lblHours;
		private System.Windows.Forms.NumericUpDown nudHours;
		private System.Windows.Forms.CheckedListBox lstEmployees;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set by ShowDialog so btnOK_Click can open its own connection later.
		/// </summary>
		private QuaroTo.Global m_oGlobal;

		public frmGroupTraining()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;
			ctlTraining.Init(global);
			using (SqlConnection conn = global.OpenConnection())
			{
				ctlTraining.Requery(conn, NullableInt.Null, "");
				lstEmployees.Items.AddRange(Employees.List(conn, TriState.True));
			}
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Nothing is written unless a training and at least one employee are chosen; the
			// dialog stays open.
			if (ctlTraining.SelectedID.IsNull || lstEmployees.CheckedItems.Count == 0)
			{
				StandardMsgs.Inform(this, "Select the training and the employees who took it.", "Group Training");
				return;
			}
			// One object serves every insert; only the employee key passed to Insert differs from
			// row to row.
			PersonXTraining training = new PersonXTraining();
			training.TrainingID = ctlTraining.SelectedInt;
			// Taking .Date drops the time of day the picker carries.
			training.Began = dtpBegan.Value.Date;
			// An unchecked completion date leaves the training incomplete.
			if (dtpCompleted.Checked)
				training.Completed = new NullableDate(dtpCompleted.Value.Date);
			training.Hours = ctlAxNUD.ValueShown(nudHours);
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = conn.BeginTransaction();
				try
				{
					foreach (IListItem employee in lstEmployees.CheckedItems)
						PersonXTrainings.Insert(transaction, training, employee.Key);
					transaction.Commit();
				}
				catch
				{
					// A failed rollback is swallowed so the original exception is the one
					// rethrown; with no commit, either every checked employee gets the record or
					// none does.
					try { transaction.Rollback(); }
					catch { }
					throw;
				}
			}
			// Reached only after Commit; any exception skips this, so the form stays open.
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblTraining = new System.Windows.Forms.Label();
			this.ctlTraining = new SelriVel.ctlSelectTraining();
			this.lblBegan = new System.Windows.Forms.Label();
			this.dtpBegan = new System.Windows.Forms.DateTimePicker();
			this.lblCompleted = new System.Windows.Forms.Label();
			this.dtpCompleted = new System.Windows.Forms.DateTimePicker();
			this.lblHours = new System.Windows.Forms.Label();
			this.nudHours = new System.Windows.Forms.NumericUpDown();
			this.lstEmployees = new System.Windows.Forms.CheckedListBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudHours)).BeginInit();
			this.SuspendLayout();
			this.lblTraining.Location = new System.Drawing.Point(8, 11);
			this.lblTraining.Size = new System.Drawing.Size(80, 16);
			this.lblTraining.Text = "Training:";
			this.ctlTraining.Location = new System.Drawing.Point(88, 8);
			this.ctlTraining.Name = "ctlTraining";
			this.ctlTraining.Size = new System.Drawing.Size(280, 21);
			this.ctlTraining.TabIndex = 0;
			this.lblBegan.Location = new System.Drawing.Point(8, 39);
			this.lblBegan.Size = new System.Drawing.Size(80, 16);
			this.lblBegan.Text = "Began:";
			this.dtpBegan.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpBegan.Location = new System.Drawing.Point(88, 36);
			this.dtpBegan.Name = "dtpBegan";
			this.dtpBegan.Size = new System.Drawing.Size(104, 20);
			this.dtpBegan.TabIndex = 1;
			this.lblCompleted.Location = new System.Drawing.Point(200, 39);
			this.lblCompleted.Size = new System.Drawing.Size(64, 16);
			this.lblCompleted.Text = "Completed:";
			this.dtpCompleted.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpCompleted.Location = new System.Drawing.Point(264, 36);
			this.dtpCompleted.Name = "dtpCompleted";
			this.dtpCompleted.ShowCheckBox = true;
			this.dtpCompleted.Size = new System.Drawing.Size(104, 20);
			this.dtpCompleted.TabIndex = 2;
			this.lblHours.Location = new System.Drawing.Point(8, 67);
			this.lblHours.Size = new System.Drawing.Size(80, 16);
			this.lblHours.Text = "Hours:";
			this.nudHours.DecimalPlaces = 2;
			this.nudHours.Location = new System.Drawing.Point(88, 64);
			this.nudHours.Maximum = new decimal(new int[] {9999, 0, 0, 0});
			this.nudHours.Name = "nudHours";
			this.nudHours.Size = new System.Drawing.Size(72, 20);
			this.nudHours.TabIndex = 3;
			this.lstEmployees.CheckOnClick = true;
			this.lstEmployees.Location = new System.Drawing.Point(8, 96);
			this.lstEmployees.Name = "lstEmployees";
			this.lstEmployees.Size = new System.Drawing.Size(360, 244);
			this.lstEmployees.TabIndex = 4;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(168, 352);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "Record";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(272, 352);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(376, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnCancel, this.btnOK, this.lstEmployees, this.nudHours, this.lblHours, this.dtpCompleted, this.lblCompleted,
				this.dtpBegan, this.lblBegan, this.ctlTraining, this.lblTraining});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmGroupTraining";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Record Group Training";
			((System.ComponentModel.ISupportInitialize)(this.nudHours)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
