/*
 * Callback taking a ReportColumns engine and a column collection.
 */
using System.Data;

namespace TorvaTor
{
	public delegate void LayoutMatrixDelegate(ReportColumns engine, 
		DataColumnCollection columns);
}
