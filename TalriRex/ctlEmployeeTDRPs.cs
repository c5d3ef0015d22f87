/*
 * Lists one employee's retirement plans and shows each plan's enrollment, contribution and note.
 * It folds two separate permission enums into the combined set the base control uses. It also
 * stays in step with other views through TDRPsSync: Init subscribes Requery, Dispose unsubscribes
 * it, and DeleteObject sends a requery notice after removing a plan. The Requery overloads chain
 * from an employee ID to an open connection, to a fetched list, to filling the rows, and they keep
 * the previously selected index. When a plan is edited, the dialog receives a seniority date taken
 * from the callback given to Init.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace TalriRex
{
	/// <summary>
	/// Lists an employee's retirement plans.
	/// </summary>
	public class ctlEmployeeTDRPs : PrisaTia.ctlAxDetail
	{
		public NullableInt					EmployeeID = new NullableInt();
		private Global						m_oGlobal;
		private System.Windows.Forms.ColumnHeader		colTDRP;
		private System.Windows.Forms.ColumnHeader		colEligibility;
		private System.Windows.Forms.ColumnHeader		colNote;
		/// <summary>
		/// May be null. EditObject then passes a null date to the edit dialog.
		/// </summary>
		private ReturnDateTimeDelegate		m_fnGetSeniority;
		private System.Windows.Forms.ColumnHeader colContribution;

		private System.ComponentModel.Container components = null;

		public ctlEmployeeTDRPs()
		{
			InitializeComponent();	
		}

		public void Init(Global global, ReturnDateTimeDelegate fnGetSeniority)	
		{
			m_fnGetSeniority = fnGetSeniority;
			m_oGlobal = global;
			// Other views that signal TDRPsSync cause this control to query again.
			m_oGlobal.Syncs.TDRPsSync.Subscribe(new VoidDelegate(this.Requery));
		}

		public void SetPermission(ReadWriteEnum ePermission, WriteCreateDeleteEnum cPermission)
		{
			// Builds the combined flag set bit by bit. For example, Read|Write with only Delete
			// gives Read|Write|Delete, without Create.
			ReadWriteCreateDeleteEnum bPermission = 0;
			if((ePermission & ReadWriteEnum.Write) != 0)
				bPermission |= ReadWriteCreateDeleteEnum.Write;
			if((ePermission & ReadWriteEnum.Read) != 0)
				bPermission |= ReadWriteCreateDeleteEnum.Read;
			if((cPermission & WriteCreateDeleteEnum.Create) != 0)
				bPermission |= ReadWriteCreateDeleteEnum.Create;
			if((cPermission & WriteCreateDeleteEnum.Delete) != 0)
				bPermission |= ReadWriteCreateDeleteEnum.Delete;

			base.SetPermission(bPermission);
		}

		public void Requery(int employeeID)
		{
			EmployeeID.ID = employeeID;
			this.Requery();
		}

		public override void Requery()
		{
			// Does nothing until Init has run and an employee ID is set.
			if(m_oGlobal != null && !EmployeeID.IsNull)
			{
				using(SqlConnection cn = m_oGlobal.OpenConnection())
				{
					this.Requery(cn, EmployeeID.ID);
				}
			}
		}

		public void Requery(SqlConnection openConnection, int employeeID)
		{
			EmployeeTDRPSelect[] TDRPs = EmployeeTDRPs.List(openConnection, employeeID);
			Requery(TDRPs);
		}

		public void Requery(EmployeeTDRPSelect[] TDRPs)
		{
			// Remembers the selected index so it can be restored after the refill. For example, if
			// row 5 was selected and only 3 rows come back, the index is clamped to 2. An empty
			// list gives -1, and nothing is selected.
			int selectedIndex = lvItems.SelectedItems.Count > 0 ?lvItems.SelectedIndices[0]: 0;
			lvItems.Items.Clear();

			ListViewItem oItem;

			foreach(EmployeeTDRPSelect TDRP in TDRPs)
			{
				oItem = lvItems.Items.Add(TDRP.TDRP);
				oItem.SubItems.Add(TDRP.Enrollment);
				// The contribution text is formatted with the company's currency setting.
				oItem.SubItems.Add(TDRP.GetContribution(m_oGlobal.CompanySettings.Currency));
				oItem.SubItems.Add(TDRP.Note);
				oItem.Tag = TDRP;
			}
			
			if(selectedIndex >= lvItems.Items.Count) 
				selectedIndex = lvItems.Items.Count - 1;

			if(selectedIndex >=0 )
				lvItems.Items[selectedIndex].Selected = true;

			this.EnableDisableButtons();
		}

		protected override void DeleteObject()
		{
			// The prompt says the plan is removed from every employee, and the delete below is
			// keyed by the plan's TDRPID, not by the employee link.
			if(!StandardMsgs.ConfirmDelete(this, "this benefit from every employee")) return;

			// Get the EmployeeTDRP object
			ListViewItem oItem = this.SelectedItem;
			EmployeeTDRPSelect employeeTDRP = (EmployeeTDRPSelect)oItem.Tag;

			// Delete it
			int id = employeeTDRP.TDRPID;
			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				TDRPs.Delete(cn, id);
			}

			// Remove the listview item.
			RemoveSelectedItemAndSelectNextItem();
			this.EnableDisableButtons();

			// Passes this control's own Requery along with the change notice to the shared sync.
			m_oGlobal.Syncs.TDRPsSync.Requery(new VoidDelegate(this.Requery));

		}

		protected override void AddObject()
		{
			using(frmTDRP frmTDRP = new frmTDRP())
			{
				frmTDRP.ShowDialogForInsert(this, m_oGlobal);
				// A new plan is listed again only if the dialog reports it was saved.
				if(frmTDRP.Saved) this.Requery();
			}
		}

		protected override void EditObject()
		{
			ListViewItem oItem = this.SelectedItem;
			// Does nothing when no row is selected.
			if(oItem != null)
			{
				EmployeeTDRPSelect employeeTDRP = (EmployeeTDRPSelect)oItem.Tag;

				using(frmEmployeeTDRP frm = new frmEmployeeTDRP())
				{
					NullableDate seniority = NullableDate.Null;
					if(m_fnGetSeniority != null) 
						seniority.Date = m_fnGetSeniority();
					frm.ShowDialogForUpdate(this, m_oGlobal, 
						employeeTDRP.EmployeeID,employeeTDRP.TDRPID, seniority);			
					if(frm.Saved) this.Requery();
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// The check covers a control disposed before Init, in which case nothing was
				// subscribed.
				if(m_oGlobal != null)
					m_oGlobal.Syncs.TDRPsSync.Unsubscribe(new VoidDelegate(this.Requery));
				if(components != null)
					components.Dispose();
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
			this.colTDRP = new System.Windows.Forms.ColumnHeader();
			this.colContribution = new System.Windows.Forms.ColumnHeader();
			this.colEligibility = new System.Windows.Forms.ColumnHeader();
			this.colNote = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colTDRP,
																					  this.colEligibility,
																					  this.colContribution,
																					  this.colNote});
			this.lvItems.Size = new System.Drawing.Size(336, 296);
			// 
			// btnDelete
			// 
			this.btnDelete.Enabled = true;
			this.btnDelete.TabIndex = 4;
			// 
			// btnEdit
			// 
			this.btnEdit.Enabled = true;
			this.btnEdit.TabIndex = 3;
			// 
			// btnAdd
			// 
			this.btnAdd.Text = "Add...";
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
			// ctlEmployeeTDRPs
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems});
			this.Name = "ctlEmployeeTDRPs";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
