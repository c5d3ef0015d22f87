/*
 * Edits one user's terminal sync settings: a TerminalUserSyncFlagEnum bit set shown as enrollment
 * radio buttons and checkboxes, and an enrolled-terminal mask shown in a ctlTerminalsCheck list.
 * Callers use Init to pass the global object to the list, SetValues to load the flags and mask,
 * and GetValues to read them back. Every user edit goes through RaiseDirty, which sets Dirty and
 * raises DirtyRaised. The controls and RaiseDirty are protected so that derived controls can move
 * them and hook their own fields into the same dirty tracking.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using PrisaTia;
using WelleFen;
using QuaroTo;

namespace SolnoVio
{
	/// <summary>
	/// Edits how one user is kept in step with the terminals. The three radio buttons are
	/// exclusive, and the checkboxes are independent sync flags.
	/// </summary>
	public class ctlTerminalSynchSettings : System.Windows.Forms.UserControl
	{
		protected System.Windows.Forms.GroupBox groupBox2;
		protected System.Windows.Forms.CheckBox chkSynch;
		protected System.Windows.Forms.RadioButton radRemoveAll;
		protected SolnoVio.ctlTerminalsCheck ctlTerminals;
		protected System.Windows.Forms.RadioButton radEnrollSelected;
		protected System.Windows.Forms.RadioButton radEnrollAll;
		protected System.Windows.Forms.CheckBox chkEnableAll;
		protected System.Windows.Forms.CheckBox chkInactivated;
		protected System.Windows.Forms.CheckBox chkReactivated;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This is a public field so that owners can read it and reset it; nothing in this class
		/// ever sets it back to false.
		/// </summary>
		public bool							Dirty;
		public event						System.EventHandler DirtyRaised;

		public ctlTerminalSynchSettings()
		{
			InitializeComponent();
		}

		#region "Protected Method"
		/// <summary>
		/// Raises DirtyRaised only on the first change. Later edits stay silent until the caller
		/// clears Dirty.
		/// </summary>
		protected void RaiseDirty(object sender, System.EventArgs e)
		{
			if(!this.Dirty)
			{
				this.Dirty = true;
				if(this.DirtyRaised != null)
					this.DirtyRaised(this, new System.EventArgs());
			}
		}

		#endregion

		#region "Public Methods"
		/// <summary>
		/// This only forwards the global object to the terminal list; the class keeps no reference
		/// of its own.
		/// </summary>
		public void Init(Global	global)
		{
			this.ctlTerminals.Init(global);
		}

		/// <summary>
		/// Loads stored flags into the controls. Handlers are detached first so that loading values
		/// does not mark the control dirty, then they are reattached.
		/// </summary>
		public void SetValues(WellaRia.TerminalUserSyncFlagEnum flags, int enrolledTerminalMask)
		{
			System.EventHandler	oEventHandler = new System.EventHandler(this.RaiseDirty);

			// Removal matches on target and method, so this new delegate detaches the ones added
			// by an earlier SetValues. InitializeComponent wires none of these events to
			// RaiseDirty, so on the first call nothing is removed.
			this.radRemoveAll.CheckedChanged-=oEventHandler;
			this.radEnrollAll.CheckedChanged-=oEventHandler;
			this.radEnrollSelected.CheckedChanged-=oEventHandler;
			this.chkSynch.CheckedChanged-=oEventHandler;
			this.chkEnableAll.CheckedChanged-=oEventHandler;
			this.chkInactivated.CheckedChanged-=oEventHandler;
			this.chkReactivated.CheckedChanged-=oEventHandler;

			// Example: flags with both RemoveUserFromAllTerminals and EnrollUserOnAllTerminals set
			// make both values true. radEnrollAll is assigned second, and checking it unchecks its
			// sibling, so it stays checked and radEnrollSelected is set false.
			bool	fRemoveAll = (0!=((int)flags & (int)WellaRia.TerminalUserSyncFlagEnum.RemoveUserFromAllTerminals));
			bool	fEnrollAll = (0!=((int)flags & (int)WellaRia.TerminalUserSyncFlagEnum.EnrollUserOnAllTerminals));

			this.radRemoveAll.Checked = fRemoveAll;
			this.radEnrollAll.Checked = fEnrollAll;
			// If neither REMOVE_ALL nor ENROLL_ALL is set, the choice falls to the
			// selected-terminals option. That means flags of 0 show as "enroll on selected".
			this.radEnrollSelected.Checked = !fRemoveAll && !fEnrollAll;
			this.chkSynch.Checked = (0!=((int)flags & (int)WellaRia.TerminalUserSyncFlagEnum.SynchUser)); 
			this.chkEnableAll.Checked = 0!=((int)flags & (int)WellaRia.TerminalUserSyncFlagEnum.EnableUserOnEnrolledTerminals);
			this.chkInactivated.Checked = (0!=((int)flags & (int)WellaRia.TerminalUserSyncFlagEnum.RemoveUserFromAllTerminalsWhenInactivated));
			this.chkReactivated.Checked = (0!=((int)flags & (int)WellaRia.TerminalUserSyncFlagEnum.EnrollUserOnAllTerminalsWhenReactivated));

			this.radRemoveAll.CheckedChanged+=oEventHandler;
			this.radEnrollAll.CheckedChanged+=oEventHandler;
			this.radEnrollSelected.CheckedChanged+=oEventHandler;
			this.chkSynch.CheckedChanged+=oEventHandler;
			this.chkEnableAll.CheckedChanged+=oEventHandler;
			this.chkInactivated.CheckedChanged+=oEventHandler;
			this.chkReactivated.CheckedChanged+=oEventHandler;

			// Runs after the handlers are back, so any ItemChecked raised while refreshing the
			// terminal list can still call RaiseDirty.
			this.ctlTerminals.Requery(enrolledTerminalMask);
		}
		/// <summary>
		/// Builds flags from the controls, starting from zero. Any flag bit not shown here is
		/// dropped on save.
		/// </summary>
		public void GetValues(out WellaRia.TerminalUserSyncFlagEnum flags, out int enrolledTerminalMask)
		{
			// Example: with radEnrollAll and chkSynch checked and the others clear, flags becomes
			// EnrollUserOnAllTerminals | SynchUser.
			flags = 0;
			// radEnrollSelected adds no bit of its own; it is read back as neither of the two
			// enrollment bits being set, which is how SetValues interprets it.
			if(this.radRemoveAll.Checked)
				flags |= WellaRia.TerminalUserSyncFlagEnum.RemoveUserFromAllTerminals;
			if(this.radEnrollAll.Checked)
				flags |= WellaRia.TerminalUserSyncFlagEnum.EnrollUserOnAllTerminals;
			if(this.chkEnableAll.Checked)
				flags |= WellaRia.TerminalUserSyncFlagEnum.EnableUserOnEnrolledTerminals;
			if(this.chkReactivated.Checked)
				flags |= WellaRia.TerminalUserSyncFlagEnum.EnrollUserOnAllTerminalsWhenReactivated;
			if(this.chkInactivated.Checked)
				flags |= WellaRia.TerminalUserSyncFlagEnum.RemoveUserFromAllTerminalsWhenInactivated;
			if(this.chkSynch.Checked)
				flags |= WellaRia.TerminalUserSyncFlagEnum.SynchUser;
			
			// The mask is taken from the list whichever radio button is chosen.
			enrolledTerminalMask = this.ctlTerminals.GetCheckedTerminalMask();
		}

		#endregion

		#region "Event Handlers"
		/// <summary>
		/// The terminal list can be used only while "enroll on selected" is chosen.
		/// </summary>
		private void radEnrollSelected_CheckedChanged(object sender, System.EventArgs e)
		{
			// This handler also fires when SetValues assigns Checked, because it is wired in
			// InitializeComponent and never detached, so loaded values also set whether the list
			// is enabled.
			this.ctlTerminals.Enabled = this.radEnrollSelected.Checked;
		}
		#endregion
		#region Component Designer generated code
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
		/// <summary>
		/// radRemoveAll starts checked and the list starts disabled, which agrees with
		/// radEnrollSelected being off. ItemChecked is wired to RaiseDirty here rather than in
		/// SetValues, so list changes mark the control dirty at all times.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkSynch = new System.Windows.Forms.CheckBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.radRemoveAll = new System.Windows.Forms.RadioButton();
			this.ctlTerminals = new SolnoVio.ctlTerminalsCheck();
			this.radEnrollSelected = new System.Windows.Forms.RadioButton();
			this.radEnrollAll = new System.Windows.Forms.RadioButton();
			this.chkEnableAll = new System.Windows.Forms.CheckBox();
			this.chkInactivated = new System.Windows.Forms.CheckBox();
			this.chkReactivated = new System.Windows.Forms.CheckBox();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkSynch
			// 
			this.chkSynch.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkSynch.Name = "chkSynch";
			this.chkSynch.Size = new System.Drawing.Size(184, 24);
			this.chkSynch.TabIndex = 10;
			this.chkSynch.Text = "Synchronize user with terminals";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.radRemoveAll);
			this.groupBox2.Controls.Add(this.ctlTerminals);
			this.groupBox2.Controls.Add(this.radEnrollSelected);
			this.groupBox2.Controls.Add(this.radEnrollAll);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(264, 0);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(208, 192);
			this.groupBox2.TabIndex = 50;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Enrollment";
			// 
			// radRemoveAll
			// 
			this.radRemoveAll.Checked = true;
			this.radRemoveAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radRemoveAll.Location = new System.Drawing.Point(8, 24);
			this.radRemoveAll.Name = "radRemoveAll";
			this.radRemoveAll.Size = new System.Drawing.Size(192, 24);
			this.radRemoveAll.TabIndex = 80;
			this.radRemoveAll.TabStop = true;
			this.radRemoveAll.Text = "Remove user from all terminals";
			// 
			// ctlTerminals
			// 
			this.ctlTerminals.Enabled = false;
			this.ctlTerminals.Location = new System.Drawing.Point(24, 96);
			this.ctlTerminals.Name = "ctlTerminals";
			this.ctlTerminals.Size = new System.Drawing.Size(176, 88);
			this.ctlTerminals.TabIndex = 110;
			this.ctlTerminals.ItemChecked += new System.EventHandler(this.RaiseDirty);
			// 
			// radEnrollSelected
			// 
			this.radEnrollSelected.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEnrollSelected.Location = new System.Drawing.Point(8, 72);
			this.radEnrollSelected.Name = "radEnrollSelected";
			this.radEnrollSelected.Size = new System.Drawing.Size(192, 24);
			this.radEnrollSelected.TabIndex = 100;
			this.radEnrollSelected.Text = "Enroll user on selected terminals";
			this.radEnrollSelected.CheckedChanged += new System.EventHandler(this.radEnrollSelected_CheckedChanged);
			// 
			// radEnrollAll
			// 
			this.radEnrollAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radEnrollAll.Location = new System.Drawing.Point(8, 48);
			this.radEnrollAll.Name = "radEnrollAll";
			this.radEnrollAll.Size = new System.Drawing.Size(192, 24);
			this.radEnrollAll.TabIndex = 90;
			this.radEnrollAll.Text = "Enroll user on all terminals";
			// 
			// chkEnableAll
			// 
			this.chkEnableAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkEnableAll.Location = new System.Drawing.Point(0, 56);
			this.chkEnableAll.Name = "chkEnableAll";
			this.chkEnableAll.Size = new System.Drawing.Size(176, 24);
			this.chkEnableAll.TabIndex = 20;
			this.chkEnableAll.Text = "Enable user on enrolled terminals";
			// 
			// chkInactivated
			// 
			this.chkInactivated.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkInactivated.Location = new System.Drawing.Point(0, 88);
			this.chkInactivated.Name = "chkInactivated";
			this.chkInactivated.Size = new System.Drawing.Size(256, 24);
			this.chkInactivated.TabIndex = 30;
			this.chkInactivated.Text = "When inactivated, remove user from all terminals";
			// 
			// chkReactivated
			// 
			this.chkReactivated.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkReactivated.Location = new System.Drawing.Point(0, 120);
			this.chkReactivated.Name = "chkReactivated";
			this.chkReactivated.Size = new System.Drawing.Size(256, 24);
			this.chkReactivated.TabIndex = 40;
			this.chkReactivated.Text = "When reactivated, enroll user on all terminals";
			// 
			// ctlTerminalSynchSettings
			// 
			this.Controls.Add(this.chkReactivated);
			this.Controls.Add(this.chkInactivated);
			this.Controls.Add(this.chkSynch);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.chkEnableAll);
			this.Name = "ctlTerminalSynchSettings";
			this.Size = new System.Drawing.Size(472, 192);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
#endregion
	}
}
