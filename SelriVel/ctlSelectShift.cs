/*
 * A combo box of shifts that rebuilds its list from Shifts.List and keeps or sets the chosen
 * shift. Init stores the Global and subscribes Requery to its shifts sync, so later notifications
 * refresh the list, and Dispose unsubscribes it. Every Requery overload funnels into the
 * three-argument one. The overloads without a connection open one from Global, so Init must come
 * before any of them.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;
using QuaroTo;

namespace SelriVel
{
	/// <summary>
	/// Summary description for SelectShift.
	/// </summary>
	public class ctlSelectShift : ctlAxCombo
	{
		#region Member Declarations and Property Accessors
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only by Init; the overloads that open a connection and Dispose's unsubscribe both
		/// depend on it.
		/// </summary>
		private Global m_oGlobal;

		#endregion //Member Declarations and Property Accessors



		#region Constructor/Destructor
		public ctlSelectShift()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( m_oGlobal != null )
				{
					m_oGlobal.Syncs.ShiftsSync.Unsubscribe( new VoidDelegate( Requery ) );
				}
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion //Constructor/Destructor

		#region Public Methods
		public void Init( Global global )
		{
			m_oGlobal = global;

			m_oGlobal.Syncs.ShiftsSync.Subscribe( new VoidDelegate( Requery ) );
		}

		public override void Requery()
		{
			Requery( new NullableInt(), "" );
		}

		public void Requery( NullableInt shiftID )
		{
			Requery( shiftID, "" );
		}

		public void Requery( int shiftID )
		{
			Requery( new NullableInt( shiftID ), "" );
		}

		public void Requery( string noneText )
		{
			Requery( new NullableInt(), noneText );
		}

		public void Requery( int shiftID, string noneText )
		{
			Requery( new NullableInt( shiftID ), noneText );
		}

		public void Requery( NullableInt shiftID, string noneText )
		{
			// The connection is disposed when the using block ends, after the list has been
			// rebuilt.
			using( SqlConnection cnn = m_oGlobal.OpenConnection() )
			{
				Requery( cnn, shiftID, noneText );
			}
		}

		public void Requery( SqlConnection openConnection )
		{
			Requery( openConnection, new NullableInt(), "" );
		}

		public void Requery( SqlConnection openConnection, NullableInt shiftID )
		{
			Requery( openConnection, shiftID, "" );
		}

		public void Requery( SqlConnection openConnection, int shiftID )
		{
			Requery( openConnection, new NullableInt( shiftID ), "" );
		}

		public void Requery( SqlConnection openConnection, string noneText )
		{
			Requery( openConnection, new NullableInt(), noneText );
		}

		public void Requery( SqlConnection openConnection, int shiftID, string noneText )
		{
			Requery( openConnection, new NullableInt( shiftID ), noneText );
		}

		public void Requery( SqlConnection openConnection, NullableInt shiftID, string noneText )
		{
			IListItem[] shifts = Shifts.List( openConnection );

			// A null shiftID falls back to the current selection, so a plain refresh keeps what
			// the user picked. Example: list keys 3, 5 and 7 with SelectedID 5 give a rebuilt list
			// with 5 selected again.
			NullableInt shift = shiftID.IsNull ? SelectedID : shiftID;
			bool selectedShift = false;
			this.Clear();
			// noneText must not be null; an empty string adds no leading none entry.
			if( noneText.Length > 0 )
			{
				AddItem( noneText );
			}
			foreach( IListItem shiftItem in shifts )
			{
				this.AddItem( shiftItem.Text, shiftItem.Key );
				if( !shift.IsNull && shiftItem.Key == shift.ID )
				{
					selectedShift = true;
				}
			}

 			if( selectedShift )
			{
				this.SelectedInt = shift.ID;
			}
			else
			{
				// Reached when the wanted key is absent or none was given. Index 0 is the none
				// entry when one was added; an empty list skips the assignment.
				if( this.Items.Count > 0 )
				{
					this.SelectedIndex = 0;
				}
			}

		}
		#endregion //Public Methods

		#region Private Methods
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion //Private Methods
	}
}
