/*
 * Edits one initial leave balance as an hours figure plus an effective date. The InitialBalance
 * setter loads both controls from the balance. Edits to either control pass through
 * OnValueChanged, which marks the balance dirty and raises ValueChanged. Save writes both values
 * back, and Init must supply the Global first because Save reads the company flags from it.
 */
using System;
using System.Drawing;
using WellaRia;
using WelleFen;
using QuaroTo;

namespace PrivaFen {

// Used to edit the initial hours credited for a leave type

  public class ctlHoursOnDate : System.Windows.Forms.UserControl {
    private System.Windows.Forms.Label label1;
    private PrisaTia.ctlAxNUD ctlHrs;
    private PrisaTia.ctlAxDateTimePicker ctlDate;
    private EmployeeLeaveInitialBalance m_oLeave;
    private Global m_oGlobal;
    private System.ComponentModel.Container components = null;

    public ctlHoursOnDate() {
      InitializeComponent();
    }

    public event System.EventHandler ValueChanged;

    /// <summary>
    /// Both hours text changes and date changes arrive here; the balance is marked dirty and the
    /// event forwarded only while something is subscribed to ValueChanged.
    /// </summary>
    private void OnValueChanged(object sender, EventArgs args) {
      if (ValueChanged != null) {
        if (m_oLeave != null) {
          m_oLeave.Dirty = true;
        }
        ValueChanged(this, new EventArgs());
      }
    }

    public void Init(Global global) {
      m_oGlobal = global;
    }

    [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden),
    System.ComponentModel.ReadOnly(true)]
    public EmployeeLeaveInitialBalance InitialBalance {
      set {
        DateTime now = DateTime.Today;

        m_oLeave = value;
        if (m_oLeave.Item.CreditSeconds == 0) {
          // A balance with no credit yet defaults to the last day of the previous month: on day
          // 15, subtracting 15 days lands on the final day of the month before.
          ctlDate.Date = now.AddDays(- now.Day);
        }
        else {
          ctlDate.Date = m_oLeave.Item.Effective;
        }
        ctlHrs.Value = new NullableDecimal(NullableDate.ConvertSecondsToHours(m_oLeave.Item.CreditSeconds));
      }
    }

    public void Save() {
      Debug.AssertIfNull(m_oGlobal, "m_oGlobal");

      m_oLeave.Item.Effective   = ctlDate.Value.Date;

      // Init must run first; the company's rounding flag picks how hours are turned into
      // seconds.
      m_oLeave.Item.CreditSeconds = NullableDate.ConvertHoursToSeconds(ctlHrs.Value.Decimal, (m_oGlobal.Flags & CompanyFlagEnum.DontRoundThirdsOfHoursToTensOfMinutes) == 0);
      // Only a balance not yet stored gets the default note, so an existing record keeps whatever
      // note it has.
      if (m_oLeave.LeaveID.IsNull) {
        m_oLeave.Item.Note = "Initial balance";
      }
    }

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
      this.ctlHrs = new PrisaTia.ctlAxNUD();
      this.ctlDate = new PrisaTia.ctlAxDateTimePicker();
      this.label1 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // ctlHrs
      // 
      this.ctlHrs.Checked = true;
      this.ctlHrs.DecimalPlaces = 2;
      this.ctlHrs.Increment = new System.Decimal(new int[] {
																							 1,
																							 0,
																							 0,
																							 0});
      this.ctlHrs.Maximum = new System.Decimal(new int[] {
																					-1,
																					-1,
																					-1,
																					0});
      this.ctlHrs.Minimum = new System.Decimal(new int[] {
																					-1,
																					-1,
																					-1,
																					System.Int32.MinValue});
      this.ctlHrs.Name = "ctlHrs";
      this.ctlHrs.ShowCheckBox = false;
      this.ctlHrs.Size = new System.Drawing.Size(72, 20);
      this.ctlHrs.TabIndex = 0;
      this.ctlHrs.TextChanged += new EventHandler(OnValueChanged);
      // 
      // ctlDate
      // 
      this.ctlDate.Checked = true;
      this.ctlDate.Date = new System.DateTime(2005, 7, 4, 9, 10, 58, 703);
      this.ctlDate.Location = new System.Drawing.Point(144, 0);
      this.ctlDate.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
      this.ctlDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
      this.ctlDate.Name = "ctlDate";
      this.ctlDate.ShowCheckbox = false;
      this.ctlDate.Size = new System.Drawing.Size(88, 20);
      this.ctlDate.TabIndex = 2;
      this.ctlDate.ValueChanged += new System.EventHandler(this.OnValueChanged);
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(72, 0);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 21);
      this.label1.TabIndex = 1;
      this.label1.Text = "hrs credited";
      this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // ctlHoursOnDate
      // 
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                   this.label1,
                                                                   this.ctlDate,
                                                                   this.ctlHrs});
      this.Name = "ctlHoursOnDate";
      this.Size = new System.Drawing.Size(232, 21);
      this.ResumeLayout(false);
    }
    #endregion
  }

}
