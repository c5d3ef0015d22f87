/*
 * Grid control for entering a batch of leave-hour adjustments, one row per employee, each holding
 * an identification string, leave type, effective date, earned time and note. Init loads the leave
 * types into the Type combo, sets the ID header and default type, then binds the grid. Every
 * column's BeganEdit feeds ValueChanged. Save walks only the rows added since the table last
 * accepted changes, turns each ID string into an employee according to the chosen method, and
 * inserts a leave-earned record per row, stopping with an exception at the first row it cannot
 * resolve.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

namespace PrivaFen
{
	/// <summary>
	/// Helps the client enter a batch of Adjustments.
	/// </summary>
	public class ctlBatchAdjustments : PrisaTia.ctlAxGridX
	{
		/// <summary>
		/// Raised when some of the grid contents have changed by the end user.
		/// </summary>
		public event EventHandler ValueChanged;

		// The header name is variable, so we need this member.
		private PrisaTia.DataGridTextBoxColumnStyle m_oIDColumnStyle;
		// Need reference to these later.
		private DataColumn m_oTypeColumn;
		private PrisaTia.DataGridComboColumnStyle m_oTypeColumnStyle;
		
		private System.ComponentModel.Container components = null;

		public ctlBatchAdjustments()
		{
			InitializeComponent();

			EventHandler eh = new EventHandler(RaiseValueChanged);
			
			// Identification
			m_oIDColumnStyle = new PrisaTia.DataGridTextBoxColumnStyle("ID");
			// Columns are added in a fixed order that AddItems and Save rely on by position: 0 ID,
			// 1 Type, 2 Effective, 3 earned time, 4 Note.
			base.AddColumnAndStyle(m_oIDColumnStyle, typeof(string), false, 
				"");
			m_oIDColumnStyle.BeganEdit += eh;

			// Type
			m_oTypeColumnStyle = new PrisaTia.DataGridComboColumnStyle("Type");
			// No default is given here; the DataColumn is kept so DefaultTypeID can set one once
			// the types are loaded.
			m_oTypeColumn = base.AddColumnAndStyle(m_oTypeColumnStyle, typeof(int), false);
			
			m_oTypeColumnStyle.BeganEdit += eh;
			
			// Effective
			PrisaTia.DataGridDateTimeColumnStyle oEffectiveColumnStyle
				= new PrisaTia.DataGridDateTimeColumnStyle("Effective", false);
			base.AddColumnAndStyle(oEffectiveColumnStyle, typeof(DateTime), false,
				 DateTime.Today);
			oEffectiveColumnStyle.BeganEdit += eh;
			
			// Earned Hours
			PrisaTia.DataGridHoursColumnStyle oEarnedColumnStyle
				= new PrisaTia.DataGridHoursColumnStyle("Earned Hrs");
			// The value is an int that AddItems fills and Save reads as seconds (CreditSeconds).
			base.AddColumnAndStyle(oEarnedColumnStyle, typeof(int), false, 0);
			oEarnedColumnStyle.BeganEdit += eh;

			// Note
			PrisaTia.DataGridTextBoxColumnStyle oNoteColumnStyle
				= new PrisaTia.DataGridTextBoxColumnStyle("Note");
			base.AddColumnAndStyle(oNoteColumnStyle, typeof(string), false, "");
			// Lifts the length limit so notes of any length can be typed.
			oNoteColumnStyle.MaxLength = int.MaxValue;
			oNoteColumnStyle.BeganEdit += eh;
		}

		private void RaiseValueChanged(object sender, EventArgs e)
		{
			RaiseValueChanged();
		}
	
		private void RaiseValueChanged()
		{
			// With no subscribers the event is null, so it is checked before raising.
			if(ValueChanged != null)
				ValueChanged(this, new EventArgs());
		}
	
		[Browsable(false), ReadOnly(true)]
		public int DefaultTypeID
		{
			set
			{
				m_oTypeColumn.DefaultValue = value;
			}
		}

		[Browsable(false), ReadOnly(true)]
		public string Identification
		{
			set
			{
				m_oIDColumnStyle.HeaderText = value;
				// Redraws the grid so the new header text shows at once.
				base.Refresh();
			}
		}

		/// <summary>
		/// Must be before bind.
		/// </summary>
		public void Init(string connectionString, string identification)
		{
			WellaRia.LeaveTypeX[] types;
			
			using(SqlConnection cn = WelleFen.Data.OpenConnection(connectionString))
			{
				// The connection is used only to read the types and is closed before the grid is
				// touched.
				types = WellaRia.LeaveTypes.List(cn);
			}

			m_oIDColumnStyle.HeaderText = identification;
			
			foreach(WellaRia.LeaveTypeX ot in types)
			{
				m_oTypeColumnStyle.AddItem(ot.Type, ot.TypeID);
			}
			
			// With no leave types, no default is set and new rows get no type value.
			if(types.Length > 0)
				DefaultTypeID = types[0].TypeID;

			// Bound last, after the combo items, header and default are in place.
			base.Bind();
		}

		/// <summary>
		/// Add row(s).
		/// </summary>
		public void AddItems(string[] idArray, int[] secondsArray, 
			int typeID, DateTime effective, string note)
		{
			// The arrays are paired by index, so secondsArray must be at least as long as idArray.
			// Each row gets the same type, date and note; ids {"a","b"} with seconds {3600,7200}
			// add two rows.
			for(int i=0; i < idArray.Length; i++)
			{
				string id = idArray[i];
				int seconds = secondsArray[i];

				this.Rows.Add(new object[]{id, typeID, effective, seconds, note});
			}
		}
		
		/// <summary>
		/// Save and throw error if necessary.
		/// </summary>
		/// <param name="idMethod">SSN/EmployeeID/EmployeeNumber</param>
		public void Save(SqlTransaction transaction, WellaRia.BatchIDMethodEnum idMethod)
		{
			WellaRia.EmployeeLeaveEarned obj = new WellaRia.EmployeeLeaveEarned();
			int rowNumber = 0;
				
			DataRow[] rows = base.Table.Select("", "", DataViewRowState.Added);
			foreach(DataRow row in rows)
			{
				// One-based position among the added rows, used only in error messages.
				rowNumber++;

				// Provides error message if failed
				obj.EmployeeID = GetEmployeeID(transaction, (string) row[0], 
					idMethod, rowNumber);
						
				obj.TypeID = (int) row[1];
				obj.Effective = (DateTime) row[2];
				obj.CreditSeconds = (int) row[3];
				obj.Note = (string) row[4];

				// Rows with zero seconds are skipped, but their ID was already resolved above, so
				// an unknown ID still throws.
				if(obj.CreditSeconds != 0)
					obj.Insert(transaction, true);
			}
		}

		private int GetEmployeeID(SqlTransaction transaction, string id, 
			WellaRia.BatchIDMethodEnum idMethod, int rowNumber)
		{
			WelleFen.NullableInt iEmpID = new WelleFen.NullableInt();

			switch(idMethod)
			{
				case WellaRia.BatchIDMethodEnum.SSN:
					iEmpID = WellaRia.PeopleExtended.GetPersonIDFromSSN(transaction, id);
					break;
				case WellaRia.BatchIDMethodEnum.EmployeeID:
					// Throw error if not a number
					try
					{
						// Any parse failure, including overflow, is replaced by an exception
						// naming the row.
						iEmpID.ID = Int32.Parse(id);
					}
					catch 
					{
						throw new ApplicationException("The EmployeeID at row " + rowNumber.ToString() + " is not a valid number.");
					}
					// Check valid
					iEmpID.IsNull = ! WellaRia.People.DoesPersonExist(transaction,
						iEmpID.ID);
					break;
				case WellaRia.BatchIDMethodEnum.EmployeeNumber:
					iEmpID = WellaRia.Employees.GetEmployeeIDFromEmployeeNumber(transaction,
						id);
					break;
				default:
					throw new ApplicationException("Unhandeled case " + ((int) idMethod).ToString());
			}

			// Each branch signals "not found" through IsNull, which leads to one message naming
			// the ID and row.
			if(iEmpID.IsNull)
			{
				throw new WelleFen.FriendlyException("The system could not find an employee matching '" + 
					id + "' in row " + rowNumber.ToString() + ". Change the identification or delete the entry.");
			}
			
			return iEmpID.ID;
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


		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Text = "Delete Row";
			// 
			// btnAdd
			// 
			this.btnAdd.Text = "&Add Row";
			// 
			// ctlBatchAdjustments
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.panel1,
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.dataGrid1,
																		  this.lblTitle});
			this.Name = "ctlBatchAdjustments";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
