using System;
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using WellaRia;
using System.Data.SqlClient;

namespace SelriVel
{
	/// <summary>
	/// Leave-note jurisdiction combo that reloads through the leave-note sync.
	/// </summary>
	public class ctlSelectLeaveNoteJurisdiction : PrisaTia.ctlAxCombo
	{
		private QuaroTo.Global m_oGlobal = null;
		private System.ComponentModel.Container components = null;

		public ctlSelectLeaveNoteJurisdiction()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			// Unsubscribe in Dispose passes only the delegate, with no false argument; it relies
			// on delegate equality to match this subscription.
			m_oGlobal.Syncs.LeaveNoteSync.Subscribe(false, new QuaroTo.RequerySyncDelegate(Requery));
			// Lets the base combo handle plain list items.
			m_oItemType = typeof(WelleFen.IListItem);
		}
		
		public override void Requery()
		{
			WelleFen.IListItem[] jurisdictions;
			// The list is read and the connection closed before the combo is touched.
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				jurisdictions = WellaRia.LeaveNotes.ListJurisdictions(cn);
			}
			// The selection is captured before Clear, since clearing would lose it, and restored
			// by ID afterwards.
			NullableInt id = base.SelectedID;
			base.Clear();
			base.AddItems(jurisdictions);
			base.SelectedID = id;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// m_oGlobal may be null if Init wasn't called
				if (m_oGlobal != null) m_oGlobal.Syncs.LeaveNoteSync.Unsubscribe(new QuaroTo.RequerySyncDelegate(Requery));

				// Release all component .net resources
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
