/*
 * A combo box of time types from TimeTypes.List with an optional leading none entry. Init stores
 * the Global, subscribes Requery to the time-type sync and sets m_oItemType to TimeTypeX.
 * Requery(string) saves the none text before refreshing. Each later refresh, including
 * sync-triggered ones, then adds the same entry until the text is changed.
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
	/// Summary description for ctlSelectTimeType.
	/// </summary>
	public class ctlSelectTimeType : PrisaTia.ctlAxCombo
	{
		#region Member Declarations and Property Accessors
		private Global m_oGlobal;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Empty by default, which adds no none entry.
		/// </summary>
		private string m_tNone = "";
		#endregion //Member Declarations and Property Accessors

		#region Constructor/Destructor
		public ctlSelectTimeType()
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
					m_oGlobal.Syncs.TimeTypeSync.Unsubscribe( new RequerySyncDelegate( Requery ) );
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
			m_oGlobal.Syncs.TimeTypeSync.Subscribe( true, new RequerySyncDelegate( Requery ) );
			m_oItemType = typeof( TimeTypeX );
		}

		public void Requery( string none )
		{
			m_tNone = none;
			Requery();
		}
		public override void Requery()
		{
			TimeTypeX[] types;

			using( SqlConnection cnn = m_oGlobal.OpenConnection() )
			{
				types = TimeTypes.List( cnn );
			}

			NullableInt id = this.SelectedID;
			this.Clear();
			// Example: after Requery("(none)") the list starts with that text followed by the
			// types; after Requery("") only the types remain.
			if( m_tNone.Length > 0 )
			{
				AddItem( m_tNone );
			}
			this.AddItems( types );
			// Reassigns the ID saved before Clear, so the user's choice survives the rebuild.
			this.SelectedID = id;
		}

		#endregion //Public Methods

		#region Public Properties
		[DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden),
		ReadOnly( true )]
		public TimeTypeX SelectedType
		{
			// Null when the selected item is not a TimeTypeX.
			get{ return this.SelectedItem as TimeTypeX;}
		}
		#endregion //Public Properties


		#region Private Methods
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion //Private Methods
	}
}
