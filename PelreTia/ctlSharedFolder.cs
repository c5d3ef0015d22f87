/*
 * Edits the shared folder path and the list of subfolder names, keeping every change in memory
 * until the host saves. SaveSubfolders deletes removed stored subfolders and inserts new ones
 * inside the host's transaction. AcceptSubfoldersChanged then clears that pending state, and
 * AcceptChangedAndTryToMoveFiles compares the path with the one last accepted and moves the old
 * folder if it can. The dirty flag is cleared by Init and AcceptSubfoldersChanged.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// The company's shared folder and the subfolders made in every employee's folder (company
	/// settings' Folder tab). The host saves path and subfolders in its transaction, then calls
	/// AcceptSubfoldersChanged and AcceptChangedAndTryToMoveFiles.
	/// </summary>
	public class ctlSharedFolder : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The path as last loaded or accepted; AcceptChangedAndTryToMoveFiles compares against it.
		/// </summary>
		private string m_tSavedPath = "";
		private bool m_fDirty;
		private bool m_fLoading;
		private bool m_fSubfoldersChanged;
		/// <summary>
		/// IDs of stored subfolders removed since the last accept.
		/// </summary>
		private ArrayList m_oDeletedIDs = new ArrayList();
		/// <summary>The subfolders in the list's order; the list shows their text.</summary>
		private ArrayList m_oSubfolders = new ArrayList();
		private Label label1;
		private TextBox txtPath;
		private Label label2;
		private ListBox lstSubfolders;
		private TextBox txtSubfolder;
		private Button btnAdd;
		private Button btnDelete;

		/// <summary>Raised on the first change after loading or saving.</summary>
		public event EventHandler DirtyRaised;

		public ctlSharedFolder()
		{
			InitializeComponent();
		}

		public void Init(string rootPath, Global global)
		{
			m_fLoading = true;
			// Set while m_fLoading is true, so this does not raise DirtyRaised.
			this.Path = rootPath;
			m_tSavedPath = rootPath;
			lstSubfolders.Items.Clear();
			m_oSubfolders.Clear();
			if (global.CompanyFolder.Subfolders != null)
			{
				foreach (SubfolderX subfolder in global.CompanyFolder.Subfolders)
				{
					m_oSubfolders.Add(subfolder);
					lstSubfolders.Items.Add(subfolder.Text);
				}
			}
			m_fLoading = false;
			m_oDeletedIDs.Clear();
			m_fSubfoldersChanged = false;
			m_fDirty = false;
		}

		public string Path
		{
			get { return txtPath.Text; }
			set { txtPath.Text = value; }
		}

		public bool SubfoldersChanged
		{
			get { return m_fSubfoldersChanged; }
		}

		/// <summary>
		/// Deletes the removed subfolders and inserts the added ones; returns whether anything
		/// changed.
		/// </summary>
		public bool SaveSubfolders(SqlTransaction transaction)
		{
			if (!m_fSubfoldersChanged)
				return false;
			foreach (int id in m_oDeletedIDs)
				Subfolders.Delete(transaction, id);
			foreach (SubfolderX subfolder in m_oSubfolders)
			{
				// An ID of 0 marks a subfolder added since loading; it gets its new ID here.
				if (subfolder.SubfolderID == 0)
					subfolder.SubfolderID = subfolder.Insert(transaction);
			}
			return true;
		}

		/// <summary>Call after the host's transaction has committed.</summary>
		public void AcceptSubfoldersChanged()
		{
			m_oDeletedIDs.Clear();
			m_fSubfoldersChanged = false;
			m_fDirty = false;
		}

		/// <summary>
		/// When the path was changed, moves the old folder to the new place if the new one does not
		/// exist yet. A failed move is reported and the files stay where they were.
		/// </summary>
		public void AcceptChangedAndTryToMoveFiles()
		{
			// Trailing separators are trimmed and the comparison ignores case, so C:\Data\ and
			// c:\data count as the same path and nothing moves.
			string oldPath = m_tSavedPath.TrimEnd('\\', '/');
			string newPath = this.Path.TrimEnd('\\', '/');
			// Recorded before the move is tried, so a failed move still leaves the new path as the
			// accepted one.
			m_tSavedPath = this.Path;
			if (oldPath.Length == 0 || string.Compare(oldPath, newPath, true) == 0)
				return;
			try
			{
				// Nothing moves if the old folder is gone or the new one already exists.
				if (Directory.Exists(oldPath) && !Directory.Exists(newPath))
					Directory.Move(oldPath, newPath);
			}
			catch (Exception e)
			{
				StandardMsgs.Warn(this, "The files could not be moved from " + oldPath + " to " + newPath + ". " + e.Message, "Shared Folder");
			}
		}

		private void MaybeRaiseDirty()
		{
			if (m_fLoading || m_fDirty)
				return;
			m_fDirty = true;
			if (DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		private void txtPath_TextChanged(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			string text = txtSubfolder.Text.Trim();
			// Blank names are ignored; names are not checked against ones already listed.
			if (text.Length == 0)
				return;
			SubfolderX subfolder = new SubfolderX();
			subfolder.Text = text;
			m_oSubfolders.Add(subfolder);
			lstSubfolders.Items.Add(subfolder.Text);
			txtSubfolder.Text = "";
			m_fSubfoldersChanged = true;
			MaybeRaiseDirty();
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			int index = lstSubfolders.SelectedIndex;
			if (index < 0)
				return;
			// The list and m_oSubfolders share indexes, so the selected index finds the object.
			SubfolderX subfolder = (SubfolderX)m_oSubfolders[index];
			// Only stored subfolders need a delete; an unsaved one is simply dropped.
			if (subfolder.SubfolderID != 0)
				m_oDeletedIDs.Add(subfolder.SubfolderID);
			m_oSubfolders.RemoveAt(index);
			lstSubfolders.Items.RemoveAt(index);
			m_fSubfoldersChanged = true;
			MaybeRaiseDirty();
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.txtPath = new TextBox();
			this.label2 = new Label();
			this.lstSubfolders = new ListBox();
			this.txtSubfolder = new TextBox();
			this.btnAdd = new Button();
			this.btnDelete = new Button();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(0, 3);
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.Text = "Shared folder:";
			this.txtPath.Location = new System.Drawing.Point(96, 0);
			this.txtPath.Name = "txtPath";
			this.txtPath.Size = new System.Drawing.Size(600, 20);
			this.txtPath.TabIndex = 0;
			this.txtPath.TextChanged += new EventHandler(this.txtPath_TextChanged);
			this.label2.Location = new System.Drawing.Point(0, 32);
			this.label2.Size = new System.Drawing.Size(400, 16);
			this.label2.Text = "Subfolders made in each employee's folder:";
			this.lstSubfolders.Location = new System.Drawing.Point(0, 52);
			this.lstSubfolders.Name = "lstSubfolders";
			this.lstSubfolders.Size = new System.Drawing.Size(296, 212);
			this.lstSubfolders.TabIndex = 1;
			this.txtSubfolder.Location = new System.Drawing.Point(304, 52);
			this.txtSubfolder.MaxLength = 50;
			this.txtSubfolder.Name = "txtSubfolder";
			this.txtSubfolder.Size = new System.Drawing.Size(192, 20);
			this.txtSubfolder.TabIndex = 2;
			this.btnAdd.Location = new System.Drawing.Point(504, 50);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(96, 24);
			this.btnAdd.TabIndex = 3;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.btnDelete.Location = new System.Drawing.Point(504, 80);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 4;
			this.btnDelete.Text = "Delete";
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.Controls.AddRange(new Control[] {this.label1, this.txtPath, this.label2, this.lstSubfolders,
				this.txtSubfolder, this.btnAdd, this.btnDelete});
			this.Name = "ctlSharedFolder";
			this.Size = new System.Drawing.Size(704, 272);
			this.ResumeLayout(false);
		}
	}
}
