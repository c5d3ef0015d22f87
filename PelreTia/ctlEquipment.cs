/*
 * Edits one equipment record: fixed fields at the top, then a panel of editors generated for its
 * type, then a checklist of accessories. Requery loads everything under m_fLoading, lays out the
 * type editors two per row, records each accessory's loaded check and reports the resulting
 * height. GetEquipment writes the edits back onto the loaded equipment and returns the accessory
 * changes as a difference from that loaded state. Value_Changed raises DirtyRaised once per load.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// One piece of equipment (frmEquipment): description, who has it, purchase, the fields its
	/// type uses and its accessories. The type's fields are laid out by Requery, so the control
	/// reports the height it needs through PreferredHeightChanged.
	/// </summary>
	public class ctlEquipment : System.Windows.Forms.UserControl
	{
		private const int RowHeight = 24;
		private Global m_oGlobal;
		private Equipment m_oEquipment;
		private bool m_fLoading;
		/// <summary>
		/// Set by the first user change after Requery, so DirtyRaised fires only once until the
		/// next load.
		/// </summary>
		private bool m_fDirty;
		private int m_iPreferredHeight;
		/// <summary>The editor of each type field, in layout order, with the field name in Tag.</summary>
		private ArrayList m_oEditors = new ArrayList();
		private EquipmentTypeAccessoryX[] m_oAccessories = new EquipmentTypeAccessoryX[0];
		/// <summary>
		/// The check state of each accessory as loaded, parallel to m_oAccessories and the list
		/// items, so GetEquipment can tell which checks changed.
		/// </summary>
		private bool[] m_fAccessoriesChecked = new bool[0];
		private TextBox txtDescription;
		private ComboBox cboEmployee;
		private DateTimePicker dtpCheckedOut;
		private DateTimePicker dtpDue;
		private DateTimePicker dtpPurchase;
		private TextBox txtPurchasePrice;
		private TextBox txtNote;
		private Panel pnlFields;
		private CheckedListBox lstAccessories;

		public event EventHandler DirtyRaised;
		public event EventHandler PreferredHeightChanged;

		public ctlEquipment()
		{
			InitializeComponent();
		}

		public int PreferredHeight
		{
			get { return m_iPreferredHeight; }
		}

		/// <summary>Lists the active employees the equipment can be checked out to.</summary>
		public void Init(Global global)
		{
			m_oGlobal = global;
			IListItem[] employees;
			using (SqlConnection cn = global.OpenConnection())
				employees = Employees.List(cn, TriState.True);
			cboEmployee.Items.Clear();
			// Item 0 is this placeholder, so each employee sits one position later in the combo
			// than in the returned list.
			cboEmployee.Items.Add("<Available>");
			cboEmployee.Items.AddRange(employees);
		}

		/// <summary>
		/// Shows the equipment. Only the fields in both the type's column mask and the server's
		/// columns are offered; the issuers are the choices for the Issuer field.
		/// </summary>
		public void Requery(Equipment equipment, EquipmentPropertyEnum columnMask, EquipmentTypeAccessoryX[] accessories,
			int[] selectedAccessoryIDs, string[] issuers, EquipmentPropertyEnum[] serverColumns)
		{
			m_fLoading = true;
			m_oEquipment = equipment;
			txtDescription.Text = equipment.Description;
			txtNote.Text = equipment.Note;
			SelectEmployee(equipment.EmployeeID);
			SetDate(dtpCheckedOut, equipment.CheckedOutDate);
			SetDate(dtpDue, equipment.DueDate);
			SetDate(dtpPurchase, equipment.PurchaseDate);
			txtPurchasePrice.Text = equipment.PurchasePrice.IsNull ? "" : equipment.PurchasePrice.Decimal.ToString("0.00");

			pnlFields.Controls.Clear();
			m_oEditors.Clear();
			int y = 0;
			foreach (EquipmentPropertyEnum column in serverColumns)
			{
				// Columns missing from the type's mask are skipped, and accessories are shown in
				// the checklist instead of the panel.
				if ((columnMask & column) == 0 || column == EquipmentPropertyEnum.Accessories)
					continue;
				string[] items = column == EquipmentPropertyEnum.Issuer ? issuers : null;
				foreach (TypeValueLabelMethod field in equipment.GetValuesForPropertyGroup(column, false, items))
				{
					// Two columns, so that every field fits on the screen.
					int x = (m_oEditors.Count % 2) * 336;
					// Even-numbered editors go at x 0 and odd ones at x 336, and y grows by
					// RowHeight after every second editor, so editors 0, 1 and 2 land at (0,0),
					// (336,0) and (0,24).
					Label label = new Label();
					label.Location = new System.Drawing.Point(x, y + 3);
					label.Size = new System.Drawing.Size(128, 16);
					label.Text = field.L + ":";
					Control editor = CreateEditor(field);
					editor.Location = new System.Drawing.Point(x + 128, y);
					editor.Size = new System.Drawing.Size(200, 20);
					// GetEquipment reads the field name back from Tag when it writes the value.
					editor.Tag = field.M;
					pnlFields.Controls.Add(label);
					pnlFields.Controls.Add(editor);
					m_oEditors.Add(editor);
					if (m_oEditors.Count % 2 == 0)
						y += RowHeight;
				}
			}
			// A half-filled last row still needs height: three editors leave y at 24, so the panel
			// is 24 + 24 = 48 high, while four editors give 48 + 0.
			pnlFields.Height = y + (m_oEditors.Count % 2) * RowHeight;

			m_oAccessories = accessories;
			m_fAccessoriesChecked = new bool[accessories.Length];
			lstAccessories.Items.Clear();
			ArrayList selected = new ArrayList(selectedAccessoryIDs);
			for (int i = 0; i < accessories.Length; i++)
			{
				// selectedAccessoryIDs holds boxed ints, and Contains compares them by value.
				m_fAccessoriesChecked[i] = selected.Contains(accessories[i].AccessoryID);
				lstAccessories.Items.Add(accessories[i].Accessory, m_fAccessoriesChecked[i]);
			}
			lstAccessories.Visible = (columnMask & EquipmentPropertyEnum.Accessories) != 0 && accessories.Length > 0;
			// The list is placed below the panel even when it is hidden.
			lstAccessories.Top = pnlFields.Bottom + 8;
			m_fLoading = false;
			m_fDirty = false;

			// Measured after the list has moved, so with the list visible the height is its bottom
			// plus an 8-pixel margin.
			m_iPreferredHeight = (lstAccessories.Visible ? lstAccessories.Bottom : pnlFields.Bottom) + 8;
			if (PreferredHeightChanged != null)
				PreferredHeightChanged(this, EventArgs.Empty);
		}

		private Control CreateEditor(TypeValueLabelMethod field)
		{
			// Dates get a picker whose checkbox stands for null, and GetDate reads it back the
			// same way.
			if (field.T == typeof(NullableDate))
			{
				DateTimePicker picker = new PrisaTia.DateTimePicker2();
				picker.Format = DateTimePickerFormat.Short;
				picker.ShowCheckBox = true;
				SetDate(picker, (NullableDate)field.V);
				picker.ValueChanged += new EventHandler(Value_Changed);
				return picker;
			}
			Control box;
			if (field.Items != null)
			{
				ComboBox combo = new ComboBox();
				combo.Items.AddRange(field.Items);
				box = combo;
			}
			else
			{
				box = new TextBox();
			}
			// The generic text is set first, then replaced for decimals with two places (12.5
			// shows as 12.50) and for ints with the ID, with null shown blank.
			box.Text = field.V == null ? "" : field.V.ToString();
			if (field.T == typeof(NullableDecimal))
				box.Text = ((NullableDecimal)field.V).IsNull ? "" : ((NullableDecimal)field.V).Decimal.ToString("0.00");
			if (field.T == typeof(NullableInt))
				box.Text = ((NullableInt)field.V).IsNull ? "" : ((NullableInt)field.V).ID.ToString();
			box.TextChanged += new EventHandler(Value_Changed);
			return box;
		}

		private void SelectEmployee(NullableInt employeeID)
		{
			// Starts on the placeholder, so a null ID or one not in the list shows as available.
			// The loop starts at 1 because item 0 is a string, not an IListItem.
			cboEmployee.SelectedIndex = 0;
			for (int i = 1; i < cboEmployee.Items.Count; i++)
			{
				if (!employeeID.IsNull && ((IListItem)cboEmployee.Items[i]).Key == employeeID.ID)
					cboEmployee.SelectedIndex = i;
			}
		}

		private static void SetDate(DateTimePicker picker, NullableDate date)
		{
			picker.Checked = !date.IsNull;
			// A null date only unchecks the picker; its value stays what it was.
			if (!date.IsNull)
				picker.Value = date.Date;
		}

		private static NullableDate GetDate(DateTimePicker picker)
		{
			// Only the date part is kept.
			return picker.Checked ? new NullableDate(picker.Value.Date) : NullableDate.Null;
		}

		/// <summary>The purchase price can be entered only once a purchase date is set.</summary>
		public void EnableDisablePurchaseFields()
		{
			txtPurchasePrice.Enabled = dtpPurchase.Checked;
		}

		/// <summary>
		/// Returns the edited equipment. deletedAccessories lists the accessories whose check
		/// changed and selectedAccessoryIDs the ones among them now checked, so the host deletes the
		/// unchecked ones and adds the newly checked ones.
		/// </summary>
		public Equipment GetEquipment(out IListItem[] deletedAccessories, out int[] selectedAccessoryIDs)
		{
			// Starts from the equipment given to Requery, so anything without an editor here keeps
			// its loaded value.
			Equipment equipment = m_oEquipment;
			equipment.Description = txtDescription.Text;
			equipment.Note = txtNote.Text;
			equipment.EmployeeID = cboEmployee.SelectedIndex > 0
				? new NullableInt(((IListItem)cboEmployee.SelectedItem).Key) : NullableInt.Null;
			equipment.CheckedOutDate = GetDate(dtpCheckedOut);
			equipment.DueDate = GetDate(dtpDue);
			equipment.PurchaseDate = GetDate(dtpPurchase);
			// A blank price becomes null; text that is not a number makes decimal.Parse throw out
			// of this method.
			equipment.PurchasePrice = txtPurchasePrice.Text.Trim().Length == 0
				? NullableDecimal.Null : new NullableDecimal(decimal.Parse(txtPurchasePrice.Text));
			foreach (Control editor in m_oEditors)
			{
				string name = (string)editor.Tag;
				// The field's declared type on Equipment decides how the editor's text is
				// converted.
				Type type = typeof(Equipment).GetField(name).FieldType;
				string text = editor.Text.Trim();
				if (type == typeof(NullableDate))
					equipment.SetFieldValue(name, GetDate((DateTimePicker)editor));
				else if (type == typeof(NullableDecimal))
					equipment.SetFieldValue(name, text.Length == 0 ? NullableDecimal.Null : new NullableDecimal(decimal.Parse(text)));
				else if (type == typeof(NullableInt))
					equipment.SetFieldValue(name, text.Length == 0 ? NullableInt.Null : new NullableInt(int.Parse(text)));
				else
					equipment.SetFieldValue(name, editor.Text);
			}

			ArrayList changed = new ArrayList();
			ArrayList selected = new ArrayList();
			// Example: A is loaded checked and B unchecked; the user unchecks A and checks B, so
			// changed holds A and B, and selected holds only B's ID.
			for (int i = 0; i < m_oAccessories.Length; i++)
			{
				bool isChecked = lstAccessories.GetItemChecked(i);
				if (isChecked != m_fAccessoriesChecked[i])
				{
					changed.Add(m_oAccessories[i]);
					if (isChecked)
						selected.Add(m_oAccessories[i].AccessoryID);
				}
			}
			deletedAccessories = (IListItem[])changed.ToArray(typeof(IListItem));
			selectedAccessoryIDs = (int[])selected.ToArray(typeof(int));
			return equipment;
		}

		private void Value_Changed(object sender, EventArgs e)
		{
			// Done before the loading check so that Requery's own setting of the purchase date
			// also updates the price box.
			if (sender == dtpPurchase)
				EnableDisablePurchaseFields();
			if (m_fLoading || m_fDirty)
				return;
			m_fDirty = true;
			if (DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		private void lstAccessories_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			Value_Changed(sender, e);
		}

		private void InitializeComponent()
		{
			this.txtDescription = new TextBox();
			this.cboEmployee = new ComboBox();
			this.dtpCheckedOut = new PrisaTia.DateTimePicker2();
			this.dtpDue = new PrisaTia.DateTimePicker2();
			this.dtpPurchase = new PrisaTia.DateTimePicker2();
			this.txtPurchasePrice = new TextBox();
			this.txtNote = new TextBox();
			this.pnlFields = new Panel();
			this.lstAccessories = new CheckedListBox();
			this.SuspendLayout();
			string[] labels = {"Description:", "Checked out to:", "Checked out:", "Due:", "Purchased:", "Purchase price:", "Note:"};
			Control[] editors = {txtDescription, cboEmployee, dtpCheckedOut, dtpDue, dtpPurchase, txtPurchasePrice, txtNote};
			for (int i = 0; i < editors.Length; i++)
			{
				Label label = new Label();
				label.Location = new System.Drawing.Point(8, 11 + RowHeight * i);
				label.Size = new System.Drawing.Size(128, 16);
				label.Text = labels[i];
				editors[i].Location = new System.Drawing.Point(136, 8 + RowHeight * i);
				editors[i].Size = new System.Drawing.Size(240, 20);
				editors[i].TabIndex = i;
				this.Controls.Add(label);
				this.Controls.Add(editors[i]);
				DateTimePicker picker = editors[i] as DateTimePicker;
				if (picker != null)
				{
					picker.Format = DateTimePickerFormat.Short;
					picker.ShowCheckBox = true;
					picker.ValueChanged += new EventHandler(this.Value_Changed);
				}
				else
				{
					editors[i].TextChanged += new EventHandler(this.Value_Changed);
				}
			}
			this.cboEmployee.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboEmployee.SelectedIndexChanged += new EventHandler(this.Value_Changed);
			this.pnlFields.Location = new System.Drawing.Point(8, 8 + RowHeight * editors.Length);
			this.pnlFields.Size = new System.Drawing.Size(666, 0);
			this.pnlFields.TabIndex = 10;
			this.lstAccessories.CheckOnClick = true;
			this.lstAccessories.Location = new System.Drawing.Point(136, 8 + RowHeight * editors.Length);
			this.lstAccessories.Size = new System.Drawing.Size(240, 96);
			this.lstAccessories.TabIndex = 11;
			this.lstAccessories.ItemCheck += new ItemCheckEventHandler(this.lstAccessories_ItemCheck);
			this.Controls.Add(this.pnlFields);
			this.Controls.Add(this.lstAccessories);
			this.Name = "ctlEquipment";
			this.Size = new System.Drawing.Size(682, 464);
			this.ResumeLayout(false);
		}
	}
}
