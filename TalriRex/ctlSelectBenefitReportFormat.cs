using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data.SqlClient;

using QuaroTo;
using WelleFen;
using WellaRia;
using ZenlaBex;

namespace TalriRex
{
	/// <summary>
	/// This control displays a dropdown of report formats.  It shows two things only, two 
	/// kinds of report formats: Benefit Enrollment Matrix and user-defined CustomReports 
	/// that are based on BenefitEnrollment.  However if only the default CustomReport is 
	/// stored, only Benefit Enrollment Matrix shows.
	/// </summary>
	public class ctlSelectBenefitReportFormat : PrisaTia.ctlAxCombo
	{
		// Last used RequerySyncDelegate
		private RequerySyncDelegate m_fnRequery;
		// QuaroTo
		private Global m_oGlobal;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlSelectBenefitReportFormat()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(Global global)
		{
			m_oGlobal = global;

			// Listen for changes in the CustomReport list
			m_fnRequery = new RequerySyncDelegate(RequeryBecauseCustomReportsListChanged);
			// The delegate is kept in a field so that Dispose can unsubscribe the same instance it
			// subscribed.
			m_oGlobal.Syncs.CustomReports.Subscribe(false, m_fnRequery);
		}

		private void RequeryBecauseCustomReportsListChanged(object sender, PrisaTia.RequeryReasonEnum reason, IListItem item)
		{
			// The only bases we care about are BenefitEnrollment/BenefitReportFormat.
			IReportTemplateListItem rt = item as IReportTemplateListItem;
			// Sync notifications whose item is not a report template are ignored.
			if (rt == null) 
				return;
			if (rt.BasisID == CustomReportBasisEnum.InsuranceEnrollment)
				Requery();
		}

		public override void Requery()
		{
			// Save
			NullableInt saveID = this.SelectedID;

			// Forget what we already have
			this.Clear();
			CustomReportBasisEnum testforBasis = CustomReportBasisEnum.InsuranceEnrollment;

			// Get list of report templates
			ReportTemplate4ListItem[] alist = new ReportTemplate4ListItem[0];
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				int serverversion = Company.GetServerVersion(conn);
				// Servers below version 111 get no entries at all, so the list stays empty and
				// IsMatrixSelected returns true.
				if (serverversion < 111)
					// No can do
					return;
				else
					alist = ReportTemplates3.List(conn, testforBasis);
			}

			// Add CustomReports
			int intdefault = 0;
			bool haveDefault = false;
			bool haveSaveID = false;
			foreach (ReportTemplate4ListItem item in alist)
			{
				this.AddItem(item);
				if (item.Default)
				{
					intdefault = item.Key;
					haveDefault = true;
				}
				// Search for the save ID
				if (saveID.Equals(item.Key))
					haveSaveID = true;
			}
			// int.MaxValue marks the placeholder default and is what IsUndefinedDefaultSelected
			// tests for.
			if (!haveDefault)
				// No default CustomReport: add an undefined default whose ID is int.MaxValue
				this.AddItem(new ListItem(StringUtilities.FormatObjectName(testforBasis.ToString()), int.MaxValue));
			// The matrix entry is added without an ID, so a null SelectedID identifies it.
			AddItem("Insurance Enrollment Matrix");
			// Reselect what we had
			if (saveID.IsNull)
				this.SelectedID = NullableInt.Null;
			else if (haveSaveID)
				this.SelectedInt = saveID.ID;
			else if (haveDefault)
				this.SelectedInt = intdefault;
			else
				this.SelectedIndex = 0;		
		}

		public bool IsMatrixSelected()
		{
			// An empty list counts as the matrix being selected.
			return (this.Items.Count == 0 || this.SelectedID.IsNull);
		}

		public bool IsUndefinedDefaultSelected()
		{
			return (this.SelectedID.Equals(int.MaxValue));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (m_oGlobal != null)
					m_oGlobal.Syncs.CustomReports.Unsubscribe(m_fnRequery);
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
