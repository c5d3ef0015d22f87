using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WellaRia;
using WelleFen;

namespace SelriVel
{
	/// <summary>
	/// Wraps an owner-drawn, drop-down-list ComboBox in which the user picks the field that a
	/// filter criterion tests. Init fills the list. The Is...Selected and Select... methods read
	/// and set the choice by field identity. GetSelectedOperationMask gives the host the allowed
	/// operations, the editor kind and the value-list delegate. SelectionChangeCommitted is raised
	/// on each index change once Init has finished filling.
	/// </summary>
	public class ctlSelectFilterField : System.Windows.Forms.UserControl
	{
		#region Class MyItem
		/// <summary>
		/// Tree glyph drawn before an entry's text in the open list. None draws no glyph and no
		/// indent. Middle draws a branch whose line continues to the next row. Last draws a corner
		/// that closes a group.
		/// </summary>
		private enum MyImageEnum
		{
			None,
			Middle,
			Last
		}
		/// <summary>
		/// Base of every field entry stored in the combo. Text is the short label shown in the open
		/// list, and SelectedText is the full label shown in the closed edit area. The last three
		/// fields are exactly what GetSelectedOperationMask returns for the selected entry.
		/// </summary>
		private abstract class MyItem : IComparable
		{
			public MyImageEnum Image;
			public string Text;
			public string SelectedText;
			/// <summary>
			/// Flag set of the filter operations allowed for this field; zero means none is
			/// allowed.
			/// </summary>
			public WellaRia.FilterCriterionOperationEnum OperationMask;
			/// <summary>
			/// Which value editor the host should show; entries that never set it keep the enum's
			/// default value.
			/// </summary>
			public FilterFieldValueControlEnum ValueControl;
			/// <summary>
			/// Given an open connection, returns the choices for a Combo editor; stays null when an
			/// entry sets no value list.
			/// </summary>
			public WelleFen.SqlConnectionReturnIListItemsDelegate FillComboFn;

			/// <summary>
			/// Orders entries by Text with string.CompareTo, which is culture-sensitive, so
			/// list.Sort in Init yields an alphabetical list; an object that is not a MyItem
			/// compares as equal.
			/// </summary>
			int IComparable.CompareTo(object other)
			{
				MyItem that = other as MyItem;
				if (that == null)
					return 0;
				return this.Text.CompareTo(that.Text);
			}
			/// <summary>
			/// The combo's own text for the entry, used outside owner drawing, is the full label
			/// rather than the short, indented one.
			/// </summary>
			public override string ToString()
			{
				return this.SelectedText;
			}
		}

		/// <summary>
		/// One column of one insurance benefit; BenefitID and FieldID together identify the entry,
		/// which SelectBenefitField relies on.
		/// </summary>
		private class MyItemBenefit : MyItem
		{
			public WellaRia.InsuranceBenefitFieldEnum FieldID;
			public int BenefitID;
		}
		private class MyItemPerson : MyItem
		{
			/// <summary>
			/// COBRA entries are also of this type, so person lookups and selections reach them
			/// too.
			/// </summary>
			public WellaRia.PeopleFieldEnum FieldID;
		}
		/// <summary>
		/// Field starts as an empty instance and is replaced by the record from CustomFields.List
		/// when Init builds the entry.
		/// </summary>
		private class MyItemCustomField : MyItem
		{
			public CustomFieldX Field = new CustomFieldX();

			/// <summary>
			/// Lists the choices of this custom field's lookup; Init passes it as a delegate bound
			/// to this instance, so each custom entry fills its value combo from its own
			/// LookupFieldID.
			/// </summary>
			public IListItem[] ListItems(System.Data.SqlClient.SqlConnection openConnection)
			{
				return CustomFieldItems.List(openConnection, this.Field.LookupFieldID.ID);
			}
		}
		#endregion
        
		private System.Windows.Forms.ComboBox comboBox1;

		/// <summary>
		/// Designer container; it stays null unless the designer adds components, which is why
		/// Dispose checks it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlSelectFilterField()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Disposes designer components only on an explicit dispose, not from a finalizer, then
		/// lets the base class release the window.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(176, 21);
			this.comboBox1.TabIndex = 0;
			this.comboBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox1_DrawItem);
			// 
			// ctlSelectFilterField
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.comboBox1});
			this.Name = "ctlSelectFilterField";
			this.Size = new System.Drawing.Size(176, 21);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Removes the "&lt;Unspecified&gt;" entry that Init can put at index 0; a string is the
		/// only non-MyItem placed in the list, so the type test finds it. Call this after Init has
		/// filled the list, because indexing an empty list throws.
		/// </summary>
		public void RemoveUnspecified()
		{
			if (this.comboBox1.Items[0] is string)
				this.comboBox1.Items.RemoveAt(0);
		}

		/// <summary>
		/// The List... wrappers adapt library list calls to the
		/// SqlConnectionReturnIListItemsDelegate signature, fixing any extra argument. They can
		/// then be stored in FillComboFn and run later by the host with a connection it has opened.
		/// </summary>
		private IListItem[] ListPositions(System.Data.SqlClient.SqlConnection openConnection)
		{
			return Positions.ListAsItems(openConnection, TriState.True);
		}
		private IListItem[] ListDepartments(System.Data.SqlClient.SqlConnection openConnection)
		{
			return Departments.List(openConnection);
		}
		private IListItem[] ListLocations(System.Data.SqlClient.SqlConnection openConnection)
		{
			return Locations.List(openConnection);
		}
		private IListItem[] ListShifts(System.Data.SqlClient.SqlConnection openConnection)
		{
			return Shifts.List(openConnection);
		}
		private IListItem[] MyListRaces(System.Data.SqlClient.SqlConnection openConnection)
		{
			return Races.List(openConnection);
		}
		private IListItem[] MyListPayGrades(System.Data.SqlClient.SqlConnection openConnection)
		{
			return PayGrades.List(openConnection, NullableInt.Null);
		}
		private IListItem[] MyListDivisions(System.Data.SqlClient.SqlConnection openConnection)
		{
			return Divisions.List(openConnection);
		}

		/// <summary>
		/// Rebuilds the whole list in this order: an optional "&lt;Unspecified&gt;", then the
		/// person and custom fields sorted by Text, then a fixed COBRA group, then a group of ten
		/// entries for each insurance benefit. Sorting happens before the groups are added, which
		/// keeps each group header directly above its indented children.
		/// </summary>
		public void Init(Global global, bool unspecified)
		{
			// Detaches the handler so that clearing, refilling and setting the index at the end
			// raise no SelectionChangeCommitted. Removing a handler that is not attached does
			// nothing, and the handler is reattached at the end, so repeated Init calls keep
			// exactly one subscription.
			this.comboBox1.SelectedIndexChanged -= new System.EventHandler(this.comboBox1_SelectedIndexChanged);

			// Starts empty so that the custom-field loop below adds nothing when the server
			// version is below 081.
			CustomFieldSelect[] customFields = new CustomFieldSelect[0];
			int dbVersion;
			// The connection is disposed at the end of the block; dbVersion is kept for the
			// PayGradeCode check further down.
			using (System.Data.SqlClient.SqlConnection openConnection = global.OpenConnection())
			{
				dbVersion = Company.GetServerVersion(openConnection);
				if (dbVersion >= 081)
					customFields = CustomFields.List(openConnection);
			}

			this.comboBox1.Items.Clear();
			// Added as a plain string; IsUnspecified, RemoveUnspecified and DrawItem all recognize
			// it by its type.
			if (unspecified)
				this.comboBox1.Items.Add("<Unspecified>");

			// Person and custom entries are gathered here first so they can be sorted together
			// before they go into the combo.
			ArrayList list = new ArrayList();
			MyItemPerson item;

			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.DepartmentName;
			item.Image = MyImageEnum.None;
			// The label is derived from the enum member's name through
			// StringUtilities.FormatObjectName. The Employee, Salaried and seniority entries use
			// fixed labels instead, and the division entry uses a label from company settings.
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			// Fields with a value list allow equality and also Includes and Excludes, for tests
			// against several chosen values.
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(this.ListDepartments);
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.PersonID;
			item.Image = MyImageEnum.None;
			item.Text = "Employee";
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is;
			item.ValueControl = FilterFieldValueControlEnum.Person;
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.PositionTitle;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(this.ListPositions);
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.DivisionName;
			item.Image = MyImageEnum.None;
			// The label comes from company settings, so this entry's place in the sorted list
			// depends on that setting.
			item.Text = global.CompanySettings.DivisionLabel;
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
            item.FillComboFn = new WelleFen.SqlConnectionReturnIListItemsDelegate(MyListDivisions);
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.EmploymentStatusName;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			// The static method is used directly because its signature already matches the
			// delegate.
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(EmploymentStatuses.List);
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.Active;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
            // Yes/no fields offer only IsTrue and IsFalse, and set no ValueControl or FillComboFn.
            item.OperationMask = FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.IsSupervisor;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
            item.OperationMask = FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.IsTerminated;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
            item.OperationMask = FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.Location;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(this.ListLocations);
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.ManagerEmpId;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			// Unlike SupervisorEmpId, this entry also allows IsTrue and IsFalse alongside the
			// person picker.
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes | FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
			item.ValueControl = FilterFieldValueControlEnum.Person;
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.MaritalStatus;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Includes;
			item.ValueControl = FilterFieldValueControlEnum.Text;
			list.Add(item);
			// This entry is offered only when the server version read above is at least 103.
			if (dbVersion >= 103)
			{
				item = new MyItemPerson();
				item.FieldID = PeopleFieldEnum.PayGradeCode;
				item.Image = MyImageEnum.None;
				item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
				item.SelectedText = item.Text;
				item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes | FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
				item.ValueControl = FilterFieldValueControlEnum.Combo;
				item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(this.MyListPayGrades);
				list.Add(item);
			}
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.PositionStatus;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(PositionStatuses.List);
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.RaceDescription;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(this.MyListRaces);
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.Salaried;
			item.Image = MyImageEnum.None;
			item.Text = "Salaried";
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
			// The entry names a Combo editor but sets no FillComboFn, so GetSelectedOperationMask
			// returns a null delegate for it.
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.SeniorityDate;
			item.Image = MyImageEnum.None;
			item.Text = "Seniorty Begins/Date of Hire";
			item.SelectedText = item.Text;
			// Date fields get equality, Between and the four ordering comparisons, edited with the
			// DateTime control.
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.ShiftName;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(this.ListShifts);
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.SupervisorEmpId;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
			item.ValueControl = FilterFieldValueControlEnum.Person;
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.StartDate;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			// StartDate adds IsTrue and IsFalse to the date comparisons that SeniorityDate allows.
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo | FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			list.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.TrainingBegan;
			item.Image = MyImageEnum.None;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
            item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(Trainings.List);
			list.Add(item);

            // Each custom field is mapped by its TypeID to a value editor and an operation mask;
            // the record itself is kept on the entry so that IsCustomFieldSelected can return it.
            foreach (CustomFieldSelect customField in customFields)
            {
                MyItemCustomField customItem = new MyItemCustomField();
                // Replaces the empty CustomFieldX created by the field initializer.
                customItem.Field = customField;
				customItem.Image = MyImageEnum.None;
				customItem.Text = customField.Field;
				customItem.SelectedText = customField.Field;
                switch (customField.TypeID)
                {
                    // Checkbox fields get only the true/false tests and keep the default
                    // ValueControl.
                    case CustomFieldType.Checkbox:
						customItem.OperationMask = FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
                        break;

                    // Custom dates allow IsNot as well as everything the built-in date fields
                    // allow.
                    case CustomFieldType.Date:
						customItem.ValueControl = FilterFieldValueControlEnum.DateTime;
						customItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo | FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;
                        break;

                    // Decimal fields allow equality and range comparisons but no true/false tests.
                    case CustomFieldType.Decimal:
						customItem.ValueControl = FilterFieldValueControlEnum.Decimal;
						customItem.OperationMask = FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo | FilterCriterionOperationEnum.IsNot;
                        break;

                    // Integer fields start with equality and then take their editor from the
                    // control bits of Attributes. For example, with Lookup_Departments set and
                    // Text_MultiLine clear, the result is Is|IsNot|Includes|Excludes, a Combo
                    // editor, and ListDepartments as the fill function.
                    case CustomFieldType.Integer:
						customItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot;
                        // A field with the Text_MultiLine bit set also allows the null and not-null
                        // tests, on top of equality.
                        if ((customField.Attributes & CustomFieldAttributeEnum.Text_MultiLine) != 0)
							customItem.OperationMask |= FilterCriterionOperationEnum.IsFalse | FilterCriterionOperationEnum.IsTrue;

                        // Only the bits under CustomFieldControlMask choose the case below, so
                        // other attribute bits such as Text_MultiLine do not affect the choice.
                        CustomFieldAttributeEnum attr = CustomFieldAttributeEnum.CustomFieldControlMask & customField.Attributes;
                        switch (attr)
                        {
                            case CustomFieldAttributeEnum.Lookup_Locations:
								customItem.ValueControl = FilterFieldValueControlEnum.Combo;
								customItem.OperationMask |= FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
                                customItem.FillComboFn = new SqlConnectionReturnIListItemsDelegate(this.ListLocations);
                                break;

                            case CustomFieldAttributeEnum.Lookup_Departments:
								customItem.ValueControl = FilterFieldValueControlEnum.Combo;
								customItem.OperationMask |= FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
                                customItem.FillComboFn = new SqlConnectionReturnIListItemsDelegate(this.ListDepartments);
                                break;
                            case CustomFieldAttributeEnum.Lookup_Divisions:
								customItem.ValueControl = FilterFieldValueControlEnum.Combo;
								customItem.OperationMask |= FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
                                customItem.FillComboFn = new SqlConnectionReturnIListItemsDelegate(this.MyListDivisions);
                                break;

                            // Employee lookups use the person picker, so no fill function is set.
                            case CustomFieldAttributeEnum.Lookup_Employees:
								customItem.ValueControl = FilterFieldValueControlEnum.Person;
								customItem.OperationMask |= FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
                                break;

                            // Uses the field's own lookup list but, unlike multiple choice, adds
                            // no Includes or Excludes.
                            case CustomFieldAttributeEnum.Comment_Text:
								customItem.ValueControl = FilterFieldValueControlEnum.Combo;
								customItem.FillComboFn = new SqlConnectionReturnIListItemsDelegate(customItem.ListItems);
                                break;

                            case CustomFieldAttributeEnum.Comment_YesNo:
								// Yes/No replaces the mask entirely rather than adding to it, so
								// only Is and IsNot are offered, even for multi-line text.
								customItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot;
								customItem.ValueControl = FilterFieldValueControlEnum.Combo;
								customItem.FillComboFn = new SqlConnectionReturnIListItemsDelegate(customItem.ListItems);
                                break;

                            case CustomFieldAttributeEnum.Comment_MultipleChoice:
								customItem.ValueControl = FilterFieldValueControlEnum.Combo;
								customItem.OperationMask |= FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
								customItem.FillComboFn = new SqlConnectionReturnIListItemsDelegate(customItem.ListItems);
                                break;
							// A plain integer field, with no list or lookup, adds range comparisons
							// to the equality and null tests set above.
							default:
								customItem.ValueControl = FilterFieldValueControlEnum.Integer;
								customItem.OperationMask |= FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
								break;
                        }
                        break;

                    // Every other type is edited as free text with equality and Includes/Excludes
                    // tests.
                    default:
						customItem.ValueControl = FilterFieldValueControlEnum.Text;
						customItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
                        break;
                }
				list.Add(customItem);
            }
            // Uses MyItem's IComparable, so this block is alphabetical by Text; entries added
            // after this line keep their insertion order.
            list.Sort();
            this.comboBox1.Items.AddRange(list.ToArray());

			// COBRA group header, followed by children indented with Middle glyphs and closed by
			// the Declined entry with Last. The children share short labels such as "Notified", so
			// SelectedText carries a prefixed label for the closed combo.
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.COBRA;
			item.Image = MyImageEnum.None;
			item.Text = "COBRA";
			item.SelectedText = "COBRA Eligibility & Enrollment";
            item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot;
			item.ValueControl = FilterFieldValueControlEnum.BenefitEnrollment;
			this.comboBox1.Items.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.COBRANotified;
			item.Image = MyImageEnum.Middle;
			item.Text = "Notified";
			item.SelectedText = "COBRA Notified";
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			this.comboBox1.Items.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.EligibleDate;
			item.Image = MyImageEnum.Middle;
			item.Text = "Eligible";
			item.SelectedText = "COBRA Eligible";
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			this.comboBox1.Items.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.FirstEnrolled;
			item.Image = MyImageEnum.Middle;
			item.Text = "First Enrolled";
			item.SelectedText = "COBRA First Enrolled";
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			this.comboBox1.Items.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.LastEnrolled;
			item.Image = MyImageEnum.Middle;
			item.Text = "Last Enrolled";
			item.SelectedText = "COBRA Last Enrolled";
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			this.comboBox1.Items.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.COBRAExpires;
			item.Image = MyImageEnum.Middle;
			item.Text = "Expires";
			item.SelectedText = "COBRA Expires";
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			this.comboBox1.Items.Add(item);
			item = new MyItemPerson();
			item.FieldID = PeopleFieldEnum.DeclinedDate;
			item.Image = MyImageEnum.Last;
			item.Text = "Declined";
			item.SelectedText = "COBRA Declined/Discontinued";
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			this.comboBox1.Items.Add(item);

			// A second connection, opened after the first one is closed, reads the insurance
			// benefits.
			InsuranceBenefitX[] benefits;
			using (SqlConnection cn = global.OpenConnection())
			{
				benefits = InsuranceBenefits.List(cn);
			}
			// Each benefit adds a header with its own name plus nine children, all carrying the
			// same BenefitID. For example, a benefit named "Dental" shows "Dental" and then
			// indented "Provider" through "Declined" in the list, and choosing Provider shows
			// "Dental Provider" in the closed box.
			foreach (InsuranceBenefitX benefit in benefits)
			{
				MyItemBenefit myItem;

				myItem = new MyItemBenefit();
				myItem.FieldID = InsuranceBenefitFieldEnum.EligibilityAndEnrollment;
				myItem.BenefitID = benefit.BenefitID;
				myItem.Image = MyImageEnum.None;
				myItem.Text = benefit.Benefit;
                myItem.SelectedText = benefit.Benefit + " Eligibility & Enrollment";
                myItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot;
                myItem.ValueControl = FilterFieldValueControlEnum.BenefitEnrollment;
				this.comboBox1.Items.Add(myItem);

				myItem = new MyItemBenefit();
				myItem.FieldID = InsuranceBenefitFieldEnum.Provider;
				myItem.BenefitID = benefit.BenefitID;
				myItem.Image = MyImageEnum.Middle;
				myItem.Text = "Provider";
				myItem.SelectedText = benefit.Benefit + " Provider";
				// Provider, Plan and Coverage are free-text fields matched only with Includes and
				// Excludes.
				myItem.OperationMask = FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
				myItem.ValueControl = FilterFieldValueControlEnum.Text;
				this.comboBox1.Items.Add(myItem);

                myItem = new MyItemBenefit();
                myItem.FieldID = InsuranceBenefitFieldEnum.Plan;
                myItem.BenefitID = benefit.BenefitID;
                myItem.Image = MyImageEnum.Middle;
                myItem.Text = "Plan";
                myItem.SelectedText = benefit.Benefit + " Plan";
                myItem.OperationMask = FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
                myItem.ValueControl = FilterFieldValueControlEnum.Text;
                this.comboBox1.Items.Add(myItem);

                myItem = new MyItemBenefit();
                myItem.FieldID = InsuranceBenefitFieldEnum.Coverage;
                myItem.BenefitID = benefit.BenefitID;
                myItem.Image = MyImageEnum.Middle;
                myItem.Text = "Coverage";
                myItem.SelectedText = benefit.Benefit + " Coverage";
                myItem.OperationMask = FilterCriterionOperationEnum.Includes | FilterCriterionOperationEnum.Excludes;
                myItem.ValueControl = FilterFieldValueControlEnum.Text;
                this.comboBox1.Items.Add(myItem);

				myItem = new MyItemBenefit();
				myItem.FieldID = InsuranceBenefitFieldEnum.Notified;
				myItem.BenefitID = benefit.BenefitID;
				myItem.Image = MyImageEnum.Middle;
				myItem.Text = "Notified";
				myItem.SelectedText = benefit.Benefit + " Notified";
				myItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
				myItem.ValueControl = FilterFieldValueControlEnum.DateTime;
				this.comboBox1.Items.Add(myItem);

				myItem = new MyItemBenefit();
				myItem.FieldID = InsuranceBenefitFieldEnum.Eligible;
				myItem.BenefitID = benefit.BenefitID;
				myItem.Image = MyImageEnum.Middle;
				myItem.Text = "Eligible";
				myItem.SelectedText = benefit.Benefit + " Eligible";
				myItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
				myItem.ValueControl = FilterFieldValueControlEnum.DateTime;
				this.comboBox1.Items.Add(myItem);

				myItem = new MyItemBenefit();
				myItem.FieldID = InsuranceBenefitFieldEnum.FirstEnrolled;
				myItem.BenefitID = benefit.BenefitID;
				myItem.Image = MyImageEnum.Middle;
				myItem.Text = "First Enrolled";
				myItem.SelectedText = benefit.Benefit + " First Enrolled";
				myItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
				myItem.ValueControl = FilterFieldValueControlEnum.DateTime;
				this.comboBox1.Items.Add(myItem);

				myItem = new MyItemBenefit();
				myItem.FieldID = InsuranceBenefitFieldEnum.LastEnrolled;
				myItem.BenefitID = benefit.BenefitID;
				myItem.Image = MyImageEnum.Middle;
				myItem.Text = "Last Enrolled";
				myItem.SelectedText = benefit.Benefit + " Last Enrolled";
				myItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
				myItem.ValueControl = FilterFieldValueControlEnum.DateTime;
				this.comboBox1.Items.Add(myItem);

				myItem = new MyItemBenefit();
				myItem.FieldID = InsuranceBenefitFieldEnum.Expires;
				myItem.BenefitID = benefit.BenefitID;
				myItem.Image = MyImageEnum.Middle;
				myItem.Text = "Expires";
				myItem.SelectedText = benefit.Benefit + " Expires";
				myItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
				myItem.ValueControl = FilterFieldValueControlEnum.DateTime;
				this.comboBox1.Items.Add(myItem);

				myItem = new MyItemBenefit();
				myItem.FieldID = InsuranceBenefitFieldEnum.Declined;
				myItem.BenefitID = benefit.BenefitID;
				myItem.Image = MyImageEnum.Last;
				myItem.Text = "Declined";
				myItem.SelectedText = benefit.Benefit + " Declined/Discontinued";
				myItem.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
				myItem.ValueControl = FilterFieldValueControlEnum.DateTime;
				this.comboBox1.Items.Add(myItem);

			}

			// Selects "<Unspecified>" if it was added, otherwise the first sorted field. The list
			// is never empty here because the fixed person and COBRA entries are always added, and
			// the handler is still detached, so no event is raised.
			this.comboBox1.SelectedIndex = 0;

			this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);

		}

		/// <summary>
		/// The parameters are ref, so on false they keep whatever the caller passed in; the result
		/// is false for the unspecified entry and for person or custom fields.
		/// </summary>
		public bool IsBenefitFieldSelected(ref int benefitID, ref InsuranceBenefitFieldEnum fieldID)
		{
			MyItemBenefit item = this.comboBox1.SelectedItem as MyItemBenefit;
			if (item == null)
				return false;
			benefitID = item.BenefitID;
			fieldID = item.FieldID;
			return true;
		}
		public bool IsPersonFieldSelected(ref PeopleFieldEnum fieldID)
		{
			// Also true for the COBRA entries, since they are person entries.
			MyItemPerson item = this.comboBox1.SelectedItem as MyItemPerson;
			if (item == null)
				return false;
			fieldID = item.FieldID;
			return true;
		}
		/// <summary>
		/// Because field is an out parameter, it is set to null whenever the selection is not a
		/// custom field.
		/// </summary>
		public bool IsCustomFieldSelected(out CustomFieldX field)
		{
			MyItemCustomField item = this.comboBox1.SelectedItem as MyItemCustomField;
			if (item == null)
			{
				field = null;
				return false;
			}
			field = item.Field;
			return true;
		}
		/// <summary>
		/// True only for the "&lt;Unspecified&gt;" entry; false when nothing is selected, since
		/// null is not a string.
		/// </summary>
		public bool IsUnspecified()
		{
			return (this.comboBox1.SelectedItem is string);
		}

		/// <summary>
		/// Linear scan that matches both BenefitID and FieldID and selects the first match. If
		/// nothing matches, the current selection stays. A change of index raises
		/// SelectedIndexChanged, and so SelectionChangeCommitted.
		/// </summary>
		public void SelectBenefitField(int benefitID, InsuranceBenefitFieldEnum fieldID)
		{
			foreach (object item in this.comboBox1.Items)
			{
				MyItemBenefit myItem = item as MyItemBenefit;
				if (myItem != null)
				{
					if (myItem.BenefitID == benefitID && myItem.FieldID == fieldID)
					{
						this.comboBox1.SelectedItem = item;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Same scan, keyed only by PeopleFieldEnum.
		/// </summary>
		public void SelectPersonField(PeopleFieldEnum fieldID)
		{
			foreach (object item in this.comboBox1.Items)
			{
				MyItemPerson myItem = item as MyItemPerson;
				if (myItem != null)
				{
					if (myItem.FieldID == fieldID)
					{
						this.comboBox1.SelectedItem = item;
						break;
					}
				}
			}
		}
		/// <summary>
		/// Matches on the FieldID of the stored custom field record.
		/// </summary>
		public void SelectCustomField(int fieldID)
		{
			foreach (object item in this.comboBox1.Items)
			{
				MyItemCustomField myItem = item as MyItemCustomField;
				if (myItem != null)
				{
					if (myItem.Field.FieldID == fieldID)
					{
						this.comboBox1.SelectedItem = item;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Routes the criterion to the Select... method for its type, checking benefit first, then
		/// person, then custom; any other type throws ApplicationException naming the type.
		/// </summary>
		public void SelectField(FilterCriterion criterion)
		{
			FilterCriterionBenefit benefitCriterion = criterion as FilterCriterionBenefit;
			FilterCriterionCustom customCriterion = criterion as FilterCriterionCustom;
			FilterCriterionPerson personCriterion = criterion as FilterCriterionPerson;

			if (benefitCriterion != null)
				this.SelectBenefitField(benefitCriterion.BenefitID, benefitCriterion.FieldID);
			else if (personCriterion != null)
				this.SelectPersonField(personCriterion.FieldID);
			else if (customCriterion != null)
				this.SelectCustomField(customCriterion.FieldID);
			else
				throw new System.ApplicationException("Unrecognized type of criterion, " + criterion.GetType().FullName);
		}

		/// <summary>
		/// For the selected field, returns its mask, editor kind and fill delegate. When the
		/// unspecified entry is selected or nothing is, it returns an empty mask, the Combo editor
		/// and no delegate.
		/// </summary>
		public void GetSelectedOperationMask(out WellaRia.FilterCriterionOperationEnum operationMask, out FilterFieldValueControlEnum valueControl, out WelleFen.SqlConnectionReturnIListItemsDelegate fillComboFn)
		{
			MyItem item = this.comboBox1.SelectedItem as MyItem;
			if (item == null)
			{
				operationMask = 0;
				valueControl = FilterFieldValueControlEnum.Combo;
				fillComboFn = null;
			}
			else
			{
				operationMask = item.OperationMask;
				valueControl = item.ValueControl;
				fillComboFn = item.FillComboFn;
			}
		}

		/// <summary>
		/// Owner-draws each entry. The closed edit area shows SelectedText flush left. Entries in
		/// the open list show Text, preceded by a tree glyph and an indent when Image is not None.
		/// A disabled control gets a control-colored background and dark text.
		/// </summary>
		private void comboBox1_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (this.Enabled)
				e.DrawBackground();
			else
				e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);

			object item;
			// Index is -1 when there is no entry to draw, and then only the background is painted.
			if (e.Index >= 0)
				item = this.comboBox1.Items[e.Index];
			else
				return;

			Brush textBrush;
			// The disabled state takes precedence over selection; unselected entries use the
			// event's foreground color and selected ones use the highlight text color.
			if (! this.Enabled)
				textBrush = SystemBrushes.ControlDark;
			else if ((e.State & DrawItemState.Selected) == 0)
				textBrush = new SolidBrush(e.ForeColor);
			else
				textBrush = SystemBrushes.HighlightText;

			// The "<Unspecified>" string is drawn flush left and returns before the focus
			// rectangle is drawn.
			if (item is string)
			{
				e.Graphics.DrawString(item.ToString(), this.comboBox1.Font, textBrush, e.Bounds.X, e.Bounds.Y);
				return;
			}

			MyItem myItem = item as MyItem;
			if (myItem == null)
				return;

			// The ComboBoxEdit flag marks drawing of the closed box's edit area rather than a row
			// of the open list.
			if ((e.State & DrawItemState.ComboBoxEdit) == 0)
			{
				if (myItem.Image == MyImageEnum.None)

					e.Graphics.DrawString(myItem.Text, this.comboBox1.Font, textBrush, e.Bounds.X, e.Bounds.Y);

				else
				{
					// Glyph geometry comes from half the row height. For example, a 16-pixel row
					// gives width 8: the vertical line is 8 pixels in, p1 is at the top, p2 is 8
					// pixels down, p3 is at the bottom 16 down, and p4 is 8 pixels right of p2.
					// The text then starts 16 pixels from the left.
					float x = e.Bounds.Left;
					Pen pen = new Pen(textBrush, 1);
					float width = e.Bounds.Height / 2f;
					x += width;
					PointF p1 = new PointF(x, e.Bounds.Y);
					PointF p2 = new PointF(x, e.Bounds.Y + width);
					PointF p3 = new PointF(x, e.Bounds.Y + width + width);
					PointF p4 = new PointF(x + width, e.Bounds.Y + width);
					switch (myItem.Image)
					{
						// Middle draws the full vertical p1 to p3 plus the stub p2 to p4, a branch
						// joining the next row. Last draws p1, p2, p4, a corner that ends the
						// group.
						case MyImageEnum.Middle:
							e.Graphics.DrawLine(pen, p1, p3);
							e.Graphics.DrawLine(pen, p2, p4);
							break;
						case MyImageEnum.Last:
							e.Graphics.DrawLines(pen, new PointF[] { p1, p2, p4 });
							break;
					}

					x += width;
					e.Graphics.DrawString(myItem.Text, this.comboBox1.Font, textBrush, x, e.Bounds.Y);
				}
			}
			else
			{
				e.Graphics.DrawString(myItem.SelectedText, this.comboBox1.Font, textBrush, e.Bounds.X, e.Bounds.Y);
			}
			e.DrawFocusRectangle();
		}

		/// <summary>
		/// Raised on every SelectedIndexChanged of the inner combo once Init has reattached the
		/// handler, whether the change came from the user or from the Select... methods.
		/// </summary>
		public event EventHandler SelectionChangeCommitted;
		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.SelectionChangeCommitted != null)
				SelectionChangeCommitted(this, new EventArgs());
		}
	}
}
