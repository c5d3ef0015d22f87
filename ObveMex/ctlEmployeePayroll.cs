/*
 * Shows the withholding fields and reports only edits made by the user. m_fLoading is raised while
 * the filing status list is filled and inside every property setter, and HandleDirty ignores
 * change events while it is set. SetPermission hides the group without read rights and locks it
 * without write rights.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// An employee's tax withholding on the person window: filing status, federal income tax
	/// exemptions and the payroll delay in pay periods. Values set from code do not mark it
	/// dirty; the first change by the user raises DirtyRaised.
	/// </summary>
	public class ctlEmployeePayroll : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox gbWithholding;
		private System.Windows.Forms.Label lblFilingStatus;
		private PrisaTia.ctlAxCombo ctlFilingStatus;
		private System.Windows.Forms.Label lblExemptions;
		private System.Windows.Forms.NumericUpDown nudExemptions;
		private System.Windows.Forms.Label lblDelay;
		private System.Windows.Forms.NumericUpDown nudDelay;
		private System.ComponentModel.Container components = null;
		private bool m_fLoading;

		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlEmployeePayroll()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills the filing status choices over a connection of its own.
		/// </summary>
		public void InitWithClosedConnection(QuaroTo.Global global)
		{
			m_fLoading = true;
			using (SqlConnection connection = global.OpenConnection())
			{
				ctlFilingStatus.Clear();
				ctlFilingStatus.AddItems(FilingStatuses.List(connection));
			}
			m_fLoading = false;
		}

		public void SetPermission(ReadWriteEnum permission)
		{
			gbWithholding.Visible = (permission & ReadWriteEnum.Read) != 0;
			gbWithholding.Enabled = (permission & ReadWriteEnum.Write) != 0;
		}

		public int FilingStatusID
		{
			get { return ctlFilingStatus.SelectedInt; }
			// SelectionChangeCommitted does not fire on a change made from code, but the flag is
			// set here as well.
			set { m_fLoading = true; ctlFilingStatus.SelectedInt = value; m_fLoading = false; }
		}

		public int FITExemptions
		{
			get { return (int)PrisaTia.ctlAxNUD.ValueShown(nudExemptions); }
			// Setting a value outside the picker's range of 0 to 99 throws rather than clamping.
			set { m_fLoading = true; nudExemptions.Value = value; m_fLoading = false; }
		}

		public int PayrollDelay
		{
			get { return (int)PrisaTia.ctlAxNUD.ValueShown(nudDelay); }
			set { m_fLoading = true; nudDelay.Value = value; m_fLoading = false; }
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			// Example: a property setter that changes nudDelay fires ValueChanged while m_fLoading
			// is true, so nothing is marked.
			if (m_fLoading)
				return;
			// Only the change from clean to dirty is reported.
			bool wasDirty = Dirty;
			Dirty = true;
			// Each picker fires both ValueChanged and TextChanged. The wasDirty test keeps this to
			// one DirtyRaised.
			if (!wasDirty && DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.gbWithholding = new System.Windows.Forms.GroupBox();
			this.lblFilingStatus = new System.Windows.Forms.Label();
			this.ctlFilingStatus = new PrisaTia.ctlAxCombo();
			this.lblExemptions = new System.Windows.Forms.Label();
			this.nudExemptions = new System.Windows.Forms.NumericUpDown();
			this.lblDelay = new System.Windows.Forms.Label();
			this.nudDelay = new System.Windows.Forms.NumericUpDown();
			this.gbWithholding.SuspendLayout();
			this.SuspendLayout();
			// 
			// gbWithholding
			// 
			this.gbWithholding.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblFilingStatus, this.ctlFilingStatus, this.lblExemptions, this.nudExemptions, this.lblDelay, this.nudDelay});
			this.gbWithholding.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbWithholding.Name = "gbWithholding";
			this.gbWithholding.Text = "Withholding";
			// 
			// lblFilingStatus
			// 
			this.lblFilingStatus.Location = new System.Drawing.Point(8, 16);
			this.lblFilingStatus.Size = new System.Drawing.Size(136, 21);
			this.lblFilingStatus.Text = "Filing Status";
			this.lblFilingStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlFilingStatus
			// 
			this.ctlFilingStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlFilingStatus.Location = new System.Drawing.Point(144, 16);
			this.ctlFilingStatus.Name = "ctlFilingStatus";
			this.ctlFilingStatus.Size = new System.Drawing.Size(160, 21);
			this.ctlFilingStatus.TabIndex = 0;
			this.ctlFilingStatus.SelectionChangeCommitted += new System.EventHandler(this.HandleDirty);
			// 
			// lblExemptions
			// 
			this.lblExemptions.Location = new System.Drawing.Point(8, 40);
			this.lblExemptions.Size = new System.Drawing.Size(136, 21);
			this.lblExemptions.Text = "Federal Exemptions";
			this.lblExemptions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudExemptions
			// 
			this.nudExemptions.Location = new System.Drawing.Point(144, 40);
			this.nudExemptions.Maximum = 99;
			this.nudExemptions.Name = "nudExemptions";
			this.nudExemptions.Size = new System.Drawing.Size(56, 20);
			this.nudExemptions.TabIndex = 1;
			this.nudExemptions.ValueChanged += new System.EventHandler(this.HandleDirty);
			this.nudExemptions.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDelay
			// 
			this.lblDelay.Location = new System.Drawing.Point(8, 64);
			this.lblDelay.Size = new System.Drawing.Size(136, 21);
			this.lblDelay.Text = "Payroll Delay (periods)";
			this.lblDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudDelay
			// 
			this.nudDelay.Location = new System.Drawing.Point(144, 64);
			this.nudDelay.Maximum = 99;
			this.nudDelay.Name = "nudDelay";
			this.nudDelay.Size = new System.Drawing.Size(56, 20);
			this.nudDelay.TabIndex = 2;
			this.nudDelay.ValueChanged += new System.EventHandler(this.HandleDirty);
			this.nudDelay.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// ctlEmployeePayroll
			// 
			this.Controls.Add(this.gbWithholding);
			this.Name = "ctlEmployeePayroll";
			this.Size = new System.Drawing.Size(312, 96);
			this.gbWithholding.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
