/*
 * Orders EmployeeBenefitSelect objects for sorting by the field chosen in SortColumn, reversed
 * when Descending is set. The chosen field's own CompareTo decides first, and ties fall back to
 * Employee and then Benefit. The sign is flipped last, so the fallbacks are reversed too.
 */
using System;
using System.Collections;

namespace WellaRia
{
	public class EmployeeBenefitSelectComparer : IComparer
	{
		/// <summary>
		/// Both settings are read on every Compare call, so changing them between sorts needs no
		/// new instance.
		/// </summary>
		public EmployeeBenefitFieldEnum SortColumn = EmployeeBenefitFieldEnum.Employee;
		public bool Descending = false;

		public int Compare(object a, object b)
		{
			EmployeeBenefitSelect ebsa = a as EmployeeBenefitSelect;
			EmployeeBenefitSelect ebsb = b as EmployeeBenefitSelect;
			// An argument that is null or not an EmployeeBenefitSelect compares as equal to the
			// other.
			if(ebsa == null || ebsb == null)
			{
				return 0;
			}

			int iReturn;
			switch (SortColumn)
			{
				case EmployeeBenefitFieldEnum.Provider:
					iReturn = ebsa.Provider.CompareTo(ebsb.Provider);
					break;
				case EmployeeBenefitFieldEnum.Plan:
					iReturn = ebsa.Plan.CompareTo(ebsb.Plan);
					break;
				case EmployeeBenefitFieldEnum.Coverage:
					iReturn = ebsa.Coverage.CompareTo(ebsb.Coverage);
					if (iReturn == 0)
					{
						iReturn = ebsa.Coverage.CompareTo(ebsb.Coverage);
					}
					break;
				case EmployeeBenefitFieldEnum.EmployeePremium:
					iReturn = ebsa.EmployeePremium.CompareTo(ebsb.EmployeePremium);
					break;
				case EmployeeBenefitFieldEnum.EmployerPremium:
					iReturn = ebsa.EmployerPremium.CompareTo(ebsb.EmployerPremium);
					break;
				case EmployeeBenefitFieldEnum.IndividualPolicyNumber:
					iReturn = ebsa.IndividualPolicyNumber.CompareTo(ebsb.IndividualPolicyNumber);
					break;
				case EmployeeBenefitFieldEnum.GroupPolicyNumber:
					iReturn = ebsa.GroupPolicyNumber.CompareTo(ebsb.GroupPolicyNumber);
					break;
				case EmployeeBenefitFieldEnum.Eligible:
					iReturn = ebsa.Eligible.CompareTo(ebsb.Eligible);
					break;
				case EmployeeBenefitFieldEnum.Notified:
					iReturn = ebsa.Notified.CompareTo(ebsb.Notified);
					break;
				case EmployeeBenefitFieldEnum.Expires:
					iReturn = ebsa.Expires.CompareTo(ebsb.Expires);
					break;
				case EmployeeBenefitFieldEnum.FirstEnrolled:
					iReturn = ebsa.FirstEnrolled.CompareTo(ebsb.FirstEnrolled);
					break;
				case EmployeeBenefitFieldEnum.LastEnrolled:
					iReturn = ebsa.LastEnrolled.CompareTo(ebsb.LastEnrolled);
					break;
				case EmployeeBenefitFieldEnum.Declined:
					iReturn = ebsa.Declined.CompareTo(ebsb.Declined);
					break;
				case EmployeeBenefitFieldEnum.Note:
					iReturn = ebsa.Note.CompareTo(ebsb.Note);
					break;
				case EmployeeBenefitFieldEnum.Employee:
					iReturn = ebsa.Employee.CompareTo(ebsb.Employee);
					break;
				case EmployeeBenefitFieldEnum.Benefit:
					iReturn = ebsa.Benefit.CompareTo(ebsb.Benefit);
					break;
				case EmployeeBenefitFieldEnum.Enrollment:
					iReturn = ebsa.Enrollment.CompareTo(ebsb.Enrollment);
					break;
				case EmployeeBenefitFieldEnum.DOB:
					iReturn = ebsa.DOB.CompareTo(ebsb.DOB);
					break;
				case EmployeeBenefitFieldEnum.Volume:
					iReturn = ebsa.Volume.CompareTo(ebsb.Volume);
					break;
				// An enum value with no case of its own sorts by Employee, the same as the default
				// SortColumn.
				default:
					iReturn = ebsa.Employee.CompareTo(ebsb.Employee);
					break;
			}
			// For example, with SortColumn set to Plan, two rows on the same plan compare by
			// Employee, and if that still ties, by Benefit. With Descending set, the final result
			// is negated, so a -1 from Employee becomes 1.
			if (iReturn == 0)
			{
				iReturn = ebsa.Employee.CompareTo(ebsb.Employee);
			}
			if (iReturn == 0)
			{
				iReturn = ebsa.Benefit.CompareTo(ebsb.Benefit);
			}
			if(Descending)
			{
				iReturn = -iReturn;
			}

			return iReturn;
		}
	}
}
