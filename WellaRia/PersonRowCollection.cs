/*
 * Holds PersonRow objects in insertion order and in a hash keyed by PersonID. It reads custom
 * field text through a map from field ID to array index, which callers fill.
 */
using System;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	public class PersonRowCollection: CollectionBase
	{
		/// <summary>
		/// A second row with the same PersonID replaces the first in the hash, but both stay in the
		/// list.
		/// </summary>
		public void Add( PersonRow row )
		{
			m_oPeopleHash[row.PersonID] = row;
			List.Add( row );
		}

		/// <summary>
		/// Empties the hash along with the list, so GetPersonID cannot return removed rows.
		/// CustomFieldIDToIndexHash is left as is.
		/// </summary>
		public new void Clear()
		{
			m_oPeopleHash.Clear();
			List.Clear();
		}

		public PersonRow GetPersonID( int personID )
		{
			// Returns null when no row has this ID.
			return (PersonRow) m_oPeopleHash[personID];
		}

		/// <summary>
		/// Returns  the Nth row in the collection
		/// </summary>
		/// <param name="index">0 based index</param>
		public PersonRow GetAtIndex( int index )
		{
			return (PersonRow) List[index];
		}

		/// <summary>
		/// Throws ApplicationException for an unknown person, an unmapped field ID, or an index
		/// past the end of the text array. For example, index 4 with an array of length 4 throws.
		/// </summary>
		public string GetCustomFieldValue( int personID, int fieldID )
		{
			PersonRow person = (PersonRow) m_oPeopleHash[personID];
			if ( person == null )
				throw new ApplicationException( "Person with personID " + personID + " not found. " );
			object obj = CustomFieldIDToIndexHash[fieldID];
			if ( obj == null )
				throw new ApplicationException( "Field with fieldID " + fieldID + " not found. " );
			int iCustomFieldIndex = (int) obj;
			if ( iCustomFieldIndex >= person.CustomFieldTextArray.Length )
				throw new ApplicationException( "Index out of range. Index=" + iCustomFieldIndex + " PersonID=" + personID + " Length=" + person.CustomFieldTextArray.Length + " FieldID=" + fieldID + ". " );
			return person.CustomFieldTextArray[iCustomFieldIndex];
		}

		/// <summary>
		/// Keys are field IDs and values are boxed int positions into
		/// PersonRow.CustomFieldTextArray.
		/// </summary>
		public Hashtable CustomFieldIDToIndexHash = new Hashtable();
		private Hashtable m_oPeopleHash = new Hashtable();
	}
}
