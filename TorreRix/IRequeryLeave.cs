/*
 * Callbacks that RequeryLeaveSync fans out when leave entries are added, changed or reloaded.
 */
using System.Windows.Forms; 
using WelleFen; 

namespace TorreRix
{
	public interface IRequeryLeave
	{
		void RequeryBCEntryChanged( RequeryLeaveArgs newArg, RequeryLeaveArgs oldArg );
		void Requery();
		void RequeryBCEntryAdded( RequeryLeaveArgs[] newArgs );
	}
	
}
