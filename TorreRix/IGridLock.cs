/*
 * Callbacks that unlock or requery one person's row in a grid.
 */
namespace TorreRix
{
	public interface IGridLock
	{
		void UnlockRowInGrid( int personID );
		void RequeryRowInGrid( int personID );
	}
}
