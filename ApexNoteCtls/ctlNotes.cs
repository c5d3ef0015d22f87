/*
 * Shows a sortable list view of notes for one filter and loads it on a background thread. Init
 * must run first: it stores the global settings, field mask, regarding format and filter, builds
 * the columns and installs the sorter. Requery starts an AsyncRequery worker, and a UI timer polls
 * it until it completes, then fills the list on the UI thread. The first Requery also subscribes
 * the control to the shared note sync, and Dispose removes that subscription. Column clicks
 * re-sort through the same comparer.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using ApexNoteCtls;

namespace ApexNoteCtls
{
	/// <summary>
	/// Summary description for ctlNotes.
	/// </summary>
    public class ctlNotes : PrisaTia.ctlAxDetail
	{
        private QuaroTo.Global m_oGlobal;
        /// <summary>
        /// Holds the note field for each visible column, by column index. It is filled in step with
        /// lvItems.Columns by AddColumn and read by lvItems_ColumnClick.
        /// </summary>
        private ArrayList m_oNoteFieldFromColumn = new ArrayList();
        private ListComparer m_oSorter = new ListComparer();
        /// <summary>
        /// Stays null until the first Requery subscribes it to the note sync. It is non-null only
        /// while that subscription exists.
        /// </summary>
        private WelleFen.VoidDelegate m_fnRequery = null;
        
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
  
        private System.Windows.Forms.Timer timerRequery;



        /// <summary>
        /// Holds the newest pending background query. The timer reads only this one, so a query
        /// that was replaced is never shown.
        /// </summary>
        private AsyncRequery m_oActiveAsyncRequery = null;
        private WellaRia.NoteFieldEnum m_iFieldMask;
        private WellaRia.NoteRegardingFormatEnum m_iRegardingFormat;
        private WellaRia.NoteFilter m_oFilter;
        
		public ctlNotes()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
        public void Init(QuaroTo.Global global, NoteFieldEnum fieldMask, WellaRia.NoteRegardingFormatEnum regardingFormat, WellaRia.NoteFilter filter)
        {
            m_iRegardingFormat = regardingFormat;
            m_oGlobal = global;
            m_iFieldMask = fieldMask;
            m_oFilter = filter;
            

            // Column widths are scaled by the screen DPI ratio; at a ratio of 1.5 the Date column
            // is 72 × 1.5 = 108 pixels wide.
            float fDPI = WelleFen.WindowUtilities.GetDPIRatioX();
            lvItems.Columns.Clear();
            m_oNoteFieldFromColumn.Clear();
            // Date is always added (forceAdd is true), so it is always column 0. The other columns
            // appear only if their bit is set in the field mask. For example, with a mask of
            // Subject and Note the columns are Date, Subject and Note, and index 1 maps to
            // Subject.
            AddColumn("Date",        HorizontalAlignment.Left,   (int)(72f *fDPI), WellaRia.NoteFieldEnum.Date, true);
            AddColumn("Regarding",    HorizontalAlignment.Left,  (int)(160f*fDPI), WellaRia.NoteFieldEnum.Regarding, false);
            AddColumn("Category",    HorizontalAlignment.Left,   (int)(160f*fDPI), WellaRia.NoteFieldEnum.Class, false);
            AddColumn("Subject",     HorizontalAlignment.Left,   (int)(160f*fDPI), WellaRia.NoteFieldEnum.Subject, false);
            AddColumn("Note",        HorizontalAlignment.Left,   (int)(320f*fDPI), WellaRia.NoteFieldEnum.Note, false);
            
            m_oSorter.Column = global.UserSettings.NoteSortField;
            m_oSorter.Descending = global.UserSettings.NoteSortDescending;
            lvItems.ListViewItemSorter = m_oSorter;
        }

		/// <summary>
		/// Orders list items by the NoteSelect stored in each item's Tag, comparing the field
		/// chosen by Column. Items that are not list view items, or that have no NoteSelect tag,
		/// compare as equal, as does any other Column value. Descending negates the result.
		/// </summary>
		private class ListComparer : IComparer
		{
            public NoteFieldEnum Column = NoteFieldEnum.Date;
            public bool Descending = false;
        
			#region IComparer Members
            public int Compare(object a, object b) 
			{
                ListViewItem itemA = a as System.Windows.Forms.ListViewItem;
                ListViewItem itemB = b as System.Windows.Forms.ListViewItem;
                if (itemA == null || itemB == null)
                    return 0;
                NoteSelect noteA = itemA.Tag as WellaRia.NoteSelect;
                NoteSelect noteB = itemB.Tag as WellaRia.NoteSelect;
                if (noteA == null || noteB == null)
                    return 0;
                int iResult;
                switch (Column)
                {
                    case NoteFieldEnum.Date:
                        iResult = noteA.Date.CompareTo(noteB.Date);
                        break;
                    case NoteFieldEnum.Regarding:
                        iResult = noteA.Regarding.CompareTo(noteB.Regarding);
                        break;
                    case NoteFieldEnum.Class:
                        iResult = noteA.Class.CompareTo(noteB.Class);
                        break;
                    case NoteFieldEnum.Subject:
                        iResult = noteA.Subject.CompareTo(noteB.Subject);
                        break;
                    case NoteFieldEnum.Note:
                        iResult = noteA.Text.CompareTo(noteB.Text);
                        break;
                    default:
                        iResult = 0;
                        break;
                }
                return Descending ? -iResult : iResult;
            }
			#endregion
        }
        /// <summary>
        /// Does nothing unless the Read permission bit is set. Otherwise it marks any pending query
        /// cancelled, captures the current selection and starts a new worker thread. The timer is
        /// reset to a 100 ms first poll.
        /// </summary>
        public override void Requery()
        {
            
            if((this.m_iPermission & ReadWriteCreateDeleteEnum.Read) != 0)
            {
                // Subscribes only once, so later calls from the sync itself do not add duplicate
                // subscriptions.
                if (m_fnRequery == null)
                {
                    m_fnRequery = new VoidDelegate(Requery);
                    m_oGlobal.Syncs.NoteSync.Subscribe(m_fnRequery);
                }

                if (m_oActiveAsyncRequery != null)
                    m_oActiveAsyncRequery.Cancel = true;

                int iSelectedIndex = this.SelectedIndex;
                m_oActiveAsyncRequery = new AsyncRequery(m_oGlobal.ConnectionString, m_oFilter, iSelectedIndex);
                System.Threading.Thread oThread = new System.Threading.Thread(new System.Threading.ThreadStart(m_oActiveAsyncRequery.Work));
                oThread.Start();

                timerRequery.Interval = 100;
                timerRequery.Enabled = true;
            }
        }

        /// <summary>
        /// Polls the active query. It stops if the control is disposing or no query is pending.
        /// </summary>
        private void timerRequery_Tick(object sender, System.EventArgs e)
        {
            if (this.Disposing || m_oActiveAsyncRequery == null)
            {
                timerRequery.Enabled = false;
                return;
            }
            if(m_oActiveAsyncRequery.Completed)
            {
                // The field is cleared and the timer stopped before any rethrow, so a failed query
                // raises its exception on the UI thread only once rather than on every tick.
                AsyncRequery oAsyncRequery = m_oActiveAsyncRequery;
                m_oActiveAsyncRequery = null;
                timerRequery.Enabled = false;
                if(oAsyncRequery.Exception != null)
                {
                    throw oAsyncRequery.Exception;
                }
                this.Requery(oAsyncRequery.Notes, oAsyncRequery.SelectedIndex);
            }
            else if(timerRequery.Interval < 500)
            {
                timerRequery.Interval *= 2;

            }
        }
        /// <summary>
        /// Rebuilds every row from the fetched notes. Sub-items are added under the same mask
        /// tests, in the same order as AddColumn, so each sub-item lines up with its column header.
        /// </summary>
        private void Requery(WellaRia.NoteSelect[] notes, int selectedIndex)
        {
            lvItems.Items.Clear();

            foreach (WellaRia.NoteSelect each in notes)
            {
                // Overwrites the note's Regarding with the formatted text. The comparer later
                // sorts on this formatted value.
                each.Regarding = each.FormatRegarding(m_iRegardingFormat);
                ListViewItem oItem = lvItems.Items.Add(each.Date.ToShortDateString());
                oItem.Tag = each;
                if (((int)this.m_iFieldMask & (int)WellaRia.NoteFieldEnum.Regarding) != 0)
                    oItem.SubItems.Add(each.Regarding);
                if (((int)this.m_iFieldMask & (int)WellaRia.NoteFieldEnum.Class) != 0)
                    oItem.SubItems.Add(each.Class);
                if (((int)this.m_iFieldMask & (int)WellaRia.NoteFieldEnum.Subject) != 0)
                    oItem.SubItems.Add(each.Subject);
                if (((int)this.m_iFieldMask & (int)WellaRia.NoteFieldEnum.Note) != 0)
                    oItem.SubItems.Add(StringUtilities.CleanNote(each.Text));
            }    

            // A selection index of -1 (nothing was selected when the query started) becomes 0,
            // selecting the first row.
            this.SelectedIndex = (selectedIndex < 0) ? 0 : selectedIndex;
            this.EnableDisableButtons();

        }

        /// <summary>
        /// Holds one background fetch. Its Completed, Cancel and SelectedIndex properties lock on
        /// the instance, so the worker thread and the UI thread do not race on those flags.
        /// </summary>
        private class AsyncRequery
        {
            public bool Completed
            {
                get
                { 
                    lock(this) {return m_fCompleted;}
                }
            }
            public bool Cancel
            {
                set
                {   
                    lock(this)
                    {
                        m_fCancel = value;
                    }
                }
            }
            public int SelectedIndex
            {
                get
                { 
                    lock(this) {return m_iSelectedIndex;}
                }

            }
            public AsyncRequery(string connectionString, NoteFilter filter, int selectedIndex)
            {
                m_tConnectionString = connectionString;
                m_oFilter = filter;
                m_iSelectedIndex = selectedIndex;
            }
            /// <summary>
            /// Runs on the worker thread with its own connection. A failure is stored in Exception
            /// and Notes stays null. Completed is set last, under the lock, so the UI timer reads
            /// Notes or Exception only after both are written.
            /// </summary>
            public void Work()
            {
                try
                {
                    using(SqlConnection oConnection = WelleFen.Data.OpenConnection(m_tConnectionString))
                    {
                        Notes = WellaRia.Notes.List(oConnection, m_oFilter);
                    }
                }
                catch(System.Exception statusException)
                {
                    this.Exception = statusException;
                }
                lock(this)
                {
                    m_fCompleted = true;
                }

            }
            public WellaRia.NoteSelect[] Notes;

            public System.Exception Exception = null;
            private int m_iSelectedIndex;
            private bool m_fCancel;
            private bool m_fCompleted;
            private string m_tConnectionString;
            private WellaRia.NoteFilter m_oFilter;
        }

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.timerRequery = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.lvItems.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvItems_ColumnClick);
            // 
            // btnAdd
            // 
            this.btnAdd.Text = "&Add Note...";
            // 
            // timerRequery
            // 
            this.timerRequery.Tick += new System.EventHandler(this.timerRequery_Tick);
            // 
            // ctlNotes
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lvItems);
            this.Name = "ctlNotes";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        #region Event handlers

        /// <summary>
        /// Turns on the Edit and Delete buttons.
        /// </summary>
        private void HandleClick(object sender, EventArgs e)
        {
            btnEdit.Enabled = true;
            btnDelete.Enabled = true;
        }

        /// <summary>
        /// Opens the insert form under the MDI parent and passes the current filter to it.
        /// </summary>
        protected override void AddObject()
        {
            frmNote.ShowForInsert(WelleFen.WindowUtilities.GetMDIParent(this.ParentForm), m_oGlobal, m_oFilter);
        }

        protected override void EditObject()
        {
            // Assumes an item is selected and that it holds a NoteSelect; the update form is
            // opened by that note's ID.
            NoteSelect note = (NoteSelect)this.SelectedObject;
            frmNote.ShowForUpdate(WelleFen.WindowUtilities.GetMDIParent(this.ParentForm), m_oGlobal, note.NoteID);
        }
        
        /// <summary>
        /// Deletes only after the user confirms, then asks the shared note sync to requery, the
        /// same sync this control subscribes to in Requery.
        /// </summary>
        protected override void DeleteObject()
        {
            if (PrisaTia.StandardMsgs.ConfirmDelete(this))
            {
                NoteSelect note = (NoteSelect)this.SelectedObject;
                using(SqlConnection oConnection = m_oGlobal.OpenConnection())
                {
                    WellaRia.Notes.Delete(oConnection, note.NoteID);
                }
                m_oGlobal.Syncs.NoteSync.Requery();
            }
        }

        /// <summary>
        /// Looks up the clicked column's field. Clicking the current sort field toggles the
        /// direction; any other field sorts ascending. For example, a click on Date while sorted by
        /// Date ascending switches to descending.
        /// </summary>
        private void lvItems_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            NoteFieldEnum note = (NoteFieldEnum)m_oNoteFieldFromColumn[e.Column];
            if (note == m_oSorter.Column)
                m_oSorter.Descending = !m_oSorter.Descending;
            else
                m_oSorter.Descending = false;
            m_oSorter.Column = note;
            lvItems.Sort();
        }
        #endregion

        private void AddColumn(string colName, HorizontalAlignment align, int width, NoteFieldEnum column, bool forceAdd)
        {
            if (forceAdd || (((int)this.m_iFieldMask & (int)column) != 0))
            {
                ColumnHeader colHeader = new ColumnHeader();
                lvItems.Columns.Add(colHeader);
                colHeader.Text = colName;
                colHeader.Width = width;
                colHeader.TextAlign = align;
                // The mapping entry is added only when the header is added, which keeps the column
                // indexes and m_oNoteFieldFromColumn in step.
                m_oNoteFieldFromColumn.Add(column);
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unsubscribes from the note sync so the sync no longer holds a delegate to this
                // disposed control.
                if(m_oGlobal != null && m_fnRequery != null)
                    m_oGlobal.Syncs.NoteSync.Unsubscribe(m_fnRequery);
                if (components != null) 
                    components.Dispose();
            }
            base.Dispose(disposing);

        }

    }
}
