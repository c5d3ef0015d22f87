/*
 * Shows the saved report templates that share the basis of one in-memory report, and lets the user
 * save that report over a chosen entry, rename or move an entry to another parent menu, or delete
 * it. Init supplies the shared Global and the report to save, and it must run before Requery.
 * Requery loads the database rows and appends placeholder rows: one for a new report, and one for
 * the default report when no row is flagged default. Placeholders carry Key Int32.MaxValue, which
 * decides whether saving inserts or updates and which buttons are enabled. Each database change is
 * announced through Global.Syncs.CustomReports, and a completed save raises Saved.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace GalneTec
{
	public class ctlCustomReports : PrisaTia.ctlAxDetail
	{		
		#region private fields
		private System.Windows.Forms.ColumnHeader colName;
		private System.Windows.Forms.ColumnHeader colMenu;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// The report whose settings are written when the user saves over an entry; its BasisID
		/// selects which templates are listed.
		/// </summary>
		private WellaRia.ReportTemplate4 m_oReportToSave;
		private System.ComponentModel.Container components = null;
		#endregion
		
		#region public fields
		/// <summary>
		/// Raised after EditObject completes a save, either directly for the default entry or when
		/// the menu dialog reports that it saved.
		/// </summary>
		public event System.EventHandler Saved;
		#endregion
		
		#region constructors and dispose
		public ctlCustomReports()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colMenu = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(352, 0);
			this.btnEdit.Text = "&Save Over...";
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(352, 32);
			this.btnAdd.Text = "&Rename...";
			// 
			// mnuAdd
			// 
			this.mnuAdd.Index = 1;
			this.mnuAdd.Text = "&Rename...";
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 0;
			this.mnuEdit.Text = "&Save Over...";
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colName,
																					  this.colMenu});
			this.lvItems.SelectedIndexChanged += new System.EventHandler(this.lvItems_SelectedIndexChanged);
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 240;
			// 
			// colMenu
			// 
			this.colMenu.Text = "Parent Menu";
			this.colMenu.Width = 180;
			// 
			// ctlCustomReports
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		   this.btnDelete,
																		   this.btnEdit,
																		   this.btnAdd,
																		   this.lvItems,
																		   this.panel1});
			this.Name = "ctlCustomReports";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#region functions
		/// <summary>
		/// Stores what Requery and the edit handlers read, so call it before the list is first
		/// filled.
		/// </summary>
		public void Init(Global global, ReportTemplate4 reportToSave)
		{
			m_oGlobal = global;
			m_oReportToSave = reportToSave;
		}

		public override void Requery()
		{
			// Requery also reads m_oReportToSave, so Init must already have run.
			Debug.AssertIfNull(m_oGlobal, "m_oGlobal");
			ReportTemplate4ListItem[] oFromDb;
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				oFromDb = ReportTemplates3.List(oConnection, m_oReportToSave.BasisID);
			}
			ArrayList oItems = new ArrayList(oFromDb);
			
			ReportTemplate4ListItem oNewListItem = new ReportTemplate4ListItem();
			oNewListItem.BasisID = m_oReportToSave.BasisID;
			oNewListItem.ParentMenuID = m_oReportToSave.GetDefaultParentMenuID();
			oNewListItem.Text = "(New " + m_oReportToSave.Basis + " Report)";
			// Int32.MaxValue marks an entry with no database row yet; InsertOrUpdateReportToSave
			// inserts for it and DeleteObject ignores it.
			oNewListItem.Key = Int32.MaxValue;
			oItems.Add(oNewListItem);
			
			bool bAlreadyHasDefault = false;
			// The new placeholder is not flagged Default, so only a database row can match here;
			// the first match is relabelled and the search stops.
			foreach (ReportTemplate4ListItem oListItem in oItems)
			{
				if (oListItem.Default)
				{
					oListItem.Text = "(Default " + m_oReportToSave.Basis + " Report)";
					bAlreadyHasDefault = true;
					break;
				}
			}
			// With no default row in the database, a second placeholder stands in for it, also
			// keyed Int32.MaxValue, so saving to it inserts a new row.
			if (! bAlreadyHasDefault)
			{
				oNewListItem = new ReportTemplate4ListItem();
				oNewListItem.BasisID = m_oReportToSave.BasisID;
				oNewListItem.ParentMenuID = m_oReportToSave.GetDefaultParentMenuID();
				oNewListItem.Text = "(Default " + m_oReportToSave.Basis + " Report)";
				oNewListItem.Key = Int32.MaxValue;
				oNewListItem.Default = true;
				oItems.Add(oNewListItem);
			}

			BeginRefreshingList(oItems.Count);
			try
			{
				foreach (ReportTemplate4ListItem oListItem in oItems)
				{
					// Stopping on Canceled leaves the remaining rows out, and the finally block
					// still ends the refresh.
					if (Canceled)
					{
                        break;
					}

					// Column order matches colName then colMenu as set up in InitializeComponent.
					ArrayList oColumns = new ArrayList(2);
					oColumns.Add(oListItem.Text);
					oColumns.Add(oListItem.ParentMenu);

					AddItem(oListItem, oColumns);
				}
			}
			finally
			{
				EndRefreshingList();
			}
		}

		protected override void EditObject()
		{
			// The menu dialog calls this delegate to do the save, so the insert or update runs
			// while the dialog is still open.
			VoidDelegate saveDelegate = new VoidDelegate(InsertOrUpdateReportToSave);
			ReportTemplate4ListItem oListItem = this.SelectedReport;
			bool bSaved = false;

			// The default entry skips the name and menu dialog; a yes/no confirmation is enough
			// because its saved name comes from the basis.
			if (oListItem.Default)
			{
				DialogResult result = StandardMsgs.Ask(this, 
					"Are you sure that you want to save these settings as the default " 
					+ m_oReportToSave.Basis + " Report?", "Confirm Save");
				if (result == DialogResult.Yes)
				{
					InsertOrUpdateReportToSave();
					bSaved = true;
				}
			}
			else
			{
				using(frmCustomReportMenu frm = new frmCustomReportMenu())
				{
					frm.ShowDialog(this, m_oGlobal, oListItem, saveDelegate);
					bSaved = frm.Saved;
				}
			}
			if (bSaved && Saved != null)
				Saved(this, new System.EventArgs());
		}

		private void InsertOrUpdateReportToSave()
		{
			ReportTemplate4ListItem oListItem = this.SelectedReport;
			// Default entries are named after the basis, others take the list text, which the menu
			// dialog may have changed.
			m_oReportToSave.Name = oListItem.Default ? oListItem.Basis : oListItem.Text;
			m_oReportToSave.Flags = oListItem.Flags;
			m_oReportToSave.ParentMenuID = oListItem.ParentMenuID;
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				// Placeholder rows are inserted and the new ID is kept on the report; real rows
				// overwrite the row with that key. Either way other views are told through Syncs.
				if (oListItem.Key == Int32.MaxValue)
				{
					m_oReportToSave.ReportID = m_oReportToSave.Insert(oConnection);
					m_oGlobal.Syncs.CustomReports.Requery(this, RequeryReasonEnum.Insert, m_oReportToSave);
				}
				else
				{
					m_oReportToSave.ReportID = oListItem.Key;
					m_oReportToSave.Update(oConnection);
					m_oGlobal.Syncs.CustomReports.Requery(this, RequeryReasonEnum.Update, m_oReportToSave);
				}
			}
		}

		/// <summary>
		/// Passed as the save delegate from AddObject, so the dialog writes the selected row's new
		/// name and parent menu straight to the database.
		/// </summary>
		private void UpdateNameMenuForSelectedReport()
		{
			ReportTemplate4ListItem oListItem = this.SelectedReport;
			using(SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				ReportTemplates3.RenameAndRelocate(oConnection, oListItem.Key, 
					oListItem.Text, oListItem.ParentMenuID);
			}
		}

		protected override void AddObject()
		{
			ListViewItem item = this.SelectedItem;
			ReportTemplate4ListItem oListItem = (ReportTemplate4ListItem)item.Tag;
			// Guard only; EnableDisableButtons keeps Rename disabled for these rows.
			if (oListItem.Key == Int32.MaxValue || oListItem.Default)
			{
				throw new ApplicationException(
					"Edit/Rename button should be disabled for new and default menu items.");
			}

			using (frmCustomReportMenu frm = new frmCustomReportMenu())
			{
				frm.ShowDialog(this, m_oGlobal, oListItem, 
					new VoidDelegate(this.UpdateNameMenuForSelectedReport));
			}
			// Refresh both visible columns from the list item, which the dialog edits in place.
			item.SubItems[0].Text = oListItem.Text;
			item.SubItems[1].Text = oListItem.ParentMenu;
			m_oGlobal.Syncs.CustomReports.Requery(this, RequeryReasonEnum.Update, oListItem);
		}

		protected override void DeleteObject()
		{
			ReportTemplate4ListItem oListItem = this.SelectedReport;
			// Placeholders have no row to delete, so nothing happens.
			if (oListItem.Key == Int32.MaxValue)
			{
				return;
			}
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				ReportTemplates3.Delete(oConnection, oListItem.Key);
			}
			// The row leaves the view only after the database delete returned, so a throwing
			// delete leaves the list as it was.
			RemoveSelectedItemAndSelectNextItem();
			m_oGlobal.Syncs.CustomReports.Requery(this, RequeryReasonEnum.Delete, oListItem);
		}

		private bool IsExistingReportSelected()
		{
			ReportTemplate4ListItem oListItem = this.SelectedReport;
			if (oListItem == null)
			{
				return false;
			}
			return oListItem.Key != Int32.MaxValue;
		}

		private bool IsDefaultSelected()
		{
			ReportTemplate4ListItem oListItem = this.SelectedReport;
			if (oListItem == null)
			{
				return false;
			}
			return oListItem.Default;
		}

		private void lvItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.EnableDisableButtons();
		}

		/// <summary>
		/// Save Over needs Write on an existing row and Create on a placeholder; Rename and Delete
		/// need an existing, non-default row plus Write or Delete. With an empty list, Save Over
		/// keeps whatever state it had.
		/// </summary>
		protected override void EnableDisableButtons()
		{
			bool bEdit = IsExistingReportSelected();
			if (bEdit)
			{
				btnEdit.Enabled = ((m_iPermission & ReadWriteCreateDeleteEnum.Write) != 0);
			}
			else if (! this.IsEmpty)
			{
				btnEdit.Enabled = ((m_iPermission & ReadWriteCreateDeleteEnum.Create) != 0);
			}

			if (bEdit)
			{
				bEdit = ! IsDefaultSelected();
			}

			btnAdd.Enabled = bEdit && ((m_iPermission & ReadWriteCreateDeleteEnum.Write) != 0);
			btnDelete.Enabled = bEdit && ((m_iPermission & ReadWriteCreateDeleteEnum.Delete) != 0);
		}

		/// <summary>
		/// Same rules as EnableDisableButtons, but the Rename and Delete menu entries are shown or
		/// hidden instead of enabled.
		/// </summary>
		protected override void EnableDisableMenuItems()
		{
			bool bEdit = IsExistingReportSelected();
			if (bEdit)
			{
				mnuEdit.Enabled = ((m_iPermission & ReadWriteCreateDeleteEnum.Write) != 0);
			}
			else if (! this.IsEmpty)
			{
				mnuEdit.Enabled = ((m_iPermission & ReadWriteCreateDeleteEnum.Create) != 0);
			}

			if (bEdit)
			{
				bEdit = ! IsDefaultSelected();
			}

			mnuAdd.Visible = bEdit && ((m_iPermission & ReadWriteCreateDeleteEnum.Write) != 0);
			mnuDelete.Visible = bEdit && ((m_iPermission & ReadWriteCreateDeleteEnum.Delete) != 0);
		}
		#endregion

		#region public properties
		/// <summary>
		/// The cast yields null when SelectedObject is null, which IsExistingReportSelected and
		/// IsDefaultSelected check for.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ReportTemplate4ListItem SelectedReport
		{
			get
			{
				return (ReportTemplate4ListItem)SelectedObject;
			}
		}
		#endregion
	}
}
