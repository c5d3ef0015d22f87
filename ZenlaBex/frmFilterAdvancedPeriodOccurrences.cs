/*
 * Occurrences report filter dialog that extends the advanced period filter with an occurrence-type
 * list and an expired-occurrences checkbox. ShowDialog loads the type list before calling the base
 * dialog. OpenReport builds an OccurrenceFilter from the criteria, period, type and checkbox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using SelriVel;

namespace ZenlaBex {
	public class frmFilterAdvancedPeriodOccurrences : frmFilterAdvancedPeriod
	{
		private Container components = null;
		private CheckBox chkExpired;
		private Label label1;
		private SelriVel.ctlSelectOccurrenceType ctlTypeID;

		public frmFilterAdvancedPeriodOccurrences()
		{
			this.InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria, SelectedPeriod selectedPeriod)
		{
			// The type list is filled before the base ShowDialog call.
			this.ctlTypeID.Init(global);
			this.ctlTypeID.Requery("<All>");
			base.ShowDialog(owner, global, criteria, selectedPeriod);
		}

		protected override void OpenReport()
		{
			OccurrenceFilter occurrenceFilter = new OccurrenceFilter();
			occurrenceFilter.Employees = m_oCriteria;
			base.GetPeriod(out occurrenceFilter.DayMin, out occurrenceFilter.DayMax);
			occurrenceFilter.TypeID = this.ctlTypeID.SelectedID;
			// When unchecked, ExpiresMin becomes tomorrow; run on a Monday, that is Tuesday. When
			// checked, it keeps whatever value the new filter gave it.
			if (!this.chkExpired.Checked) {
				occurrenceFilter.ExpiresMin = DateTime.Today.AddDays(1);
			}
			// A false result leaves the dialog open so the filter can be changed.
			if (Reports.RunOccurrencesReport(this, m_oGlobal, occurrenceFilter)) {
				base.Close();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null) {
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.chkExpired = new CheckBox();
			this.label1 = new Label();
			this.ctlTypeID = new SelriVel.ctlSelectOccurrenceType();
			base.SuspendLayout();
			this.ctlPeriod.LabelAll = "List occurrences for all dates";
			this.ctlPeriod.LabelPayroll = "List occurrences for payroll including";
			this.ctlPeriod.LabelPeriod = "List occurrences for";
			this.ctlPeriod.LabelRange = "List occurrences between";
			this.ctlPeriod.Location = new Point(8, 72);
			this.ctlPeriod.Size = new Size(400, 128);
			this.ctlPeriod.TabIndex = 40;
			this.ctlPeriod.Title = "List occurrences between...";
			this.ctlPeriod.Visible = true;
			this.btnCancel.Location = new Point(312, 208);
			this.btnCancel.TabIndex = 60;
			this.btnCancel.Visible = true;
			this.btnPreview.Location = new Point(208, 208);
			this.btnPreview.TabIndex = 50;
			this.btnPreview.Visible = true;
			this.ctlFilter1.Visible = true;
			this.labelInclude0.Visible = true;
			this.chkExpired.Checked = true;
			this.chkExpired.CheckState = CheckState.Checked;
			this.chkExpired.FlatStyle = FlatStyle.System;
			this.chkExpired.Location = new Point(224, 40);
			this.chkExpired.Name = "chkExpired";
			this.chkExpired.Size = new Size(176, 24);
			this.chkExpired.TabIndex = 30;
			this.chkExpired.Text = "Include expired occurrences";
			this.label1.Location = new Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new Size(32, 21);
			this.label1.TabIndex = 10;
			this.label1.Text = "Type";
			this.label1.TextAlign = ContentAlignment.MiddleRight;
			this.ctlTypeID.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ctlTypeID.Location = new Point(40, 40);
			this.ctlTypeID.MaxDropDownItems = 8;
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new Size(178, 21);
			this.ctlTypeID.TabIndex = 20;
			base.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(418, 240);
			base.Controls.AddRange(new Control[] { this.labelInclude0, this.ctlFilter1, this.btnPreview, this.btnCancel, this.ctlPeriod, this.chkExpired, this.label1, this.ctlTypeID });
			base.Name = "frmFilterAdvancedPeriodOccurrences";
			this.Text = "Occurrences";
			base.ResumeLayout(false);
		}
	}
}
