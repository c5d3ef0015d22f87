/*
 * Populates a drop-down with injury types from the database and restores or sets its selection.
 * Every public Requery ends in the overload taking a connection, an ID and a none text. Those
 * lacking a connection get one from the Global given to Init inside a using block, so calling them
 * before Init fails on a null reference.
 */
namespace SelriVel
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using QuaroTo;
	using WelleFen;
	using WellaRia;

	public class ctlSelectInjuryType : PrisaTia.ctlAxCombo
	{
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal = null;

		public ctlSelectInjuryType()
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
		}


		
		public override void Requery()
		{
			this.Requery(new NullableInt(), "");
		}

		public void Requery(NullableInt InjuryTypeID)
		{
			Requery(InjuryTypeID, "");
		}

		public void Requery(int InjuryTypeID)
		{
			Requery(new NullableInt(InjuryTypeID), "");
		}

		public void Requery(string noneText)
		{
			Requery(new NullableInt(), noneText);
		}

		public void Requery(int InjuryTypeID, string noneText)
		{
			Requery(new NullableInt(InjuryTypeID), noneText);
		}

		/// <summary>
		/// The using block closes the connection once the list is built, also when loading throws.
		/// </summary>
		public void Requery(NullableInt InjuryTypeID, string noneText)
		{
			using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
				{ Requery(openConnection, InjuryTypeID, noneText); }
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection)
		{
			Requery(openConnection, new NullableInt(), "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, NullableInt InjuryTypeID)
		{
			Requery(openConnection, InjuryTypeID, "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, int InjuryTypeID)
		{
			Requery(openConnection, new NullableInt(InjuryTypeID), "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, string noneText)
		{
			Requery(openConnection, new NullableInt(), noneText);
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, int InjuryTypeID, string noneText)
		{
			Requery(openConnection, new NullableInt(InjuryTypeID), noneText);
		}

		/// <summary>
		/// The caller owns openConnection here; it is used for the read and left open.
		/// </summary>
		public void Requery(System.Data.SqlClient.SqlConnection openConnection, NullableInt InjuryTypeID, string noneText)
		{
			WelleFen.IListItem[] arrInjuryType;
			arrInjuryType = WellaRia.InjuryTypes.List(openConnection);

			// A null InjuryTypeID falls back to the current selection, read while the old items
			// still exist.
			NullableInt newInjuryTypeID;
			if (InjuryTypeID.IsNull)
				newInjuryTypeID = this.SelectedID;
			else
				newInjuryTypeID = InjuryTypeID;

			bool bFound = false;
			Clear();

			// With text, the none entry sits at index 0 and the types follow it in list order.
			if (noneText.Length > 0)
				AddItem(noneText);

			// bFound records whether the wanted key is in the fresh list; a repeated key just sets
			// it true again.
			foreach (WelleFen.IListItem InjuryType in arrInjuryType)
			{
				AddItem(InjuryType.Text, InjuryType.Key);

				if (!newInjuryTypeID.IsNull && InjuryType.Key == newInjuryTypeID.ID)
					bFound = true;
			}

			// SelectedInt selects by key, so with types keyed 4 and 9 and a wanted 9 the second
			// type is shown; otherwise index 0 is used if anything was added.
			if (bFound)
				SelectedInt = newInjuryTypeID.ID;
			else if (Items.Count > 0)
				SelectedIndex = 0;
		}
	}
}
