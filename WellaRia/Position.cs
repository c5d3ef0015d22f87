/*
 * Models a job position with defaults of full-time, active, a 40-hour week and an hourly pay
 * period. It turns the position into procedure parameters whose set depends on the server version.
 * Instance Insert and Update forward to the static Positions class. PositionX adds the key and an
 * IListItem view over JobTitle, and PositionSelect adds display text. Positions sort by JobTitle
 * through IComparable, and PositionListItem is a separate list-entry type that carries pay grade,
 * FTE and weekly seconds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Db = WelleFen.Data;

namespace WellaRia
{
  #region PositionListItem class

  public class PositionListItem : WelleFen.ListItem
  {
    public string PayGrade;
    public decimal FTE;
    public int PayGradeID;
    public int PayTableID;
    /// <summary>
    /// Default is 3600 times 40 seconds, that is 144,000 seconds or 40 hours per week.
    /// </summary>
    public int SecondsPerWeek = 3600 * 40;
  }

  #endregion

  public class Position : System.IComparable
  {
    #region Public fields

    public decimal FTE = 1M;
    public int CategoryID;
    public int StatusID;
    public int PayGradeID;
    public int FLSAID;
    public string JobTitle = "";
    public string Note = "";
    public string JobDescription = "";
    public string OtherCompensation = "";
    public bool Active = true;
    public string WorkersCompCode = "";
    /// <summary>
    /// Sent only when the server version is at least 95. For example, 37.5 hours would be stored as
    /// 135000.
    /// </summary>
    public int SecondsPerWeek = 3600 * 40;
    public string PositionNumber = "";
    /// <summary>
    /// The position's own pay range, per PayRangePeriodID; stored as null when PayRange is false.
    /// </summary>
    public bool PayRange;
    public decimal PayRangeMinimum;
    public decimal PayRangeMaximum;
    public int PayRangePeriodID = (int)PeriodEnum.Hourly;

    #endregion

    #region CompareTo

    /// <summary>
    /// Any argument that is not a Position raises ApplicationException, including null, because the
    /// as cast yields null. Otherwise the order is the string comparison of job titles, so "Clerk"
    /// sorts before "Director".
    /// </summary>
    int System.IComparable.CompareTo(object o) {
      Position rhs = o as Position;
      if (rhs == null)
        throw new System.ApplicationException("Position.CompareTo called on non-position.");
      return JobTitle.CompareTo(rhs.JobTitle);
    }

    #endregion

    #region FillParameters

    internal void FillParameters(int serverVersion, SqlParameterCollection parameters) {
      parameters.Add("@category_id", SqlDbType.Int).Value = CategoryID;
      parameters.Add("@status_id", SqlDbType.Int).Value = StatusID;
      parameters.Add("@pay_grade_id", SqlDbType.Int).Value = PayGradeID;
      parameters.Add("@fte", SqlDbType.Decimal, 5).Value = FTE;
      parameters.Add("@job_title", SqlDbType.NVarChar, 50).Value = JobTitle;
      parameters.Add("@note", SqlDbType.NVarChar, 2000).Value = Note;
      parameters.Add("@job_description", SqlDbType.NVarChar, 4000).Value = JobDescription;
      parameters.Add("@other_compensation", SqlDbType.NVarChar, 2000).Value = OtherCompensation;
      parameters.Add("@active", SqlDbType.Bit).Value = Active;
      parameters.Add("@workers_comp_code", SqlDbType.NVarChar, 50).Value = WorkersCompCode;
      parameters.Add("@flsa_id", SqlDbType.Int).Value = FLSAID;
      if (serverVersion >= 95)
        parameters.Add("@seconds_per_week", SqlDbType.Int).Value = SecondsPerWeek;
      if (serverVersion >= 109)
        parameters.Add("@position_number", SqlDbType.NVarChar, 50).Value = PositionNumber;
      parameters.Add("@pay_range_minimum", SqlDbType.Money).Value = PayRange ? (object)PayRangeMinimum : DBNull.Value;
      parameters.Add("@pay_range_maximum", SqlDbType.Money).Value = PayRange ? (object)PayRangeMaximum : DBNull.Value;
      parameters.Add("@pay_range_period_id", SqlDbType.Int).Value = PayRangePeriodID;
    }

    #endregion

    #region ToString

    public override string ToString() {
      return JobTitle;
    }

    #endregion

    #region Public methods

    public int Insert(SqlConnection openConnection) {
      return Positions.Insert(openConnection, this);
    }

    public int Insert(SqlTransaction transaction) {
      return Positions.Insert(transaction, this);
    }

    public void Update(SqlConnection openConnection, int positionID) {
      Positions.Update(openConnection, this, positionID);
    }

    public void Update(SqlTransaction transaction, int positionID) {
      Positions.Update(transaction, this, positionID);
    }

    #endregion
  }

  /// <summary>
  /// Text reads and writes JobTitle and Key is PositionID, so edits made through IListItem also
  /// change ToString and the sort order.
  /// </summary>
  public class PositionX : Position, WelleFen.IListItem
  {
    public int PositionID;

    public void Update(SqlConnection openConnection) {
      Positions.Update(openConnection, this);
    }

    public void Update(SqlTransaction transaction) {
      Positions.Update(transaction, this);
    }
      string WelleFen.IListItem.Text {
          get { return JobTitle; }
          set { JobTitle = value; }
      }
      int WelleFen.IListItem.Key {
          get { return PositionID; }
      }
  }

  public class PositionSelect : PositionX
  {
    public string Status;
    public string Category;
    public string AnnualizedPayRange;
    public string PayGrade;
    public bool FLSAExempt;
    public string FLSAStatus;
  }
}
