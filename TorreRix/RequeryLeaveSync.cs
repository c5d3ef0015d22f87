/*
 * Broadcasts leave notifications to registered IRequeryLeave subscribers. RequeryLeaveArgs
 * describes one leave entry by employee ID, type mask and start date. Subscribe ignores repeats,
 * so each listener is called once per broadcast, in subscription order. The change broadcast can
 * skip one listener.
 */
using System;
using System.Collections;
using WelleFen; 

namespace TorreRix
{
	public class RequeryLeaveArgs
	{
		public int EmployeeID;
		public int TypeMask;
		public DateTime Start;

		public RequeryLeaveArgs()
		{

		}
	}
	
	
	/// <summary>
	/// Notifies subscribers so that leave data is requeried after a leave entry is saved.
	/// </summary>
	public class RequeryLeaveSync
	{
		private ArrayList m_oSync = new ArrayList();		

		public RequeryLeaveSync()
		{
		}

		public void Subscribe( IRequeryLeave item )
		{
			if ( !m_oSync.Contains( item ) )
			{
				m_oSync.Add( item );
			}
		}

		public void Unsubscribe( IRequeryLeave item )
		{
			if ( m_oSync.Contains( item ) )
			{
				m_oSync.Remove( item );
			}
		}


		public void RequeryBCEntryAdded( RequeryLeaveArgs[] newArgs )
		{
			IRequeryLeave oItem;

			// The ArrayList enumerator throws InvalidOperationException if a callback subscribes
			// or unsubscribes during this loop.
			foreach( object oTemp in m_oSync )
			{
				oItem = ( IRequeryLeave )oTemp;
				
				oItem.RequeryBCEntryAdded( newArgs );
				
			}
		}


		public void RequeryBCEntryChanged( RequeryLeaveArgs newArg, RequeryLeaveArgs oldArg )
		{
			RequeryBCEntryChanged( null, newArg, oldArg );
		}

		public void RequeryBCEntryChanged( IRequeryLeave exception, RequeryLeaveArgs newArg, RequeryLeaveArgs oldArg )
		{
			IRequeryLeave oItem;

			foreach( object oTemp in m_oSync )
			{
				oItem = ( IRequeryLeave )oTemp;

				// Compared by reference; null, as the two-argument overload passes, matches no
				// subscriber, so everyone is notified.
				if ( oTemp == exception )
				{
					// do nothing
				}
				else
				{
					oItem.RequeryBCEntryChanged( newArg, oldArg );
				}
			}
		}

		public void Requery()
		{
			IRequeryLeave oItem;

			foreach( object oTemp in m_oSync )
			{
				oItem = ( IRequeryLeave )oTemp;

				oItem.Requery();
				
			}
		}
	
		
	}

}
