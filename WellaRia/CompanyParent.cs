/*
 * Holds the parent company's name and address. Update stores them through spCompanyParentUpdate,
 * and Select loads them from the first row of spCompanyParentSelect, whose column names carry a
 * "Parent Company" prefix. FillParameters is internal and only adds parameters, so any command
 * expecting the same eight varchar(50) values can use it.
 */
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
    public class CompanyParent
    {
        public string Name;
        public string Address;
        public string AddressCont;
        public string City;
        public string County;
        public string State;
        public string Zip;
        public string Country;

        /// <summary>
        /// A null field leaves Value null, which SqlClient sends as a missing parameter, not as SQL
        /// NULL.
        /// </summary>
        internal void FillParameters(SqlParameterCollection parameters)
        {
            parameters.Add("@name", SqlDbType.VarChar, 50).Value = Name;
            parameters.Add("@address", SqlDbType.VarChar, 50).Value = Address;
            parameters.Add("@address_cont", SqlDbType.VarChar, 50).Value = AddressCont;
            parameters.Add("@city", SqlDbType.VarChar, 50).Value = City;
            parameters.Add("@county", SqlDbType.VarChar, 50).Value = County;
            parameters.Add("@state", SqlDbType.VarChar, 50).Value = State;
            parameters.Add("@zip", SqlDbType.VarChar, 50).Value = Zip;
            parameters.Add("@country", SqlDbType.VarChar, 50).Value = Country;
        }
        public void Update(SqlConnection openConnection)
        {
            SqlCommand command = Data.CreateSqlCommand("spCompanyParentUpdate", openConnection);
            SqlParameterCollection parameters = command.Parameters;

            this.FillParameters(parameters);

            command.ExecuteNonQuery();
        }
        public static CompanyParent Select(SqlConnection openConnection)
        {
            CompanyParent item = new CompanyParent();

            IDataReader reader = Data.ExecuteCommandReturnReader(openConnection, "spCompanyParentSelect");

            // Ordinals are looked up before Read; this works because column metadata is available
            // as soon as the reader opens.
            int iNameOrdinal = reader.GetOrdinal("Parent Company Name");
            int iAddressOrdinal = reader.GetOrdinal("Parent Company Address");
            int iAddressContOrdinal = reader.GetOrdinal("Parent Company Address Cont");
            int iCityOrdinal = reader.GetOrdinal("Parent Company City");
            int iCountyOrdinal = reader.GetOrdinal("Parent Company County");
            int iStateOrdinal = reader.GetOrdinal("Parent Company State");
            int iZipOrdinal = reader.GetOrdinal("Parent Company Zip");
            int iCountryOrdinal = reader.GetOrdinal("Parent Company Country");

            reader.Read();

            try
            {
                // Only the first row is used, and GetString throws on a NULL column, so every
                // address part must come back as a string.
                item.Name = reader.GetString(iNameOrdinal);
                item.Address = reader.GetString(iAddressOrdinal);
                item.AddressCont = reader.GetString(iAddressContOrdinal);
                item.City = reader.GetString(iCityOrdinal);
                item.County = reader.GetString(iCountyOrdinal);
                item.State = reader.GetString(iStateOrdinal);
                item.Zip = reader.GetString(iZipOrdinal);
                item.Country = reader.GetString(iCountryOrdinal);
            }
            finally
            {
                reader.Close();
            }

            return item;
        }
    }
}
