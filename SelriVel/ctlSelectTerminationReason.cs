/*
 * A combo box of termination reasons from TerminationReasons.List, with an optional none entry
 * fixed at Init. Init stores the Global and the none text, builds one delegate for Requery and
 * subscribes it to the termination-reason sync. Dispose unsubscribes with that same stored
 * instance. Requery keeps the selected ID across the rebuild.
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
	/// Summary description for ctlSelectTerminationReason.
	/// </summary>
	public class ctlSelectTerminationReason : PrisaTia.ctlAxCombo
	{
		#region Member Declarations and Property Accessors
		#region Incoming Member Declarations
		private Global m_oGlobal;
		#endregion //Incoming Member Declarations
		#region Outgoing Member Declarations
		/// <summary>
		/// Holds the exact delegate passed to Subscribe so that Dispose can hand the same object to
		/// Unsubscribe.
		/// </summary>
		VoidDelegate m_fnRequery;
		#endregion //Outgoing Member Declarations
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Has no default, so Init must run with a non-null value before Requery reads its Length.
		/// </summary>
		private string m_tNone;
		#endregion //Member Declarations and Property Accessors

		#region Constructor/Destructor
		public ctlSelectTerminationReason()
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
					m_oGlobal.Syncs.TerminationReasonSync.Unsubscribe( m_fnRequery );
				}
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion //Constructor/Destructor

		#region Public Methods
		public void Init( Global global, string none )
		{
			m_tNone = none;
			m_oGlobal = global;
			m_fnRequery = new VoidDelegate( Requery );
			m_oGlobal.Syncs.TerminationReasonSync.Subscribe( m_fnRequery );
		}
		public override void Requery()
		{
			IListItem[] reasons;
			using( SqlConnection cnn = m_oGlobal.OpenConnection() )
			{
				reasons = TerminationReasons.List( cnn );
			}

			// Saved before Clear so the same reason can be reassigned once the new items are in.
			NullableInt id = this.SelectedID;
			this.Clear();
			if( m_tNone.Length > 0 )
			{
				AddItem( m_tNone );
			}
			AddItems( reasons );
			this.SelectedID = id;

		}
		#endregion //Public Methods

		#region Public Properties
		[ReadOnly(true),
		DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public WelleFen.IListItem SelectedReason
		{
			// Uses as, so a selection that is not an IListItem yields null rather than throwing.
			get{ return this.SelectedItem as IListItem;}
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
