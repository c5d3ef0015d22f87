using System;
using System.Collections;

namespace WellaRia
{
	/// <summary>
	/// This class compares an InvoiceSelect with another InvoiceSelect.
	/// </summary>
	public class InvoiceSelectComparer : IComparer
	{
		// This is the column to which the comparison is sorted.
		public InvoiceFieldEnum SortColumn = InvoiceFieldEnum.InvoiceID;
		public bool Descending;

		#region IComparer Members

		/// <summary>
		/// Anything that is not an InvoiceSelect compares as equal rather than throwing.
		/// </summary>
		public int Compare(object a, object b)
		{
			// Check for foolishness.
			InvoiceSelect invA = a as InvoiceSelect;
			InvoiceSelect invB = b as InvoiceSelect;
			if (invA == null || invB == null)
			{
				return 0;
			}
	
			// Decide how to sort.
			int iSort;
			switch (SortColumn)
			{
				case InvoiceFieldEnum.Status:
					iSort = invA.Status.CompareTo(invB.Status);
					break;
				case InvoiceFieldEnum.Total:
					iSort = invA.Total.CompareTo(invB.Total);
					break;
				case InvoiceFieldEnum.Balance:
					iSort = invA.Balance.CompareTo(invB.Balance);
					break;
				case InvoiceFieldEnum.Employee:
					iSort = invA.Employee.CompareTo(invB.Employee);
					break;
				case InvoiceFieldEnum.Due:
					iSort = invA.Due.CompareTo(invB.Due);
					break;
				// Columns not handled here fall through to InvoiceID order alone.
				default:
					iSort = 0;
					break;
			}
	
			// If there's still no discerning result, sort by the InvoiceID.
			if (iSort == 0)
			{
				// The InvoiceID tie-break keeps the order stable for equal keys, for example two
				// invoices with the same status.
				iSort = invA.InvoiceID.CompareTo(invB.InvoiceID);
			}

			// Reverse if descending.
			if (Descending)
			{
				// Negating reverses the tie-break as well, so descending order is fully reversed.
				iSort = -iSort;
			}
			return iSort;
		}

		#endregion
	}
}
