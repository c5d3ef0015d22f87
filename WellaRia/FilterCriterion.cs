/*
 * Abstract base for one condition of a people filter: an operation applied to Value and, for
 * Between, also to Limit. Subclasses fill m_tDescription in their own SetDescription and send the
 * condition to a batch procedure in BatchPeople. The helpers here turn the operation and the
 * values into text.
 */
using System;

using System.DirectoryServices;
using System.Web;

using System.Data.SqlClient;
using System.Xml.Serialization;

using WelleFen;

namespace WellaRia {
	/// <summary>
	/// Summary description for FilterCriteria
	/// </summary>
	[Serializable()]
	public abstract class FilterCriterion {
		public bool And;
		/// <summary>
		/// Both start as DBNull, which is what the subclasses send to the database when no value or
		/// limit is set.
		/// </summary>
		public object Value = DBNull.Value;
		public object Limit = DBNull.Value;
		public FilterCriterionOperationEnum Operation;

		protected string m_tDescription = "";


		protected FilterCriterion() {
		}


		public string GetDescription() {
			return m_tDescription;
		}


		/// <summary>
		/// IsTrue and IsFalse carry no value, so they return fixed text. For Between, a Value of 5
		/// and a Limit of 10 give "5 and 10".
		/// </summary>
		protected string OurGetValueText() {
			if (Operation == FilterCriterionOperationEnum.IsFalse) {
				return "is false";
			}

			if (Operation == FilterCriterionOperationEnum.IsTrue) {
				return "is true";
			}

			string text = MyGetValueText(Value);
			if (Operation == FilterCriterionOperationEnum.Between) {
				return text + " and " + MyGetValueText(Limit);
			}
			return text;
		}

		/// <summary>
		/// Dates show in short form, and the nullable types show &lt;Unspecified&gt; when empty;
		/// anything else uses its own ToString, so a null value throws here.
		/// </summary>
		private string MyGetValueText(object val) {
			if (val is DateTime) {
				return ((DateTime) val).ToShortDateString();
			}
			if (val is bool) {
				return ((bool) val) ? "True" : "False";
			}
			if (val is NullableDate) {
				return ((NullableDate) val).ToShortDateString("<Unspecified>");
			}
			if (val is NullableInt) {
				return ((NullableInt) val).ToString("<Unspecified>");
			}
			return val.ToString();
		}

		public string GetOperationText() {
			return GetOperationText(Operation);
		}

		public static string GetOperationText(FilterCriterionOperationEnum operation) {

			switch (operation) {
				case FilterCriterionOperationEnum.Between:
					return "between";
				case FilterCriterionOperationEnum.GreaterThan:
					return ">";
				case FilterCriterionOperationEnum.GreaterThanOrEqualTo:
					return ">=";
				case FilterCriterionOperationEnum.Is:
					return "=";
				case FilterCriterionOperationEnum.IsFalse:
					return "is false";
				case FilterCriterionOperationEnum.IsNot:
					return "is not";
				case FilterCriterionOperationEnum.IsTrue:
					return "is true";
				case FilterCriterionOperationEnum.LessThan:
					return "<";
				case FilterCriterionOperationEnum.LessThanOrEqualTo:
					return "<=";
				case FilterCriterionOperationEnum.Like:
					return "like";
				case FilterCriterionOperationEnum.NotLike:
					return "not like";
				case FilterCriterionOperationEnum.Includes:
					return "includes";
				case FilterCriterionOperationEnum.Excludes:
					return "excludes";
				default:
					// Any operation with no text listed here, such as a newly added enum member,
					// throws instead of printing a blank.
					throw new ArgumentException("Unhandeled case " + ((int) operation).ToString());
			}
		}

		public abstract void BatchPeople(SqlConnection openConnection, int batchID);

	}
}
