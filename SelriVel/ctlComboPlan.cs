using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Lists the distinct insurance plan names; the chosen name is read and set through Text.
	/// </summary>
	public class ctlComboPlan : ComboBox
	{
		public void Requery(SqlConnection openConnection)
		{
			string text = this.Text;
			this.Items.Clear();
			this.Items.AddRange(InsuranceBenefits.ListUniquePlans(openConnection));
			this.Text = text;
		}
	}
}
