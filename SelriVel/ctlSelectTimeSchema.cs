/*
 * A combo box of time schemas from TimeSchemas.List, with no none entry. Init stores the Global,
 * subscribes Requery to the time-schema sync and sets m_oItemType to TimeSchemaX. Each refresh
 * reads the list on a short-lived connection, rebuilds the items and reassigns the previously
 * selected ID.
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
	/// Summary description for ctlSelectTimeSchema.
	/// </summary>
	public class ctlSelectTimeSchema : PrisaTia.ctlAxCombo
	{
		#region Member Declarations and Property Accessors
		private Global m_oGlobal;
		private System.ComponentModel.Container components = null;
		#endregion //Member Declarations and Property Accessors

		#region Constructor/Destructor
		public ctlSelectTimeSchema()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Skipped when Init never ran, since m_oGlobal is then null and nothing was
				// subscribed.
				if( m_oGlobal != null )
				{
					m_oGlobal.Syncs.TimeSchemaSync.Unsubscribe( new RequerySyncDelegate( Requery ) );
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
			m_oGlobal.Syncs.TimeSchemaSync.Subscribe( true, new RequerySyncDelegate( Requery ) );
			m_oItemType = typeof( TimeSchemaX );
		}

		public override void Requery()
		{
			TimeSchemaX[] schemas;

			using( SqlConnection cnn = m_oGlobal.OpenConnection() )
			{
				schemas = TimeSchemas.List( cnn );
			}

			// Captured before Clear, because clearing drops the selection that the reassignment
			// below restores.
			NullableInt id = this.SelectedID;
			this.Clear();
			AddItems( schemas );
			this.SelectedID = id;
		}
		#endregion //Public Methods

		#region Public Properties
		[DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden ),
		ReadOnly( true )]
		public TimeSchemaX SelectedSchema
		{
			// Returns null when nothing is selected or the item is not a TimeSchemaX.
			get{ return this.SelectedItem as TimeSchemaX;}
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
