/*
 * Shows insurance benefits and TDRP records together in one list view, and reloads that list
 * whenever either sync source signals a change once Init has subscribed it. Each row's Tag holds
 * its source object, and edit and delete tell the two kinds apart by whether the Tag is an
 * IListItem, then open frmTDRP or frmBenefit or call the matching Delete. Init must run before any
 * requery, because the connection and the sync sources come from the stored global.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace TalriRex
{
	/// <summary>
	/// Benefits Detail Screen 
	/// </summary>
	public class ctlBenefits : PrisaTia.ctlAxDetail
	{
		/// <summary>
		/// Set only by Init; requery, edit, delete and Dispose all reach the database and syncs
		/// through it.
		/// </summary>
		private Global m_oGlobal;

		private System.Windows.Forms.ColumnHeader colBenefit;
        private System.Windows.Forms.Button btnAddTDRP;
        private System.Windows.Forms.MenuItem mnuAddTDRP;
        private System.ComponentModel.Container components = null;

		public ctlBenefits()
		{
			InitializeComponent();
		}

		public void Init( Global global )
		{
			m_oGlobal = global;

			// Both syncs call the parameterless Requery, so a change in either kind reloads the
			// whole list.
			m_oGlobal.Syncs.BenefitsSync2.Subscribe( new VoidDelegate( Requery ) );
			m_oGlobal.Syncs.TDRPsSync.Subscribe( new VoidDelegate( Requery ) );
		}

        [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
        [System.ComponentModel.ReadOnly( true )]
        public bool TDRPButtonVisible
        {
            set
            {
                btnAddTDRP.Visible = value;
                mnuAddTDRP.Visible = value;
                // When shown, Edit sits 8 pixels below Add TDRP (32 + 24 + 8 = 56 with the
                // designer values); when hidden, Edit moves up to Add TDRP's top of 32. Delete
                // always follows Edit with an 8 pixel gap.
                if (value)
                    btnEdit.Top = btnAddTDRP.Top + btnAddTDRP.Height + 8;
                else
                    btnEdit.Top = btnAddTDRP.Top;
                btnDelete.Top = btnEdit.Top + btnEdit.Height + 8;
            }
        }

		public override void Requery()
		{
			using( SqlConnection conn = m_oGlobal.OpenConnection() )
				Requery( conn );
		}

        public override void SetPermission(ReadWriteCreateDeleteEnum permission)
        {
            // Add TDRP is enabled only when the Create flag is in the mask; the base call then
            // handles the inherited buttons.
            this.mnuAddTDRP.Enabled = (permission & ReadWriteCreateDeleteEnum.Create) != 0;
            this.btnAddTDRP.Enabled = (permission & ReadWriteCreateDeleteEnum.Create) != 0;
            base.SetPermission(permission);
        }

		public void Requery( SqlConnection openConnection )
		{
			IListItem[] BenefitItems = InsuranceBenefits.List( openConnection );
			TDRPX[] TDRPItems = TDRPs.List( openConnection );
			Requery( BenefitItems, TDRPItems );
		}
		
		public void Requery( IListItem[] Benefits, TDRPX[] TDRPs )
		{
			// Keeps the selected position, not the object, so the same index is reselected after
			// reloading; with nothing selected it falls back to the first row.
			int selectedIndex = lvItems.SelectedItems.Count > 0 ? lvItems.SelectedIndices[0] : 0;

			lvItems.Items.Clear();
			foreach( IListItem item in Benefits )
			{
				ListViewItem lvi = lvItems.Items.Add( item.Text );
				lvi.Tag = item;
			}
            // TDRP rows always follow every benefit row, so their indices shift when the number of
            // benefits changes.
            foreach (TDRPX TDRP in TDRPs)
            {
                ListViewItem lvi = lvItems.Items.Add(TDRP.TDRPName);
                lvi.Tag = TDRP;
            }

			// Clamps a stale index, so 5 with 3 rows becomes 2; an empty list gives -1 and nothing
			// is selected.
			if( selectedIndex >= lvItems.Items.Count )
				selectedIndex = lvItems.Items.Count - 1;
			if( selectedIndex >= 0 )
				lvItems.Items[selectedIndex].Selected = true;
			EnableDisableButtons();
		}
		
		protected override void EditObject()
		{
			ListViewItem item = SelectedItem;
			if( item != null )
			{
				IListItem listItem = item.Tag as IListItem;
				// Any Tag that is not an IListItem is cast to TDRPX.
				if (listItem == null)
				{
					TDRPX tdrp = (TDRPX)item.Tag;
					using (frmTDRP form = new frmTDRP())
						form.ShowDialogForUpdate(this, m_oGlobal, tdrp.TDRPID);
				}
				else
				{
					using( frmBenefit form = new frmBenefit() )
						form.ShowDialogForUpdate( this, 
										m_oGlobal,
										listItem.Key,
										listItem.Text );
				}
			}
		}

		protected override void DeleteObject()
		{
            if (StandardMsgs.ConfirmDelete(this))
            {
                ListViewItem item = SelectedItem;
                using (SqlConnection conn = m_oGlobal.OpenConnection())
                {
                    IListItem listItem = item.Tag as IListItem;
                    if (listItem == null)
                    {
                        TDRPX tdrp = (TDRPX)item.Tag;
                        WellaRia.TDRPs.Delete(conn, tdrp.TDRPID);
                    }
                    else
                        WellaRia.InsuranceBenefits.Delete(conn, listItem.Key);
                }

                // The row is removed locally before the sync requery below runs.
                RemoveSelectedItemAndSelectNextItem();
                EnableDisableButtons();
                // Signals only the benefits sync, even when the deleted row was a TDRP.
                m_oGlobal.Syncs.BenefitsSync2.Requery(new VoidDelegate(Requery));
            }
		}

        /// <summary>
        /// Handles both the Add TDRP button and the Add TDRP menu item.
        /// </summary>
        private void btnAddTDRP_Click(object sender, System.EventArgs e)
        {
            using (frmTDRP form = new frmTDRP())
                form.ShowDialogForInsert(this, m_oGlobal);
        }

        protected override void AddObject()
        {
            using (frmBenefit form = new frmBenefit())
                form.ShowDialogForInsert(this, m_oGlobal);
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                // Skips unsubscribing when Init was never called, since nothing was subscribed.
                if (m_oGlobal != null)
                {
                    m_oGlobal.Syncs.BenefitsSync2.Unsubscribe(new VoidDelegate(Requery));
                    m_oGlobal.Syncs.TDRPsSync.Unsubscribe(new VoidDelegate(Requery));
                }
				if( components != null )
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
            this.colBenefit = new System.Windows.Forms.ColumnHeader();
            this.btnAddTDRP = new System.Windows.Forms.Button();
            this.mnuAddTDRP = new System.Windows.Forms.MenuItem();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnAddTDRP
            // 
            this.btnAddTDRP.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btnAddTDRP.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnAddTDRP.Location = new System.Drawing.Point(344, 32);
            this.btnAddTDRP.Name = "btnAddTDRP";
            this.btnAddTDRP.Size = new System.Drawing.Size(104, 24);
            this.btnAddTDRP.TabIndex = 2;
            this.btnAddTDRP.Text = "Add &TDRP...";
            this.btnAddTDRP.Click += new System.EventHandler(this.btnAddTDRP_Click);
            // 
            // mnuAddTDRP
            // 
            this.mnuAddTDRP.Index = 2;
            this.mnuAddTDRP.Text = "Add &TDRP...";
            this.mnuAddTDRP.Click += new System.EventHandler(this.btnAddTDRP_Click);
            // 
            // ctlBenefits
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.panel1,
                                                                          this.btnDelete,
                                                                          this.btnEdit,
                                                                          this.btnAdd,
                                                                          this.lvItems,
                                                                          this.btnAddTDRP});
            this.Name = "ctlBenefits";
            // 
            // btnDelete
            // 
            this.btnDelete.Enabled = true;
            this.btnDelete.Location = new System.Drawing.Point(344, 96);
            this.btnDelete.Size = new System.Drawing.Size(104, 24);
            this.btnDelete.TabIndex = 4;
            // 
            // btnEdit
            // 
            this.btnEdit.Enabled = true;
            this.btnEdit.Location = new System.Drawing.Point(344, 64);
            this.btnEdit.Size = new System.Drawing.Size(104, 24);
            this.btnEdit.TabIndex = 3;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(344, 0);
            this.btnAdd.Size = new System.Drawing.Size(104, 24);
            this.btnAdd.Text = "Add &Insurance...";
            // 
            // mnuItems
            // 
            this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.mnuAddTDRP});
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 3;
            // 
            // panel1
            // 
            this.panel1.Size = new System.Drawing.Size(336, 296);
            // 
            // lvItems
            // 
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                      this.colBenefit});
            this.lvItems.Size = new System.Drawing.Size(336, 296);
            // 
            // colBenefit
            // 
            this.colBenefit.Text = "Benefit";
            this.colBenefit.Width = 240;
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

		#endregion
	}
}
