/*
 * Collects a leave plan's name, description and FTE in a modal dialog. The caller sets and reads
 * the three properties, which pass straight through to the controls. The dialog closes with OK
 * only after btnOK_Click finds a non-blank name; Cancel closes it through the button's
 * DialogResult with no check.
 */
using System.Windows.Forms;
using PrisaTia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Asks for the name, description and FTE of a new or copied leave plan. OK needs a name.
	/// </summary>
	public class frmLeavePlanName : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtPlan;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtDescription;
		private PrivaFen.ctlLeavePlanFTE ctlFTE;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmLeavePlanName()
		{
			InitializeComponent();
			// Starts the FTE at 1, so a caller that never sets FTE reads 1 back.
			ctlFTE.FTE = 1;
		}

		public string Plan
		{
			// Trimmed, so a name made only of spaces counts as empty in btnOK_Click.
			get { return txtPlan.Text.Trim(); }
			set { txtPlan.Text = value; }
		}

		public string Description
		{
			get { return txtDescription.Text; }
			set { txtDescription.Text = value; }
		}

		public decimal FTE
		{
			get { return ctlFTE.FTE; }
			set { ctlFTE.FTE = value; }
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (Plan.Length == 0)
			{
				StandardMsgs.Inform(this, "Enter a name for the leave plan.", "Name Required");
				txtPlan.Focus();
				return;
			}
			// The dialog closes here only because btnOK has no DialogResult of its own, so an
			// empty name keeps it open.
			DialogResult = DialogResult.OK;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtPlan = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtDescription = new System.Windows.Forms.TextBox();
			this.ctlFTE = new PrivaFen.ctlLeavePlanFTE();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.Text = "&Plan";
			// 
			// txtPlan
			// 
			this.txtPlan.Location = new System.Drawing.Point(96, 8);
			this.txtPlan.MaxLength = 50;
			this.txtPlan.Name = "txtPlan";
			this.txtPlan.Size = new System.Drawing.Size(312, 20);
			this.txtPlan.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 16);
			this.label2.Text = "&Description";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(96, 36);
			this.txtDescription.MaxLength = 4000;
			this.txtDescription.Multiline = true;
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(312, 64);
			this.txtDescription.TabIndex = 1;
			// 
			// ctlFTE
			// 
			this.ctlFTE.Location = new System.Drawing.Point(8, 108);
			this.ctlFTE.Name = "ctlFTE";
			this.ctlFTE.Size = new System.Drawing.Size(216, 24);
			this.ctlFTE.TabIndex = 2;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(208, 144);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "&OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(312, 144);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "&Cancel";
			// 
			// frmLeavePlanName
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(416, 176);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnCancel,
																		  this.btnOK,
																		  this.ctlFTE,
																		  this.txtDescription,
																		  this.label2,
																		  this.txtPlan,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLeavePlanName";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Leave Plan";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
