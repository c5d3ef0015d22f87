/*
 * Lets the user create or edit one custom field definition: its name, a kind picked from a combo
 * list, and options that depend on that kind. ShowDialogForInsert and ShowDialogForUpdate each
 * store the connection source, preset the controls, then hand over to MyShowDialog, which wires
 * change tracking and shows the form modally. Each committed combo selection runs SetVisibility,
 * which turns the chosen item into a stored type and base attribute value and shows only the
 * matching option controls. Save merges that base value with the visible options and then inserts
 * or updates the record. The enabled state of the Save button serves as the dirty flag that the
 * closing handler checks.
 */
namespace ApexCustomFieldCtls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data.SqlClient;
	using System.Windows.Forms;

	using QuaroTo;
	using WelleFen;
	using PrisaTia;
	using WellaRia;

	public class frmCustomField: System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox gbDecimal;
		private System.Windows.Forms.CheckBox chkOptional;
		private System.Windows.Forms.Panel pnlDate;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TextBox txtField;
		private System.Windows.Forms.Button btnItems;
		private System.Windows.Forms.RadioButton radListSpecify;
		private System.Windows.Forms.GroupBox gbList;
		private System.Windows.Forms.RadioButton radListField;
		private SelriVel.ctlSelectCustomField ctlField;
		private System.Windows.Forms.RadioButton radFixed;
		private System.Windows.Forms.CheckBox chkShowTimeAndDate;
		private System.Windows.Forms.CheckBox chkLongDateFormat;
		private PrisaTia.ctlAxNUD ctlDecimalPlaces;
		private System.Windows.Forms.RadioButton radFloating;
		private Global m_oGlobal;
		/// <summary>
		/// Null means the field has not been stored yet. Save fills in the new ID after an insert,
		/// so later saves update that record instead of inserting again.
		/// </summary>
		private NullableInt m_oFieldID = NullableInt.Null;
		/// <summary>
		/// Set to true after each successful Save, so a caller can tell after the dialog returns
		/// whether anything was written.
		/// </summary>
		public bool Saved;
		/// <summary>
		/// Base attribute value for the current kind, set by SetVisibility. Save adds the option
		/// flags to it with a bitwise OR.
		/// </summary>
		private CustomFieldAttributeEnum m_iAttributes;
		/// <summary>
		/// Stored data type for the current kind. Several kinds share Integer and differ only in
		/// m_iAttributes.
		/// </summary>
		private CustomFieldType m_iTypeID;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmCustomField()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Every SelectedIndex assignment computes the index as an enum value minus
			// CheckBoxSingle. That only works if these entries follow the enum's order with
			// consecutive values, so adding or reordering an item must keep the two in step.
			comboBox1.Items.Clear();
			comboBox1.Items.AddRange(new object[]{
				new ListItem("Checkbox, Single",(int) CustomListBoxItem.CheckBoxSingle), 
				new ListItem("Checkboxes, Group of Several",(int) CustomListBoxItem.CheckBoxGroup), 
				new ListItem("Date",(int) CustomListBoxItem.Date),
				new ListItem("Decimal/Money",(int) CustomListBoxItem.Decimal),
				new ListItem("Integer",(int) CustomListBoxItem.Integer), 
				new ListItem("Radio Buttons",(int) CustomListBoxItem.RadioButtonGroup), 
				new ListItem("Selectbox, Custom Choices", (int) CustomListBoxItem.SelectboxCustom), 
				new ListItem("Selectbox, Department", (int) CustomListBoxItem.SelectboxDepartment), 
				new ListItem("Selectbox, Division", (int) CustomListBoxItem.SelectboxDivision), 
				new ListItem("Selectbox, Employee", (int) CustomListBoxItem.SelectboxEmployee), 
				new ListItem("Selectbox, Location", (int) CustomListBoxItem.SelectboxLocation),
				new ListItem("Text, Long",(int) CustomListBoxItem.TextLong), 
				new ListItem("Text, Short",(int) CustomListBoxItem.TextShort)});
			// Setting SelectedIndex in code does not raise SelectionChangeCommitted, so
			// SetVisibility does not run here. MyShowDialog calls it later.
			comboBox1.SelectedIndex = (int)CustomListBoxItem.TextShort - (int)CustomListBoxItem.CheckBoxSingle;
		}

		/// <summary>
		/// Reads the field over a short-lived connection, copies its values into the controls, then
		/// shows the form modally. Throws FriendlyException if no record comes back.
		/// </summary>
		public void ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int fieldID)
		{
			// Setting the ID before the dialog opens makes Save take the update branch for this
			// field.
			m_oFieldID.ID = fieldID;

			m_oGlobal = global;
			CustomFieldSelect field;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				field = CustomFields.Select(cn, fieldID);
			}
			if (field == null)
				throw new FriendlyException("The field was deleted.");
			txtField.Text = field.Field;
			// The bits inside IndexMask hold either the list or select kind code or, for Decimal,
			// the fixed decimal count. Flags such as Optional lie outside the mask.
			CustomFieldAttributeEnum attributes = field.Attributes & CustomFieldAttributeEnum.IndexMask;
			chkOptional.Checked = ((field.Attributes & CustomFieldAttributeEnum.Optional) != 0);
			m_iTypeID = field.TypeID;
			// MyShowDialog calls SetVisibility before the form is shown, and SetVisibility
			// recomputes both m_iTypeID and m_iAttributes from the combo index chosen below.
			m_iAttributes = CustomFieldAttributeEnum.IndexCustom;

			switch (field.TypeID)
			{
				case CustomFieldType.Checkbox: // single
					comboBox1.SelectedIndex = (int) CustomListBoxItem.CheckBoxSingle - (int)CustomListBoxItem.CheckBoxSingle;
					break;
				case CustomFieldType.Date:
					chkLongDateFormat.Checked = ((field.Attributes & CustomFieldAttributeEnum.LongDateFormat) != 0);
					chkShowTimeAndDate.Checked = ((field.Attributes & CustomFieldAttributeEnum.ShowTimeAndDate) != 0);
					comboBox1.SelectedIndex = (int) CustomListBoxItem.Date - (int)CustomListBoxItem.CheckBoxSingle;
					break;
				case CustomFieldType.Decimal:
					comboBox1.SelectedIndex = (int) CustomListBoxItem.Decimal - (int)CustomListBoxItem.CheckBoxSingle;
					// Traced: masked bits of 2 check Fixed and show 2 places, while 0 checks
					// Floating.
					int dp = (int) attributes;
					ctlDecimalPlaces.Value = NullableDecimal.FromDecimal(dp);
					this.radFloating.Checked = (dp<=0);
					this.radFixed.Checked = (dp>0);
					break;
				case CustomFieldType.Text:
					if ((field.Attributes & CustomFieldAttributeEnum.IsLong) != 0)
						comboBox1.SelectedIndex = (int) CustomListBoxItem.TextLong - (int)CustomListBoxItem.CheckBoxSingle;
					else
						comboBox1.SelectedIndex = (int) CustomListBoxItem.TextShort - (int)CustomListBoxItem.CheckBoxSingle;
					break;
				// All remaining types are told apart by their masked attribute code. An
				// unrecognised code falls back to the Integer item.
				default: // custom listbox or radio buttons
					switch (attributes)
					{
						case CustomFieldAttributeEnum.CheckBoxGroup:
							SetListField(field);	//Set list and use list from... fields of dialog.
							m_iAttributes = attributes;
							comboBox1.SelectedIndex = (int) CustomListBoxItem.CheckBoxGroup - (int)CustomListBoxItem.CheckBoxSingle;
							break;
						case CustomFieldAttributeEnum.SelectboxDepartment:
							m_iAttributes = attributes;
							comboBox1.SelectedIndex = (int) CustomListBoxItem.SelectboxDepartment - (int)CustomListBoxItem.CheckBoxSingle;
							break;
						case CustomFieldAttributeEnum.SelectboxDivision:  
							m_iAttributes = attributes;
							comboBox1.SelectedIndex = (int) CustomListBoxItem.SelectboxDivision - (int)CustomListBoxItem.CheckBoxSingle;
							break;
						case CustomFieldAttributeEnum.SelectboxEmployee: 
							m_iAttributes = attributes;
							comboBox1.SelectedIndex = (int) CustomListBoxItem.SelectboxEmployee - (int)CustomListBoxItem.CheckBoxSingle;
							break;
						case CustomFieldAttributeEnum.SelectboxLocation:
							m_iAttributes = attributes;
							comboBox1.SelectedIndex = (int) CustomListBoxItem.SelectboxLocation - (int)CustomListBoxItem.CheckBoxSingle;
							break;
						case CustomFieldAttributeEnum.RadioButtonGroup: 
							SetListField(field);
							m_iAttributes = attributes;
							comboBox1.SelectedIndex = (int) CustomListBoxItem.RadioButtonGroup - (int)CustomListBoxItem.CheckBoxSingle;
							break;
						case CustomFieldAttributeEnum.SelectboxCustomSpecify: 
							SetListField(field);	//Set list and use list from... fields of dialog.
							m_iAttributes = attributes;
							comboBox1.SelectedIndex = (int) CustomListBoxItem.SelectboxCustom - (int)CustomListBoxItem.CheckBoxSingle;
							break;
						default: 
							comboBox1.SelectedIndex = (int) CustomListBoxItem.Integer - (int)CustomListBoxItem.CheckBoxSingle;
							break;
					}
					break;
			}

			MyShowDialog(owner);
		}

		/// <summary>
		/// A null CopyFieldID means the field keeps its own items. Otherwise the picker is pointed
		/// at the field whose list it reuses.
		/// </summary>
		private void SetListField(CustomFieldSelect field)
		{
			//Set list to specify fields or use list from... field based on copyFieldID.
			if (field.CopyFieldID.IsNull)
				this.radListSpecify.Checked = true;
			else
			{
				this.radListField.Checked = true;
				this.ctlField.SelectedInt = field.CopyFieldID.ID;
			}
		}

		/// <summary>
		/// Save disables btnSave, so when Close raises Closing the handler receives false for
		/// pending changes. If Save throws, Close is never reached.
		/// </summary>
		private void btnSave_Click  (object sender, System.EventArgs e)
		{
			Save();
			Close();
		}

		/// <summary>
		/// Builds a new CustomField from the current type, the base attributes and the visible
		/// options, then writes it through a fresh connection.
		/// </summary>
		private void Save()
		{
			CustomFieldAttributeEnum attributes = m_iAttributes;
			CustomField field = new CustomField();
			
			// Each Visible check keeps options left over from a previously chosen kind out of the
			// stored attributes.
			if (chkOptional.Visible && chkOptional.Checked)
				attributes |= CustomFieldAttributeEnum.Optional;
			if (pnlDate.Visible)
			{
				if (chkLongDateFormat.Checked)
					attributes |= CustomFieldAttributeEnum.LongDateFormat;
				
				if (chkShowTimeAndDate.Checked)
					attributes |= CustomFieldAttributeEnum.ShowTimeAndDate;
			}
			if (gbList.Visible && this.radListField.Checked)
			{
				// CopyFieldID is set only when the list group is showing and the other-field
				// option is chosen. Otherwise it keeps whatever value the new CustomField starts
				// with.
				field.CopyFieldID.ID = ctlField.SelectedInt;
			}
			if (gbDecimal.Visible && this.radFixed.Checked)
			{
				// The places count, 0 to 9 by the control's range, is ORed into the low bits. For
				// example, 2 places gives attributes | 2. Floating adds nothing, which matches the
				// load side reading 0 as Floating.
				attributes = (CustomFieldAttributeEnum)((int)attributes | decimal.ToInt32(ctlDecimalPlaces.Value.Decimal));
			}
			field.Field				= txtField.Text;
			field.Attributes		= attributes;
			// Every saved field gets the full role mask, whatever it had before.
			field.RoleMask			= PersonRoleEnum.All;
			field.TypeID			= m_iTypeID;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				int serverVersion = Company.GetServerVersion(cn);
				// Databases below build 79 accept only Text fields. The check throws before any
				// insert or update happens.
				if (serverVersion < 79 && field.TypeID != CustomFieldType.Text)
					throw new FriendlyException("Until your database is upgraded to build 79 or better, you can only use textboxes as custom fields. Please select a short or long textbox and try again.");
				// An insert stores the returned ID, so the same dialog updates the record on any
				// later save.
				if (m_oFieldID.IsNull)
					m_oFieldID.ID = field.Insert(cn);
				else
					field.Update(cn, m_oFieldID.ID);
			}
			this.Saved = true;
			// Disabling the button also clears the dirty state until the next change re-enables
			// it.
			btnSave.Enabled = false;
		}

		/// <summary>
		/// m_oFieldID stays null on this path, so the first Save inserts a new record.
		/// </summary>
		public void ShowDialogForInsert(IWin32Window owner, QuaroTo.Global global)
		{
			m_oGlobal = global;

			m_iTypeID = CustomFieldType.Text;
			comboBox1.SelectedIndex = (int) CustomListBoxItem.TextShort - (int)CustomListBoxItem.CheckBoxSingle;

			MyShowDialog(owner);
		}

		/// <summary>
		/// Hides all option controls, then for the selected combo key sets m_iTypeID and
		/// m_iAttributes and shows only the options that kind uses. An unknown key throws
		/// ApplicationException.
		/// </summary>
		private void SetVisibility()
		{
			this.pnlDate.Visible = false;
			this.chkOptional.Visible = false;
			this.gbDecimal.Visible = false;
			this.gbList.Visible = false;
			int k = ((ListItem)comboBox1.SelectedItem).Key;
			switch (k) 
			{
				case (int) CustomListBoxItem.CheckBoxSingle:	
					m_iTypeID = CustomFieldType.Checkbox;
					m_iAttributes = CustomFieldAttributeEnum.IndexCustom;
					break;
                case (int)CustomListBoxItem.CheckBoxGroup:
		 			m_iTypeID = CustomFieldType.Integer;
		 			m_iAttributes = CustomFieldAttributeEnum.CheckBoxGroup;
					this.gbList.Visible = true;
					break;
				case (int) CustomListBoxItem.Date:	
					m_iTypeID = CustomFieldType.Date;
					m_iAttributes = CustomFieldAttributeEnum.IndexCustom;
					this.chkOptional.Visible = true;
					this.pnlDate.Visible = true;
					break;
				case (int) CustomListBoxItem.Decimal:	
					m_iTypeID = CustomFieldType.Decimal;
					m_iAttributes = CustomFieldAttributeEnum.IndexCustom;
					this.chkOptional.Visible = true;
					this.gbDecimal.Visible = true;
					break;
				case (int) CustomListBoxItem.Integer:	
					m_iTypeID = CustomFieldType.Integer;
					m_iAttributes = CustomFieldAttributeEnum.IndexCustom;
					this.chkOptional.Visible = true;
					break;
				case (int) CustomListBoxItem.RadioButtonGroup:
					m_iAttributes = CustomFieldAttributeEnum.RadioButtonGroup;
					m_iTypeID = CustomFieldType.Integer;
					this.gbList.Visible = true;
					break;
				case (int) CustomListBoxItem.SelectboxCustom:
					m_iAttributes = CustomFieldAttributeEnum.SelectboxCustomSpecify;
					m_iTypeID = CustomFieldType.Integer;
					this.gbList.Visible = true;
					this.chkOptional.Visible = true;
					break;
				case (int) CustomListBoxItem.SelectboxDepartment:
					m_iAttributes = CustomFieldAttributeEnum.SelectboxDepartment;
					m_iTypeID = CustomFieldType.Integer;
					this.chkOptional.Visible = true;
					break;
				case (int) CustomListBoxItem.SelectboxDivision:	
					m_iAttributes = CustomFieldAttributeEnum.SelectboxDivision;
					m_iTypeID = CustomFieldType.Integer;
					this.chkOptional.Visible = true;
					break;
				case (int) CustomListBoxItem.SelectboxEmployee:	
					m_iTypeID = CustomFieldType.Integer;
					m_iAttributes = CustomFieldAttributeEnum.SelectboxEmployee;
					this.chkOptional.Visible = true;
					break;
				case (int) CustomListBoxItem.SelectboxLocation:	
					m_iTypeID = CustomFieldType.Integer;
					m_iAttributes = CustomFieldAttributeEnum.SelectboxLocation;
					this.chkOptional.Visible = true;
					break;
				case (int) CustomListBoxItem.TextLong:	
					m_iTypeID = CustomFieldType.Text;
					// Long text uses IndexIsLong as its base value. When the field is reloaded,
					// ShowDialogForUpdate detects it through the IsLong flag.
					m_iAttributes = CustomFieldAttributeEnum.IndexIsLong;
					break;
				case (int) CustomListBoxItem.TextShort:	
					m_iTypeID = CustomFieldType.Text;
					m_iAttributes = CustomFieldAttributeEnum.IndexCustom;
					break;
				default:
					throw new ApplicationException("Unspecified case for type of field " + k.ToString());
			}
		}

		/// <summary>
		/// Init and Requery fill the field picker before the form opens. The dirty handlers are
		/// attached only after the controls have been preset, so loading does not enable Save.
		/// </summary>
		private void MyShowDialog(IWin32Window owner)
		{
			this.ctlField.Init(m_oGlobal);
			this.ctlField.Requery();

			SetVisibility();
			EventHandler onDirty = new EventHandler(this.RaiseDirty);
			txtField.TextChanged += onDirty;
			chkOptional.CheckedChanged += onDirty;
			chkLongDateFormat.CheckedChanged += onDirty;
			chkShowTimeAndDate.CheckedChanged += onDirty;
			// This handler marks the form dirty on any index change, while SetVisibility runs only
			// on user-committed changes.
			comboBox1.SelectedIndexChanged += onDirty;
			radListSpecify.CheckedChanged += onDirty;
			radListField.CheckedChanged += onDirty;
			radFixed.CheckedChanged += onDirty;
			radFloating.CheckedChanged += onDirty;
				
			ShowDialog(owner);
		}

		private void RaiseDirty(object sender, System.EventArgs e)
		{
			RaiseDirty();
		}
		
		private void RaiseDirty()
		{
			this.btnSave.Enabled = true;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmCustomField));
			this.label1 = new System.Windows.Forms.Label();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtField = new System.Windows.Forms.TextBox();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbDecimal = new System.Windows.Forms.GroupBox();
			this.ctlDecimalPlaces = new PrisaTia.ctlAxNUD();
			this.radFixed = new System.Windows.Forms.RadioButton();
			this.radFloating = new System.Windows.Forms.RadioButton();
			this.chkOptional = new System.Windows.Forms.CheckBox();
			this.pnlDate = new System.Windows.Forms.Panel();
			this.chkShowTimeAndDate = new System.Windows.Forms.CheckBox();
			this.chkLongDateFormat = new System.Windows.Forms.CheckBox();
			this.radListSpecify = new System.Windows.Forms.RadioButton();
			this.gbList = new System.Windows.Forms.GroupBox();
			this.ctlField = new SelriVel.ctlSelectCustomField();
			this.btnItems = new System.Windows.Forms.Button();
			this.radListField = new System.Windows.Forms.RadioButton();
			this.gbDecimal.SuspendLayout();
			this.pnlDate.SuspendLayout();
			this.gbList.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(32, 21);
			this.label1.TabIndex = 30;
			this.label1.Text = "Type";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new System.Drawing.Point(48, 32);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(176, 21);
			this.comboBox1.TabIndex = 40;
			this.comboBox1.SelectionChangeCommitted += new System.EventHandler(this.comboBox1_SelectionChangeCommitted);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(32, 20);
			this.label2.TabIndex = 10;
			this.label2.Text = "Field";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtField
			// 
			this.txtField.Location = new System.Drawing.Point(48, 8);
			this.txtField.Name = "txtField";
			this.txtField.Size = new System.Drawing.Size(176, 20);
			this.txtField.TabIndex = 20;
			this.txtField.Text = "";
			// 
			// btnSave
			// 
			this.btnSave.Anchor = AnchorStyles.Bottom|AnchorStyles.Right;
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(88, 184);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 130;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = AnchorStyles.Bottom|AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(192, 184);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 140;
			this.btnCancel.Text = "&Close";
			// 
			// gbDecimal
			// 
			this.gbDecimal.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.ctlDecimalPlaces,
																					this.radFixed,
																					this.radFloating});
			this.gbDecimal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.gbDecimal.Location = new System.Drawing.Point(8, 64);
			this.gbDecimal.Name = "gbDecimal";
			this.gbDecimal.Size = new System.Drawing.Size(144, 80);
			this.gbDecimal.TabIndex = 90;
			this.gbDecimal.TabStop = false;
			this.gbDecimal.Text = "Decimal Places";
			this.gbDecimal.Visible = false;
			// 
			// ctlDecimalPlaces
			// 
			this.ctlDecimalPlaces.Checked = true;
			this.ctlDecimalPlaces.DecimalPlaces = 0;
			this.ctlDecimalPlaces.Enabled = false;
			this.ctlDecimalPlaces.FreeForm = false;
			this.ctlDecimalPlaces.Increment = new System.Decimal(new int[] {
																			   1,
																			   0,
																			   0,
																			   0});
			this.ctlDecimalPlaces.Location = new System.Drawing.Point(64, 50);
			this.ctlDecimalPlaces.Maximum = new System.Decimal(new int[] {
																			 9,
																			 0,
																			 0,
																			 0});
			this.ctlDecimalPlaces.Minimum = new System.Decimal(new int[] {
																			 0,
																			 0,
																			 0,
																			 0});
			this.ctlDecimalPlaces.Name = "ctlDecimalPlaces";
			this.ctlDecimalPlaces.ShowCheckBox = false;
			this.ctlDecimalPlaces.Size = new System.Drawing.Size(64, 20);
			this.ctlDecimalPlaces.TabEnable = true;
			this.ctlDecimalPlaces.TabIndex = 120;
			this.ctlDecimalPlaces.TextChanged += new System.EventHandler(this.RaiseDirty);
			// 
			// radFixed
			// 
			this.radFixed.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radFixed.Location = new System.Drawing.Point(8, 48);
			this.radFixed.Name = "radFixed";
			this.radFixed.Size = new System.Drawing.Size(56, 24);
			this.radFixed.TabIndex = 110;
			this.radFixed.Text = "Fixed";
			this.radFixed.CheckedChanged += new System.EventHandler(this.radFixed_CheckedChanged);
			// 
			// radFloating
			// 
			this.radFloating.Checked = true;
			this.radFloating.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radFloating.Location = new System.Drawing.Point(8, 24);
			this.radFloating.Name = "radFloating";
			this.radFloating.TabIndex = 100;
			this.radFloating.TabStop = true;
			this.radFloating.Text = "Floating";
			// 
			// chkOptional
			// 
			this.chkOptional.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkOptional.Location = new System.Drawing.Point(232, 32);
			this.chkOptional.Name = "chkOptional";
			this.chkOptional.Size = new System.Drawing.Size(64, 24);
			this.chkOptional.TabIndex = 50;
			this.chkOptional.Text = "Optional";
			this.chkOptional.Visible = false;
			// 
			// pnlDate
			// 
			this.pnlDate.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.chkShowTimeAndDate,
																				  this.chkLongDateFormat});
			this.pnlDate.Location = new System.Drawing.Point(8, 64);
			this.pnlDate.Name = "pnlDate";
			this.pnlDate.Size = new System.Drawing.Size(224, 48);
			this.pnlDate.TabIndex = 60;
			this.pnlDate.Visible = false;
			// 
			// chkShowTimeAndDate
			// 
			this.chkShowTimeAndDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkShowTimeAndDate.Location = new System.Drawing.Point(0, 24);
			this.chkShowTimeAndDate.Name = "chkShowTimeAndDate";
			this.chkShowTimeAndDate.Size = new System.Drawing.Size(120, 24);
			this.chkShowTimeAndDate.TabIndex = 80;
			this.chkShowTimeAndDate.Text = "Show Time and Date";
			// 
			// chkLongDateFormat
			// 
			this.chkLongDateFormat.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.chkLongDateFormat.Name = "chkLongDateFormat";
			this.chkLongDateFormat.Size = new System.Drawing.Size(120, 24);
			this.chkLongDateFormat.TabIndex = 70;
			this.chkLongDateFormat.Text = "Long Date Format";
			// 
			// radListSpecify
			// 
			this.radListSpecify.Checked = true;
			this.radListSpecify.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radListSpecify.Location = new System.Drawing.Point(8, 24);
			this.radListSpecify.Name = "radListSpecify";
			this.radListSpecify.Size = new System.Drawing.Size(112, 24);
			this.radListSpecify.TabIndex = 142;
			this.radListSpecify.TabStop = true;
			this.radListSpecify.Text = "Specify the items";
			this.radListSpecify.CheckedChanged += new System.EventHandler(this.radListSpecify_CheckedChanged);
			// 
			// gbList
			// 
			this.gbList.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.ctlField,
																				 this.btnItems,
																				 this.radListField,
																				 this.radListSpecify});
			this.gbList.Location = new System.Drawing.Point(8, 64);
			this.gbList.Name = "gbList";
			this.gbList.Size = new System.Drawing.Size(224, 112);
			this.gbList.TabIndex = 143;
			this.gbList.TabStop = false;
			this.gbList.Text = "List items...";
			this.gbList.Visible = false;
			// 
			// ctlField
			// 
			this.ctlField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlField.Enabled = false;
			this.ctlField.Location = new System.Drawing.Point(40, 80);
			this.ctlField.MaxDropDownItems = 8;
			this.ctlField.Name = "ctlField";
			this.ctlField.Size = new System.Drawing.Size(178, 21);
			this.ctlField.TabIndex = 146;
			this.ctlField.SelectionChangeCommitted += new System.EventHandler(this.RaiseDirty);
			// 
			// btnItems
			// 
			this.btnItems.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnItems.Location = new System.Drawing.Point(120, 24);
			this.btnItems.Name = "btnItems";
			this.btnItems.Size = new System.Drawing.Size(96, 24);
			this.btnItems.TabIndex = 145;
			this.btnItems.Text = "&Edit List...";
			this.btnItems.Click += new System.EventHandler(this.btnItems_Click);
			// 
			// radListField
			// 
			this.radListField.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radListField.Location = new System.Drawing.Point(8, 56);
			this.radListField.Name = "radListField";
			this.radListField.Size = new System.Drawing.Size(208, 24);
			this.radListField.TabIndex = 144;
			this.radListField.Text = "Use the list from a different field";
			// 
			// frmCustomField
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(298, 216);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.gbDecimal,
																		  this.chkOptional,
																		  this.btnCancel,
																		  this.btnSave,
																		  this.txtField,
																		  this.label2,
																		  this.comboBox1,
																		  this.label1,
																		  this.pnlDate,
																		  this.gbList});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCustomField";
			this.ShowInTaskbar = false;
			this.Text = "Custom Field";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmCustomField_Closing);
			this.gbDecimal.ResumeLayout(false);
			this.pnlDate.ResumeLayout(false);
			this.gbList.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmCustomField_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Passes the Save button's enabled state as the pending-changes flag. A Yes answer
			// saves before closing, and Cancel keeps the form open.
			SaveChangesResult res = StandardMsgs.SaveChanges(this, this.btnSave.Enabled);
			if (res == SaveChangesResult.Yes)
				Save();
			else if (res == SaveChangesResult.Cancel)
				e.Cancel = true;
		}

		/// <summary>
		/// The two list sources are exclusive: specifying items enables Edit List, while using
		/// another field's list enables the field picker.
		/// </summary>
		private void radListSpecify_CheckedChanged(object sender, System.EventArgs e)
		{
			bool modify = radListSpecify.Checked;
			btnItems.Enabled = modify;
			ctlField.Enabled = !modify;
		}

		/// <summary>
		/// List items are edited against a stored field ID, so an unsaved field must be saved
		/// first. Declining the prompt opens no editor.
		/// </summary>
		private void btnItems_Click(object sender, System.EventArgs e)
		{
			//First ensure that the control is saved.

			if (m_oFieldID.IsNull)
			{
				DialogResult dr = StandardMsgs.Ask(this, "You must save your changes before you can edit the list. Do you want to save your changes now?", "Save Changes?");
				if (dr != DialogResult.Yes)
					return;
				Save();
			}

			// end save first step
			using (frmCustomFieldItems frm = new frmCustomFieldItems())
				frm.ShowDialog(this, m_oGlobal, m_oFieldID.ID);
		}

		/// <summary>
		/// The places control is usable only while Fixed is selected. Save also reads it only in
		/// that case.
		/// </summary>
		private void radFixed_CheckedChanged(object sender, System.EventArgs e)
		{
			ctlDecimalPlaces.Enabled = radFixed.Checked;
		}

		private void comboBox1_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			SetVisibility();
		}
	}
}
