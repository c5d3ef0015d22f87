/*
 * Shows three radio buttons for choosing a group HSA action and exposes the choice through Action
 * as a GroupHSAActionEnum. Reimburse starts checked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace TalriRex
{
	public class ctlHRAs0function : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.RadioButton radHSAcredit;
		private System.Windows.Forms.RadioButton radReimburse;
		private System.Windows.Forms.RadioButton radEdit;
		private System.ComponentModel.Container components = null;

		public ctlHRAs0function()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public GroupHSAActionEnum Action
		{
			get
			{
				// Reimburse is checked first and Edit second, so the order of the tests settles
				// the result.
				if (radReimburse.Checked)
					return GroupHSAActionEnum.Reimburse;

				if (radEdit.Checked)
					return GroupHSAActionEnum.Edit;

				// When neither Reimburse nor Edit is checked, the result is NewEntry, whether or
				// not radHSAcredit is checked.
				return GroupHSAActionEnum.NewEntry;
			}
			set
			{
				// Any value other than Reimburse or Edit, such as NewEntry, checks radHSAcredit.
				// All three buttons sit in groupBox1, so checking one clears the others.
				if (value==GroupHSAActionEnum.Reimburse)
					radReimburse.Checked=true;
				else 
					if (value==GroupHSAActionEnum.Edit)
					radEdit.Checked=true;
				else
					radHSAcredit.Checked=true;
			}
		}

		#region Component Designer generated code
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Normal Designer code
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radHSAcredit = new System.Windows.Forms.RadioButton();
			this.radReimburse = new System.Windows.Forms.RadioButton();
			this.radEdit = new System.Windows.Forms.RadioButton();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radEdit,
																					this.radReimburse,
																					this.radHSAcredit});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(336, 112);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Group HSA actions";
			// 
			// radHSAcredit
			// 
			this.radHSAcredit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radHSAcredit.Location = new System.Drawing.Point(8, 56);
			this.radHSAcredit.Name = "radHSAcredit";
			this.radHSAcredit.Size = new System.Drawing.Size(320, 24);
			this.radHSAcredit.TabIndex = 20;
			this.radHSAcredit.Text = "Enter a new HSA credit (or expense) for several employees";
			// 
			// radReimburse
			// 
			this.radReimburse.Checked = true;
			this.radReimburse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radReimburse.Location = new System.Drawing.Point(8, 32);
			this.radReimburse.Name = "radReimburse";
			this.radReimburse.Size = new System.Drawing.Size(192, 24);
			this.radReimburse.TabIndex = 10;
			this.radReimburse.TabStop = true;
			this.radReimburse.Text = "Reimburse several employees";
			// 
			// radEdit
			// 
			this.radEdit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEdit.Location = new System.Drawing.Point(8, 80);
			this.radEdit.Name = "radEdit";
			this.radEdit.Size = new System.Drawing.Size(232, 24);
			this.radEdit.TabIndex = 30;
			this.radEdit.Text = "Edit HSA entries for several employees";
			// 
			// ctlHRAs0function
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox1});
			this.Name = "ctlHRAs0function";
			this.Size = new System.Drawing.Size(336, 112);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
