/*
 * A combo box listing items from TDRPs.ListAsItems, refreshed whenever the TDRPs sync fires once
 * Init has subscribed it. The parameterless Requery opens and disposes its own connection, while
 * the other overload takes an open one. Both rebuild the list the same way and keep the current
 * selection where it still exists.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using PrisaTia;
using QuaroTo;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectTDRP.
	/// </summary>
	public class ctlSelectTDRP : PrisaTia.ctlAxCombo
	{
		#region Member Declarations and Property Accessors
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;
		#endregion //Member Declarations and Property Accessors

		#region Constructor/Destructor
		public ctlSelectTDRP()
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
					m_oGlobal.Syncs.TDRPsSync.Unsubscribe( new VoidDelegate( Requery ) );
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
			m_oGlobal.Syncs.TDRPsSync.Subscribe( new VoidDelegate( Requery ) );
		}

		public override void Requery()
		{
			using( SqlConnection cnn = m_oGlobal.OpenConnection() )
			{
				Requery( cnn );
			}
		}

		public void Requery( SqlConnection openConnection )
		{
			IListItem[] tdrps = TDRPs.ListAsItems( openConnection );
			// The selection is captured here because Clear below wipes it.
			NullableInt rdrp = this.SelectedID;
			bool selectedTDRP = false;
			this.Clear();
			foreach( IListItem tdrp in tdrps )
			{
				this.AddItem( tdrp.Text, tdrp.Key );
				if( !rdrp.IsNull && tdrp.Key == rdrp.ID )
				{
					selectedTDRP = true;
				}
			}

 			// Example: if rdrp is 4 and key 4 came back, 4 is reselected. If it vanished or
 			// nothing was selected, the first item is chosen, and an empty list chooses nothing.
 			if( selectedTDRP )
			{
				this.SelectedInt = rdrp.ID;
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
