/*
 * Fills a drop-down with I9 statuses read from the database and decides which entry ends up
 * selected. Every Requery overload passes its defaults down to the one taking a connection, an ID
 * and a none text. Overloads without a connection open one through the Global passed to Init and
 * dispose it afterwards, so Init must run first. Init subscribes to no sync, so the list changes
 * only when a caller runs Requery.
 */
namespace SelriVel
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;

	using QuaroTo;
	using WelleFen;
	using WellaRia;

	public class ctlSelectI9Status : PrisaTia.ctlAxCombo
	{
		private QuaroTo.Global m_oGlobal = null;
		private System.ComponentModel.Container components = null;
		
		public ctlSelectI9Status()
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

		public void Requery(NullableInt statusID)
		{
			Requery(statusID, "");
		}

		public void Requery(int statusID)
		{
			Requery(new NullableInt(statusID), "");
		}

		public void Requery(string noneText)
		{
			Requery(new NullableInt(), noneText);
		}

		public void Requery(int statusID, string noneText)
		{
			Requery(new NullableInt(statusID), noneText);
		}

		/// <summary>
		/// Loads the list on a fresh connection that is closed when the using block ends, even if
		/// listing throws.
		/// </summary>
		public void Requery(NullableInt statusID, string noneText)
		{
			using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
				{ Requery(openConnection, statusID, noneText); }
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection)
		{
			Requery(openConnection, new NullableInt(), "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, NullableInt statusID)
		{
			Requery(openConnection, statusID, "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, int statusID)
		{
			Requery(openConnection, new NullableInt(statusID), "");
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, string noneText)
		{
			Requery(openConnection, new NullableInt(), noneText);
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, int statusID, string noneText)
		{
			Requery(openConnection, new NullableInt(statusID), noneText);
		}

		public void Requery(System.Data.SqlClient.SqlConnection openConnection, NullableInt statusID, string noneText)
		{
			WelleFen.ListItem[] arrStatus;
			arrStatus = WellaRia.I9Statuses.List(openConnection);

			// A null ID means keep whatever is selected now; it must be read before Clear below
			// empties the list.
			NullableInt newStatusID;
			if (statusID.IsNull)
				newStatusID = this.SelectedID;
			else
				newStatusID = statusID;

			bool bFound = false;
			Clear();

			// A non-empty noneText goes first, so index 0 is that entry; noneText must not be
			// null, as its Length is read.
			if (noneText.Length > 0)
				AddItem(noneText);

			foreach (WelleFen.ListItem Status in arrStatus)
			{
				AddItem(Status.Text, Status.Key);

				if (!newStatusID.IsNull && Status.Key == newStatusID.ID)
					bFound = true;
			}

			// Example: with selection 5 and statuses keyed 3, 5, 7, key 5 is reselected; if 5 is
			// gone, index 0 is chosen; with no none text and no statuses, no selection is set.
			if (bFound)
				SelectedInt = newStatusID.ID;
			else if (Items.Count > 0)
				SelectedIndex = 0;
		}
	}
}
