using System;
using System.Collections;
using WelleFen;

namespace TorreRix
{
	/// <summary>
	/// Objects would subscribe in their Requery() functions, and call Subscribe and Unsubscribe when their windows load and unload
	/// </summary>
	public partial class RequerySync
	{
		/// <summary>
		/// Membership is kept unique by Subscribe, so each subscriber is requeried once per call.
		/// </summary>
		private ArrayList m_oSync = new ArrayList();
		
		// these are special case requery objects, used for finding persons - they aren't worth trying to generalize
		private ArrayList m_oDelegates = new ArrayList();

		public RequerySync()
		{

		}

		public void Subscribe( IRequery item )
		{
			if ( !m_oSync.Contains( item ) )
			{
				m_oSync.Add( item );
			}
		}

		public void Unsubscribe( IRequery item )
		{
			if ( m_oSync.Contains( item ) )
			{
				m_oSync.Remove( item );
			}
		}


		/// <summary>
		/// Delegates are added without a duplicate check, so a delegate registered twice stays
		/// after one Unsubscribe.
		/// </summary>
		public void Subscribe( VoidDelegate fnRequery )
		{
			m_oDelegates.Add( fnRequery );
		}

		public void Unsubscribe( VoidDelegate fnRequery )
		{
			if ( m_oDelegates.Contains( fnRequery ) )
			{
				m_oDelegates.Remove( fnRequery );
			}
		}


		public void Requery()
		{
			// The casts choose the overloads; null as exception means no subscriber is skipped.
			Requery( ( IRequery )null );

			Requery( ( VoidDelegate )null );
		}

		public void Requery( IRequery exception )
		{
			IRequery oItem;

			foreach( object oTemp in m_oSync )
			{
				oItem = ( IRequery )oTemp;

				// Skips the view that started the change, which already holds the new data.
				if ( oTemp == exception )
				{
					// do nothing
				}
				else
				{
					oItem.Requery();
				}
			}
		}
	}
}
