/*
 * Lists leave notes by jurisdiction and cleaned note text, and keeps the list in step with other
 * views through the LeaveNoteSync subscription made in Init. The hashtable maps each note ID to
 * its row, so Add, Edit and Delete notices can change one row; any notice that cannot be matched
 * falls back to a full reload. Deletes made here are saved, applied to the list and then announced
 * to other subscribers. Init must run before Requery, and Dispose undoes the subscription.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Data.SqlTypes;
using QuaroTo;
using WellaRia;
using PrisaTia;
using System.Data.SqlClient;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for PrivaFen.
	/// </summary>
	public class ctlLeaveNotes: ctlAxDetail
	{
		private System.Windows.Forms.ColumnHeader colJurisdiction;
		private System.Windows.Forms.ColumnHeader colNote;
		/// <summary>
		/// Kept so the same delegate can be passed to Unsubscribe in Dispose.
		/// </summary>
		private RequerySyncDelegate m_oRequerySyncDelegate;
		private Global m_oGlobal;

        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Note ID to ListViewItem; cleared and refilled together with the list so the two match.
		/// </summary>
		private Hashtable m_oHash=new Hashtable();

		public ctlLeaveNotes()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(Global global)
		{
			m_oGlobal=global;
			m_oRequerySyncDelegate=new RequerySyncDelegate(this.Requery);
			m_oGlobal.Syncs.LeaveNoteSync.Subscribe(false,m_oRequerySyncDelegate);
		}

		private void Requery(object sender, RequeryReasonEnum reason, IListItem item)
		{
			// Skips notices this control raised itself, as DeleteObject does, since its rows are
			// already updated.
			if(sender==this)
				return;

			// Quick 'n Dirty.
			if(item==null)
			{
				this.Requery();
				return;
			}

			switch(reason)
			{
				case RequeryReasonEnum.Add:
					LeaveNoteX note=item as LeaveNoteX;
					if(note==null)
						this.Requery();
					else
					{
						ListViewItem lvItem=this.AddItem(note);
						lvItem.Selected=true;
						this.EnableDisableButtons();
					}
					break;
				case RequeryReasonEnum.Edit:
					// Edit notices only refresh the first column from item.Text; the note column
					// keeps its old text.
					if(!m_oHash.Contains(item.Key))
						this.Requery();
					else
					{
						ListViewItem lvItem=(ListViewItem) m_oHash[item.Key];
						lvItem.Text=item.Text;
						this.Refresh();
					}
					break;
				case RequeryReasonEnum.Delete:
					if(!m_oHash.Contains(item.Key))
						this.Requery();
					else
					{
						ListViewItem lvItem=(ListViewItem) m_oHash[item.Key];
						this.RemoveItemAndSelectNextItem(lvItem);
						m_oHash.Remove(item.Key);
						this.EnableDisableButtons();
					}
					break;
				default:
					this.Requery();
					break;
			}
		}

		public override void Requery()
		{
			WriteCreateDeleteEnum wcde;
			LeaveNoteX[] notes;
			using(SqlConnection conn=m_oGlobal.OpenConnection())
			{
				// The permission and the notes are read over one connection, and the permission is
				// applied before the rows are filled.
				wcde=Permissions.GetPermissionOnObjectForCurrentUser(conn,PermissionObjectWCDEnum.LeaveNotes);
				notes=LeaveNotes.List(conn);
			}
			this.SetPermission(wcde);
			Requery(notes);
		}

		private void Requery(LeaveNoteX[] notes)
		{
			// Selection is restored by index, so after rows are added or removed it may land on a
			// different note.
			int original=this.SelectedIndex;
			this.lvItems.Items.Clear();
			m_oHash.Clear();
			foreach(LeaveNoteX note in notes)
				this.AddItem(note);
			this.EnableDisableButtons();
			this.SelectedIndex=original;
		}

		private ListViewItem AddItem(LeaveNoteX note)
		{
			ListViewItem lvItem=this.lvItems.Items.Add(note.Jurisdiction);
			lvItem.SubItems.Add(StringUtilities.CleanNote(note.Note));
			// Tag holds the note ID as an int, which DeleteObject casts back.
			lvItem.Tag=note.NoteID;
			m_oHash[note.NoteID]=lvItem;
			return lvItem;
		}

		protected override void AddObject()
		{
			using(frmLeaveNote frm=new frmLeaveNote())
			{
				frm.ShowDialogForInsert(this,m_oGlobal);
			}
		}
		protected override void EditObject()
		{
			using(frmLeaveNote frm=new frmLeaveNote())
			{
				frm.ShowDialogForUpdate(this,m_oGlobal,this.SelectedInt);
			}
		}

		protected override void DeleteObject()
		{
			// Declining the confirmation leaves the database and the list untouched.
			if(!StandardMsgs.ConfirmDelete(this))
				return;

			ListViewItem lvItem=this.SelectedItem;
			int noteID=(int) lvItem.Tag;
			string strJurisdiction=lvItem.Text;
			using(SqlConnection conn=m_oGlobal.OpenConnection())
			{
				LeaveNotes.Delete(conn,noteID);
			}

			this.RemoveSelectedItemAndSelectNextItem();
			m_oHash.Remove(noteID);
			this.EnableDisableButtons();

			// Passing this as sender makes this control's own handler ignore the notice, while
			// others remove the row by the note ID key.
			m_oGlobal.Syncs.LeaveNoteSync.Requery(this,RequeryReasonEnum.Delete,new ListItem(strJurisdiction,noteID));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				// Both are null if Init never ran, and then there is no subscription to undo.
				if(m_oGlobal!=null && m_oRequerySyncDelegate!=null)
					m_oGlobal.Syncs.LeaveNoteSync.Unsubscribe(m_oRequerySyncDelegate);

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
			this.colJurisdiction = new System.Windows.Forms.ColumnHeader();
			this.colNote = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colJurisdiction,
																					  this.colNote});
			// 
			// colJurisdiction
			// 
			this.colJurisdiction.Text = "Jurisdiction";
			this.colJurisdiction.Width = 90;
			// 
			// colNote
			// 
			this.colNote.Text = "Note";
			this.colNote.Width = 232;
			// 
			// ctlLeaveNotes
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.panel1});
			this.Name = "ctlLeaveNotes";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
