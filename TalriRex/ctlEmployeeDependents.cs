/*
 * Shows one employee's dependents in a list view and keeps a hashtable from contact ID to row so
 * that the ContactID setter can select a row by ID. AddObject passes SaveNewDependent to the
 * person-add dialog as its save callback. That callback checks for people with the same first and
 * last name, then inserts either a new person or a link to the chosen existing one. AddObject then
 * reads the contact and person IDs the callback stored in fields and opens the dependent dialog
 * with them. Init must run before any query, because every connection comes from the stored
 * Global.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;

using WelleFen;
using WellaRia;
using PrisaTia;
using QuaroTo;

namespace TalriRex
{
	/// <summary>
	/// Lists an employee's dependents.
	/// </summary>
	public class ctlEmployeeDependents : PrisaTia.ctlAxDetail
	{
		/// <summary>
		/// Set by Requery; RefreshList and both inserts read its ID.
		/// </summary>
		public NullableInt			EmployeeID				= new NullableInt();
		private Global				m_oGlobal;
		/// <summary>
		/// Filled by SaveNewDependent (the person ID also comes from the duplicate dialog) and read
		/// by AddObject once the add dialog returns OK.
		/// </summary>
		private int					m_iContactID;
		private int					m_iPersonID;

		private ColumnHeader		colName;
		private ColumnHeader		colMobile;
		private ColumnHeader		colWork;
		private ColumnHeader		colHome;
		private ColumnHeader		colRelationship;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Rebuilt on every RefreshList. DeleteObject also removes the deleted row's entry from it.
		/// </summary>
		private Hashtable			m_oItemHashedByContactID = new Hashtable();

		public ctlEmployeeDependents()
		{
			InitializeComponent();
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
		}

		public void Requery(int employeeID)
		{
			EmployeeID.ID = employeeID;
			// Without the Read bit the list keeps its old rows, even though EmployeeID has already
			// changed.
			if((m_iPermission & ReadWriteCreateDeleteEnum.Read) != 0)
				RefreshList();
		}

		private void RefreshList()
		{
			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				this.RefreshList(cn);
			}
		}

		private void RefreshList(SqlConnection openConnection)
		{
			// The list is cleared before the query runs, so a failing query leaves it empty.
			lvItems.Items.Clear();

			EmployeeDependentListItem[] oList = EmployeeDependents.List(openConnection, EmployeeID.ID);
			// If two rows share a contact ID, the later row overwrites the earlier one in the
			// table.
			m_oItemHashedByContactID.Clear();
			ListViewItem oItem;
			foreach (EmployeeDependentListItem o in oList)
			{
				oItem = new ListViewItem(o.ListAs);
				oItem.SubItems.Add(o.Relationship);
				oItem.SubItems.Add(o.MobilePhone);
				oItem.SubItems.Add(o.WorkPhone);
				oItem.SubItems.Add(o.HomePhone);
				oItem.Tag = o;
				lvItems.Items.Add(oItem);
				m_oItemHashedByContactID[o.ContactID] = oItem;
			}

			// Selects the first row so that EnableDisableButtons sees a selection whenever there
			// is one.
			if(lvItems.Items.Count > 0)
				lvItems.Items[0].Selected = true;

			this.EnableDisableButtons();
		}

		[ReadOnly(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int ContactID
		{
			// An unknown ID falls back to the first row. With an empty list nothing is selected.
			set
			{
				ListViewItem oItem = null;
				if(m_oItemHashedByContactID.Contains(value))
					oItem = (ListViewItem)m_oItemHashedByContactID[value];

				if(oItem != null)
				{
					oItem.Selected = true;
				}
				else if(lvItems.Items.Count > 0)
				{
					lvItems.Items[0].Selected = true;
				}
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[ReadOnly(false)]
		public EmployeeDependentListItem SelectedContact
		{ 
			get
			{
				// Returns null when no row is selected; otherwise returns the item stored in the
				// first selected row's Tag.
				if(lvItems.SelectedItems.Count == 0) return null;
				ListViewItem oItem = lvItems.SelectedItems[0];					
				return (EmployeeDependentListItem)oItem.Tag;
			}
		}


		private bool OpenEmployeeDependent(int contactID, int personID)
		{
			using(frmEmployeeDependent frm = new frmEmployeeDependent())
			{
				frm.ShowDialog(this, m_oGlobal, contactID, personID);
				// EditObject refreshes the list only when this is true.
				return frm.Saved;
			}
		}

		protected override void AddObject()
		{
			using(GarriTia.frmPersonAdd frm = new GarriTia.frmPersonAdd())
			{
				frm.ShowDialog(this, m_oGlobal, new ObjectDelegateReturnBool(SaveNewDependent), "Add Dependent");
				if(frm.DialogResult == DialogResult.OK)
				{
					// The Saved result is ignored here, because the insert has already happened
					// and the list must show the new row anyway.
					OpenEmployeeDependent(m_iContactID, m_iPersonID);
					this.RefreshList();
				}
			}
		}

		private bool SaveNewDependent(object sender)
		{
			GarriTia.frmPersonAdd frm = (GarriTia.frmPersonAdd)sender;

			PersonListItem[] persons; 
			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				persons = People.ListWithName(cn, frm.First, frm.Last, PersonRoleEnum.All);
			}
			// Defaults to No so that, when no same-named person exists, the code falls through to
			// inserting a new person.
			DialogResult result = DialogResult.No;
			if(persons.Length > 0)
			{
				using(GarriTia.frmPersonDuplicate dlgDuplicate = new GarriTia.frmPersonDuplicate())
				{
					dlgDuplicate.ShowDialog(persons);
					result = dlgDuplicate.DialogResult;
					if(result == DialogResult.Yes)
					{
						m_iPersonID = dlgDuplicate.PersonID;
					}
				}
			}
			// No inserts a new person from the form's name fields and returns its person ID
			// through the out parameter. Yes links the person picked in the duplicate dialog. Any
			// other result, such as a cancel, saves nothing and returns false.
			if(result == DialogResult.No)
			{
				using(SqlConnection cn = m_oGlobal.OpenConnection())
				{
					m_iContactID = EmployeeDependents.Insert(cn, EmployeeID.ID, frm.Title, frm.First, frm.Middle, frm.Last, frm.Suffix, frm.Credentials, out m_iPersonID);
				}
				return true;
			}
			else if(result == DialogResult.Yes)
			{
				using(SqlConnection cn = m_oGlobal.OpenConnection())
				{
					m_iContactID = EmployeeDependents.Insert(cn, EmployeeID.ID, m_iPersonID);
				}
				return true;
			}

			return false;
		}

		protected override void EditObject()
		{
			ListViewItem oItem = this.SelectedItem;
			EmployeeDependentListItem oP = (EmployeeDependentListItem)oItem.Tag;
			if(this.OpenEmployeeDependent(oP.ContactID, oP.PersonID))
			{
				this.RefreshList();
			}
		}

		protected override void DeleteObject()
		{
			ListViewItem oItem = this.SelectedItem;
			EmployeeDependentListItem oP = (EmployeeDependentListItem)oItem.Tag;

			// The row is deleted only when the user answers Yes.
			bool bVal = StandardMsgs.Ask(this, "Are you sure that you want to remove " + 
							oP.FullName + " from this list?", "Confirm Remove") == DialogResult.Yes;
			if(bVal)
			{	
				using(SqlConnection cn = m_oGlobal.OpenConnection())
				{
					EmployeeDependents.Delete(cn, oP.ContactID);
				}
			}

			if(!bVal) return;

			// Dropping the entry keeps the ContactID setter from selecting a row that no longer
			// exists.
			if(m_oItemHashedByContactID.Contains(oP.ContactID))
				m_oItemHashedByContactID.Remove(oP.ContactID);

			// Removes the row in place instead of querying the list again.
			RemoveSelectedItemAndSelectNextItem();
			this.EnableDisableButtons();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if(components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.colName = new System.Windows.Forms.ColumnHeader();
			this.colRelationship = new System.Windows.Forms.ColumnHeader();
			this.colMobile = new System.Windows.Forms.ColumnHeader();
			this.colWork = new System.Windows.Forms.ColumnHeader();
			this.colHome = new System.Windows.Forms.ColumnHeader();
			this.components = new System.ComponentModel.Container();
			this.SuspendLayout();
			// 
			// colName
			// 
			this.colName.Text = "Name";
			this.colName.Width = 136;
			// 
			// colRelationship
			// 
			this.colRelationship.Text = "Relationship";
			this.colRelationship.Width = 100;
			// 
			// colMobile
			// 
			this.colMobile.Text = "Mobile Phone";
			this.colMobile.Width = 100;
			// 
			// colWork
			// 
			this.colWork.Text = "Work Phone";
			this.colWork.Width = 100;
			// 
			// colHome
			// 
			this.colHome.Text = "Home Phone";
			this.colHome.Width = 100;
			// 
			// ctlEmployeeDependents
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.colName,
																					   this.colRelationship,
																					   this.colMobile,
																					   this.colWork,
																					   this.colHome});
			this.ResumeLayout(false);

		}
		#endregion
	}
}
