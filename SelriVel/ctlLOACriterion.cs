/*
 * Hosts one leave-filter criterion row as three parts: a field picker, an operation combo and one
 * of three value editors that share the same spot. Choosing a field fills the operation combo from
 * that field's operation mask. Choosing an operation shows the matching value editor and records
 * it in m_oValueControl. Save and SaveValueLimit later read from whichever editor that field
 * names. Call InitForAdd or InitForUpdate before use, because both store the Global that ShowCombo
 * needs to open a database connection. Any committed change sets Dirty and raises DirtyRaised
 * once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;
using PrisaTia;
using System.Data.SqlClient;

namespace SelriVel
{
	public class ctlLOACriterion : System.Windows.Forms.UserControl
	{
		private PrisaTia.ctlAxCombo ctlValue;
		private PrisaTia.ctlAxCombo ctlOp;
		private ctlLOASelectFilterField ctlField;
		private PrisaTia.ctlAxPeriod ctlPeriod;
		private PrisaTia.ctlAxDateTimePicker dtpValue;
		private Global m_oGlobal;
		private SqlConnectionReturnIListItemsDelegate m_fnFillCombo;
		private FilterFieldValueControlEnum m_iValueControl;
		/// <summary>
		/// The three value editors that HideAll switches off. They all sit at the same location, so
		/// only one may be visible at a time.
		/// </summary>
		private Control[] m_oControls;
		/// <summary>
		/// The value editor shown last. Save and InitForUpdate decide by reference identity which
		/// property to read or write.
		/// </summary>
		private Control m_oValueControl;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public bool Dirty;

		/// <summary>
		/// Raised only on the change that flips Dirty from false to true. Later edits stay silent
		/// until a caller sets Dirty back to false.
		/// </summary>
		public event EventHandler DirtyRaised;

		public ctlLOACriterion()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// set the initial period
			ctlPeriod.SetPeriod(DateTime.Today.AddYears(-1).AddDays(1), DateTime.Today);

			dtpValue.Date = DateTime.Today;
			// Holds every value editor, so that ShowControl can hide all of them before showing
			// the chosen one.
			m_oControls = new Control[] { ctlValue, dtpValue, ctlPeriod };
		}

		public void InitForAdd(Global global)
		{
			Dirty = false;
			m_oGlobal = global;
			ctlField.Init(global, true);
			ctlOp.AddItem("<Unspecified>");
			ctlOp.SelectedIndex = 0;
			// The operation combo stays disabled and shows only its placeholder until a real field
			// is committed, since FieldChanged does nothing while the field is unspecified.
			ctlOp.Enabled = false;
		}

		public void InitForUpdate(Global global, FilterCriterionLOA criterion)
		{
			Dirty = false;
			m_oGlobal = global;
			ctlField.Init(global, false);
			ctlField.SelectField(criterion.FieldID);
			// Rebuilds the operation list for the restored field, selects the stored operation and
			// sets m_oValueControl. The branches below rely on that to know how to cast
			// criterion.Value.
			FieldChanged(criterion.Operation);
			if (ReferenceEquals(m_oValueControl, ctlValue))
				ctlValue.SelectedInt = (int) criterion.Value;
			else if (ReferenceEquals(m_oValueControl, ctlPeriod))
				ctlPeriod.SetPeriod((DateTime)criterion.Value, (DateTime)criterion.Limit);
			else if (ReferenceEquals(m_oValueControl, dtpValue))
				dtpValue.Value = NullableDate.Date2((DateTime)criterion.Value);
		}

		public bool IsUnspecified()
		{
			return ctlField.IsUnspecified();
		}

		public FilterCriterionLOA Save(bool and)
		{
			if (ctlField.IsUnspecified())
				throw new FriendlyException("Unspecified field. Invalid call to save.");

			// The selected combo value is the enum value itself, because FieldChanged stores each
			// operation's integer as its item value.
			FilterCriterionOperationEnum operation = (FilterCriterionOperationEnum) ctlOp.SelectedInt;

			FilterCriterionLOA criterion = new FilterCriterionLOA();
			// Fills FieldID through the ref parameter. The guard above means a field item is
			// selected here.
			ctlField.IsLeaveFieldSelected(ref criterion.FieldID);
			criterion.And = and;
			criterion.Operation = operation;
			SaveValueLimit(criterion);
			criterion.SetDescription();

			return criterion;
		}

		private void SaveValueLimit(FilterCriterion criterion)
		{
			if (ReferenceEquals(m_oValueControl, ctlPeriod))
			{
				// Between keeps both ends, with the time part cut to midnight.
				criterion.Value = ctlPeriod.Start.Date; // use the time (0)
				criterion.Limit = ctlPeriod.Stop.Date; // use the time (0)
			}
			else
			{
				// Single-value operations have no upper bound, so Limit is stored as a database
				// null.
				criterion.Limit = DBNull.Value;
				if (ReferenceEquals(m_oValueControl, dtpValue))
				{
					criterion.Value = dtpValue.Date;
				}
				else if (ReferenceEquals(m_oValueControl, ctlValue))
				{
					criterion.Value = ctlValue.SelectedInt;
				}
				else
				{
					criterion.Value = DBNull.Value;
				}
			}
		}

		private void FieldChanged(FilterCriterionOperationEnum operation)
		{
			if (!ctlField.IsUnspecified())
			{
				ctlField.RemoveUnspecified();
				ctlOp.Clear();
				FilterCriterionOperationEnum operationMask;
				ctlField.GetSelectedOperationMask(out operationMask, out m_iValueControl, out m_fnFillCombo);
				// Enum.GetValues returns members in ascending numeric order, so the allowed
				// operations are listed in that order. For example, a Combo field with mask
				// Is|IsNot gets exactly those two entries.
				foreach (FilterCriterionOperationEnum operationMember in Enum.GetValues(typeof(FilterCriterionOperationEnum)))
					if ((operationMask & operationMember) != 0)
						ctlOp.AddItem(new ListItem(FilterCriterion.GetOperationText(operationMember), (int) operationMember));
				ctlOp.SelectedInt = (int) operation;
				// If the previous operation is not offered for the new field and nothing ends up
				// selected, it falls back to the first listed operation.
				if (ctlOp.SelectedIndex < 0)
					ctlOp.SelectedIndex = 0;
				ctlOp.Enabled = true;
				OpChanged();
			}
		}

		private void OpChanged()
		{
			FilterCriterionOperationEnum operation = (FilterCriterionOperationEnum) ctlOp.SelectedInt;
			switch (operation)
			{
				case FilterCriterionOperationEnum.Between:
					ShowPeriod();
					break;
				case FilterCriterionOperationEnum.GreaterThanOrEqualTo:
				case FilterCriterionOperationEnum.GreaterThan:
				case FilterCriterionOperationEnum.LessThanOrEqualTo:
				case FilterCriterionOperationEnum.LessThan:
					ShowDate();
					break;
				case FilterCriterionOperationEnum.Is:
				case FilterCriterionOperationEnum.IsNot:
					ShowIs();
					break;
				default:
					// Any operation outside these seven cases stops here, so each new enum member
					// needs a branch.
					throw new ApplicationException("Unhandeled case " + (int) operation);
			}
		}

		private void ShowDate()
		{
			ShowControl(dtpValue);
			m_oValueControl = dtpValue;
		}

		private void ShowIs()
		{
			switch (m_iValueControl)
			{
				case FilterFieldValueControlEnum.Combo:
					ShowCombo();
					break;
				case FilterFieldValueControlEnum.DateTime:
					ShowDate();
					break;
				default:
					throw new ApplicationException("Unhandeled case " + (int) m_iValueControl);
			}
		}

		private void ShowCombo()
		{
			IListItem[] items;
			// The connection is open only while the field's fill delegate runs, and it is disposed
			// right after the items are fetched.
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				items = m_fnFillCombo(openConnection);
			m_oValueControl = ctlValue;
			ctlValue.Clear();
			ctlValue.AddItems(items);
			// If the list is empty, nothing is selected.
			if (items.Length > 0)
				ctlValue.SelectedIndex = 0;
			ShowControl(ctlValue);
		}


		private void ShowPeriod()
		{
			ShowControl(ctlPeriod);
			m_oValueControl = ctlPeriod;
		}

		private void ShowControl(Control control)
		{
			HideAll();
			control.Visible = true;
		}

		private void HideAll()
		{
			foreach (Control control in m_oControls)
				control.Visible = false;
		}

		private void ctlField_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// Passes the current operation, so that the user's choice carries over when the new
			// field still allows it.
			FieldChanged((FilterCriterionOperationEnum) ctlOp.SelectedInt);
			HandleDirty();
		}

		private void ctlOp_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			OpChanged();
			HandleDirty();
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			HandleDirty();
		}

		/// <summary>
		/// Only the first change after a reset raises DirtyRaised.
		/// </summary>
		private void HandleDirty()
		{
			if (!Dirty)
			{
				Dirty = true;
				if (DirtyRaised != null)
					DirtyRaised(this, new EventArgs());
			}
		}

		private void InitializeComponent()
		{
			this.ctlValue = new PrisaTia.ctlAxCombo();
			this.ctlOp = new PrisaTia.ctlAxCombo();
			this.ctlField = new ctlLOASelectFilterField();
			this.ctlPeriod = new PrisaTia.ctlAxPeriod();
			this.dtpValue = new PrisaTia.ctlAxDateTimePicker();
			this.SuspendLayout();
			// 
			// ctlValue
			// 
			this.ctlValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlValue.Location = new System.Drawing.Point(288, 0);
			this.ctlValue.Name = "ctlValue";
			this.ctlValue.Size = new System.Drawing.Size(232, 21);
			this.ctlValue.TabIndex = 8;
			this.ctlValue.Visible = false;
			this.ctlValue.SelectionChangeCommitted += new System.EventHandler(this.OnValueChanged);
			// 
			// ctlOp
			// 
			this.ctlOp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlOp.Location = new System.Drawing.Point(184, 0);
			this.ctlOp.Name = "ctlOp";
			this.ctlOp.Size = new System.Drawing.Size(96, 21);
			this.ctlOp.TabIndex = 1;
			this.ctlOp.SelectionChangeCommitted += new System.EventHandler(this.ctlOp_SelectionChangeCommitted);
			// 
			// ctlField
			// 
			this.ctlField.Name = "ctlField";
			this.ctlField.Size = new System.Drawing.Size(176, 21);
			this.ctlField.TabIndex = 0;
			this.ctlField.SelectionChangeCommitted += new System.EventHandler(this.ctlField_SelectionChangeCommitted);
			// 
			// ctlPeriod
			// 
			this.ctlPeriod.Location = new System.Drawing.Point(288, 0);
			this.ctlPeriod.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriod.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.ShowCheckBoxStart = false;
			this.ctlPeriod.ShowCheckBoxStop = false;
			this.ctlPeriod.Size = new System.Drawing.Size(240, 24);
			this.ctlPeriod.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriod.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriod.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlPeriod.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlPeriod.TabIndex = 13;
			this.ctlPeriod.ToText = "and";
			this.ctlPeriod.Visible = false;
			this.ctlPeriod.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// dtpValue
			// 
			this.dtpValue.Checked = true;
			this.dtpValue.Date = new System.DateTime(2006, 5, 15, 13, 48, 40, 421);
			this.dtpValue.Location = new System.Drawing.Point(288, 0);
			this.dtpValue.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.dtpValue.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.dtpValue.Name = "dtpValue";
			this.dtpValue.ShowCheckbox = false;
			this.dtpValue.Size = new System.Drawing.Size(104, 20);
			this.dtpValue.TabIndex = 14;
			this.dtpValue.Visible = false;
			this.dtpValue.ValueChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// ctlLOACriterion
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.dtpValue,
			this.ctlField,
			this.ctlOp,
			this.ctlPeriod,
			this.ctlValue});
			this.Name = "ctlLOACriterion";
			this.Size = new System.Drawing.Size(528, 24);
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
