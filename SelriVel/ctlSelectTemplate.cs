/*
 * A combo box of templates from Templates.List with an optional leading none entry. Init stores
 * the Global, subscribes Requery to the template sync and sets m_oItemType to TemplateSelect.
 * Requery(string) remembers the none text, so later sync-triggered refreshes keep that entry.
 * SelectedTemplate casts the selected item back to TemplateSelect.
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
	/// Summary description for ctlSelectTemplate.
	/// </summary>
	public class ctlSelectTemplate : ctlAxCombo
	{
		#region Member Declarations and Property Accessors
		Global m_oGlobal;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Kept between calls; an empty value means no none entry is added.
		/// </summary>
		private string m_tNone = "";

		#endregion //Member Declarations and Property Accessors

		#region Constructor/Destructor
		public ctlSelectTemplate()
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
					m_oGlobal.Syncs.TemplateSync.Unsubscribe( new RequerySyncDelegate( Requery ) );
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
			m_oGlobal.Syncs.TemplateSync.Subscribe( true, new RequerySyncDelegate( Requery ) );
			m_oItemType = typeof( TemplateSelect );
		}

		public void Requery( string none )
		{
			m_tNone = none;
			Requery();
		}
		public override void Requery()
		{
			TemplateSelect[] templates;

			// The connection is closed before the control is touched, so it is held only while
			// reading.
			using( SqlConnection cnn = m_oGlobal.OpenConnection() )
			{
				templates = Templates.List( cnn );
			}

			// The previous selection is saved before Clear and reassigned after the new items are
			// added.
			NullableInt id = this.SelectedID;
			this.Clear();
			if( m_tNone.Length > 0 )
			{
				this.AddItem( m_tNone );
			}
			this.AddItems( templates );
			this.SelectedID = id;
		}
		#endregion //Public Methods

		#region Public Properties

		[DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden),
		ReadOnly( true )]
		public TemplateSelect SelectedTemplate
		{
			// Yields null when the selected item is not a TemplateSelect.
			get{ return this.SelectedItem as TemplateSelect;}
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
