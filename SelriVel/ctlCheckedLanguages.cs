/*
 * Shows the languages as a multi-column checklist whose Keys are bit flags, and reads and writes
 * the selection as one int mask. Init stores the Global, subscribes to the languages sync so the
 * list is reloaded whenever the sync fires, and loads the rows. Dispose removes that subscription.
 */
namespace SelriVel
{
	using System;
	using System.Drawing;
	using System.Data.SqlClient;
	using System.ComponentModel;
	using System.Windows.Forms;
	using WelleFen;
	using QuaroTo;
	using WellaRia;

	/// <summary>
	/// Summary description for ctlCheckedLanguages.
	/// </summary>
	public class ctlCheckedLanguages : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckedListBox clbLanguages;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		public ctlCheckedLanguages()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(Global global, int languagesMask)
		{
			m_oGlobal = global;
			// The sync calls the parameterless Requery, which keeps the current mask across the
			// reload.
			m_oGlobal.Syncs.LanguagesSync.Subscribe(new VoidDelegate(Requery));
			this.Requery(languagesMask);
		}
		public void Requery()
		{
			this.Requery(GetMask());
		}
		public void Requery(int languagesMask)
		{
			IListItem[] languages;
			// The connection is held only for the query and is disposed before the rows are
			// touched.
			using(SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				languages = Languages.List(openConnection);
			}

			clbLanguages.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
			clbLanguages.Items.Clear();

			foreach(IListItem language in languages)
			{
				// A row is checked when any bit of its Key is in the mask; for example, mask 6
				// checks keys 2 and 4 but not key 1.
				clbLanguages.Items.Add(language, ((languagesMask & language.Key) != 0));
			}
			clbLanguages.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
		}

		public void SetMask(int mask)
		{
			clbLanguages.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
			for(int i=0; i<clbLanguages.Items.Count;i++)
			{
				ListItem checkItem = (ListItem)clbLanguages.Items[i];
				clbLanguages.SetItemChecked(i, ((checkItem.Key & mask) != 0));
			}
			clbLanguages.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
		}
		public int GetMask()
		{
			int lm = 0;
			foreach(object typeItem in clbLanguages.CheckedItems)
			{
				ListItem type = (ListItem)typeItem;
				// An OR of the checked Keys; with nothing checked the result is 0.
				lm |= type.Key;
			}
			return lm;
		}
		public event EventHandler ItemCheck;
		private void ItemCheckHandler(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			// Raised before the list applies the new state, so GetMask called from a subscriber
			// still returns the old mask.
			if(ItemCheck != null) ItemCheck(this, new EventArgs());
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Skipped when Init never ran. A new VoidDelegate for the same instance method
				// compares equal to the one subscribed in Init, because delegate equality is by
				// target and method.
				if(m_oGlobal != null)
					m_oGlobal.Syncs.LanguagesSync.Unsubscribe(new VoidDelegate(Requery));

				if (components != null) 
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
			this.clbLanguages = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// clbLanguages
			// 
			this.clbLanguages.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.clbLanguages.CheckOnClick = true;
			this.clbLanguages.IntegralHeight = false;
			this.clbLanguages.MultiColumn = true;
			this.clbLanguages.Name = "clbLanguages";
			this.clbLanguages.Size = new System.Drawing.Size(256, 144);
			this.clbLanguages.TabIndex = 0;
			// 
			// ctlCheckedLanguages
			// 
			this.Controls.Add(this.clbLanguages);
			this.Name = "ctlCheckedLanguages";
			this.Size = new System.Drawing.Size(256, 144);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
