/*
 * Loads injury results from the database into a drop-down and decides which one is selected
 * afterwards. The Requery overloads only fill in defaults (no ID, empty none text) and pass down
 * to the version that takes an open connection. Those without a connection open one through the
 * Global stored by Init, so Init has to be called before them.
 */
namespace SelriVel
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using QuaroTo;
	using WelleFen;
	using WellaRia;

	public class ctlSelectInjuryResult : PrisaTia.ctlAxCombo
	{
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal = null;

		public ctlSelectInjuryResult()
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


		
		/// <summary>
		/// Keeps the current choice and adds no none entry, since a null ID and empty text are
		/// passed.
		/// </summary>
		public override void Requery()
		{
			this.Requery(new NullableInt(), "");
		}

		public void Requery(NullableInt InjuryResultID)
		{
			Requery(InjuryResultID, "");
		}

		public void Requery(int InjuryResultID)
		{
			Requery(new NullableInt(InjuryResultID), "");
		}

		public void Requery(string noneText)
		{
			Requery(new NullableInt(), noneText);
		}

		public void Requery(int InjuryResultID, string noneText)
		{
			Requery(new NullableInt(InjuryResultID), noneText);
		}

		public void Requery(NullableInt InjuryResultID, string noneText)
		{
			using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
				{ Requery(openConnection, InjuryResultID, noneText); }
		}

		/// <summary>
		/// Connection overloads let a caller load several lists on one connection it already holds;
		/// this class does not dispose it.
		/// </summary>
		public void Requery(System.Data.SqlClient.SqlConnection openConnection)
		{
			Requery(openConnection, new NullableInt(), "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, NullableInt InjuryResultID)
		{
			Requery(openConnection, InjuryResultID, "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, int InjuryResultID)
		{
			Requery(openConnection, new NullableInt(InjuryResultID), "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, string noneText)
		{
			Requery(openConnection, new NullableInt(), noneText);
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, int InjuryResultID, string noneText)
		{
			Requery(openConnection, new NullableInt(InjuryResultID), noneText);
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, NullableInt InjuryResultID, string noneText)
		{
			WelleFen.IListItem[] arrInjuryResult;
			arrInjuryResult = WellaRia.InjuryResults.List(openConnection);

			// Snapshot taken before Clear, which would otherwise lose the selection to restore.
			NullableInt newInjuryResultID;
			if (InjuryResultID.IsNull)
				newInjuryResultID = this.SelectedID;
			else
				newInjuryResultID = InjuryResultID;

			bool bFound = false;
			Clear();

			// Only a non-empty text adds the extra leading entry; a null text throws on Length.
			if (noneText.Length > 0)
				AddItem(noneText);

			foreach (WelleFen.IListItem InjuryResult in arrInjuryResult)
			{
				AddItem(InjuryResult.Text, InjuryResult.Key);

				if (!newInjuryResultID.IsNull && InjuryResult.Key == newInjuryResultID.ID)
					bFound = true;
			}

			// Asked for ID 12 when no result has key 12, the first entry is chosen: the none entry
			// if added, else the first result; an empty list leaves no selection set.
			if (bFound)
				SelectedInt = newInjuryResultID.ID;
			else if (Items.Count > 0)
				SelectedIndex = 0;
		}
	}
}
