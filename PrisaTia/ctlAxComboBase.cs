/*
 * Pairs the combo's item list with a hashtable keyed by each IListItem's Key, so callers can
 * select an entry by its integer key through SelectedID. Plain strings added through
 * AddItem(string) sit only in the list, never in the hash, so they have no key and SelectedID
 * reads as null while one of them is selected. Each committed selection change raises MaybeCancel
 * first. If a handler cancels, the selection goes back to the last recorded ID and
 * SelectionChangeCommitted is not raised.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// Summary description for ctlAxComboBase.
	/// </summary>
	public class ctlAxComboBase : ComboBox2
	{	
		public Hashtable Hash
		{
			get{return m_oHash;}
		}

		public event CancelEventHandler MaybeCancel;

		protected virtual void OnMaybeCancelChange(CancelEventArgs e)
		{
			if(MaybeCancel != null)
			{
				MaybeCancel(this, e);
			}
		}

		/// <summary>
		/// Lets the wrapping control raise the same cancellable commit path that a user selection
		/// takes.
		/// </summary>
		internal void OurOnSelectionChangeCommitted(EventArgs e)
		{
			OnSelectionChangeCommitted(e);
		}

		public void RemoveFirstStringItem()
		{
			if (this.Items.Count < 1) return;

			if (Items[0] is string)
			{
				Items.RemoveAt(0);
			}
		}

		private Hashtable m_oHash = new Hashtable();
		private NullableInt m_oLastID = new NullableInt();

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Passing true keeps tabbing enabled, and DropDownList stops free text from being typed in
		/// the box.
		/// </summary>
		public ctlAxComboBase()
			:base(true)
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public void Clear()
		{
			m_oHash.Clear();
			Items.Clear();
		}

		public void AddItems(IListItem[] items)
		{
			foreach(IListItem item in items)
			{
				AddItem(item);
			}
		}

		/// <summary>
		/// Keys must be unique: Hashtable.Add throws on a key that is already present.
		/// </summary>
		public void AddItem(IListItem item)
		{
			Items.Add(item);
			m_oHash.Add(item.Key, item);
		}

		public void AddItem(string text, int key)
		{
			AddItem(new ListItem(text, key));
		}

		public void AddItem(string text)
		{
			Items.Add(text);
		}
	
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public string SelectedText
		{
			get
			{
				string retVal;
				object oSelectedItem = this.SelectedItem;
				if(oSelectedItem is IListItem)
				{
					IListItem item = (IListItem)oSelectedItem;
					retVal = item.Text;
				}
				else if(oSelectedItem is string && oSelectedItem.ToString().Equals("<NONE>"))
				{
					retVal = "<NONE>";
				}
				else if(oSelectedItem is string && oSelectedItem.ToString().Equals("<ALL>"))
				{
					retVal = "<ALL>";
				}
				else
				{
					retVal = "";
				}
				return retVal;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public int SelectedInt
		{
			get
			{
				int retVal;
				// A key of 0 and no keyed selection both read as 0 here. SelectedID tells them
				// apart.
				IListItem item = this.SelectedItem as IListItem;
				if(item == null)
					retVal = 0;
				else
					retVal = item.Key;
				return retVal;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public NullableInt SelectedID
		{
			get
			{
				NullableInt retVal = NullableInt.Null;
				if(Items.Count > 0)
				{
					IListItem item = this.SelectedItem as IListItem;
					if(item != null)
					{
						retVal.ID = item.Key;
						retVal.IsNull = false;
					}
				}
				return retVal;
			}
			set
			{
				// On an empty list the call does nothing, and the last ID is not recorded either.
				if(Items.Count == 0) return;
				if(value.IsNull || !this.m_oHash.Contains(value.ID))
				{
					// An unknown key falls back to the first entry rather than to no selection.
					// For example, with "<NONE>" added first, setting key 99 that was never added
					// selects "<NONE>".
					this.SelectedIndex = 0;
				}
				else
				{
					object o = m_oHash[value.ID] ;
					this.SelectedItem = o;
				}
				// Records the selection actually reached as the value a cancelled change returns
				// to.
				this.SelectedID.CopyTo(this.m_oLastID);
			}

		}

		protected override void OnSelectionChangeCommitted(EventArgs e)
		{
			CancelEventArgs args = new CancelEventArgs();
			OnMaybeCancelChange(args);
			if(args.Cancel)
			{
				// Restores through the SelectedID setter, which also records the restored ID
				// again.
				SelectedID = m_oLastID;
				return;
			}
		
			// Records the new ID before listeners run, so a later cancel goes back to this choice.
			SelectedID.CopyTo(m_oLastID);
			base.OnSelectionChangeCommitted (e);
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
	}
}
