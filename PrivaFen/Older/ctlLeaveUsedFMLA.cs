using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Summary description: ctlLeaveUsedFMLA inherits from ctlLeaveUsed.
	/// ctlLeaveUsedFMLA is a User Control that displays a hit list from a
	/// command button and allows you to select or modify the leave used as
	/// appropriate for FMLA leave.
	/// </summary>
    public class ctlLeaveUsedFMLA : ctlLeaveUsed
    {

        #region Constructor and Destructor

        /// <summary>
        /// Initializes a new instance of the ctlLeaveUsedFMLA class.
        /// </summary>
        public ctlLeaveUsedFMLA()
        {
        }

        #endregion

        #region ClearAll/Init Methods

        /// <summary>
        /// InitForFMLAAddWizard: Uses the passed date instead of Today's
        /// date, and the leave used type columns are initially unspecified.
        /// </summary>
        /// <param name="oConnection">Already initialized SqlConnection object.</param>
        /// <param name="fnGetEmployeeID">Get the employee ID from SSN.   Can be
        ///  null if the client doesn't want SSN entry.</param>
        /// <param name="requested">Start the date requested from this date.</param>
        public void InitForFMLAAddWizard(System.Data.SqlClient.SqlConnection oConnection,
            VoidReturnIntDelegate fnGetEmployeeID, NullableDate requested)
        {
            // The connection is kept so later calls can open and close it themselves; it must
            // arrive closed, since Open below throws on an already open connection.
            m_oConnection = oConnection;
            m_oLeaveID.IsNull = true;

            NullableID oNull = new NullableID();
            // base.Init runs against an open connection, and the finally block closes it again
            // even when Init throws, so the caller gets it back closed.
            oConnection.Open();
            try
            {
                base.Init( oConnection, fnGetEmployeeID,
                    oNull, oNull, oNull, false );
            }
            finally
            {
                oConnection.Close();
            }

            // Bind the grid here.  Don't do this in Init above as
            // that will be called again from InfoBlurb
            this.ctlGrid.Bind( false );
            this.ctlGrid.HookRowChangedHandler();

            // The requested date comes from the caller instead of today, and the approved date
            // starts out null so the wizard treats it as not yet approved.
            this.dtpRequested.Value = requested;
            this.dtpApproved.Value = new NullableDate();
        }
        #endregion

    }
}
