/*
 * Adds the stored item ID to a course credit, plus a read-only interface over ID, type and amount.
 * The interface is implemented explicitly because the public fields share its member names. The
 * Update overloads reuse the protected MyUpdate with the stored ID.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
	public interface ICourseCreditX
	{
		int ItemID { get; }
		int CreditTypeID { get; }
		decimal Credits { get; }
	}

	public class CourseCreditX : CourseCredit, ICourseCreditX
	{
		public int ItemID;

		#region ICourseCreditX

		int WellaRia.ICourseCreditX.ItemID
		{
			get
			{
				return ItemID;
			}
		}

		int WellaRia.ICourseCreditX.CreditTypeID
		{
			get
			{
				return CreditTypeID;
			}
		}

		decimal WellaRia.ICourseCreditX.Credits
		{
			get
			{
				return Credits;
			}
		}

		#endregion
		public void Update( SqlConnection openConnection )
		{
			MyUpdate( Data.CreateSqlCommand( "spCourseCreditUpdate", openConnection), ItemID );
		}
		public void Update( SqlTransaction transaction )
		{
			MyUpdate( Data.CreateSqlCommand( "spCourseCreditUpdate", transaction), ItemID );
		}
	}
}
