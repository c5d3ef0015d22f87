/*
 * Holds the filter choices of a report template and hands its storage to the static
 * ReportTemplates class. FillParameters maps each field to a named SQL parameter so that
 * ReportTemplates can build its commands from one place, and Insert and Update pass the template
 * itself to ReportTemplates.
 */
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
	{
	public class ReportTemplate
		{
		public string Template = "";

		public bool NoManager = false;

		public NullableInt ManagerID = new NullableInt();
		public NullableInt DivisionID = new NullableInt();
		public NullableInt DepartmentID = new NullableInt();
		public NullableInt LocationID = new NullableInt();
		public NullableInt ShiftID = new NullableInt();
		public NullableInt EmploymentStatusID = new NullableInt();
		public ArrayList FieldIDs = new ArrayList();

		/// <summary>
		/// Plugs the values of this class into the parameters. Used to help centralize work in <see cref="ReportTemplates"/>.
		/// </summary>
		internal void FillParameters(System.Data.SqlClient.SqlParameterCollection parameters, int serverVersion)
			{
			parameters.Add("@template_name", System.Data.SqlDbType.VarChar, 50).Value = Template;
			parameters.Add("@no_manager", System.Data.SqlDbType.Bit).Value = NoManager;
			parameters.Add("@manager_id", System.Data.SqlDbType.Int).Value = ManagerID.Value;
			parameters.Add("@division_id", System.Data.SqlDbType.Int).Value = DivisionID.Value;
			parameters.Add("@department_id", System.Data.SqlDbType.Int).Value = DepartmentID.Value;
			parameters.Add("@location_id", System.Data.SqlDbType.Int).Value = LocationID.Value;
			parameters.Add("@shift_id", System.Data.SqlDbType.Int).Value = ShiftID.Value;
			// The employment status parameter is added only for server version 20 or above, so
			// commands against older servers carry one parameter fewer.
			if (serverVersion >= 20)
				{
				parameters.Add("@employment_status_id", System.Data.SqlDbType.Int).Value = EmploymentStatusID.Value;
				}

			}
			
		public virtual int Insert(SqlTransaction transaction)
			{
			return ReportTemplates.Insert(transaction, this);
			}
			
		public virtual void Update(SqlTransaction transaction, int templateID)
			{
			ReportTemplates.Update(transaction, this, templateID);
			}
		}
		
	class ReportTemplateAdvanced : ReportTemplate
		{
		public ArrayList PersonIDs = new ArrayList();


		/// <summary>
		/// The body is the same as the base method, but here this has the static type
		/// ReportTemplateAdvanced, so the call binds to whichever ReportTemplates.Insert overload
		/// best matches that type.
		/// </summary>
		public override int Insert(SqlTransaction transaction)
			{
			return ReportTemplates.Insert(transaction, this);
			}
			
		/// <summary>
		/// Overridden for the same reason as Insert: the Update overload is chosen from the static
		/// type of this.
		/// </summary>
		public override void Update(SqlTransaction transaction, int templateID)
			{
			ReportTemplates.Update(transaction, this, templateID);
			}
			
		}
	}
