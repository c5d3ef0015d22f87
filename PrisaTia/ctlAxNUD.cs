using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// A number box. With ShowCheckBox an unchecked box means no value; with FreeForm a blank box
	/// means no value, otherwise a blank box reads as zero kept in range. A typed value is kept
	/// within Minimum and Maximum and rounded to DecimalPlaces; a FreeForm box shows only the places it has.
	/// </summary>
	public class ctlAxNUD : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckBox chkValue;
		private NumberBox nudValue;
		private bool m_fShowCheckBox = false;
		private bool m_fFreeForm = false;
		// The box was cleared: the number box itself always shows some number.
		private bool m_fBlank = false;
		// The program sets the value or its places: no TextChanged, as the date picker raises no ValueChanged then.
		private bool m_fSetting = false;

		public ctlAxNUD()
		{
			InitializeComponent();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public NullableDecimal Value
		{
			get
			{
				if ((m_fShowCheckBox && !chkValue.Checked) || (m_fFreeForm && m_fBlank))
				{
					return NullableDecimal.Null;
				}
				return new NullableDecimal(Limit(m_fBlank ? 0 : ParsedValue));
			}
			set
			{
				bool isNull = value == null || value.IsNull;
				m_fSetting = true;
				chkValue.Checked = !isNull;
				// Reading the box's Value takes a number typed and not yet taken, which Mono's box would
				// otherwise parse over the number set here (a grid moved by the Up key loads the row above).
				decimal typed = nudValue.Value;
				nudValue.Value = Limit(isNull ? 0 : value.Decimal);
				nudValue.Text = isNull && (m_fFreeForm || m_fShowCheckBox) ? "" : nudValue.Shown();
				m_fBlank = isNull && !m_fShowCheckBox;
				m_fSetting = false;
				// The number shown is selected, so typing replaces it (as a text cell's does), not "8" before "1.00".
				nudValue.Select(0, nudValue.Text.Length);
			}
		}

		/// <summary>
		/// The typed text when it parses, so a value not yet committed by the box still counts.
		/// </summary>
		private decimal ParsedValue
		{
			get { return ValueShown(nudValue); }
		}

		/// <summary>
		/// The number a plain number box shows, kept within its range and rounded to its places. Mono's box
		/// counts the first key typed after the program set its number (with the text left as it was) as no
		/// edit, so its Value keeps the old number: read lines take the number shown from here.
		/// </summary>
		public static decimal ValueShown(NumericUpDown box)
		{
			decimal d;
			if (!decimal.TryParse(box.Text, System.Globalization.NumberStyles.Number, null, out d))
			{
				return box.Value;
			}
			return Limit(box, d);
		}

		private decimal Limit(decimal d)
		{
			return Limit(nudValue, d);
		}

		private static decimal Limit(NumericUpDown box, decimal d)
		{
			d = Math.Round(d, box.DecimalPlaces);
			if (d < box.Minimum)
			{
				return box.Minimum;
			}
			if (d > box.Maximum)
			{
				return box.Maximum;
			}
			return d;
		}

		public int DecimalPlaces
		{
			get { return nudValue.DecimalPlaces; }
			set { m_fSetting = true; nudValue.DecimalPlaces = value; m_fSetting = false; }
		}

		public decimal Minimum
		{
			get { return nudValue.Minimum; }
			set { nudValue.Minimum = value; }
		}

		public decimal Maximum
		{
			get { return nudValue.Maximum; }
			set { nudValue.Maximum = value; }
		}

		public decimal Increment
		{
			get { return nudValue.Increment; }
			set { nudValue.Increment = value; }
		}

		public bool ShowCheckBox
		{
			get { return m_fShowCheckBox; }
			set
			{
				m_fShowCheckBox = value;
				chkValue.Visible = value;
				LayoutBoxes();
			}
		}

		public bool Checked
		{
			get { return chkValue.Checked; }
			set { chkValue.Checked = value; }
		}

		public bool FreeForm
		{
			get { return m_fFreeForm; }
			set { m_fFreeForm = nudValue.FreeForm = value; }
		}

		public bool TabEnable
		{
			get { return nudValue.TabStop; }
			set
			{
				nudValue.TabStop = value;
				chkValue.TabStop = value;
			}
		}

		public int PreferredHeight
		{
			get { return nudValue.PreferredHeight; }
		}

		private void LayoutBoxes()
		{
			int left = m_fShowCheckBox ? chkValue.Width : 0;
			nudValue.Location = new Point(left, 0);
			nudValue.Width = Math.Max(0, this.ClientSize.Width - left);
			nudValue.Enabled = !m_fShowCheckBox || chkValue.Checked;
		}

		// On layout rather than resize: a form's scaling sizes the box after its resize, and a box
		// wider than this control hid its right-aligned number.
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			LayoutBoxes();
		}

		// Mono keeps the focus on this control itself, so keys went nowhere: hand it to the box.
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			(nudValue.Enabled ? (Control)nudValue : chkValue).Focus();
		}

		// Entering the box selects its number, as the framework's does, so typing replaces it: after
		// the click that entered it, which places Mono's caret.
		private void nudValue_Enter(object sender, EventArgs e)
		{
			nudValue.BeginInvoke(new VoidDelegate(SelectNumber));
		}

		private void SelectNumber()
		{
			nudValue.Select(0, nudValue.Text.Length);
		}

		private void chkValue_CheckedChanged(object sender, EventArgs e)
		{
			nudValue.Enabled = chkValue.Checked;
			if (!m_fSetting) OnTextChanged(e);
		}

		private void nudValue_TextChanged(object sender, EventArgs e)
		{
			m_fBlank = nudValue.Text.Trim().Length == 0;
			if (!m_fSetting) OnTextChanged(e);
		}

		private void nudValue_Leave(object sender, EventArgs e)
		{
			if (!m_fBlank)
			{
				nudValue.Value = Limit(ParsedValue);
			}
			else if (!m_fFreeForm)
			{
				nudValue.Value = Limit(0);
				nudValue.Text = nudValue.Value.ToString("F" + nudValue.DecimalPlaces);
			}
		}

		/// <summary>The number box; a FreeForm one shows its number without padding it to DecimalPlaces.</summary>
		private class NumberBox : NumericUpDown
		{
			public bool FreeForm;

			public string Shown()
			{
				return Value.ToString(FreeForm ? "0." + new string('#', DecimalPlaces) : "F" + DecimalPlaces);
			}

			protected override void UpdateEditText()
			{
				base.UpdateEditText();
				if (FreeForm)
				{
					ChangingText = true;
					Text = Shown();
				}
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.chkValue = new System.Windows.Forms.CheckBox();
			this.nudValue = new NumberBox();
			((System.ComponentModel.ISupportInitialize)(this.nudValue)).BeginInit();
			this.SuspendLayout();
			// 
			// chkValue
			// 
			this.chkValue.Location = new System.Drawing.Point(0, 0);
			this.chkValue.Name = "chkValue";
			this.chkValue.Size = new System.Drawing.Size(16, 20);
			this.chkValue.TabIndex = 0;
			this.chkValue.Visible = false;
			this.chkValue.CheckedChanged += new System.EventHandler(this.chkValue_CheckedChanged);
			// 
			// nudValue
			// 
			this.nudValue.Location = new System.Drawing.Point(0, 0);
			this.nudValue.Name = "nudValue";
			this.nudValue.Size = new System.Drawing.Size(96, 20);
			this.nudValue.TabIndex = 1;
			this.nudValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudValue.TextChanged += new System.EventHandler(this.nudValue_TextChanged);
			this.nudValue.Leave += new System.EventHandler(this.nudValue_Leave);
			this.nudValue.Enter += new System.EventHandler(this.nudValue_Enter);
			// 
			// ctlAxNUD
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.chkValue,
																		  this.nudValue});
			this.Name = "ctlAxNUD";
			this.Size = new System.Drawing.Size(96, 20);
			((System.ComponentModel.ISupportInitialize)(this.nudValue)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
