/*
 * Orders PaymentSelect rows by the column chosen in SortColumn, ascending unless Descending is
 * set. Equal values fall back to PaymentID, which gives rows that share a sort key a fixed order.
 * For the Type column, ties are first broken by TransactionNumber.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using WelleFen;

namespace WellaRia
{
	// An IComparer that orders its entries by a certain field
	// Or their ID numbers if specified
	public class PaymentSelectComparer: IComparer
	{
		public PaymentFieldEnum SortColumn=PaymentFieldEnum.PaymentID;
		public bool				Descending;
	
		public int Compare(Object a, Object b)
		{
			PaymentSelect el1 = a as PaymentSelect;
			PaymentSelect el2 = b as PaymentSelect;

			// Objects that are not PaymentSelect compare as equal to everything.
			if (el1 == null || el2 == null)
				return 0;
			
			int result;
			switch(SortColumn)
			{
				case PaymentFieldEnum.Status:
					result = el1.Status.CompareTo(el2.Status);  
					break;
				case PaymentFieldEnum.Employee:
					result = el1.Employee.CompareTo(el2.Employee);
					break;
				case PaymentFieldEnum.Type:
					result = el1.Type.CompareTo(el2.Type);
					if(result==0)
						result = el1.TransactionNumber.CompareTo(el2.TransactionNumber);
					break;
				case PaymentFieldEnum.Received:
					result = el1.Received.CompareTo(el2.Received); 
					break;
				case PaymentFieldEnum.Total:
					result = el1.Total.CompareTo(el2.Total);
					break;
				case PaymentFieldEnum.Applied:
					result = el1.Applied.CompareTo(el2.Applied);
					break;
				case PaymentFieldEnum.Unapplied:
					result = el1.Unapplied.CompareTo(el2.Unapplied);
					break;
				case PaymentFieldEnum.Refund:
					result = el1.Refund.CompareTo(el2.Refund);
					break;
				default:
					result = el1.PaymentID.CompareTo(el2.PaymentID);  
					break;
			}
			
			if(result==0)
				result = el1.PaymentID.CompareTo(el2.PaymentID);  
			
			// Negating after the tie-breaks reverses the whole order. For example, equal totals
			// with PaymentIDs 3 and 5 sort 3 before 5 ascending and 5 before 3 descending.
			if (Descending)
				result=-result;

			return result;
		}
	}
}
