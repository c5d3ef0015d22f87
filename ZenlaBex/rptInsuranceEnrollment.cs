using System;
using System.Data;
using TorvaTor;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Insurance enrollment: one row per enrollment and one column per field, with the amounts in
	/// the company's currency and totalled at the end.
	/// </summary>
	public class rptInsuranceEnrollment : rptMatrix
	{
		private string m_tCurrency;

		public void Run(DataTable table, string currency, string title)
		{
			m_tCurrency = currency;
			Run(table.DefaultView, title, "", LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals,
				new LayoutMatrixDelegate(MyLayoutColumns), 0f);
		}

		private void MyLayoutColumns(ReportColumns engine, DataColumnCollection columns)
		{
			foreach (DataColumn column in columns)
			{
				ReportColumnControls controls = engine.Add(column, LayoutColumnFlagEnum.TotalInReportFooter);
				if (column.DataType == typeof(decimal))
				{
					controls.TextBox.OutputFormat = m_tCurrency + "0.00";
					if (controls.TextBoxTotal != null)
						controls.TextBoxTotal.OutputFormat = m_tCurrency + "0.00";
				}
			}
		}
	}
}
