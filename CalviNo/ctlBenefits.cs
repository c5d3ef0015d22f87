/*
 * Lists benefits with their type, group policy number and note, and opens the matching dialog to
 * add, edit or delete one. Init must supply the closed connection, help object and currency.
 * Requery opens the connection, fetches the list and rebuilds the view while keeping the selected
 * position. A dialog that returns OK triggers a requery and sets Changed, as does a confirmed
 * delete, so the owner can tell that benefits were altered.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using TorreRix;
using WellaRia;
using BOA = WelleFen;
using PrisaTia;

namespace CalviNo
{
	/// <summary>
	/// Summary description for ctlBenefits.
	/// </summary>
	public class ctlBenefits : ctlAxDetail
	{
		private System.Data.SqlClient.SqlConnection m_oConnection;
	    private TorreRix.ApexHelp m_oHelp;

	    public bool Changed = false; // did it change in a child dialog?
	    private string m_tCurrency;
		private System.Windows.Forms.ColumnHeader colBenefit;
		private System.Windows.Forms.ColumnHeader colGroupPolicyNumber;
		private System.Windows.Forms.ColumnHeader colNote;
		private System.Windows.Forms.ColumnHeader colType;
		private System.Windows.Forms.Button btnAddTDRP;
		private System.Windows.Forms.MenuItem mnuAddTDRP;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlBenefits()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary>
        /// Resets Changed, so each Init starts a fresh change-tracking period.
        /// </summary>
        public void Init(SqlConnection closedConnection, ApexHelp help, string currency)
        {
            m_oConnection = closedConnection;
            m_oHelp = help;

            m_tCurrency = currency;
            
            this.Changed = false;
        }

        public void Requery()
        {
            m_oConnection.Open();

            try
            {
	            this.Requery(m_oConnection);
            }
            finally
            {
                m_oConnection.Close();
            }
        }

		public override void SetPermission(BOA.ReadWriteCreateDeleteEnum permission)
		{
            // The TDRP button and menu entry follow only the Create flag; the other buttons and menu items
            // are set by the base control.
            this.mnuAddTDRP.Enabled = ((permission & BOA.ReadWriteCreateDeleteEnum.Create) != 0);
            this.btnAddTDRP.Enabled = this.mnuAddTDRP.Enabled;
			base.SetPermission (permission);
		}

		public void Requery(SqlConnection openConnection)
		{
			BenefitSelect[] list = Benefits.List(openConnection);
			this.Requery(list);
		}

		/// <summary>
		/// Each element must be a BenefitSelect, because it is cast and kept in the item's Tag for
		/// edit and delete. Sub-items follow the column order Type, Group Policy Number, Note set
		/// in InitializeComponent.
		/// </summary>
		public void Requery( Benefit[] Benefits )
		{
			// Keeps the selected position rather than the benefit. With index 5 selected and three
			// items reloaded, index 2 is selected; with nothing selected, index 0; with an empty
			// list the index becomes -1 and nothing is selected.
			int selectedIndex = (lvItems.SelectedItems.Count > 0 ? lvItems.SelectedIndices[0] : 0);

			lvItems.Items.Clear();

			BenefitSelect benefit;
			foreach ( Benefit b in Benefits )
			{
				benefit = (BenefitSelect) b;

				System.Windows.Forms.ListViewItem lvItem = lvItems.Items.Add( benefit.BenefitName );

				lvItem.Tag = benefit;

				lvItem.SubItems.Add( benefit.TDRP ? "TDRP" : "Standard" );
				lvItem.SubItems.Add( benefit.GroupPolicyNumber );
				lvItem.SubItems.Add( benefit.Note );
			}

			if (selectedIndex >= lvItems.Items.Count)
			{
				selectedIndex = lvItems.Items.Count - 1;
			}
			if (selectedIndex >= 0)
			{
				lvItems.Items[selectedIndex].Selected = true;
			}

			EnableDisableButtons();
		}

		#region Standard overrides

        protected override void DeleteObject()
        {
            if (StandardMsgs.ConfirmDelete(this))
            {
	            // The finally closes the connection whether or not Delete throws. If it throws,
	            // the item stays in the list and Changed is not set.
	            m_oConnection.Open();

	            int benefitID;
                if (this.SelectedItem != null)
                {
					BenefitSelect b = (BenefitSelect) this.SelectedItem.Tag;
                    benefitID = b.BenefitID;
                }
                else
                {
                    // With no selection, the ID falls back to -1.
                    benefitID = -1;
                }

	            try
	            {
	            	Benefits.Delete(m_oConnection, benefitID);
	            }
	            finally
	            {
	                m_oConnection.Close();
	            }

				this.RemoveSelectedItemAndSelectNextItem();
                this.EnableDisableButtons();

                this.Changed = true;
            }
        }

		/// <summary>
		/// Handles both the Add TDRP button and its menu item; the dialog gets no benefit ID,
		/// unlike the edit path.
		/// </summary>
		private void btnAddTDRP_Click(object sender, System.EventArgs e)
		{
			frmTDRP dialog = new frmTDRP();

			dialog.ShowDialog(this, m_oConnection, m_oHelp);

			if (dialog.DialogResult == DialogResult.OK)
			{
				this.Requery();
				this.Changed = true;
			}
		}

        /// <summary>
        /// Add always opens the standard-benefit dialog; TDRP benefits are added through
        /// btnAddTDRP_Click.
        /// </summary>
        protected override void AddObject()
        {
			frmBenefitStandard dialog = new frmBenefitStandard();

			dialog.ShowDialog(this, m_oConnection, m_oHelp, m_tCurrency);

			if (dialog.DialogResult == DialogResult.OK)
			{
				this.Requery();
				this.Changed = true;
			}
        }

        protected override void EditObject()
        {
			if (this.SelectedItem != null)
			{
				BenefitSelect b = (BenefitSelect) this.SelectedItem.Tag;

				// The TDRP flag chooses the dialog, and only the standard dialog also receives the
				// currency.
				if (b.TDRP)
				{
					frmTDRP dialog = new frmTDRP();

					dialog.ShowDialog(this, m_oConnection, m_oHelp, b.BenefitID);

					if (dialog.DialogResult == DialogResult.OK)
					{
						this.Requery();
						this.Changed = true;
					}
				}
				else
				{
			   	    frmBenefitStandard dialog = new frmBenefitStandard();

	    		    dialog.ShowDialog(this, m_oConnection, m_oHelp, b.BenefitID, m_tCurrency);

				    if (dialog.DialogResult == DialogResult.OK)
				    {
					    this.Requery();
					    this.Changed = true;
				    }
				}
			}
        }
		#endregion
		
		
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
			this.colBenefit = new System.Windows.Forms.ColumnHeader();
			this.colGroupPolicyNumber = new System.Windows.Forms.ColumnHeader();
			this.colNote = new System.Windows.Forms.ColumnHeader();
			this.colType = new System.Windows.Forms.ColumnHeader();
			this.btnAddTDRP = new System.Windows.Forms.Button();
			this.mnuAddTDRP = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colBenefit,
																					  this.colType,
																					  this.colGroupPolicyNumber,
																					  this.colNote});
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = true;
			this.btnDelete.Location = new System.Drawing.Point(352, 96);
			this.btnDelete.TabIndex = 4;
			// 
			// btnEdit
			// 
			this.btnEdit.Enabled = true;
			this.btnEdit.Location = new System.Drawing.Point(352, 64);
			this.btnEdit.TabIndex = 3;
			// 
			// btnAdd
			// 
			this.btnAdd.Text = "Add&...";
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
			// colBenefit
			// 
			this.colBenefit.Text = "Benefit";
			this.colBenefit.Width = 180;
			// 
			// colGroupPolicyNumber
			// 
			this.colGroupPolicyNumber.Text = "Group Policy Number";
			this.colGroupPolicyNumber.Width = 180;
			// 
			// colNote
			// 
			this.colNote.Text = "Note";
			this.colNote.Width = 180;
			// 
			// colType
			// 
			this.colType.Text = "Type";
			this.colType.Width = 96;
			// 
			// btnAddTDRP
			// 
			this.btnAddTDRP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddTDRP.Location = new System.Drawing.Point(352, 32);
			this.btnAddTDRP.Name = "btnAddTDRP";
			this.btnAddTDRP.Size = new System.Drawing.Size(96, 24);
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
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
