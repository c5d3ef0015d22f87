/*
 * A Windows Forms user control that lets the user pick a date filter from four radio choices: all
 * dates, a standard named period, a payroll period found from a picked date, or a custom start and
 * stop range. Init stores the Global object, fills the standard period list and checks the radio
 * that matches a saved SelectedPeriod. The checked radio drives every reader: SelectedRadio maps
 * it to and from PeriodRadioEnum, while SelectedPeriod, GetPeriod and GetPeriodText read the
 * matching sub-control. RadioButtonClicked enables only that sub-control. Init must run before a
 * payroll GetPeriod call, because that call opens a connection through the stored Global.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using QuaroTo;
using WelleFen;
using System.Data.SqlClient;
using WellaRia;

namespace ZenlaBex
{
	public class ctlFilterList : System.Windows.Forms.UserControl
	{
		#region controls
		protected System.Windows.Forms.GroupBox groupDate;
		protected SelriVel.ctlSelectDateRange ctlPeriod;
		protected System.Windows.Forms.RadioButton radioDateRange;
		protected System.Windows.Forms.RadioButton radioDatePeriod;
		protected System.Windows.Forms.RadioButton radioDateAll;
		protected PrisaTia.ctlAxPeriod ctlRange;
        protected System.Windows.Forms.DateTimePicker dtpPayroll;
        protected System.Windows.Forms.RadioButton radDatePayroll;
		#endregion

		#region init
        private Global m_oGlobal;
		private System.ComponentModel.Container components = null;

		public ctlFilterList()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // The payroll picker starts at today, so a payroll filter covers the period that today
            // falls in until the user picks another date.
            dtpPayroll.Value = DateTime.Today;
		}

		public void Init(Global global, SelectedPeriod selectedPeriod)
		{
			m_oGlobal = global;

			// Every branch fills the standard list, so ctlPeriod always has options even when
			// another radio ends up checked.
			if (selectedPeriod is SelectedPeriodStandard)
			{
				PeriodOptionEnum poe = ((SelectedPeriodStandard)selectedPeriod).SelectedStandardOption;
				// An Empty standard option means no period was saved, so the list defaults to
				// ThisYear and the all-dates radio is checked.
				if (poe == PeriodOptionEnum.Empty)
				{
					ctlPeriod.FillOptionsForLeave(m_oGlobal, PeriodOptionEnum.ThisYear);
					this.SelectedRadio = PeriodRadioEnum.All;
				}
				else
				{
					ctlPeriod.FillOptionsForLeave(m_oGlobal, poe);
					this.SelectedRadio = PeriodRadioEnum.StandardRange;
				}
			}
			else if (selectedPeriod is SelectedPeriodCustom)
			{
				SelectedPeriodCustom spc = (SelectedPeriodCustom)selectedPeriod;
				// A custom pair of MinValue and MaxValue is the same pair that GetPeriod returns
				// for all dates, so it restores as the all-dates radio rather than as a custom
				// range.
				if (spc.Start == DateTime.MinValue && spc.Stop == DateTime.MaxValue)
				{
					ctlPeriod.FillOptionsForLeave(m_oGlobal, PeriodOptionEnum.ThisYear);
					SelectedRadio = PeriodRadioEnum.All;
				}
				else
				{
					ctlPeriod.FillOptionsForLeave(m_oGlobal, PeriodOptionEnum.ThisYear);
					// The ThisYear list stays loaded behind the custom dates, which go to the
					// range control.
					ctlRange.SetPeriod(spc.Start, spc.Stop);

					SelectedRadio = PeriodRadioEnum.CustomPeriod;
				}
			}
			else
			{
				// Other period kinds carry only a radio value, so a restored payroll choice keeps
				// the picker at today's date.
				ctlPeriod.FillOptionsForLeave(m_oGlobal, PeriodOptionEnum.ThisYear);
				this.SelectedRadio = selectedPeriod.SelectedRadio;
			}
		}
		#endregion

		#region properties
		[System.ComponentModel.ReadOnly(true)]        
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SelectedPeriod SelectedPeriod
		{
			get
			{
				SelectedPeriod ret = null;

				PeriodRadioEnum selectedRadio = this.SelectedRadio;
				
				// A new object is built on each read, and it holds only what the checked radio
				// needs. Standard keeps the option, custom keeps the two dates cut to midnight,
				// and payroll or all keep just the radio value, so the payroll date is not saved.
				switch (selectedRadio)
				{
					case PeriodRadioEnum.StandardRange:
                        ret = new SelectedPeriodStandard(this.ctlPeriod.SelectedPeriod.Option);
                        break;
                    
                    case PeriodRadioEnum.CustomPeriod:
                        ret = new SelectedPeriodCustom(this.ctlRange.Start.Date, this.ctlRange.Stop.Date);
                        break;

					case PeriodRadioEnum.Payroll:
                    default:
                        ret = new SelectedPeriod(selectedRadio);
                        break;
				}

				return ret;
			}
		}

		[System.ComponentModel.ReadOnly(true)]        
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		private PeriodRadioEnum SelectedRadio
		{
			get
			{
				// When none of all, standard or payroll is checked, the result is CustomPeriod.
				PeriodRadioEnum ret;

				if (radioDateAll.Checked)
				{
					ret = PeriodRadioEnum.All;
				}
				else if (radioDatePeriod.Checked)
				{
					ret = PeriodRadioEnum.StandardRange;
				}

                else if (radDatePayroll.Checked)
                {
                    ret = PeriodRadioEnum.Payroll;
                }

				else
				{
					ret = PeriodRadioEnum.CustomPeriod;
				}

				return ret;
			}

			set
			{
				if (value == PeriodRadioEnum.All)
				{
					radioDateAll.Checked = true;
				}

				else if (value == PeriodRadioEnum.StandardRange)
				{
					radioDatePeriod.Checked = true;
				}

                else if (value == PeriodRadioEnum.Payroll)
                {
                    radDatePayroll.Checked = true;
                }

				else
				{
					// CustomPeriod and any other value check the custom range radio.
					radioDateRange.Checked = true;
				}
			}
		}

		/// <summary>
		/// Text and Title both read and write the group box caption rather than the control's own
		/// text.
		/// </summary>
		public string Text
		{
			get
			{
				return this.groupDate.Text;
			}
			set
			{
				this.groupDate.Text = value;
			}
		}

        /// <summary>
        /// returns the PeriodOptionEnum if a standard period is checked
        /// otherwise returns empty
        /// </summary>
        /// <returns></returns>
        public PeriodOptionEnum GetPeriodOpionEnum()
        {
            if (this.radioDatePeriod.Checked)
                return ctlPeriod.SelectedPeriod.Option;

            return PeriodOptionEnum.Empty;
        }

		public void GetPeriod(out DateTime start, out DateTime stop)
		{
			// All dates yields the MinValue and MaxValue pair, which GetPeriodText checks for.
			if (this.radioDateAll.Checked)
			{
				start = DateTime.MinValue;
				stop = DateTime.MaxValue;
			}

			else if (this.radioDatePeriod.Checked)
			{
				PeriodOption po = ctlPeriod.SelectedPeriod;
				start = po.Start;
				stop = po.Stop;
			}

            else if (this.radDatePayroll.Checked)
            {
                // Each payroll call opens its own connection and disposes it after
                // GetPayrollPeriod fills start and stop for the picker's date.
                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    WellaRia.Company.GetPayrollPeriod(cn, dtpPayroll.Value, out start, out stop);
                }
            }

			else
			{
				// Date drops the time of day, so a range from 9:30 on one day to 17:00 on the next
				// becomes midnight to midnight.
				start = this.ctlRange.Start.Date;
				stop = this.ctlRange.Stop.Date;
			}
		}

		public string GetPeriodText(bool returnBlankIfEverything)
		{
			DateTime start;
			DateTime stop;

			this.GetPeriod(out start, out stop);

			// With the flag set, the all-dates pair returns an empty string. Without it, the
			// MinValue to MaxValue pair goes to FormatDateRange like any other range.
			if (returnBlankIfEverything)
				if (start == DateTime.MinValue && stop == DateTime.MaxValue)
					return "";

			return NullableDate.FormatDateRange(start, stop, DateFormat.mmddyyyy);
		}

		#endregion

		#region events
		/// <summary>
		/// Exactly one date input is enabled, the one that matches the checked radio, and none is
		/// enabled for all dates.
		/// </summary>
		private void RadioButtonClicked(object sender, System.EventArgs e)
		{
			if (this.radioDateAll.Checked)
			{
				this.ctlPeriod.Enabled = false;
				this.ctlRange.Enabled = false;
                this.dtpPayroll.Enabled = false;
			}
			else if (this.radioDatePeriod.Checked)
			{
				this.ctlPeriod.Enabled = true;
				this.ctlRange.Enabled = false;
                this.dtpPayroll.Enabled = false;
			}
            else if (this.radioDateRange.Checked)
            {
                this.ctlPeriod.Enabled = false;
                this.ctlRange.Enabled = true;
                this.dtpPayroll.Enabled = false;
            }
            else if (this.radDatePayroll.Checked)
            {            
                this.ctlPeriod.Enabled = false;
                this.ctlRange.Enabled = false;
                this.dtpPayroll.Enabled = true;
            }
        }
		#endregion

		#region Labels

		public string Title
		{
			get
			{
				return this.groupDate.Text;
			}
			set
			{
				this.groupDate.Text = value;
			}
		}

		public string LabelAll
		{
			get
			{
				return this.radioDateAll.Text;
			}
			set
			{
				this.radioDateAll.Text = value;
			}
		}

		public string LabelPeriod
		{
			get
			{
				return this.radioDatePeriod.Text;
			}
			set
			{
				this.radioDatePeriod.Text = value;
			}
		}

		public string LabelRange
		{
			get
			{
				return this.radioDateRange.Text;
			}
			set
			{
				this.radioDateRange.Text = value;
			}
		}

        public string LabelPayroll
        {
            get
            {
                return this.radDatePayroll.Text;
            }
            set
            {
                this.radDatePayroll.Text = value;
            }
        }

		#endregion

		#region Dispose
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
		#endregion

		#region Designer
		/// <summary>
		/// The all-dates radio starts checked with every date input disabled, which matches the
		/// all-dates branch of RadioButtonClicked before any radio changes.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupDate = new System.Windows.Forms.GroupBox();
            this.ctlRange = new PrisaTia.ctlAxPeriod();
            this.dtpPayroll = new System.Windows.Forms.DateTimePicker();
            this.radDatePayroll = new System.Windows.Forms.RadioButton();
            this.ctlPeriod = new SelriVel.ctlSelectDateRange();
            this.radioDateRange = new System.Windows.Forms.RadioButton();
            this.radioDatePeriod = new System.Windows.Forms.RadioButton();
            this.radioDateAll = new System.Windows.Forms.RadioButton();
            this.groupDate.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupDate
            // 
            this.groupDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupDate.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.ctlRange,
                                                                                    this.dtpPayroll,
                                                                                    this.radDatePayroll,
                                                                                    this.ctlPeriod,
                                                                                    this.radioDateRange,
                                                                                    this.radioDatePeriod,
                                                                                    this.radioDateAll});
            this.groupDate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupDate.Name = "groupDate";
            this.groupDate.Size = new System.Drawing.Size(392, 128);
            this.groupDate.TabIndex = 23;
            this.groupDate.TabStop = false;
            this.groupDate.Text = "List history between...";
            // 
            // ctlRange
            // 
            this.ctlRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlRange.Enabled = false;
            this.ctlRange.Location = new System.Drawing.Point(144, 96);
            this.ctlRange.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlRange.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlRange.Name = "ctlRange";
            this.ctlRange.ShowCheckBoxStart = false;
            this.ctlRange.ShowCheckBoxStop = false;
            this.ctlRange.Size = new System.Drawing.Size(240, 22);
            this.ctlRange.StartMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlRange.StartMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlRange.StopMax = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlRange.StopMin = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlRange.TabIndex = 6;
            this.ctlRange.ToText = "and";
            // 
            // dtpPayroll
            // 
            this.dtpPayroll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpPayroll.Enabled = false;
            this.dtpPayroll.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpPayroll.Location = new System.Drawing.Point(200, 48);
            this.dtpPayroll.Name = "dtpPayroll";
            this.dtpPayroll.Size = new System.Drawing.Size(96, 20);
            this.dtpPayroll.TabIndex = 2;
            // 
            // radDatePayroll
            // 
            this.radDatePayroll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radDatePayroll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radDatePayroll.Location = new System.Drawing.Point(8, 48);
            this.radDatePayroll.Name = "radDatePayroll";
            this.radDatePayroll.Size = new System.Drawing.Size(192, 21);
            this.radDatePayroll.TabIndex = 1;
            this.radDatePayroll.Text = "List history for payroll including";
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlPeriod.Enabled = false;
            this.ctlPeriod.Location = new System.Drawing.Point(144, 72);
            this.ctlPeriod.Name = "ctlPeriod";
            this.ctlPeriod.Size = new System.Drawing.Size(240, 21);
            this.ctlPeriod.TabIndex = 4;
            // 
            // radioDateRange
            // 
            this.radioDateRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioDateRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioDateRange.Location = new System.Drawing.Point(8, 96);
            this.radioDateRange.Name = "radioDateRange";
            this.radioDateRange.Size = new System.Drawing.Size(136, 22);
            this.radioDateRange.TabIndex = 5;
            this.radioDateRange.Text = "List history between";
            this.radioDateRange.CheckedChanged += new System.EventHandler(this.RadioButtonClicked);
            // 
            // radioDatePeriod
            // 
            this.radioDatePeriod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioDatePeriod.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioDatePeriod.Location = new System.Drawing.Point(8, 72);
            this.radioDatePeriod.Name = "radioDatePeriod";
            this.radioDatePeriod.Size = new System.Drawing.Size(136, 21);
            this.radioDatePeriod.TabIndex = 3;
            this.radioDatePeriod.Text = "List history for";
            this.radioDatePeriod.CheckedChanged += new System.EventHandler(this.RadioButtonClicked);
            // 
            // radioDateAll
            // 
            this.radioDateAll.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.radioDateAll.Checked = true;
            this.radioDateAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radioDateAll.Location = new System.Drawing.Point(8, 24);
            this.radioDateAll.Name = "radioDateAll";
            this.radioDateAll.Size = new System.Drawing.Size(376, 22);
            this.radioDateAll.TabIndex = 0;
            this.radioDateAll.TabStop = true;
            this.radioDateAll.Text = "List history for all dates";
            this.radioDateAll.CheckedChanged += new System.EventHandler(this.RadioButtonClicked);
            // 
            // ctlFilterList
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.groupDate});
            this.Name = "ctlFilterList";
            this.Size = new System.Drawing.Size(392, 128);
            this.groupDate.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion
    }
}
