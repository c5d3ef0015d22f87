/*
 * Reads and writes per-object audit settings through stored procedures. List returns one
 * AuditSettingSelect per row, carrying the object name, the mask of audited actions and the mask
 * of actions that can be audited. AuditSettingX.Update writes one object's mask back inside a
 * caller's transaction.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
namespace WellaRia
{
	public class AuditSettingX
	{
		public int ObjectID;
		public WelleFen.ReadWriteCreateDeleteEnum ActionMask;

		public void Update(SqlTransaction transaction)
		{
			SqlCommand	cmd = WelleFen.Data.CreateSqlCommand("spAuditSettingUpdate", transaction);
			SqlParameterCollection parameters = cmd.Parameters;
			parameters.Add("@object_id", SqlDbType.Int		).Value = ObjectID;
			// The mask is written as its plain integer value, without the four-bit trim that is
			// applied when reading.
			parameters.Add("@audit_event_mask", SqlDbType.Int).Value = (int)ActionMask;
			cmd.ExecuteNonQuery();
		}
	}
	public class AuditSettingSelect : AuditSettingX
	{
		public string Object;
		public WelleFen.ReadWriteCreateDeleteEnum PossibleActionMask;

		public override string ToString()
		{
			return Object;
		}
	}
	public class AuditSettings
	{
		public static AuditSettingSelect[] List(SqlConnection openConnection)
		{
			// Below server version 96 the procedure is not called at all and an empty array is
			// returned, so callers see no settings rather than an error.
			if (Company.GetServerVersion(openConnection) < 96)
			{
				return new AuditSettingSelect[] {};
			}

			System.Collections.ArrayList	array			= new System.Collections.ArrayList();
			IDataReader				reader = WelleFen.Data.ExecuteCommandReturnReader(openConnection, "spAuditSettingList");
			try
			{
				AuditSettingSelectOrdinals	ordinals = new AuditSettingSelectOrdinals(reader);

				while (reader.Read())
				{
					AuditSettingSelect	auditSetting = new AuditSettingSelect();
					ordinals.FillObjectFromReader(auditSetting, reader);
					array.Add(auditSetting);
				}
			}
			finally
			{
				if (null != reader) ((IDisposable)reader).Dispose();
			}

			return (AuditSettingSelect[])array.ToArray(typeof(AuditSettingSelect));
		}
		private class AuditSettingSelectOrdinals
		{
			private int m_iObjectIDOrdinal;
			private int m_iAuditEventMaskOrdinal;
			private int m_iObjectOrdinal;
			private int m_iPossibleEventMaskOrdinal;
			/// <summary>
			/// Column names contain spaces, such as "Audit Event Mask", and must match the
			/// procedure's result exactly, since GetOrdinal throws on a missing name.
			/// </summary>
			public AuditSettingSelectOrdinals(IDataReader reader)
			{
				m_iObjectIDOrdinal = reader.GetOrdinal("ObjectID");
				m_iObjectOrdinal    = reader.GetOrdinal("Object");
				m_iAuditEventMaskOrdinal = reader.GetOrdinal("Audit Event Mask");
				m_iPossibleEventMaskOrdinal = reader.GetOrdinal("Possible Event Mask");
			}
			public void FillObjectFromReader(AuditSettingSelect setting, IDataReader reader)
			{
				setting.ObjectID	= reader.GetInt32(m_iObjectIDOrdinal);
				setting.Object		= reader.GetString(m_iObjectOrdinal);
				Int32 iMask = reader.GetInt32(m_iAuditEventMaskOrdinal);
				// Only the low four bits are kept before the cast; a stored mask of 19 (binary
				// 10011) becomes 3.
				setting.ActionMask	= (WelleFen.ReadWriteCreateDeleteEnum)(iMask & 15);
				iMask = reader.GetInt32(m_iPossibleEventMaskOrdinal);
				setting.PossibleActionMask	= (WelleFen.ReadWriteCreateDeleteEnum)(iMask & 15);
			}
		}
		
	}
}
