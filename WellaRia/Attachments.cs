/*
 * Stores an uploaded file's bytes, name and MIME type through a stored procedure on an open
 * connection, and returns the identifier that the procedure sets in its output parameter.
 */
using System.Data;
using System.Data.SqlClient;
namespace WellaRia
{
	public class Attachments
	{
		public static int UploadTemp(SqlConnection openConnection, byte[] attachment, string name, string mimeType)
		{
			SqlCommand	cmd = WelleFen.Data.CreateSqlCommand("spAttachmentTempUpload", openConnection);
			SqlParameterCollection	parameters = cmd.Parameters;
			parameters.Add("@attachment", SqlDbType.Image).Value = attachment;
			parameters.Add("@name", SqlDbType.VarChar, 50).Value = name;
			parameters.Add("@type", SqlDbType.VarChar, 50).Value = mimeType;
			SqlParameter returnParameter = parameters.Add("@attachment_id", SqlDbType.Int);
			returnParameter.Direction = ParameterDirection.Output;
			cmd.ExecuteNonQuery();
			return (int)returnParameter.Value;
		}
	}
}
