/*
 * Reads, writes and deletes medical facility records, each an ID plus a flags value.
 * MedicalFacility saves itself through the insert or update procedure, and both fill their
 * commands through the same FillParameters, so both always send @facility_id and @flags.
 * MedicalFacilities reads one record through a nested ordinal helper and deletes by ID. Select
 * returns null on servers older than version 132 and when no row matches.
 */
using System.Data.SqlClient;
using System.Data;
using System;
using WelleFen;

namespace WellaRia
{
    public class MedicalFacility
    {
        public int FacilityID;
        public MedicalFacilityFlagEnum Flags;

        /// <summary>
        /// Masks Flags with the Active bit, so other set bits do not change the result.
        /// </summary>
        public bool Active
        {
            get
            {
                return (Flags & MedicalFacilityFlagEnum.Active) > 0;
            }
        }
        private void FillParameters( SqlParameterCollection parameters)
        {
            parameters.Add(
                "@facility_id",
                SqlDbType.Int).Value = FacilityID;
            parameters.Add(
                "@flags",
                SqlDbType.Int).Value = Flags;
        }
        /// <summary>
        /// The command runs with the parameters that CreateSqlCommand and FillParameters set.
        /// </summary>
        public void Insert(SqlTransaction transaction)
        {
            SqlCommand command = Data.CreateSqlCommand(
                "spMedicalFacilityInsert",
                transaction);
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            command.ExecuteNonQuery();
        }
        /// <summary>
        /// Sends the same two parameters as Insert, inside the caller's transaction.
        /// </summary>
        public void Update(SqlTransaction transaction)
        {
            SqlCommand command = Data.CreateSqlCommand(
                "spMedicalFacilityUpdate",
                transaction);
            SqlParameterCollection parameters = command.Parameters;
            FillParameters(parameters);
            command.ExecuteNonQuery();
        }
    }
    public class MedicalFacilities
    {
        public MedicalFacility Select(
            SqlConnection openConnection,
            int facilityID)
        {
            // Version 131 or lower returns null without a query, the same result as a missing row,
            // so callers cannot tell the two apart.
            int version = Company.GetServerVersion( openConnection);
            if (version < 132)
                return null;
            SqlCommand command = Data.CreateSqlCommand(
                "spMedicalFacilitySelect",
                openConnection);
            SqlParameterCollection parameters = command.Parameters;
            parameters.Add("@facility_id", SqlDbType.Int).Value = facilityID;
            using (IDataReader odsReader = command.ExecuteReader())
            {
                if (odsReader.Read())
                {
                    // Ordinals are looked up only once a row exists; the using block disposes the
                    // reader on both return paths.
                    MedicalFacilityOrdinals ordinals = new MedicalFacilityOrdinals( odsReader);
                    MedicalFacility facility = new MedicalFacility();
                    ordinals.FillObjectFromReader(
                        facility,
                        odsReader);
                    return facility;
                }
                else
                    return null;
            }
        }
        public void Delete(
            SqlTransaction transaction,
            int facilityID)
        {
            Data.ExecuteCommand(
                transaction,
                "spMedicalFacilityDelete",
                "@facility_id", facilityID);
        }
        /// <summary>
        /// Flags is read as an Int32 and cast to the enum, so any integer in the column is
        /// accepted, combined bits included.
        /// </summary>
        class MedicalFacilityOrdinals
        {
            private int m_iFacilityIDOrdinal;
            private int m_iFlagsOrdinal;

            public MedicalFacilityOrdinals(
                IDataReader odsReader)
            {
                m_iFacilityIDOrdinal = odsReader.GetOrdinal("FacilityID");
                m_iFlagsOrdinal = odsReader.GetOrdinal("Flags");
            }
            public void FillObjectFromReader(
                MedicalFacility facility,
                IDataReader odsReader)
            {
                facility.FacilityID = odsReader.GetInt32(m_iFacilityIDOrdinal);
                facility.Flags = (MedicalFacilityFlagEnum)odsReader.GetInt32(m_iFlagsOrdinal);
            }
        }
    }
}
