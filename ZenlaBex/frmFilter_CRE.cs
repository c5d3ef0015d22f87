/*
 * Filter form that adds an employee picker and its label at the top, above the column and output
 * controls inherited from frmFilter_CR. It holds no filter logic of its own, only layout and
 * disposal of its designer container.
 */
namespace ZenlaBex
{
	using System.Data.Sql;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Windows.Forms;

	using WelleFen;
	using QuaroTo;
	using WellaRia;
	using SelriVel;
	
	/// <summary>
	/// Report Filter form.
	/// </summary>
	public class frmFilter_CRE : frmFilter_CR
	{
		/// <summary>
		/// Person selection.
		/// </summary>
		protected ctlSelectPerson ctlEmployeeID;

		/// <summary>
		/// Selection label.
		/// </summary>
		protected System.Windows.Forms.Label label3;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Defaults.
        /// </summary>
        public frmFilter_CRE()
        {
            InitializeComponent();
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

		#region InitializeComponent
		/// <summary>
		/// The inherited buttons and controls are moved below the new picker row before the form's
		/// controls are added.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlEmployeeID = new ctlSelectPerson();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// frmFilter_CR
			btnCancel.Location = new System.Drawing.Point(336, 208);
			btnCancel.Visible = true;
			btnPreview.Location = new System.Drawing.Point(232, 208);
			btnPreview.Visible = true;
			btnSave.Location = new System.Drawing.Point(8, 208);
			btnSave.Visible = true;
			ctlReportColumnsSelected1.Location = new System.Drawing.Point(8, 40);
			ctlReportColumnsSelected1.Visible = true;
			ctlReportOutput1.Location = new System.Drawing.Point(8, 120);
			ctlReportOutput1.Visible = true;
			// ctlEmployeeID
			this.ctlEmployeeID.Location = new System.Drawing.Point(72, 8);
			this.ctlEmployeeID.Name = "ctlEmployeeID";
			this.ctlEmployeeID.Size = new System.Drawing.Size(200, 22);
			this.ctlEmployeeID.TabIndex = 132;
			// label3
			this.label3.Location = new System.Drawing.Point(8, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 22);
			this.label3.TabIndex = 131;
			this.label3.Text = "Employee";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 240);
			this.Controls.Add(this.ctlReportOutput1);
			this.Controls.Add(this.ctlEmployeeID);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.ctlReportColumnsSelected1);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Name = "frmFilter_CRE";
			this.Text = "frmFilter_CRE";
			this.ResumeLayout(false);

		}
		#endregion InitializeComponent
	}
}
