/*
 * Lists the enrollments of one TDRP in a list view. Init stores the Global and subscribes the
 * parameterless Requery to the TDRP sync, so Init must run before any query. The Requery overloads
 * chain downward: the criteria overload stores TDRPID and ExcludeInactive, the parameterless one
 * opens a connection using those stored values, the connection overload fetches the rows, and the
 * array overload fills the list. Double-clicking a row opens the edit dialog and requeries after a
 * save.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;
using WellaRia;

namespace TalriRex
{
	/// <summary>
	/// Lists the employee enrollments in one TDRP.
	/// </summary>
	public class ctlTDRPEnrollment : System.Windows.Forms.UserControl
	{
		// QuaroTo
		Global m_oGlobal;
		private System.Windows.Forms.ColumnHeader colTDRP;
		private System.Windows.Forms.ColumnHeader colEligibility;
		private System.Windows.Forms.ColumnHeader colNote;
		private System.Windows.Forms.ColumnHeader colContribution;
		private System.Windows.Forms.ColumnHeader colEmployee;
		protected System.Windows.Forms.ListView lvItems;
		// Whether or not to exclude inactive items in the last list
		bool ExcludeInactive;
		// Us
		public NullableInt TDRPID = new NullableInt();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		#region Constructors and Destructors
		public ctlTDRPEnrollment()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.TDRPsSync.Subscribe(new VoidDelegate(this.Requery));
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (m_oGlobal != null)
					m_oGlobal.Syncs.TDRPsSync.Unsubscribe(new VoidDelegate(this.Requery));
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion


		#region Requery
		/// <summary>Store query criteria and query with an autocreated connection</summary>
		public void Requery(int tdrpID, bool excludeInactive)
		{
			ExcludeInactive = excludeInactive;
			TDRPID.ID = tdrpID;
			Requery();
		}

		/// <summary>Query using stored query criteria and autocreate connection</summary>
		public void Requery()
		{
			// Until a TDRP ID has been stored, nothing is queried and the list keeps whatever it
			// shows.
			if (!TDRPID.IsNull)
			{
				SqlConnection openConnection = null;
				try
				{
					openConnection = m_oGlobal.OpenConnection();
					Requery(openConnection, TDRPID.ID, ExcludeInactive);
				}
				finally
				{
					if (openConnection != null)
						openConnection.Dispose();
					openConnection = null;
				}
			}
		}

		/// <summary>Query in an already-open connection</summary>
		public void Requery(SqlConnection openConnection, int tdrpID, bool excludeInactive)
		{
			TDRPID.ID = tdrpID;
			ExcludeInactive = excludeInactive;
			EmployeeTDRPSelect[] TDRPs = EmployeeTDRPs.ListForTDRP(openConnection, tdrpID, excludeInactive);
			Requery(TDRPs);
		}

		/// <summary>Requery in already selected items</summary>
		public void Requery(EmployeeTDRPSelect[] TDRPs)
		{
			// The old selected index (0 if none) is kept so the same position can be reselected
			// after the refill.
			int selectedItem = lvItems.SelectedItems.Count > 0 ? this.lvItems.SelectedIndices[0]: 0;
			lvItems.Items.Clear();

			foreach (EmployeeTDRPSelect TDRP in TDRPs)
			{
				// Subitems must be added in column order: Employee, TDRP, Eligibility,
				// Contribution, Note.
				ListViewItem item = lvItems.Items.Add(TDRP.Employee);
				item.SubItems.Add(TDRP.TDRP);
				item.SubItems.Add(TDRP.Enrollment);
				item.SubItems.Add(TDRP.GetContribution(m_oGlobal.CompanySettings.Currency));
				item.SubItems.Add(TDRP.Note);
				// EditObject reads the employee and TDRP IDs back from this Tag.
				item.Tag = TDRP;
			}

			// Adjust
			if (selectedItem >= lvItems.Items.Count)
				selectedItem = lvItems.Items.Count - 1;
			// After clamping, an empty list gives -1, so nothing is selected. For example, if row
			// 5 was selected and the refill has 3 rows, row 2 is selected.
			if (selectedItem >= 0)
				lvItems.Items[selectedItem].Selected = true;
		}
		#endregion

		#region EditItem

		/// <summary> 
		/// Implements the edit functionality when the user double clicks on the listbox item
		/// </summary>
		public void EditObject(object sender, EventArgs e)
		{
			if (lvItems.SelectedItems.Count > 0)
			{
				ListViewItem item = lvItems.SelectedItems[0];
				EmployeeTDRPSelect TDRP = (EmployeeTDRPSelect) item.Tag;
				using (frmEmployeeTDRP dlg = new frmEmployeeTDRP())
				{
					dlg.ShowDialogForUpdate(this, m_oGlobal, TDRP.EmployeeID, TDRP.TDRPID, NullableDate.Null);
					// Requery() reruns the query with the stored TDRP ID and the inactive filter.
					if (dlg.Saved)
						Requery();
				}
			}
		}
		#endregion

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.colTDRP = new System.Windows.Forms.ColumnHeader();
			this.colContribution = new System.Windows.Forms.ColumnHeader();
			this.colEligibility = new System.Windows.Forms.ColumnHeader();
			this.colNote = new System.Windows.Forms.ColumnHeader();
			this.colEmployee = new System.Windows.Forms.ColumnHeader();
			this.lvItems = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// colTDRP
			// 
			this.colTDRP.Text = "TDRP";
			this.colTDRP.Width = 120;
			// 
			// colContribution
			// 
			this.colContribution.Text = "Contribution (Employee / Employer)";
			this.colContribution.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colContribution.Width = 204;
			// 
			// colEligibility
			// 
			this.colEligibility.Text = "Eligibility & Enrollment";
			this.colEligibility.Width = 180;
			// 
			// colNote
			// 
			this.colNote.Text = "Note";
			this.colNote.Width = 240;
			// 
			// colEmployee
			// 
			this.colEmployee.Text = "Employee";
			this.colEmployee.Width = 120;
			// 
			// lvItems
			// 
			this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colEmployee,
																					  this.colTDRP,
																					  this.colEligibility,
																					  this.colContribution,
																					  this.colNote});
			this.lvItems.FullRowSelect = true;
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvItems.HideSelection = false;
			this.lvItems.MultiSelect = false;
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(424, 288);
			this.lvItems.TabIndex = 1;
			this.lvItems.View = System.Windows.Forms.View.Details;
			this.lvItems.DoubleClick += new System.EventHandler(this.EditObject);
			// 
			// ctlTDRPEnrollment
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lvItems});
			this.Name = "ctlTDRPEnrollment";
			this.Size = new System.Drawing.Size(424, 288);
			this.ResumeLayout(false);

		}
	}
}
