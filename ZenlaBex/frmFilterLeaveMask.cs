/*
 * Base modal filter dialog for leave analysis reports. ShowDialog stores the Global, fills the
 * leave-type checklist from the mask saved in user settings, then runs modally. Preview calls the
 * overridable OpenReport, which does nothing here, so each subclass supplies the query and the
 * report.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using PrisaTia;
using WelleFen;
using SelriVel;

namespace ZenlaBex
{
	public class frmFilterLeaveMask : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code
		protected System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Button btnPreview;
		protected ctlLeaveCategoryMask2 ctlTypeMask;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.CheckBox chkOngoing;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only by ShowDialog(owner, global); the OpenReport overrides use it for the
		/// connection and the user settings, so the dialog must be opened through that overload.
		/// </summary>
		protected Global m_oGlobal;

		public frmFilterLeaveMask()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public virtual void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			ctlTypeMask.Init(m_oGlobal, TriState.Null);
			// The saved mask preselects leave types; the subclasses write it back only after a
			// report has been shown.
			ctlTypeMask.Requery(m_oGlobal.UserSettings.AnalysisTypeMask);
			// All set-up comes first because base.ShowDialog blocks until the dialog closes.
			base.ShowDialog(owner);
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			OpenReport();
		}

		/// <summary>
		/// Empty hook: Preview has no effect unless a subclass overrides this.
		/// </summary>
		protected virtual void OpenReport()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFilterLeaveMask));
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.ctlTypeMask = new SelriVel.ctlLeaveCategoryMask2();
			this.label2 = new System.Windows.Forms.Label();
			this.chkOngoing = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(280, 176);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 101;
			this.btnCancel.Text = "Ca&ncel";
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(176, 176);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 100;
			this.btnPreview.Text = "&Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// ctlTypeMask
			// 
			this.ctlTypeMask.Location = new System.Drawing.Point(8, 56);
			this.ctlTypeMask.Name = "ctlTypeMask";
			this.ctlTypeMask.Size = new System.Drawing.Size(368, 112);
			this.ctlTypeMask.TabIndex = 11;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(248, 16);
			this.label2.TabIndex = 10;
			this.label2.Text = "Check the types of leave to include.";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkOngoing
			// 
			this.chkOngoing.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkOngoing.Location = new System.Drawing.Point(8, 8);
			this.chkOngoing.Name = "chkOngoing";
			this.chkOngoing.Size = new System.Drawing.Size(312, 24);
			this.chkOngoing.TabIndex = 9;
			this.chkOngoing.Text = "Only include employees with an ongoing condition";
			// 
			// frmFilterLeaveMask
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(384, 206);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkOngoing,
																		  this.label2,
																		  this.ctlTypeMask,
																		  this.btnCancel,
																		  this.btnPreview});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterLeaveMask";
			this.ShowInTaskbar = false;
			this.Text = "Lost Time Analysis";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
