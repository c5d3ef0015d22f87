/*
 * Report settings for the InsuranceEnrollment basis, shown under the Benefits menu. Its one extra
 * setting is a BenefitFilter kept in the first slot of Settings. Reset appends it, Filter reads
 * and writes that slot, and IsValid rejects the template unless the slot holds a BenefitFilter
 * that passes its own IsValid. Columns come from a single stored procedure whatever the server
 * version.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class BenefitReportSettings :ReportTemplate4
	{
		public BenefitReportSettings()
		{
		}

		public BenefitReportSettings(ReportTemplate4 basis) : base(basis)
		{
		}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
		{
			return CustomReportMenuEnum.Benefits;
		}

		public override bool IsValid()
		{
			// Count is tested before indexing, so an empty Settings returns false instead of
			// throwing. Because && short-circuits, the filter's own IsValid runs only once the
			// type test has succeeded.
			bool valid = Settings.Count > 0 && Settings[0]!=null && Settings[0] is BenefitFilter && ((BenefitFilter) Settings[0]).IsValid();
			valid = valid && base.IsValid();
			return valid;
		}

		public BenefitFilter Filter
		{
			// The cast throws if the first slot holds anything but a BenefitFilter, so a passing
			// IsValid should come first.
			get{return (BenefitFilter) Settings[0];}
			set{Settings[0] = value;}
		}

		public override void Reset()
		{
			base.Reset();
			this.SelectedColumns = new string[] {
				"Employee",
				"Benefit",
				"DOB",
				"SSN",
				"Enrollment",
				"Provider",
				"Plan",
				"Coverage",
				"Employee Premium",
				"Employer Premium"};
			// Filter and IsValid read this at index 0, so it must be the first entry in Settings
			// after base.Reset.
			Settings.Add(new BenefitFilter());
			BasisID=CustomReportBasisEnum.InsuranceEnrollment;
			Name=StringUtilities.FormatObjectName(BasisID.ToString());
			this.SortColumns = new string[]{"Employee", "Benefit"};
		}

		public static BenefitReportSettings Select(SqlConnection openConnection, int templateID)
		{
			ReportTemplate4 basis = ReportTemplates3.Select(openConnection, templateID);
			return new BenefitReportSettings(basis);
		}

		public static BenefitReportSettings SelectDefault(SqlConnection openConnection)
		{
			ReportTemplate4 basis = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.InsuranceEnrollment);
			return new BenefitReportSettings(basis);
		}

		public override ReportColumnCollection GetReportColumnCollection(SqlConnection openConnection)
		{
			ReportColumnCollection collection = new ReportColumnCollection();
			collection.Requery(openConnection, "spEmployeeBenefitListReportColumns");
			return collection;
		}
	}
}
