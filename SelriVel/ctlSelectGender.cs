using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectGender.
	/// </summary>
	public class ctlSelectGender : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Gender picker with only two fixed entries, so index 0 means male and index 1 means
		/// female.
		/// </summary>
		private System.Windows.Forms.ComboBox comboBox1;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TextBox txtPermissionDenied;
		public event System.EventHandler SelectionChangeCommitted
		{
			// Handlers are wrapped in a new delegate on both add and remove; delegate equality
			// still lets the remove match the add.
			add { comboBox1.SelectionChangeCommitted += new EventHandler(value); }
			remove { comboBox1.SelectionChangeCommitted -= new EventHandler(value); }		
		}


		public ctlSelectGender()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.txtPermissionDenied = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Items.AddRange(new object[] {
														   "Male",
														   "Female"});
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(176, 21);
			this.comboBox1.TabIndex = 0;
			// 
			// txtPermissionDenied
			// 
			this.txtPermissionDenied.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.txtPermissionDenied.BackColor = System.Drawing.SystemColors.Control;
			this.txtPermissionDenied.Enabled = false;
			this.txtPermissionDenied.Name = "txtPermissionDenied";
			this.txtPermissionDenied.Size = new System.Drawing.Size(176, 20);
			this.txtPermissionDenied.TabIndex = 1;
			this.txtPermissionDenied.Text = "Permission Denied";
			// 
			// ctlSelectGender
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.comboBox1,
																		  this.txtPermissionDenied});
			this.Name = "ctlSelectGender";
			this.Size = new System.Drawing.Size(176, 21);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Set the user's permissions to this control.
		/// Not that this control cannot be 'hidden' and still keep the same layout.
		/// Hiding this control means to show a text box with 'Permission Denied'
		/// written in it.
		/// </summary>
		public void SetPermission(WelleFen.ReadWriteEnum permission)
		{
			// With no permission the combo is swapped for a disabled text box of the same size, so
			// the layout does not shift.
			if (permission == WelleFen.ReadWriteEnum.None)
			{
				txtPermissionDenied.Visible = true;
				comboBox1.Visible = false;
			}
			else
			{
				txtPermissionDenied.Visible = false;
				comboBox1.Visible = true;
				// Read-only permission shows the value but disables the combo.
				comboBox1.Enabled = ((permission & WelleFen.ReadWriteEnum.Write) != 0);
			}
		}

		public bool Male
		{
			get
			{
				// With no selection (index -1) this reads as false, the same as female.
				return (comboBox1.SelectedIndex == 0);
			}
			set
			{
				if (value)
					comboBox1.SelectedIndex = 0;
				else
					comboBox1.SelectedIndex = 1;
			}
		}
	}
}
