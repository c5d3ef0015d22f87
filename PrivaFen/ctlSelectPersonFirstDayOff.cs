/*
 * Puts an employee picker, a requested date and a first-day-off date on one row. Init fills all
 * three from the caller's values. The public events pass their subscriptions straight to the child
 * controls. The properties read the current values back from those children.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;
using WellaRia;
using QuaroTo;

namespace PrivaFen
{
	public class ctlSelectPersonFirstDayOff : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label2;
		public SelriVel.ctlSelectPerson ctlEmployee;
		private System.Windows.Forms.Label label1;
		private PrisaTia.ctlAxDateTimePicker dtpFirstDayOff;
		private PrisaTia.ctlAxDateTimePicker dtpRequested;
		private System.Windows.Forms.Label label3;

		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.Container components = null;

		public ctlSelectPersonFirstDayOff()
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Limits the picker to employees and preselects employeeID. Init needs to run before the
		/// values are read.
		/// </summary>
		public void Init(QuaroTo.Global global, NullableInt employeeID, DateTime firstDayOff, DateTime requested)
		{
			ctlEmployee.Init(global, true);
			ctlEmployee.Requery(employeeID, SelectPersonOptionEnum.Employees);
			dtpFirstDayOff.Value = new NullableDate(firstDayOff);
			dtpRequested.Value = new NullableDate(requested);
		}

		/// <summary>
		/// The getter returns the picker's Date and the setter wraps the value in a NullableDate.
		/// </summary>
		public DateTime Requested
		{
			get	
			{
				return dtpRequested.Date;
			}
			set 
			{
				dtpRequested.Value = new NullableDate(value);
			}
		}

		/// <summary>
		/// The handler is attached to the date picker itself, so the sender it receives is the
		/// picker, not this control.
		/// </summary>
		public event EventHandler FirstDayOffChanged
		{
			add 
			{
				dtpFirstDayOff.ValueChanged += value;
			}
			remove 
			{
				dtpFirstDayOff.ValueChanged -= value;
			}
		}

		public event EventHandler RequestedChanged
		{
			add 
			{
				dtpRequested.ValueChanged += value;
			}
			remove 
			{
				dtpRequested.ValueChanged -= value;
			}
		}

		/// <summary>
		/// Passes through the picker's SelectionChangeCommitted event, with the same sender
		/// behaviour as the date events.
		/// </summary>
		public event EventHandler EmployeeChanged
		{
			add	
			{
				ctlEmployee.SelectionChangeCommitted += value;
			}
			remove
			{
				ctlEmployee.SelectionChangeCommitted -= value;
			}
		}

		/// <summary>
		/// Returns the text of the chosen person, while EmployeeID returns that person's ID.
		/// </summary>
		public string Employee
		{
			get
			{
				return ctlEmployee.SelectedText;
			}
		}

		public NullableInt EmployeeID
		{
			get 
			{
				return ctlEmployee.SelectedID;
			}
		}

		/// <summary>
		/// Has no setter, so the date can only be set through Init or by the user.
		/// </summary>
		public DateTime FirstDayOff
		{
			get 
			{
				return dtpFirstDayOff.Date;
			}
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
			this.label2 = new System.Windows.Forms.Label();
			this.ctlEmployee = new SelriVel.ctlSelectPerson();
			this.label1 = new System.Windows.Forms.Label();
			this.dtpFirstDayOff = new PrisaTia.ctlAxDateTimePicker();
			this.dtpRequested = new PrisaTia.ctlAxDateTimePicker();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(472, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "First Day Off";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlEmployee
			// 
			this.ctlEmployee.Location = new System.Drawing.Point(112, 0);
			this.ctlEmployee.Name = "ctlEmployee";
			this.ctlEmployee.Size = new System.Drawing.Size(208, 21);
			this.ctlEmployee.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 21);
			this.label1.TabIndex = 0;
			this.label1.Text = "Departing Employee";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpFirstDayOff
			// 
			this.dtpFirstDayOff.Checked = true;
			this.dtpFirstDayOff.Date = new System.DateTime(2004, 8, 8, 21, 50, 58, 185);
			this.dtpFirstDayOff.Location = new System.Drawing.Point(544, 0);
			this.dtpFirstDayOff.Name = "dtpFirstDayOff";
			this.dtpFirstDayOff.ShowCheckbox = false;
			this.dtpFirstDayOff.Size = new System.Drawing.Size(88, 20);
			this.dtpFirstDayOff.TabIndex = 5;
			// 
			// dtpRequested
			// 
			this.dtpRequested.Checked = true;
			this.dtpRequested.Date = new System.DateTime(2004, 8, 8, 21, 50, 58, 185);
			this.dtpRequested.Location = new System.Drawing.Point(384, 0);
			this.dtpRequested.Name = "dtpRequested";
			this.dtpRequested.ShowCheckbox = false;
			this.dtpRequested.Size = new System.Drawing.Size(88, 20);
			this.dtpRequested.TabIndex = 3;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(320, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(64, 20);
			this.label3.TabIndex = 2;
			this.label3.Text = "Requested";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlSelectPersonFirstDayOff
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dtpRequested,
																		  this.label3,
																		  this.dtpFirstDayOff,
																		  this.label2,
																		  this.ctlEmployee,
																		  this.label1});
			this.Name = "ctlSelectPersonFirstDayOff";
			this.Size = new System.Drawing.Size(632, 24);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
