/*
 * Maps applicant stage records between plain objects and stored procedures on an already-open SQL
 * connection. ApplicantStage carries the order and text that an insert needs, and ApplicantStageX
 * adds the identifier that update, select and list work with. Writes copy fields into command
 * parameters through FillParameters. Reads resolve column positions once into an ordinals helper,
 * then copy each row into a new ApplicantStageX. Every reader is closed in a finally block, even
 * if a column read throws.
 */
using System.Data;
using System.Data.SqlClient;

namespace WellaRia
{
	#region Classes
	public class ApplicantStage
	{
		public int Order;
		public string StageText;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@order", SqlDbType.Int).Value = Order;
			parameters.Add("@stage", SqlDbType.VarChar, 50).Value = StageText;
		}
	}

	public class ApplicantStageX : ApplicantStage
	{
		public int StageID;

		/// <summary>
		/// Hides rather than overrides the base method, so the static type decides which version
		/// runs: Update passes an ApplicantStageX and gets all three parameters, while Insert calls
		/// through ApplicantStage and gets only order and text.
		/// </summary>
		internal void FillParameters(SqlParameterCollection parameters)
		{
			base.FillParameters(parameters);
			parameters.Add("@stage_id", SqlDbType.Int).Value = StageID;
		}
	}
	#endregion

	public class ApplicantStages
	{
		#region Ordinal classes
		/// <summary>
		/// Looks up column positions by name once per reader so each row can be read by index;
		/// GetOrdinal throws if a named column is missing from the result.
		/// </summary>
		private class ApplicantStageOrdinals
		{
			private int	m_iStageOrdinal;
			private int	m_iOrderOrdinal;

			public ApplicantStageOrdinals(IDataReader reader)
			{
				m_iStageOrdinal = reader.GetOrdinal("Stage");
				m_iOrderOrdinal = reader.GetOrdinal("Order");
			}

			public void FillObjectFromReader(ApplicantStage stage, IDataReader reader)
			{
				stage.StageText	= reader.GetString(m_iStageOrdinal);
				stage.Order			= reader.GetInt32(m_iOrderOrdinal);
			}
		}

		private class ApplicantStageXOrdinals : ApplicantStageOrdinals
		{
			private int	m_iStageIDOrdinal;

			public ApplicantStageXOrdinals(IDataReader reader) : base (reader)
			{
				m_iStageIDOrdinal = reader.GetOrdinal("StageID");
			}

			public void FillObjectFromReader(ApplicantStageX stage, IDataReader reader)
			{
				base.FillObjectFromReader(stage, reader);
				stage.StageID = reader.GetInt32(m_iStageIDOrdinal);
			}
		}
		#endregion

		public static int Insert(SqlConnection openConnection, ApplicantStage stage)
		{
			SqlCommand	cmd		= WelleFen.Data.CreateSqlCommand("spApplicantStageInsert", openConnection);
			SqlParameterCollection	parameters = cmd.Parameters;
			stage.FillParameters(parameters);
			// The procedure writes the new key into this output parameter, and the cast below
			// expects it to hold an int once the command has run.
			SqlParameter returnParameter = parameters.Add("@stage_id", SqlDbType.Int);
			returnParameter.Direction	= ParameterDirection.Output;
			cmd.ExecuteNonQuery();
			return (int)returnParameter.Value;
		}

		public static void Update(SqlConnection openConnection, ApplicantStageX stage)
		{
			SqlCommand	cmd		= WelleFen.Data.CreateSqlCommand("spApplicantStageUpdate", openConnection);
			stage.FillParameters(cmd.Parameters);
			cmd.ExecuteNonQuery();
		}

		public static void Delete(SqlConnection openConnection, int stageID)
		{
			WelleFen.Data.ExecuteCommand(openConnection, "spApplicantStageDelete", "@stage_id", stageID);
		}

		public static ApplicantStageX		Select(SqlConnection openConnection, int stageID)
		{
			ApplicantStageX	stage;
			
			IDataReader		reader	= WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spApplicantStageSelect", "@stage_id", stageID);
			try
			{
				// Only the first row is read; when there is no row the method returns null rather
				// than throwing.
				if (reader.Read())
				{
					stage						= new ApplicantStageX();
					ApplicantStageXOrdinals	ordinals = new ApplicantStageXOrdinals(reader);
					ordinals.FillObjectFromReader(stage, reader);
				}
				else 
				{
					stage = null;
				}
			}
			finally
			{
				reader.Close();
			}

			return stage;
		}

		public static ApplicantStageX[]		List(SqlConnection openConnection)
		{
			System.Collections.ArrayList	array			= new System.Collections.ArrayList();
			IDataReader				reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spApplicantStageList");
			try
			{
				// Built before the first Read, so an empty result still yields an empty array
				// rather than null.
				ApplicantStageXOrdinals	ordinals = new ApplicantStageXOrdinals(reader);

				while (reader.Read())
				{
					ApplicantStageX	stage = new ApplicantStageX();
					ordinals.FillObjectFromReader(stage, reader);
					array.Add(stage);
				}
			}
			finally
			{
				reader.Close();
			}

			return (ApplicantStageX[])array.ToArray(typeof(ApplicantStageX));
		}
	}
}
