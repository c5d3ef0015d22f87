/*
 * Lists languages from the database in a drop-down headed by a none entry, "<Unspecified>" by
 * default, and reloads whenever the languages sync calls the delegate that Init subscribes. The
 * parameterless Requery reuses the last none text, because the full overload stores it.
 */
namespace SelriVel
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using QuaroTo;
	using WelleFen;
	using WellaRia;


	public class ctlSelectLanguage : PrisaTia.ctlAxCombo
	{
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal = null; 
		private	string m_tNone = "<Unspecified>";

		public ctlSelectLanguage()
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
					m_oGlobal.Syncs.LanguagesSync.Unsubscribe(new VoidDelegate(this.Requery));

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.LanguagesSync.Subscribe(new VoidDelegate(this.Requery));
		}
		
		public override void Requery()
		{
			Requery(new NullableInt(), m_tNone);
		}

		public void Requery(NullableInt LanguageID, string noneText)
		{
			System.Data.SqlClient.SqlConnection openConnection;
			// Needs Init first; the connection is disposed after the load returns or throws.
			using (openConnection = m_oGlobal.OpenConnection())
				{ Requery(LanguageID, noneText, openConnection); }
		}
		
		public void Requery(NullableInt LanguageID, string noneText, System.Data.SqlClient.SqlConnection openConnection)
		{
			// Stored so later parameterless requeries, such as those from the sync, repeat it:
			// after Requery(id, "") a sync reload also shows no none entry.
			m_tNone = noneText;  

			WelleFen.IListItem[] arrLanguages;
			arrLanguages = WellaRia.Languages.List(openConnection);
			
			// Read before Clear; a null LanguageID means restore what was selected.
			NullableInt newLanguageID;
			if (LanguageID.IsNull) 
				newLanguageID = this.SelectedID;
			else
				newLanguageID = LanguageID;

			bool bFound = false;
			Clear();

			if (noneText.Length > 0)
				AddItem(noneText);

			foreach (WelleFen.IListItem Language in arrLanguages)
			{
				AddItem(Language.Text, Language.Key);

				if (!newLanguageID.IsNull && Language.Key == newLanguageID.ID)
					bFound = true;
			}

			// If the wanted key is absent, index 0 is picked, which is the none entry whenever one
			// was added.
			if (bFound)
				SelectedInt = newLanguageID.ID;
			else if (Items.Count > 0)
				SelectedIndex = 0;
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
