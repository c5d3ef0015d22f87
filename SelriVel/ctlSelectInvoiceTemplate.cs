namespace SelriVel
{
	using System.ComponentModel;
	using System.Data.SqlClient;
	using QuaroTo;
	using WelleFen;
	using WellaRia;


	/// <summary>
	/// Invoice template combo. The "none" text persists between reloads once it has been set
	/// through Requery(string).
	/// </summary>
	public class ctlSelectInvoiceTemplate : PrisaTia.ctlAxCombo
	{
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal = null; 
		private string m_tNone = "";

		public ctlSelectInvoiceTemplate()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
            m_oGlobal = global;
            // Sets the item type the base combo works with to invoice template objects.
            m_oItemType = typeof(WellaRia.InvoiceTemplateX);
		}

		public void Requery(string none)
		{
			// The text is stored so that later parameterless reloads keep the same "none" entry.
			m_tNone = none;
			Requery();
		}

		public override void Requery()
		{
            WellaRia.InvoiceTemplateX[] arrType;
			using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
                arrType = WellaRia.InvoiceTemplates.List(openConnection);
			}

			NullableInt chosenID = SelectedID;

			Clear();
			if (m_tNone.Length > 0)
				AddItem(m_tNone);
			AddItems(arrType);

			// Restored by ID; the base combo decides what happens when the ID is no longer listed.
			SelectedID = chosenID;
		}

		[ReadOnly(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WellaRia.InvoiceTemplateX SelectedType
		{
			// Null when nothing is selected or when the "none" entry is selected.
			get { return SelectedItem as WellaRia.InvoiceTemplateX; }
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
