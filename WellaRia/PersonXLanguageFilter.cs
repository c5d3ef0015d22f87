/*
 * Lists employees' language proficiencies: an employee criterion is turned into a batch ID, which
 * goes with a proficiency range to the spPersonXLanguage2List procedure, and the rows come back as
 * an open reader or as PersonXLanguageSelect objects.
 */
namespace WellaRia
{
	using System.Data;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	using System.DirectoryServices;
	using System;

	using WelleFen;

	public class PersonXLanguageFilter
	{
		/// <summary>
		/// Starts as the Active2 criterion; the personID constructor replaces it with a
		/// single-employee criterion.
		/// </summary>
		private FilterCriteriaEmployees Employees = FilterCriteriaEmployees.Active2;
		/// <summary>
		/// No code in the class changes these bounds, so each query sends the full int range.
		/// </summary>
		private int ProficiencyMin  = System.Int32.MinValue;
		private int ProficiencyMax  = System.Int32.MaxValue;
		
		public PersonXLanguageFilter(int personID)
		{
			Employees = FilterCriteriaEmployees.Employee(personID);
		}

		public PersonXLanguageFilter()
		{
		}


		public PersonXLanguageSelect[] List(SqlConnection openConnection)
		{
			System.Collections.ArrayList itemx = new System.Collections.ArrayList();

			using (System.Data.IDataReader reader = ListAsReader(openConnection))
			{
				PersonXLanguageSelectOrdinals ordinals = new PersonXLanguageSelectOrdinals(reader);
				while (reader.Read())
				{
					PersonXLanguageSelect item = new PersonXLanguageSelect();
					ordinals.FillObjectFromReader(item, reader);
					itemx.Add(item);
				}
			}

			return (PersonXLanguageSelect[])itemx.ToArray(typeof(PersonXLanguageSelect));
		}


		public IDataReader ListAsReader(SqlConnection openConnection)
		{
			// The criterion reaches the procedure only as the batch ID that Batch returns.
			int batch = Employees.Batch(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spPersonXLanguage2List", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@batch_id", System.Data.SqlDbType.Int).Value = batch;
			parameters.Add("@min_proficiency_id", System.Data.SqlDbType.Int).Value = ProficiencyMin;
			parameters.Add("@max_proficiency_id", System.Data.SqlDbType.Int).Value = ProficiencyMax;

			return command.ExecuteReader();
		}
	}
}
