using System;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using QuaroTo;

namespace ZenlaBex {
	/// <summary>
	/// Filter dialog for reports over employees and a period: frmFilterAdvanced plus the period
	/// control. Subclasses read the chosen dates with GetPeriod in their OpenReport.
	/// </summary>
	public class frmFilterAdvancedPeriod : frmFilterAdvanced {
		protected ctlFilterList ctlPeriod;

		public frmFilterAdvancedPeriod() {
			InitializeComponent();
		}

		/// <summary>
		/// The period control shows selectedPeriod before the base dialog opens.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria, SelectedPeriod selectedPeriod) {
			ctlPeriod.Init(global, selectedPeriod);
			base.ShowDialog(owner, global, criteria);
		}

		protected SelectedPeriod SelectedPeriod {
			get { return ctlPeriod.SelectedPeriod; }
		}

		protected void GetPeriod(out DateTime start, out DateTime stop) {
			ctlPeriod.GetPeriod(out start, out stop);
		}

		#region WindowsFormDesignerCode
		private void InitializeComponent() {
			this.ctlPeriod = new ctlFilterList();
			this.SuspendLayout();
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Size = new System.Drawing.Size(256, 24);
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(8, 40);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.Size = new System.Drawing.Size(392, 128);
			this.ctlPeriod.TabIndex = 20;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 176);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 176);
			// 
			// frmFilterAdvancedPeriod
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 208);
			this.Controls.Add(this.ctlPeriod);
			this.Name = "frmFilterAdvancedPeriod";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
