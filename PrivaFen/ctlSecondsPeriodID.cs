/*
 * Shows an hours amount next to a link that names a leave period. Clicking the link opens the
 * frmLeaveRateWhen dialog with the stored period and limit settings. When the dialog reports a
 * change, the new values are copied back into the public fields. Init must supply the form and the
 * Global before PeriodID is set or Seconds is read. Editing the number or changing the dialog
 * settings raises ValueChanged.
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
	class ctlSecondsPeriodID : System.Windows.Forms.UserControl
	{
		private ctlAxNUD ctlAxNUD1;
		private System.Windows.Forms.LinkLabel linkLabel1;

		/// <summary>
		/// Supplied by Init and disposed together with this control.
		/// </summary>
		private frmLeaveRateWhen m_oForm;
		private int m_iPeriodID = 0;
		/// <summary>
		/// These fields hold the dialog's settings between openings, and the dialog overwrites them
		/// when it reports a change.
		/// </summary>
		public int IneligibleMonths = 0;
		public bool ProrateFirst = false;
		public bool ProrateMiddle = false;
		public bool ProrateLast = false;
		public bool ApplyFTE = true;
		public int LimitMonth = 1;
		public int LimitDay = 1;
		public LeavePeriodEnum LimitPeriod = LeavePeriodEnum.Annually;
		/// <summary>
		/// Starts at int.MaxValue until the dialog supplies a limit.
		/// </summary>
		public int LimitMaxSeconds = int.MaxValue;

        private QuaroTo.Global m_oGlobal;
        
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlSecondsPeriodID()
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Lets a parent size its rows to the height of the numeric box.
		/// </summary>
		public int PreferredHeight
		{
			get 
			{
				return ctlAxNUD1.Height;
			}
		}

		public void Init(frmLeaveRateWhen form, QuaroTo.Global global)
		{
			m_oForm = form;
            m_oGlobal = global;
		}

		public int Seconds
		{
			get 
			{
                // The box holds hours. The conversion's second argument is true when bit 64 of the
                // global flags is clear.
                return NullableDate.ConvertHoursToSeconds(ctlAxNUD1.Value.Decimal, ((int)m_oGlobal.Flags & 64) == 0);
			}
			set 
			{
                ctlAxNUD1.Value = new NullableDecimal(NullableDate.ConvertSecondsToHours(value));
			}
		}

		public int PeriodID
		{
			get 
			{
				return m_iPeriodID;
			}
			// Needs Init to have run first, because the label text comes from the form.
			set 
			{
				m_iPeriodID = value;
				SetPeriodText(m_oForm.Period(m_iPeriodID));
			}
		}

		public string Period(int periodID)
		{
			return m_oForm.Period(periodID);
		}

		private void SetPeriodText(string period)
		{
			linkLabel1.Text = "hrs " + period;
			// The link starts at index 4, which skips "hrs ", so only the period name is
			// clickable. The length of 999 reaches past the end of any short text.
			linkLabel1.LinkArea = new LinkArea(4, 999);
		}

		public event EventHandler ValueChanged;

		private void RaiseValueChanged(object sender, System.EventArgs e)
		{
			RaiseValueChanged();
		}

		private void RaiseValueChanged()
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, new EventArgs());
			}
		}

		private void linkLabel1_Click(object sender, System.EventArgs e)
		{
			// Passes the stored settings into the dialog, so it opens showing the current values.
			m_oForm.ShowDialog(
				this
				, m_iPeriodID
				, ProrateFirst
				, ProrateMiddle
				, ProrateLast
				, ApplyFTE
				, IneligibleMonths
				, LimitPeriod
				, LimitMonth, LimitDay, LimitMaxSeconds);
			if (m_oForm.Changed)
			{
				LeaveRatePeriod item = m_oForm.SelectedPeriod;
				m_iPeriodID = item.PeriodID;
				SetPeriodText(item.Period);
				ProrateFirst = m_oForm.ProrateFirst;
				ProrateMiddle = m_oForm.ProrateMiddle;
				ProrateLast = m_oForm.ProrateLast;
				ApplyFTE = m_oForm.ApplyFTE;
				IneligibleMonths = m_oForm.IneligibleMonths;
				// The out arguments write directly into the public fields.
				m_oForm.GetLimitSettings(out LimitPeriod, out LimitMonth, out LimitDay, out LimitMaxSeconds);
				// Raised only when the dialog reports a change. Editing the number raises the same
				// event through TextChanged.
				RaiseValueChanged();
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
                // Skips disposal when the form is already disposing.
                if (m_oForm != null && !m_oForm.Disposing)
                {
                    m_oForm.Dispose();
                }
				if(components != null)
				{
					components.Dispose();
				}
            }
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlAxNUD1 = new PrisaTia.ctlAxNUD();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// ctlAxNUD1
			// 
			this.ctlAxNUD1.Checked = true;
			this.ctlAxNUD1.DecimalPlaces = 5;
			this.ctlAxNUD1.FreeForm = true;
			this.ctlAxNUD1.Increment = new System.Decimal(new int[] {
					1,
					0,
					0,
					0});
			this.ctlAxNUD1.Maximum = new System.Decimal(new int[] {
					-1,
					-1,
					-1,
                    0});
			this.ctlAxNUD1.Minimum = new System.Decimal(new int[] {
					0,
					0,
					0,
					0});
			this.ctlAxNUD1.Name = "ctlAxNUD1";
			this.ctlAxNUD1.ShowCheckBox = false;
			this.ctlAxNUD1.Size = new System.Drawing.Size(64, 20);
			this.ctlAxNUD1.TabEnable = true;
			this.ctlAxNUD1.TabIndex = 0;
			this.ctlAxNUD1.TextChanged += new System.EventHandler(this.RaiseValueChanged);
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(64, 0);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(576, 20);
			this.linkLabel1.TabIndex = 3;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "linkLabel1";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.linkLabel1.Click += new System.EventHandler(this.linkLabel1_Click);
			// 
			// ctlSecondsPeriodID
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.linkLabel1,
																		  this.ctlAxNUD1});
			this.Name = "ctlSecondsPeriodID";
			this.Size = new System.Drawing.Size(200, 20);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
