/*
 * A combo box of visa statuses from VisaStatuses.List that can keep or set a selection and add a
 * leading none entry. Init stores the Global and subscribes the parameterless Requery to the
 * visa-status sync, and Dispose unsubscribes it. The overloads without a connection open one from
 * Global and dispose it after the rebuild. Every overload ends in the three-argument one, which
 * does all of the list and selection work.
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
	/// Summary description for SelectVisaStatus.
	/// </summary>
	public class ctlSelectVisaStatus : ctlAxCombo
	{
		#region Member Declarations and Property Accessors
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		#endregion //Member Declarations and Property Accessors



		#region Constructor/Destructor
		public ctlSelectVisaStatus()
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
					m_oGlobal.Syncs.VisaStatusesSync.Unsubscribe( new VoidDelegate( Requery ) );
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

			m_oGlobal.Syncs.VisaStatusesSync.Subscribe( new VoidDelegate( Requery ) );
		}

		/// <summary>
		/// Passes empty none text, so a refresh from the sync rebuilds without a none entry even if
		/// an earlier call added one.
		/// </summary>
		public override void Requery()
		{
			Requery( new NullableInt(), "" );
		}

		public void Requery( NullableInt VisaStatusID )
		{
			Requery( VisaStatusID, "" );
		}

		public void Requery( int VisaStatusID )
		{
			Requery( new NullableInt( VisaStatusID ), "" );
		}

		public void Requery( string noneText )
		{
			Requery( new NullableInt(), noneText );
		}

		public void Requery( int VisaStatusID, string noneText )
		{
			Requery( new NullableInt( VisaStatusID ), noneText );
		}

		/// <summary>
		/// Needs Init first, because the connection comes from m_oGlobal.
		/// </summary>
		public void Requery( NullableInt VisaStatusID, string noneText )
		{
			using( SqlConnection cnn = m_oGlobal.OpenConnection() )
			{
				Requery( cnn, VisaStatusID, noneText );
			}
		}

		public void Requery( SqlConnection openConnection )
		{
			Requery( openConnection, new NullableInt(), "" );
		}

		public void Requery( SqlConnection openConnection, NullableInt VisaStatusID )
		{
			Requery( openConnection, VisaStatusID, "" );
		}

		public void Requery( SqlConnection openConnection, int VisaStatusID )
		{
			Requery( openConnection, new NullableInt( VisaStatusID ), "" );
		}

		public void Requery( SqlConnection openConnection, string noneText )
		{
			Requery( openConnection, new NullableInt(), noneText );
		}

		public void Requery( SqlConnection openConnection, int VisaStatusID, string noneText )
		{
			Requery( openConnection, new NullableInt( VisaStatusID ), noneText );
		}

		public void Requery( SqlConnection openConnection, NullableInt VisaStatusID, string noneText )
		{
			// The full name is needed because the local variable VisaStatuses hides the WellaRia
			// class of the same name.
			IListItem[] VisaStatuses = WellaRia.VisaStatuses.List( openConnection );

			// A null VisaStatusID falls back to the current SelectedID. Example: with current 2, a
			// null argument and keys 1 and 2 returned, 2 is reselected; with argument 6 not
			// returned, index 0 is chosen.
			NullableInt VisaStatus = VisaStatusID.IsNull ? SelectedID : VisaStatusID;
			bool selectedVisaStatus = false;
			this.Clear();
			// noneText must not be null; when added, the none entry sits ahead of all statuses.
			if( noneText.Length > 0 )
			{
				AddItem( noneText );
			}
			foreach( IListItem VisaStatusItem in VisaStatuses )
			{
				this.AddItem( VisaStatusItem.Text, VisaStatusItem.Key );
				if( !VisaStatus.IsNull && VisaStatusItem.Key == VisaStatus.ID )
				{
					selectedVisaStatus = true;
				}
			}

 			// SelectedInt is set only when the key was matched; otherwise an empty list leaves no
 			// item to select.
 			if( selectedVisaStatus )
			{
				this.SelectedInt = VisaStatus.ID;
			}
			else
			{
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
