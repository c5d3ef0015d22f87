/*
 * Supplies the list of leave fields that a criterion can filter on. Each entry carries its field
 * ID, the operations it allows as a bit mask, the kind of value editor it needs and, for
 * combo-valued fields, a delegate that produces the choices. Init fills the list, with an optional
 * plain-string placeholder first. The code tells the placeholder apart from real entries by type
 * (string versus MyItem). ctlLOACriterion reads the selection through IsUnspecified,
 * IsLeaveFieldSelected and GetSelectedOperationMask. It reacts to SelectionChangeCommitted, which
 * this control raises on every selected-index change. The list is owner-drawn, so real entries can
 * show different text in the drop-down and in the edit box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using WelleFen;
using QuaroTo;
using WellaRia;
using System.Data.SqlClient;

namespace SelriVel
{
	public class ctlLOASelectFilterField : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Describes one selectable field. DrawItem draws Text in the open list and SelectedText in
		/// the closed box, and ToString gives SelectedText to anything that asks the combo for item
		/// text.
		/// </summary>
		private class MyItem
		{
			public string Text;
			public string SelectedText;
			public FilterCriterionOperationEnum OperationMask;
			public FilterFieldValueControlEnum ValueControl;
			public SqlConnectionReturnIListItemsDelegate FillComboFn;
			public LeaveFieldEnum FieldID;
			
			public override string ToString()
			{
				return SelectedText;
			}
		}
		private System.Windows.Forms.ComboBox comboBox1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		public event EventHandler SelectionChangeCommitted;

		public ctlLOASelectFilterField()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Drops the placeholder only when it is still the first entry, so calling this again, or
		/// calling it on a list built without a placeholder, removes nothing.
		/// </summary>
		public void RemoveUnspecified()
		{
			if (comboBox1.Items[0] is string)
				comboBox1.Items.RemoveAt(0);
		}
		#region Helper methods
		/// <summary>
		/// These helpers match the SqlConnection-to-items delegate signature, so that they can be
		/// stored in FillComboFn and run later by ShowCombo.
		/// </summary>
		private IListItem[] ListLeaveTypes(SqlConnection openConnection) // we could make this static somewhere, but we need this copy because of the bits
			{ return LeaveTypes.List(openConnection, TriState.Null); }
		private IListItem[] ListLeaveApprovalTypes(SqlConnection openConnection) // we could make this static somewhere, but we need this copy because of the bits
			{ return LeaveApprovalTypes.List(openConnection); }

		private IListItem[] ListApprovalTypes(SqlConnection openConnection) // we could make this static somewhere, but we need this copy because of the bits
			{ return LeaveApprovalTypes.List(openConnection); }
		#endregion 

		public void Init(Global global, bool unspecified)
		{
			// Detaching the handler first keeps the clearing, re-adding and initial selection
			// below from raising SelectionChangeCommitted. It also prevents a second subscription
			// when Init runs again.
			comboBox1.SelectedIndexChanged -= new System.EventHandler(comboBox1_SelectedIndexChanged);
			comboBox1.Items.Clear();
			if (unspecified)
				comboBox1.Items.Add("<Unspecified>");
			MyItem item = new MyItem();
			item.FieldID = LeaveFieldEnum.Absent;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			// Absent allows only date comparisons and ranges, not Is/IsNot.
			item.OperationMask = FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			comboBox1.Items.Add(item);
			item = new MyItem();
			item.FieldID = LeaveFieldEnum.ApprovalReason;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(ListLeaveApprovalTypes);
			comboBox1.Items.Add(item);

			item = new MyItem();
			item.FieldID = LeaveFieldEnum.Authorization;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(ListAuthorizationTypes);
			comboBox1.Items.Add(item);

			item = new MyItem();
			item.FieldID = LeaveFieldEnum.DenialReason;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			// Unlike the other combo fields, this one stores a library list method directly as its
			// fill delegate.
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(DenialReasons.List);
			comboBox1.Items.Add(item);


			item = new MyItem();
			item.FieldID = LeaveFieldEnum.Requested;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			// Requested also allows Is/IsNot, which ShowIs pairs with a date picker because
			// ValueControl is DateTime.
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot | FilterCriterionOperationEnum.Between | FilterCriterionOperationEnum.GreaterThan | FilterCriterionOperationEnum.GreaterThanOrEqualTo | FilterCriterionOperationEnum.LessThan | FilterCriterionOperationEnum.LessThanOrEqualTo;
			item.ValueControl = FilterFieldValueControlEnum.DateTime;
			comboBox1.Items.Add(item);

			item = new MyItem();
			item.FieldID = LeaveFieldEnum.TypeOfLeave;
			item.Text = StringUtilities.FormatObjectName(item.FieldID.ToString());
			item.SelectedText = item.Text;
			item.OperationMask = FilterCriterionOperationEnum.Is | FilterCriterionOperationEnum.IsNot;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(ListLeaveTypes);
			comboBox1.Items.Add(item);

			item = new MyItem();
			item.FieldID = LeaveFieldEnum.UsedEarned;
			item.Text = "Used/Earned";
			item.SelectedText = item.Text;
			// Used/Earned allows only Is. Its choices come from ListUsedEarned rather than from
			// the database.
			item.OperationMask = FilterCriterionOperationEnum.Is;
			item.ValueControl = FilterFieldValueControlEnum.Combo;
			item.FillComboFn = new SqlConnectionReturnIListItemsDelegate(ListUsedEarned);
			comboBox1.Items.Add(item);

			// Index 0 is the placeholder when unspecified is true, and the Absent field otherwise.
			comboBox1.SelectedIndex = 0;
			comboBox1.SelectedIndexChanged += new System.EventHandler(comboBox1_SelectedIndexChanged);
		}

		/// <summary>
		/// Returns a fixed list of status values and ignores the connection it receives.
		/// </summary>
		private IListItem[] ListAuthorizationTypes(SqlConnection ignore)
		{
			return new IListItem[] { new ListItem("Pending", (int) LOAStatusEnum.Pending),
									   new ListItem("Approved", (int) LOAStatusEnum.Approved),
									   new ListItem("Denied", (int) LOAStatusEnum.Denied) };
		}

		private IListItem[] ListUsedEarned(SqlConnection ignore)
		{
			// The item values are 1 for Earned and 0 for Used. A saved criterion stores these
			// numbers through ctlValue.SelectedInt.
			return new IListItem[] { new ListItem("Earned", 1), new ListItem("Used", 0) };
		}

		public bool IsUnspecified()
		{
			// True only when the placeholder string is selected. With no selection at all, the
			// type test fails and the result is false.
			return (comboBox1.SelectedItem is string);
		}

		public void SelectField(LeaveFieldEnum fieldID)
		{
			// The loop casts every entry to MyItem, so only call this on a list with no
			// placeholder string, as Init(global, false) builds. If no entry matches, the current
			// selection is left unchanged.
			foreach (MyItem item in comboBox1.Items)
				if (item.FieldID == fieldID)
				{
					comboBox1.SelectedItem = item;
					break;
				}
		}

		public bool IsLeaveFieldSelected(ref LeaveFieldEnum fieldID)
		{
			MyItem item = comboBox1.SelectedItem as MyItem;
			// Without a field entry, the ref argument keeps its incoming value and the caller gets
			// false.
			if (item == null)
				return false;
			fieldID = item.FieldID;
			return true;
		}

		public void GetSelectedOperationMask(out FilterCriterionOperationEnum operationMask, out FilterFieldValueControlEnum valueControl, out SqlConnectionReturnIListItemsDelegate fillComboFn)
		{
			MyItem item = comboBox1.SelectedItem as MyItem;
			if (item == null)
			{
				// A zero mask allows no operations, and the null delegate means no combo choices.
				// ctlLOACriterion calls this only after checking that a field is selected.
				operationMask = 0;
				valueControl = FilterFieldValueControlEnum.Combo;
				fillComboFn = null;
				return;
			}
			operationMask = item.OperationMask;
			valueControl = item.ValueControl;
			fillComboFn = item.FillComboFn;
		}
		private void comboBox1_DrawItem(object sender, DrawItemEventArgs e)
		{
			if (Enabled)
				e.DrawBackground();
			else
				e.Graphics.FillRectangle(SystemBrushes.Control, e.Bounds);
			object dataItem;
			// Index -1 is drawn for the closed box when nothing is selected, so only the
			// background is painted.
			if (e.Index >= 0)
				dataItem = comboBox1.Items[e.Index];
			else
				return;
			Brush brush;
			if (!Enabled)
				brush = SystemBrushes.ControlDark;
			else if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
				brush = SystemBrushes.HighlightText;
			else
				brush = new SolidBrush(e.ForeColor);

			// The placeholder is drawn as plain text, with no focus rectangle.
			if (dataItem is string)
			{
				e.Graphics.DrawString(dataItem.ToString(), comboBox1.Font, brush, e.Bounds.X, e.Bounds.Y);
				return;
			}
			MyItem item = dataItem as MyItem;
			if (item == null)
				return;
			// ComboBoxEdit marks the closed box's own area, where SelectedText is shown instead of
			// the list text.
			if ((e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit)
				e.Graphics.DrawString(item.Text, comboBox1.Font, brush, e.Bounds.X, e.Bounds.Y);
			else
				e.Graphics.DrawString(item.SelectedText, comboBox1.Font, brush, e.Bounds.X, e.Bounds.Y);
			e.DrawFocusRectangle();
		}

		private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Forwards every selected-index change, programmatic ones included, such as the
			// selection set by SelectField.
			if (SelectionChangeCommitted != null)
				SelectionChangeCommitted(this, new EventArgs());
		}

		private void InitializeComponent()
		{
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(176, 21);
			this.comboBox1.TabIndex = 0;
			this.comboBox1.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.comboBox1_DrawItem);
			// 
			// ctlLOASelectFilterField
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.comboBox1});
			this.Name = "ctlLOASelectFilterField";
			this.Size = new System.Drawing.Size(176, 21);
			this.ResumeLayout(false);

		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

	}
}
