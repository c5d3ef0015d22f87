using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// Summary description for ctlAxCombo.
	/// </summary>
	public class ctlAxCombo : System.Windows.Forms.UserControl
	{
		protected ctlAxComboBase ctlAxComboBase1;
		protected VoidDelegate m_fnRequeryVoidDelegate;

		public event CancelEventHandler MaybeCancel
		{
			add{ctlAxComboBase1.MaybeCancel += value;}
			remove{ctlAxComboBase1.MaybeCancel -= value;}
		}

		
		public System.Collections.Hashtable Hash
		{
			get{return ctlAxComboBase1.Hash;}
		}
		public event EventHandler SelectionChangeCommitted
		{
			add{ctlAxComboBase1.SelectionChangeCommitted += value;}
			remove{ctlAxComboBase1.SelectionChangeCommitted -= value;}
		}
		protected void OnSelectionChangeCommitted(EventArgs e)
		{
			ctlAxComboBase1.OurOnSelectionChangeCommitted(e);
		}

		public ComboBoxStyle DropDownStyle
		{
			get{return ctlAxComboBase1.DropDownStyle;}
			set{ctlAxComboBase1.DropDownStyle = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public object SelectedItem
		{
			get{return ctlAxComboBase1.SelectedItem;}
			set{ctlAxComboBase1.SelectedItem = value;}
		}
		public int MaxDropDownItems
		{
			get{return ctlAxComboBase1.MaxDropDownItems;}
			set{ctlAxComboBase1.MaxDropDownItems = value;}
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		protected System.Type m_oItemType = null;

		public ctlAxCombo()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			

			// Keeps a delegate to the parameterless Requery, which subclasses override to reload
			// the list.
			m_fnRequeryVoidDelegate = new VoidDelegate(Requery);
		}

		public void Clear()
		{
			ctlAxComboBase1.Clear();
		}

		public void AddItem(string p_tText, int p_iValue)
		{
			ctlAxComboBase1.AddItem(p_tText, p_iValue);
		}

		public void AddItem(string p_tText)
		{
			ctlAxComboBase1.AddItem(p_tText);
		}

		public void AddItems(IListItem[] items)
		{
			ctlAxComboBase1.AddItems(items);
		}

		public void AddItem(IListItem item)
		{
			ctlAxComboBase1.AddItem(item);
		}

		public void Insert(IListItem item)
		{
			Insert(item, this.Items, this.Hash);
		}

		/// <summary>
		/// Inserts the item in case-insensitive text order and records it in the hash by key. This
		/// keeps the list sorted only if the items were already sorted. An empty list gives index
		/// 0.
		/// </summary>
		public static void Insert(IListItem item, ComboBox.ObjectCollection items, Hashtable hash)
		{
			string itemText = item.Text.ToLower();
			int start = 0;
			int stop = items.Count - 1;
			while(stop >= start)
			{
				FindInsertIndex(ref start, ref stop,itemText, items);
			}

			items.Insert(start, item);
			// Uses the indexer rather than Add, so a key already in the hash is overwritten
			// instead of throwing.
			hash[item.Key] = item;
		}

		public void RemoveFirstStringItem()
		{
			ctlAxComboBase1.RemoveFirstStringItem();
		}

		/// <summary>
		/// One binary-search step. It narrows start and stop around the probe, and the loop in
		/// Insert stops once stop falls below start. Start is then the insert position.
		/// </summary>
		private static void FindInsertIndex(ref int start, ref int stop, string text, ComboBox.ObjectCollection items)
		{
			int count = items.Count - 1;
			if(start < 0)
				start = 0;
			if(stop > count)
				stop = count+1;

			// Midpoint of start and stop rounded down, e.g. start 2 and stop 7 give 3, so the
			// probe always lies inside the current range.
			int i = Decimal.ToInt32(Decimal.Truncate((start+stop)/(Decimal)2));
			string compareTo = items[i].ToString().ToLower();

			// An equal text ends the search at once, so the new item goes in front of the first
			// match found.
			if(text.CompareTo(compareTo)==0)
			{
				start = i;
				stop = i - 1;
				return;
			}

			if(text.CompareTo(compareTo)<0)
			{//combo String is after insert String
				if(stop == i)
				{//if end is compareTo
					stop = i - 1;
				}
				else
				{//end is not compareTo, begining is
					stop = i;
				}
			}
			else
			{//combo String is before insert String
				if(start == i)
				{//if begin is compareTo
					start = i+1;
				}
				else
				{//begin is not compareTo, end is
					start = i;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public string SelectedText
		{
			get
			{
				return ctlAxComboBase1.SelectedText;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public bool TabEnable
		{
			get{return ctlAxComboBase1.TabEnable;}
			set{ctlAxComboBase1.TabEnable = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public int SelectedInt
		{
			get{return ctlAxComboBase1.SelectedInt;}
			// Goes through SelectedID, so a key that isn't in the hash selects index 0 instead of
			// throwing.
			set{SelectedID = NullableInt.Int(value);}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public virtual NullableInt SelectedID
		{
			get{return ctlAxComboBase1.SelectedID;}
			set{ctlAxComboBase1.SelectedID = value;}
		}

		/// <summary>
		/// The selected key as an object, as the designer sets it: null selects no key.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public object SelectedValue
		{
			get{return SelectedID.IsNull ? null : (object)SelectedID.ID;}
			set{SelectedID = value == null ? NullableInt.Null : new NullableInt(value);}
		}

		public ComboBox.ObjectCollection Items
		{
			get{return ctlAxComboBase1.Items;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public int SelectedIndex
		{
			get{return ctlAxComboBase1.SelectedIndex;}
			set{ctlAxComboBase1.SelectedIndex = value;}
		}




		public virtual void Requery(){}

		/// <summary>
		/// Requeries the combobox to reflect changes to the list items
		/// </summary>
		/// <param name="sender">Who called requery</param>
		/// <param name="reason">Reason why the requery was called</param>
		/// <param name="item">Item changed</param>
		public void Requery(object sender, RequeryReasonEnum reason, IListItem item)
		{
			// The selection is captured before the list changes and restored afterwards only if
			// its key still exists. Otherwise the box keeps whatever the list change left
			// selected.
			NullableInt id = SelectedID;
			if(Requery(reason, item, m_oItemType, Hash, Items))
				this.Requery();
			if(!id.IsNull && Hash.Contains(id.ID))
				SelectedInt = id.ID;
		}
		
		/// <summary>
		/// Requeries the combobox to reflect changes to the list items
		/// </summary>
		/// <param name="reason">Reason the combo box has changed</param>
		/// <param name="item">the item to be changed</param>
		/// <param name="itemType"></param>
		/// <returns>True of table needs to be requeryed requeried </returns>
		public static bool Requery(RequeryReasonEnum reason, IListItem item, Type itemType, Hashtable hash, ComboBox.ObjectCollection items)
		{
			//if the item is null the requery requested is too broad
			if(item == null)
				return true;

			// A null itemType accepts every item type.
			bool myItem = itemType == null || itemType.IsAssignableFrom(item.GetType());
			switch(reason)
			{
				case RequeryReasonEnum.Updated:
					if(!myItem)
						return true;

					// An update is done as remove then re-insert, so a changed text moves the item
					// to its new sorted place.
					if(hash.ContainsKey(item.Key))
						DeleteItem(item.Key, hash, items);
					
					Insert(item, items, hash);
					break;
				case RequeryReasonEnum.Inserted:
					if(myItem)
						Insert(item, items, hash);
					else
						return true;
					break;
				case RequeryReasonEnum.Deleted:
					if(hash.ContainsKey(item.Key))
						DeleteItem(item.Key, hash, items);
					break;
				default: //If the requery reason was NotSpecified or All, then update everything
					return true;
			}//switch
			return false;
		} //Method Requery

		/// <summary>
		/// Deletes an ListItem from the ComboBox
		/// </summary>
		/// <param name="key">key of hash to remove</param>
		/// <param name="hash">Hashtable of combobox items</param>
		/// <param name="items">Items of the combobox</param>
		private static void DeleteItem(int key, Hashtable hash, ComboBox.ObjectCollection items)
		{
			// Removes by the stored object, so the hash must be read before its entry is removed.
			items.Remove(hash[key]);

			hash.Remove(key);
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
			this.ctlAxComboBase1 = new ctlAxComboBase();
			this.SuspendLayout();
			// 
			// ctlAxComboBase1
			// 
			this.ctlAxComboBase1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;
			this.ctlAxComboBase1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ctlAxComboBase1.Name = "ctlAxComboBase1";
			this.ctlAxComboBase1.Size = new System.Drawing.Size(178, 21);
			this.ctlAxComboBase1.TabIndex = 0;
			// 
			// ctlAxCombo
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.ctlAxComboBase1});
			this.Name = "ctlAxCombo";
			this.Size = new System.Drawing.Size(178, 21);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
