/*
 * A wizard step that shows the leave type list above an initial balances grid, with a note at the
 * top. Init passes Global to both children. Requery shows or hides the balances grid, rewrites the
 * note to match, turns the add-state-FMLA option on or off, reloads both children and sets
 * Requeried. Save writes only the balances, and IsEmpty reports whether the leave type list is
 * empty.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;
using PrisaTia;
using PrivaFen;
using GarriTia;

namespace NorneTo
{
	/// <summary>
	/// Summary description for ctlEmployeeSA.
	/// </summary>
	public class ctlCWiz4LeaveTypes : System.Windows.Forms.UserControl
	{
		private PrivaFen.ctlLeaveTypes ctlLeaveTypeP1;
		private System.Windows.Forms.Label label2;
		private PrivaFen.ctlInitialBalances ctlInitial;
		private PrisaTia.ctlAxNote ctlAxNote1;
		private System.Windows.Forms.Panel panel1;
		private Global m_oGlobal;

		/// <summary>
		/// Set to true by each Requery and never cleared in this control.
		/// </summary>
		public bool Requeried;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlCWiz4LeaveTypes()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			ctlLeaveTypeP1.Init(global);
			ctlInitial.Init(global);
		}

		public void Requery(bool showAddStateFMLA, bool showInitialBalances)
		{
			this.ctlInitial.Visible = showInitialBalances;
			if (showInitialBalances)
			{
				this.ctlAxNote1.Text = "The system created the types of leave below. Verify the types and enter initial balances. To import balances from a csv file, click the link at the bottom. Click NEXT when satisfied.";
			}
			else
			{
				this.ctlAxNote1.Text = "Verify the types of leave below, and click NEXT.";
			}
			this.ctlLeaveTypeP1.AddStateFMLAVisible = showAddStateFMLA;
			this.ctlLeaveTypeP1.Requery();
			// The balances grid is reloaded with newly created employee filter criteria even when
			// it is hidden.
			this.ctlInitial.Requery(new FilterCriteriaEmployees());
			Requeried = true;
		}

		public void Save()
		{
			// Only the initial balances are saved here; the leave type list is not saved by this
			// method.
			ctlInitial.Save();
		}

		/// <summary>
		/// ReadOnly(true) makes the designer's property grid show this property as read-only.
		/// </summary>
		[ReadOnly(true)]
		public bool IsEmpty
		{
			get {return this.ctlLeaveTypeP1.IsEmpty;}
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

		/// <summary>
		/// Docking is laid out from the last control added: the balances grid takes the bottom, the
		/// note takes the top, and panel1 fills the space between them.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlLeaveTypeP1 = new PrivaFen.ctlLeaveTypes();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlInitial = new PrivaFen.ctlInitialBalances();
			this.ctlAxNote1 = new PrisaTia.ctlAxNote();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlLeaveTypeP1
			// 
			this.ctlLeaveTypeP1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.ctlLeaveTypeP1.Location = new System.Drawing.Point(8, 24);
			this.ctlLeaveTypeP1.Name = "ctlLeaveTypeP1";
			this.ctlLeaveTypeP1.SelectedIndex = -1;
			this.ctlLeaveTypeP1.Size = new System.Drawing.Size(496, 432);
			this.ctlLeaveTypeP1.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(160, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Types of Leave";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlInitial
			// 
			this.ctlInitial.AlternatingBackColor = System.Drawing.Color.LavenderBlush;
			this.ctlInitial.Caption = "Initial Balances";
			this.ctlInitial.ColumnHeadersVisible = true;
			this.ctlInitial.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.ctlInitial.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ctlInitial.DockPadding.Left = 8;
			this.ctlInitial.DockPadding.Right = 8;
			this.ctlInitial.DockPadding.Top = 8;
			this.ctlInitial.Location = new System.Drawing.Point(0, 496);
			this.ctlInitial.Name = "ctlInitial";
			this.ctlInitial.PermissionDenied = false;
			this.ctlInitial.ReadOnly = false;
			this.ctlInitial.RowHeaderWidth = 35;
			this.ctlInitial.Size = new System.Drawing.Size(512, 152);
			this.ctlInitial.TabIndex = 3;
			// 
			// ctlAxNote1
			// 
			this.ctlAxNote1.Dock = System.Windows.Forms.DockStyle.Top;
			this.ctlAxNote1.DockPadding.Left = 8;
			this.ctlAxNote1.DockPadding.Right = 8;
			this.ctlAxNote1.Lines = new string[0];
			this.ctlAxNote1.Name = "ctlAxNote1";
			this.ctlAxNote1.Size = new System.Drawing.Size(512, 32);
			this.ctlAxNote1.TabIndex = 52;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.ctlLeaveTypeP1);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.DockPadding.Left = 8;
			this.panel1.DockPadding.Right = 8;
			this.panel1.DockPadding.Top = 8;
			this.panel1.Location = new System.Drawing.Point(0, 32);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(512, 464);
			this.panel1.TabIndex = 53;
			// 
			// ctlCWiz4LeaveTypes
			// 
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.ctlAxNote1);
			this.Controls.Add(this.ctlInitial);
			this.Name = "ctlCWiz4LeaveTypes";
			this.Size = new System.Drawing.Size(512, 648);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
