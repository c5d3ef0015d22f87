/*
 * Shows employee compensation event stop records as a reorderable list on top of ctlAxDetail, with
 * add, edit, delete and move up/down actions. All database work uses connections from the Global
 * passed to Init, which must therefore be called first. Add and edit use a modal dialog and reload
 * the list only when it reports a save. Delete confirms, deletes in the database and removes the
 * selected row from the view. Moves reorder in the database, reload on the same connection and
 * reselect the moved row, while saved edits set Changed and raise EventsChanged for the owner.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;
using GarriTia;
using SelriVel;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlEmployeeCompensationEventStops.
	/// </summary>
	public class ctlEmployeeCompensationEventStops : ctlAxDetail
	{
    /// <summary>
    /// Null until Init; each action below opens its connection through it.
    /// </summary>
    public Global m_oGlobal;

		/// <summary>
		/// Raised after a saved add or edit and after a confirmed delete; moves do not raise it.
		/// </summary>
		public event System.EventHandler EventsChanged;
		private System.Windows.Forms.Button btnMoveUp;
		private System.Windows.Forms.Button btnMoveDn;
    private MenuItem mnuUp;
    private MenuItem mnuDown;
    private ColumnHeader colEvent;
    private ColumnHeader colTerm;

		private System.ComponentModel.Container components = null;
    /// <summary>
    /// Becomes true through RaiseEventsChanged and goes back to false only in Init, letting an
    /// owner check for edits without subscribing.
    /// </summary>
    public bool Changed = false;

		public ctlEmployeeCompensationEventStops()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		private void RaiseEventsChanged()
		{
			// Set first so that handlers already observe Changed as true.
			Changed = true;
			if (EventsChanged != null)
			{
				EventsChanged(this, new System.EventArgs());
			}
		}

    public void Init (Global global)
    {
      m_oGlobal = global;
      Changed = false;
    }

    /// <summary>
    /// Opens and disposes a connection of its own; the overload taking a connection serves the move
    /// handlers, which already hold one.
    /// </summary>
    public override void Requery()
    {
      using ( SqlConnection openConnection = m_oGlobal.OpenConnection() )
      {
        EmployeeCompensationEventStopX [] oEmployeeCompensationEventStops = List(openConnection);
        Requery(oEmployeeCompensationEventStops);
      }
    }

    public void Requery(SqlConnection openConnection)
    {
      EmployeeCompensationEventStopX [] oEmployeeCompensationEventStops = List(openConnection);
      Requery(oEmployeeCompensationEventStops);
    }

    /// <summary>
    /// Reloads all rows, then reselects the previous position clamped to the last row: index 5
    /// selected with 4 rows returned selects index 3; an empty result gives -1 and leaves nothing
    /// selected.
    /// </summary>
    private void Requery(EmployeeCompensationEventStopX [] oEmployeeCompensationEventStops)
    {
      int nSelectedIndex = this.SelectedIndex;

      lvItems.Items.Clear();
      foreach ( EmployeeCompensationEventStopX oEmployeeCompensationEventStop in oEmployeeCompensationEventStops )
          AddItem(oEmployeeCompensationEventStop);

      //
      // reset the select index and if possible select the last item
      //
      if (nSelectedIndex >= lvItems.Items.Count)
        nSelectedIndex = lvItems.Items.Count - 1;

      // this causes the items list view to scroll, if needed, to bring the item into focus
      if ( nSelectedIndex >= 0 )
        lvItems.Items[nSelectedIndex].Selected = true;

      EnableDisableButtons();
    }
    protected EmployeeCompensationEventStopX [] List(SqlConnection openConnection)
    {
      return EmployeeCompensationEventStops.List(openConnection);
    }


	


    /// <summary>
    /// The Termination column shows "Yes" only when the lowest Flags bit is set: Flags 5 gives 5
    /// &amp; 1 = 1 and "Yes", Flags 4 gives 0 and a blank. Tag holds EventID.
    /// </summary>
    protected void AddItem(EmployeeCompensationEventStopX item)
    {
      ListViewItem lvi = lvItems.Items.Add(item.Event);
      lvi.Tag = item.EventID;
      string hf = (((int)item.Flags & 1) > 0) ? "Yes" : "";
      lvi.SubItems.Add(hf);
    }

    /// <summary>
    /// Notifies before reloading, the reverse of EditObject; a dialog closed without saving leaves
    /// everything unchanged.
    /// </summary>
    protected override void AddObject()
    {
      using ( frmEmployeeCompensationEventStop dlg = new frmEmployeeCompensationEventStop() )
      {
        dlg.ShowDialogForInsert(this, m_oGlobal);
        if ( dlg.Saved == true )
        {
          RaiseEventsChanged();
          Requery();
        }
      }
    }

    protected override void EditObject()
    {
      using ( frmEmployeeCompensationEventStop dlg = new frmEmployeeCompensationEventStop() )
      {
        dlg.ShowDialogForUpdate(this, m_oGlobal, (int)this.SelectedInt);
        if ( dlg.Saved == true )
        {
          Requery();
          RaiseEventsChanged();
        }
      }
    }

    protected override void DeleteObject()
    {
      if ( StandardMsgs.ConfirmDelete(this) == true )
      {
        // After the delete, the view drops the row through the base class instead of reloading,
        // then the buttons follow the new selection.
        int nEmployeeCompensationId = (int)this.SelectedInt;
        using ( SqlConnection openConnection = m_oGlobal.OpenConnection() )
          EmployeeCompensationEventStops.Delete(openConnection, nEmployeeCompensationId);
        RemoveSelectedItemAndSelectNextItem();
        EnableDisableButtons();
        RaiseEventsChanged();
      }
    }

    /// <summary>
    /// Shared with mnuUp. The new index is taken before Requery, which would only restore the old
    /// position: index 3 becomes 2, and index 0 stays 0.
    /// </summary>
    private void btnMoveUp_Click(object sender, System.EventArgs e)
    {
      using ( SqlConnection openConnection = m_oGlobal.OpenConnection() )
      {
        EmployeeCompensationEventStops.MoveUp(openConnection, (int)base.SelectedInt);

        int nSelectedIndex = base.SelectedIndex - 1;
        if (nSelectedIndex < 0)
          nSelectedIndex = 0;

        Requery(openConnection);
        lvItems.Items[nSelectedIndex].Selected = true;
      }
    }

    /// <summary>
    /// Shared with mnuDown. The row count is read before the reload: index 3 becomes 4, and the
    /// last row remains last.
    /// </summary>
    private void btnMoveDown_Click(object sender, System.EventArgs e)
    {
      using ( SqlConnection openConnection = m_oGlobal.OpenConnection() )
      {
        EmployeeCompensationEventStops.MoveDown(openConnection, (int)base.SelectedInt);

        int nSelectedIndex = base.SelectedIndex + 1;
        if (nSelectedIndex >= lvItems.Items.Count)
          nSelectedIndex = lvItems.Items.Count - 1;

        Requery(openConnection);
        lvItems.Items[nSelectedIndex].Selected = true;
      }
    }

    protected override void EnableDisableButtons()
    {
      base.EnableDisableButtons();
      // Enabled only when a row is selected, like the menu items below.
      btnMoveUp.Enabled	= base.SelectedItem != null;
      btnMoveDn.Enabled	= base.SelectedItem != null;
    }

    protected override void EnableDisableMenuItems()
    {
      base.EnableDisableMenuItems();
      ListViewItem item = base.SelectedItem;
      // Hidden rather than disabled when nothing is selected.
      mnuUp.Visible	= item != null;
      mnuDown.Visible	= item != null;
    }


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
      this.colEvent = new System.Windows.Forms.ColumnHeader();
      this.btnMoveUp = new System.Windows.Forms.Button();
      this.btnMoveDn = new System.Windows.Forms.Button();
      this.mnuUp = new System.Windows.Forms.MenuItem();
      this.mnuDown = new System.Windows.Forms.MenuItem();
      this.colTerm = new System.Windows.Forms.ColumnHeader();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnDelete
      // 
      this.btnDelete.Location = new System.Drawing.Point(360, 128);
      this.btnDelete.TabIndex = 10;
      // 
      // btnEdit
      // 
      this.btnEdit.Location = new System.Drawing.Point(360, 32);
      this.btnEdit.TabIndex = 6;
      // 
      // btnAdd
      // 
      this.btnAdd.Location = new System.Drawing.Point(360, 0);
      // 
      // mnuItems
      // 
      this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                             this.mnuUp,
                                                                             this.mnuDown});
      this.mnuDelete.Index = 4;
      // 
      // lvItems
      // 
      this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                              this.colEvent,
                                                                              this.colTerm});
      this.lvItems.Size = new System.Drawing.Size(352, 296);
      // 
      // panel1
      // 
      this.panel1.Size = new System.Drawing.Size(352, 296);
      // 
      // colEvent
      // 
      this.colEvent.Text = "Event";
      this.colEvent.Width = 240;
      // 
      // btnMoveUp
      // 
      this.btnMoveUp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.btnMoveUp.Enabled = false;
      this.btnMoveUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnMoveUp.Location = new System.Drawing.Point(360, 64);
      this.btnMoveUp.Name = "btnMoveUp";
      this.btnMoveUp.Size = new System.Drawing.Size(96, 24);
      this.btnMoveUp.TabIndex = 7;
      this.btnMoveUp.Text = "Move &Up";
      this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
      // 
      // btnMoveDn
      // 
      this.btnMoveDn.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
      this.btnMoveDn.Enabled = false;
      this.btnMoveDn.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.btnMoveDn.Location = new System.Drawing.Point(360, 96);
      this.btnMoveDn.Name = "btnMoveDn";
      this.btnMoveDn.Size = new System.Drawing.Size(96, 24);
      this.btnMoveDn.TabIndex = 8;
      this.btnMoveDn.Text = "Move &Down";
      this.btnMoveDn.Click += new System.EventHandler(this.btnMoveDown_Click);
      // 
      // mnuUp
      // 
      this.mnuUp.Index = 2;
      this.mnuUp.Text = "Move &Up";
      this.mnuUp.Click += new System.EventHandler(this.btnMoveUp_Click);
      // 
      // mnuDown
      // 
      this.mnuDown.Index = 3;
      this.mnuDown.Text = "Move &Down";
      this.mnuDown.Click += new System.EventHandler(this.btnMoveDown_Click);
      // 
      // colTerm
      // 
      this.colTerm.Text = "Termination";
      this.colTerm.Width = 90;
      // 
      // ctlEmployeeCompensationEventStops
      // 
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.btnMoveDn,
                                                                  this.btnMoveUp,
                                                                  this.btnDelete,
                                                                  this.btnEdit,
                                                                  this.btnAdd,
                                                                  this.lvItems,
                                                                  this.panel1});
      this.Name = "ctlEmployeeCompensationEventStops";
      this.Size = new System.Drawing.Size(456, 296);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);

    }
		#endregion
	}
}
