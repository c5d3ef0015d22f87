/*
 * Lists saved report templates in a list view and lets the user add, show, edit or delete them.
 * Init stores a closed connection and the MDI parent. Each database step opens that connection,
 * makes one ReportTemplates call and closes it in a finally block, so Init must run before Requery
 * or any button is used. AddObject and MyEdit open frmTabularReportFilter, keep its Template,
 * requery and hide the containing form when that dialog reports its refresh button was pressed.
 * EditObject loads the selected template directly and always hides the form, after which the host
 * reads the result through Template.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using ZenlaBex;

using System.Data;
using System.Data.SqlClient;


namespace PelreTia
{
	/// <summary>
	/// Summary description for ctlAxGridTemplate.
	/// </summary>
	public class ctlAxGridTemplate : ctlAxDetail
	{
		/// <summary>
		/// Kept closed between calls; every method that uses it opens it and closes it again in a
		/// finally block.
		/// </summary>
		private SqlConnection m_oConnection;
		private System.Windows.Forms.ColumnHeader oSavedTemplate;
		private System.Windows.Forms.Button btnPreview;
		private System.Windows.Forms.MenuItem mnuPreview;
		/// <summary>
		/// Null until the filter dialog or EditObject sets it; Template returns whatever was stored
		/// last.
		/// </summary>
		private ReportTemplate m_oReportTemplate;
		private Form m_oMDIParent;
		private System.ComponentModel.IContainer components = null;
		public ctlAxGridTemplate()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// This turns off the header.
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
		}

		/// <summary>
		/// The connection is used by every database step without a null check, and is expected
		/// closed because each step opens it.
		/// </summary>
		public void Init(SqlConnection closedConnection, Form mdiParent)
		{
			m_oMDIParent = mdiParent;
			m_oConnection = closedConnection;
		}

		public void Requery()
		{
			WelleFen.ListItem[] octlAxGridTemplates;
			m_oConnection.Open();
			try
			{
				octlAxGridTemplates = ReportTemplates.ListAsItems(m_oConnection);
			}
			finally
			{
				m_oConnection.Close();
			}
			// The list is filled only after the connection is closed, so a failure while filling
			// cannot leave it open.
			Requery(octlAxGridTemplates);
		}

		private void Requery(WelleFen.ListItem[] octlAxGridTemplates)
		{
			// The old position is reselected after the refill; with no selection (-1) the first
			// row is chosen instead, so index 3 stays 3 and -1 becomes 0.
			int iSelectedIndex = this.SelectedIndex;
			
			this.lvItems.Items.Clear();
			ListViewItem oItem;
			foreach(WelleFen.ListItem oListItem in octlAxGridTemplates)
			{
				oItem = this.lvItems.Items.Add(oListItem.Text);
				// Tag holds the template key, and the text is shown both as the item and as a
				// subitem.
				oItem.Tag = oListItem.Key;

				oItem.SubItems.Add(oListItem.Text);
			}
			this.SelectedIndex = (iSelectedIndex < 0 ? 0 : iSelectedIndex);
			EnableDisableButtons();
		}


		private void HandleClick(object sender, System.EventArgs e)
		{
			this.btnEdit.Enabled = true;
			// The row whose key is 1 cannot be deleted, so Delete is disabled for it; any other
			// row enables Delete.
			if (SelectedInt == 1)
			{
				this.btnDelete.Enabled = false;
			}
			else
			{
				this.btnDelete.Enabled = true;
			}
			this.btnPreview.Enabled = true;
		}

		protected override void AddObject()
		{
			frmTabularReportFilter FilterForm = new frmTabularReportFilter();
			FilterForm.ShowDialog(this,m_oMDIParent,m_oConnection,true);
			m_oReportTemplate = FilterForm.Template;
			// Requery runs whether or not the dialog saved anything, so the list shows any
			// template stored from within it.
			Requery();
			if (FilterForm.RefreshBtnClicked)
			{
				FilterForm.RefreshBtnClicked = false;
				HideParentForm();
			}
		}

		/// <summary>
		/// Throws ApplicationException unless the immediate parent is a Form; a control placed
		/// inside a panel also fails.
		/// </summary>
		private void HideParentForm()
		{
			Form oForm = this.Parent as Form;
			if (oForm == null)
			{
				throw new System.ApplicationException("ctlAxGridTemplate must be contained by a form.");
			}
			else
			{
				oForm.Hide();
			}
		}


		protected override void EditObject()
		{
			m_oConnection.Open();
			try
			{
				m_oReportTemplate = ReportTemplates.Select(m_oConnection,this.SelectedInt);
			}
			finally
			{
				m_oConnection.Close();
			}
			// No dialog is shown here; the form is hidden as soon as the template has loaded.
			HideParentForm();
		}

		protected override void EnableDisableMenuItems()
		{
			// The preview menu item is visible only while a row is selected.
			this.mnuPreview.Visible = (this.SelectedItem != null);
			base.EnableDisableMenuItems ();
		}

		protected override void DeleteObject()
		{
			// Nothing is deleted or refreshed if the user declines the confirmation.
			if (StandardMsgs.ConfirmDelete(this))
			{
				m_oConnection.Open();
				try
				{
					ReportTemplates.Delete(m_oConnection,this.SelectedInt);
				}
				finally
				{
					m_oConnection.Close();
				}
				// The row is removed locally instead of requerying the whole list.
				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons();
			}
		}

		protected override void EnableDisableButtons()
		{
			base.EnableDisableButtons ();
			// Enabled whenever the list has rows, even with none selected, which is why MyEdit
			// checks the selection itself.
			this.btnPreview.Enabled = (!this.IsEmpty);
		}

		private void PreviewObject(object sender, System.EventArgs e)
		{
			MyEdit();
		}

		private void MyEdit()
		{
			if(this.lvItems.SelectedItems.Count == 0)
			{
				StandardMsgs.Inform(this,"Nothing is selected. Select something and try again.","Nothing Selected");
				return;
			}
			
			frmTabularReportFilter FilterForm = new frmTabularReportFilter();
			// This overload passes the selected key, so the dialog opens the existing template
			// instead of a new one.
			FilterForm.ShowDialog(this,m_oMDIParent,m_oConnection,this.SelectedInt,true);
			m_oReportTemplate = FilterForm.Template;
			Requery();
			if (FilterForm.RefreshBtnClicked)
			{
				FilterForm.RefreshBtnClicked = false;
				HideParentForm();
			}
		}

		public ReportTemplate Template
		{
			get
			{
				return this.m_oReportTemplate;
			}
		}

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


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.oSavedTemplate = new System.Windows.Forms.ColumnHeader();
			this.btnPreview = new System.Windows.Forms.Button();
			this.mnuPreview = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.oSavedTemplate});
			this.lvItems.Click += new System.EventHandler(this.HandleClick);
			// 
			// btnEdit
			// 
			this.btnEdit.Text = "&Show...";
			// 
			// mnuItems
			// 
			this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuPreview});
			// 
			// mnuDelete
			// 
			this.mnuDelete.Index = 3;
			// 
			// oSavedTemplate
			// 
			this.oSavedTemplate.Text = "Custom View Templates";
			this.oSavedTemplate.Width = 320;
			// 
			// btnPreview
			// 
			this.btnPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPreview.Enabled = false;
			this.btnPreview.Location = new System.Drawing.Point(352, 96);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 4;
			this.btnPreview.Text = "&Edit...";
			this.btnPreview.Click += new System.EventHandler(this.PreviewObject);
			// 
			// mnuPreview
			// 
			this.mnuPreview.Index = 2;
			this.mnuPreview.Text = "&Preview...";
			// 
			// ctlAxGridTemplate
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.btnPreview});
			this.Name = "ctlAxGridTemplate";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
