/*
 * Wraps an employee grid for a wizard step and shows a note above it, whose wording depends on
 * whether the company database holds sample data. Init checks the sample flag over a short-lived
 * connection, sets the note, clears Requeried and initializes the grid. Requery reloads the grid
 * and sets Requeried, which lets the host tell whether this step has been loaded; Saved and Save
 * pass through to the grid.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using QuaroTo;

namespace NorneTo
{
	/// <summary>
	/// Summary description for ctlEmployeeSA.
	/// </summary>
	public class ctlCWiz3Employees : System.Windows.Forms.UserControl
	{
		private ObveMex.ctlEmployeeSA ctlPeople;
		private PrisaTia.ctlAxNote ctlAxNote1;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		/// <summary>
		/// False after Init and true after Requery, so calling Init again means Requery is needed
		/// before the step counts as loaded.
		/// </summary>
		public bool Requeried;

		public ctlCWiz3Employees()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			bool fIsSample;
			using (System.Data.SqlClient.SqlConnection oConn = global.OpenConnection()) 
			{
				fIsSample = Company.IsSample(oConn);
			}
			if (fIsSample)
			{
				// The note for a sample company replaces the default text set at design time.
				this.ctlAxNote1.Text = "If you are evaluating this software for the first time then we recommend that you click NEXT and use the sample employees as they are. But, you can import your employees now by clicking the buttons below, or you can import employees later by clicking Employees > Import on the main menu.";
			}
			else
			{
				this.ctlAxNote1.Text = "You can use the employees that are listed below as they are. Or, to enter a new employee, click ADD. To  import your employees from a text file, click IMPORT. To delete all the employees, click DELETE ALL. Click NEXT after you are satisfied.";
			}
			Requeried = false;
			m_oGlobal = global;
			ctlPeople.Init(global);
		}

		public bool Saved
		{
			get
			{
				return ctlPeople.Saved;
			}
		}

		public void Requery()
		{
			ctlPeople.Requery();
			Requeried = true;
		}

		public bool Save()
		{
			return ctlPeople.Save();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		private void InitializeComponent()
		{
			this.ctlPeople = new ObveMex.ctlEmployeeSA();
			this.ctlAxNote1 = new PrisaTia.ctlAxNote();
			this.SuspendLayout();
			// 
			// ctlPeople
			// 
			this.ctlPeople.AllowDelete = true;
			this.ctlPeople.AllowNew = true;
			this.ctlPeople.AllowSorting = false;
			this.ctlPeople.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlPeople.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlPeople.Caption = "Employees";
			this.ctlPeople.ColumnHeadersVisible = true;
			this.ctlPeople.Location = new System.Drawing.Point(8, 56);
			this.ctlPeople.Name = "ctlPeople";
			this.ctlPeople.PermissionDenied = false;
			this.ctlPeople.ReadOnly = false;
			this.ctlPeople.RowHeaderBase = -1;
			this.ctlPeople.RowHeaderColumnIndex = -1;
			this.ctlPeople.RowHeaderRightAlign = false;
			this.ctlPeople.RowHeadersVisible = true;
			this.ctlPeople.RowHeaderWidth = 35;
			this.ctlPeople.Size = new System.Drawing.Size(512, 360);
			this.ctlPeople.TabIndex = 1;
			// 
			// ctlAxNote1
			// 
			this.ctlAxNote1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlAxNote1.Lines = new string[] {
				"You can use the employees that are listed below as they are. Or, to enter a new e" +
					"mployee, click ADD. To  import your employees from a text file, click IMPORT. To" +
					" delete all the employees, click DELETE ALL. Click NEXT after you are satisfied" +
					"."};
			this.ctlAxNote1.Location = new System.Drawing.Point(8, 0);
			this.ctlAxNote1.Name = "ctlAxNote1";
			this.ctlAxNote1.Size = new System.Drawing.Size(512, 48);
			this.ctlAxNote1.TabIndex = 0;
			// 
			// ctlCWiz3Employees
			// 
			this.Controls.Add(this.ctlAxNote1);
			this.Controls.Add(this.ctlPeople);
			this.Name = "ctlCWiz3Employees";
			this.Size = new System.Drawing.Size(528, 416);
			this.ResumeLayout(false);

		}
	}
}
