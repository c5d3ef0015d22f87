/*
 * Shows a filter dialog for a per-employee compensation report and turns its choices into an
 * ActiveReports matrix report. ShowDialog loads the pay period, expense accounts, total flag and
 * grouping from the saved CompReportFilterDefaults before the base dialog opens. OpenReport saves
 * those choices back, builds and fills a DataTable, then lays out rptMatrix. When grouping is on,
 * it passes LayoutColumns as the layout callback. Three fields carry state between the two methods
 * in a fixed order: OpenReport creates the group header, LayoutColumns creates the pay and
 * subtotal text boxes, and OpenReport then sizes the footer from them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Filter dialog for the compensation report; it restores and saves the user's choices in
	/// CompReportFilterDefaults.
	/// </summary>
	public class frmFilterAdvancedPeriodComp : ZenlaBex.frmFilterAdvancedPeriod
	{
		private SelriVel.ctlCheckedExpenseAccounts ctlCheckedExpenseAccounts1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label blGroupBy;
		private System.Windows.Forms.ComboBox cboGroupBy;
		private System.Windows.Forms.Label label2;
		private SelriVel.ctlSelectPeriod ctlPeriodID;
		private System.Windows.Forms.CheckBox chkTotal;
		/// <summary>
		/// The group header/footer pair is created only when a grouping is chosen, and it is
		/// replaced on each report run.
		/// </summary>
		private TorvaTor.NewGroupHF m_oNewGroupHF;
		/// <summary>
		/// The pay column's text box, captured during layout so the subtotal can copy its position,
		/// size and format.
		/// </summary>
		private DataDynamics.ActiveReports.TextBox m_oPayDetailTextBox;
		/// <summary>
		/// The group-footer subtotal, rebuilt on every layout.
		/// </summary>
		private DataDynamics.ActiveReports.TextBox m_oFooterSummaryTextBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	
		public frmFilterAdvancedPeriodComp()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The version check runs before any control is filled, so on an older server nothing is
		/// shown.
		/// </summary>
		public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
		{
			global.InsureServerVersionThrowError(91);

			WellaRia.CompReportFilterDefaults o = global.UserSettings.CompReportFilterDefaults;
	
			ctlPeriodID.Init(global);
			// Init passes global to the control before Requery loads the list and selects the
			// saved period.
			ctlPeriodID.Requery(o.PeriodID);

			ctlCheckedExpenseAccounts1.Init(global, o.AccountIDs);
			chkTotal.Checked = o.ShowTotal;
			cboGroupBy.SelectedIndex = 0;
			// Index 0 ("None") is set first, so a saved index outside the list falls back to no
			// grouping.
			if(o.GroupByIndex >= 0 && o.GroupByIndex < cboGroupBy.Items.Count)
				cboGroupBy.SelectedIndex = o.GroupByIndex;

			// The base overload receives the saved criteria and selected period, so the whole
			// filter reopens as it was last used.
			this.ShowDialog(owner, global, o.Criteria, o.SelectedPeriod);
		}

		//---------------------------------------------------------------------
		protected override void OpenReport()
		{
			// The combo text serves as a column name, an ID column name, a sort key and header
			// text. For example, "Department" gives the columns "Department" and "DepartmentID",
			// the sort "Department,Employee" and the header suffix "Grouped by Department".
			string sGroup = cboGroupBy.SelectedItem.ToString();
			int[] accountIDs = ctlCheckedExpenseAccounts1.GetCheckedAccounts();
			bool bIncomplete = false;

			DateTime dateFrom, dateTo;
			GetPeriod(out dateFrom, out dateTo);
			int periodID = ctlPeriodID.SelectedInt;
			string header = ctlPeriod.GetPeriodText(false);

			DataTable t = new DataTable("Table");
			DataColumnCollection columns = t.Columns;
			LayoutMatrixDelegate del = null;
			// sortBy stays 0 without grouping and is passed unchanged to Layout.
			float sortBy = 0;

			columns.Add("Employee", typeof(string));

			DataColumn dc = columns.Add("Last Job Title", typeof(string));
			dc.Caption = "Job Title";

			dc = columns.Add("LastBasePay", typeof(decimal));
			// periodID is cast to PeriodEnum, so the caption follows the chosen pay period and the
			// company currency.
			dc.Caption = WellaRia.Periods.GetAdjective((WellaRia.PeriodEnum)periodID) + " Pay ("
				+ m_oGlobal.CompanySettings.Currency + ")";

			dc = columns.Add("Last Start", typeof(DateTime));
			dc.Caption = "As Of";

			// Total is added after the first four columns, so it does not move the pay column that
			// LayoutColumns finds at index 2.
			if(chkTotal.Checked)
				columns.Add("Total", typeof(decimal));

			dc = columns.Add("PayHistory", typeof(string));
			dc.Caption = "Pay History";

			dc = columns.Add("ExpenseHistory", typeof(string));
			dc.Caption = "Other Transactions";

			// The group name and ID columns must be added last, because LayoutColumns skips the
			// final two columns.
			if(cboGroupBy.SelectedIndex > 0)
			{
				columns.Add(sGroup, typeof(string));
				columns.Add(sGroup + "ID", typeof(int));
				// Sorting by group first keeps each group's rows together under one header and
				// subtotal.
				t.DefaultView.Sort = sGroup + ",Employee";

				del = new LayoutMatrixDelegate(this.LayoutColumns);
				sortBy = 0.1f;

				// With an empty period text, the header becomes just "Grouped by ...", with no
				// leading comma.
				if(header.Length > 0) header += ", ";
				header += "Grouped by " + sGroup;
			}

			// Choices are saved before querying, so they are remembered even when the report turns
			// out empty.
			WellaRia.CompReportFilterDefaults cfd = m_oGlobal.UserSettings.CompReportFilterDefaults;
			m_oCriteria.CopyTo(cfd.Criteria);
			cfd.AccountIDs = accountIDs;
			cfd.GroupByIndex = cboGroupBy.SelectedIndex;
			cfd.PeriodID = periodID;
			cfd.SelectedPeriod = SelectedPeriod;
			cfd.ShowTotal = chkTotal.Checked;

			using(System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// Both batch IDs are made on the same open connection that the query uses, before
				// it is disposed.
				int batch = m_oCriteria.Batch(cn);
				int batchWhere = WellaRia.Batches.Prepare(cn, accountIDs);
				// The query fills t and reports through bIncomplete whether some rows were hidden
				// by permissions.
				WellaRia.EmployeeCompensations.ListForReportV91(cn, t, batchWhere, batch,
					dateFrom, dateTo, periodID, out bIncomplete);
			}

			WelleFen.Data.RemoveEmptyColumns(t);

			const string kCaption = "Compensation per Employee";

			// With no rows, bIncomplete tells a permission gap apart from a filter that matched
			// nothing.
			if(t.Rows.Count == 0)
			{
				PrisaTia.StandardMsgs.Inform(this, bIncomplete ? "You lack read permission on "
					+ "employee compensation." : "No entries matched your criteria.",
					"Empty Report");
				return;
			}

			if(bIncomplete)
				PrisaTia.StandardMsgs.Warn(this, "This report is incomplete because you lack read "
					+ "permission on some employee compensation entries.",
					"Incomplete Report");

			rptMatrix rpt = new rptMatrix();

			// The group header must exist before Layout, because LayoutColumns, passed in as del,
			// reads m_oNewGroupHF.Header.Name.
			if(cboGroupBy.SelectedIndex > 0)
				m_oNewGroupHF = rpt.AddGroupHeader(sGroup + "ID", sGroup);

			rpt.Layout(t.DefaultView,
				kCaption, header,
				WellaRia.LayoutColumnCollectionFlagEnum.None,
				del, sortBy);

			// This runs after Layout, once LayoutColumns has set the pay column's final width, so
			// the subtotal lines up under it.
			if(cboGroupBy.SelectedIndex > 0)
			{
				m_oFooterSummaryTextBox.Size = new SizeF(
					m_oPayDetailTextBox.Width, m_oPayDetailTextBox.Height);
	
				m_oFooterSummaryTextBox.Location = new PointF(m_oPayDetailTextBox.Left, 0);
				m_oNewGroupHF.Footer.Height = m_oFooterSummaryTextBox.Height;
			}

			// The report runs before the dialog closes, and the viewer opens under the owner's MDI
			// parent.
			rpt.Run();
			this.Close();
			System.Windows.Forms.Form parent = WelleFen.WindowUtilities.GetMDIParent(this.Owner);
			frmReportViewer viewer = new frmReportViewer();
			viewer.Show(parent, m_oGlobal, rpt);
		}

		//---------------------------------------------------------------------
		private void LayoutColumns(ReportColumns engine, DataColumnCollection columns)
		{
			// The last two columns are the group name and ID, which the group header shows
			// instead.
			for(int i = 0; i < columns.Count - 2; i++)
			{
				// The column at index 2 gets a fixed 0.8 width, and its text box is kept so the
				// footer subtotal copies its field and format.
				if(i == 2) // Pay Detail
				{
					m_oPayDetailTextBox = engine.Add(columns[i],
						WellaRia.LayoutColumnFlagEnum.None, 0.8f).TextBox;
				}
				else
					engine.Add(columns[i], WellaRia.LayoutColumnFlagEnum.None, 0);
			}

			// Font, field, alignment and format are copied from the pay text box, so this must
			// follow the loop that sets it.
			m_oFooterSummaryTextBox = new DataDynamics.ActiveReports.TextBox();
			m_oFooterSummaryTextBox.Border.TopStyle = DataDynamics.ActiveReports.BorderLineStyle.Solid;
			m_oFooterSummaryTextBox.Border.TopColor = Color.Black;

			m_oFooterSummaryTextBox.Font = m_oPayDetailTextBox.Font;
			m_oFooterSummaryTextBox.DataField = m_oPayDetailTextBox.DataField;
			m_oFooterSummaryTextBox.Alignment = m_oPayDetailTextBox.Alignment;
			m_oFooterSummaryTextBox.OutputFormat = m_oPayDetailTextBox.OutputFormat;

			// The footer shows the sum of the pay field over each group and resets at every new
			// group.
			m_oFooterSummaryTextBox.SummaryFunc = DataDynamics.ActiveReports.SummaryFunc.Sum;
			m_oFooterSummaryTextBox.SummaryGroup = m_oNewGroupHF.Header.Name;
			m_oFooterSummaryTextBox.SummaryType = DataDynamics.ActiveReports.SummaryType.SubTotal;
			m_oNewGroupHF.Footer.Controls.Add(m_oFooterSummaryTextBox);
			m_oNewGroupHF.Footer.Visible = true;
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer container is disposed here; the report text box fields are not.
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The order of the cboGroupBy items is what GroupByIndex saves. Reordering them changes
		/// what saved indexes mean, and item 0 must stay the no-grouping choice.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFilterAdvancedPeriodComp));
			this.ctlCheckedExpenseAccounts1 = new SelriVel.ctlCheckedExpenseAccounts();
			this.label1 = new System.Windows.Forms.Label();
			this.blGroupBy = new System.Windows.Forms.Label();
			this.cboGroupBy = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlPeriodID = new SelriVel.ctlSelectPeriod();
			this.chkTotal = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(304, 392);
			this.btnCancel.TabIndex = 40;
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(200, 392);
			this.btnPreview.TabIndex = 35;
			this.btnPreview.Visible = true;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Visible = true;
			// 
			// labelInclude0
			// 
			this.labelInclude0.Visible = true;
			// 
			// ctlCheckedExpenseAccounts1
			// 
			this.ctlCheckedExpenseAccounts1.Location = new System.Drawing.Point(8, 248);
			this.ctlCheckedExpenseAccounts1.Name = "ctlCheckedExpenseAccounts1";
			this.ctlCheckedExpenseAccounts1.Size = new System.Drawing.Size(392, 112);
			this.ctlCheckedExpenseAccounts1.TabIndex = 30;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 232);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(208, 16);
			this.label1.TabIndex = 22;
			this.label1.Text = "Include Transactions from Accounts";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// blGroupBy
			// 
			this.blGroupBy.Location = new System.Drawing.Point(32, 200);
			this.blGroupBy.Name = "blGroupBy";
			this.blGroupBy.Size = new System.Drawing.Size(56, 21);
			this.blGroupBy.TabIndex = 41;
			this.blGroupBy.Text = "Group by";
			this.blGroupBy.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboGroupBy
			// 
			this.cboGroupBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboGroupBy.Items.AddRange(new object[] {
															"None",
															"Department",
															"Division",
															"Shift",
															"Location",
															"Manager"});
			this.cboGroupBy.Location = new System.Drawing.Point(88, 200);
			this.cboGroupBy.Name = "cboGroupBy";
			this.cboGroupBy.Size = new System.Drawing.Size(200, 21);
			this.cboGroupBy.TabIndex = 42;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 176);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(80, 21);
			this.label2.TabIndex = 43;
			this.label2.Text = "Pay period";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlPeriodID
			// 
			this.ctlPeriodID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlPeriodID.Location = new System.Drawing.Point(88, 176);
			this.ctlPeriodID.MaxDropDownItems = 8;
			this.ctlPeriodID.Name = "ctlPeriodID";
			this.ctlPeriodID.Size = new System.Drawing.Size(200, 21);
			this.ctlPeriodID.TabIndex = 44;
			// 
			// chkTotal
			// 
			this.chkTotal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkTotal.Location = new System.Drawing.Point(8, 360);
			this.chkTotal.Name = "chkTotal";
			this.chkTotal.Size = new System.Drawing.Size(264, 24);
			this.chkTotal.TabIndex = 31;
			this.chkTotal.Text = "Show total. Add transactions to base pay.";
			// 
			// frmFilterAdvancedPeriodComp
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(410, 424);
			this.Controls.Add(this.chkTotal);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.ctlPeriodID);
			this.Controls.Add(this.labelInclude0);
			this.Controls.Add(this.ctlFilter1);
			this.Controls.Add(this.btnPreview);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.ctlPeriod);
			this.Controls.Add(this.cboGroupBy);
			this.Controls.Add(this.blGroupBy);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.ctlCheckedExpenseAccounts1);
			this.Name = "frmFilterAdvancedPeriodComp";
			this.Text = "Compensation";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
