/*
 * Shows a duration in hours, to two decimal places and up to 9999, in an up-down box, and gives
 * callers that duration in whole seconds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelriVel
{
	/// <summary>
	/// Summary description for CtlSelectHours.
	/// </summary>
	public class ctlSelectHours : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Forwards to the box's TextChanged, so handlers run whenever the shown text changes,
		/// including while the user types.
		/// </summary>
		public event System.EventHandler ValueChanged
		{
			add { numericUpDown1.TextChanged += new System.EventHandler(value); }
			remove { numericUpDown1.TextChanged -= new System.EventHandler(value); }
		}

		public ctlSelectHours()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public int Seconds
		{
			// Hours times 3600, truncated toward zero: 1.5 hours gives 5400 and 0.01 hours gives
			// 36.
			get { return (int) (numericUpDown1.Value * 3600); }
			// The box rejects a value above 35,996,400 seconds (9999 hours) or below zero.
			set { numericUpDown1.Value = (decimal) value / 3600; }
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
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			this.SuspendLayout();
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.numericUpDown1.DecimalPlaces = 2;
			this.numericUpDown1.Maximum = new System.Decimal(new int[] {
																		   9999, 
																		   0, 
																		   0, 
																		   0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.Size = new System.Drawing.Size(152, 26);
			this.numericUpDown1.TabIndex = 2;
			this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// ctlSelectHours
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.numericUpDown1});
			this.Name = "ctlSelectHours";
			this.Size = new System.Drawing.Size(152, 24);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
