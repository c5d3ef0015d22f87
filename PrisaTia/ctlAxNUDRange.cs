/*
 * Pairs two number boxes as a low and a high bound and keeps low at most high by pushing the other
 * box whenever one crosses it. m_fAdjusting stops that push from echoing back. Both boxes'
 * TextChanged events are forwarded as this control's TextChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// Two number boxes for a range. The range is kept in order: raising the low end above the
	/// high end raises the high end with it, and lowering the high end lowers the low end.
	/// </summary>
	public class ctlAxNUDRange : System.Windows.Forms.UserControl
	{
		private PrisaTia.ctlAxNUD nudMin;
		private PrisaTia.ctlAxNUD nudMax;
		private System.Windows.Forms.Label lblAnd;
		/// <summary>
		/// True while code sets a box, so the handlers skip the ordering check; without it, moving
		/// one box would re-enter the other box's handler.
		/// </summary>
		private bool m_fAdjusting = false;

		public ctlAxNUDRange()
		{
			InitializeComponent();
		}

		public void SetRange(int min, int max)
		{
			MySetRange(min, max, 0);
		}

		public void SetRange(decimal min, decimal max)
		{
			MySetRange(min, max, 2);
		}

		private void MySetRange(decimal min, decimal max, int decimalPlaces)
		{
			m_fAdjusting = true;
			nudMin.DecimalPlaces = decimalPlaces;
			nudMax.DecimalPlaces = decimalPlaces;
			nudMin.Value = new NullableDecimal(min);
			// Max is raised to min when it is lower, so SetRange(5, 3) shows 5 and 5; int ranges
			// get no decimals and decimal ranges get two.
			nudMax.Value = new NullableDecimal(Math.Max(min, max));
			m_fAdjusting = false;
		}

		public decimal Min
		{
			get { return nudMin.Value.Decimal; }
		}

		public decimal Max
		{
			get { return nudMax.Value.Decimal; }
		}

		public int MinInt
		{
			// decimal.Round uses banker's rounding, so 2.5 gives 2 and 3.5 gives 4.
			get { return decimal.ToInt32(decimal.Round(Min, 0)); }
		}

		public int MaxInt
		{
			get { return decimal.ToInt32(decimal.Round(Max, 0)); }
		}

		private void nudMin_TextChanged(object sender, EventArgs e)
		{
			if (!m_fAdjusting && Min > Max)
			{
				// Example: with a range of 10 to 20, typing 25 as the low end sets the high end to
				// 25 as well.
				m_fAdjusting = true;
				nudMax.Value = nudMin.Value;
				m_fAdjusting = false;
			}
			OnTextChanged(e);
		}

		private void nudMax_TextChanged(object sender, EventArgs e)
		{
			if (!m_fAdjusting && Max < Min)
			{
				m_fAdjusting = true;
				nudMin.Value = nudMax.Value;
				m_fAdjusting = false;
			}
			OnTextChanged(e);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.nudMin = new PrisaTia.ctlAxNUD();
			this.nudMax = new PrisaTia.ctlAxNUD();
			this.lblAnd = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// nudMin
			// 
			this.nudMin.Location = new System.Drawing.Point(0, 0);
			this.nudMin.Maximum = decimal.MaxValue;
			this.nudMin.Minimum = decimal.MinValue;
			this.nudMin.Name = "nudMin";
			this.nudMin.Size = new System.Drawing.Size(88, 20);
			this.nudMin.TabIndex = 0;
			this.nudMin.TextChanged += new System.EventHandler(this.nudMin_TextChanged);
			// 
			// lblAnd
			// 
			this.lblAnd.Location = new System.Drawing.Point(92, 2);
			this.lblAnd.Name = "lblAnd";
			this.lblAnd.Size = new System.Drawing.Size(28, 16);
			this.lblAnd.Text = "and";
			// 
			// nudMax
			// 
			this.nudMax.Location = new System.Drawing.Point(124, 0);
			this.nudMax.Maximum = decimal.MaxValue;
			this.nudMax.Minimum = decimal.MinValue;
			this.nudMax.Name = "nudMax";
			this.nudMax.Size = new System.Drawing.Size(88, 20);
			this.nudMax.TabIndex = 1;
			this.nudMax.TextChanged += new System.EventHandler(this.nudMax_TextChanged);
			// 
			// ctlAxNUDRange
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.nudMin,
																		  this.lblAnd,
																		  this.nudMax});
			this.Name = "ctlAxNUDRange";
			this.Size = new System.Drawing.Size(212, 20);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
