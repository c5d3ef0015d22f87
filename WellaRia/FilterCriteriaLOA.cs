/*
 * Implements the leave filter, built on the base filter and stored under the Leave type. IsSimple
 * tries to express the criteria as a FilterCriteriaLOASimple: each criterion it can map writes a
 * leave-type mask, a flag or a date range into the passed object, and any criterion it cannot map
 * makes the result false. GetDescriptions joins the criterion texts. Batch fills a new batch,
 * using a Requested criterion when there are no items.
 */
using System;
using System.Data.SqlClient;
using WelleFen;

#pragma warning disable 1591
namespace WellaRia
{
	
	///<summary>Used for passing selection criteria into LOA filters.</summary>
    [Serializable]
	public class FilterCriteriaLOA : FilterCriteria
	{
		public static FilterCriteriaLOA Select(SqlConnection openConnection, int filterID)
		{
			// Create a FilterCriteria to hold the filter
			FilterCriteria filter = new FilterCriteriaLOA();
			
			// Go get the FilterCriteria
			Select(openConnection,filterID,ref filter);
			
			// Return the data we found
			return (FilterCriteriaLOA)filter;
		}

		public FilterCriteriaLOA() : base(FilterCriteriaEnum.Leave)
		{
		}
		
		/// <summary>
		/// Each item is cast to FilterCriterionLOA by the foreach, so a different criterion type
		/// throws InvalidCastException. Fields already written into filter stay written when the
		/// result turns false.
		/// </summary>
		public bool IsSimple(ref FilterCriteriaLOASimple filter)
		{
			bool result = true;

			foreach(FilterCriterionLOA criterion in this.Items)
			{
				int n = 0;
				DateTime dt = DateTime.Today;

				// Value is read as a date or an int depending on its runtime type. The other
				// variable keeps its default: today, or 0.
				if(criterion.Value is System.DateTime) dt = (DateTime)criterion.Value;
				if(criterion.Value is int) n = (int)criterion.Value;

				// Any criterion with And false, including the first, makes the result false, but
				// the loop keeps going over the rest.
				if(criterion.And==false)
				{
					result = false;
					continue;
				}

				switch(criterion.FieldID)
				{
					case LeaveFieldEnum.TypeOfLeave:
					{
                        // Cast directly, so a TypeOfLeave criterion whose Value is not an int
                        // throws.
                        filter.LeaveTypeMask = (int)criterion.Value;
						break;
					}
					case LeaveFieldEnum.UsedEarned:
					{
						// A UsedEarned value of 0 sets ShowEarned to false. Any other value leaves
						// it unchanged.
						if(n==0)
						{
							filter.ShowEarned=false;
						}
						break;
					}
					case LeaveFieldEnum.Authorization:
					{
						LOAStatusEnum authorization = (LOAStatusEnum)n;
						if(authorization==LOAStatusEnum.Approved)
						{
							filter.ShowEarned=false;
						}
						break;
					}
				
					case LeaveFieldEnum.Absent:
					{
						// Each operation maps to an inclusive start and stop. GreaterThan day D
						// gives D plus one day to DateTime.MaxValue. LessThan D gives
						// DateTime.MinValue to D minus one day. Is gives D to D. Any operation not
						// listed makes the result false.
						if(criterion.Operation==FilterCriterionOperationEnum.Between)
						{
							filter.AbsentStart = dt;
							// Limit is cast to DateTime, so a Between criterion must carry a date
							// Limit.
							filter.AbsentStop = (DateTime)criterion.Limit;
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.GreaterThan)
						{
							filter.AbsentStart = dt.AddDays(1);
							filter.AbsentStop = DateTime.MaxValue;
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.GreaterThanOrEqualTo)
						{
							filter.AbsentStart = dt;
							filter.AbsentStop = DateTime.MaxValue;
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.LessThan)
						{
							filter.AbsentStart = DateTime.MinValue;
							filter.AbsentStop = dt.AddDays(-1);
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.LessThanOrEqualTo)
						{
							filter.AbsentStart = DateTime.MinValue;
							filter.AbsentStop = dt;
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.Is)
						{
							filter.AbsentStart = dt;
							filter.AbsentStop = dt;
							break;
						}
						result = false;
						break;
					}
					// Same mapping as Absent, applied to the request range.
					case LeaveFieldEnum.Requested:
					{
						if(criterion.Operation==FilterCriterionOperationEnum.Between)
						{
							filter.RequestStart = dt;
							filter.RequestStop = (DateTime)criterion.Limit;
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.GreaterThan)
						{
							filter.RequestStart = dt.AddDays(1);
							filter.RequestStop =  DateTime.MaxValue;
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.GreaterThanOrEqualTo)
						{
							filter.RequestStart = dt;
							filter.RequestStop = DateTime.MaxValue;
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.LessThan)
						{
							filter.RequestStart = DateTime.MinValue;
							filter.RequestStop = dt.AddDays(-1);
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.LessThanOrEqualTo)
						{
							filter.RequestStart = DateTime.MinValue;
							filter.RequestStop = dt;
							break;
						}
						if(criterion.Operation==FilterCriterionOperationEnum.Is)
						{
							filter.RequestStart = dt;
							filter.RequestStop = dt;
							break;
						}
						result = false;
						break;
					}
					
					// No other field can be mapped, so it makes the result false.
					default:
					{
						result = false;
						break;
					}
				}
			}
			return result;
		}

		public static ListItem[] List(SqlConnection openConnection)
		{
			return (List(openConnection,FilterCriteriaEnum.Leave));
		}

		public string GetDescriptions()
		{
			string message = "";

			// With no items, the description names all three authorization states.
			if(Items.Length==0)
			{
				message = "Authorization=Approved,Denied or Pending";
			}

			bool first = true;
			for(int i=0;i<Items.Length;i++)
			{
				FilterCriterionLOA criterion = (FilterCriterionLOA)Items[i];
				if(first) 
				{
					first = false;
				}
				else
				{
					message+=criterion.And?" and ":" or ";					
				}
				string criterionDescription = criterion.GetDescription();
				if(criterionDescription.Length==0) 
				{
					// Missing descriptions are built here without a connection, unlike in the
					// employee filter.
					criterion.SetDescription();
					criterionDescription = criterion.GetDescription();
				}
				message+=criterion.GetDescription();
			}

			return message;
		}

		public int Batch(SqlConnection openConnection)
		{
			// Each call takes a new batch ID, and the returned ID identifies the batch filled
			// here.
			int batchID = Batches.GetRandomBatchID(openConnection);

			FilterCriterionLOA criterion;
			if(Items.Length>0) 
			{
				criterion=(FilterCriterionLOA)Items[0];
			}
			else
			{
				// With no items, a Requested criterion testing on or before DateTime.MaxValue is
				// built and batched in their place.
				criterion = new FilterCriterionLOA();
				criterion.And=false;
				criterion.FieldID=LeaveFieldEnum.Requested;
				criterion.Operation=FilterCriterionOperationEnum.LessThanOrEqualTo;
				criterion.Value=DateTime.MaxValue;
				criterion.Limit=System.DBNull.Value;
				criterion.BatchPeople(openConnection,batchID);
			}

			for(int i=0;i<Items.Length;i++)
			{
				FilterCriterionLOA item = (FilterCriterionLOA)Items[i];
				// The first item's And flag is forced to false, which changes the stored criterion
				// in place.
				if(i==0) item.And=false;
				item.BatchPeople(openConnection,batchID);
			}
			
			return batchID;
		}
	
	}
}
#pragma warning restore 1591
