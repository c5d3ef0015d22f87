/*
 * Lets the user pick a benefit, an enrollment period, employee criteria and up to three
 * exclusions, then runs and shows a report of employees scheduled for payroll deduction.
 * ShowDialog restores the exclusion checkboxes from a stored bit field and hands the saved
 * criteria, period and benefit to the base dialog. OpenReport prepends one criterion per checked
 * exclusion to a cloned copy of the criteria and batches the benefit filter. If anything matched,
 * it saves the settings, fetches the rows as a table and builds a matrix report whose columns
 * MyLayoutColumns picks. The dialog then closes and the report opens in a viewer under the owner's
 * MDI parent.
 */
using System.Windows.Forms;
using System.ComponentModel;
using QuaroTo;
using PrisaTia;

namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodBenefitDeduction : frmFilterAdvancedPeriodBenefit {
		private System.Windows.Forms.GroupBox gbExclusions;
		private System.Windows.Forms.CheckBox chkExcludeBatchInvoice;
		private System.Windows.Forms.CheckBox chkExcludeCOBRA;
		private System.Windows.Forms.CheckBox chkExcludePayrollAdvance;
		private System.ComponentModel.Container components = null;
	
		#region Construction and Destruction

		public frmFilterAdvancedPeriodBenefitDeduction()
			: base() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.chkExcludeBatchInvoice = new System.Windows.Forms.CheckBox();
			this.chkExcludeCOBRA = new System.Windows.Forms.CheckBox();
			this.chkExcludePayrollAdvance = new System.Windows.Forms.CheckBox();
			this.gbExclusions = new System.Windows.Forms.GroupBox();
			this.gbExclusions.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlBenefitID
			// 
			this.ctlBenefitID.Visible = true;
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.LabelAll = "Include employees regardless of enrollment status";
			this.ctlPeriod.LabelPayroll = "Include employees enrolled during payroll including";
			this.ctlPeriod.LabelPeriod = "Include employees enrolled during";
			this.ctlPeriod.LabelRange = "Include employees enrolled between";
			this.ctlPeriod.Location = new System.Drawing.Point( 8, 72 );
			this.ctlPeriod.Size = new System.Drawing.Size( 472, 128 );
			this.ctlPeriod.Title = "Include employees enrolled in benefit as of...";
			this.ctlPeriod.Visible = true;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point( 384, 320 );
			this.btnCancel.Visible = true;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point( 280, 320 );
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
			// chkExcludeBatchInvoice
			// 
			this.chkExcludeBatchInvoice.Checked = true;
			this.chkExcludeBatchInvoice.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExcludeBatchInvoice.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExcludeBatchInvoice.Location = new System.Drawing.Point( 8, 72 );
			this.chkExcludeBatchInvoice.Name = "chkExcludeBatchInvoice";
			this.chkExcludeBatchInvoice.Size = new System.Drawing.Size( 272, 24 );
			this.chkExcludeBatchInvoice.TabIndex = 36;
			this.chkExcludeBatchInvoice.Tag = "4";
			this.chkExcludeBatchInvoice.Text = "Exclude employees batched for invoice creation";
			// 
			// chkExcludeCOBRA
			// 
			this.chkExcludeCOBRA.Checked = true;
			this.chkExcludeCOBRA.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExcludeCOBRA.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExcludeCOBRA.Location = new System.Drawing.Point( 8, 48 );
			this.chkExcludeCOBRA.Name = "chkExcludeCOBRA";
			this.chkExcludeCOBRA.Size = new System.Drawing.Size( 272, 24 );
			this.chkExcludeCOBRA.TabIndex = 34;
			this.chkExcludeCOBRA.Tag = "2";
			this.chkExcludeCOBRA.Text = "Exclude employees enrolled in COBRA";
			// 
			// chkExcludePayrollAdvance
			// 
			this.chkExcludePayrollAdvance.Checked = true;
			this.chkExcludePayrollAdvance.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExcludePayrollAdvance.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkExcludePayrollAdvance.Location = new System.Drawing.Point( 8, 24 );
			this.chkExcludePayrollAdvance.Name = "chkExcludePayrollAdvance";
			this.chkExcludePayrollAdvance.Size = new System.Drawing.Size( 272, 24 );
			this.chkExcludePayrollAdvance.TabIndex = 32;
			this.chkExcludePayrollAdvance.Tag = "1";
			this.chkExcludePayrollAdvance.Text = "Exclude employees marked for payroll advance";
			// 
			// gbExclusions
			//
			this.gbExclusions.Controls.AddRange( new System.Windows.Forms.Control[] {
				this.chkExcludeCOBRA,
				this.chkExcludeBatchInvoice,
				this.chkExcludePayrollAdvance} );
			this.gbExclusions.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbExclusions.Location = new System.Drawing.Point( 8, 208 );
			this.gbExclusions.Name = "gbExclusions";
			this.gbExclusions.Size = new System.Drawing.Size( 472, 100 );
			this.gbExclusions.TabIndex = 30;
			this.gbExclusions.TabStop = false;
			this.gbExclusions.Text = "Exclusions";
			// 
			// frmFilterAdvancedPeriodBenefitDeduction
			//
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 490, 352 );
			this.Controls.AddRange( new System.Windows.Forms.Control[] {
				this.labelInclude0,
				this.ctlFilter1,
				this.btnPreview,
				this.btnCancel,
				this.ctlPeriod,
				this.ctlBenefitID,
				this.gbExclusions} );
			this.Name = "frmFilterAdvancedPeriodBenefitDeduction";
			this.Text = "List Employees Scheduled for Payroll Deduction";
			this.gbExclusions.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		#endregion
		/// <summary>
		/// Bit values match the Tag strings of the three checkboxes, so one stored integer can hold
		/// any combination; a set bit means that exclusion is turned off.
		/// </summary>
		private enum ExclusionFlagEnum {
			ExcludePayrolldAdvance = 1,
			ExcludeEnrolledCOBRA = 2,
			ExcludeBatchedInvoice = 4
		}
		#region UI Event Handling

		public void ShowDialog( IWin32Window owner, Global global ) {
			WellaRia.PeriodBenefitReportSettings	oSettings = global.UserSettings.BenefitDeductionSettings;
			// The settings Tag is read as a bit field of disabled exclusions; a value of 0 leaves
			// all three boxes checked.
			ExclusionFlagEnum eFlag = (ExclusionFlagEnum)oSettings.Tag;

			foreach( CheckBox chk in this.gbExclusions.Controls ) {
				// Each checkbox's Tag names its bit; for example, a stored value of 2 unchecks
				// only the COBRA box while the boxes tagged 1 and 4 stay checked. The loop casts
				// every control in the group box, so the group box must hold only checkboxes.
				chk.Checked = ( eFlag & (ExclusionFlagEnum)int.Parse( chk.Tag.ToString() ) ) == 0;
			}
			base.ShowDialog( owner, global, oSettings.Criteria, oSettings.SelectedPeriod, oSettings.BenefitID );
		}

		protected override void OpenReport() {
			// Base filter criteria
			int iResultLen;
			WellaRia.BenefitFilter oBenefitFilter = new WellaRia.BenefitFilter();
			oBenefitFilter.BenefitID = this.ctlBenefitID.SelectedID;
			// Fills the enrollment start and stop fields directly; the COBRA criterion below
			// reuses them.
			GetPeriod( out oBenefitFilter.EnrolledStart, out oBenefitFilter.EnrolledStop );
			oBenefitFilter.EnrolledNull.Lower();
			
			// Exclusions are added to the clone only, so the criteria saved to settings below do
			// not carry them.
			WellaRia.FilterCriteriaEmployees oCriteria = this.m_oCriteria.Clone();
			System.Collections.ArrayList aoFilters = new System.Collections.ArrayList();

			// Exclude people on COBRA
			if( this.chkExcludeCOBRA.Checked ) {
				WellaRia.FilterCriterionPerson oPersonEnrolled = new WellaRia.FilterCriterionPerson();
				oPersonEnrolled.And = true;
				oPersonEnrolled.FieldID = WellaRia.PeopleFieldEnum.EnrolledCOBRADate;
				oPersonEnrolled.Operation = WellaRia.FilterCriterionOperationEnum.IsFalse;
				// The COBRA exclusion is bounded by the selected enrollment period, unlike the
				// billed and advanced checks, which carry no dates.
				oPersonEnrolled.Value = oBenefitFilter.EnrolledStart;
				oPersonEnrolled.Limit = oBenefitFilter.EnrolledStop;
				aoFilters.Add( oPersonEnrolled );
			}
			if( this.chkExcludeBatchInvoice.Checked ) {
				WellaRia.FilterCriterionPerson oPersonBilled = new WellaRia.FilterCriterionPerson();
				oPersonBilled.And = true;
				oPersonBilled.FieldID = WellaRia.PeopleFieldEnum.BilledDate;
				oPersonBilled.Operation = WellaRia.FilterCriterionOperationEnum.IsFalse;
				aoFilters.Add( oPersonBilled );
			}
			if( this.chkExcludePayrollAdvance.Checked ) {
				WellaRia.FilterCriterionPerson oPersonAdvanced = new WellaRia.FilterCriterionPerson();
				oPersonAdvanced.And = true;
				oPersonAdvanced.FieldID = WellaRia.PeopleFieldEnum.AdvancedDate;
				oPersonAdvanced.Operation = WellaRia.FilterCriterionOperationEnum.IsFalse;
				aoFilters.Add( oPersonAdvanced );
			}
			// The user's first criterion is forced to join with AND, because it now follows the
			// exclusion criteria instead of leading the list.
			if( oCriteria.Items.Length > 0 ) oCriteria.Items[0].And = true;
			// Exclusions come first, then the user's criteria in their original order.
			aoFilters.AddRange( oCriteria.Items );
			oCriteria.Items = (WellaRia.FilterCriterion[])aoFilters.ToArray( typeof( WellaRia.FilterCriterion ) );

			// Run report
			oBenefitFilter.FilterEmployees = oCriteria;
			int eResultFlags;
			using( System.Data.SqlClient.SqlConnection oConnection = this.m_oGlobal.OpenConnection() ) {
				// Batch returns flags that ListAsTable later uses to read the same result, and
				// returns its row count through iResultLen.
				eResultFlags = oBenefitFilter.Batch( oConnection, out iResultLen );
			}
			// On an empty result the dialog stays open and nothing is saved to settings.
			if( iResultLen == 0 ) {
				StandardMsgs.Inform( this, "No benefit selections matched your criteria.", "Empty Report" );
				return;
			}
			
			// Remember settings
			this.m_oGlobal.UserSettings.BenefitDeductionSettings.BenefitID = oBenefitFilter.BenefitID;
			// Only the benefit, criteria and period are stored; the exclusion Tag is not written
			// here.
			this.m_oGlobal.UserSettings.BenefitDeductionSettings.Criteria = this.m_oCriteria;
			this.m_oGlobal.UserSettings.BenefitDeductionSettings.SelectedPeriod = this.SelectedPeriod;

			bool bMorePermission;
			System.Data.DataTable oReportTable;
			string sDescription;
			using( System.Data.SqlClient.SqlConnection oConnection = this.m_oGlobal.OpenConnection() ) {
				// A second connection is opened for reading; bMorePermission comes back false when
				// some selections could not be read.
				oReportTable = WellaRia.BenefitFilter.ListAsTable( oConnection, eResultFlags, out bMorePermission );
				sDescription = oCriteria.GetDescriptions( oConnection, this.m_oGlobal.LabelHash, WellaRia.FilterCriteriaEmployeeDescriptionOptionEnum.None );
			}
			string sPeriodText = this.ctlPeriod.GetPeriodText( true );
			if( sPeriodText.Length > 0 ) {
				// The separator is added only when both parts are non-empty; for example, an empty
				// description yields just the period text.
				if( sDescription.Length > 0 ) sDescription += "; ";
				sDescription += sPeriodText;
			}

			string sTitle;
			// The benefit is named in the title only when one is selected; MyLayoutColumns adds
			// the Benefit column for the opposite case.
			if( oBenefitFilter.BenefitID.IsNull ) {
				sTitle = "Employees Scheduled for Payroll Deduction";
			} else {
				sTitle = "Employees Scheduled for Payroll Deduction, " + this.ctlBenefitID.SelectedText;
			}
			// The warning does not stop the report; it still runs with the rows that could be
			// read.
			if( !bMorePermission ) {
				StandardMsgs.Warn( this, "This report is incomplete because you lack read permission on some employee selections.", "Incomplete Report" );
			}

			TorvaTor.rptMatrix oReport = new TorvaTor.rptMatrix();
			// MyLayoutColumns is passed as the callback that chooses and orders the report
			// columns.
			oReport.Run( oReportTable.DefaultView, sTitle, sDescription, WellaRia.LayoutColumnCollectionFlagEnum.Default, MyLayoutColumns, 0 );

			// The dialog closes before the viewer opens; the viewer's parent is looked up from the
			// dialog's owner.
			this.Close();
			
			Form oMDIParent = WelleFen.WindowUtilities.GetMDIParent( this.Owner );
			frmReportViewer viewForm = new frmReportViewer();
			viewForm.Show( oMDIParent, this.m_oGlobal, oReport );
		}
		#endregion

		/// <summary>
		/// Columns are added in display order and looked up by name, so each name must exist in the
		/// table that ListAsTable returns.
		/// </summary>
		private void MyLayoutColumns( TorvaTor.ReportColumns engine, System.Data.DataColumnCollection columns ) {
			engine.Add( columns["Employee"], WellaRia.LayoutColumnFlagEnum.None );
			engine.Add( columns["SSN"], WellaRia.LayoutColumnFlagEnum.None );
			// With no benefit chosen, the report spans all benefits, so each row needs its benefit
			// shown.
			if( this.ctlBenefitID.SelectedID.IsNull ) {
				engine.Add( columns["Benefit"], WellaRia.LayoutColumnFlagEnum.None );
			}
			engine.Add( columns["First Enrolled"], WellaRia.LayoutColumnFlagEnum.None );
			engine.Add( columns["Last Enrolled"], WellaRia.LayoutColumnFlagEnum.None );
			engine.Add( columns["Plan"], WellaRia.LayoutColumnFlagEnum.None );
			engine.Add( columns["Provider"], WellaRia.LayoutColumnFlagEnum.None );
			engine.Add( columns["Coverage"], WellaRia.LayoutColumnFlagEnum.None );
			engine.Add( columns["Dependents"], WellaRia.LayoutColumnFlagEnum.None );
			engine.Add( columns["Employee Premium"], WellaRia.LayoutColumnFlagEnum.None );
			engine.Add( columns["Employer Premium"], WellaRia.LayoutColumnFlagEnum.None );

			engine.Add( columns["Home Address"], WellaRia.LayoutColumnFlagEnum.None );
			System.Data.DataColumn dcContinuedAddressLine = columns["Home Address (cont.)"];
			// Captions drop the Home prefix on the continuation, city, state and ZIP columns; this
			// changes the DataColumn itself, not only the report header.
			dcContinuedAddressLine.Caption = "Address (cont.)";
			engine.Add( dcContinuedAddressLine, WellaRia.LayoutColumnFlagEnum.None );
			System.Data.DataColumn dcCity = columns["Home City"];
			dcCity.Caption = "City";
			engine.Add( dcCity, WellaRia.LayoutColumnFlagEnum.None );
			System.Data.DataColumn dcState = columns["Home State"];
			dcState.Caption = "State";
			engine.Add( dcState, WellaRia.LayoutColumnFlagEnum.None ); 
			System.Data.DataColumn dcZip = columns["Home ZIP"];
			dcZip.Caption = "ZIP";
			engine.Add( dcZip, WellaRia.LayoutColumnFlagEnum.None );
		}
	}
}
