/*
 * Resolves the training list's column positions once and copies each row into a
 * PersonXTrainingSelect. The version number decides whether the three newer columns are read.
 */
using System.Data;

namespace WellaRia
{
	class PersonXTrainingSelectOrdinals
	{
		public PersonXTrainingSelectOrdinals(int version, IDataReader reader)
		{
			m_iTrainingIDOrdinal = reader.GetOrdinal("TrainingID");
			m_iBeganPast1900Ordinal = reader.GetOrdinal("Began");
			m_iCompletedOrdinal = reader.GetOrdinal("Completed");
			m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
			m_iPersonIDOrdinal = reader.GetOrdinal("PersonID");
			m_iPersonListAsOrdinal = reader.GetOrdinal("Person");
			m_iTrainingOrdinal = reader.GetOrdinal("Training");

			// Below 152 these three columns are never looked up. The value -1 marks each one as
			// not read, so an older result set needs none of them.
			if (version >= 152)
			{
				m_iHoursOrdinal = reader.GetOrdinal("Hours");
				m_iCommentsOrdinal = reader.GetOrdinal("Comments");
				m_iExpiresOrdinal = reader.GetOrdinal("Expires");
			}
			else
			{
				m_iHoursOrdinal = -1;
				m_iCommentsOrdinal = -1;
				m_iExpiresOrdinal = -1;
			}
		}

		public void FillObjectFromReader(PersonXTrainingSelect item, IDataReader reader)
		{
			item.TrainingID = reader.GetInt32(m_iTrainingIDOrdinal);
			// Began is read as a datetime column, while Completed and Expires go through
			// NullableDate.Read instead of a typed getter.
			item.Began = reader.GetDateTime(m_iBeganPast1900Ordinal);
			item.Completed = WelleFen.NullableDate.Read(reader, m_iCompletedOrdinal);
			item.ItemID = reader.GetInt32(m_iItemIDOrdinal);
			item.PersonID = reader.GetInt32(m_iPersonIDOrdinal);
			item.PersonListAs = reader.GetString(m_iPersonListAsOrdinal);
			item.Training = reader.GetString(m_iTrainingOrdinal);

			// Columns that are not read fall back to the same defaults a new PersonXTraining has.
			// At version 151, for example, Hours is 0, Comments is empty and Expires is
			// NullableDate.Null.
			if (m_iHoursOrdinal >= 0)
				item.Hours = reader.GetDecimal(m_iHoursOrdinal);
			else
				item.Hours = 0;
			if (m_iCommentsOrdinal >= 0)
				item.Comments = reader.GetString(m_iCommentsOrdinal);
			else
				item.Comments = "";
			if (m_iExpiresOrdinal >= 0)
				item.Expires = WelleFen.NullableDate.Read(reader, m_iExpiresOrdinal);
			else
				item.Expires = WelleFen.NullableDate.Null;
		}

		private int m_iTrainingIDOrdinal;
		private int m_iBeganPast1900Ordinal;
		private int m_iCompletedOrdinal;
		private int m_iItemIDOrdinal;
		private int m_iPersonIDOrdinal;
		private int m_iPersonListAsOrdinal;
		private int m_iTrainingOrdinal;
		private int m_iHoursOrdinal;
		private int m_iCommentsOrdinal;
		private int m_iExpiresOrdinal;

	}
}
