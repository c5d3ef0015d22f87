/*
 * Wraps a DateTimePicker so a date can be read and set as a NullableDate. The date is null only
 * while the picker shows a check box and it is unchecked. The inner picker's TextChanged and
 * ValueChanged both feed one handler that raises this control's ValueChanged, so one edit may
 * raise it twice. The Value and Date setters detach that handler while they write and reattach it
 * afterwards. Because of this, dates set from code raise no ValueChanged, and only user edits do.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// Summary description for ctlAxDateTimePicker.
	/// </summary>
	public class ctlAxDateTimePicker : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.DateTimePicker dateTimePicker1;
		/// <summary>
		/// One shared delegate instance, so that the -= calls in the setters remove exactly what
		/// the constructor attached.
		/// </summary>
		private System.EventHandler m_oChangedHandler;
		public event EventHandler ValueChanged;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlAxDateTimePicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Set before the handlers are attached, so building the control raises no change.
			dateTimePicker1.Value = System.DateTime.Today;

			m_oChangedHandler = new EventHandler(this.RaiseChange);
			this.dateTimePicker1.TextChanged += this.m_oChangedHandler;
			this.dateTimePicker1.ValueChanged += this.m_oChangedHandler;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),ReadOnly(true)]
		public NullableDate Value
		{
			get
			{
				NullableDate retVal = new NullableDate(dateTimePicker1.Value);
				retVal.IsNull = dateTimePicker1.ShowCheckBox && dateTimePicker1.Checked == false;
				return retVal;
			}
			set
			{
				this.dateTimePicker1.TextChanged -= this.m_oChangedHandler;
				this.dateTimePicker1.ValueChanged -= this.m_oChangedHandler;
				// A null can only be shown through an unchecked check box. Without one it is
				// rejected with an ApplicationException.
				if(value.IsNull)
				{
					if(dateTimePicker1.ShowCheckBox == false)
					{
						throw new System.ApplicationException("ctlAxDateTimePicker " + this.Name + " cannot handle nulls unless ShowCheckBox is set to true. Set ShowCheckBox to true.");
					}
					else
					{
						dateTimePicker1.Value = System.DateTime.Today;
						dateTimePicker1.Checked = false;
					}
				}
				else
				{

					if(dateTimePicker1.ShowCheckBox)
					{//toggle checked to true
						// Setting Checked to false and then true leaves the box checked, whatever
						// its state was before.
						dateTimePicker1.Checked = false;
						dateTimePicker1.Checked = true;
					}
					System.DateTime temp = value.Date;
					//ensure value is within min and max
					if(temp > dateTimePicker1.MaxDate)
					{
						temp = dateTimePicker1.MaxDate;
					}
					else if(temp < dateTimePicker1.MinDate)
					{
						temp = dateTimePicker1.MinDate;
					}					
					dateTimePicker1.Value = temp;
				}
				this.dateTimePicker1.TextChanged += this.m_oChangedHandler;
				this.dateTimePicker1.ValueChanged += this.m_oChangedHandler;
			}
		}

		public string Format 
		{
			get
			{
				if(dateTimePicker1.Format == DateTimePickerFormat.Custom)
				{
					return dateTimePicker1.CustomFormat;
				}

				// An empty result means a built-in format is in use, not that no format is set.
				return "";
			}
			set
			{
				// Null or "" selects the Short format, so assigning the getter's "" back restores
				// Short.
				if(value == null || value == "")
				{
					dateTimePicker1.Format = DateTimePickerFormat.Short;					
				}
				else
				{
					dateTimePicker1.Format = DateTimePickerFormat.Custom;
					dateTimePicker1.CustomFormat = value;
				}
			}
		}

		public System.DateTime MaxDate
		{
			get{return dateTimePicker1.MaxDate;}
			set{dateTimePicker1.MaxDate = value;}
		}
		public System.DateTime MinDate
		{
			get{return dateTimePicker1.MinDate;}
			set{dateTimePicker1.MinDate = value;}
		}

		public System.DateTime Date
		{
			get{return dateTimePicker1.Value;}
			set
			{
				this.dateTimePicker1.TextChanged -= this.m_oChangedHandler;
				this.dateTimePicker1.ValueChanged -= this.m_oChangedHandler;
				dateTimePicker1.Value = value;
				this.dateTimePicker1.TextChanged += this.m_oChangedHandler;
				this.dateTimePicker1.ValueChanged += this.m_oChangedHandler;
			}
		}
		public bool ShowCheckbox
		{
			get{return dateTimePicker1.ShowCheckBox;}
			set
			{
				// Turning the check box on first resets the date to today through the Date setter,
				// which raises no ValueChanged.
				if(value == true)
				{
					Date = System.DateTime.Today;
				}
				dateTimePicker1.ShowCheckBox = value;
			}
		}
		public bool Checked
		{
			get{return dateTimePicker1.Checked;}
			set{dateTimePicker1.Checked = value;}
		}

		private void RaiseChange(object sender, System.EventArgs e)
		{
			if(ValueChanged != null)
			{
				// The sender is always this control, not the inner picker.
				ValueChanged(this, new System.EventArgs());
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
			this.dateTimePicker1 = new DateTimePicker2();
			this.SuspendLayout();
			// 
			// dateTimePicker1
			// 
			this.dateTimePicker1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateTimePicker1.Name = "dateTimePicker1";
			this.dateTimePicker1.Size = new System.Drawing.Size(104, 20);
			this.dateTimePicker1.TabIndex = 0;

			// 
			// ctlAxDateTimePicker
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.dateTimePicker1});
			this.Name = "ctlAxDateTimePicker";
			this.Size = new System.Drawing.Size(104, 20);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
