/*
 * Maps directory key values to person IDs and lets numeric string keys match whatever their
 * leading zeros. Add stores each key as given and, when it is a digit string, also under its
 * parsed long value; Contains and PersonID try the exact key first, then that numeric form.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace QuaroTo
{
	public class PersonIDHashedByLDAPKey
	{
		/// <summary>
		/// Counts only exact-key entries, not the numeric index.
		/// </summary>
		public int Count
		{
			get { return this.m_oPureHash.Count; }
		}

		private Hashtable m_oPureHash = new Hashtable();
		/// <summary>
		/// Secondary index keyed by the parsed long of digit-string keys; for example Add(7,
		/// "0042") stores 42 -&gt; 7, so "42" or "00042" later finds person 7.
		/// </summary>
		private Hashtable m_oLongHash = new Hashtable();
		private const string m_tReg = @"^(0*)([0-9]+]*)$";

		public bool Contains(Object key){
			if (m_oPureHash.Contains(key)){
				return true;
			}

			if (key is string){
				Regex re0 = new Regex(PersonIDHashedByLDAPKey.m_tReg);
				Match m = re0.Match((string) key);
				if (!m.Success){
					return false;
				}

				long lParsedPersonID = Int64.Parse(m.Groups[2].Value);
				return this.m_oLongHash.Contains(lParsedPersonID);
			}

			return false;
		}

		public int PersonID(object key){
			if (m_oPureHash.Contains(key)){
				return (int) m_oPureHash[key];
			}

			if (key is string){
				Regex re0 = new Regex(PersonIDHashedByLDAPKey.m_tReg);
				Match m = re0.Match((string) key);
				if (!m.Success){
					return 0;
				}

				long lParsedPersonID = Int64.Parse(m.Groups[2].Value);
				// If the numeric form is missing as well, the result is 0.
				if (!this.m_oLongHash.Contains(lParsedPersonID)){
					return 0;
				}
				return (int) this.m_oLongHash[lParsedPersonID];
			}

			return 0;
		}


		public void Add(int personID, object key){
			m_oPureHash[key] = personID;
			if (key is string){
				Regex re0 = new Regex(PersonIDHashedByLDAPKey.m_tReg);
				Match m = re0.Match((string) key);
				if (m.Success){
					long lParsedPersonID = Int64.Parse(m.Groups[2].Value);
					this.m_oLongHash[lParsedPersonID] = personID;
				}
			}
		}
	}
}
