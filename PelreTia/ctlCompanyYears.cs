/*
 * Edits three month-and-day pairs, one row per label, each with a month drop-down and a day
 * spinner built in a loop over s_sLabels. Each property maps to a row index. Setters wrap the
 * change in m_fLoading, so Value_Changed raises ValueChanged only for the user's edits.
 */
using System;
using System.Windows.Forms;

namespace PelreTia
{
	/// <summary>
	/// The month and day on which the company's fiscal, administrative and operational years
	/// start. ValueChanged is raised for the user's edits only.
	/// </summary>
	public class ctlCompanyYears : System.Windows.Forms.UserControl
	{
		private ComboBox[] m_oMonths;
		private NumericUpDown[] m_oDays;
		private bool m_fLoading;
		private static readonly string[] s_sLabels = {"Fiscal year starts:", "Administrative year starts:", "Operational year starts:"};

		public event EventHandler ValueChanged;

		public ctlCompanyYears()
		{
			InitializeComponent();
		}

		public byte FiscalMonth { get { return GetMonth(0); } set { SetMonth(0, value); } }
		public byte FiscalDay { get { return GetDay(0); } set { SetDay(0, value); } }
		public byte AdministrativeMonth { get { return GetMonth(1); } set { SetMonth(1, value); } }
		public byte AdministrativeDay { get { return GetDay(1); } set { SetDay(1, value); } }
		public byte OperationalMonth { get { return GetMonth(2); } set { SetMonth(2, value); } }
		public byte OperationalDay { get { return GetDay(2); } set { SetDay(2, value); } }

		private byte GetMonth(int row)
		{
			// Index 0 is January, so index 3 gives month 4.
			return (byte)(m_oMonths[row].SelectedIndex + 1);
		}

		private void SetMonth(int row, byte month)
		{
			m_fLoading = true;
			// A month outside 1 to 12, such as 0, selects January rather than throwing.
			m_oMonths[row].SelectedIndex = month >= 1 && month <= 12 ? month - 1 : 0;
			m_fLoading = false;
		}

		private byte GetDay(int row)
		{
			return (byte)PrisaTia.ctlAxNUD.ValueShown(m_oDays[row]);
		}

		private void SetDay(int row, byte day)
		{
			m_fLoading = true;
			// Setting Value outside the spinner's 1 to 31 range would throw, so such a day is
			// shown as 1.
			m_oDays[row].Value = day >= 1 && day <= 31 ? day : 1;
			m_fLoading = false;
		}

		private void Value_Changed(object sender, EventArgs e)
		{
			if (!m_fLoading && ValueChanged != null)
				ValueChanged(this, e);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			string[] months = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;
			m_oMonths = new ComboBox[s_sLabels.Length];
			m_oDays = new NumericUpDown[s_sLabels.Length];
			for (int i = 0; i < s_sLabels.Length; i++)
			{
				Label label = new Label();
				label.Location = new System.Drawing.Point(0, 3 + 24 * i);
				label.Size = new System.Drawing.Size(136, 16);
				label.Text = s_sLabels[i];
				m_oMonths[i] = new ComboBox();
				m_oMonths[i].DropDownStyle = ComboBoxStyle.DropDownList;
				for (int m = 0; m < 12; m++)
					m_oMonths[i].Items.Add(months[m]);
				m_oMonths[i].SelectedIndex = 0;
				m_oMonths[i].Location = new System.Drawing.Point(136, 24 * i);
				m_oMonths[i].Size = new System.Drawing.Size(56, 21);
				m_oMonths[i].TabIndex = 2 * i;
				m_oMonths[i].SelectedIndexChanged += new EventHandler(this.Value_Changed);
				m_oDays[i] = new NumericUpDown();
				m_oDays[i].Minimum = 1;
				m_oDays[i].Maximum = 31;
				m_oDays[i].Location = new System.Drawing.Point(196, 24 * i);
				m_oDays[i].Size = new System.Drawing.Size(40, 20);
				m_oDays[i].TabIndex = 2 * i + 1;
				m_oDays[i].ValueChanged += new EventHandler(this.Value_Changed);
				m_oDays[i].TextChanged += new EventHandler(this.Value_Changed);
				this.Controls.Add(label);
				this.Controls.Add(m_oMonths[i]);
				this.Controls.Add(m_oDays[i]);
			}
			this.Name = "ctlCompanyYears";
			this.Size = new System.Drawing.Size(240, 72);
			this.ResumeLayout(false);
		}
	}
}
