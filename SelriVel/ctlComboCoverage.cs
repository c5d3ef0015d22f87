using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Lists the distinct insurance coverage names, for one benefit or for all when the ID is
	/// null; the chosen name is read and set through Text.
	/// </summary>
	public class ctlComboCoverage : ComboBox
	{
		public void Requery(SqlConnection openConnection, NullableInt benefitID)
		{
			string text = this.Text;
			this.Items.Clear();
			this.Items.AddRange(InsuranceBenefits.ListUniqueCoverages(openConnection, benefitID));
			this.Text = text;
		}
	}
}
