/*
 * A WinForms user control that edits one filter criterion as a row with a field picker, an
 * operation combo and a value editor. Choosing a field (FieldChanged) fills the operation combo
 * from that field's operation mask and records which kind of value editor the field uses. Choosing
 * an operation (OpChanged) then shows at most one value control and points m_oValueControl at it.
 * InitForAdd or InitForUpdate must run first, because they store the Global that the database
 * calls use. Save reads the active editor back into a person, benefit or custom criterion, and any
 * edit raises DirtyRaised once until Dirty is reset.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;
using PrisaTia;
using WellaRia;


namespace SelriVel
{
	public class ctlCriterion : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set by InitForAdd and InitForUpdate. Save, ShowCombo and ShowPerson open connections
		/// through it, so it must be set before any of them run.
		/// </summary>
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Supplied by ctlField.GetSelectedOperationMask for the selected field. ShowCombo calls it
		/// with an open connection to get the value combo's items.
		/// </summary>
		private SqlConnectionReturnIListItemsDelegate m_fnFillCombo;
		/// <summary>
		/// The kind of value editor the selected field needs. ShowBetween, ShowLessGreaterThan and
		/// ShowIs combine it with the operation to pick a concrete control.
		/// </summary>
		private FilterFieldValueControlEnum m_iValueControl;
		/// <summary>
		/// Every value editor, so HideAll can hide them all before one is shown. ctlField and ctlOp
		/// are not listed, so they stay visible.
		/// </summary>
		private Control[] m_oControls;
		/// <summary>
		/// The value editor in use. InitForUpdate, Save and SaveValueLimit branch on it by
		/// reference comparison.
		/// </summary>
		private Control m_oValueControl;
		/// <summary>
		/// True when the numeric editors hold integers. ShowInteger and ShowIntegerRange set it and
		/// the decimal variants clear it; it decides whether numeric values are read and written as
		/// int or decimal.
		/// </summary>
		private bool m_fCastDecimalAsInteger;

		private ctlAxCombo ctlValue;
		private ctlAxCombo ctlOp;
		private System.Windows.Forms.TextBox txtValue;
		private ctlSelectPerson ctlPerson;
		private ctlSelectFilterField ctlField;
		private ctlAxPeriod ctlPeriod;
		private ctlAxDateTimePicker dtpValue;
		private ctlAxNUD ctlAxNUD1;
		private ctlAxNUDRange ctlAxNUDRange1;

		public ctlCriterion()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The default period spans one year ending today, counting both ends: it starts the
			// day after the same date a year ago.
			ctlPeriod.SetPeriod(DateTime.Today.AddYears(-1).AddDays(1), DateTime.Today);
			dtpValue.Date=DateTime.Today;

			// A value control missing from this list would not be hidden when another one is
			// shown.
			m_oControls=new Control[] {txtValue, ctlValue, ctlPerson, dtpValue, ctlPeriod, ctlAxNUD1 , ctlAxNUDRange1};
		}

		/// <summary>
		/// Prepares an empty row: the operation and value both show the unspecified text and stay
		/// disabled until a field is chosen.
		/// </summary>
		public void InitForAdd(Global global)
		{
			Dirty = false; // Can't be dirty if the criterion is unset.
			m_oGlobal=global;
			ctlField.Init(global, true);

			ctlOp.AddItem("<Unspecified>");
			ctlOp.SelectedIndex=0;

			txtValue.Text = "<Unspecified>";
			ctlOp.Enabled=false;
			txtValue.Enabled=false;
		}

		/// <summary>
		/// Loads an existing criterion. It selects the criterion's field, then rebuilds the
		/// operation list and value editor, then copies Value and Limit into whichever editor
		/// became active. The casts expect the same types that SaveValueLimit writes for that
		/// editor.
		/// </summary>
		public void InitForUpdate(Global global, FilterCriterion criterion)
		{
			Dirty = false;
			m_oGlobal=global;
			ctlField.Init(global, false);
			ctlField.SelectField(criterion);
			// This must run before the branches below, because it sets m_oValueControl and
			// m_fCastDecimalAsInteger.
			FieldChanged(criterion.Operation);
			if(m_oValueControl==txtValue)
			{
				txtValue.Text=criterion.Value.ToString();
			}
			else if(m_oValueControl==ctlValue)
			{
				ctlValue.SelectedInt=(int)criterion.Value;
			}
			else if(m_oValueControl==ctlPeriod)
			{
				ctlPeriod.SetPeriod((DateTime)criterion.Value, (DateTime)criterion.Limit);
			}
			else if(m_oValueControl==ctlAxNUDRange1 && m_fCastDecimalAsInteger)
			{
				ctlAxNUDRange1.SetRange((int)criterion.Value, (int)criterion.Limit);
			}
			else if(m_oValueControl==ctlAxNUDRange1)
			{
				ctlAxNUDRange1.SetRange((decimal)criterion.Value, (decimal)criterion.Limit);
			}
			else if (m_oValueControl==dtpValue)
			{
				// A value that is not a DateTime leaves the picker at its current date.
				if (criterion.Value is DateTime)
				{
					dtpValue.Value= NullableDate.Date2((DateTime)criterion.Value);
				}
			}
			else if(m_oValueControl==ctlPerson)
			{
				ctlPerson.SelectedID=new NullableInt(criterion.Value);
			}
			else if(m_oValueControl==ctlAxNUD1)
			{
				ctlAxNUD1.Value=new NullableDecimal(criterion.Value);
			}
		}

		public bool IsUnspecified()
		{
			return ctlField.IsUnspecified();
		}

		/// <summary>
		/// Builds a criterion from the controls. Person fields are checked first, then benefit
		/// fields, then custom fields, and the first match is returned. Any other selection throws
		/// ApplicationException. One connection stays open for the description lookups.
		/// </summary>
		public FilterCriterion Save(bool and)
		{
			if(ctlField.IsUnspecified())
			{
				throw new FriendlyException("Unspecified field. Invalid call to save.");
			}

			FilterCriterionOperationEnum operation=(FilterCriterionOperationEnum)(ctlOp.SelectedInt);
			// Only the text editor is checked for blank input here.
			if(m_oValueControl==txtValue && txtValue.Text.Trim().Length==0)
			{
				throw new FriendlyException("The criterion cannot be left blank. Enter something or click CANCEL.");
			}

			// This is only an initial value for the ref argument; IsPersonFieldSelected supplies
			// the real field ID.
			PeopleFieldEnum personFieldID=0;

			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				if(ctlField.IsPersonFieldSelected(ref personFieldID))
				{
					FilterCriterionPerson person=new FilterCriterionPerson();
					person.And=and;
					person.FieldID=personFieldID;
					person.Operation=operation;

					// Check for selecting <none> of a person
					if((PeopleFieldEnum)1003==personFieldID && ctlPerson.IsNoneSelected)
					{
						throw new FriendlyException("You must select a person or change your filter.");
					}

					SaveValueLimit(person);
					person.SetDescription(conn, m_oGlobal.LabelHash);
					return person;
				}

				// The object is created before the check because its BenefitID and FieldID are
				// filled by ref. If the field is not a benefit field, the object is dropped.
				FilterCriterionBenefit benefit=new FilterCriterionBenefit();
				if (ctlField.IsBenefitFieldSelected(ref benefit.BenefitID, ref benefit.FieldID))
				{
					benefit.And=and;
					benefit.Operation=operation;
					SaveValueLimit(benefit);
					benefit.SetDescription(conn);
					return benefit;
				}

				CustomFieldX customField;
				if(ctlField.IsCustomFieldSelected(out customField))
				{
					FilterCriterionCustom custom=new FilterCriterionCustom();
					custom.And=and;
					custom.FieldID=customField.FieldID;
					
					custom.Operation=operation;
					SaveValueLimit(custom);
					custom.SetDescription(conn);
					return custom;
				}

				throw new ApplicationException("Type of criterion is not recognized and cannot be saved.");
			}
		}

		/// <summary>
		/// Copies the active editor into Value and Limit. The range editors fill both with min and
		/// max, and the period stores its start and stop dates without the time. Every single-value
		/// editor sets Limit to DBNull.Value.
		/// </summary>
		private void SaveValueLimit(FilterCriterion criterion)
		{
			if(m_oValueControl==ctlAxNUDRange1)
			{
				if(m_fCastDecimalAsInteger)
				{
					criterion.Value=ctlAxNUDRange1.MinInt;
					criterion.Limit=ctlAxNUDRange1.MaxInt;
				}
				else
				{
					criterion.Value=ctlAxNUDRange1.Min;
					criterion.Limit=ctlAxNUDRange1.Max;
				}
			}
			else if(m_oValueControl==ctlPeriod)
			{
				criterion.Value=ctlPeriod.Start.Date;
				criterion.Limit=ctlPeriod.Stop.Date;
			}
			else
			{
				criterion.Limit=DBNull.Value;
				if(m_oValueControl==txtValue)
				{
					criterion.Value=txtValue.Text;
				}
				else if(m_oValueControl==dtpValue)
				{
					criterion.Value=dtpValue.Date;
				}
				else if(m_oValueControl==ctlPerson)
				{
					criterion.Value=ctlPerson.SelectedID.Value;
				}
				else if(m_oValueControl==ctlValue)
				{
					criterion.Value=ctlValue.SelectedInt;
				}
				else if(m_oValueControl==ctlAxNUD1 && m_fCastDecimalAsInteger)
				{
					// Decimal.ToInt32 truncates toward zero, so 3.7 becomes 3. A value outside the
					// int range throws OverflowException.
					criterion.Value=Decimal.ToInt32(ctlAxNUD1.Value.Decimal);
				}
				else if(m_oValueControl==ctlAxNUD1 && !m_fCastDecimalAsInteger)
				{
					criterion.Value=ctlAxNUD1.Value.Decimal;
				}
				else
				{
					// An editor not matched above leaves Value as DBNull.Value.
					criterion.Value=DBNull.Value;
				}
			}
		}

		/// <summary>
		/// Runs only once a field is chosen. It removes the unspecified entry and lists the
		/// operations the field allows. It then reselects the requested operation if present and
		/// lets OpChanged choose the editor.
		/// </summary>
		private void FieldChanged(FilterCriterionOperationEnum operation)
		{
			if(!ctlField.IsUnspecified())
			{
				ctlField.RemoveUnspecified();
				ctlOp.Clear();
				FilterCriterionOperationEnum mask;
				ctlField.GetSelectedOperationMask(out mask, out m_iValueControl, out m_fnFillCombo);

				foreach(FilterCriterionOperationEnum enumOperation in Enum.GetValues(typeof(FilterCriterionOperationEnum)))
				{
					// Each enum value whose bit is in the mask is added, in ascending enum value
					// order. For example, a mask of Is|IsNot lists just those two.
					if((mask & enumOperation)!=0)
					{
						ctlOp.AddItem(new ListItem(FilterCriterion.GetOperationText(enumOperation), (int)enumOperation));
					}
				}

				ctlOp.SelectedInt=(int)operation;
				// A negative index means the requested operation is not offered for this field, so
				// the first listed one is used.
				if(ctlOp.SelectedIndex<0)
				{
					ctlOp.SelectedIndex=0;
				}
				
				ctlOp.Enabled=true;

				OpChanged();
			}
		}

		/// <summary>
		/// Maps the operation to an editor. Like and NotLike always use the text box, Between needs
		/// a range editor, and IsTrue and IsFalse need no value, so everything is hidden.
		/// </summary>
		private void OpChanged()
		{
			FilterCriterionOperationEnum operation=(FilterCriterionOperationEnum)(ctlOp.SelectedInt);

			switch(operation)
			{
				case FilterCriterionOperationEnum.Like:
				case FilterCriterionOperationEnum.NotLike:
					ShowTextBox();
					break;
				case FilterCriterionOperationEnum.Between:
					ShowBetween();
					break;
				case FilterCriterionOperationEnum.LessThan:
				case FilterCriterionOperationEnum.GreaterThan:
				case FilterCriterionOperationEnum.GreaterThanOrEqualTo:
				case FilterCriterionOperationEnum.LessThanOrEqualTo:
					ShowLessGreaterThan();
					break;
				case FilterCriterionOperationEnum.Is:
				case FilterCriterionOperationEnum.IsNot:
				case FilterCriterionOperationEnum.Includes:
				case FilterCriterionOperationEnum.Excludes:
					ShowIs();
					break;
				case FilterCriterionOperationEnum.IsTrue:
				case FilterCriterionOperationEnum.IsFalse:
					HideAll();
					break;
				default:
					throw new ApplicationException("Unhandeled case "+(int)operation);
			}
		}

		/// <summary>
		/// The handler is detached while the text is cleared, so the reset does not mark the row
		/// dirty. Detaching first also keeps the handler from being attached twice when this runs
		/// again.
		/// </summary>
		private void ShowTextBox()
		{
			ShowControl(txtValue);
			txtValue.Enabled=true;
			m_oValueControl=txtValue;
			txtValue.TextChanged -= new EventHandler(OnValueChanged);
			txtValue.Text="";
			txtValue.TextChanged += new EventHandler(OnValueChanged);
		}


		private void ShowDate()
		{
			ShowControl(dtpValue);
			m_oValueControl=dtpValue;
		}

		private void ShowInteger()
		{
			m_fCastDecimalAsInteger=true;
			ShowControl(ctlAxNUD1);
			m_oValueControl=ctlAxNUD1;
		}

		private void ShowDecimal()
		{
			m_fCastDecimalAsInteger=false;
			ShowControl(ctlAxNUD1);
			m_oValueControl=ctlAxNUD1;
		}


		private void ShowIntegerRange()
		{
			m_fCastDecimalAsInteger=true;
			ShowControl(ctlAxNUDRange1);
			m_oValueControl=ctlAxNUDRange1;
		}

		private void ShowDecimalRange()
		{
			m_fCastDecimalAsInteger=false;
			ShowControl(ctlAxNUDRange1);
			m_oValueControl=ctlAxNUDRange1;
		}

		/// <summary>
		/// Between supports only Decimal, Integer and DateTime fields; any other kind throws.
		/// </summary>
		private void ShowBetween()
		{
			switch(m_iValueControl)
			{
				case FilterFieldValueControlEnum.Decimal:
					ShowDecimalRange();
					break;
				case FilterFieldValueControlEnum.Integer:
					ShowIntegerRange();
					break;
				case FilterFieldValueControlEnum.DateTime:
					ShowPeriod();
					break;
				default:
					throw new ApplicationException("Unhandeled case "+(int)m_iValueControl);
			}
		}

		private void ShowLessGreaterThan()
		{
			switch(m_iValueControl)
			{
				case FilterFieldValueControlEnum.Decimal:
					ShowDecimal();
					break;
				case FilterFieldValueControlEnum.Integer:
					ShowInteger();
					break;
				case FilterFieldValueControlEnum.DateTime:
					ShowDate();
					break;
				default:
					throw new ApplicationException("Unhandeled case "+(int)m_iValueControl);
			}
		}

		private void ShowIs()
		{
			switch(m_iValueControl)
			{
				case FilterFieldValueControlEnum.Decimal:
					ShowDecimal();
					break;
				case FilterFieldValueControlEnum.Integer:
					ShowInteger();
					break;
				case FilterFieldValueControlEnum.BenefitEnrollment:
					ShowBenefitEnrollment();
					break;
				case FilterFieldValueControlEnum.Combo:
					ShowCombo();
					break;
				case FilterFieldValueControlEnum.DateTime:
					ShowDate();
					break;
				case FilterFieldValueControlEnum.Person:
					ShowPerson();
					break;
				case FilterFieldValueControlEnum.Text:
					ShowTextBox();
					break;
				default:
					throw new ApplicationException("Unhandeled case " + (int)m_iValueControl);
			}
		}

		/// <summary>
		/// The person picker is initialized and queried only the first time it is shown.
		/// </summary>
		private void ShowPerson()
		{
			ShowControl(ctlPerson);
			m_oValueControl=ctlPerson;
			if(!ctlPerson.Initialized)
			{
				ctlPerson.Init(m_oGlobal, true);
				ctlPerson.Requery(NullableInt.Null, SelectPersonOptionEnum.AnyStatus|SelectPersonOptionEnum.Broad);
			}
		}

		/// <summary>
		/// The items are fetched again on each call through the field's delegate, over a
		/// short-lived connection. The first item is selected when any exist.
		/// </summary>
		private void ShowCombo()
		{
			IListItem[] x;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				x=m_fnFillCombo(conn);
			}
			m_oValueControl=ctlValue;
			ctlValue.Clear();
			ctlValue.AddItems(x);
			if(x.Length>0)
			{
				ctlValue.SelectedIndex=0;
			}
			ShowControl(ctlValue);
		}

		private void ShowBenefitEnrollment()
		{
			ListItem[] items=new ListItem[]
			{
				new ListItem("Notified", 1),
				new ListItem("Eligible", 2),
				new ListItem("Enrolled", 3),
				new ListItem("Expired", 4),
				new ListItem("Declined/Discontinued", 5)
			};
			
			m_oValueControl=ctlValue;
			ctlValue.Clear();
			ctlValue.AddItems(items);
			// Index 2 is the third item, which makes Enrolled the default.
			ctlValue.SelectedIndex=2;	// Enrolled
			ShowControl(ctlValue);
		}

		private void ShowPeriod()
		{
			ShowControl(ctlPeriod);
			m_oValueControl=ctlPeriod;
		}

		/// <summary>
		/// All value editors sit at the same location, so hiding them first keeps at most one
		/// visible.
		/// </summary>
		private void ShowControl(Control control)
		{
			HideAll();
			control.Visible=true;
		}

		private void HideAll()
		{
			foreach(Control control in m_oControls)
			{
				control.Visible=false;
			}
		}

		private void ctlField_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// Passes the current operation so that it is kept if the new field allows it.
			FieldChanged((FilterCriterionOperationEnum)ctlOp.SelectedInt);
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

		// Dirty Flag, raises an event if it has not yet been raised
		public bool Dirty;
		public event EventHandler DirtyRaised;
		/// <summary>
		/// Raises DirtyRaised only when Dirty changes from false to true. Later edits raise nothing
		/// until the owner clears Dirty.
		/// </summary>
		private void HandleDirty()
		{
			if(!Dirty)
			{
				Dirty=true;
				if(DirtyRaised!=null)
				{
					DirtyRaised(this, new System.EventArgs());
				}
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlValue = new PrisaTia.ctlAxCombo();
			this.ctlOp = new PrisaTia.ctlAxCombo();
			this.txtValue = new System.Windows.Forms.TextBox();
			this.ctlPerson = new SelriVel.ctlSelectPerson();
			this.ctlField = new SelriVel.ctlSelectFilterField();
			this.ctlPeriod = new PrisaTia.ctlAxPeriod();
			this.dtpValue = new PrisaTia.ctlAxDateTimePicker();
			this.ctlAxNUD1 = new PrisaTia.ctlAxNUD();
			this.ctlAxNUDRange1 = new PrisaTia.ctlAxNUDRange();
			this.SuspendLayout();
			// 
			// ctlValue
			// 
			this.ctlValue.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlValue.Location = new System.Drawing.Point(288, 0);
			this.ctlValue.MaxDropDownItems = 8;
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
			this.ctlOp.MaxDropDownItems = 8;
			this.ctlOp.Name = "ctlOp";
			this.ctlOp.Size = new System.Drawing.Size(96, 21);
			this.ctlOp.TabIndex = 1;
			this.ctlOp.SelectionChangeCommitted += new System.EventHandler(this.ctlOp_SelectionChangeCommitted);
			// 
			// txtValue
			// 
			this.txtValue.Enabled = false;
			this.txtValue.Location = new System.Drawing.Point(288, 0);
			this.txtValue.Name = "txtValue";
			this.txtValue.Size = new System.Drawing.Size(232, 20);
			this.txtValue.TabIndex = 10;
			this.txtValue.Text = "<Unspecified>";
			// 
			// ctlPerson
			// 
			this.ctlPerson.Location = new System.Drawing.Point(288, 0);
			this.ctlPerson.Name = "ctlPerson";
			this.ctlPerson.Size = new System.Drawing.Size(232, 24);
			this.ctlPerson.TabIndex = 9;
			this.ctlPerson.Visible = false;
			this.ctlPerson.SelectionChangeCommitted += new System.EventHandler(this.OnValueChanged);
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
			this.dtpValue.Format = "";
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
			// ctlAxNUD1
			// 
			this.ctlAxNUD1.Checked = true;
			this.ctlAxNUD1.DecimalPlaces = 10;
			this.ctlAxNUD1.FreeForm = true;
			this.ctlAxNUD1.Increment = new decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.ctlAxNUD1.Location = new System.Drawing.Point(288, 0);
			this.ctlAxNUD1.Maximum = new decimal(new int[] {
															   -1,
															   -1,
															   -1,
															   0});
			this.ctlAxNUD1.Minimum = new decimal(new int[] {
															   -1,
															   -1,
															   -1,
															   -2147483648});
			this.ctlAxNUD1.Name = "ctlAxNUD1";
			this.ctlAxNUD1.ShowCheckBox = false;
			this.ctlAxNUD1.Size = new System.Drawing.Size(80, 20);
			this.ctlAxNUD1.TabEnable = true;
			this.ctlAxNUD1.TabIndex = 15;
			this.ctlAxNUD1.Visible = false;
			this.ctlAxNUD1.TextChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// ctlAxNUDRange1
			// 
			this.ctlAxNUDRange1.Location = new System.Drawing.Point(288, 0);
			this.ctlAxNUDRange1.Name = "ctlAxNUDRange1";
			this.ctlAxNUDRange1.Size = new System.Drawing.Size(192, 24);
			this.ctlAxNUDRange1.TabIndex = 16;
			this.ctlAxNUDRange1.Visible = false;
			this.ctlAxNUDRange1.TextChanged += new System.EventHandler(this.OnValueChanged);
			// 
			// ctlCriterion
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlAxNUDRange1,
																		  this.ctlAxNUD1,
																		  this.ctlField,
																		  this.ctlOp,
																		  this.ctlPerson,
																		  this.ctlPeriod,
																		  this.dtpValue,
																		  this.ctlValue,
																		  this.txtValue});
			this.Name = "ctlCriterion";
			this.Size = new System.Drawing.Size(528, 24);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
