/*
 * Supplies the list picker's items: the note classes that NoteClasses.List returns on the given
 * open connection.
 */
using System;
using System.Data.SqlClient;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Note class picker.
	/// </summary>
	public class ctlSelectNoteClass : ctlSelectListItems
	{
		protected override IListItem[] List(SqlConnection openConnection)
		{
			return NoteClasses.List(openConnection);
		}
	}
}
