using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Data;
using WelleFen;

namespace PrisaTia
{
	public class ctlAxDetailBase : System.Windows.Forms.UserControl
	{
		#region Nested type: MyListComparer
		/// <summary>
		/// Orders ListView rows by the text of one column, parsing it according to the type stored
		/// at the same index in DataTypes, so DataTypes must line up with the columns. For date,
		/// decimal and int columns, text that fails to parse becomes the Null value of the matching
		/// nullable type. Parsing means "10" sorts after "9", where plain strings would put it
		/// before. Any other type compares the raw strings. A missing column or type entry makes
		/// the two rows compare equal.
		/// </summary>
		private class MyListComparer : IComparer
		{
			public ArrayList DataTypes;
			public int Column;
			public bool Descending;

			public int Compare(object a,object b)
			{
				ListViewItem ia=a as ListViewItem;
				ListViewItem ib=b as ListViewItem;
				if(ia==null || ib==null)
				{
					return(0);
				}
				string sa,sb;
				Type t;
				try
				{
					t=(Type)DataTypes[Column];
					sa=ia.SubItems[Column].Text;
					sb=ib.SubItems[Column].Text;
				}
				catch
				{
					return(0);
				}
				int ret;
				if(t==typeof(DateTime) || t==typeof(NullableDate))
				{
					NullableDate x;
					NullableDate y;
					try
					{
						x=NullableDate.Parse2(sa);
					}
					catch
					{
						x=NullableDate.Null;
					}
					try
					{
						y=NullableDate.Parse2(sb);
					}
					catch
					{
						y=NullableDate.Null;
					}
					ret=x.CompareTo(y);
				}
				else if(t==typeof(decimal))
				{
					NullableDecimal x;
					NullableDecimal y;
					try
					{
						x=new NullableDecimal(sa);
					}
					catch
					{
						x=NullableDecimal.Null;
					}
					try
					{
						y=new NullableDecimal(sb);
					}
					catch
					{
						y=NullableDecimal.Null;
					}
					ret=x.CompareTo(y);
				}
				else if(t==typeof(int) || t==typeof(NullableInt))
				{
					NullableInt x;
					NullableInt y;
					try
					{
						x=new NullableInt(sa);
					}
					catch
					{
						x=NullableInt.Null;
					}
					try
					{
						y=new NullableInt(sb);
					}
					catch
					{
						y=NullableInt.Null;
					}
					ret=x.CompareTo(y);
				}
				else
				{
					ret=sa.CompareTo(sb);
				}
				// Descending just negates the ascending result, so rows that compare equal stay
				// equal.
				if(Descending)
				{
					ret=-ret;
				}
				return (ret);
			}
		}
		#endregion

		#region Nested type: OldListItem
		/// <summary>
		/// Snapshot of one row's check and selection state, keyed by its int tag, so a refresh can
		/// put them back on the rebuilt row.
		/// </summary>
		private class OldListItem
		{
			public int Tag;
			public bool Checked;
			public bool Selected;
		}
		#endregion

		#region Nested type: PhantomListView
		/// <summary>
		/// Pairs the real ListView with an empty one of the same size, which is shown in its place
		/// while a long refresh rebuilds the real list.
		/// </summary>
		private class PhantomListView
		{
			internal ListView Real;
			internal ListView Phantom=new ListView();

			public PhantomListView(ListView real)
			{
				this.Phantom=new ListView();
				this.Real=real;
			}
		}
		#endregion

		/// <summary>
		/// Flags: FillItemsFromList tests each bit separately, so they can be combined, for example
		/// AutoFormatLabels|ExcludeBlankColumns.
		/// </summary>
		public enum ListBoxFillOptionEnum {None=0, AutoFormatLabels=1, ExcludeBlankColumns=2, UseLongWidth=4};

		protected const int m_iTooManyEntries=269;

		// This gets granted by a call to SetPermission, usually from a derived class.
		protected ReadWriteCreateDeleteEnum m_iPermission=ReadWriteCreateDeleteEnum.All;

		protected System.Windows.Forms.ListView lvItems;
		private System.ComponentModel.IContainer components;

		protected System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		protected System.Windows.Forms.LinkLabel lnkRefreshing;
		private System.Windows.Forms.Timer tmrCheckParent;
		private System.Windows.Forms.Timer tmrCheckRequery;
		private System.Windows.Forms.Timer tmrShowCanceled;

		private System.Threading.Thread m_oAsyncRequery=null;

		/// <summary>
		/// Both tables are keyed by row id; the first maps to the source object and the second to
		/// its ListViewItem. BeginRefreshingList clears both.
		/// </summary>
		protected Hashtable m_oObjectsHashedByID=new Hashtable();
		protected Hashtable m_oItemsHashedByID=new Hashtable();

		private PhantomListView m_oPhantomListView=null;
		/// <summary>
		/// Set by the cancel link and cleared whenever a requery or refresh begins;
		/// EndRefreshingList reads it to show the incomplete-list warning.
		/// </summary>
		protected bool Canceled=false;
		/// <summary>
		/// Checked and selected state captured before a refresh, or null when the list has no
		/// checkboxes or its tags aren't ints.
		/// </summary>
		private Hashtable m_oOldItemsHashedByTag=null;
		private int m_iOldSelectedIndex=-1;
		private bool m_fCleanupDisplayOnError=false;

		/// <summary>
		/// Count of rows processed in the current refresh; it is also the index of the next
		/// existing row that MyCreateItem will reuse.
		/// </summary>
		protected int CurrentlyRefreshingIndex=0;
		protected int LastIndexInsertedBatchItems=0;
		protected int PendingItemCount=0;
		/// <summary>
		/// New ListViewItems waiting to be added in one AddRange call; sized to hold one full
		/// batch.
		/// </summary>
		protected ArrayList BatchNewItems=new ArrayList(m_iTooManyEntries+1);

		/// <summary>
		/// Property names and item type remembered by FillItemsFromList for later AddItem and
		/// UpdateItem calls.
		/// </summary>
		private string[] m_oProperties;
		private Type m_oItemType;

		public ctlAxDetailBase()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private void ctlAxDetailBase_Load(object sender, System.EventArgs e)
		{
			// Column widths set at design time are scaled by the horizontal DPI ratio, so a
			// 100-pixel column becomes 125 at a ratio of 1.25.
			float r=WindowUtilities.GetDPIRatioX();
			foreach(ColumnHeader h in lvItems.Columns)
			{
				h.Width=(int)((float)h.Width*r);
			}
		}

		/// <summary>
		/// Read access is always added to the given write flags before the main overload runs.
		/// </summary>
		public void SetPermission(WriteCreateDeleteEnum permission)
		{
			SetPermission(ReadWriteCreateDeleteEnum.Read | (ReadWriteCreateDeleteEnum)permission);
		}

		public virtual void SetPermission(ReadWriteCreateDeleteEnum permission)
		{
			m_iPermission=permission;
			// Only an exact Denied value swaps the list for the permission panel; any other
			// combination shows the list.
			this.panel1.Visible=(permission==ReadWriteCreateDeleteEnum.Denied);
			this.lvItems.Visible=!(permission==ReadWriteCreateDeleteEnum.Denied);
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Timers are stopped first so no tick runs against a control being torn down; a
				// requery thread that is still running is aborted.
				this.tmrShowCanceled.Enabled=false;

				this.tmrCheckRequery.Enabled=false;
				if(this.m_oAsyncRequery!=null && this.m_oAsyncRequery.ThreadState==System.Threading.ThreadState.Running)
				{
					this.m_oAsyncRequery.Abort();
				}
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Asynchronous Requery

		private void tmrShowCanceled_Tick(object sender, System.EventArgs e)
		{
			tmrShowCanceled.Enabled=false;
			StandardMsgs.Warn(this, "Because you canceled, some items are not shown.", "Incomplete List");
		}

		protected void BeginRequeryingList(System.Threading.Thread asynRequeryRunningThread)
		{
			// Any previous requery still running is aborted before the new thread is tracked, so
			// at most one requery thread is tracked. This method does not start the thread; it
			// only begins polling it every 500 ms.
			Debug.AssertIfNull(asynRequeryRunningThread, "asynRequeryRunningThread");
			if(m_oAsyncRequery!=null && m_oAsyncRequery.ThreadState==System.Threading.ThreadState.Running)
			{
				m_oAsyncRequery.Abort();
			}
			m_oAsyncRequery=asynRequeryRunningThread;

			Canceled=false;
			tmrCheckRequery.Interval=500;
			tmrCheckRequery.Enabled=true;
		}

		public bool CanceledRefresh
		{
			get
			{
				// True while the requery is still being polled or after the user cancels, so
				// callers see true for an unfinished refresh as well as a canceled one.
				return(tmrCheckRequery.Enabled || Canceled);
			}
		}

		private void tmrCheckRequery_Tick(object sender, System.EventArgs e)
		{
			if(m_oAsyncRequery!=null && m_oAsyncRequery.ThreadState==System.Threading.ThreadState.Running)
			{
				CreatePhantomListView("Refreshing...");
				return;
			}
			if(m_oPhantomListView!=null && Canceled)
			{
				DestroyPhantomListView();
				return;
			}
			// The flag is raised before OnRequeryCompleted, so a failure there, before
			// BeginRefreshingList clears it, restores the real list and the buttons before the
			// exception is rethrown. Cleanup errors are swallowed so they cannot replace the
			// original exception.
			m_fCleanupDisplayOnError=true;
			tmrCheckRequery.Enabled=false;
			try
			{
				OnRequeryCompleted();
			}
			catch
			{
				try
				{
					if(m_fCleanupDisplayOnError)
					{
						this.DestroyPhantomListView();
						this.EnableDisableButtons();
					}
				}
				catch{}
				throw;
			}
		}

		/// <summary>
		/// Override point, called from the requery timer on the UI thread once the requery thread
		/// is no longer running.
		/// </summary>
		protected virtual void OnRequeryCompleted()
		{
		}

		private void lnkRefreshing_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Canceled=true;
			if(m_oAsyncRequery!=null)
			{
				m_oAsyncRequery.Abort();
			}
		}

		public bool IsEmpty
		{
			get
			{
				return(lvItems.Items.Count==0);
			}
		}

		#endregion

		#region Asynchronous Refreshes

		/// <summary>
		/// Prepares an incremental refresh of the given number of rows. It saves the selected index
		/// and, for checkbox lists with int tags, each row's check and selection state. It then
		/// resets the counters, the batch and both id tables.
		/// </summary>
		protected void BeginRefreshingList(int items)
		{
			m_fCleanupDisplayOnError=false;
			if(this.lvItems.SelectedItems.Count>0)
			{
				m_iOldSelectedIndex=this.lvItems.SelectedItems[0].Index;
			}
			else
			{
				m_iOldSelectedIndex=-1;
			}
			if(this.lvItems.CheckBoxes && this.lvItems.Items.Count>0 && lvItems.Items[0].Tag is int)
			{
				m_oOldItemsHashedByTag=RememberOldItems();
			}
			else
			{
				m_oOldItemsHashedByTag=null;
			}
			if(items>m_iTooManyEntries)
			{
				CreatePhantomListView("Refreshing...");
			}
			this.PendingItemCount=items;
			CurrentlyRefreshingIndex=0;
			this.LastIndexInsertedBatchItems=0;
			Canceled=false;
			this.BatchNewItems.Clear();
			this.m_oObjectsHashedByID.Clear();
			this.m_oItemsHashedByID.Clear();
			// Existing rows are kept for reuse unless there are more than twice as many as
			// expected. With 400 new rows, 1000 old rows are cleared, while 700 are kept and
			// EndRefreshingList removes the 300 surplus.
			if(lvItems.Items.Count>items+items)
			{
				lvItems.Items.Clear();
			}
		}

		/// <summary>
		/// Reuses the existing row at the current refresh position when there is one, overwriting
		/// its text and sub-items; otherwise it creates a detached row. values must hold strings,
		/// and on reuse the caller's list loses its first entry.
		/// </summary>
		private ListViewItem MyCreateItem(object o, ArrayList values)
		{
			ListViewItem item;
			if(CurrentlyRefreshingIndex<lvItems.Items.Count)
			{
				// Rebuild the item directly. (This is much faster than removing it and then inserting it.)
				item=lvItems.Items[CurrentlyRefreshingIndex];
				item.SubItems.Clear();
				item.Text=values[0].ToString();
				values.RemoveAt(0);
				item.SubItems.AddRange((string[])values.ToArray(typeof(string)));
			}
			else
			{
				item=new ListViewItem((string[])values.ToArray(typeof(string)));
			}
			return(item);
		}

		// Assumes objects are of the same type that they were when you called FillItemsFromList.
		public void UpdateItem(IListItem item)
		{
			// Properties and type come from the last FillItemsFromList call.
			if(m_oProperties==null)
			{
				throw new ApplicationException("Must call FillItemsFromList before calling UpdateItem(IListItem item)");
			}
			this.m_oObjectsHashedByID[item.Key]=item;
			// The row must already be in the id table, so only ids that came from a fill or
			// AddItem can be updated.
			ListViewItem listItem=(ListViewItem)m_oItemsHashedByID[item.Key];
			listItem.Text=item.Text;
			// Sub-items are written from index 1 in the order of the remembered property names;
			// index 0 holds the item's Text.
			int k=1;
			foreach(string p in m_oProperties)
			{
				MemberInfo m=m_oItemType.GetMember(p)[0];
				string v=this.GetFieldPropertyValue(m, m_oItemType, item).ToString();
				listItem.SubItems[k++].Text=v;
			}
			// Re-sorting moves the changed row to its sorted place before it is selected.
			lvItems.Sort();
			listItem.Selected=true;
		}

		/// <summary>
		/// Appends one row for an IListItem outside a refresh. Text comes first, then each
		/// remembered property as text; the row is tagged with the item's key, sorted into place,
		/// selected and recorded in both id tables.
		/// </summary>
		public ListViewItem AddItem(IListItem item)
		{
			if(m_oProperties==null)
			{
				throw new ApplicationException("Must call FillItemsFromList before calling AddItem(IListItem item)");
			}
			ArrayList subItems=new ArrayList();
			subItems.Add(item.Text);
			foreach(string p in m_oProperties)
			{
				MemberInfo m=m_oItemType.GetMember(p)[0];
				string v=this.GetFieldPropertyValue(m, m_oItemType, item).ToString();
				subItems.Add(v);
			}
			ListViewItem listItem=new ListViewItem((string[])subItems.ToArray(typeof(string)));
			listItem.Tag=item.Key;
			lvItems.Items.Add(listItem);
			lvItems.Sort();
			listItem.Selected=true;

			this.m_oObjectsHashedByID[item.Key]=item;
			this.m_oItemsHashedByID[item.Key]=listItem;

			return(listItem);
		}

		/// <summary>
		/// Object-tagged rows aren't added to the id tables; use the id overload when SelectedInt
		/// or the tables must work.
		/// </summary>
		protected ListViewItem AddItem(object o, ArrayList values)
		{
			ListViewItem item=MyCreateItem(o, values);
			AddItem(item, o);
			return(item);
		}

		protected ListViewItem AddItem(object o, ArrayList values, int id)
		{
			ListViewItem item=MyCreateItem(o, values);
			AddItem(item, o, id);
			return(item);
		}

		/// <summary>
		/// Only rows not yet in a ListView are queued, because reused rows are already in place.
		/// MyAddItem advances the refresh position either way.
		/// </summary>
		protected void AddItem(ListViewItem item, object tag)
		{
			item.Tag=tag;
			if(item.ListView==null)
			{
				this.BatchNewItems.Add(item);
			}
			MyAddItem();
		}

		protected void AddItem(ListViewItem item, object o, int id)
		{
			// Check and selection state from before the refresh is restored by id, so a row that
			// moved still keeps its check mark.
			if(this.m_oOldItemsHashedByTag!=null)
			{
				RestoreOldItem(m_oOldItemsHashedByTag, item, id);
			}
			item.Tag=id;
			if(item.ListView==null)
			{
				this.BatchNewItems.Add(item);
			}
			this.m_oObjectsHashedByID[id]=o;
			this.m_oItemsHashedByID[id]=item;
			MyAddItem();
		}

		/// <summary>
		/// DoEvents on every row keeps the cancel link clickable during a long refresh. The batch
		/// is flushed when the position reaches 270, then 540, and so on. Each flush also updates
		/// the progress text, for example "Refreshing 270 of 1000...".
		/// </summary>
		private void MyAddItem()
		{
			Application.DoEvents();
			if(CurrentlyRefreshingIndex-LastIndexInsertedBatchItems>m_iTooManyEntries)
			{
				this.lvItems.Items.AddRange((ListViewItem[])BatchNewItems.ToArray(typeof(ListViewItem)));
				this.BatchNewItems.Clear();
				UpdateProgress(CurrentlyRefreshingIndex, PendingItemCount);
				Application.DoEvents();
				LastIndexInsertedBatchItems=CurrentlyRefreshingIndex;
			}
			CurrentlyRefreshingIndex++;
		}

		/// <summary>
		/// Adds prebuilt rows directly, bypassing the batch and the old-state restore, and advances
		/// the refresh position by their count.
		/// </summary>
		protected void AddRange(ListViewItem[] items)
		{
			if(items!=null)
			{
				this.lvItems.Items.AddRange(items);
				this.CurrentlyRefreshingIndex+=items.Length;
				UpdateProgress(CurrentlyRefreshingIndex, PendingItemCount);
				Application.DoEvents();
			}
		}

		protected virtual void EnableDisableButtons()
		{
		}

		protected void EndRefreshingList()
		{
			// Sometimes, refreshing is done asynchronously, usually through thread.abort.
			// We don't have any guarantees that the abort will happen in certain places,
			// so we should always check to make sure we didn't get aborted before we really finish.
			if(this.tmrCheckRequery.Enabled)
			{
				// If we were told to cancel during the sql requery, but the sql requery still
				// finished before cancelling, then we may get here even though we shouldn't be.
				return;
			}

			// Rows beyond the processed count are leftovers from the previous contents. They are
			// collected first and removed afterward, because removing while indexing would shift
			// the positions.
			if(CurrentlyRefreshingIndex<lvItems.Items.Count)
			{
				ListViewItem[] toRemove=new ListViewItem[this.lvItems.Items.Count-CurrentlyRefreshingIndex];
				int i=0;
				while(CurrentlyRefreshingIndex<lvItems.Items.Count)
				{
					toRemove[i]=lvItems.Items[CurrentlyRefreshingIndex];
					CurrentlyRefreshingIndex++;
					i++;
				}
				foreach(ListViewItem item in toRemove)
				{
					lvItems.Items.Remove(item);
				}
			}
			// Queued new rows are added after the leftovers are gone, so they land after the
			// reused rows.
			lvItems.Items.AddRange((ListViewItem[])BatchNewItems.ToArray(typeof(ListViewItem)));

			DestroyPhantomListView();

			// The old selected index is reselected if it still exists, otherwise the first row;
			// with an empty list nothing is selected.
			if(m_iOldSelectedIndex>=0 && m_iOldSelectedIndex<lvItems.Items.Count)
			{
				lvItems.Items[m_iOldSelectedIndex].Selected=true;
			}
			else if(lvItems.Items.Count>0)
			{
				lvItems.Items[0].Selected=true;
			}
			EnableDisableButtons();
			if(this.Canceled)
			{
				// The warning is raised from a timer tick, so its message box opens only after
				// this method and the RefreshedList handlers have returned to the message loop.
				tmrShowCanceled.Enabled=true;
			}
			if(RefreshedList!=null)
			{
				RefreshedList(this, new EventArgs());
			}
		}

		public event EventHandler RefreshedList;

		#endregion

		#region Phantom List View

		private void CreatePhantomListView(string message)
		{
			Debug.AssertIfNull(lvItems, "lvItems");
			if(m_oPhantomListView==null)
			{
				m_oPhantomListView=new PhantomListView(lvItems);
				this.m_oPhantomListView.Phantom.Location=this.lvItems.Location;
				this.m_oPhantomListView.Phantom.Size=this.lvItems.Size;
				this.m_oPhantomListViewWithNoParent=m_oPhantomListView;
				TryToAssignParent();
			}
			UpdateProgress(message);
			this.lnkRefreshing.Visible=true;
		}

		private PhantomListView m_oPhantomListViewWithNoParent=null;

		private void tmrCheckParent_Tick(object sender, System.EventArgs e)
		{
			TryToAssignParent();
		}

		private void TryToAssignParent()
		{
			// This is a very tricky business.
			// We can't assign the parent until Form.Show, but it turns out that we can't show the form
			// from the ControlRequery event handlers, at a certain point, or we'll get 'defered window positioning requests' errors.
			// This alone doesn't cause problems, but another form in our application must perform BeginInvoke, which forces all
			// pending window operations to finish.  For some reason, Controls.Add during OnLoad, will cause OnLoad to be re-entered,
			// so we'll pass the first few times.  But, the third time, it's in a different state such that we get an encoding exception.
			// I don't undersantd all the details, but I've discovered that adding the control during a series of timer_ticks works,
			// as long as the ticks are spaced out -- they can't happen more than once every 55 milliseconds or so.

			if(m_oPhantomListViewWithNoParent==null || m_oPhantomListViewWithNoParent.Real==null)
			{
				this.tmrCheckParent.Enabled=false;
			}
			if(m_oPhantomListViewWithNoParent.Real.Parent==null)
			{
				this.tmrCheckParent.Enabled=true;
				return;
			}
			this.tmrCheckParent.Enabled=false;
			this.m_oPhantomListViewWithNoParent.Real.Parent.Controls.Add(m_oPhantomListViewWithNoParent.Phantom);
			this.m_oPhantomListViewWithNoParent.Real.Visible=false;
			m_oPhantomListViewWithNoParent=null;
		}

		#endregion

		#region Property Access

		/// <summary>
		/// Reads a member by name through reflection as either a property or a field; any other
		/// member kind raises an ApplicationException.
		/// </summary>
		private object GetFieldPropertyValue(MemberInfo m, Type type, object r)
		{
			if(m.MemberType==MemberTypes.Property)
			{
				return(type.GetProperty(m.Name).GetValue(r, null));
			}
			if(m.MemberType==MemberTypes.Field)
			{
				return(type.GetField(m.Name).GetValue(r));
			}
			throw new ApplicationException("Type "+type.ToString()+" does not support property or field "+m.Name+". Call to GetFieldPropertyValue failed.");
		}

		/// <summary>
		/// Uses the same dispatch as GetFieldPropertyValue, returning the declared type that drives
		/// column alignment and sorting.
		/// </summary>
		private Type GetFieldPropertyType(MemberInfo m, Type type)
		{
			if(m.MemberType==MemberTypes.Property)
			{
				return(type.GetProperty(m.Name).PropertyType);
			}
			if(m.MemberType==MemberTypes.Field)
			{
				return(type.GetField(m.Name).FieldType);
			}
			throw new ApplicationException("Type "+type.ToString()+" does not support property or field "+m.Name+". Call to GetFieldPropertyValue failed.");
		}

		#endregion

		#region FillItemsFromList

		/// <summary>
		/// A supplied heading wins when one exists at this index; otherwise the member name is
		/// standardized and, with AutoFormatLabels, formatted. With two headings, index 2 and the
		/// name "Start Date" give a heading derived from "Start".
		/// </summary>
		private string GetColumnHeading(string[] columnHeadings, int columnIndex, string text, bool autoFormat)
		{
			string ret;
			if(columnHeadings==null || columnIndex>=columnHeadings.Length)
			{
				ret=StandardizeName(text);
				if(autoFormat)
				{
					ret=StringUtilities.FormatObjectName(ret);
				}
			}
			else
			{
				ret=columnHeadings[columnIndex];
			}
			return(ret);
		}

		/// <summary>
		/// Replaces the list with one row per object in a single pass. Every listed member, plus id
		/// and text, must be a property or field, or nothing is changed. Column 0 shows text, each
		/// other property except text and id gets its own column, and the id becomes the row's int
		/// tag. Widths grow to fit the widest cell, blank columns can be dropped, the previous
		/// selection is restored and typed sorting is enabled. With no items, only the text column
		/// is created and sorting stays off.
		/// </summary>
		protected void FillItemsFromList(object[] items, Type type, string id, string text, string[] properties, ListBoxFillOptionEnum options, params string[] columnHeadings)
		{
			bool hideEmptyColumns=(options & ListBoxFillOptionEnum.ExcludeBlankColumns)>0;
			bool autoFormat=(options & ListBoxFillOptionEnum.AutoFormatLabels)>0;
			bool longWidth=(options & ListBoxFillOptionEnum.UseLongWidth)>0;

			// we have to make sure each property provided is actually a property or field before
			//   we attempt to fill our list, or we might cause errors while filling.
			ArrayList members=new ArrayList(properties);
			members.Add(id);
			members.Add(text);
			m_oProperties=properties;
			m_oItemType=type;
			foreach(string s in members)
			{
				MemberInfo m=null;
				try
				{
					// GetMember returns an empty array for an unknown name, so the index throws
					// and is caught, leaving m null for the check below.
					m=type.GetMember(s)[0];
				}
				catch
				{
				}
				if(m==null || (m.MemberType!=MemberTypes.Property && m.MemberType!=MemberTypes.Field))
				{
					throw new ApplicationException("Type "+type.ToString()+" does not support property or field "+s+". Call to FillItemsFromList failed.");
				}
			}

			// Sorting is switched off while rows are added, so each Add doesn't trigger a re-sort.
			DisableSort();
			int saveSelectedIndex=SelectedIndex;
			lvItems.Items.Clear();
			lvItems.BeginUpdate();
			try
			{
				using (Graphics g=this.lvItems.CreateGraphics())
				{
					lvItems.Columns.Clear();
					ArrayList maxItemWidths=new ArrayList();

					string heading=GetColumnHeading(columnHeadings, 0, text, autoFormat);
					// Headings get 16 pixels of padding and at least 60 pixels in all: a 30-pixel
					// heading measures 46 and is raised to 60.
					int w=(int)g.MeasureString(heading, this.lvItems.Font).Width+16;
					lvItems.Columns.Add(heading, (w<60) ? 60 : w, HorizontalAlignment.Left);
					maxItemWidths.Add((w<60) ? 60 : w);

					if(items.Length>0) //Added b/c the Columns.Add statements would throw as items.length-1 was -1
					{
						// dataTypes is built in column order, starting with the text member's
						// type, so MyListComparer can find each column's type by its index.
						ArrayList dataTypes=new ArrayList();
						{
							MemberInfo m=type.GetMember(text)[0];	// type is preserved by array creation
							dataTypes.Add(GetFieldPropertyType(m, type));
						}
						int i=1;
						foreach(string s in properties)
						{
							// skip the text and id properties, they were already added
							// as the leftmost item, and they don't belong to a column.
							if(s!=text && s!=id)
							{
								MemberInfo m=type.GetMember(s)[0];	// type is preserved by array creation
								Type t=GetFieldPropertyType(m, type);
								dataTypes.Add(t);
								heading=GetColumnHeading(columnHeadings, i, s, autoFormat);
								w=(int)g.MeasureString(heading, this.lvItems.Font).Width+16;
								// Numeric and date columns are right-aligned; all others are
								// left-aligned.
								if(t==typeof(NullableInt) || t==typeof(NullableDate) || t==typeof(DateTime) || t==typeof(decimal) || t==typeof(int))
								{
									lvItems.Columns.Add(heading, (w<60) ? 60 : w, HorizontalAlignment.Right);
								}
								else
								{
									lvItems.Columns.Add(heading, (w<60) ? 60 : w, HorizontalAlignment.Left);
								}
								maxItemWidths.Add((w<60) ? 60 : w);
								i++;
							}
						}
						// show[0] is set because the text column is never removed. The other
						// entries become true only when hiding blank columns is on and a non-blank
						// cell is seen.
						bool[] show=new bool[dataTypes.Count];
						show[0]=true;
						foreach(object o in items)
						{
							i=0;
							ArrayList subItems=new ArrayList();
							{
								MemberInfo m=type.GetMember(text)[0];	// type is preserved by array creation
								string s=this.GetFieldPropertyValue(m, type, o).ToString();
								subItems.Add(s);
								w=(int)g.MeasureString(s, this.lvItems.Font).Width+8;
								if(((int)maxItemWidths[i])<w)
								{
									maxItemWidths[i]=w;
								}
								i++;
							}
							foreach(string s in properties)
							{
								// Like the header loop, this skips text and id so every cell
								// matches a column and the width and visibility indexes line up.
								if(s!=text && s!=id)
								{
									MemberInfo m=type.GetMember(s)[0];	// type is preserved by array creation
									object objAdd=this.GetFieldPropertyValue(m, type, o);
									string stringAdd;
									// Null, DBNull and empty text display as a single space.
									// DateTime uses the short date form and decimals use two
									// places, so 3.5 shows as "3.50".
									if(objAdd==null)
									{
										stringAdd=" ";
									}
									else if(DBNull.Value.Equals(objAdd))
									{
										stringAdd=" ";
									}
									else if(objAdd is NullableDate)
									{
										stringAdd=((NullableDate)objAdd).ToShortDateString(" ");
									}
									else if(objAdd is NullableInt)
									{
										stringAdd=((NullableInt)objAdd).ToString(" ");
									}
									else if(objAdd.ToString()=="")
									{
										stringAdd=" ";
									}
									else if(objAdd is DateTime)
									{
										stringAdd=((DateTime)objAdd).ToShortDateString();
									}
									else if(objAdd is decimal)
									{
										stringAdd=((decimal)objAdd).ToString("0.00");
									}
									else
									{
										stringAdd=objAdd.ToString();
									}
									subItems.Add(stringAdd);
									if(hideEmptyColumns && stringAdd!="" && stringAdd!=" ")
									{
										show[i]=true;
									}
									w=(int)g.MeasureString(stringAdd, this.lvItems.Font).Width+16;
									// Cell widths are capped at 400 pixels so a long value cannot
									// make a column huge, unless the caller asks for long widths.
									if(w>400 && !longWidth)
									{
										w=400;
									}
									if(((int)maxItemWidths[i])<w)
									{
										maxItemWidths[i]=w;
									}
									i++;
								}
							}
							ListViewItem row=new ListViewItem((string[])subItems.ToArray(typeof(string)));
							{
								MemberInfo m=type.GetMember(id)[0];	// type is preserved by array creation
								object ido=this.GetFieldPropertyValue(m, type, o);
								// The id member must hold an int, since the unboxing cast fails
								// for any other type; the boxed id keys both tables.
								row.Tag=((int)ido);
								lvItems.Items.Add(row);
								m_oItemsHashedByID[ido]=row;
								m_oObjectsHashedByID[ido]=o;
							}
						}
						i=0;
						// Each column is set to its measured maximum width, and widths are only
						// written when they differ.
						while(i<maxItemWidths.Count)
						{
							if(lvItems.Columns[i].Width!=(int)maxItemWidths[i])
							{
								lvItems.Columns[i].Width=(int)maxItemWidths[i];
							}
							i++;
						}
						if(hideEmptyColumns)
						{
							i=0;
							// i advances only for kept columns, because removing a column shifts
							// later ones left; this keeps i at the current position of the column
							// that show describes. dataTypes is trimmed the same way to stay
							// aligned.
							foreach(bool s in show)
							{
								if(!s)
								{
									this.lvItems.Columns.Remove(lvItems.Columns[i]);
									dataTypes.RemoveAt(i);
								}
								else
								{
									i++;
								}
							}
						}
						// With no previous selection the first row is selected; the setter clamps
						// an index past the end to the last row.
						SelectedIndex= (saveSelectedIndex<0) ? 0 : saveSelectedIndex;
						EnableSort(dataTypes);
					}
				}
			}
			finally
			{
				this.lvItems.EndUpdate();
			}
			EnableDisableButtons();
		}

		#endregion

		#region FillItemsFromTable

		/// <summary>
		/// Fills the list from a DataTable the same way as FillItemsFromList. Text goes in column
		/// 0, every other column except text and id is shown under its standardized name, and the
		/// id column, cast to int, becomes the row tag. If either column is missing, only the text
		/// heading is shown and sorting stays off. Rows aren't recorded in the id tables, cell
		/// widths have no 400-pixel cap and blank columns are always kept.
		/// </summary>
		protected void FillItemsFromTable(DataTable table, string text, string id)
		{
			DisableSort();
			int saveSelectedIndex=SelectedIndex;
			lvItems.Items.Clear();
			lvItems.BeginUpdate();
			try
			{
				using (Graphics g=this.lvItems.CreateGraphics())
				{
					ArrayList maxItemWidths=new ArrayList();
					lvItems.Columns.Clear();
					int w=(int)g.MeasureString(text, this.lvItems.Font).Width+16;
					lvItems.Columns.Add(text, (w<60) ? 60 : w, HorizontalAlignment.Left);
					maxItemWidths.Add((w<60) ? 60 : w);

					if(table.Columns.Contains(text) && table.Columns.Contains(id))	// items are valid
					{
						ArrayList dataTypes=new ArrayList();
						dataTypes.Add(table.Columns[text].DataType);
						foreach(DataColumn c in table.Columns)
						{
							if(c.ColumnName!=text && c.ColumnName!=id)
							{
								dataTypes.Add(c.DataType);
								string heading=this.StandardizeName(c.ColumnName);
								w=(int)g.MeasureString(heading, this.lvItems.Font).Width+16;
								if(c.DataType==typeof(NullableInt) || c.DataType==typeof(NullableDate) || c.DataType==typeof(DateTime) || c.DataType==typeof(decimal) || c.DataType==typeof(int))
								{
									lvItems.Columns.Add(heading, (w<60) ? 60 : w, HorizontalAlignment.Right);
								}
								else
								{
									lvItems.Columns.Add(heading, (w<60) ? 60 : w, HorizontalAlignment.Left);
								}
								maxItemWidths.Add((w<60) ? 60 : w);
							}
						}
						foreach(DataRow r in table.Rows)
						{
							int i=0;
							ArrayList subItems=new ArrayList();
							{
								string s=r[text].ToString();
								subItems.Add(s);
								w=(int)g.MeasureString(s, this.lvItems.Font).Width+8;
								if(((int)maxItemWidths[i])<w)
								{
									maxItemWidths[i]=w;
								}
								i++;
							}
							foreach(DataColumn c in table.Columns)
							{
								if(c.ColumnName!=text && c.ColumnName!=id)
								{
									object objAdd=r[c];
									string stringAdd;
									if(objAdd==null)
									{
										stringAdd=" ";
									}
									else if(DBNull.Value.Equals(objAdd))
									{
										stringAdd=" ";
									}
									else if(objAdd is NullableDate)
									{
										stringAdd=((NullableDate)objAdd).ToShortDateString(" ");
									}
									else if(objAdd is NullableInt)
									{
										stringAdd=((NullableInt)objAdd).ToString(" ");
									}
									else if(objAdd.ToString()=="")
									{
										stringAdd=" ";
									}
									else if(objAdd is DateTime)
									{
										stringAdd=((DateTime)objAdd).ToShortDateString();
									}
									else if(objAdd is decimal)
									{
										stringAdd=((decimal)objAdd).ToString("0.00");
									}
									else
									{
										stringAdd=objAdd.ToString();
									}
									subItems.Add(stringAdd);
									w=(int)g.MeasureString(stringAdd, this.lvItems.Font).Width+8;
									if(((int)maxItemWidths[i])<w)
									{
										maxItemWidths[i]=w;
									}
									i++;
								}
							}
							ListViewItem row=new ListViewItem((string[])subItems.ToArray(typeof(string)));
							row.Tag=((int)r[id]);
							lvItems.Items.Add(row);
						}
						SelectedIndex= (saveSelectedIndex<0) ? 0 : saveSelectedIndex;
						EnableSort(dataTypes);
						for(int i=0; i<maxItemWidths.Count; i++)
						{
							if(lvItems.Columns[i].Width!=(int)maxItemWidths[i])
							{
								lvItems.Columns[i].Width=(int)maxItemWidths[i];
							}
						}
					}
				}
			}
			finally
			{
				this.lvItems.EndUpdate();
			}
			EnableDisableButtons();
		}

		#endregion
		#region Sorting

		/// <summary>
		/// Both fill methods call this first, so the click handler is detached before EnableSort
		/// attaches it again, once per fill.
		/// </summary>
		virtual protected void DisableSort()
		{
			lvItems.ColumnClick-=new ColumnClickEventHandler(lvItems_ColumnClick);
			lvItems.HeaderStyle=ColumnHeaderStyle.Nonclickable;
			lvItems.ListViewItemSorter=null;
		}

		/// <summary>
		/// A fresh comparer starts on column 0, ascending, with the column types the fill
		/// collected.
		/// </summary>
		virtual protected void EnableSort(ArrayList dataTypes)
		{
			lvItems.HeaderStyle=ColumnHeaderStyle.Clickable;
			m_oSorter=new MyListComparer();
			m_oSorter.DataTypes=dataTypes;
			lvItems.ColumnClick+=new ColumnClickEventHandler(lvItems_ColumnClick);
			lvItems.ListViewItemSorter=m_oSorter;
		}

		private MyListComparer m_oSorter;

		/// <summary>
		/// Clicking the sorted column again flips the direction; clicking another column sorts it
		/// ascending.
		/// </summary>
		private void lvItems_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if(e.Column==m_oSorter.Column)
			{
				m_oSorter.Descending=!m_oSorter.Descending;
			}
			else
			{
				m_oSorter.Descending=false;
			}
			m_oSorter.Column=e.Column;
			lvItems.Sort();
		}

		#endregion
		#region Miscellaneous

		// Strips off the end of labels that we add, such as " Date" in Start Date.
		// So, the column name will still be StartDate, but it will show
		// up as Start Date just like our other automatic labels.
		private string StandardizeName(string n)
		{
			// Only a trailing " Date" is removed, so "Start Date" becomes "Start", while "Date"
			// alone has no leading space and is kept.
			if(n.EndsWith(" Date"))
			{
				return(n.Substring(0, n.Length-5));
			}
			return(n);
		}

		private void DestroyPhantomListView()
		{
			if(this.m_oPhantomListView!=null && this.m_oPhantomListView.Real!=null && this.m_oPhantomListView.Real.Parent!=null)
			{
				this.m_oPhantomListView.Real.Visible=true;
				this.m_oPhantomListView.Real.Parent.Controls.Remove(this.m_oPhantomListView.Phantom);
			}
			this.m_oPhantomListView=null;
			this.lnkRefreshing.Visible=false;
		}

		/// <summary>
		/// The fixed prefix keeps the first ten characters, which form the clickable link area, as
		/// "Click here".
		/// </summary>
		public void UpdateProgress(string t)
		{
			this.lnkRefreshing.Text="Click here to cancel. "+t;
		}

		public void UpdateProgress(int current, int total)
		{
			UpdateProgress("Refreshing "+current.ToString()+" of "+total.ToString()+"...");
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Lays out the list, the hidden permission panel and the hidden cancel link, and wires the
		/// double-click, link, load and timer handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lvItems = new System.Windows.Forms.ListView();
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.lnkRefreshing = new System.Windows.Forms.LinkLabel();
			this.tmrShowCanceled = new System.Windows.Forms.Timer(this.components);
			this.tmrCheckParent = new System.Windows.Forms.Timer(this.components);
			this.tmrCheckRequery = new System.Windows.Forms.Timer(this.components);
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lvItems.FullRowSelect = true;
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvItems.HideSelection = false;
			this.lvItems.MultiSelect = false;
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(344, 296);
			this.lvItems.TabIndex = 0;
			this.lvItems.View = System.Windows.Forms.View.Details;
			this.lvItems.DoubleClick += new System.EventHandler(this.DoubleClickedItem);
			// 
			// panel1
			// 
			this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.label1});
			this.panel1.Enabled = false;
			this.panel1.Location = new System.Drawing.Point(-64, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(344, 296);
			this.panel1.TabIndex = 4;
			this.panel1.Visible = false;
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Enabled = false;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Permission Denied";
			// 
			// lnkRefreshing
			// 
			this.lnkRefreshing.BackColor = System.Drawing.SystemColors.Window;
			this.lnkRefreshing.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.lnkRefreshing.Location = new System.Drawing.Point(8, 8);
			this.lnkRefreshing.Name = "lnkRefreshing";
			this.lnkRefreshing.Size = new System.Drawing.Size(256, 23);
			this.lnkRefreshing.TabIndex = 5;
			this.lnkRefreshing.TabStop = true;
			this.lnkRefreshing.Text = "Click here to cancel. Refreshing...";
			this.lnkRefreshing.Visible = false;
			this.lnkRefreshing.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRefreshing_LinkClicked);
			// 
			// tmrShowCanceled
			// 
			this.tmrShowCanceled.Tick += new System.EventHandler(this.tmrShowCanceled_Tick);
			// 
			// tmrCheckParent
			// 
			this.tmrCheckParent.Tick += new System.EventHandler(this.tmrCheckParent_Tick);
			// 
			// tmrCheckRequery
			// 
			this.tmrCheckRequery.Interval = 500;
			this.tmrCheckRequery.Tick += new System.EventHandler(this.tmrCheckRequery_Tick);
			// 
			// ctlAxDetailBase
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lnkRefreshing,
																		  this.lvItems,
																		  this.panel1});
			this.Name = "ctlAxDetailBase";
			this.Size = new System.Drawing.Size(344, 296);
			this.Load += new System.EventHandler(this.ctlAxDetailBase_Load);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Standard Events

		virtual protected void EditObject()
		{
			StandardMsgs.Inform("Override EditObject in your inherited control to open a form that actually edits and saves the new object.", "Not Implemented");
		}

		/// <summary>
		/// In checkbox mode a double-click does nothing; otherwise it edits when a row is selected.
		/// </summary>
		virtual protected void DoubleClickedItem(object sender, System.EventArgs e)
		{
			if(!lvItems.CheckBoxes && VerifySomethingIsSelected())
			{
				EditObject();
			}
		}

		virtual protected void EditObject(object sender, System.EventArgs e)
		{
			if(VerifySomethingIsSelected())
			{
				EditObject();
			}
		}

		/// <summary>
		/// In checkbox mode this always passes, whatever is checked.
		/// </summary>
		virtual protected bool VerifySomethingIsSelected()
		{
			if(!this.lvItems.CheckBoxes && this.lvItems.SelectedItems.Count==0)
			{
				StandardMsgs.Inform(this, "Nothing is selected. Select something and try again.", "Nothing Selected");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Checkbox lists need at least one checked row and other lists need a selected row; each
		/// failure shows its own message.
		/// </summary>
		virtual protected bool VerifySomethingIsSelectedOrChecked()
		{
			if(this.lvItems.CheckBoxes && this.lvItems.CheckedItems.Count==0)
			{
				StandardMsgs.Inform(this, "Nothing is checked. Check something and try again.", "Nothing Checked");
				return false;
			}
			if(!this.lvItems.CheckBoxes && this.lvItems.SelectedItems.Count==0)
			{
				StandardMsgs.Inform(this, "Nothing is selected. Select something and try again.", "Nothing Selected");
				return false;
			}
			return true;
		}

		#endregion
		#region Selections

		/// <summary>
		/// Returns -1 with no selection; otherwise the row's Tag, which must be an int as set by
		/// the id-based fills and AddItem overloads.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int SelectedInt
		{
			get
			{
				ListViewItem item=this.SelectedItem;
				if(item==null)
				{
					return(-1);
				}
				return((int)item.Tag);
			}
		}

		/// <summary>
		/// Returns the selected row's Tag, not the source object from the id table.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedObject
		{
			get
			{
				ListViewItem item=SelectedItem;
				if(item==null)
				{
					return(null);
				}
				return(item.Tag);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ListView.ListViewItemCollection Items
		{
			get
			{
				return(lvItems.Items);
			}
		}

		public void RemoveSelectedItemAndSelectNextItem()
		{
			RemoveItemAndSelectNextItem(SelectedItem);
		}

		/// <summary>
		/// The row now at the removed row's index is selected, or the last row if the removed one
		/// was last: removing index 4 of 5 selects index 3. An emptied list selects nothing.
		/// </summary>
		public void RemoveItemAndSelectNextItem(ListViewItem item)
		{
			int i=item.Index;
			item.Remove();
			if(i>=this.Items.Count)
			{
				i=this.Items.Count-1;
			}
			if(i>=0)
			{
				this.Items[i].Selected=true;
			}
		}

		public int SelectedIndex
		{
			get
			{
				if(this.lvItems.SelectedItems.Count!=0)
				{
					return(this.lvItems.SelectedIndices[0]);
				}
				return(-1);
			}
			// Out-of-range values are clamped: -3 becomes 0, and 10 with five rows becomes 4. On
			// an empty list nothing happens.
			set
			{
				int i=value;
				if(i<0)
				{
					i=0;
				}
				if(i>=this.lvItems.Items.Count)
				{
					i=lvItems.Items.Count-1;
				}
				if(i>=0)
				{
					this.lvItems.Items[i].Selected=true;
				}
			}
		}

		/// <summary>
		/// Keyed by the int tag, so rows sharing a tag keep only the last one's state.
		/// </summary>
		private Hashtable RememberOldItems()
		{
			Hashtable ht=new Hashtable();
			foreach(ListViewItem li in this.lvItems.Items)
			{
				OldListItem ole=new OldListItem();
				ole.Tag=(int)li.Tag;
				ole.Checked=li.Checked;
				ole.Selected=li.Selected;
				ht[(int)li.Tag]=ole;
			}
			return(ht);
		}

		/// <summary>
		/// Rows whose tag was not present before the refresh keep their default state.
		/// </summary>
		private void RestoreOldItem(Hashtable oldItemsHashedByTag, ListViewItem newItem, int tag)
		{
			if(oldItemsHashedByTag.Contains(tag))
			{
				OldListItem ole=(OldListItem)oldItemsHashedByTag[tag];
				newItem.Checked=ole.Checked;
				newItem.Selected=ole.Selected;
			}
		}

		#endregion
		/// <summary>
		/// Returns the first selected row or null; the list allows only one selection.
		/// </summary>
		public ListViewItem SelectedItem
		{
			get
			{
				if(this.lvItems.SelectedItems.Count==0)
				{
					return(null);
				}
				return(this.lvItems.SelectedItems[0]);
			}
		}
	}
}
