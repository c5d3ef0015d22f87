/*
 * Helpers that turn failures into readable exceptions and messages: the null checks throw
 * ApplicationException naming the missing object, and AddDescriptionToException builds a message
 * from a failed SqlCommand. The overload without an exception passes null to the full one, which
 * gives an empty leading description.
 */
using System;
using System.Data.SqlClient;
using System.Text;

namespace WelleFen
{
	public class Debug
	{
		public static void AssertIfNull(object o, string objectName)
		{
			if (o == null)
				throw new ApplicationException(objectName + " was null.");
		}

		public static void AssertIfNull(object o, string objectName, string indexField, object indexValue)
		{
			if (o == null)
			{
				// With objectName "Order", indexField "Id" and indexValue 7 the message reads
				// "Order was null. (Id=7.)"; a null index value prints as null.
				string s = objectName + " was null. (" + indexField + "=";
				if (indexValue == null)
					s = s + "null";
				else
					s = s + indexValue.ToString();
				throw new ApplicationException(s + ".)");
			}
		}


        public static string AddDescriptionToException(SqlCommand command)
        {
            return AddDescriptionToException(command, null);
        }

        public static string AddDescriptionToException(SqlCommand command, Exception e)
        {
            string sErrorDescription = e==null? "" : e.Message;
            // A missing command, text or parameter collection still yields a message instead of a
            // NullReferenceException.
            if (command == null || command.CommandText == null || command.Parameters == null)
                return "AddDescriptionToException command parameter was null. " + sErrorDescription;

            StringBuilder oBuilder = new StringBuilder(1024);
            oBuilder.Append(sErrorDescription);

            SqlException s = e as SqlException;
            // SQL Server reports RAISERROR text raised without a message id as number 50000; such
            // messages are returned alone, while every other error gets the call details appended.
            if (s == null || s.Number != 50000)
            {
                oBuilder.Append(Environment.NewLine);
                oBuilder.Append(Environment.NewLine);

                oBuilder.Append("Failed call to ");
                oBuilder.Append(command.CommandText);
                oBuilder.Append(" ");
                if (command.Parameters.Count > 0)
                {
                    bool bFirst = true;
                    foreach (SqlParameter prm in command.Parameters)
                    {
                        if (!bFirst)
                        {
                            oBuilder.Append(",");
                        }
                        else
                        {
                            bFirst = false;
                        }
                        oBuilder.Append("@");
                        oBuilder.Append(prm.ParameterName);
                        oBuilder.Append("=");
                        // A null Value prints as unspecified and DBNull as null, so a call with
                        // two parameters reads like "Failed call to proc @a=1,@b=null. ".
                        if (prm.Value == null)
                        {
                            oBuilder.Append("unspecified");
                        }
                        else
                        {
                            if (prm.Value is System.DBNull)
                                oBuilder.Append("null");
                            else
                                oBuilder.Append(prm.Value.ToString());
                        }
                    }

                    oBuilder.Append(". ");
                }
            }
 
            return oBuilder.ToString();
        }
	}
}
