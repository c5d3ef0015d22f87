/*
 * Shows projects in a list view, loading them through Projects.List with the current filter and
 * keeping the rows in step with other views through the shared ProjectSync channel. Init must run
 * before any reload, because it stores the Global that opens connections and subscribes the sync
 * handler. Changes raised elsewhere are applied to single rows when the item can be matched, and
 * otherwise trigger a full reload. Deletes made here update the list first and then notify the
 * other subscribers.
 */
using System;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using ApexOrgCtls;

namespace ApexProjectCtls
{
    public class ctlProjects : ctlAxDetail
    {
        private ColumnHeader colProject;
        private ColumnHeader colManager;
        private ColumnHeader colLocation;
        private ColumnHeader colActive;
        private ColumnHeader colNumber;
        private ColumnHeader colType;
        private ColumnHeader colWC;
        private Global m_oGlobal;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Starts as All and is replaced only by Requery(ProjectFilter), so every later reload
        /// reuses it, including reloads caused by sync messages.
        /// </summary>
        private ProjectFilter m_oFilter = ProjectFilter.All;

        public ctlProjects()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
       
        public void Init(Global global)
		{
			// Replaces the designer's "Project" heading with the company's own label for projects.
			colProject.Text = global.CompanySettings.ProjectLabel;
            m_oGlobal = global;
            m_oGlobal.Syncs.ProjectSync.Subscribe(false, new RequerySyncDelegate(Requery));

		}
		private void Requery(object sender, RequeryReasonEnum reason, IListItem item)
        {
            // Notifications this control raised itself are ignored, because DeleteObject has
            // already changed the list before it notifies.
            if (sender == this) return;
            
            // With no item to match, only a full reload can bring the list up to date.
            if (item == null) {
                Requery();
                return;
            }
            
            ProjectSelect project = item as ProjectSelect;
            ListViewItem lvitem;
            
            switch (reason) {
                
                case RequeryReasonEnum.Insert:
                
                    if (project == null) 
                    {
                        Requery();
                    } else 
                    {
                        base.AddItem(project);
                        EnableDisableButtons();
                        lvItems.Focus();
                    }
                    break;
                    
                case RequeryReasonEnum.Update:
                    
                    // A project that has no row here cannot be updated in place, so a full reload
                    // is done instead.
                    if (project == null || !m_oItemsHashedByID.Contains(item.Key))
                    {
                        Requery();
                        return;
                    }
                    base.UpdateItem(project);
                    break;
                    
                case RequeryReasonEnum.Delete:
                    
                    if (!m_oItemsHashedByID.Contains(item.Key))
                        Requery();
                    else
                    {
                        lvitem = (ListViewItem)m_oItemsHashedByID[item.Key];
                        // A key that is present but maps to no row also falls back to a full
                        // reload.
                        if (lvitem == null) Requery();
                        else
                        {
                            base.RemoveItemAndSelectNextItem(lvitem);
                            // Removing the key after the row keeps the lookup table matching the
                            // rows that are shown.
                            m_oItemsHashedByID.Remove(item.Key);
                            EnableDisableButtons();
                        }
                    }
                    break;
                    
                default:
                    Requery();
                    return;
            }
        }
        
        public void Requery(ProjectFilter filter)
		{
            m_oFilter = filter;
			Requery();
		}
        
		public override void Requery()
		{
			ProjectSelect[] projects;
			// The connection stays open only for the query and is disposed before the list is
			// refilled.
			using (var conn = m_oGlobal.OpenConnection()) {
				projects = Projects.List(conn, m_oFilter);
			}
			Requery(projects);
		}
		private void Requery(ProjectSelect[] projects)
		{
			// The seven property names become subitems in the order given, and the eight headings
			// cover the ProjectText column followed by those seven.
			base.FillItemsFromList(projects, typeof(ProjectSelect),
				"ProjectID", "ProjectText",
				new string[] {"Active" , "Number", "TerminalWorkCode", "Class", "Location", "DefaultTimeType", "Manager"}, 
				ListBoxFillOptionEnum.None,
				new string[] {"Project", "Active", "Number", "Terminal Work Code", "Class", "Location", "Time Type", "Manager"});
        }


        #region AbstractMethods

        protected override void AddObject() 
        {
			frmProject.ShowDialogForInsert(this, m_oGlobal);
		}
        
        protected override void EditObject() {
			using (frmProject frm = new frmProject())
            {
                frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
            }
        }

        protected override void DeleteObject() 
        {
            if (StandardMsgs.ConfirmDelete(this)) {
                
                ListViewItem lvitem = base.SelectedItem;
                    
                // The id and text are read before the row is removed, because the notification
                // sent afterwards needs both.
                int projectId = (int)(lvitem.Tag);
                string sProject = lvitem.Text;
				using (var conn = m_oGlobal.OpenConnection())
				{
					Projects.Delete(conn, projectId);
				}
				
				base.RemoveSelectedItemAndSelectNextItem();
                EnableDisableButtons();
                
                m_oItemsHashedByID.Remove(projectId);
                // Passing this as sender makes this control's own handler return at once, so the
                // delete is not applied twice.
                m_oGlobal.Syncs.ProjectSync.Requery(this, RequeryReasonEnum.Delete, new ListItem (sProject, projectId));
            }
        }

        #endregion


        #region WindowsFormDesigner
        
        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(m_oGlobal != null) m_oGlobal.Syncs.ProjectSync.Unsubscribe(new RequerySyncDelegate(Requery));
                if(components != null) components.Dispose();
            }
            base.Dispose (disposing);
        }
            #endregion
        #endregion


        #region WindowsFormDesigner

        private void InitializeComponent()
        {
            this.colProject = new System.Windows.Forms.ColumnHeader();
            this.colManager = new System.Windows.Forms.ColumnHeader();
            this.colLocation = new System.Windows.Forms.ColumnHeader();
            this.colActive = new System.Windows.Forms.ColumnHeader();
            this.colNumber = new System.Windows.Forms.ColumnHeader();
            this.colType = new System.Windows.Forms.ColumnHeader();
            this.colWC = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colProject,
            this.colActive,
            this.colNumber,
            this.colLocation,
            this.colType,
            this.colManager,
            this.colWC});
            // 
            // colProject
            // 
            this.colProject.Text = "Project";
            this.colProject.Width = 180;
            // 
            // colManager
            // 
            this.colManager.Text = "Manager";
            this.colManager.Width = 180;
            // 
            // colLocation
            // 
            this.colLocation.Text = "Location";
            this.colLocation.Width = 180;
            // 
            // colActive
            // 
            this.colActive.Text = "Status";
            // 
            // colNumber
            // 
            this.colNumber.Text = "Number";
            // 
            // colType
            // 
            this.colType.Text = "Default Time Type";
            this.colType.Width = 120;
            // 
            // colWC
            // 
            this.colWC.Text = "Work Code";
            this.colWC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.colWC.Width = 90;
            // 
            // ctlProjects
            // 
            this.Controls.Add(this.lnkRefreshing);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.lvItems);
            this.Controls.Add(this.panel1);
            this.Name = "ctlProjects";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
	}
}
