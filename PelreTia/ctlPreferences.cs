/*
 * Maps a fixed list of checkboxes to fields of the user's settings by position: the item order in
 * the constructor, the values array in Requery and the indexes in Save must agree. Requery copies
 * the settings into the checks under m_fLoading, and Save copies them back and saves. Both reset
 * the dirty flag, so the next user click raises DirtyRaised again. Init must run first, since both
 * read m_oGlobal.
 */
using System;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// The current user's own preferences: tips, confirmations and display choices kept in the
	/// user's settings (Company > User Preferences and company settings' Preferences tab).
	/// </summary>
	public class ctlPreferences : System.Windows.Forms.UserControl
	{
		private Global m_oGlobal;
		private CheckedListBox lstPreferences;
		private bool m_fLoading;
		private bool m_fDirty;

		/// <summary>Raised on the first change after loading or saving.</summary>
		public event EventHandler DirtyRaised;

		public ctlPreferences()
		{
			InitializeComponent();
			// Item 4 is the inverse of its setting: checked means RefreshLeaveAutomaticallyNot is
			// false.
			lstPreferences.Items.AddRange(new object[] {
				"Show the People Explorer",
				"Show the toolbar",
				"Show initials on calendars",
				"Hide blank timecards",
				"Refresh leave automatically",
				"Show addresses when finding a person",
				"Hide unused courses",
				"Delete empty unlisted subfolders",
				"Warn about insecure settings",
				"Tip: no accrual",
				"Tip: saving a filter",
				"Tip: no employment",
				"Tip: folder path copied",
				"Tip: used leave adjustment",
				"Tip: saving a report",
				"Tip: mail merge"});
		}

		/// <summary>
		/// Setting it to true keeps DirtyRaised from firing until Requery or Save clears it.
		/// </summary>
		public bool Dirty
		{
			get { return m_fDirty; }
			set { m_fDirty = value; }
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
		}

		public void Requery()
		{
			UserSettings s = m_oGlobal.UserSettings;
			// Negated, so a stored RefreshLeaveAutomaticallyNot of true shows item 4 unchecked.
			bool[] values = {s.ShowPeopleExplorer, s.ToolbarVisible, s.ShowInitialsOnCalendars,
				s.HideBlankTimecards, !s.RefreshLeaveAutomaticallyNot, s.FindPersonShowAddress,
				s.HideUnusedCourses, s.DeleteEmptyUnlistedSubfolders, s.ShowInsecureWarning,
				s.ShowTipIfNoAccrual, s.ShowTipFilterSave, s.ShowTipIfNoEmployment, s.ShowTipFolderClipboard,
				s.ShowTipUsedLeaveAdjustment, s.ShowTipSaveReport, s.ShowTipMailMerge};
			m_fLoading = true;
			for (int i = 0; i < values.Length; i++)
				lstPreferences.SetItemChecked(i, values[i]);
			m_fLoading = false;
			m_fDirty = false;
		}

		/// <summary>Stores the choices in the user's settings.</summary>
		public void Save()
		{
			UserSettings s = m_oGlobal.UserSettings;
			s.ShowPeopleExplorer = lstPreferences.GetItemChecked(0);
			s.ToolbarVisible = lstPreferences.GetItemChecked(1);
			s.ShowInitialsOnCalendars = lstPreferences.GetItemChecked(2);
			s.HideBlankTimecards = lstPreferences.GetItemChecked(3);
			// Negated back: item 4 checked stores false.
			s.RefreshLeaveAutomaticallyNot = !lstPreferences.GetItemChecked(4);
			s.FindPersonShowAddress = lstPreferences.GetItemChecked(5);
			s.HideUnusedCourses = lstPreferences.GetItemChecked(6);
			s.DeleteEmptyUnlistedSubfolders = lstPreferences.GetItemChecked(7);
			s.ShowInsecureWarning = lstPreferences.GetItemChecked(8);
			s.ShowTipIfNoAccrual = lstPreferences.GetItemChecked(9);
			s.ShowTipFilterSave = lstPreferences.GetItemChecked(10);
			s.ShowTipIfNoEmployment = lstPreferences.GetItemChecked(11);
			s.ShowTipFolderClipboard = lstPreferences.GetItemChecked(12);
			s.ShowTipUsedLeaveAdjustment = lstPreferences.GetItemChecked(13);
			s.ShowTipSaveReport = lstPreferences.GetItemChecked(14);
			s.ShowTipMailMerge = lstPreferences.GetItemChecked(15);
			// All sixteen fields are written before this single call stores them.
			s.Save();
			m_fDirty = false;
		}

		private void lstPreferences_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// A second click before the next Requery or Save raises nothing more.
			if (m_fLoading || m_fDirty)
				return;
			m_fDirty = true;
			if (DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		private void InitializeComponent()
		{
			this.lstPreferences = new CheckedListBox();
			this.SuspendLayout();
			this.lstPreferences.CheckOnClick = true;
			this.lstPreferences.Dock = DockStyle.Fill;
			this.lstPreferences.Name = "lstPreferences";
			this.lstPreferences.TabIndex = 0;
			this.lstPreferences.ItemCheck += new ItemCheckEventHandler(this.lstPreferences_ItemCheck);
			this.Controls.Add(this.lstPreferences);
			this.Name = "ctlPreferences";
			this.Size = new System.Drawing.Size(400, 280);
			this.ResumeLayout(false);
		}
	}
}
