namespace QuaroTo
{
	/// <summary>
	/// Lets a grid holding per-person rows release or refresh a single row by person ID, without a
	/// full requery.
	/// </summary>
	public interface IGridLock
	{
		/// <summary>
		/// unlocks a row in a grid
		/// </summary>
		/// <param name="personID"></param>
		void UnlockRowInGrid(int personID);

		/// <summary>
		/// requery a row in a grid
		/// </summary>
		/// <param name="personID"></param>
		void RequeryRowInGrid(int personID);
	}
}
