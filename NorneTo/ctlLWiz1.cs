/*
 * Wraps a leave-types list control under an instruction label. Init hands the connection to the
 * child and clears Requeried. Requery loads the child's list and sets the flag, so Requeried
 * records whether a load has run since the last Init.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using TorreRix;
using GarriTia;
using PrivaFen;

namespace NorneTo
{
	/// <summary>
	/// Wizard page for verifying leave types.
	/// </summary>
	public class ctlLWiz1 : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private PrivaFen.ctlLeaveTypes ctlLeaveTypes1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Lets the host load the list only once, on first display, instead of on every visit.
		/// </summary>
		public bool Requeried;

		public void Requery()
		{
			ctlLeaveTypes1.Requery();
			// This is set after the child's Requery returns, so a load that throws leaves the flag
			// false.
			Requeried = true;
		}

		public ctlLWiz1() 
		{
			InitializeComponent();
		}

		/// <summary>
		/// Resets Requeried so a new connection forces a fresh load on the next visit.
		/// </summary>
		public void Init(System.Data.SqlClient.SqlConnection closedConnection)
		{
			ctlLeaveTypes1.Init(closedConnection);
			Requeried = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.ctlLeaveTypes1 = new PrivaFen.ctlLeaveTypes();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlLeaveTypes1
			// 
			this.ctlLeaveTypes1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlLeaveTypes1.Location = new System.Drawing.Point(0, 32);
			this.ctlLeaveTypes1.Name = "ctlLeaveTypes1";
			this.ctlLeaveTypes1.SelectedIndex = -1;
			this.ctlLeaveTypes1.Size = new System.Drawing.Size(464, 240);
			this.ctlLeaveTypes1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(464, 32);
			this.label1.TabIndex = 2;
			this.label1.Text = "Verify the types below. Delete or rename any inapplicable types. Add any unlisted" +
				" types. Do not add FMLA. Click NEXT when satisfied.";
            				this.Controls.AddRange(new System.Windows.Forms.Control[] {												   this.label1, 
			 this.ctlLeaveTypes1});
			this.Name = "ctlLWiz1";
			this.Size = new System.Drawing.Size(464, 272);
			this.ResumeLayout(false);

		}
	}
}
