/*
 * Holds the settings of a punch analysis report, a period-and-employee report whose own options
 * sit at fixed positions in the inherited Settings list. Reset fills the defaults and appends
 * three option values. IsValid checks their positions and types before the base check, and the
 * three properties read and write those positions by cast. Select and SelectDefault load a stored
 * template and wrap it in this type.
 */
using System;

namespace WellaRia
{
	[Serializable()]
	public class PunchAnalysisReportSettings : ReportTemplate4EmployeesPeriod
	{
		public PunchAnalysisReportSettings() : base()
			{
			}

		public PunchAnalysisReportSettings(ReportTemplate4 basis) : base(basis)
			{
			}

		public override CustomReportMenuEnum GetDefaultParentMenuID()
			{
			return CustomReportMenuEnum.TimeCards;
			}

		public override void Reset()
			{
			base.Reset ();

			this.SortColumns = new string[] {"Row"};
			this.SelectedColumns = new string[] {"Row", "vIn", "vOut", "vHours", "vBreak"};
			this.BasisID = CustomReportBasisEnum.PunchAnalysis;
			// BasisID must be set first, because the default name is formatted from its text.
			this.Name = WelleFen.StringUtilities.FormatObjectName(BasisID.ToString());
			this.Filter = FilterCriteriaEmployees.Active2;
			this.Period = new SelectedPeriodStandard(PeriodOptionEnum.ThisWeek);

			this.ReportOutputSelections.SaveToFile = true;
			// These three values are expected at indices 2, 3 and 4, where IsValid and the
			// properties read them; that holds only if base.Reset leaves exactly two entries in
			// Settings.
			this.Settings.Add(0); // 2
			this.Settings.Add(false); // 3
			this.Settings.Add(4); // 4
			}

		/// <summary>
		/// Count &gt; 4 ensures that index 4 exists; each slot must also be non-null and of the
		/// type its property unboxes, or the getter's cast would throw.
		/// </summary>
		public override bool IsValid()
			{
			bool valid = this.Settings.Count > 4 &&
				this.Settings[2] != null && this.Settings[2] is int &&
				this.Settings[3] != null && this.Settings[3] is bool &&
				this.Settings[4] != null && this.Settings[4] is int;

			valid = valid && base.IsValid();

			return valid;
			}

		public int TimeTypeExcludeMask
			{
			get { return (int) this.Settings[2]; }
			set { this.Settings[2] = value; }
			}

		public bool ExcludePendingTime
			{
			get { return (bool) this.Settings[3]; }
			set { this.Settings[3] = value; }
			}

		public int RoundingDecimals
			{
			get { return (int) this.Settings[4]; }
			set { this.Settings[4] = value; }
			}

		/// <summary>
		/// Hides the inherited static Select, so callers get this type only when they call it
		/// through this class.
		/// </summary>
		public static new PunchAnalysisReportSettings Select(System.Data.SqlClient.SqlConnection openConnection, int templateID)
			{
			ReportTemplate4 basic = ReportTemplates3.Select(openConnection, templateID);

			PunchAnalysisReportSettings settings = new PunchAnalysisReportSettings(basic);

			return settings;
			}

		public static new PunchAnalysisReportSettings SelectDefault(System.Data.SqlClient.SqlConnection openConnection)
			{
			ReportTemplate4 basic = ReportTemplates3.SelectDefault(openConnection, CustomReportBasisEnum.PunchAnalysis);

			PunchAnalysisReportSettings settings = new PunchAnalysisReportSettings(basic);

			return settings;
			}

		public override ReportColumnCollection GetReportColumnCollection(System.Data.SqlClient.SqlConnection openConnection)
			{
			int serverVersion = WellaRia.Company.GetServerVersion(openConnection);
			ReportColumnCollection cols = new ReportColumnCollection();
			
			// Below server version 132 no procedure is queried and the collection is returned
			// empty.
			if (serverVersion >= 132)
			{
				cols.Requery(openConnection, "spEmployeeTimeList5ReportColumns");
			}
			
			return cols;
			}
		}
	}
