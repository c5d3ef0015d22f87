/*
 * Builds the cells of one grid row from a single PersonRow, one PossibleReadOnlyCell per requested
 * column. A caller assigns CurrentPersonRow and then calls the AddColumn methods in the grid's
 * column order. Each call reads one value from a record related to that row, picks an edit
 * behavior from one of the row's permission masks, and appends the cell to ColumnValues, so the
 * list order is exactly the call order. Name, contact, address, pay grade, pay step, hire date and
 * exemption columns test only a write bit. The personal, organization, compensation, review,
 * in-out, account and succession columns also test RoleMask, and switch to IgnoreEdit and
 * not-applicable texts for people outside the role. A missing related record becomes DBNull in
 * every column except the four succession columns and the custom fields, and
 * AddColumns_CustomFields appends a variable number of position-only cells with ColumnID -1 after
 * whatever is already in the list.
 */
using System;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using WellaRia;
using System.Collections;

namespace ApexPeopleGridCtls
{
	/// <summary>
	/// Builds the cell values of one row of the people grid.
	/// </summary>
	public class PeopleGridRow
	{
		/// <summary>
		/// Shown when a user tries to write to a locked cell. Every method sets this text for cells
		/// of a person the rule applies to, whatever the permission bits are.
		/// </summary>
		string m_tNoPermission = "You do not have permission to edit this cell.";
		/// <summary>
		/// Shown instead of the no-permission text when the person's RoleMask excludes them from
		/// the column. The user's rights are not the cause in that case.
		/// </summary>
		string tNotApplicable = "The information in this cell does not apply to the current person.";
		/// <summary>
		/// NullText for cells that do not apply to the person. AddColumn_Terminated also uses the
		/// same literal for an owned person with read rights, so the text alone does not show which
		/// case applies.
		/// </summary>
		string tNullTextForNotApplicable = "<Not Applicable>";

		/// <summary>
		/// Cells are only ever appended, never removed. Building a second person's row with the
		/// same instance keeps the first person's cells in front of the new ones.
		/// </summary>
		public ArrayList ColumnValues = new ArrayList();
		/// <summary>
		/// The person whose cells the AddColumn methods build. Every method reads it with no null
		/// check, so it must be assigned before the first call. Changing it between calls puts two
		/// people's cells into the same ColumnValues list, each cell carrying its own person's ID
		/// as RowID.
		/// </summary>
		public PersonRow CurrentPersonRow;
		
		/// <summary>
		/// Appends the job title cell read from the Work record. It is the template for the simple
		/// pattern that runs through AddColumn_HomeCountry: one write test on a single mask, one
		/// related record read for the value, and the shared no-permission message. The mask and
		/// the record vary from method to method.
		/// </summary>
		public void AddColumn_Title()
		{
			// Only the write bit decides editing. A mask that has the read bit but no write bit
			// gives AllowNone. These columns have no role check and no NullText, so they are never
			// marked not applicable.
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			// The ColumnID, a PeopleFieldEnum value, identifies the column the cell belongs to. Each
			// method uses its own field, and any two cells that share a value would address the same
			// column.
			var tempColumn = new PossibleReadOnlyCell();
			// RowID is the person's ID. Every cell this instance appends for the current row
			// carries the same value, which is what ties the cells back to one person.
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Title;
			// When there is no Work record the cell gets DBNull rather than null.
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.Title;
			// Only two behaviors occur in this simple pattern. IgnoreEdit is used only by the
			// role-checked columns further down.
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			// The message is assigned whatever allowEdit is, so an editable cell carries the
			// no-permission text as well.
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;

			// Appending is the last step. The cell's position in ColumnValues depends on when this
			// method is called relative to the other AddColumn methods, not on its ColumnID.
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// First name cell, built exactly like the title: WorkPermissionMask decides editing, and a
		/// missing Work record gives DBNull.
		/// </summary>
		public void AddColumn_FirstName()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.FirstName;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.FirstName;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Middle name cell in the same Work-record pattern. Only the Work record itself is
		/// null-checked, so a Work record whose MiddleName is empty or unset passes that field's
		/// own value through, not DBNull.
		/// </summary>
		public void AddColumn_MiddleName()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.MiddleName;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.MiddleName;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Last name cell, same pattern as the first name. A present Work record always supplies
		/// Work.LastName as is, and DBNull stands only for a Work record that is absent.
		/// </summary>
		public void AddColumn_LastName()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.LastName;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.LastName;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}
		
		/// <summary>
		/// Suffix cell, also under WorkPermissionMask. As a result, one write bit controls the name
		/// parts, the title and the work contact fields together.
		/// </summary>
		public void AddColumn_Suffix()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Suffix;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.Suffix;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}
		
		/// <summary>
		/// Credentials cell, another Work field under the same write test and the same DBNull rule
		/// for a missing record.
		/// </summary>
		public void AddColumn_Credentials()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Credentials;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.Credentials;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}

		
		/// <summary>
		/// Pay grade cell read from the Compensation record. The value source is Compensation, but
		/// the permission source is the organization mask.
		/// </summary>
		public void AddColumn_PayGrade()
		{
			// Pay grade is governed by OrgPermissionMask, not CompensationPermissionMask. It has
			// no role check, so every person gets either an editable or a locked cell.
			bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.PayGrade;
			// System.DBNull.Value is the same DBNull.Value used by the other methods. Writing the
			// namespace out in full changes nothing.
			tempColumn.Value = CurrentPersonRow.Compensation == null ? System.DBNull.Value : (object)CurrentPersonRow.Compensation.PayGrade;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Pay step cell read from the same Compensation record as the pay grade.
		/// </summary>
		public void AddColumn_PayStep()
		{
			// Uses the same organization mask and null handling as pay grade.
			bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.PayStep;
			// A person who has a Compensation record but no pay step still gets whatever
			// Compensation.PayStep holds. DBNull appears only when the whole record is absent.
			tempColumn.Value = CurrentPersonRow.Compensation == null ? System.DBNull.Value : (object)CurrentPersonRow.Compensation.PayStep;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Hire date cell, governed by OrgPermissionMask and read from the Org record.
		/// </summary>
		public void AddColumn_DOH()
		{
			bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.DOH;
			// The hire date is turned into a short date string here. The text "<Unspecified>" is
			// passed to the formatter for an unset date, so the cell holds text rather than a date
			// value.
			tempColumn.Value = CurrentPersonRow.Org == null ? System.DBNull.Value : (object)CurrentPersonRow.Org.DOH.ToShortDateString("<Unspecified>");
			// No Type is assigned to this cell, unlike DOB and the expiry columns, which are typed
			// NullableInt.
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Sex cell, governed by WorkPermissionMask like the other Work fields.
		/// </summary>
		public void AddColumn_Sex()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Sex;
			// The column is typed bool, but the value stored is the integer 1 for Male and 0
			// otherwise, or DBNull when there is no Work record.
			tempColumn.Type = typeof(bool);
			// For example, Work.Male true stores 1 and false stores 0. Both are boxed ints, so a
			// reader of Value sees an int rather than a bool, despite the Type set above.
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (CurrentPersonRow.Work.Male ? (object)1 : (object)0);
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			 
			ColumnValues.Add(tempColumn);

		}		

		/// <summary>
		/// Work email cell. The value is whatever Work.WorkEmail holds, with no formatting or
		/// checking done here.
		/// </summary>
		public void AddColumn_WorkEmail()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkEmail;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkEmail;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;			
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// The extended work phone column reads FullWorkPhone. This is a different property from
		/// the WorkPhone and Extension values that the separate phone and extension columns read.
		/// </summary>
		public void AddColumn_ExtendedWorkPhone()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.ExtendedWorkPhone;
			// A missing Work record gives DBNull here as in the other Work columns. A present
			// record supplies FullWorkPhone without any change.
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.FullWorkPhone;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}
		
		/// <summary>
		/// Federal income tax exemptions cell. The mask and the record it reads from are both
		/// different from those of every other column in this block.
		/// </summary>
		public void AddColumn_FITExemptions()
		{
			// Exemptions are governed by PayStepPermissionMask and read from the PayStep record. A
			// missing PayStep gives DBNull.
			bool allowEdit = (CurrentPersonRow.PayStepPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.FITExemptions;
			tempColumn.Value = CurrentPersonRow.PayStep == null ? System.DBNull.Value : (object)CurrentPersonRow.PayStep.FITExemptions;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Work phone note cell, a Work field under WorkPermissionMask.
		/// </summary>
		public void AddColumn_WorkPhoneNote()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkPhoneNote;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkPhoneNote;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}

		
		/// <summary>
		/// Work fax cell, same Work pattern.
		/// </summary>
		public void AddColumn_WorkFax()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkFax;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkFax;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
		}
		
		/// <summary>
		/// Plain work phone cell. The extended form comes from FullWorkPhone in
		/// AddColumn_ExtendedWorkPhone.
		/// </summary>
		public void AddColumn_WorkPhone()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkPhone;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkPhone;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// The column and the property have different names here: the ColumnID is
		/// WorkPhoneExtension, while the value is read from Work.Extension.
		/// </summary>
		public void AddColumn_WorkPhoneExtension()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkPhoneExtension;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.Extension;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Toll-free phone cell, same Work pattern.
		/// </summary>
		public void AddColumn_TollFreePhone()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.TollFreePhone;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.TollFreePhone;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Mobile phone cell, same Work pattern. WorkPermissionMask governs it even though the
		/// number is not a desk line.
		/// </summary>
		public void AddColumn_MobilePhone()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.MobilePhone;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.MobilePhone;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);			
		}

		/// <summary>
		/// Home office phone cell.
		/// </summary>
		public void AddColumn_HomeOfficePhone()
		{
			// Editing is decided by HomePermissionMask, while the value is read from the Work
			// record.
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomeOfficePhone;
			// If HomePermissionMask allows writing but Work is null, the cell is editable while
			// its value is DBNull. The value and the rights come from different sources, so they
			// do not have to agree.
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.HomeOfficePhone;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Pager cell, same Work pattern.
		/// </summary>
		public void AddColumn_Pager()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Pager;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.Pager;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);						
		}


		/// <summary>
		/// Note cell. It is read from the Work record and governed by the work mask, like the
		/// contact fields above it.
		/// </summary>
		public void AddColumn_Note()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Note;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.Note;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// First work address line. It is one of six work address columns that share
		/// WorkPermissionMask and the Work null check.
		/// </summary>
		public void AddColumn_WorkAddress() 
		{		
			
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
								
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkAddress;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkAddress;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
			


		}
		
		/// <summary>
		/// Second work address line, read from Work.WorkAddress2.
		/// </summary>
		public void AddColumn_WorkAddress2() 
		{
			
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			 	
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkAddress2;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkAddress2;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
			

		}
		
		/// <summary>
		/// Work city cell.
		/// </summary>
		public void AddColumn_WorkCity() 
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkCity;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkCity;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
			
		}
		
		
		/// <summary>
		/// Work state cell. The value is stored exactly as Work.WorkState holds it.
		/// </summary>
		public void AddColumn_WorkState() 
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkState;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkState;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
			
		}


		/// <summary>
		/// Work postal code cell, stored as Work.WorkZip holds it. The method does no formatting.
		/// </summary>
		public void AddColumn_WorkZip() 
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkZip;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkZip;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);
			
		}


		/// <summary>
		/// Work country cell, the last of the separate work address parts.
		/// AddColumn_ExtendedWorkAddress supplies the combined form.
		/// </summary>
		public void AddColumn_WorkCountry() 
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;
			
					
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.WorkCountry;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.WorkCountry;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);	
			
		}


		/// <summary>
		/// Home email cell, the first of the home columns.
		/// </summary>
		public void AddColumn_HomeEmail()
		{
			// Home fields use HomePermissionMask and the Home record. A missing Home record gives
			// DBNull.
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomeEmail;
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.HomeEmail;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);					
		}
		

		/// <summary>
		/// Home phone cell, under HomePermissionMask.
		/// </summary>
		public void AddColumn_HomePhone()
		{
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomePhone;
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.HomePhone;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;			
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);						
		}

		/// <summary>
		/// Home fax cell, under HomePermissionMask.
		/// </summary>
		public void AddColumn_HomeFax()
		{
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomeFax;
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.HomeFax;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);						
		}
		
		/// <summary>
		/// Extended home address. Unlike the other home columns, this one calls a method on the
		/// Home record rather than reading a property, so that call runs each time a row is built
		/// with this column.
		/// </summary>
		public void AddColumn_ExtendedHomeAddress()
		{
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.ExtendedHomeAddress;
			// The value is whatever GetExtendedAddress returns for the Home record. The cell's
			// ColumnID, 1027, sits outside the low-numbered block.
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.GetExtendedAddress();
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);						
		}
		
		/// <summary>
		/// Work-side counterpart of the extended home address. It reads the FullWorkAddress
		/// property and is governed by WorkPermissionMask.
		/// </summary>
		public void AddColumn_ExtendedWorkAddress()
		{
			bool allowEdit = (CurrentPersonRow.WorkPermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.ExtendedWorkAddress;
			tempColumn.Value = CurrentPersonRow.Work == null ? DBNull.Value : (object)CurrentPersonRow.Work.FullWorkAddress;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);						
		}

		/// <summary>
		/// Home address cell, read from Home.Address. AddColumn_HomeAddress2 reads Address2 for its
		/// own column.
		/// </summary>
		public void AddColumn_HomeAddress()
		{
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomeAddress;
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.Address;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);						
		}
		
		/// <summary>
		/// Home address second line, read from Home.Address2.
		/// </summary>
		public void AddColumn_HomeAddress2()
		{
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomeAddress2;
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.Address2;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;			
			ColumnValues.Add(tempColumn);			
		}
		
		/// <summary>
		/// Home city cell, read from Home.City. The property has no Home prefix, although the enum
		/// member does.
		/// </summary>
		public void AddColumn_HomeCity()
		{
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomeCity;
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.City;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);						
		}
		
		/// <summary>
		/// Home state cell, read from Home.State.
		/// </summary>
		public void AddColumn_HomeState()
		{
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomeState;
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.State;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);						
		}

		/// <summary>
		/// Home postal code cell, read from Home.Zip.
		/// </summary>
		public void AddColumn_HomeZip()
		{
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomeZip;
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.Zip;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);						
		}

		/// <summary>
		/// Home country cell. It is the last column that uses the simple pattern, and everything
		/// after it also checks RoleMask.
		/// </summary>
		public void AddColumn_HomeCountry()
		{
			bool allowEdit = (CurrentPersonRow.HomePermissionMask & SecurityPermissions.WritePermission) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HomeCountry;
			tempColumn.Value = CurrentPersonRow.Home == null ? DBNull.Value : (object)CurrentPersonRow.Home.Country;
			tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			tempColumn.MessageOnWriteAttempt = m_tNoPermission;
			ColumnValues.Add(tempColumn);						
		}


		/// <summary>
		/// First of the role-aware columns. Three inputs decide the cell: the write bit and the
		/// read bit of PersonalPermissionMask, and whether RoleMask marks the person as owned.
		/// </summary>
		public void AddColumn_Race() 
		{
			bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
			bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    // Either role bit is enough. A RoleMask with only Self set, or only Employee set,
		    // counts as owned. Columns that test Employee alone treat a Self-only person as not
		    // applicable.
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Race;
			// RaceID is stored, which is an identifier rather than display text. A missing
			// PersonalExt gives DBNull, and that DBNull is paired with the NullText chosen below.
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.RaceID;
			// A person outside both roles always gets IgnoreEdit, whatever the permission
			// bits. Only owned people are switched between AllowAll and AllowNone by the write
			// bit.
			tempColumn.Behavior = isOwnedPerson ? (allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone) : CellBehaviorEnum.IgnoreEdit;
			// For example, an Employee-role person whose mask has read but not write gets
			// AllowNone, m_tNoPermission and "<Unspecified>". With neither bit the same person
			// gets AllowNone and the helper's text. A person in neither role gets IgnoreEdit and
			// both not-applicable texts. In every case allowView changes only NullText, and Value
			// is assigned whatever the read bit is.
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				// With read rights an empty value shows "<Unspecified>". Without them the helper's
				// no-permission text is shown instead, so the user cannot tell an empty field from
				// a hidden one.
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		// Read Only
		public void AddColumn_InOutLastUpdated()
		{
		    // Read rights only pick the NullText for owned people. This column never becomes
		    // editable.
		    bool allowView = ((ReadWriteCreateDeleteEnum)CurrentPersonRow.InOutPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    // Only the Employee bit counts here, so a Self-only person gets the not-applicable
		    // texts.
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			// In the in-out columns the mask is cast to ReadWriteCreateDeleteEnum before the AND,
			// so the bit test is done in that enum's type.
			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.InOutLastUpdated;
			// Typed NullableInt. The stored value is LastUpdated or DBNull.
			tempColumn.Type = typeof(NullableInt);
			// The value is typed NullableInt above, but a missing InOut record still stores DBNull
			// rather than an empty NullableInt.
			tempColumn.Value = CurrentPersonRow.InOut == null ? DBNull.Value : (object)CurrentPersonRow.InOut.LastUpdated;
			// This column is IgnoreEdit for every person, whatever the permissions. No write
			// right is read, so only the message and NullText depend on role and read rights.
			tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit; // Read Only
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Return column, typed NullableDate. That type is used by this column only. In-out rights
		/// come from InOutPermissionMask, and ownership comes from the Employee bit alone.
		/// </summary>
		public void AddColumn_InOutReturn()
		{
		    bool allowEdit = ((ReadWriteCreateDeleteEnum)CurrentPersonRow.InOutPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = ((ReadWriteCreateDeleteEnum)CurrentPersonRow.InOutPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			// The method name says Return, while the enum member is InOutLastReturn. The ColumnID
			// is what links the cell to its column.
			tempColumn.ColumnID = (int)PeopleFieldEnum.InOutLastReturn;
			tempColumn.Type = typeof(NullableDate);
			tempColumn.Value = CurrentPersonRow.InOut == null ? DBNull.Value : (object)CurrentPersonRow.InOut.Returning;
			// Behavior and the texts are chosen by two separate tests on the same flag. Both
			// branches must stay in step so that a non-owned cell never carries the no-permission
			// message.
			if (isOwnedPerson) {
				// For example, an owned person with the InOut write bit gets AllowAll, and the
				// same person without it gets AllowNone.
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				// Non-owned people get IgnoreEdit whatever InOutPermissionMask holds, even when it
				// includes the write bit.
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// In-out comment cell. It uses the same masks and the same two-branch structure as the
		/// return column, but sets no Type.
		/// </summary>
		public void AddColumn_InOutComment()
		{
		    bool allowEdit = ((ReadWriteCreateDeleteEnum)CurrentPersonRow.InOutPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = ((ReadWriteCreateDeleteEnum)CurrentPersonRow.InOutPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.InOutComment;
			// The comment is stored as InOut.Comment holds it. Only a missing InOut record gives
			// DBNull.
			tempColumn.Value = CurrentPersonRow.InOut == null ? DBNull.Value : (object)CurrentPersonRow.InOut.Comment;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// In-out status cell. The value is StatusID, an identifier, and the ColumnID is
		/// InOutStatus rather than a name ending in ID.
		/// </summary>
		public void AddColumn_InOutStatusID()
		{
		    bool allowEdit = ((ReadWriteCreateDeleteEnum)CurrentPersonRow.InOutPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = ((ReadWriteCreateDeleteEnum)CurrentPersonRow.InOutPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.InOutStatus;
			// A person with an InOut record always gets its StatusID here. A status that is not
			// set on that record is not turned into DBNull by this method.
			tempColumn.Value = CurrentPersonRow.InOut == null ? DBNull.Value : (object)CurrentPersonRow.InOut.StatusID;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Employee number, read from the Org record. It is governed by PersonalPermissionMask
		/// rather than OrgPermissionMask, so organization rights alone do not make it editable.
		/// </summary>
		public void AddColumn_EmployeeNumber()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    // Owned means the Self or the Employee bit is set, as for the other personal-detail
		    // columns.
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.EmployeeNumber;
			// A missing Org record gives DBNull even when PersonalExt is present, because the
			// value and the personal rights come from different places.
			tempColumn.Value = CurrentPersonRow.Org == null ? DBNull.Value : (object)CurrentPersonRow.Org.EmployeeNumber;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Card number cell. It also uses PersonalPermissionMask and accepts either Self or
		/// Employee as ownership, even though the value comes from the Terminal record.
		/// </summary>
		public void AddColumn_PIDCardNumber()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.PIDCardNumber;
			// The card number comes from the Terminal record. A missing Terminal record gives
			// DBNull.
			tempColumn.Value = CurrentPersonRow.Terminal == null ? DBNull.Value : (object)CurrentPersonRow.Terminal.PIDCardNumber;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Social security number cell in the personal-detail pattern. The value is stored as
		/// PersonalExt.SSN holds it, and the read bit only selects the NullText.
		/// </summary>
		public void AddColumn_SSN()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.SSN;
			// Only a missing PersonalExt gives DBNull. A present record passes SSN through
			// unchanged, with no formatting here.
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.SSN;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		
		/// <summary>
		/// Date of birth cell, typed NullableInt. It stores the PersonalExt.DOB property itself
		/// rather than its .Value.
		/// </summary>
		public void AddColumn_DOB()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.DOB;
			tempColumn.Type = typeof(NullableInt);
			// A missing PersonalExt gives DBNull, and the owned reader then sees "<Unspecified>".
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.DOB;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Driver's licence number cell in the personal-detail pattern. No Type is set, so it is
		/// handled as plain text.
		/// </summary>
		public void AddColumn_DriverLicense()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.DriverLicense;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.DriverLicense;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Licence expiry cell, typed NullableInt. Unlike DOB, it stores the .Value of
		/// DriverLicenseExpires rather than the property itself.
		/// </summary>
		public void AddColumn_DriverLicenseExpires()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.DriverLicenseExpires;
			tempColumn.Type = typeof(NullableInt);
			// The .Value is read only after PersonalExt has been found non-null. When PersonalExt
			// is null, the conditional short-circuits to DBNull before DriverLicenseExpires is
			// touched.
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.DriverLicenseExpires.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Insurance expiry cell. The enum member is DriverInsuranceExpires, while the property is
		/// PersonalExt.InsuranceExpires, and .Value is taken as for the licence expiry.
		/// </summary>
		public void AddColumn_DriverInsuranceExpires() 
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.DriverInsuranceExpires;
			tempColumn.Type = typeof(NullableInt);
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.InsuranceExpires.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		
		/// <summary>
		/// Spouse cell in the personal-detail pattern. Either the Self or the Employee role counts
		/// as owned.
		/// </summary>
		public void AddColumn_Spouse()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Spouse;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.Spouse;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Children cell, read from PersonalExt.Children and stored as that field holds it.
		/// </summary>
		public void AddColumn_Children()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Children;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.Children;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Marital status cell. It stores MaritalStatusID, an identifier, so any display text has
		/// to be looked up outside this method.
		/// </summary>
		public void AddColumn_MaritalStatus()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.MaritalStatus;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.MaritalStatusID;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Smoker cell. Unlike the Sex column, no Type is set, and the value is whatever
		/// PersonalExt.Smoker holds.
		/// </summary>
		public void AddColumn_Smoker()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Smoker;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.Smoker;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Disabled cell, read from PersonalExt.Disabled. It uses the same ownership and mask rules
		/// as the other personal details.
		/// </summary>
		public void AddColumn_Disabled()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Disabled;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.Disabled;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// I-9 status cell. It stores I9StatusID, an identifier, under PersonalPermissionMask.
		/// </summary>
		public void AddColumn_I9Status()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.I9Status;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.I9StatusID;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		
		/// <summary>
		/// I-9 renewal cell, typed NullableInt. It stores RenewI9Status.Value, once PersonalExt has
		/// been found non-null.
		/// </summary>
		public void AddColumn_RenewI9Status()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.RenewI9Status;
			tempColumn.Type = typeof(NullableInt);
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.RenewI9Status.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Country of citizenship cell, in the personal-detail pattern with Self-or-Employee
		/// ownership.
		/// </summary>
		public void AddColumn_CountryOfCitizenship()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.CountryOfCitizenship;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.CountryOfCitizenship;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Visa cell, read from PersonalExt.Visa with no Type set.
		/// </summary>
		public void AddColumn_Visa()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Visa;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.Visa;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Visa expiry cell, typed NullableInt. Like the other expiry columns, it stores the .Value
		/// of its property.
		/// </summary>
		public void AddColumn_VisaExpires()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.VisaExpires;
			tempColumn.Type = typeof(NullableInt);
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.VisaExpires.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Passport cell, read from PersonalExt.Passport.
		/// </summary>
		public void AddColumn_Passport()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Passport;
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.Passport;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Passport expiry cell, the last of the expiry columns. It is typed NullableInt and stores
		/// PassportExpires.Value.
		/// </summary>
		public void AddColumn_PassportExpires()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & (SecurityRoles.Self | SecurityRoles.Employee)) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.PassportExpires;
			tempColumn.Type = typeof(NullableInt);
			tempColumn.Value = CurrentPersonRow.PersonalExt == null ? DBNull.Value : (object)CurrentPersonRow.PersonalExt.PassportExpires.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		public void AddColumn_Shift()
		{
		    bool allowEdit = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.PersonalPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    // Shift edits use PersonalPermissionMask, but ownership needs the Employee bit, so a
		    // Self-only person sees the not-applicable texts here.
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Shift;
			// ShiftID comes from the Org record, so a person without an Org record gets DBNull
			// here even when PersonalExt exists.
			tempColumn.Value = CurrentPersonRow.Org == null ? DBNull.Value : (object)CurrentPersonRow.Org.ShiftID;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Manager cell. It uses OrgPermissionMask for both bits and Employee-only ownership, like
		/// the organization columns that follow.
		/// </summary>
		public void AddColumn_Manager()
		{
		    bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Manager;
			tempColumn.Type = typeof(NullableInt);
			// Stores ManagerID in a NullableInt-typed cell. A missing Org record gives DBNull,
			// which pairs with the "<None>" text below.
			tempColumn.Value = CurrentPersonRow.Org == null ? DBNull.Value : (object)CurrentPersonRow.Org.ManagerID;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				// An owned person with read rights and no manager shows "<None>" instead of
				// "<Unspecified>".
				tempColumn.NullText = (allowView ? "<None>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Division cell. It stores Org.DivisionID under the organization mask with Employee-only
		/// ownership.
		/// </summary>
		public void AddColumn_Division()
		{
		    bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Division;
			tempColumn.Value = CurrentPersonRow.Org == null ? DBNull.Value : (object)CurrentPersonRow.Org.DivisionID;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Location cell. It stores Org.LocationID and has the same rules as the division.
		/// </summary>
		public void AddColumn_Location()
		{
		    bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Location;
			tempColumn.Value = CurrentPersonRow.Org == null ? DBNull.Value : (object)CurrentPersonRow.Org.LocationID;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Department cell. It stores Org.DepartmentID and has the same rules as the division.
		/// </summary>
		public void AddColumn_Department()
		{
		    bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Department;
			tempColumn.Value = CurrentPersonRow.Org == null ? DBNull.Value : (object)CurrentPersonRow.Org.DepartmentID;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}


		
		/// <summary>
		/// Current position cell under OrgPermissionMask. The value is the LastPosition object,
		/// chosen through a null test on LastPositionID.
		/// </summary>
		public void AddColumn_CurrentPosition() 
		{
		    bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.CurrentPosition;
			tempColumn.Type = typeof(NullableInt);
			// There are two levels of absence. A missing Org record and a null LastPositionID both
			// give DBNull. A position object is stored only when the ID is set, so the NullText
			// "<To Be Determined>" appears for a person who has an Org record but no position.
			tempColumn.Value = CurrentPersonRow.Org == null ? DBNull.Value : (CurrentPersonRow.Org.LastPositionID.IsNull ? DBNull.Value : (object)CurrentPersonRow.Org.LastPosition);
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<To Be Determined>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}


		public void AddColumn_SeniorityBegins()
		{
		    bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.SeniorityBegins;
			// Typed int. The value is SeniorityBegins from the Org record, or DBNull when that
			// record is missing.
			tempColumn.Type = typeof(int);
			// The value is passed on as Org.SeniorityBegins holds it, so the cell's int Type and
			// the stored object come from different sources.
			tempColumn.Value = CurrentPersonRow.Org == null ? DBNull.Value : (object)CurrentPersonRow.Org.SeniorityBegins;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Termination cell. It uses OrgPermissionMask and Employee-only ownership, and its value
		/// comes from the separate Termination record.
		/// </summary>
		public void AddColumn_Terminated()
		{
		    bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Terminated;
			tempColumn.Type = typeof(NullableInt);
			// Read from the Termination record. A missing record
			// gives DBNull, which shows "<Not Applicable>" to an owned person with read rights.
			tempColumn.Value = CurrentPersonRow.Termination == null ? DBNull.Value : (object)CurrentPersonRow.Termination.Terminated;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				// For an owned reader, a missing Termination record shows "<Not Applicable>".
				// Without read rights the helper's text is shown, as in the other columns.
				tempColumn.NullText = (allowView ? "<Not Applicable>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}
		

		public void AddColumn_Account()
	    {
	        // Account edits follow AccountPermissionMask. The value comes from SecurityAccount,
	        // and a missing account gives DBNull.
	        bool allowEdit = (CurrentPersonRow.AccountPermissionMask & SecurityPermissions.WritePermission) != 0;
	        bool allowView = (CurrentPersonRow.AccountPermissionMask & SecurityPermissions.ReadPermission) != 0;
	        bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

	        var tempColumn = new PossibleReadOnlyCell();
	        tempColumn.RowID = CurrentPersonRow.PersonID;
	        tempColumn.ColumnID = (int)PeopleFieldEnum.Account;
	        // Stores SecurityAccount.Account as it is held, under the Employee-only ownership
	        // rule.
	        tempColumn.Value = CurrentPersonRow.SecurityAccount == null ? DBNull.Value : (object)CurrentPersonRow.SecurityAccount.Account;
	        if (isOwnedPerson) {
	            tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
	        } else {
	            tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
	        }
	        if (isOwnedPerson) {
	            tempColumn.MessageOnWriteAttempt = m_tNoPermission;
	            tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
	        } else {
	            tempColumn.MessageOnWriteAttempt = tNotApplicable;
	            tempColumn.NullText = tNullTextForNotApplicable;
	        }
	        ColumnValues.Add(tempColumn);
	    }

		public void AddColumn_NextPerformanceReview()
		{
		    // Review columns use ReviewPermissionMask for both editing and the NullText choice.
		    bool allowEdit = (CurrentPersonRow.ReviewPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.ReviewPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.NextPerformanceReview;
			tempColumn.Type = typeof(NullableInt);
			// NextPerformanceReview.Value is taken once Review has been found non-null, as with
			// the expiry dates. The cell is typed NullableInt.
			tempColumn.Value = CurrentPersonRow.Review == null ? DBNull.Value : (object)CurrentPersonRow.Review.NextPerformanceReview.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		
		/// <summary>
		/// Last review date under ReviewPermissionMask. Unlike the next review, no Type is set,
		/// which matches the formatted string stored below.
		/// </summary>
		public void AddColumn_LastPerformanceReview() 
		{
		    bool allowEdit = (CurrentPersonRow.ReviewPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.ReviewPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.LastPerformanceReview;
			// Formatted like the hire date, so the cell value is a string. "<Unspecified>" is
			// handed to the formatter for an unset date.
			tempColumn.Value = CurrentPersonRow.Review == null ? DBNull.Value : (object)CurrentPersonRow.Review.LastPerformanceReview.ToShortDateString("<Unspecified>");
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}
		
		public void AddColumn_PositionStatus() 
		{
		    // Position and employment status use CompensationPermissionMask, while pay grade and
		    // pay step use the organization mask.
		    bool allowEdit = (CurrentPersonRow.CompensationPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.CompensationPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.PositionStatus;
			// Stores Compensation.PositionStatus as it is held. A missing Compensation record
			// gives DBNull and "<Unspecified>" for an owned reader.
			tempColumn.Value = CurrentPersonRow.Compensation == null ? DBNull.Value : (object)CurrentPersonRow.Compensation.PositionStatus;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);			
		}
		
		/// <summary>
		/// Employment status cell. It uses the same compensation mask and Employee-only ownership
		/// as the position status.
		/// </summary>
		public void AddColumn_EmploymentStatus() 
		{
		    bool allowEdit = (CurrentPersonRow.CompensationPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.CompensationPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.EmploymentStatus;
			// Stores Compensation.EmploymentStatus without conversion. Only a missing record gives
			// DBNull.
			tempColumn.Value = CurrentPersonRow.Compensation == null ? DBNull.Value : (object)CurrentPersonRow.Compensation.EmploymentStatus;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);			
		}

		public void AddColumn_AnnualizedPay() 
		{
		    bool allowEdit = (CurrentPersonRow.CompensationPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.CompensationPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.AnnualizedPay;
			// The cell holds a formatted string, not a number. For example, 52000 becomes
			// "52000.00" and 18.5 becomes "18.50". Whenever Compensation exists the value is never
			// DBNull, so "<No Compensation>" can only appear when the Compensation record itself
			// is missing.
			tempColumn.Value = CurrentPersonRow.Compensation == null ? DBNull.Value : (object)CurrentPersonRow.Compensation.AnnualizedCompensation.ToString("0.00");
			// An owned user with the compensation write bit gets AllowAll here, so the editable
			// content is the formatted text rather than the number.
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<No Compensation>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}
		
		
		/// <summary>
		/// Hourly pay cell. It has the same masks, ownership rule and "&lt;No Compensation&gt;"
		/// text as the annualized pay.
		/// </summary>
		public void AddColumn_HourlyPay()
		{
		    bool allowEdit = (CurrentPersonRow.CompensationPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.CompensationPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.HourlyPay;
			// Formatted the same way as the annualized pay. An hourly rate of 18.5 is stored as
			// "18.50".
			tempColumn.Value = CurrentPersonRow.Compensation == null ? DBNull.Value : (object)CurrentPersonRow.Compensation.HourlyCompensation.ToString("0.00");
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				// "<No Compensation>" is the owned reader's text for a missing record in both pay
				// columns.
				tempColumn.NullText = (allowView ? "<No Compensation>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		public void AddColumn_SuccessorsNames()
		{
		    // Successor columns use SuccessorPermissionMask. The "succeeds" columns use the
		    // separate SucceedsPermissionMask, so their rights can differ.
		    bool allowEdit = (CurrentPersonRow.SuccessorPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.SuccessorPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;
			
			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.SuccessorsNames;
			// Read straight from the row with no null check on a related record, unlike the other
			// columns. The cell value is whatever SuccessorNames.Value holds.
			tempColumn.Value = CurrentPersonRow.SuccessorNames.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				// An empty successor list shows "<None>" to an owned person with read rights.
				tempColumn.NullText = (allowView ? "<None>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}
		
		/// <summary>
		/// Successor initials cell. It uses the same SuccessorPermissionMask and "&lt;None&gt;"
		/// text as the successor names.
		/// </summary>
		public void AddColumn_SuccessorsInitials()
		{
		    bool allowEdit = (CurrentPersonRow.SuccessorPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.SuccessorPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.SuccessorsInitials;
			// Same direct read as the successor names.
			tempColumn.Value = CurrentPersonRow.SuccessorInitials.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				// As with the names, an owned reader with the read bit sees "<None>" when the
				// value is empty.
				tempColumn.NullText = (allowView ? "<None>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}
		
		/// <summary>
		/// Names of the people this person succeeds. Because it uses SucceedsPermissionMask, a user
		/// may be able to edit these cells while the successor cells stay locked, or the reverse.
		/// </summary>
		public void AddColumn_SucceedsNames()
		{
		    bool allowEdit = (CurrentPersonRow.SucceedsPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.SucceedsPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;
			
		 	PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.SucceedsNames;
			// Same direct read as the successor names.
			tempColumn.Value = CurrentPersonRow.SucceedsNames.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				tempColumn.NullText = (allowView ? "<None>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}
		
		/// <summary>
		/// Initials counterpart of AddColumn_SucceedsNames, under the same SucceedsPermissionMask.
		/// </summary>
		public void AddColumn_SucceedsInitials() 
		{
		    bool allowEdit = (CurrentPersonRow.SucceedsPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.SucceedsPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			var tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.SucceedsInitials;
			// Same direct read as the successor names.
			tempColumn.Value = CurrentPersonRow.SucceedsInitials.Value;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				// All four succession columns share "<None>" as the owned reader's text, unlike
				// the "<Unspecified>" used by most other columns.
				tempColumn.NullText = (allowView ? "<None>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		/// <summary>
		/// Active flag cell. It uses OrgPermissionMask for both bits and Employee-only ownership.
		/// </summary>
		public void AddColumn_Active()
		{
		    bool allowEdit = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.WritePermission) != 0;
		    bool allowView = (CurrentPersonRow.OrgPermissionMask & SecurityPermissions.ReadPermission) != 0;
		    bool isOwnedPerson = (CurrentPersonRow.RoleMask & SecurityRoles.Employee) != 0;

			PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
			tempColumn.RowID = CurrentPersonRow.PersonID;
			tempColumn.ColumnID = (int)PeopleFieldEnum.Active;
			// ActiveEmployee is read from the Org record. A missing record
			// gives DBNull and the "<Unspecified>" text for an owned reader.
			tempColumn.Value = CurrentPersonRow.Org == null ? DBNull.Value : (object)CurrentPersonRow.Org.ActiveEmployee;
			if (isOwnedPerson) {
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
			}else {
				tempColumn.Behavior = CellBehaviorEnum.IgnoreEdit;
			}
			if (isOwnedPerson) {
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				// An owned reader sees "<Unspecified>" when the Org record is missing. Without the
				// read bit the helper's no-permission text is used instead.
				tempColumn.NullText = (allowView ? "<Unspecified>" : PeopleGridHelper.NullTextForNoPermission);
			}else {
				tempColumn.MessageOnWriteAttempt = tNotApplicable;
				tempColumn.NullText = tNullTextForNotApplicable;
			}
			ColumnValues.Add(tempColumn);
		}

		public void AddColumns_CustomFields()
		{
		    // Only the write bit is tested for custom fields. There is no role check and no
		    // NullText, so these cells are never marked not applicable.
		    bool allowEdit = ((ReadWriteCreateDeleteEnum)CurrentPersonRow.CustomFieldsPermissionMask & SecurityPermissions.WritePermission) != 0;

			// Adds one cell per entry of CustomFieldTextArray in array order. An empty array adds
			// no cells. All of the cells share a single write check.
			for(int i = 0; i < CurrentPersonRow.CustomFieldTextArray.Length; i++) {
				PossibleReadOnlyCell tempColumn = new PossibleReadOnlyCell();
				tempColumn.RowID = CurrentPersonRow.PersonID;
				// The custom cells carry no column identity. They are placed only by their
				// position after the cells already appended.
				tempColumn.ColumnID = -1; // Special value which means "don't use ColumnID", since these aren't stored in the DataTable.
				// Each value is the array entry itself, with no conversion. A null entry is stored
				// as null, not DBNull.
				tempColumn.Value = CurrentPersonRow.CustomFieldTextArray[i];
				// Every custom cell gets the same behavior, because allowEdit is computed once
				// before the loop.
				tempColumn.Behavior = allowEdit ? CellBehaviorEnum.AllowAll : CellBehaviorEnum.AllowNone;
				tempColumn.MessageOnWriteAttempt = m_tNoPermission;
				// Calling this method twice for the same person appends a second full set of
				// custom cells after the first.
				ColumnValues.Add(tempColumn);
			}
		}
		
	}
}
