/*
 * Maps one row of an expense select result set onto an ExpenseSelect object. The constructor
 * resolves each column position once from the reader's schema, and the server version and the
 * extended flag decide which optional columns it looks up. FillObjectFromReader then copies the
 * current row using those cached positions, so the constructor must run on the same reader before
 * any row is filled. Columns that were not looked up hold -1, and the fill step leaves their
 * properties untouched.
 */
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
    internal class ExpenseSelectOrdinals
    {
        /// <summary>
        /// Cached column indexes let each row be read by position rather than by name. Six of them
        /// (sum, unreimbursed, check number, miles, attachment name, has attachment) are set to -1
        /// when the column is not expected, and FillObjectFromReader tests for that before reading.
        /// </summary>
        private int m_iEmployeeCommentOrdinal;
        private int m_iManagerCommentOrdinal;
        private int m_iEmployeeIDOrdinal;
        private int m_iDateOrdinal;
        private int m_iAmountOrdinal;
        private int m_iReimbursedOrdinal;
        private int m_iItemIDOrdinal;
        private int m_iEmployeeOrdinal;
        private int m_iSumOrdinal;
        private int m_iProjectIDOrdinal;
        private int m_iAccountIDOrdinal;
        private int m_iStatusIDOrdinal;
        private int m_iProjectOrdinal;
        private int m_iUnreimbursedOrdinal;
        private int m_iCheckOrdinal;
        private int m_iMilesOrdinal;
        private int m_iAttachmentNameOrdinal;
        private int m_iHasAttachmentOrdinal;

        /// <summary>
        /// GetOrdinal throws when a named column is missing, so a version or extended flag that
        /// does not match the result set fails here rather than while rows are being read. With
        /// version 153 all four version-gated ordinals become -1; with version 154 or higher all
        /// four columns must exist.
        /// </summary>
        public ExpenseSelectOrdinals(bool extended, int version, IDataReader reader)
        {
            m_iProjectIDOrdinal = reader.GetOrdinal("ProjectID");
            m_iEmployeeCommentOrdinal = reader.GetOrdinal("Employee Comment");
            m_iManagerCommentOrdinal = reader.GetOrdinal("Manager Comment");
            m_iEmployeeIDOrdinal = reader.GetOrdinal("EmployeeID");
            m_iDateOrdinal = reader.GetOrdinal("Date");
            m_iAmountOrdinal = reader.GetOrdinal("Amount");
            m_iReimbursedOrdinal = reader.GetOrdinal("Reimbursed Date");
            m_iItemIDOrdinal = reader.GetOrdinal("ItemID");
            m_iEmployeeOrdinal = reader.GetOrdinal("Employee");
            m_iAccountIDOrdinal = reader.GetOrdinal("AccountID");
            m_iStatusIDOrdinal = reader.GetOrdinal("StatusID");
            m_iProjectOrdinal = reader.GetOrdinal("Project");
            if (version >= 154)
                m_iCheckOrdinal = reader.GetOrdinal("Reimbursed Check Number");
            else
                m_iCheckOrdinal = -1;
            if (version >= 154)
                m_iMilesOrdinal = reader.GetOrdinal("Miles");
            else
                m_iMilesOrdinal = -1;
            if (version >= 154)
                m_iAttachmentNameOrdinal = reader.GetOrdinal("Attachment Name");
            else
                m_iAttachmentNameOrdinal = -1;
            if (version >= 154)
                m_iHasAttachmentOrdinal = reader.GetOrdinal("Has Attachment");
            else
                m_iHasAttachmentOrdinal = -1;
            // Sum and Unreimbursed are looked up only for the extended result shape;
            // Expenses.Select passes true, so its procedure must return both columns.
            if (extended)
                m_iSumOrdinal = reader.GetOrdinal("Sum");
            else
                m_iSumOrdinal = -1;
            if(extended)
                m_iUnreimbursedOrdinal = reader.GetOrdinal("Unreimbursed");
            else
                m_iUnreimbursedOrdinal = -1;
        }

        /// <summary>
        /// Reads the reader's current row, so Read must already have returned true. The typed Get
        /// methods are used for columns read as non-null, while ProjectID and Reimbursed Date go
        /// through NullableInt.Reader and NullableDate.Read instead. Optional properties are
        /// assigned only when their ordinal is non-negative; otherwise they keep whatever value
        /// item already had.
        /// </summary>
        public void FillObjectFromReader(ExpenseSelect item, IDataReader reader)
        {
            item.ProjectID = NullableInt.Reader(reader, m_iProjectIDOrdinal);
            item.StatusID = (EmployeeTimeStatusEnum)reader.GetInt32(m_iStatusIDOrdinal);
            item.AccountID = reader.GetInt32(m_iAccountIDOrdinal);
            item.EmployeeComment = reader.GetString(m_iEmployeeCommentOrdinal);
            item.ManagerComment = reader.GetString(m_iManagerCommentOrdinal);
            item.EmployeeID = reader.GetInt32(m_iEmployeeIDOrdinal);
            item.Date = reader.GetDateTime(m_iDateOrdinal);
            item.Amount = reader.GetDecimal(m_iAmountOrdinal);
            item.Reimbursed = NullableDate.Read(reader, m_iReimbursedOrdinal);
            item.ItemID = reader.GetInt32(m_iItemIDOrdinal);
            item.Employee = reader.GetString(m_iEmployeeOrdinal);
            item.Project = reader.GetString(m_iProjectOrdinal);
            if (m_iCheckOrdinal >= 0) 
                item.ReimbursedCheck = reader.GetString(m_iCheckOrdinal);
            if (m_iMilesOrdinal >= 0) 
                item.Miles = reader.GetDecimal(m_iMilesOrdinal);
            if (m_iSumOrdinal >= 0)
                item.Sum = reader.GetDecimal(m_iSumOrdinal);
            if (m_iUnreimbursedOrdinal >= 0)
                item.Unreimbursed = reader.GetDecimal(m_iUnreimbursedOrdinal);
            if (m_iAttachmentNameOrdinal >= 0)
                item.AttachmentName = reader.GetString(m_iAttachmentNameOrdinal);
            if (m_iHasAttachmentOrdinal >= 0)
                item.HasAttachment = reader.GetBoolean(m_iHasAttachmentOrdinal);
        }
    }
}
