/*
 * Offers leave approval types from the database in a drop-down and reloads them when the leave
 * sync reports that approval types changed. Init subscribes the control itself, as an
 * IRequeryLeave2, to LeaveSync2, and Dispose removes it only if Init ran. All Requery overloads
 * fill in defaults and end in the one taking a connection, an ID and a none text.
 */
namespace SelriVel
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuaroTo;
	using WelleFen;
	using System.Data.SqlClient;
	using WellaRia;

	public class ctlSelectLeaveApprovalTypes : PrisaTia.ctlAxCombo, IRequeryLeave2
	{
		private QuaroTo.Global m_oGlobal = null;
		private System.ComponentModel.Container components = null;

		public ctlSelectLeaveApprovalTypes()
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
				if (m_oGlobal != null)
					m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);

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
		
		/// <summary>
		/// From here on, each leave change reported by LeaveSync2 calls Requery(reasonMask) on this
		/// instance until Dispose.
		/// </summary>
		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
		}

		public void Requery(RequeryLeaveReasonEnum reasonMask)
		{
			// reasonMask is a flag set; the list reloads only when the approval types flag is
			// included, and other leave changes are ignored.
			if ((reasonMask & RequeryLeaveReasonEnum.ApprovalTypesChanged) != 0)
				Requery();
		}

		/// <summary>
		/// Sync reloads come through here too, so they rebuild without any none entry even if a
		/// caller earlier added one, and keep the current selection.
		/// </summary>
		public override void Requery()
		{
			this.Requery(new NullableInt(), "");
		}

		public void Requery(NullableInt TypeID)
		{
			Requery(TypeID, "");
		}

		public void Requery(int TypeID)
		{
			Requery(new NullableInt(TypeID), "");
		}

		public void Requery(string noneText)
		{
			Requery(new NullableInt(), noneText);
		}

		public void Requery(int TypeID, string noneText)
		{
			Requery(new NullableInt(TypeID), noneText);
		}

		/// <summary>
		/// Opens its own connection via the Global from Init and disposes it when the load returns
		/// or throws.
		/// </summary>
		public void Requery(NullableInt TypeID, string noneText)
		{
			using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
				{ Requery(openConnection, TypeID, noneText); }
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection)
		{
			Requery(openConnection, new NullableInt(), "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, NullableInt TypeID)
		{
			Requery(openConnection, TypeID, "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, int TypeID)
		{
			Requery(openConnection, new NullableInt(TypeID), "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, string noneText)
		{
			Requery(openConnection, new NullableInt(), noneText);
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, int TypeID, string noneText)
		{
			Requery(openConnection, new NullableInt(TypeID), noneText);
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, NullableInt TypeID, string noneText)
		{
			WelleFen.IListItem[] arrLeaveType;
			arrLeaveType = WellaRia.LeaveApprovalTypes.List(openConnection);

			// The current selection must be read before Clear wipes the items.
			NullableInt newTypeID;
			if (TypeID.IsNull)
				newTypeID = this.SelectedID;
			else
				newTypeID = TypeID;

			bool bFound = false;
			Clear();

			// Non-empty text puts an extra entry at index 0 ahead of the types; null text throws
			// on Length.
			if (noneText.Length > 0)
				AddItem(noneText);

			foreach (WelleFen.IListItem LeaveType in arrLeaveType)
			{
				AddItem(LeaveType.Text, LeaveType.Key);

				if (!newTypeID.IsNull && LeaveType.Key == newTypeID.ID)
					bFound = true;
			}

			// With types keyed 2 and 6 and wanted ID 6, key 6 is selected; with wanted ID 8, index
			// 0 is; with no items at all, no selection is set.
			if (bFound)
				SelectedInt = newTypeID.ID;
			else if (Items.Count > 0)
				SelectedIndex = 0;
		}
	}
}
