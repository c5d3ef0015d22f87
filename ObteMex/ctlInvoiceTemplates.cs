using System;
using System.Windows.Forms;
using System.ComponentModel;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using System.Data.SqlClient;
using System.Collections;

namespace ObteMex
{
	/// <summary>
	/// Summary description for ctlInvoiceTemplates.
	/// </summary>
	public class ctlInvoiceTemplates : ctlAxDetail
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private Global m_oGlobal;
		public bool Changed;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.MenuItem mnuMoveUp;
		private System.Windows.Forms.MenuItem mnuMoveDown;

		public ctlInvoiceTemplates()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Standard initialization function.
		/// </summary>
		public void Init(Global global)
		{
			m_oGlobal = global; // this global is the same as used to instantiate this control in the container
		}
	
		/// <summary>
		/// Standard requery action.
		/// </summary>
		public override void Requery()
		{
			InvoiceTemplateX[] rgO;
			using(SqlConnection oConn = m_oGlobal.OpenConnection())
				rgO = InvoiceTemplates.List(oConn);
			// Each BeginRefreshingList must be matched by EndRefreshingList. The finally block
			// ensures the list leaves its refreshing state even if AddItem throws or the loop
			// stops on Canceled.
			BeginRefreshingList(rgO.Length);
			try
			{
				foreach (InvoiceTemplateX item in rgO)
				{
					// Cancelling leaves a partial list, holding only the templates added so far.
					if(Canceled)
						break;
					ArrayList vals = new ArrayList(1);
					vals.Add(item.Template);
					// TemplateID is stored as the item's integer value. EditObject and
					// DeleteObject pass SelectedInt back as the template ID.
					AddItem(item, vals, item.TemplateID);
				}
			}
			finally
			{
				EndRefreshingList();
			}
		}

		/// <summary>
		/// Add a new invoice template through the standard dialog.
		/// </summary>
		protected override void AddObject()
		{
			bool bSaved;
			using(frmInvoiceTemplate frm = new frmInvoiceTemplate())
			{
				frm.ShowDialogForInsert(this, m_oGlobal);
				// Saved is read before the using block disposes the form.
				bSaved = frm.Saved;
			}
			// A dialog that was not saved leaves the list and Changed untouched.
			if(bSaved)
			{
				Requery();
				Changed = true;
			}
		}

		/// <summary>
		/// Edit the selected invoice template through the standard dialog.
		/// </summary>
		protected override void EditObject()
		{
			bool bSaved;
			using(frmInvoiceTemplate frm = new frmInvoiceTemplate())
			{
				frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
				bSaved = frm.Saved;
			}
			if(bSaved)
			{
				Requery();
				Changed = true;
			}
		}

		/// <summary>
		/// Standard delete.  Confirms then deletes and removes the item from the list.
		/// </summary>
		protected override void DeleteObject()
		{
			if(StandardMsgs.ConfirmDelete(this))
			{
				using(SqlConnection oConn = m_oGlobal.OpenConnection())
					InvoiceTemplates.Delete(oConn, SelectedInt);
				// The item is removed locally instead of requerying. Changed tells the container
				// that templates were altered.
				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons();
				Changed = true;
			}
		}

		#region Component Designer generated code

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.mnuMoveUp = new System.Windows.Forms.MenuItem();
			this.mnuMoveDown = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mnuItems
			// 
			this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuMoveUp,
																					 this.mnuMoveDown});
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1});
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Template";
			this.columnHeader1.Width = 240;
			// 
			// mnuMoveUp
			// 
			this.mnuMoveUp.Index = 3;
			this.mnuMoveUp.Text = "Move &Up..";
			// 
			// mnuMoveDown
			// 
			this.mnuMoveDown.Index = 4;
			this.mnuMoveDown.Text = "Move &Down...";
			// 
			// ctlInvoiceTemplates
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.panel1});
			this.Name = "ctlInvoiceTemplates";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
