/*
 * Builds a comma-separated label for a bit mask of leave types by walking the given type array in
 * order, appending each type whose TypeID shares a bit with the mask, and caches the label per
 * mask.
 */
using System;
using System.Collections;
using System.Text;
using System.Data.SqlClient;
using WellaRia;

namespace PrivaFen
{
	/// <summary>
	/// LeaveTypesLabel sorgt für die Anzeige der Urlaubstypen im Bearbeitungs-Fenster
	/// </summary>
	public class LeaveTypesLabel
	{
		private LeaveTypeSelect[] m_oLeaveTypes;
		private Hashtable		  m_oLeaveTypesHash = new Hashtable();

		public LeaveTypesLabel(LeaveTypeSelect[] types)
		{
			m_oLeaveTypes = types;
		}

		public string GetLabel(int typeMask)
		{
			if (m_oLeaveTypesHash.Contains(typeMask))
			{
				return (string)m_oLeaveTypesHash[typeMask];
			}
			
			StringBuilder builder = new StringBuilder(256);
			int rest = typeMask;
			
			foreach (LeaveTypeX type in m_oLeaveTypes)
			{
				if ((type.TypeID & typeMask) != 0)
				{
					if (builder.Length > 0)
					{
						builder.Append(", ");
					}
					builder.Append(type.ToString());
					// Clears the matched ID bits so the loop can stop once nothing is left: mask 5
					// with IDs 1, 2, 4 appends 1 (rest 4), skips 2, appends 4 (rest 0) and breaks.
					rest ^= type.TypeID;
					if (rest == 0)
					{
						break;
					}
				}				
			}
			string ret = builder.ToString();
			m_oLeaveTypesHash[typeMask] = ret;
			return ret;
		}		
	}
}
