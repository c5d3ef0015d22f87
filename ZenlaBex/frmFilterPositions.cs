/*
 * Base dialog for position reports. ShowDialog stores the Global, fills the status list with an
 * "<Any Status>" entry and opens modally. Preview then calls the virtual OpenReport, which does
 * nothing here, so each subclass reads StatusID and builds its own report.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using TorvaTor;
using GalneTec;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Base dialog for position reports. It holds the status filter and the Preview button, and
	/// subclasses build the report in OpenReport.
	/// </summary>
	public class frmFilterPositions : Form
	{
		// Designer
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Its DialogResult is Cancel, so clicking it closes the modal dialog without calling
		/// OpenReport.
		/// </summary>
		private Button btnCancel;
		private Button btnPreview;
		protected SelriVel.ctlSelectPositionStatus ctlStatusID;
		protected Label label1;
		protected Global m_oGlobal;

		public frmFilterPositions() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// m_oGlobal must be set before the dialog shows, because OpenReport overrides open their
		/// connection through it.
		/// </summary>
		public virtual void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			ctlStatusID.Init(global);
			ctlStatusID.Requery("<Any Status>");
 			base.ShowDialog(owner);
		}

		public NullableInt StatusID
		{
			get { return ctlStatusID.SelectedID; }
		}

		private void btnPreview_Click(object sender, EventArgs e)
		{
			// The dialog stays open unless the override calls Close.
			this.OpenReport();
		}

		// *** Intentionally left blank ***
		protected virtual void OpenReport()
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) if (components != null) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.ctlStatusID = new SelriVel.ctlSelectPositionStatus();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(248, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 101;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(144, 40);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 100;
			this.btnPreview.Text = "&Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// ctlStatusID
			// 
			this.ctlStatusID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlStatusID.Location = new System.Drawing.Point(144, 8);
			this.ctlStatusID.Name = "ctlStatusID";
			this.ctlStatusID.SelectedIndex = -1;
			this.ctlStatusID.SelectedInt = 0;
			this.ctlStatusID.Size = new System.Drawing.Size(200, 21);
			this.ctlStatusID.TabIndex = 10;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 21);
			this.label1.TabIndex = 102;
			this.label1.Text = "List Positions with Status";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmFilterPositions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(354, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.label1,
																		   this.ctlStatusID,
																		   this.btnCancel,
																		   this.btnPreview});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterPositions";
			this.ShowInTaskbar = false;
			this.Text = "frmFilterPositionscs";
			this.ResumeLayout(false);

		}
	}
}
