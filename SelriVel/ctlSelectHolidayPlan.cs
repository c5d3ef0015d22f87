namespace SelriVel
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuaroTo;
	using WelleFen;
	using System.Data.SqlClient;

	/// <summary>
	/// Holiday plan combo with an optional leading "none" entry given to Init, and reloaded on
	/// holiday plan changes.
	/// </summary>
	public class ctlSelectHolidayPlan : PrisaTia.ctlAxCombo
	{
		private QuaroTo.Global m_oGlobal = null;
		private VoidDelegate m_fnRequery = null;
		private string m_tNone;
		private System.ComponentModel.Container components = null;

		public ctlSelectHolidayPlan()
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
					m_oGlobal.Syncs.HolidayPlanSync.Unsubscribe(m_fnRequery);

				// Release all component .net resources
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		public void Init(QuaroTo.Global global, string none)
		{
			m_tNone = none;
			m_oGlobal = global;
			// The delegate is kept in a field so that Dispose unsubscribes the same instance that
			// was subscribed.
			m_fnRequery = new VoidDelegate(Requery);
			m_oGlobal.Syncs.HolidayPlanSync.Subscribe(m_fnRequery);
		}
		
		public override void Requery()
		{
			System.Data.SqlClient.SqlConnection openConnection;
			WelleFen.IListItem[] arrHolPlan;
			int nServerVersion;
			using (openConnection = m_oGlobal.OpenConnection())
				{
				arrHolPlan = WellaRia.HolidayPlans.List(openConnection);
                nServerVersion = WellaRia.Company.GetServerVersion(openConnection);
                }
			// The list is still filled on older servers, but the inner combo is disabled below
			// server version 158.
			ctlAxComboBase1.Enabled = nServerVersion >= 158;

			NullableInt chosenID = SelectedID;

			Clear();
			// Init must have been called, because a null m_tNone would throw here; an empty string
			// adds no "none" entry.
			if (m_tNone.Length > 0)
				AddItem(m_tNone);
			AddItems(arrHolPlan);

			// The selection is restored by ID after the refill.
			SelectedID = chosenID;
		}

		[ReadOnly(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public WelleFen.IListItem SelectedReason
		{
			get { return SelectedItem as WelleFen.IListItem; }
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
