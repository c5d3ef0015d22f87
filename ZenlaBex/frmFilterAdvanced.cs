/*
 * A modal filter dialog for employee reports, with a base form and two subclasses. The base form
 * has an employee filter control and Preview and Cancel buttons. ShowDialog must run first: it
 * stores the global object and the criteria, then fills the filter control. Preview calls the
 * virtual OpenReport, which does nothing in the base form. The leave-analysis subclass fills its
 * sort and leave-type controls from user settings and overrides OpenReport to run the report. The
 * benefit subclass adds a benefit picker.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;
using QuaroTo;
using TorvaTor;
using SelriVel;

namespace ZenlaBex {
	public class frmFilterAdvanced : System.Windows.Forms.Form {
		protected System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Button btnPreview;
		protected ctlFilter ctlFilter1;
		protected System.Windows.Forms.Label labelInclude0;
		protected Global m_oGlobal;
		protected FilterCriteriaEmployees m_oCriteria;
		private System.ComponentModel.IContainer components = null;

		public frmFilterAdvanced() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private void btnPreview_Click(object sender, System.EventArgs e) {
			OpenReport();
		}

		#region Operations
		protected virtual void OpenReport() {
			// Override to implement different actions.
		}

		/// <summary>
		/// A null criteria becomes a new FilterCriteriaEmployees, so OpenReport can call Batch on
		/// it without a null check. Both fields are set before the filter control is initialised
		/// and before the modal call, because OpenReport reads them.
		/// </summary>
		protected virtual void ShowDialog(IWin32Window owner,Global global,FilterCriteriaEmployees criteria) {
			if ( criteria == null )
				m_oCriteria = new FilterCriteriaEmployees();
			else
				m_oCriteria = criteria;
			m_oGlobal = global;
			this.ctlFilter1.Init(m_oGlobal,m_oCriteria);
			// This blocks until the dialog closes. Cancel closes it through its DialogResult.
			base.ShowDialog(owner);
		}
		#endregion
		#region WindowsFormDesignerCode
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnPreview = new System.Windows.Forms.Button();
			this.ctlFilter1 = new ctlFilter();
			this.labelInclude0 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(336, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 12;
			this.btnCancel.Text = "Cancel";
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(232, 40);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 11;
			this.btnPreview.Text = "Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Location = new System.Drawing.Point(144, 8);
			this.ctlFilter1.Name = "ctlFilter1";
			this.ctlFilter1.Size = new System.Drawing.Size(288, 24);
			this.ctlFilter1.TabIndex = 1;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Location = new System.Drawing.Point(8, 8);
			this.labelInclude0.Name = "labelInclude0";
			this.labelInclude0.Size = new System.Drawing.Size(136, 24);
			this.labelInclude0.TabIndex = 0;
			this.labelInclude0.Text = "Include employees where";
			this.labelInclude0.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// frmFilterAdvanced
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlFilter1,
																		  this.labelInclude0,
																		  this.btnPreview,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterAdvanced";
			this.ShowInTaskbar = false;
			this.Text = "frmFilterAdvanced";
			this.ResumeLayout(false);

		}
		#endregion
	}

	public class frmFilterAdvancedAnalyzeLeaveEmployees : frmFilterAdvanced {
		protected System.Windows.Forms.Label label2;
		private ctlLeaveAnalysisSort ctlSort;
		protected ctlLeaveCategoryMask2 ctlTypeMask;

		public frmFilterAdvancedAnalyzeLeaveEmployees() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The sort and leave-type controls are set from the saved user settings before the base
		/// call opens the dialog.
		/// </summary>
		public void ShowDialog(IWin32Window owner,Global global,FilterCriteriaEmployees criteria) {
			ctlSort.Value = global.UserSettings.AnalysisSort;
			ctlTypeMask.Init(global,TriState.Null);
			ctlTypeMask.Requery(global.UserSettings.AnalysisTypeMask);
			base.ShowDialog(owner,global,criteria);
		}

		protected override void OpenReport() {
			int mask = ctlTypeMask.GetMask();
			LeaveAnalysisSortBy sortBy = ctlSort.Value;
			TriState states = new TriState();
			int criteria;

			// The connection is open only for Batch. Its integer result is what the report
			// receives as criteria.
			using ( System.Data.SqlClient.SqlConnection connect = m_oGlobal.OpenConnection() ) {
				criteria = m_oCriteria.Batch(connect);
			}
			Application.DoEvents();

			string names;
			// When every leave type is checked, the report is titled "All Leave" rather than with
			// a list of the selected types.
			if ( ctlTypeMask.IsAllSelected )
				names = "All Leave";
			else
				names = ctlTypeMask.SelectedTypes;

			Form mdi = WindowUtilities.GetMDIParent(this);
			// Sort and mask are saved, and the dialog is closed, only when the report call returns
			// true. Otherwise the dialog stays open and the settings are unchanged.
			if ( Reports.RunAnalyzeLeaveForEmployee(mdi,m_oGlobal,names,states,mask,sortBy,criteria) ) {
				m_oGlobal.UserSettings.AnalysisSort = sortBy;
				m_oGlobal.UserSettings.AnalysisTypeMask = mask;
				this.Close();
			}
		}
		#region WindowsFormDesignerCode

		private void InitializeComponent() {
			this.label2 = new System.Windows.Forms.Label();
			this.ctlTypeMask = new ctlLeaveCategoryMask2();
			this.ctlSort = new ctlLeaveAnalysisSort();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(472, 192);
			this.btnCancel.TabIndex = 105;
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(368, 192);
			this.btnPreview.TabIndex = 100;
			this.btnPreview.Visible = true;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(248, 16);
			this.label2.TabIndex = 20;
			this.label2.Text = "Check the types of leave to analyze.";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlTypeMask
			// 
			this.ctlTypeMask.Location = new System.Drawing.Point(8, 56);
			this.ctlTypeMask.Name = "ctlTypeMask";
			this.ctlTypeMask.Size = new System.Drawing.Size(424, 120);
			this.ctlTypeMask.TabIndex = 22;
			// 
			// ctlSort
			// 
			this.ctlSort.BradfordLabel = "Bradford Factor";
			this.ctlSort.IncidentsLabel = "Incidients";
			this.ctlSort.Location = new System.Drawing.Point(448, 48);
			this.ctlSort.Name = "ctlSort";
			this.ctlSort.NameLabel = "Employee";
			this.ctlSort.Size = new System.Drawing.Size(120, 128);
			this.ctlSort.TabIndex = 30;
			this.ctlSort.Value = WellaRia.LeaveAnalysisSortBy.Name;
			// 
			// frmFilterAdvancedAnalyzeLeaveEmployees
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(578, 224);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnPreview,
																		  this.btnCancel,
																		  this.ctlSort,
																		  this.label2,
																		  this.ctlTypeMask});
			this.Name = "frmFilterAdvancedAnalyzeLeaveEmployees";
			this.Text = "Lost Time Analysis";
			this.ResumeLayout(false);

		}
		#endregion
	}

	public class frmFilterAdvancedBenefit : frmFilterAdvanced {
		protected System.Windows.Forms.Label label1;
		protected ctlSelectBenefit ctlBenefitID;

		private System.ComponentModel.Container components = null;
	
		public frmFilterAdvancedBenefit() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		/// <summary>
		/// This is protected, so only derived forms can call it. The benefit picker is filled, with
		/// benefitID as the current choice, before the base call shows the dialog.
		/// </summary>
		protected void ShowDialog(IWin32Window owner,Global global,FilterCriteriaEmployees criteria,NullableInt benefitID) {
			ctlBenefitID.Init(global);
			ctlBenefitID.Requery(benefitID,"<All>");
			base.ShowDialog(owner,global,criteria);
		}
		#region WindowsFormDesignerCode

		/// <summary>
		/// This disposes the container declared in this class, then lets the base form dispose its
		/// own.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.ctlBenefitID = new ctlSelectBenefit();
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(344, 72);
			this.btnCancel.TabIndex = 110;
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(240, 72);
			this.btnPreview.TabIndex = 100;
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.TabIndex = 10;
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 21);
			this.label1.TabIndex = 20;
			this.label1.Text = "Benefit";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlBenefitID
			// 
			this.ctlBenefitID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlBenefitID.Location = new System.Drawing.Point(56, 40);
			this.ctlBenefitID.MaxDropDownItems = 8;
			this.ctlBenefitID.Name = "ctlBenefitID";
			this.ctlBenefitID.Size = new System.Drawing.Size(176, 21);
			this.ctlBenefitID.TabIndex = 30;
			// 
			// frmFilterAdvancedBenefit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(450, 104);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.ctlBenefitID,
																		  this.ctlFilter1,
																		  this.labelInclude0,
																		  this.btnPreview,
																		  this.btnCancel});
			this.Name = "frmFilterAdvancedBenefit";
			this.Text = "frmFilterAdvancedBenefits";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
