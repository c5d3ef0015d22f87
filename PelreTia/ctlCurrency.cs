/*
 * Edits the currency symbol in an editable combo box whose list offers common symbols but still
 * accepts any typed text up to ten characters. The Currency setter wraps its change in m_fLoading,
 * so CurrencyChanged fires only when the user types or picks a symbol.
 */
using System;
using System.Windows.Forms;

namespace PelreTia
{
	/// <summary>
	/// The currency symbol the program shows beside money amounts (company settings and the
	/// wizard's currency dialog). CurrencyChanged is raised for the user's edits only.
	/// </summary>
	public class ctlCurrency : System.Windows.Forms.UserControl
	{
		private Label label1;
		private ComboBox cboCurrency;
		private bool m_fLoading;

		public event EventHandler CurrencyChanged;

		public ctlCurrency()
		{
			InitializeComponent();
			cboCurrency.Items.AddRange(new object[] {"$", "\u20AC", "\u00A3", "\u00A5", "R", "Fr.", "kr"});
		}

		public string Currency
		{
			get { return cboCurrency.Text; }
			set
			{
				m_fLoading = true;
				cboCurrency.Text = value;
				m_fLoading = false;
			}
		}

		private void cboCurrency_TextChanged(object sender, EventArgs e)
		{
			if (!m_fLoading && CurrencyChanged != null)
				CurrencyChanged(this, e);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.cboCurrency = new ComboBox();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(0, 4);
			this.label1.Size = new System.Drawing.Size(96, 16);
			this.label1.Text = "Currency symbol:";
			this.cboCurrency.Location = new System.Drawing.Point(100, 0);
			this.cboCurrency.MaxLength = 10;
			this.cboCurrency.Name = "cboCurrency";
			this.cboCurrency.Size = new System.Drawing.Size(72, 21);
			this.cboCurrency.TabIndex = 0;
			this.cboCurrency.TextChanged += new EventHandler(this.cboCurrency_TextChanged);
			this.Controls.AddRange(new Control[] {this.label1, this.cboCurrency});
			this.Name = "ctlCurrency";
			this.Size = new System.Drawing.Size(176, 24);
			this.ResumeLayout(false);
		}
	}
}
