namespace SelriVel
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using QuaroTo;
	using WelleFen;
	using WellaRia;

	/// <summary>
	/// Combo of overtime-exemption statuses that reloads itself when the position list changes.
	/// Init must be called before Requery, because Requery opens its connection through the global
	/// object.
	/// </summary>
	public class ctlSelectFLSA : PrisaTia.ctlAxCombo, IRequeryPosition
	{
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal = null;

		public ctlSelectFLSA()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// m_oGlobal can be null if Init wasn't called
				if (m_oGlobal != null)
					m_oGlobal.Syncs.PositionsSync2.Unsubscribe(this);

				// Release all component .net resources
				if(components != null)
					components.Dispose();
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

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.PositionsSync2.Subscribe(this);
		}
		
		void QuaroTo.IRequeryPosition.Requery(RequeryPositionReasonEnum reason)
		{
			// Other requery reasons leave the list untouched; only a list change forces a reload.
			if (reason == RequeryPositionReasonEnum.FLSAStatusChanged)
				Requery(NullableInt.Null);
		}
	
		public override void Requery()
		{
			Requery(NullableInt.Null);
		}

		public void Requery(NullableInt FLSAID)
		{
			System.Data.SqlClient.SqlConnection openConnection;
			WelleFen.IListItem[] arrFLSA;
			// The list is read and the connection closed before the combo is cleared, so a failed
			// read leaves the old items in place.
			using (openConnection = m_oGlobal.OpenConnection())
				{
				arrFLSA = WellaRia.FLSAStatuses.List(openConnection, TriState.Null);
				}

			NullableInt newFLSAID;
			// A null argument means "keep whatever is selected now", so a reload does not move the
			// user's choice.
			if (FLSAID.IsNull)
				newFLSAID = this.SelectedID;
			else
				newFLSAID = FLSAID;

			bool bFound = false;
			Clear();
			foreach (WelleFen.IListItem Item in arrFLSA)
			{
				AddItem(Item.Text, Item.Key);
				if (!newFLSAID.IsNull && Item.Key == newFLSAID.ID)
					bFound = true;
			}

			// If the wanted ID is no longer in the list, the first item is selected; an empty list
			// leaves nothing selected.
			if (bFound)
				SelectedInt = newFLSAID.ID;
			else if (Items.Count > 0)
				SelectedIndex = 0;
		}
	}
}
