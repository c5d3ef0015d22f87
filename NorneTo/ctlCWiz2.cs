/*
 * Wizard page that shows the accrued leave types in an embedded leave-type control, where the user
 * can review, rename, add or delete them. Init gives that control the closed connection and marks
 * the page initialized, and Requery reloads its list on demand.
 */
namespace NorneTo
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using TorreRix;
	using WellaRia;
	using WelleFen;
	using PrisaTia;

	/// <summary>
	/// Summary description for ctlCWiz2.
	/// </summary>
	public class ctlCWiz2 : System.Windows.Forms.UserControl
	{
		private PrivaFen.ctlLeaveTypeP ctlLeaveTypeP1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public bool Initialized = false;

		public ctlCWiz2()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(SqlConnection closedConnection)
		{
			ctlLeaveTypeP1.Init(closedConnection);
			
			Initialized = true;
		}

		/// <summary>
		/// Only forwards to the embedded control, which gets its connection from Init, so call Init
		/// first.
		/// </summary>
		public void Requery()
		{
			ctlLeaveTypeP1.Requery();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLeaveTypeP1 = new PrivaFen.ctlLeaveTypeP();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// ctlLeaveTypeP1
			// 
			this.ctlLeaveTypeP1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlLeaveTypeP1.Location = new System.Drawing.Point(0, 72);
			this.ctlLeaveTypeP1.Name = "ctlLeaveTypeP1";
			this.ctlLeaveTypeP1.SelectedIndex = -1;
			this.ctlLeaveTypeP1.Size = new System.Drawing.Size(448, 280);
			this.ctlLeaveTypeP1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(448, 40);
			this.label1.TabIndex = 1;
			this.label1.Text = "Based on your response, the system created types of leave. Verify the types belo" +
				"w. Delete or rename any inapplicable types. Add any unlisted types. Do not add F" +
				"MLA. Click NEXT when satisfied.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(0, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Types of Accrued Leave";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlCWiz2
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label2,
																		  this.label1,
																		  this.ctlLeaveTypeP1});
			this.Name = "ctlCWiz2";
			this.Size = new System.Drawing.Size(448, 352);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
