/*
 * Wraps one NumericUpDown limited to the years 1900 through 9998 and passes its ValueChanged on
 * with this control as the sender.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PrisaTia
{
	/// <summary>
	/// Picks a calendar year; it starts on the current one.
	/// </summary>
	public class ctlSelectYear : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.NumericUpDown nudYear;

		public ctlSelectYear()
		{
			nudYear = new System.Windows.Forms.NumericUpDown();
			nudYear.Minimum = 1900;
			nudYear.Maximum = 9998;
			// The current year is set before the handler is attached, so construction raises no
			// ValueChanged.
			nudYear.Value = DateTime.Today.Year;
			nudYear.Dock = DockStyle.Fill;
			nudYear.ValueChanged += new EventHandler(nudYear_ValueChanged);
			this.Controls.Add(nudYear);
			this.Size = new System.Drawing.Size(72, 20);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Year
		{
			get { return (int)ctlAxNUD.ValueShown(nudYear); }
			// Out-of-range years are clamped rather than rejected. For example, 1850 stores 1900,
			// and 10000 stores 9998.
			set { nudYear.Value = Math.Max(nudYear.Minimum, Math.Min(nudYear.Maximum, value)); }
		}

		public event EventHandler ValueChanged;

		private void nudYear_ValueChanged(object sender, EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this, e);
			}
		}
	}
}
