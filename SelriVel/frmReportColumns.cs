/*
 * ShowDialog keeps the selections and loads them, with the report's columns, into the choose
 * control, which holds all edits until the dialog closes. Only OK copies the three ID sets back.
 */
using System;
using System.Windows.Forms;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Chooses a report's columns, its sort columns and which of those sort descending. OK writes
	/// the choice into the selections passed in; Cancel leaves them as they were.
	/// </summary>
	public class frmReportColumns : System.Windows.Forms.Form
	{
		private ctlReportColumnsChoose ctlChoose;
		private Button btnOK;
		private Button btnCancel;
		private ReportColumnSelections m_oSelections;
		private System.ComponentModel.Container components = null;

		public frmReportColumns()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, ReportColumnCollection reportColumns, ReportColumnSelections selections)
		{
			m_oSelections = selections;
			ctlChoose.Requery(reportColumns, selections);
			base.ShowDialog(owner);
		}

		/// <summary>
		/// Cancel has no handler, so it closes without writing any of the three sets.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			m_oSelections.SelectedColumnIDs = ctlChoose.GetSelectedColumnIDs();
			m_oSelections.SortColumnIDs = ctlChoose.GetSortColumnIDs();
			m_oSelections.DescColumnIDs = ctlChoose.GetDescendingColumnIDs();
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The client size follows the choose control, 16 px wider and 48 px taller. Both buttons
		/// are 96 px wide and sit 8 px from the bottom, with OK at width - 208 and Cancel at width
		/// - 104.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlChoose = new SelriVel.ctlReportColumnsChoose();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.ctlChoose.Location = new System.Drawing.Point(8, 8);
			this.ctlChoose.Name = "ctlChoose";
			this.ctlChoose.TabIndex = 0;
			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(this.ctlChoose.Width + 16, this.ctlChoose.Height + 48);
			this.btnOK.SetBounds(this.ClientSize.Width - 208, this.ClientSize.Height - 32, 96, 24);
			this.btnCancel.SetBounds(this.ClientSize.Width - 104, this.ClientSize.Height - 32, 96, 24);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.ctlChoose, this.btnOK, this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmReportColumns";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Report Columns";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
