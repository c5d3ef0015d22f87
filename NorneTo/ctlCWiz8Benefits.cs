/*
 * A wizard page that shows an instruction note above a benefits list. Init binds the list to the
 * shared global object and loads it, while Requery changes only the visibility of one of the
 * list's buttons.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NorneTo
{
	/// <summary>
	/// Summary description for ctlCWiz8Benefits.
	/// </summary>
	public class ctlCWiz8Benefits : System.Windows.Forms.UserControl
	{
		private TalriRex.ctlBenefits ctlBenefits1;
		private System.Windows.Forms.Label label2;
		private PrisaTia.ctlAxNote ctlAxNote1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set to true only at the end of Init, after the list has been bound and loaded; nothing
		/// in this class sets it back to false.
		/// </summary>
		public bool Initialized = false;

		public ctlCWiz8Benefits()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			this.ctlBenefits1.Init(global);
			this.ctlBenefits1.Requery();
			this.Initialized = true;

		}
		/// <summary>
		/// Reloads nothing; the flag is passed straight to the visibility of the list's TDRP
		/// button.
		/// </summary>
		public void Requery(bool showTDRPButton)
		{
			this.ctlBenefits1.TDRPButtonVisible = showTDRPButton;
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
			this.ctlBenefits1 = new TalriRex.ctlBenefits();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlAxNote1 = new PrisaTia.ctlAxNote();
			this.SuspendLayout();
			// 
			// ctlBenefits1
			// 
			this.ctlBenefits1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlBenefits1.Location = new System.Drawing.Point(8, 72);
			this.ctlBenefits1.Name = "ctlBenefits1";
			this.ctlBenefits1.SelectedIndex = -1;
			this.ctlBenefits1.Size = new System.Drawing.Size(424, 336);
			this.ctlBenefits1.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Benefits";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlAxNote1
			// 
			this.ctlAxNote1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlAxNote1.Lines = new string[] {
													 "Which of the following benefits does your company offer? Delete or rename any ina" +
														 "pplicable benefits. Add any unlisted benefits. Click NEXT when you are satisfied" +
														 "."};
			this.ctlAxNote1.Location = new System.Drawing.Point(8, 0);
			this.ctlAxNote1.Name = "ctlAxNote1";
			this.ctlAxNote1.Size = new System.Drawing.Size(424, 48);
			this.ctlAxNote1.TabIndex = 0;
			// 
			// ctlCWiz8Benefits
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlAxNote1,
																		  this.label2,
																		  this.ctlBenefits1});
			this.Name = "ctlCWiz8Benefits";
			this.Size = new System.Drawing.Size(440, 408);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
