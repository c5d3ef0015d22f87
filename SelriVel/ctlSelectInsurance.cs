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
	/// Insurance benefit combo that reloads itself on benefit sync notifications after Init.
	/// </summary>
	public class ctlSelectInsurance : PrisaTia.ctlAxCombo
	{
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal = null;

		public ctlSelectInsurance()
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
				// m_oGlobal may be null if Init wasn't called
				if (m_oGlobal != null)
					m_oGlobal.Syncs.BenefitsSync2.Unsubscribe(new VoidDelegate(this.Requery));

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

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.BenefitsSync2.Subscribe(new VoidDelegate(this.Requery));
		}
		
		public override void Requery()
		{
			using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
				{ Requery(openConnection); }
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection)
		{
			WelleFen.IListItem[] arrInsurance;
			arrInsurance = WellaRia.InsuranceBenefits.List(openConnection);

			// There is no ID parameter here, so the reload always tries to keep the current
			// choice.
			NullableInt InsuranceID = this.SelectedID;

			bool bFound = false;
			Clear();
			foreach (WelleFen.IListItem Item in arrInsurance)
			{
				AddItem(Item.Text, Item.Key);
				if (!InsuranceID.IsNull && Item.Key == InsuranceID.ID)
					bFound = true;
			}

			// If the old benefit has disappeared, the first one is selected instead.
			if (bFound)
				SelectedInt = InsuranceID.ID;
			else if (Items.Count > 0)
				SelectedIndex = 0;
		}
	}
}
