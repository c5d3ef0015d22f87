/*
 * Lists leave approval types as checkable rows whose Keys are treated as bit flags, so a whole
 * selection travels as one int mask. Requery and SetMask turn a mask into check states, and
 * GetMask turns the checked rows back into a mask, so a caller can save and restore the selection
 * as a single number. Init must supply the Global before the overloads that open their own
 * connection.
 */
namespace SelriVel
{
	using System;
	using System.Drawing;
	using System.Data.SqlClient;
	using System.ComponentModel;
	using System.Windows.Forms;

	using WelleFen;
	using WellaRia;
	using QuaroTo;

	public class ctlCheckLeaveApprovalTypes : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.CheckedListBox clbCategories;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private Global m_oGlobal;

		public ctlCheckLeaveApprovalTypes()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		public void Init(Global global)
		{
			this.m_oGlobal = global;
		}

		[System.ComponentModel.ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsEmpty
		{
			get { return clbCategories.Items.Count == 0; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public bool IsAllSelected
		{
			get
			{
				// Starts true, so an empty list reports all selected.
				bool isSelected = true;
				for(int i=0; i<clbCategories.Items.Count; i++)
				{
					if(clbCategories.GetItemChecked(i) == false)
					{
						isSelected = false;
						break;
					}
				}
				return isSelected;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public string SelectedTypes
		{
			get
			{
				string types = "";
				foreach(object item in clbCategories.CheckedItems)
				{
					IListItem type = (IListItem)item;
					if(types.Length > 0)
						types += ", ";
					types += type.Text;
				}
				return types;
			}
		}

		public void Requery()
		{
			// A mask of 0 leaves every row unchecked.
			Requery(0);
		}
		public void Requery(int TypeMask)
		{
			using(SqlConnection openConnection = m_oGlobal.OpenConnection())
				Requery(openConnection, TypeMask);
		}
		public event EventHandler ItemCheck;
		/// <summary>
		/// Raised before the list applies the new state, so GetMask called from a subscriber still
		/// returns the old mask.
		/// </summary>
		private void ItemCheckHandler(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			if(ItemCheck != null) ItemCheck(this, new EventArgs());
		}

		public void Requery(SqlConnection openConnection)
		{
			// Keeps the current selection across the reload, because the mask is read before the
			// rows are cleared.
			this.Requery(openConnection, GetMask());
		}
		public void Requery(SqlConnection openConnection, int typeMask)
		{
			IListItem[] list = LeaveApprovalTypes.List(openConnection);

			// Detached while rows are rebuilt, so the reload does not notify ItemCheck
			// subscribers.
			clbCategories.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
			clbCategories.Items.Clear();
			foreach(IListItem type in list)
			{
				// A row is checked when any bit of its Key is set in the mask. Mask 5 (binary 101)
				// checks keys 1 and 4 but not key 2, and a Key of 0 is never checked.
				clbCategories.Items.Add(type, ((typeMask & type.Key) != 0));
			}
			clbCategories.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
		}

		public int GetMask()
		{
			int tm = 0;
			foreach(object item in clbCategories.CheckedItems)
			{
				IListItem type = (IListItem)item;
				// ORs the checked Keys together, so checked keys 1 and 4 give 5; with nothing
				// checked the result is 0.
				tm |= type.Key;
			}
			return tm;
		}
		public string GetTypes()
		{
			System.Text.StringBuilder types = new System.Text.StringBuilder("", 256);
			foreach(object item in clbCategories.CheckedItems)
			{
				IListItem type = (IListItem)item;
				if(types.Length > 0)
					types.Append(", ");
				types.Append(type.Text);
			}
			return types.ToString();
		}
		public void SetMask(int mask)
		{
			// Detached so that restoring a mask does not notify subscribers; the rows are kept and
			// only their states change.
			clbCategories.ItemCheck -= new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
			for(int i=0; i<clbCategories.Items.Count;i++)
			{
				IListItem checkItem = (IListItem)clbCategories.Items[i];
				clbCategories.SetItemChecked(i, ((checkItem.Key & mask) != 0));
			}
			clbCategories.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ItemCheckHandler);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
			this.clbCategories = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// clbCategories
			// 
			this.clbCategories.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.clbCategories.CheckOnClick = true;
			this.clbCategories.IntegralHeight = false;
			this.clbCategories.Name = "clbCategories";
			this.clbCategories.Size = new System.Drawing.Size(336, 192);
			this.clbCategories.TabIndex = 0;
			// 
			// ctlCheckLeaveApprovalTypes
			// 
			this.Controls.Add(this.clbCategories);
			this.Name = "ctlCheckLeaveApprovalTypes";
			this.Size = new System.Drawing.Size(336, 192);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
