/*
 * Holds optional filter values for listing person training and runs the list procedure with them.
 * Results come back either as a DataTable or as PersonXTrainingSelect objects, each time with an
 * authorized flag taken from an output parameter. Both list methods share one command builder,
 * which asks the server for its version and adds only the parameters that version accepts.
 */
using WelleFen;
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	public class TrainingFilterV95
	{
		#region "Properties"
		public NullableInt TrainingID = NullableInt.Null;
		public NullableInt BatchID = NullableInt.Null;
		public TriState Completed = TriState.Null;
		public DateTime CompletedMin = DateTime.MinValue;
		public DateTime CompletedMax = DateTime.MaxValue;
		public DateTime BeganMin = DateTime.MinValue;
		public DateTime BeganMax = DateTime.MaxValue;
		public NullableDate ExcludeExpires = NullableDate.Null;
		public NullableDate ExpiresBefore = NullableDate.Null;
		#endregion

		private SqlCommand ListAsCommand(SqlConnection openConnection, out SqlParameter authorizedParam)
		{
			int version = Company.GetServerVersion(openConnection);
			SqlCommand command = Data.CreateSqlCommand("spPersonXTrainingList3", openConnection);
			SqlParameterCollection parameters = command.Parameters;
			parameters.Add("@training_id", SqlDbType.Int).Value = TrainingID.Value;
			parameters.Add("@batch_id", SqlDbType.Int).Value = BatchID.Value;
			parameters.Add("@completed", SqlDbType.Bit).Value = Completed.Value;
			parameters.Add("@completed_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CompletedMin);
			parameters.Add("@completed_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(CompletedMax);
			parameters.Add("@began_min", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(BeganMin);
			parameters.Add("@began_max", SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900(BeganMax);
			if (version >= 152 && !ExcludeExpires.IsNull)
				parameters.Add("@exclude_expired", SqlDbType.Int).Value = ExcludeExpires.ToDaysPast1900();
			if (version >= 160 && !ExpiresBefore.IsNull)
				parameters.Add("@expires_before", SqlDbType.Int).Value = ExpiresBefore.ToDaysPast1900();
			authorizedParam = parameters.Add("@authorized", SqlDbType.Bit);
			authorizedParam.Direction = ParameterDirection.Output;
			return command;
		}

		public DataTable ListAsTable(SqlConnection openConnection, out bool authorized)
		{
			SqlParameter authorizedParam;
			SqlCommand command = ListAsCommand(openConnection, out authorizedParam);
			DataTable dataTable;
			using (IDataReader reader = command.ExecuteReader())
			{
				dataTable = Data.ConvertDataReaderToDataTable(reader);
			}
			// The authorized output is read only after the reader is disposed, because SqlClient
			// fills output parameters once the result set is closed. The bool cast throws if the
			// value is DBNull.
			authorized = (bool)authorizedParam.Value;
			return dataTable;
		}

		public PersonXTrainingSelect[] List(SqlConnection openConnection, out bool authorized)
		{
			// The version is needed again here to tell the ordinals class which columns to read.
			int version = Company.GetServerVersion(openConnection);
			SqlParameter authorizedParam;
			SqlCommand command = ListAsCommand(openConnection, out authorizedParam);
			ArrayList arrayList = new ArrayList();
			using (IDataReader reader = command.ExecuteReader())
			{
				PersonXTrainingSelectOrdinals ordinals = new PersonXTrainingSelectOrdinals(version, reader);
				while (reader.Read())
				{
					PersonXTrainingSelect itemSelect = new PersonXTrainingSelect();
					ordinals.FillObjectFromReader(itemSelect, reader);
					arrayList.Add(itemSelect);
				}
			}
			authorized = (bool)authorizedParam.Value;
			return (PersonXTrainingSelect[])arrayList.ToArray(typeof(PersonXTrainingSelect));
		}
	}
}
