/*
 * Edits a tabular report template in a modal dialog: which reportable people fields the report
 * shows, and which employees it covers. Employees are chosen either by one organisational
 * criterion (simple mode) or by an explicit list of person IDs (advanced mode), both through the
 * embedded filter control. A ShowDialog overload sets up the buttons and template ID, then Init
 * loads the field list and the template and fills the controls. Edits in either control go through
 * HandleDirty, which enables saving. Save, SaveAs, Rename and Delete each open and close the one
 * stored connection, and inserts and updates run in a transaction. Preview and Refresh rebuild
 * m_ReportTemplate from the UI without writing to the database.
 */
#region Using Directive
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using System.Collections;
using WelleFen;
using WellaRia;
using SelriVel;
using PrisaTia;

#endregion

namespace ZenlaBex
{
    /// <summary>
    /// Summary description for frmTabularReportFilter.
    /// </summary>
    public class frmTabularReportFilter : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnPreview;
        private ZenlaBex.ctlAdvancedFilter ctlAdvancedFilter1;
        private System.Data.SqlClient.SqlConnection m_oConnection;
        private System.Windows.Forms.Button btnRename;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnSaveAs;
        private System.Windows.Forms.CheckedListBox clbFields;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        // array of fields that being selected to view
        private System.Collections.ArrayList m_arrayField = new ArrayList();
        /// <summary>
        /// Stays null for a new template until SaveAs stores the inserted ID. IsNull is what
        /// decides whether Init loads or creates a template, whether Save can be enabled, and
        /// whether closing saves through SaveAs or Save.
        /// </summary>
        private WelleFen.NullableID m_oTemplateID = new NullableID(); 
        /// <summary>
        /// Set by HandleDirty and cleared by Init, Save and SaveAs. The Closing handler reads it
        /// together with the filter control's own Dirty flag.
        /// </summary>
        private bool dirty = false;
        /// <summary>
        /// Copy of the refreshGrid argument; it only decides whether the Refresh Grid button is
        /// shown and enabled.
        /// </summary>
        private bool RefreshGrid = false;
        /// <summary>
        /// Set to true only by btnRefresh_Click just before closing, so a caller can test
        /// RefreshBtnClicked after ShowDialog returns and then use Template.
        /// </summary>
        private bool BtnRefreshGrid = false;

        /// <summary>
        /// Summary Description - adding this for properties to be accessed outside
        /// </summary>
        public bool Saved;
        /// <summary>
        /// Exposes the embedded filter control so a caller can read its state after the dialog has
        /// closed.
        /// </summary>
        public ZenlaBex.ctlAdvancedFilter GetAdvancedFilter
        {
            get
            {
                return this.ctlAdvancedFilter1;
            }
        }

        /// <summary>
        /// Reports whether the dialog was closed through the Refresh Grid button.
        /// </summary>
        public bool RefreshBtnClicked
        {
            get
            {
                return this.BtnRefreshGrid;
            }
            set
            {
                this.BtnRefreshGrid = value;
            }
        }

        //this property will tell the form what fields the user has clicked on. this is used to sign up the
        // formatting method to handle the correct fields
        private System.Collections.ArrayList CheckedFieldIDs 
        {
            // Builds a new list on every read from the items checked at that moment; nothing is
            // cached.
            get 
            {
                ArrayList arrayList=new ArrayList();
                foreach(WelleFen.ListItem item in clbFields.CheckedItems)
                {
                    // Each ListItem key becomes a boxed PeopleFieldEnum value, so the list holds
                    // enum values of the same kind Init looks up in the template's FieldIDs.
                    arrayList.Add(Enum.ToObject(typeof(WellaRia.PeopleFieldEnum),item.Key));
                }
                return arrayList;
            }
            set 
            {
            }
        }

        // this property returns the ReportTemplate that this form represents - selected template
        public WellaRia.ReportTemplate Template 
        {
            // After Preview or Refresh this is a fresh object built from the current UI, so the
            // caller sees the selections even when they were never saved.
            get
            {
                return this.m_ReportTemplate;
            }
        }
        // this private variable holds the type of report template created by create new template menu
        private WellaRia.ReportTemplate m_ReportTemplate;


        //Constructor
        public frmTabularReportFilter()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        //shows this form in a modal dialog for an existing report template
        public void ShowDialog(IWin32Window owner, Form mdiParent, SqlConnection closedConnection, int templateID, bool refreshGrid)
        {
            // enabling Rename btn
            this.btnRename.Enabled = true;
            // The ID must be set before Init, because Init loads the template by this ID when it
            // is not null.
            this.m_oTemplateID.ID = templateID;
            RefreshGrid = refreshGrid;
            
            if (RefreshGrid)
            {
                btnRefresh.Visible = true;
                btnRefresh.Enabled = true;
            }
            else
            {
                btnRefresh.Visible = false;
                btnRefresh.Enabled = false;
            }

            // Deleting is not offered for the template with ID 1.
            if (this.m_oTemplateID.ID == 1)
            {
                btnDelete.Enabled = false;
            }

            this.Saved = false; 
            Init(closedConnection);
            // Runs after Init because the template name it appends is only known once Init has
            // loaded the template.
            this.Text = Text + " - " + this.m_ReportTemplate.Template;
            // Calls the base Form.ShowDialog(IWin32Window), not this overload, and blocks until
            // the form closes.
            this.ShowDialog(owner);
        }

        /// <summary>
        /// Overload for a new template: m_oTemplateID stays null, so Init creates an empty
        /// ReportTemplate. Save and Save As stay disabled until the first edit reaches HandleDirty,
        /// and Rename keeps its disabled designer state.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Form mdiParent, SqlConnection closedConnection, bool refreshGrid)
        {
            btnDelete.Enabled = false;
            btnSave.Enabled = false;
            btnSaveAs.Enabled = false;

            RefreshGrid = refreshGrid;

            if (RefreshGrid)
            {
                btnRefresh.Visible = true;
                btnRefresh.Enabled = true;
            }
            else
            {
                btnRefresh.Visible = false;
                btnRefresh.Enabled = false;
            }

            this.Saved = false;
            this.Init(closedConnection);
            this.ShowDialog(owner);            
        }

        /// <summary>
        /// this method initializes the values of the controls in the UI.
        /// </summary>
        /// <param name="closedConnection"></param>
        private void Init(SqlConnection closedConnection)
        {
            // The connection is stored for every later handler, and each one opens and closes it
            // around its own work.
            this.m_oConnection = closedConnection;
            // clear the items in the check box list
            this.clbFields.Items.Clear();

            //set the listbox to multicolumn 
            this.clbFields.MultiColumn=true;

            //set the column width
            this.clbFields.ColumnWidth=230;

            //make the check box check on click rather than double click
            this.clbFields.CheckOnClick=true;

            ListItem[] listArray = null;

            //get the list of primary keys - key field is the primary key index for the PeopleField enum
            this.m_oConnection.Open();
            try
            {
                // Runs while the connection is open; the key of each returned item is later cast
                // to PeopleFieldEnum.
                listArray = WellaRia.People.ListReportableFields(this.m_oConnection); 

                if (m_oTemplateID.IsNull)     
                {
                    this.m_ReportTemplate=new WellaRia.ReportTemplate();
                }
                else
                {
                    // closedConnection is the same object as m_oConnection, so it is already open
                    // when Select receives it.
                    this.m_ReportTemplate=WellaRia.ReportTemplates.Select(closedConnection,m_oTemplateID.ID /*This parameter is passed by the calling function*/);
                }
            }
            finally
            {
                // Closed in finally so a failed load does not leave the connection open; the
                // filter control below receives it closed.
                this.m_oConnection.Close(); 
            }

            //update the advanced filter according to the advanced mode state
            if(m_ReportTemplate is WellaRia.ReportTemplateAdvanced)
            {
                // An advanced template reopens with the person IDs it saved checked in the filter
                // control.
                this.ctlAdvancedFilter1.Init(this.m_oConnection,((WellaRia.ReportTemplateAdvanced)m_ReportTemplate).PersonIDs); 
            }
            else
            {
                // A saved simple template reopens on the organisational criterion it stored; a new
                // one, or one that stored none, on the active employees.
                SelriVel.OrgFilterOptionEnum option = SelriVel.OrgFilterOptionEnum.ActiveEmployeesOnly;
                NullableInt id = new NullableInt();
                // The checks run in a fixed order, so the first non-null criterion wins. For
                // example, a template with both DepartmentID and ShiftID set reopens on
                // Departments with the department ID.
                if (!m_ReportTemplate.ManagerID.IsNull) { option = SelriVel.OrgFilterOptionEnum.Managers; id = m_ReportTemplate.ManagerID; }
                else if (!m_ReportTemplate.DepartmentID.IsNull) { option = SelriVel.OrgFilterOptionEnum.Departments; id = m_ReportTemplate.DepartmentID; }
                else if (!m_ReportTemplate.DivisionID.IsNull) { option = SelriVel.OrgFilterOptionEnum.Divisions; id = m_ReportTemplate.DivisionID; }
                else if (!m_ReportTemplate.LocationID.IsNull) { option = SelriVel.OrgFilterOptionEnum.Locations; id = m_ReportTemplate.LocationID; }
                else if (!m_ReportTemplate.ShiftID.IsNull) { option = SelriVel.OrgFilterOptionEnum.Shifts; id = m_ReportTemplate.ShiftID; }
                // When no criterion was stored, 0 is passed along with ActiveEmployeesOnly.
                this.ctlAdvancedFilter1.Init( m_oConnection, option, id.IsNull ? 0 : id.ID); 
            }

            // Must follow the filter control's Init, since the panel is placed below the control's
            // current bottom edge.
            ResizeCtls();

            //add all the fields
            foreach(WelleFen.ListItem item in listArray) 
            {
                // A field is checked when the template's FieldIDs contains its enum value; the
                // dirty flags are reset afterwards, so filling the controls does not count as a
                // user edit.
                this.clbFields.Items.Add(item,m_ReportTemplate.FieldIDs.Contains((WellaRia.PeopleFieldEnum)item.Key));
            }

            //clear the dirty flag
            this.dirty=false;

            //clear the advanced filter dirty flag
            this.ctlAdvancedFilter1.Dirty=false;

            //disable save button
            this.btnSave.Enabled=false;
        }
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.ctlAdvancedFilter1 = new ZenlaBex.ctlAdvancedFilter();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.clbFields = new System.Windows.Forms.CheckedListBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(640, 248);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 24);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "&Close";
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(416, 248);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(112, 24);
            this.btnPreview.TabIndex = 6;
            this.btnPreview.Text = "Re&port...";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // ctlAdvancedFilter1
            // 
            this.ctlAdvancedFilter1.AdvancedMode = false;
            this.ctlAdvancedFilter1.Location = new System.Drawing.Point(8, 8);
            this.ctlAdvancedFilter1.Name = "ctlAdvancedFilter1";
            this.ctlAdvancedFilter1.Size = new System.Drawing.Size(424, 24);
            this.ctlAdvancedFilter1.TabIndex = 0;
            this.ctlAdvancedFilter1.DirtyRaised += new System.EventHandler(this.HandleDirty);
            this.ctlAdvancedFilter1.Toggeled += new System.EventHandler(this.ctlAdvancedFilter1_Toggeled);
            // 
            // btnRename
            // 
            this.btnRename.Enabled = false;
            this.btnRename.Location = new System.Drawing.Point(312, 248);
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(96, 24);
            this.btnRename.TabIndex = 5;
            this.btnRename.Text = "Re&name";
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(208, 248);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(96, 24);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "&Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(0, 248);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(96, 24);
            this.btnDelete.TabIndex = 2;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click_1);
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Location = new System.Drawing.Point(104, 248);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(96, 24);
            this.btnSaveAs.TabIndex = 3;
            this.btnSaveAs.Text = "Save &As...";
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // clbFields
            // 
            this.clbFields.IntegralHeight = false;
            this.clbFields.Location = new System.Drawing.Point(0, 16);
            this.clbFields.Name = "clbFields";
            this.clbFields.Size = new System.Drawing.Size(736, 224);
            this.clbFields.TabIndex = 1;
            this.clbFields.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.HandleDirty);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Enabled = false;
            this.btnRefresh.Location = new System.Drawing.Point(536, 248);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(96, 24);
            this.btnRefresh.TabIndex = 7;
            this.btnRefresh.Text = "&Refresh Grid";
            this.btnRefresh.Visible = false;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.label2,
            this.btnDelete,
            this.btnPreview,
            this.clbFields,
            this.btnRefresh,
            this.btnSave,
            this.btnSaveAs,
            this.btnRename,
            this.btnClose});
            this.panel1.Location = new System.Drawing.Point(8, 40);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(736, 272);
            this.panel1.TabIndex = 25;
            // 
            // label2
            // 
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(312, 16);
            this.label2.TabIndex = 25;
            this.label2.Text = "Show the Checked Fields";
            // 
            // frmTabularReportFilter
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(754, 320);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.panel1,
            this.ctlAdvancedFilter1});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTabularReportFilter";
            this.ShowInTaskbar = false;
            this.Text = "Tabular Report Filter";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmTabularReportFilter_Closing);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Needs at least one checked field. It then copies the UI into m_ReportTemplate, runs the
        /// report, closes this dialog and shows the report in a viewer under the MDI parent.
        /// </summary>
        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            bool isAdvancedMode = false;
            if (this.clbFields.CheckedItems.Count<1) 
            {
                MessageBox.Show("You must select at least one field.","No fields selected");
                return;
            }

            //clear the arraylist
            m_arrayField.Clear(); 
            // grab the items as they were structured
            m_arrayField.AddRange(this.clbFields.CheckedItems); 

            // Generate report form object
            CustomTabularReport oRpt = new CustomTabularReport();

            // Must run before oRpt.Run so the report uses the on-screen selections, including
            // unsaved ones.
            PreviewReportOrRefreshGridWithoutSave();
            
            // The connection is closed at this point; it is passed as it stands.
            oRpt.Run(this.m_oConnection, m_ReportTemplate);

            if (isAdvancedMode == false)
            {
                //Create form object to show report in viewer
                Form parent = WelleFen.WindowUtilities.GetMDIParent((Control) this);

                // The MDI parent is read before closing. Closing raises the Closing handler, which
                // may ask to save before the viewer opens.
                this.Close();

                frmReportViewer oRepView = new frmReportViewer();
                oRepView.Show(parent, oRpt);
            }
            else
            {
                if (this.ctlAdvancedFilter1.AdvancedMode)
                {
                    MessageBox.Show("Please select employee first!", "No employee selected");
                    return;
                }
                else
                {
                    MessageBox.Show("No employee matches the selected criteria. Please select another criteria!", "No employee found");
                }
            }
        }

        /// <summary>
        /// Repeats while SaveAs returns false, which happens only when OK is pressed with an empty
        /// name; Cancel ends the loop.
        /// </summary>
        private void btnSaveAs_Click(object sender, System.EventArgs e)
        {
            while (!SaveAs()) {}
        }

        /// <summary>
        /// Always inserts a new template row, even when an existing template is loaded, and then
        /// switches the form to the new ID. It returns false only for an empty name and true on
        /// cancel or success.
        /// </summary>
        private bool SaveAs()
        {
            int iReportTemplateID = 0;
            frmSaveTemplate fromSave = new frmSaveTemplate();
            fromSave.ShowDialog(this);
            if (fromSave.DialogResult == DialogResult.OK)
            {
                // save as returns an int value of the report template's id. this value we set to the 
                // m_oTemplateID variable. this will allow further saving of the template 
                string Name = fromSave.Value;
                if (Name == "")
                {
                    MessageBox.Show("Please enter the name for the Report Template", "Error");                    
                    return false;
                }
            
                this.m_oConnection.Open();
                try
                {
                    // If the insert fails, a rollback is attempted and any rollback error is
                    // swallowed, so the insert's exception is the one rethrown; the outer finally
                    // still closes the connection.
                    SqlTransaction oTran = this.m_oConnection.BeginTransaction();
                    try
                    {
                        if (this.ctlAdvancedFilter1.AdvancedMode)
                        {
                            WellaRia.ReportTemplateAdvanced AdvancedTemplate = new WellaRia.ReportTemplateAdvanced();

                            this.FillReportAdvanced(AdvancedTemplate, Name);
                            this.m_ReportTemplate = AdvancedTemplate;

                            // INSERT a new template  Note: the report id returned is of a template
                            iReportTemplateID = WellaRia.ReportTemplates.Insert(oTran, AdvancedTemplate);
                        }
                        else
                        {
                            WellaRia.ReportTemplate SimpleTemplate = new WellaRia.ReportTemplate();

                            this.FillReportSimple(SimpleTemplate, Name);
                            this.m_ReportTemplate = SimpleTemplate;

                            // INSERT a new template  Note: the report id returned is of a template
                            iReportTemplateID = WellaRia.ReportTemplates.Insert(oTran, SimpleTemplate);
                        }
                    }
                    catch
                    {
                        try 
                        {
                            oTran.Rollback();
                        }
                        catch
                        {
                            // This is intentional
                        }
                        throw;
                    }
                    // The buttons, flags and ID below are updated only after a successful commit.
                    oTran.Commit();

                
                    //enable the save/delete button, because we finished saving
                    this.btnDelete.Enabled=true;
                    this.btnRename.Enabled=true;

                    //reset dirty
                    this.dirty=false;

                    // reset the advanced dirty
                    this.ctlAdvancedFilter1.Dirty=false;

                    // set the type of the report to the value newly created
                    // into the templateID variable
                    this.m_oTemplateID.ID = iReportTemplateID;
                    this.m_ReportTemplate.Template=Name;

                    Saved=true; 

                    // change the title to reflect the name of the new template
                    this.Text = "Tabular Report Filter" + " - " + this.m_ReportTemplate.Template;
                }
                finally
                {
                    this.m_oConnection.Close();
                }
            }

            return true;
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            Save();
        }

        /// <summary>
        /// Builds a fresh template from the UI under the current name and updates the row with
        /// m_oTemplateID.ID; m_ReportTemplate itself is not replaced. Callers reach it only when
        /// the ID is set.
        /// </summary>
        private void Save()
        {
            this.m_oConnection.Open();
            try
            {
                SqlTransaction oTran = this.m_oConnection.BeginTransaction();
                try
                {
                    if (this.ctlAdvancedFilter1.AdvancedMode)
                    {
                        WellaRia.ReportTemplateAdvanced AdvancedTemplate = new WellaRia.ReportTemplateAdvanced();
                        this.FillReportAdvanced(AdvancedTemplate, this.m_ReportTemplate.Template);

                        WellaRia.ReportTemplates.Update(oTran, AdvancedTemplate, this.m_oTemplateID.ID);
                    }
                    else
                    {
                        WellaRia.ReportTemplate SimpleTemplate = new WellaRia.ReportTemplate();
                        this.FillReportSimple(SimpleTemplate, this.m_ReportTemplate.Template);

                        WellaRia.ReportTemplates.Update(oTran, SimpleTemplate, this.m_oTemplateID.ID);
                    }
                }
                catch
                {
                    try 
                    {
                        oTran.Rollback();
                    }
                    catch
                    {
                        // This is intentional
                    }
                    throw;
                }
                oTran.Commit();
            }
            finally
            {
                this.m_oConnection.Close();
            }

            // Reached only after a commit; an exception leaves the dirty flags and the Save button
            // unchanged.
            this.Saved=true; 

            //reset dirty
            this.dirty=false;

            // reset the advanced dirty
            this.ctlAdvancedFilter1.Dirty=false;

            //disable save
            this.btnSave.Enabled=false;
        }
        // fills an instance of Advanced Template with selected options from UI
        private void FillReportAdvanced(WellaRia.ReportTemplateAdvanced oRepTemp, string templateName)
        {
            oRepTemp.Template = templateName;
            
            oRepTemp.PersonIDs=this.ctlAdvancedFilter1.GetCheckedEmployeeIDs();

            // Every organisational criterion is cleared, so an advanced template selects employees
            // only through PersonIDs.
            oRepTemp.NoManager = false;
            oRepTemp.ManagerID = new NullableID();
            oRepTemp.DepartmentID = new NullableID();
            oRepTemp.DivisionID = new NullableID();
            oRepTemp.ShiftID = new NullableID();
            oRepTemp.LocationID = new NullableID();

            oRepTemp.FieldIDs = this.CheckedFieldIDs; 
        }

        // fills an instance of "Template" with selected options from UI
        private void FillReportSimple(WellaRia.ReportTemplate oRepTemp, string templateName)
        {
            // The simple filter's organisational criteria are copied field by field, and PersonIDs
            // is not set here.
            WellaRia.EmployeeOrgFilter oEmpFilter = this.ctlAdvancedFilter1.GetSimpleFilter();
            oRepTemp.Template = templateName;            
            oRepTemp.NoManager = oEmpFilter.NoManager;
            oRepTemp.ManagerID = oEmpFilter.ManagerID;
            oRepTemp.DepartmentID = oEmpFilter.DepartmentID;
            oRepTemp.DivisionID = oEmpFilter.DivisionID;
            oRepTemp.ShiftID = oEmpFilter.ShiftID;
            oRepTemp.LocationID = oEmpFilter.LocationID;

            oRepTemp.FieldIDs = this.CheckedFieldIDs; 
        }

        private void btnDelete_Click_1(object sender, System.EventArgs e)
        {
            // After confirmation the row is deleted by ID and the dialog closes.
            if (PrisaTia.StandardMsgs.ConfirmDelete(this))
            {
                this.m_oConnection.Open();
                try
                {
                    // delete the report template
                    WellaRia.ReportTemplates.Delete(m_oConnection, this.m_oTemplateID.ID);
                }
                finally
                {
                    this.m_oConnection.Close();
                }
                this.Close();
            }
        }

        /// <summary>
        /// Two overloads let the same logic handle the filter control's EventHandler event and the
        /// list's ItemCheck event.
        /// </summary>
        private void HandleDirty(object sender, EventArgs e)
        {
            HandleDirty();
        }

        private void HandleDirty(object sender, ItemCheckEventArgs e)
        {
            HandleDirty();
        }

        private void HandleDirty()
        {
            // Save is enabled only for a template that already has an ID; Save As is always
            // enabled.
            this.btnSave.Enabled = !(m_oTemplateID.IsNull);
            this.btnSaveAs.Enabled = true;

            this.dirty = true;
        }

        private void frmTabularReportFilter_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Asks only when either this form or the filter control has unsaved changes. Any
            // answer other than Yes closes without saving, and no branch cancels the close.
            if (this.dirty || ctlAdvancedFilter1.Dirty)
            {
                if (PrisaTia.StandardMsgs.Ask(null,"Do you want to save the changes you made in the current report template?", "Save changes?") == DialogResult.Yes)
                {
                    if (m_oTemplateID.IsNull)
                    {
                        // A new template has no row to update, so it loops on SaveAs until a name
                        // is given or the name dialog is cancelled.
                        while (!SaveAs()) {}
                        return;
                    }
                    Save();
                }
            }
        }

        /// <summary>
        /// Loops until a non-empty name is given or the dialog is cancelled, filling the dialog
        /// with the current name each time.
        /// </summary>
        private void btnRename_Click(object sender, System.EventArgs e)
        {
            frmSaveTemplate fromSaveTemplate = new frmSaveTemplate();
            
            string Name = "";
            while (Name == "")
            {
                fromSaveTemplate.Value = m_ReportTemplate.Template;

                fromSaveTemplate.ShowDialog(this);
                if (fromSaveTemplate.DialogResult != DialogResult.OK)
                {
                    return;
                }

                Name = fromSaveTemplate.Value;
                if (Name == "")
                {
                    MessageBox.Show("Please enter the name for the Report Template", "Error");
                }
                else
                {
                    // Change the template in the current Template, and rename it
                    m_ReportTemplate.Template = Name;
                    // Save writes the whole current UI state under the new name, so pending field
                    // and filter edits are saved along with the rename.
                    Save();
                    this.btnSave.Enabled = false;

                    // change the title to reflect the name of the new template
                    this.Text = "Tabular Report Filter" + " - " + this.m_ReportTemplate.Template;
                }

            }


        }

        /// <summary>
        /// The filter control can change its height when toggled, so the panel and the form are
        /// laid out again.
        /// </summary>
        private void ctlAdvancedFilter1_Toggeled(object sender, System.EventArgs e)
        {
            this.ResizeCtls();
        }


        private void ResizeCtls()
        {
            // With the designer's layout the control's bottom is 8 + 24 = 32, so the panel top
            // becomes 40. The client size is then (744 + 8, 312 + 8) = (752, 320).
            this.panel1.Top = this.ctlAdvancedFilter1.Bottom + 8;

            // resize the form
            this.ClientSize = new System.Drawing.Size(
                this.panel1.Right + 8, this.panel1.Bottom + 8);
        }

        /// <summary>
        /// Copies the UI into m_ReportTemplate without saving, marks the refresh and closes, so the
        /// Closing handler may still ask to save.
        /// </summary>
        private void btnRefresh_Click(object sender, System.EventArgs e)
        {
            PreviewReportOrRefreshGridWithoutSave();
            this.BtnRefreshGrid = true;
            this.Close();
        }

        /// <summary>
        /// Makes a new template of the type that matches the current mode, keeping the current name
        /// and taking fields and filter from the UI. It does not touch the database.
        /// </summary>
        private void PreviewReportOrRefreshGridWithoutSave()
        {
            if (this.ctlAdvancedFilter1.AdvancedMode)
            {
                WellaRia.ReportTemplateAdvanced AdvancedTemplate = new WellaRia.ReportTemplateAdvanced();
                this.FillReportAdvanced(AdvancedTemplate, m_ReportTemplate.Template);   
                m_ReportTemplate = AdvancedTemplate;
            }
            else
            {
                WellaRia.ReportTemplate SimpleTemplate = new WellaRia.ReportTemplate();
                this.FillReportSimple(SimpleTemplate, this.m_ReportTemplate.Template);    
                m_ReportTemplate = SimpleTemplate;
            }
        }
    }
}
