using System;
using System.Windows.Forms;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Picks one of the standard payment filters that PaymentFilter builds. Selection gives a new
	/// filter for the chosen entry; setting it selects the entry whose filter has the same
	/// applied, refunded and created criteria, or the first entry.
	/// </summary>
	public class ctlSelectPaymentFilter : PrisaTia.ctlAxCombo
	{
		private delegate PaymentFilter CreateFilterDelegate();
		private CreateFilterDelegate[] m_aCreate = new CreateFilterDelegate[]
		{
			new CreateFilterDelegate(PaymentFilter.CreateAll),
			new CreateFilterDelegate(PaymentFilter.CreatedLast30),
			new CreateFilterDelegate(PaymentFilter.CreateFullyApplied),
			new CreateFilterDelegate(PaymentFilter.CreatePartiallyApplied),
			new CreateFilterDelegate(PaymentFilter.CreateUnapplied),
			new CreateFilterDelegate(PaymentFilter.CreateRefunded),
			new CreateFilterDelegate(PaymentFilter.CreatePartiallyRefunded)
		};

		public ctlSelectPaymentFilter()
		{
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			this.AddItem("All payments");
			this.AddItem("Created in the last 30 days");
			this.AddItem("Fully applied");
			this.AddItem("Partially applied");
			this.AddItem("Unapplied");
			this.AddItem("Refunded");
			this.AddItem("Partially refunded");
			this.SelectedIndex = 0;
		}

		public PaymentFilter Selection
		{
			get { return m_aCreate[Math.Max(this.SelectedIndex, 0)](); }
			set
			{
				this.SelectedIndex = 0;
				for (int i = 0; i < m_aCreate.Length; i++)
				{
					PaymentFilter f = m_aCreate[i]();
					if (f.Applied.Equals(value.Applied) && f.Unapplied.Equals(value.Unapplied)
						&& f.Refunded.Equals(value.Refunded) && f.Unrefunded.Equals(value.Unrefunded)
						&& (f.CreatedStart == DateTime.MinValue) == (value.CreatedStart == DateTime.MinValue))
					{
						this.SelectedIndex = i;
						return;
					}
				}
			}
		}
	}
}
