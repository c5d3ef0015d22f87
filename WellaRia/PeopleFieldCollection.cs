/*
 * Identifies a person field by a type and an ID. The collection stores such fields in a list that
 * can also be searched by fixed-field enum or by a combined 64-bit key, and Add keeps the list and
 * both hashes in step.
 */
using System;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	[Serializable]
	public class PeopleField
	{
		public FieldTypeEnum Type;
		public int FieldID;
		public int Index;
	
		public PeopleField()
		{
		}

		public PeopleField( FieldTypeEnum type, int fieldID )
		{
			Type = type;
			FieldID = fieldID;
		}

		public PeopleField( FieldTypeEnum type, int fieldID, int index )
		{
			Type = type;
			FieldID = fieldID;
			Index = index;
		}

		public PeopleField( PeopleFieldEnum fieldID )
		{
			Type = FieldTypeEnum.FixedPerson;
			FieldID = (int) fieldID;
		}

		public PeopleField( PeopleFieldEnum fieldID, int index )
		{
			Type = FieldTypeEnum.FixedPerson;
			FieldID = (int) fieldID;
			Index = index;
		}

		/// <summary>
		/// Throws for any Type other than FixedPerson, because only then does FieldID correspond to
		/// a PeopleFieldEnum.
		/// </summary>
		public PeopleFieldEnum ToPeopleFieldEnum()
		{
			if ( Type != FieldTypeEnum.FixedPerson )
				throw new ApplicationException( "Field is not a PeopleFieldEnum (" + FieldID + ")" );
			return (PeopleFieldEnum) FieldID;
		}

		public long Key
		{
			get
			{
				// Type fills the high 32 bits and FieldID is added into the low part. For example,
				// a Type whose value is 2 with FieldID 5 gives 2 × 4294967296 + 5 = 8589934597.
				long key = ((long) Type) << 32;
				key = key + FieldID;
				return key;
			}
		}

	}

	[Serializable]
	public class PeopleFieldCollection : CollectionBase
	{
		/// <summary>
		/// Each enum key becomes a FixedPerson field whose Index is the column number stored under
		/// that key.
		/// </summary>
		public PeopleFieldCollection( Hashtable columnNumbersHashedByPeopleField )
		{
			foreach ( PeopleFieldEnum pfe in columnNumbersHashedByPeopleField.Keys )
			{
				int iColumn = (int) columnNumbersHashedByPeopleField[pfe];
				PeopleField field = new PeopleField( pfe, iColumn );
				Add( field );
			}
		}

		/// <summary>
		/// Returns a new array on each call, in hashtable enumeration order rather than insertion
		/// order.
		/// </summary>
		public long[] Keys
		{
			get
			{
				long[] keys = new long[m_oFieldsHashedByKey.Count];
				m_oFieldsHashedByKey.Keys.CopyTo( keys, 0 );
				return keys;
			}
		}

		public PeopleFieldCollection()
		{
		}

		/// <summary>
		/// A repeated key or enum replaces the earlier entry in the hashes, while the list keeps
		/// both entries.
		/// </summary>
		public void Add( PeopleField field )
		{
			List.Add( field );
			if ( field.Type == FieldTypeEnum.FixedPerson )
				m_oFieldsHashedByPeopleFieldEnum[field.ToPeopleFieldEnum()] = field;
			m_oFieldsHashedByKey[field.Key] = field;
		}

		public PeopleField this[int index]
		{
			get { return (PeopleField) List[index]; }
		}

		public PeopleField this[PeopleFieldEnum peopleField]
		{
			// Returns null when the enum is absent, as the Hashtable indexer does.
			get { return (PeopleField) m_oFieldsHashedByPeopleFieldEnum[peopleField]; }
		}

		public PeopleField this[long key]
		{
			get { return (PeopleField) m_oFieldsHashedByKey[key]; }
		}

		public bool Contains( PeopleFieldEnum peopleField )
		{
			return m_oFieldsHashedByPeopleFieldEnum.Contains( peopleField );
		}

		public bool Contains( long key )
		{
			return m_oFieldsHashedByKey.Contains( key );
		}

		private Hashtable m_oFieldsHashedByPeopleFieldEnum = new Hashtable();
		private Hashtable m_oFieldsHashedByKey = new Hashtable();
	}
}
