/*
 * A user control that shows one custom field with whichever child editor suits the field's type
 * and attributes, leaving the other editors hidden. Init must run first to store the global object
 * and the permission; with no permission, Requery shows only the label and a read-only "Permission
 * Denied" box. Otherwise Requery loads lookup items from the database when needed, picks and lays
 * out the editor, records PreferredHeight, and stores a getter delegate that GetSelectedValue
 * later calls to read the edited value. Edits in every shown editor route to RaiseDirtyRaised,
 * which sets Dirty and raises DirtyRaised.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Globalization;

using QuaroTo;
using WelleFen;
using WellaRia;
using PrisaTia;
using SelriVel;


namespace ApexCustomFieldCtls {
	public class ctlCustomField : System.Windows.Forms.UserControl {
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.CheckBox checkBox1;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.RadioButton radioButton1;
		private PrisaTia.ctlAxDateTimePicker ctlAxDateTimePicker1;
		private PrisaTia.ctlAxNUD ctlAxNUD1;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private SelriVel.ctlSelectPerson ctlSelectPerson1;
		private System.Windows.Forms.TextBox txtDenied;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Bottom edge of the last editor Requery made visible, so the host can size this control;
		/// it stays 0 until Requery runs.
		/// </summary>
		private int m_iPreferredHeight = 0;
		
		
		/// <summary>
		/// Raised only on the first change while Dirty is false; the caller must reset Dirty to
		/// hear later changes.
		/// </summary>
		public event EventHandler DirtyRaised;		
		public bool Dirty;

		/// <summary>
		/// Getter chosen by Requery for the visible editor; it stays null when permission is 0, so
		/// GetSelectedValue then throws.
		/// </summary>
		private VoidReturnObjectDelegate m_oFnGetValue;
		/// <summary>
		/// 0 means no access, and Requery treats it as denied, so Init must set this before Requery
		/// is called.
		/// </summary>
		private ReadWriteEnum m_iPermission = 0;
		private QuaroTo.Global m_oGlobal = null;
		private CustomFieldType m_iType;
		private CustomFieldAttributeEnum m_iAttributes;
		/// <summary>
		/// True only for Integer fields whose attribute is Department, Division, Location or
		/// Select_DropDown_MultipleOpt, which routes them to comboBox1.
		/// </summary>
		private bool m_fCombo;
		public int FieldID;

		public ctlCustomField() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary>
		/// Wrappers so the static list calls match SqlConnectionReturnIListItemsDelegate and
		/// Requery can share one open-and-fetch step.
		/// </summary>
		private IListItem[] MyListDivisions(SqlConnection connection) {
			return Divisions.List(connection);
		}
		private IListItem[] MyListDepartments(SqlConnection connection) {
			return Departments.List(connection);
		}
		private IListItem[] MyListLocations(SqlConnection connection) {
			return Locations.List(connection);
		}

		public int PreferredHeight {
			get {
				return this.m_iPreferredHeight;
			}
		}

		/// <summary>
		/// The Dirty check makes this fire once per clean period, however many edits follow.
		/// </summary>
		private void RaiseDirtyRaised() {
			if(!this.Dirty) {
				Dirty = true;
				if (DirtyRaised != null)
					DirtyRaised(this, new EventArgs());
			}
		}
		// have to have so signature matches delegate since we use
		// same method for both EventHandler and ItemCheckEventHandler
		private void RaiseDirtyRaised(System.Object sender, System.Windows.Forms.ItemCheckEventArgs e) {
			RaiseDirtyRaised();
		}
		private void RaiseDirtyRaised(System.Object sender, System.EventArgs e) {
			RaiseDirtyRaised();
		}
		/// <summary>
		/// With permission 0 the early return skips the loop below, so the children keep their
		/// designer state. Otherwise the Write bit decides editability: text boxes become ReadOnly
		/// while other direct children are disabled.
		/// </summary>
		public void Init(Global global, ReadWriteEnum permission) {
			this.m_oGlobal = global;
			this.m_iPermission = permission;
			if (permission == 0) {
				label1.Visible = true;
				label1.Enabled = false;
				txtDenied.Visible = true;
				txtDenied.Enabled = false;
				return;
			}
			bool enable = ((permission & ReadWriteEnum.Write) > 0);
			foreach (Control c in this.Controls) {
				if (c is TextBox)
					((TextBox)c).ReadOnly = !enable;
				else
					c.Enabled = enable;
			}
		}
		/// <summary>
		/// The returned type depends on the editor Requery chose: string, bool, NullableInt,
		/// NullableDecimal or the date picker's value.
		/// </summary>
		public object GetSelectedValue() {
			if (this.m_oFnGetValue == null)
				throw new ApplicationException("Call Requery(CustomField, object) before calling GetSelectedValue()");
			return this.m_oFnGetValue();
		}
		/// <summary>
		/// In the denied branch only the label text and height change; no getter is assigned and no
		/// data is loaded.
		/// </summary>
		public void Requery(ICustomFieldX field, object val) {
			if (this.m_iPermission == 0) {
				this.label1.Text = field.Field;
				label1.Visible = true;
				label1.Enabled = false;
				txtDenied.Enabled = false;
				this.m_iPreferredHeight = txtDenied.Bottom;
				return;
			}
			// One delegate shared by the check box, text boxes and radio buttons so they all mark
			// the control dirty.
			EventHandler dirtyRaised = new EventHandler(RaiseDirtyRaised);
			this.FieldID = field.FieldID;
			this.m_iType = field.TypeID;
			this.m_iAttributes = field.Attributes;
			m_fCombo = false;
			bool fAllowUnspecified = ((field.Attributes & CustomFieldAttributeEnum.UnspecifiedAllowed) > 0);
			// Empty by default, so the item loops below add nothing when no lookup applies.
			IListItem[] items = new ListItem[0];
			// For Integer fields the masked attribute picks the item source: the organisational
			// lists through itemsFn, or CustomFieldItems for the three select styles.
			if (field.TypeID == CustomFieldType.Integer) {
				CustomFieldAttributeEnum attrLower = (field.Attributes & CustomFieldAttributeEnum.AttributeMask);
				SqlConnectionReturnIListItemsDelegate itemsFn = null;
				switch (attrLower) {
					case CustomFieldAttributeEnum.Department:
						m_fCombo = true;
						itemsFn = new SqlConnectionReturnIListItemsDelegate(MyListDepartments);
						break;
					case CustomFieldAttributeEnum.Division:
						m_fCombo = true;
						itemsFn = new SqlConnectionReturnIListItemsDelegate(MyListDivisions);
						break;
					case CustomFieldAttributeEnum.Location:
						m_fCombo = true;
						itemsFn = new SqlConnectionReturnIListItemsDelegate(MyListLocations);
						break;
					case CustomFieldAttributeEnum.Select_DropDown_MultipleOpt:
					case CustomFieldAttributeEnum.Select_Checkboxes:
					case CustomFieldAttributeEnum.Select_RadioButtons:
						// Only the drop-down style uses the combo; check boxes and radio buttons
						// get their own controls but still need the items.
						m_fCombo = (attrLower == CustomFieldAttributeEnum.Select_DropDown_MultipleOpt);
						// A connection is opened per lookup and disposed once the items are read.
						using (SqlConnection conn = this.m_oGlobal.OpenConnection()) {
							items = CustomFieldItems.List(conn, field.LookupFieldID.ID);
						}
						break;
				}
				if (itemsFn != null) {
					using (SqlConnection conn = this.m_oGlobal.OpenConnection()) {
						items = itemsFn(conn);
					}
				}
			}

			// Default height for the single-line text branch, which does not set its own.
			this.m_iPreferredHeight = textBox1.Bottom;
			switch(field.TypeID) {
				case CustomFieldType.Decimal: {
					NullableDecimal val2 = val as NullableDecimal;
					if (val2 == null)
						throw new ApplicationException("FieldType=Decimal but type of value is " + val.GetType().ToString());
					this.label1.Text = field.Field;
					label1.Visible = true;
					ctlAxNUD1.Visible = true;
					// The check box is always shown when the value is null, even if unspecified is
					// not allowed, so the null state can be displayed.
					ctlAxNUD1.ShowCheckBox = val2.IsNull ? true : fAllowUnspecified;
					// The masked attribute gives the decimal places, capped at 10; 0 or less means
					// free-form with 10 places. For example, 3 gives 3 places and 15 gives 10.
					int decimals = (int)(field.Attributes & CustomFieldAttributeEnum.AttributeMask);
					if (decimals >= 10)
						decimals = 10;
					if (decimals <= 0) {
						ctlAxNUD1.DecimalPlaces = 10;
						ctlAxNUD1.FreeForm = true;
					} else
						ctlAxNUD1.DecimalPlaces = decimals;
					ctlAxNUD1.Value = val2;
					this.m_iPreferredHeight = ctlAxNUD1.Bottom;
					m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromDecimal);
					break; }
				case CustomFieldType.Integer: {
					NullableInt val2 = val as NullableInt;
					if (val2 == null)
						throw new ApplicationException("FieldType=Integer but type of value is " + val.GetType().ToString());
					// The item whose key equals the value is selected; if none matches, index 0 is
					// chosen, which is "<Unspecified>" when allowed, otherwise the first item.
					if (this.m_fCombo) {
						this.label1.Text = field.Field;
						label1.Visible = true;
						comboBox1.Visible = true;
						comboBox1.Items.Clear();
						bool found = false;
						if (fAllowUnspecified)
							comboBox1.Items.Add("<Unspecified>");
						foreach (IListItem item in items) {
							comboBox1.Items.Add(item);
							if (val2.Equals(item.Key)) {
								comboBox1.SelectedItem = item;
								found = true;
							}
						}
						// Setting the selection in code does not raise SelectionChangeCommitted,
						// so loading does not mark the control dirty.
						if (!found && comboBox1.Items.Count > 0)
							comboBox1.SelectedIndex = 0;
						this.m_iPreferredHeight = comboBox1.Bottom;
						m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromCombo);
						break;
					}
					// Integer fields without a combo are shown by attribute: a person picker,
					// check boxes, radio buttons, or a numeric box.
					switch(field.Attributes & CustomFieldAttributeEnum.AttributeMask) {
						case CustomFieldAttributeEnum.Employee: {
							this.label1.Text = field.Field;
							label1.Visible = true;
							ctlSelectPerson1.Visible = true;
							ctlSelectPerson1.Init(this.m_oGlobal);
							SelectPersonOptionEnum opt = 0;
							if (fAllowUnspecified)
								opt = SelectPersonOptionEnum.AllowUnspecified;
							ctlSelectPerson1.Requery(val2, opt);
							this.m_iPreferredHeight = ctlSelectPerson1.Bottom;
							m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromEmployee);
							break;
						}
						case CustomFieldAttributeEnum.Select_Checkboxes: {
							// The value is a bit mask: an item is checked when its key shares a
							// set bit. For example, value 5 with keys 1, 2 and 4 checks the items
							// with keys 1 and 4.
							int curValue = val2.ID;
							label1.TextAlign = ContentAlignment.TopLeft;
							label1.Height=16; //default height of textbox

							this.label1.Text = field.Field;
							label1.Visible = true;
							checkedListBox1.Items.Clear();
							foreach (IListItem item in items) {
								checkedListBox1.Items.Add(item, (curValue & item.Key) != 0);
							}
							// The handler is attached after the items are added, so the initial
							// checks do not raise DirtyRaised.
							checkedListBox1.ItemCheck += new ItemCheckEventHandler(RaiseDirtyRaised);
							checkedListBox1.Visible = true;
							// Fitting the list to its preferred height shows every item without
							// scrolling.
							checkedListBox1.Height = checkedListBox1.PreferredHeight;
							this.m_iPreferredHeight = checkedListBox1.Bottom;
							m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromCheckboxes);
							break;
						}
						// The first item reuses the designer's radioButton1; each later item gets
						// a new button below it, and the group box grows by one button height.
						// With three items at top 16 and height 24, the buttons sit at 16, 40 and
						// 64 and the box grows from 48 to 96.
						case CustomFieldAttributeEnum.Select_RadioButtons: {
							int curValue = val2.ID;
							groupBox1.Text = field.Field;
							bool fFirst = true;
							int top = radioButton1.Top;
							foreach(IListItem item in items) {
								RadioButton c;
								if (fFirst) {
									c = this.radioButton1;
									radioButton1.Text = item.Text;
									fFirst = false;
								} else {
									c = new RadioButton();
									groupBox1.Controls.Add(c);
									c.FlatStyle = FlatStyle.System;
									c.Size = new Size(radioButton1.Width, radioButton1.Height);
									c.Location = new Point(radioButton1.Left, top);
									groupBox1.Height += radioButton1.Height;
								}
								top += c.Height;
								c.Text = item.Text;
								// Tag keeps the item key for GetValueFromRadio to read back.
								c.Tag = item.Key;
								if (curValue == item.Key)
									c.Checked = true;
							}
							// Handlers are attached after the loop, so the initial check does not
							// mark the control dirty; if no key matched, radioButton1 keeps its
							// designer-set check.
							foreach(RadioButton c in this.groupBox1.Controls)
								c.CheckedChanged += dirtyRaised;
							groupBox1.Visible = true;
							this.m_iPreferredHeight = groupBox1.Bottom;
							m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromRadio);
							break;
						}
						default: {
							ctlAxNUD1.Visible = true;
							this.label1.Text = field.Field;
							label1.Visible = true;
							ctlAxNUD1.ShowCheckBox = val2.IsNull ? true : fAllowUnspecified;
							// A plain integer is edited in the numeric box as a decimal, and
							// GetValueFromNUDInt turns it back into an int.
							ctlAxNUD1.Value = new NullableDecimal(val2.IsNull, val2.ID);
							this.m_iPreferredHeight = ctlAxNUD1.Bottom;
							m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromNUDInt);
							break;
						}
					}
					break; }
				case CustomFieldType.Date: {
					NullableDate val2 = val as NullableDate;
					if (val2 == null)
						throw new ApplicationException("FieldType=Date but type of value is " + val.GetType().ToString());
					ctlAxDateTimePicker1.ShowCheckbox = (val2.IsNull || ((field.Attributes & CustomFieldAttributeEnum.UnspecifiedAllowed) > 0));
					ctlAxDateTimePicker1.Value = val2;
					ctlAxDateTimePicker1.Visible = true;
					this.label1.Text = field.Field;
					label1.Visible = true;

					// The format starts from the current culture's long or short date pattern, and
					// the short time pattern is appended when UseTime or ShowLongDate is set.
					string fmt;
					if ((field.Attributes & CustomFieldAttributeEnum.DateTime_ShowLongDate) > 0)
						fmt = CultureInfo.CurrentCulture.DateTimeFormat.LongDatePattern;
					else
						fmt = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
					if ((field.Attributes & CustomFieldAttributeEnum.DateTime_UseTime) > 0)
						fmt += " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
					else if ((field.Attributes & CustomFieldAttributeEnum.DateTime_ShowLongDate) > 0)
						fmt += " " + CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
					ctlAxDateTimePicker1.Format = fmt;

					this.m_iPreferredHeight = ctlAxDateTimePicker1.Bottom;
					m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromDate);
					break; }
				case CustomFieldType.Boolean: {
					// DBNull and an empty string count as false; other strings are parsed, and one
					// that fails to parse stays a string, so the cast below throws
					// InvalidCastException.
					if (val is System.DBNull)
						val = false;
					else if (val is string) {
						if ((string)val == "")
							val = false;
						else {
							try {
								val = bool.Parse((string)val);
							} catch {}
						}
					} else if (!(val is bool))
						throw new ApplicationException("FieldType=Checkbox but type of value is " + val.GetType().ToString());
					checkBox1.Visible = true;
					this.checkBox1.Text = field.Field;
					checkBox1.Checked = (bool)val;
					checkBox1.CheckedChanged += dirtyRaised;
					this.m_iPreferredHeight = checkBox1.Bottom;
					m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromCheckbox);
					break; }
				// Text fields use the multiline textBox2, widened to this control and anchored to
				// stretch, when TextArea is set; otherwise they use the single-line textBox1.
				default:
					label1.Text = field.Field;
					label1.Visible = true;
					if ((field.Attributes & CustomFieldAttributeEnum.TextArea) > 0) {
						label1.TextAlign = ContentAlignment.TopLeft;
						label1.Height=16; //default height of textbox
						textBox2.Visible = true;
						textBox2.Width = this.Width;
						this.m_iPreferredHeight = textBox2.Bottom;
						textBox2.Text = val.ToString();
						textBox2.TextChanged += dirtyRaised;
						textBox2.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
						m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromLargeTextArea);
					} else {
						textBox1.Visible = true;
						textBox1.Text = val.ToString();
						textBox1.TextChanged += dirtyRaised;
						m_oFnGetValue = new VoidReturnObjectDelegate(this.GetValueFromSmallTextBox);
					}
					break;
			}

			// Every branch that gets past the permission check is meant to leave a getter
			// assigned.
			WelleFen.Debug.AssertIfNull(this.m_oFnGetValue, "m_oFnGetValue was never assigned a value.");
		}
		private object GetValueFromLargeTextArea() {
			return textBox2.Text;
		}
		private object GetValueFromSmallTextBox() {
			return textBox1.Text;
		}
		// corresponds to CustomFieldType.Boolean
		private object GetValueFromCheckbox() {
			return checkBox1.Checked;
		}
		// corresponds to CustomFieldType.Date
		private object GetValueFromDate() {
			return this.ctlAxDateTimePicker1.Value;
		}
		private object GetValueFromNUDInt() {
			// Truncates the decimal to int; returns a null value when the checkbox leaves the
			// number unspecified.
			if (ctlAxNUD1.Value.IsNull)
				return NullableInt.Null;
			return NullableInt.Int((int)ctlAxNUD1.Value.Decimal);
		}
		// corresponds to CustomFieldType.Decimal
		private object GetValueFromDecimal() {
			return ctlAxNUD1.Value;
		}
		private object GetValueFromEmployee() {
			return ctlSelectPerson1.SelectedID;
		}
		/// <summary>
		/// The "&lt;Unspecified&gt;" entry is a string, not an IListItem, so selecting it yields
		/// NullableInt.Null.
		/// </summary>
		private object GetValueFromCombo() {
			IListItem li = comboBox1.SelectedItem as IListItem;
			if (li == null)
				return NullableInt.Null;
			return NullableInt.Int(li.Key);
		}
		/// <summary>
		/// All children of groupBox1 are radio buttons added by Requery; when none is checked this
		/// returns 0, not a null value.
		/// </summary>
		private object GetValueFromRadio() {
			foreach (RadioButton c in this.groupBox1.Controls) {
				if (c.Checked) {
					return NullableInt.Int((int)c.Tag);
				}
			}
			return NullableInt.Int(0);
		}
		// corresponds to CustomFieldAttributeEnum.Select_Checkboxes
		private object GetValueFromCheckboxes() {
			// ORs the bit values of the checked items to rebuild the mask read at load time, for
			// example 1 and 4 give 5.
			int val = 0;
			foreach(CustomFieldItemSelect item in this.checkedListBox1.CheckedItems)
				val |= item.Value;
			return NullableInt.Int(val);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// The container is disposed only on an explicit Dispose, not during finalization.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.ctlAxDateTimePicker1 = new PrisaTia.ctlAxDateTimePicker();
			this.ctlAxNUD1 = new PrisaTia.ctlAxNUD();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.ctlSelectPerson1 = new SelriVel.ctlSelectPerson();
			this.txtDenied = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.radioButton1});
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(304, 48);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "groupBox1";
			this.groupBox1.Visible = false;
			// 
			// radioButton1
			// 
			this.radioButton1.Checked = true;
			this.radioButton1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.radioButton1.Location = new System.Drawing.Point(8, 16);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(288, 24);
			this.radioButton1.TabIndex = 0;
			this.radioButton1.TabStop = true;
			this.radioButton1.Text = "radioButton1";
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 20);
			this.label1.TabIndex = 1;
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.label1.Visible = false;
			// 
			// textBox1
			// 
			this.textBox1.Location = new System.Drawing.Point(104, 0);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(200, 20);
			this.textBox1.TabIndex = 2;
			this.textBox1.Text = "textBox1";
			this.textBox1.Visible = false;
			// 
			// checkBox1
			// 
			this.checkBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.Size = new System.Drawing.Size(336, 24);
			this.checkBox1.TabIndex = 3;
			this.checkBox1.Text = "checkBox1";
			this.checkBox1.Visible = false;
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Location = new System.Drawing.Point(104, 0);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(200, 21);
			this.comboBox1.TabIndex = 4;
			this.comboBox1.Visible = false;
			this.comboBox1.SelectionChangeCommitted += new System.EventHandler(this.RaiseDirtyRaised);
			// 
			// textBox2
			// 
			this.textBox2.AcceptsReturn = true;
			this.textBox2.AcceptsTab = true;
			this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox2.Location = new System.Drawing.Point(0, 16);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox2.Size = new System.Drawing.Size(336, 96);
			this.textBox2.TabIndex = 5;
			this.textBox2.Text = "textBox2";
			this.textBox2.Visible = false;
			// 
			// ctlAxDateTimePicker1
			// 
			this.ctlAxDateTimePicker1.Checked = true;
			this.ctlAxDateTimePicker1.Date = new System.DateTime(2007, 9, 10, 0, 0, 0, 0);
			this.ctlAxDateTimePicker1.Format = "";
			this.ctlAxDateTimePicker1.Location = new System.Drawing.Point(104, 0);
			this.ctlAxDateTimePicker1.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlAxDateTimePicker1.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlAxDateTimePicker1.Name = "ctlAxDateTimePicker1";
			this.ctlAxDateTimePicker1.ShowCheckbox = true;
			this.ctlAxDateTimePicker1.Size = new System.Drawing.Size(200, 20);
			this.ctlAxDateTimePicker1.TabIndex = 7;
			this.ctlAxDateTimePicker1.Visible = false;
			this.ctlAxDateTimePicker1.ValueChanged += new System.EventHandler(this.RaiseDirtyRaised);
			// 
			// ctlAxNUD1
			// 
			this.ctlAxNUD1.Checked = true;
			this.ctlAxNUD1.DecimalPlaces = 0;
			this.ctlAxNUD1.FreeForm = false;
			this.ctlAxNUD1.Increment = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.ctlAxNUD1.Location = new System.Drawing.Point(104, 0);
			this.ctlAxNUD1.Maximum = new System.Decimal(new int[] {
																	  -1,
																	  -1,
																	  -1,
																	  0});
			this.ctlAxNUD1.Minimum = new System.Decimal(new int[] {
																	  -1,
																	  -1,
																	  -1,
																	  -2147483648});
			this.ctlAxNUD1.Name = "ctlAxNUD1";
			this.ctlAxNUD1.ShowCheckBox = false;
			this.ctlAxNUD1.Size = new System.Drawing.Size(104, 20);
			this.ctlAxNUD1.TabEnable = true;
			this.ctlAxNUD1.TabIndex = 8;
			this.ctlAxNUD1.Visible = false;
			this.ctlAxNUD1.TextChanged += new System.EventHandler(this.RaiseDirtyRaised);
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.Location = new System.Drawing.Point(0, 16);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(304, 94);
			this.checkedListBox1.TabIndex = 10;
			this.checkedListBox1.Visible = false;
			// 
			// ctlSelectPerson1
			// 
			this.ctlSelectPerson1.Location = new System.Drawing.Point(104, 0);
			this.ctlSelectPerson1.Name = "ctlSelectPerson1";
			this.ctlSelectPerson1.Size = new System.Drawing.Size(228, 21);
			this.ctlSelectPerson1.TabIndex = 11;
			this.ctlSelectPerson1.Visible = false;
			this.ctlSelectPerson1.SelectionChangeCommitted += new System.EventHandler(this.RaiseDirtyRaised);
			// 
			// txtDenied
			// 
			this.txtDenied.Location = new System.Drawing.Point(104, 0);
			this.txtDenied.Name = "txtDenied";
			this.txtDenied.ReadOnly = true;
			this.txtDenied.TabIndex = 12;
			this.txtDenied.Text = "Permission Denied";
			this.txtDenied.Visible = false;
			// 
			// ctlCustomField
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtDenied,
																		  this.label1,
																		  this.ctlAxNUD1,
																		  this.ctlSelectPerson1,
																		  this.checkBox1,
																		  this.groupBox1,
																		  this.textBox1,
																		  this.ctlAxDateTimePicker1,
																		  this.comboBox1,
																		  this.checkedListBox1,
																		  this.textBox2});
			this.Name = "ctlCustomField";
			this.Size = new System.Drawing.Size(336, 24);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
