/*
 * Gives a subfolder its key and exposes it through the shared list item interface, so a subfolder
 * can be used where list items are expected.
 */
namespace WellaRia
{
	#region Subfolder class
	public class SubfolderX : Subfolder, WelleFen.IListItem
	{
		public int SubfolderID;

		
		#region ListItem implementations
		/// <summary>
		/// These are explicit interface members, so Key and Text are visible only through
		/// IListItem. They map to SubfolderID and the inherited Text field.
		/// </summary>
		int WelleFen.IListItem.Key
		{
			get{return this.SubfolderID;}
		}

		string WelleFen.IListItem.Text
		{
			get{return this.Text;}
			set{this.Text = value;}
		}
		#endregion ListItem implementations
		
		#region Public methods
		/// <summary>
		/// Uses the stored SubfolderID as the key of the row to change.
		/// </summary>
		public void Update(System.Data.SqlClient.SqlConnection openConnection)
		{
			this.Update(openConnection, this.SubfolderID);
		}
		
		public void Update(System.Data.SqlClient.SqlTransaction transaction)
		{
			this.Update(transaction, this.SubfolderID);
		}
		#endregion Public methods
	}
	#endregion Subfolder
}
