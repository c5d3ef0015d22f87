/*
 * Declares list items with editable text and an integer key, and values that can be null.
 */
using System.Data.SqlClient;
using System.Runtime.Remoting;
using System.Windows.Forms;

namespace WelleFen
{
	public interface IListItem
	{
		string Text { get; set;	}
		int Key { get; }
		string ToString();
	}

	public interface IApexBaseType
	{
		object Value { get; }
		bool IsNull { get; }
	}
}
