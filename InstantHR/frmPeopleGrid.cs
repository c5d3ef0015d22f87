/*
 * Shows a people grid in an MDI child form, with its columns, sort order and row set taken from a
 * report template. Init must run first: it stores the Global used for database connections and
 * subscribes to custom-field changes, which only set a flag that the next refresh consumes. Either
 * Requery overload sets the template, calls RefreshGrid and shows the form. The Apply button's
 * Enabled state serves as the unsaved-changes flag, checked before changing views, printing or
 * closing. Closing never destroys the form; it hides it and releases the grid's locks and binding.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using PrisaTia;
using WellaRia;
using GalneTec;
using ZenlaBex;
using System.Data.SqlClient;

namespace InstantHR {
	public class frmPeopleGrid : FormDPI, IGridLock	{
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Button Custom;
		private System.Windows.Forms.Button btnPreviewReport;
		private ApexPeopleGridCtls.ctlPeopleGrid ctlPeopleGrid1;
		public NullableInt TemplateID = NullableInt.Null;
		private System.Windows.Forms.Panel panel1;
		private QuaroTo.Global m_oGlobal;
		private VoidDelegate m_fnCustomFieldsChanged;
		/// <summary>
		/// Set by the custom-fields subscription and by a failed retry in RefreshGrid, which resets
		/// the grid columns and clears it before the next requery.
		/// </summary>
		public bool ResetColumnGrids; // cannot be static!
		private ReportTemplate2 m_oTemplate;
		private System.ComponentModel.Container components = null;

		public frmPeopleGrid()
		{
			InitializeComponent();

			// Kept in a field so the same delegate instance is passed to Subscribe in Init and to
			// Unsubscribe in Dispose.
			m_fnCustomFieldsChanged = new VoidDelegate(CustomFieldsChanged);
		}

		public void Init(Form parent, Global global, IntPersonTabDelegate fnOpenPerson)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.CustomFieldsSync.Subscribe(m_fnCustomFieldsChanged);
			this.ctlPeopleGrid1.Init(global, fnOpenPerson);
			// This is a virtual subform. We show it manually and allow the main form to get the Closing event.
			this.MdiParent = parent;
		}

		private void CustomFieldsChanged()
		{
			this.ResetColumnGrids = true;
		}

		public void Reset()
		{
			ctlPeopleGrid1.Reset();
		}

		// Returns: success.
		public bool Requery(int templateID)
		{
			ReportTemplate2 template;
			using(SqlConnection conn = m_oGlobal.OpenConnection()) {
				template = ReportTemplates2.Select(conn, templateID);
			}	
			if(template == null)
				return false;

			this.TemplateID.ID = templateID;
			m_oTemplate = template;
			RefreshGrid();
			this.Show();
			return true;
		}
	
		// Returns: success.
		public bool Requery(ReportTemplate2 template)
		{
			this.m_oTemplate = template;
			this.TemplateID.IsNull = true;

			RefreshGrid();

			this.Show();
			return true;
		}

		public bool LockRowInGrid(int personID)
		{
			return ctlPeopleGrid1.LockRowInGrid(personID);
		}

		public void UnlockRowInGrid(int personID)
		{
			ctlPeopleGrid1.UnlockRowInGrid(personID);
		}
		
		public void RequeryRowInGrid(int personID)
		{
			// A hidden form skips the row requery.
			if(!Visible)
				return;

			ctlPeopleGrid1.RequeryRowInGrid(personID);
		}

		public bool Dirty
		{
			get
			{
				return ctlPeopleGrid1.Dirty;
			}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
		}
		
		public void Save()
		{
			ctlPeopleGrid1.Save();
			// Apply stays enabled if the grid is still dirty after saving, and Custom_Click, the
			// print button and Closing read that as unsaved changes.
			btnSave.Enabled = ctlPeopleGrid1.Dirty;
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			// Raised by the grid's DirtyRaised event.
			this.btnSave.Enabled = true;
		}

		public void Fire(int employeeID)
		{
			ctlPeopleGrid1.FireEmployee(employeeID);
		}

		private void RefreshGrid()
		{
			// Custom fields has reset our columns
			if(this.ResetColumnGrids){
				Reset();
				ResetColumnGrids = false;
			}

			if(m_oTemplate != null) {
				this.Text = "People Grid - " + m_oTemplate.Template;

				int nBatch;
				// The connection is closed once the batch value is obtained, before the grid
				// requery.
				using(SqlConnection conn = m_oGlobal.OpenConnection())
					nBatch = this.m_oTemplate.Filter.Batch(conn);
				
				// A false result triggers one column reset and retry. If that also fails, the flag
				// is set so the next refresh resets first, and then the exception is thrown.
				if(!ctlPeopleGrid1.Requery(this.m_oTemplate.Fields, this.m_oTemplate.SortBy, nBatch, true)) {
					this.Reset();
					if(!ctlPeopleGrid1.Requery(this.m_oTemplate.Fields, this.m_oTemplate.SortBy, nBatch, true)) {
						this.ResetColumnGrids = true;
						throw new FriendlyException("The grid could not refresh because custom fields were added or removed while the grid was generating. Please try again.");
					}
				}				
				this.btnSave.Enabled = false;
			}
		}

		private void Custom_Click(object sender, System.EventArgs e)
		{
			// First verify that changes were saved.
			if(this.btnSave.Enabled) {
				DialogResult rtn = StandardMsgs.Ask(this, "You must save your changes before you can change views. Do you want to save changes now?", "Save Changes?");
				if(rtn == DialogResult.Yes) { // the user says save changes
					Save();
				}
			}
			// This is checked again instead of using else: if the user declines, or the save
			// leaves changes, the designer does not open.
			if(!this.btnSave.Enabled) {
				using(frmCustomReport scr = new frmCustomReport()) {
					if(TemplateID.IsNull)
						scr.ShowDialogForInsert(this, this.m_oGlobal, this.m_oTemplate);
					else
						scr.ShowDialogForUpdate(this, this.m_oGlobal, this.TemplateID.ID, true);
					if(scr.Changed) {
						this.m_oTemplate = scr.GetReportTemplate();
						// Taking the designer's id means a template inserted from an ad hoc view
						// is opened for update the next time.
						this.TemplateID.ID = scr.TemplateID;
						RefreshGrid();
					}
				}
			}
		}

		private void btnPreviewReport_Click(object sender, System.EventArgs e)
		{
			// First verify that changes were saved.
			if(this.btnSave.Enabled) {
				DialogResult rtn = StandardMsgs.Ask(this, "You must save your changes before you can run this report. Do you want to save changes now?", "Save Changes?");
				if(rtn == DialogResult.Yes) { // the user says save changes
					Save();
				}
			}
			if(!this.btnSave.Enabled) {
				// With no fields selected, a message is shown and no report runs.
				if(m_oTemplate.Fields.Length < 1)  {
					MessageBox.Show("Please select at least one field.", "No fields selected");
					return;
				}
				Reports.RunCustomTabularReport(WindowUtilities.GetMDIParent(this), this.m_oGlobal, this.m_oTemplate);
			}
		}

		private void frmPeopleGrid_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool bClose = true;
			SaveChangesResult rtn = StandardMsgs.SaveChanges(this, btnSave.Enabled);
			if(rtn == SaveChangesResult.Yes) {
				this.Save();
				// Closes only if saving cleared the dirty state.
				bClose = !this.btnSave.Enabled;
			}
			else if(rtn == SaveChangesResult.Cancel) {
				bClose = false;
			}
			if(bClose) {
				this.Hide();
				this.ctlPeopleGrid1.ClearLocks();
				this.ctlPeopleGrid1.Unbind();  // necessary to get at all the memory we want to free
			}
			// Always cancelled, so the form instance survives and can be shown again through
			// Requery.
			e.Cancel = true;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		public NullableInt PersonID
		{
			get
			{
				return ctlPeopleGrid1.PersonID;
			}
		}

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			if(disposing) {
				if(m_oGlobal != null) {
					// Guarded because Init, which subscribes, may never have run.
					m_oGlobal.Syncs.CustomFieldsSync.Unsubscribe(m_fnCustomFieldsChanged);
				}

				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmPeopleGrid));
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.Custom = new System.Windows.Forms.Button();
			this.btnPreviewReport = new System.Windows.Forms.Button();
			this.ctlPeopleGrid1 = new ApexPeopleGridCtls.ctlPeopleGrid();
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(384, 496);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 3;
			this.btnSave.Text = "&Apply";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(488, 496);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 4;
			this.btnClose.Text = "&Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// Custom
			// 
			this.Custom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.Custom.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.Custom.Location = new System.Drawing.Point(8, 496);
			this.Custom.Name = "Custom";
			this.Custom.Size = new System.Drawing.Size(154, 24);
			this.Custom.TabIndex = 1;
			this.Custom.Text = "&Select Columns / People...";
			this.Custom.Click += new System.EventHandler(this.Custom_Click);
			// 
			// btnPreviewReport
			// 
			this.btnPreviewReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnPreviewReport.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreviewReport.Location = new System.Drawing.Point(280, 496);
			this.btnPreviewReport.Name = "btnPreviewReport";
			this.btnPreviewReport.Size = new System.Drawing.Size(96, 24);
			this.btnPreviewReport.TabIndex = 2;
			this.btnPreviewReport.Text = "&Print...";
			this.btnPreviewReport.Click += new System.EventHandler(this.btnPreviewReport_Click);
			// 
			// ctlPeopleGrid1
			// 
			this.ctlPeopleGrid1.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlPeopleGrid1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ctlPeopleGrid1.Caption = "";
			this.ctlPeopleGrid1.ColumnHeadersVisible = true;
			this.ctlPeopleGrid1.Location = new System.Drawing.Point(8, 8);
			this.ctlPeopleGrid1.Name = "ctlPeopleGrid1";
			this.ctlPeopleGrid1.PermissionDenied = false;
			this.ctlPeopleGrid1.ReadOnly = false;
			this.ctlPeopleGrid1.RowHeaderWidth = 160;
			this.ctlPeopleGrid1.Size = new System.Drawing.Size(576, 480);
			this.ctlPeopleGrid1.TabIndex = 0;
			this.ctlPeopleGrid1.DirtyRaised += new EventHandler(this.HandleDirty);
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(488, 112);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(16, 208);
			this.panel1.TabIndex = 6;
			// 
			// frmPeopleGrid
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(592, 527);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlPeopleGrid1,
																		  this.btnPreviewReport,
																		  this.Custom,
																		  this.btnClose,
																		  this.btnSave,
																		  this.panel1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmPeopleGrid";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPeopleGrid_Closing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
