/*
 * Implements the employee filter, which adds an explicit list of employee IDs and a
 * single-employee key to the base filter and offers factory members that build common filters
 * around one FilterCriterionPerson. GetDescriptions turns the filter into readable text and builds
 * missing criterion descriptions on demand when a connection is given. Batch fills a new database
 * batch: it takes a fresh batch ID, adds an Active criterion or prepares an explicit employee list
 * as needed, then lets every criterion add its people to that same batch. Batch sets the And flag
 * of the first criterion in place, so running it changes the filter object.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using WelleFen;

#pragma warning disable 1591
namespace WellaRia
{
	
	///<summary>Used for passing selection criteria into employee filters.</summary>
    [Serializable]
	public class FilterCriteriaEmployees : FilterCriteria
	{
		private int[] m_oEmployees;
		private NullableInt m_oEmployeeID;

		/// <summary>
		/// Passes the Employees type so that Save stores the filter under it. Reset runs inside the
		/// base constructor and, because it is virtual, also initialises the two fields below.
		/// </summary>
		public FilterCriteriaEmployees() : base(FilterCriteriaEnum.Employees)
		{
		}
		protected override void Reset()
		{
			base.Reset();
			m_oEmployees=new int[0];
			m_oEmployeeID=NullableInt.Null;
		}
		public override bool IsValid()
		{
			return (	base.IsValid() &&
						m_oEmployees!=null &&
						m_oEmployeeID!=null);
		}
		
		/// <summary>
		/// Hides the base Active but returns the same field, so both properties expose the same
		/// TriState instance.
		/// </summary>
		public new TriState Active
		{
			get{return m_oActive;}
		}
		public NullableInt EmployeeID
		{
			get{return m_oEmployeeID;}			
		}
		public int[] Employees
		{
			get{return m_oEmployees;}
			set{
				if(value==null)	m_oEmployees=new int[0];
				else			m_oEmployees=value;
			}
		}

		/// <summary>
		/// Active is set to null, and the single criterion tests AdvancePay for true. With Active
		/// null and one item, Batch adds no status criterion.
		/// </summary>
		public static FilterCriteriaEmployees BatchCreateInvoices()
		{
			FilterCriteriaEmployees criteria = new FilterCriteriaEmployees();
			criteria.Active.SetToNull();
			FilterCriterionPerson criterion = new FilterCriterionPerson();
			criterion.And=false;
			criterion.FieldID=PeopleFieldEnum.AdvancePay;
			criterion.Operation=FilterCriterionOperationEnum.IsTrue;
			criteria.Items = new FilterCriterion[]{criterion};
			return criteria;
		}

		/// <summary>
		/// Starts from a FilterCriteriaEmployees so that the base Select fills that class. A
		/// missing row makes the cast yield null. Only base fields are loaded, so Employees stays
		/// empty and EmployeeID stays null.
		/// </summary>
		public static FilterCriteriaEmployees Select(SqlConnection openConnection, int filterID)
		{
			// Create a FilterCriteria to hold the filter
			FilterCriteria filter = new FilterCriteriaEmployees();

			// Go get the FilterCriteria
			Select(openConnection,filterID,ref filter);
			
			// Return the data we found
			return (FilterCriteriaEmployees)filter;
		}

		/// <summary>
		/// Employees is copied into a new array, but Items is still shared with the source through
		/// the base CopyTo. Editing a criterion in the clone therefore also edits the original.
		/// </summary>
		public FilterCriteriaEmployees Clone()
		{
			FilterCriteriaEmployees clone = new FilterCriteriaEmployees();
			CopyTo(clone);
			return clone;
		}
		public void CopyTo(FilterCriteriaEmployees Criteria)
		{
			Criteria.Employees=(int[])m_oEmployees.Clone();
			m_oEmployeeID.CopyTo(Criteria.EmployeeID);
			base.CopyTo(Criteria);
		}

		/// <summary>
		/// Each access builds a new instance. With Active null and no items, Batch prepares the
		/// batch through Batches.Prepare with TriState.Null.
		/// </summary>
		public static FilterCriteriaEmployees All
		{
			get {
				FilterCriteriaEmployees criteria=new FilterCriteriaEmployees();
				criteria.Active.SetToNull();
				return criteria;
			}
		}

		public static FilterCriteriaEmployees Active2
		{
			get {
				FilterCriteriaEmployees criteria=new FilterCriteriaEmployees();
				criteria.Active.Raise();
				return criteria;
			}
		}

		public static FilterCriteriaEmployees Employee(int employeeID)
		{
			return Employee(employeeID,null);
		}
		/// <summary>
		/// The connection is optional. When given, the criterion's description is loaded now;
		/// otherwise GetDescriptions may fill it later. EmployeeID records the single employee this
		/// filter targets.
		/// </summary>
		public static FilterCriteriaEmployees Employee(int employeeID, SqlConnection connection)
		{
			FilterCriteriaEmployees criteria=new FilterCriteriaEmployees();
			criteria.Active.SetToNull();
			FilterCriterionPerson criterion = new FilterCriterionPerson();
			criterion.And=false;
			criterion.FieldID=PeopleFieldEnum.PersonID;
			criterion.Operation=FilterCriterionOperationEnum.Is;
			criterion.Value=employeeID;
			if(connection!=null)
			{
				criterion.SetDescription(connection,null);
			}
			criteria.Items = new FilterCriterion[]{criterion};
			criteria.EmployeeID.ID = employeeID;
			return criteria;
		}
		
		public static ListItem[] List(SqlConnection openConnection)
		{
			return (List(openConnection,FilterCriteriaEnum.Employees));
		}

		public static FilterCriteriaEmployees Department(int departmentID,TriState active)
		{
			return Department(departmentID,active,null);
		}
		public static FilterCriteriaEmployees Department(int departmentID,TriState active, SqlConnection connection)
		{
			// active is copied into the filter's own TriState instead of being stored by
			// reference.
			Debug.AssertIfNull(active,"active");
			FilterCriteriaEmployees criteria=new FilterCriteriaEmployees();
			active.CopyTo(criteria.Active);
			FilterCriterionPerson criterion = new FilterCriterionPerson();
			criterion.And=false;
			criterion.FieldID=PeopleFieldEnum.Department;
			criterion.Operation=FilterCriterionOperationEnum.Is;
			criterion.Value=departmentID;
			if(connection!=null)
			{
				criterion.SetDescription(connection,null);
			}
			criteria.Items = new FilterCriterion[]{criterion};
			return criteria;
		}

		public static FilterCriteriaEmployees Location(int locationID,TriState active)
		{
			return Location(locationID,active,null);
		}
		public static FilterCriteriaEmployees Location(int locationID,TriState active, SqlConnection connection)
		{
			Debug.AssertIfNull(active,"active");
			FilterCriteriaEmployees criteria=new FilterCriteriaEmployees();
			active.CopyTo(criteria.Active);
			FilterCriterionPerson criterion = new FilterCriterionPerson();
			criterion.And=false;
			criterion.FieldID=PeopleFieldEnum.Location;
			criterion.Operation=FilterCriterionOperationEnum.Is;
			criterion.Value=locationID;
			if(connection!=null)
			{
				criterion.SetDescription(connection,null);
			}
			criteria.Items = new FilterCriterion[]{criterion};
			return criteria;
		}

		/// <summary>
		/// A filter counts as simple with at most one criterion, or with none at all when Active is
		/// False. Employees is not considered. For example, Active False with one criterion gives
		/// false.
		/// </summary>
		public bool IsSimple()
		{
			if(Active.IsFalse()) return Items.Length==0;
			return Items.Length<=1;
		}

		/// <summary>
		/// The opening text comes from the employee list if it has entries. Otherwise it comes from
		/// Active alone when there are no items, or from a short Active prefix ending in a
		/// semicolon when there are items. The criterion texts follow, joined by "and" or "or".
		/// </summary>
		public string GetDescriptions(SqlConnection connection, Hashtable labelHash, FilterCriteriaEmployeeDescriptionOptionEnum optionMask)
		{
			Debug.AssertIfNull(m_oEmployees,"m_oEmployees");
			Debug.AssertIfNull(Active,"Active");
			Debug.AssertIfNull(Items,"Items");
			string message = "";

			// Handle individual employee selection first
			if(m_oEmployees.Length>0)
			{
				message = "included in selected list";
			}
			// Handle the Active flag
			else if(Items.Length==0)
			{
				if(Active.IsFalse())
				{
					message = "Status = Inactive";
				}
				else if(Active.IsNull())
				{
					// With ReturnAllAsBlank set, the "active or inactive" wording is left out, so
					// the result can be empty.
					if((optionMask & FilterCriteriaEmployeeDescriptionOptionEnum.ReturnAllAsBlank) == 0)
					{
						message = "Status is active or inactive";
					}
				}
				else if(Active.IsTrue())
				{
					message = "Status = Active";
				}				
			}
			else
			{
				if(Active.IsFalse())
				{
					message = "Inactive;";
				}
				else if(Active.IsNull())
				{
					message = "";
				}
				else if(Active.IsTrue())
				{
					message = "Active;";
				}				
			}

			// Handle the criteria items (and/or etc)
			bool first = true;
			for(int i=0;i<Items.Length;i++)
			{
				FilterCriterion criterion = Items[i];
				if(first) 
				{
					first = false;
				}
				else
				{
					// The joining word comes from the later criterion's own And flag, so the first
					// criterion's flag is never used here.
					message+=criterion.And?" and ":" or ";					
				}
				string criterionDescription = criterion.GetDescription();
				// Missing descriptions are built only when a connection is given. A person
				// criterion is also skipped without labelHash, so its text stays empty.
				if(criterionDescription.Length==0 && connection!=null) 
				{
					FilterCriterionPerson criterionPerson = criterion as FilterCriterionPerson;
					FilterCriterionBenefit criterionBenefit = criterion as FilterCriterionBenefit;
					FilterCriterionCustom criterionCustom = criterion as FilterCriterionCustom;
					if(criterionPerson!=null)	
					{
						if(labelHash!=null) criterionPerson.SetDescription(connection,labelHash);
					}
					else if(criterionBenefit!=null)	
					{
						criterionBenefit.SetDescription(connection);
					}
					else if(criterionCustom!=null)	
					{
						criterionCustom.SetDescription(connection);
					}
					criterionDescription = criterion.GetDescription();
				}
				message += criterionDescription;
			}
            // Generally 'employees' are not included...
			if(message.Length>0 && ((int)optionMask&(int)FilterCriteriaEmployeeDescriptionOptionEnum.PrependSemiColon)>0)
				message = ";"+message;
			
			// Empty text is never prefixed, so PrependSemiColon adds a semicolon only before real
			// text.
			return message;
		}
		
		public int Batch(SqlConnection openConnection)
		{
			// Each call takes a new batch ID, so every run fills a separate batch that the caller
			// finds by the returned ID.
			int batchID = Batches.GetRandomBatchID(openConnection);

			FilterCriterion criterion;
			if(Items.Length>0) 
			{
				criterion=Items[0];
			}
			else
			{
				criterion=null;
			}

			// With Active null there are three cases. An explicit employee list is prepared into
			// the batch. Failing that, the first criterion's And is cleared. With neither, the
			// batch is prepared with TriState.Null.
			if(Active.IsNull())
			{
				if(m_oEmployees.Length>0)
				{
					// The items are still batched afterwards by the loop at the end, on top of
					// this list.
					Batches.Prepare(openConnection,m_oEmployees,batchID);
				}
				else if(criterion!=null)
				{
					criterion.And = false;
				}
				else
				{
					Batches.Prepare(openConnection,TriState.Null,batchID);
				}
			}
			else
			{
				// With Active set, a separate Active criterion with And false is batched first,
				// and the first item's And is forced to true. Example: Active True plus one
				// Department item batches an IsTrue Active criterion, then the Department item
				// with And true.
				if(criterion!=null) criterion.And=true;
				FilterCriterionPerson activeCriterion = new FilterCriterionPerson();
				activeCriterion.And=false;
				activeCriterion.FieldID=PeopleFieldEnum.Active;
				activeCriterion.Operation=Active.IsTrue()?
											FilterCriterionOperationEnum.IsTrue:
											FilterCriterionOperationEnum.IsFalse;
				activeCriterion.Value=System.DBNull.Value;
				activeCriterion.Limit=System.DBNull.Value;
				activeCriterion.BatchPeople(openConnection,batchID);
			}

			// Every item, including the first, is batched in array order into the same batch ID,
			// after any Active criterion or employee list.
			for(int i=0;i<Items.Length;i++)
			{
				FilterCriterion item = Items[i];
				item.BatchPeople(openConnection,batchID);
			}
			
			return batchID;
		}
	
	}
}
#pragma warning restore 1591
