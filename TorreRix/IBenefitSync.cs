/*
 * Contract for checking unsaved changes, saving, and requerying, overall or per person.
 */
namespace TorreRix
{
	public interface IBenefitSync
	{
		bool IsDirty();
		bool IsDirty( int personID );
		void Save();
		void Requery( int personID );
		void Requery();
	}
}
