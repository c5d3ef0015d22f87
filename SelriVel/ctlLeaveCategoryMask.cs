/*
 * Shows leave types as a checked list and converts between the checked set and an integer mask
 * made from each type's TypeID. Init stores the Global and the TriState passed to LeaveTypes.List,
 * and it must run before any Requery. Requery reloads the list and checks each type whose TypeID
 * shares a bit with the mask. GetMask ORs the checked TypeIDs back together. ItemCheck is
 * forwarded to listeners only after the first Requery attaches the handler, and never while
 * Requery or SetMask is changing checks.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text;

using QuaroTo;
using WellaRia;

namespace SelriVel
{
	public class ctlLeaveCategoryMask : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.CheckedListBox clbCategories;

		private QuaroTo.Global m_oGlobal;
		private WelleFen.TriState m_oAdvanced;
		private System.ComponentModel.Container components = null;

		public ctlLeaveCategoryMask()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing )
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose( disposing );
		}

		public void Init(QuaroTo.Global global, WelleFen.TriState advanced)
		{
			m_oGlobal = global;
			m_oAdvanced = advanced;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public bool IsEmpty
		{
			get
			{
				// True when no leave types are loaded, not when none are checked.
				return (clbCategories.Items.Count == 0);
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public bool IsAllSelected
		{
			get
			{
				// Starts true, so an empty list counts as all selected.
				bool b = true;
				for (int i = 0; i < clbCategories.Items.Count; i++)
				{
					if (!clbCategories.GetItemChecked(i))
					{
						b = false;
						break;
					}
				}
				return b;
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(true)]
		public string SelectedTypes
		{
			get
			{
				// Gives the same comma-separated text as GetTypes, and an empty string when
				// nothing is checked.
				string s = "";

				foreach (object oTemp in clbCategories.CheckedItems)
				{
					LeaveTypeX oCategory = (LeaveTypeX)oTemp;

					if (s.Length > 0)
						s += ", ";
					s += oCategory.Type;
				}
				return s;
			}
		}

		public void Requery()
		{
			// Passes a zero mask, so the reload leaves every item unchecked, unlike
			// Requery(SqlConnection), which keeps the current checks.
			Requery(0);
		}

		public void Requery(int TypeMask)
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				Requery(oConnection, TypeMask);
			}
		}

		public event System.EventHandler ItemCheck;

		/// <summary>
		/// The list raises ItemCheck before the new check state is stored, so a listener calling
		/// GetMask here sees the previous mask.
		/// </summary>
		private void ItemCheckHandler(object sender, ItemCheckEventArgs e)
		{
			if (ItemCheck != null)
				ItemCheck(this, new System.EventArgs());
		}

		public void Requery(SqlConnection openConnection)
		{
			// The mask is read before the list is cleared, so checks survive the reload wherever
			// TypeIDs match.
			Requery(openConnection, this.GetMask());
		}

		public void Requery(SqlConnection openConnection, int typeMask)
		{
			LeaveTypeSelect[] oTypes = WellaRia.LeaveTypes.List(openConnection, m_oAdvanced);

			this.clbCategories.ItemCheck -= new ItemCheckEventHandler(this.ItemCheckHandler);

			this.clbCategories.Items.Clear();
			for (int i = 0; i < oTypes.Length; i++)
			{
				// With TypeIDs 1, 2 and 4 and a mask of 5, the first and third items are checked,
				// since 5 & 1 and 5 & 4 are non-zero.
				this.clbCategories.Items.Add(oTypes[i], ((typeMask & oTypes[i].TypeID) != 0));
			}
			this.clbCategories.ItemCheck += new ItemCheckEventHandler(this.ItemCheckHandler);
		}

		public int GetMask()
		{
			int iMask = 0;
			foreach (object oTemp in clbCategories.CheckedItems)
			{
				LeaveTypeX oCategory = (LeaveTypeX)oTemp;
				// OR-ing merges each checked TypeID: checked IDs 1 and 4 give 5.
				iMask |= oCategory.TypeID;
			}
			return iMask;
		}

		public string GetTypes()
		{
			StringBuilder szTypes = new StringBuilder("",256);
			foreach (object oTemp in clbCategories.CheckedItems)
			{
				LeaveTypeX oCategory = (LeaveTypeX)oTemp;
				if (szTypes.Length > 0)
					szTypes.Append(", ");
				szTypes.Append(oCategory.Type);
			}
			return szTypes.ToString();
		}

		public void SetMask(int mask)
		{
			this.clbCategories.ItemCheck -= new ItemCheckEventHandler(this.ItemCheckHandler);
			for (int i = 0; i < clbCategories.Items.Count; i++)
			{
				LeaveTypeX oTemp = (LeaveTypeX)this.clbCategories.Items[i];
				// Only existing items are updated, and bits with no matching item are ignored.
				clbCategories.SetItemChecked(i,((oTemp.TypeID & mask) != 0) );
			}
			this.clbCategories.ItemCheck += new ItemCheckEventHandler(this.ItemCheckHandler);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.clbCategories = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// clbCategories
			// 
			this.clbCategories.Anchor = 
				((System.Windows.Forms.AnchorStyles) 
				(System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Bottom | 
				System.Windows.Forms.AnchorStyles.Left | 
				System.Windows.Forms.AnchorStyles.Right));
			this.clbCategories.CheckOnClick = true;
			this.clbCategories.IntegralHeight = false;
			this.clbCategories.Name = "clbCategories";
			this.clbCategories.Size = new System.Drawing.Size(336, 192);
			this.clbCategories.TabIndex = 0;
			// 
			// ctlLeaveCategoryMask
			// 
			this.Controls.AddRange(
				new System.Windows.Forms.Control[] {this.clbCategories});
			this.Name = "ctlLeaveCategoryMask";
			this.Size = new System.Drawing.Size(336, 192);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
