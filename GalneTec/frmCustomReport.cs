/*
 * Edits a custom spreadsheet report template: its title, employee filter, and chosen columns with
 * their sort order. A caller opens the form through ShowDialogForInsert or ShowDialogForUpdate.
 * Each checks the server version and the user's permission on custom reports, builds the
 * selectable columns from the people-grid fields plus any custom fields, loads the template into
 * the controls and shows the form modally. Any control change enables Save, and Save writes the
 * template back, inserting while no template ID is held and updating afterwards. Closing the form
 * or switching templates through the load list asks whether to save pending changes, and Changed
 * makes the caller requery the spreadsheets.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace GalneTec
{
	public class frmCustomReport : System.Windows.Forms.Form
	{
		#region private fields
		/// <summary>
		/// Null until the template has a database row; Save checks it to choose insert or update,
		/// and an insert stores the new ID here.
		/// </summary>
		private NullableInt m_oTemplateID = NullableInt.Null;
		private ctlCustomReportFields ctlCustomReportFields1;
		private System.Windows.Forms.GroupBox groupBox1;
		private SelriVel.ctlFilter ctlFilter1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private ReportTemplate2 m_oReport;
		private System.Windows.Forms.ComboBox cbLoad;
		private Global m_oGlobal;
		#endregion
		#region public fields
		/// <summary>
		/// Set by Save or by loading a template; checked after the modal dialog returns to refresh
		/// spreadsheet views.
		/// </summary>
		public bool Changed = false;
		#endregion
		#region constructors and destructor
		/// <summary>
		/// Index in cbLoad of the last committed template, restored when the user cancels a switch;
		/// it starts at 0, the hint text added by the designer.
		/// </summary>
		private int m_iLastLoad = 0;
		public frmCustomReport()
		{
			InitializeComponent();
		}

		private System.ComponentModel.Container components = null;

		#endregion

		public void ShowDialogForInsert(IWin32Window owner, Global global, 
			ReportTemplate2 template)
		{
			CustomFieldSelect[] customFields = new CustomFieldSelect[0];
			WriteCreateDeleteEnum oPermission;
			using(SqlConnection oConnection = global.OpenConnection())
			{
				int serverVersion = Company.GetServerVersion(oConnection);
				Company.InsureServerVersionThrowError(oConnection, 69);
				// Below server version 81 the custom field list stays empty, so only the
				// people-grid fields are offered.
				if (serverVersion >= 81)
				{
					customFields = CustomFields.List(oConnection);
				}

				// permission check here rather than dialog load
				oPermission = Permissions.
					GetPermissionOnObjectForCurrentUser(oConnection, 
					PermissionObjectWCDEnum.ReportsCustom);
			}
			// Without Create permission the user is warned and the form is not shown.
			if ((oPermission & WriteCreateDeleteEnum.Create) == 0)
			{
				StandardMsgs.Warn(owner, "You lack insert permissions on custom " 
					+ "reports.", "Permission Denied");
				return;
            }

			m_oGlobal = global;

			ReportTemplateFieldX[] listOfAvailableFields 
				= GetListOfAvailableFields(global.PeopleGridFields, customFields);
			
			// A null template starts a blank report filtered with FilterCriteriaEmployees.Active2;
			// m_oTemplateID stays Null, so the first Save inserts.
			if (template == null)
			{
				m_oReport = new ReportTemplate2();
				m_oReport.Filter = FilterCriteriaEmployees.Active2;
			}
			else
			{
				m_oReport = template;
			}	
			// Set through the Title property so that filling in the name does not enable Save.
			this.Title = m_oReport.Template;
			ctlFilter1.Init(global, m_oReport.Filter);
			ctlCustomReportFields1.Init(listOfAvailableFields);
			ctlCustomReportFields1.SelectColumns(m_oReport.Fields, m_oReport.SortBy);
			cbLoad.Visible = false;
			
			base.ShowDialog(owner);

			if (Changed)
			{
				global.Syncs.Spreadsheets.Requery();
			}
		}

		/// <summary>
		/// Custom fields are appended after the fixed fields, tagged CustomField and carrying their
		/// field ID and name; for example, 10 fixed and 3 custom fields give 13 entries.
		/// </summary>
		private ReportTemplateFieldX[] GetListOfAvailableFields(
			ReportTemplateFieldX[] fixedFields, CustomFieldSelect[] customFields)
		{
			ArrayList availableFields = new ArrayList();
			availableFields.AddRange(fixedFields);
			foreach (CustomFieldSelect customField in customFields)
			{
				ReportTemplateFieldX oField = new ReportTemplateFieldX();
				oField.FieldID = customField.FieldID;
				oField.TypeID = ReportTemplateFieldTypeEnum.CustomField;
				oField.Text = customField.Field;
				availableFields.Add(oField);
			}
			return (ReportTemplateFieldX[])
				availableFields.ToArray(typeof(ReportTemplateFieldX));
		}

		public void ShowDialogForUpdate(IWin32Window owner, Global global, 
			int templateID, bool showList)
		{
			CustomFieldSelect[] customFields = new CustomFieldSelect[0];
			WriteCreateDeleteEnum oPermission;
			m_oGlobal = global;
			using(SqlConnection oConnection = global.OpenConnection())
			{
				Company.InsureServerVersionThrowError(oConnection, 69);
				m_oReport = ReportTemplates2.Select(oConnection, templateID);
				if (showList)
				{
					// Saved templates follow the designer's hint string, which is selected first.
					cbLoad.Items.AddRange(ReportTemplates2.List(oConnection));
					cbLoad.SelectedIndex = 0;
				}

				int serverVersion = Company.GetServerVersion(oConnection);
				if (serverVersion >= 81)
				{
					customFields = CustomFields.List(oConnection);
				}
				oPermission = Permissions.GetPermissionOnObjectForCurrentUser(oConnection, 
					PermissionObjectWCDEnum.ReportsCustom);
			}
			// A null result means the row was removed; this is raised before the permission check.
			if (m_oReport == null)
			{
				throw new FriendlyException("The report template was deleted.");
			}

			// Updating requires Write; otherwise the user is warned and the form is not shown.
			if ((oPermission & WriteCreateDeleteEnum.Write) == 0)
			{
				StandardMsgs.Warn(owner, "You lack write permissions on custom " 
					+ "reports.", "Permission Denied");
				return;
			}

			ReportTemplateFieldX[] listOfAvailableFields 
				= GetListOfAvailableFields(global.PeopleGridFields, customFields);

			ctlFilter1.Init(global, m_oReport.Filter);
			ctlCustomReportFields1.Init(listOfAvailableFields);
			ctlCustomReportFields1.SelectColumns(m_oReport.Fields, m_oReport.SortBy);
			
			this.Title   = m_oReport.Template;
			// Holding the ID makes Save update this row instead of inserting.
			m_oTemplateID.ID = templateID;
			cbLoad.Visible = showList;

			base.ShowDialog(owner);

			if (Changed)
			{
				global.Syncs.Spreadsheets.Requery();
			}
		}

		/// <summary>
		/// Wired to column selections, filter commits and, through Title, name edits; any of them
		/// marks unsaved work.
		/// </summary>
		private void ControlChanged(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
		}

		public int TemplateID
		{
			get
			{
				return m_oTemplateID.ID;
			}
		}

		/// <summary>
		/// Save disables btnSave first, so the Closing handler that Close triggers passes false to
		/// SaveChanges.
		/// </summary>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
			Close();
			return;
		}

		public ReportTemplate2 GetReportTemplate()
		{
			return m_oReport;
		}

		private void Save()
		{
			// Columns, title and sort order are read from the controls at save time.
			m_oReport.Fields  = ctlCustomReportFields1.GetSelectedColumns();
			m_oReport.Template = txtName.Text;
			m_oReport.SortBy   = ctlCustomReportFields1.SortBy;
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				if (m_oTemplateID.IsNull)
				{
					m_oTemplateID.ID = m_oReport.Insert(oConnection);
				}
				else
				{
					m_oReport.Update(oConnection, m_oTemplateID.ID);
				}
			}
			// A disabled Save button tells the Closing and load-list prompts that nothing is
			// pending.
			btnSave.Enabled = false;
			Changed = true;
		}

		private string Title
		{
			set
			{
				// The designer does not wire txtName.TextChanged; detaching (a no-op the first
				// time) and reattaching around the assignment keeps a programmatic title from
				// enabling Save, while later typing does enable it.
				System.EventHandler textControlChanged = new System.EventHandler(ControlChanged);
				txtName.TextChanged -= textControlChanged;
				txtName.Text = value;
				txtName.TextChanged += textControlChanged;
			}
		}

		private void frmCustomReport_Closing(object sender, 
										System.ComponentModel.CancelEventArgs e)
		{
			// The prompt depends on btnSave.Enabled; Yes saves and then closes, Cancel keeps the
			// form open, and any other answer closes without saving.
			SaveChangesResult result = StandardMsgs.SaveChanges(this, btnSave.Enabled);
			switch (result)
			{
				case SaveChangesResult.Yes:
					Save();
					break;
				case SaveChangesResult.Cancel:   // to stop the program from closing
					e.Cancel = true;  
					break;
			}
		}   // detects if document need to be saved (prompt to user to save again)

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
		#region Designer generated code
		private void InitializeComponent()
		{
			this.ctlCustomReportFields1 = new GalneTec.ctlCustomReportFields();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.ctlFilter1 = new SelriVel.ctlFilter();
			this.label1 = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cbLoad = new System.Windows.Forms.ComboBox();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ctlCustomReportFields1
			// 
			this.ctlCustomReportFields1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ctlCustomReportFields1.Location = new System.Drawing.Point(8, 32);
			this.ctlCustomReportFields1.Name = "ctlCustomReportFields1";
			this.ctlCustomReportFields1.Size = new System.Drawing.Size(616, 368);
			this.ctlCustomReportFields1.TabIndex = 0;
			this.ctlCustomReportFields1.SelectionsChanged += new System.EventHandler(this.ControlChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlCustomReportFields1});
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBox1.Location = new System.Drawing.Point(8, 40);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(632, 408);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Selected columns to include on report";
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.Location = new System.Drawing.Point(368, 8);
			this.ctlFilter1.Name = "ctlFilter1";
			this.ctlFilter1.Size = new System.Drawing.Size(272, 24);
			this.ctlFilter1.TabIndex = 3;
			this.ctlFilter1.SelectionChangeCommitted += new System.EventHandler(this.ControlChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(232, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(136, 24);
			this.label1.TabIndex = 2;
			this.label1.Text = "Include employees where";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSave.Location = new System.Drawing.Point(440, 456);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 60;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(544, 456);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 65;
			this.btnCancel.Text = "&Close";
			// 
			// cbLoad
			// 
			this.cbLoad.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLoad.Items.AddRange(new object[] {
														"You can load a saved report from this list."});
			this.cbLoad.Location = new System.Drawing.Point(8, 456);
			this.cbLoad.Name = "cbLoad";
			this.cbLoad.Size = new System.Drawing.Size(232, 21);
			this.cbLoad.TabIndex = 50;
			this.cbLoad.SelectionChangeCommitted += new System.EventHandler(this.cbLoad_SelectionChangeCommitted);
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(40, 8);
			this.txtName.MaxLength = 50;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(176, 20);
			this.txtName.TabIndex = 1;
			this.txtName.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 20);
			this.label2.TabIndex = 0;
			this.label2.Text = "Title";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// frmCustomReport
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(650, 488);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label2,
																		  this.txtName,
																		  this.cbLoad,
																		  this.btnCancel,
																		  this.btnSave,
																		  this.label1,
																		  this.ctlFilter1,
																		  this.groupBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCustomReport";
			this.ShowInTaskbar = false;
			this.Text = "Spreadsheet";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCustomReport_Closing);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region load report

		private void cbLoad_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			if (cbLoad.Items.Count == 0)
			{
				throw new FriendlyException("The selection was empty.");
			}

			// Same save prompt as on closing; on Cancel the combo returns to the previously
			// committed entry and nothing loads.
			SaveChangesResult result 
				= StandardMsgs.SaveChanges(this, btnSave.Enabled);
			switch (result)
			{
				case SaveChangesResult.Yes:
					Save();
					break;
				case SaveChangesResult.Cancel:   
					cbLoad.SelectedIndex = m_iLastLoad;
					return;
			}
			btnSave.Enabled = false;

			// The first real selection removes the hint string, so the remaining items are list
			// items whose Key is a template ID.
			if (cbLoad.Items[0] is string)
			{
				cbLoad.Items.RemoveAt(0);
			}
			// Recorded after the hint is removed, so it indexes the trimmed list.
			m_iLastLoad = cbLoad.SelectedIndex;
			int iTemplateID = ((IListItem)cbLoad.SelectedItem).Key;
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				m_oReport = ReportTemplates2.Select(oConnection, iTemplateID);
			}
			// If the chosen template was deleted, the form closes before the exception is raised.
			if (m_oReport == null)
			{
				Close();
				throw new FriendlyException("The report template was deleted.");
			}
			// Later saves update the loaded template instead of inserting.
			m_oTemplateID.ID = iTemplateID;
			ctlFilter1.Init(m_oGlobal, m_oReport.Filter);
			ctlCustomReportFields1.SelectColumns(m_oReport.Fields, m_oReport.SortBy);
			this.Title   = m_oReport.Template;
			// Loading counts as a change, so the caller requeries spreadsheets even when nothing
			// was saved.
			Changed = true;
		}
		#endregion
	}
}
