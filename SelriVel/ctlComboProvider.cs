using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Lists the distinct insurance providers; the chosen name is read and set through Text.
	/// </summary>
	public class ctlComboProvider : ComboBox
	{
		public void Requery(SqlConnection openConnection)
		{
			string text = this.Text;
			this.Items.Clear();
			this.Items.AddRange(InsuranceBenefits.ListUniqueProviders(openConnection));
			this.Text = text;
		}
	}
}
