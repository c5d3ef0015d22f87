/*
 * Reason holds a reason text and an FMLA flag, and forwards its insert and update calls to the
 * static Reasons class, passing itself. ReasonX adds the row key and the list-item view.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	/// <summary>
	/// Summary description for Reason.
	/// </summary>
	public class Reason
	{
		public string Text;
		public bool FMLA;

		#region Inserting
		#region Insert overloads
		public int Insert(SqlConnection openConnection)
		{
			return Reasons.Insert(openConnection, this);
		}

		public int Insert(SqlTransaction transaction)
		{
			return Reasons.Insert(transaction, this);
		}
		#endregion
		#endregion

		#region Updating
		#region Update overloads
		public void Update(SqlConnection openConnection, int reasonID)
		{
			Reasons.Update(openConnection, this, reasonID);
		}

		public void Update(SqlTransaction transaction, int reasonID)
		{
			Reasons.Update(transaction, this, reasonID);
		}
		#endregion
		#endregion

	}
	public class ReasonX : Reason, IListItem
	{
		public int ReasonID;
		#region Updating
		#region Update overloads
		public void Update(SqlConnection openConnection)
		{
			Reasons.Update(openConnection, this);
		}
		public void Update(SqlTransaction transaction)
		{
			Reasons.Update(transaction, this);
		}
		#endregion
		#endregion

		/// <summary>
		/// Prefixes the text when FMLA is set, e.g. Text "Leave" gives "FMLA. Leave".
		/// IListItem.Text below still returns the plain Text.
		/// </summary>
		public string TextX { get { return ((FMLA)?"FMLA. ":"") + Text; } }

		#region IListItem Members
		int IListItem.Key
		{
			get
			{
				return this.ReasonID; 
			}
		}

		string IListItem.Text
		{
			get
			{
				return this.Text;
			}
			set
			{
				this.Text = value;
			}
		}
		#endregion
	}
}
