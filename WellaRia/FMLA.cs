/*
 * Moves FMLA leave records between objects and SQL Server stored procedures. FMLA holds the
 * editable fields and copies them into command parameters through FillParameters. FMLAX adds the
 * record's own key, and FMLASelect adds the requester columns that reads return. The static FMLAs
 * class builds every stored-procedure command on either an open connection or a transaction, and
 * the instance Insert and Update methods only forward to it. Reads go through nested ordinals
 * classes that look up column positions once per reader and then copy each row into a new object.
 * Dates cross to the database as integer day counts, and org-filtered queries first call the
 * filter's Batch on the same connection to get a batch ID that the procedure reads.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using WelleFen;

namespace WellaRia
{
	public class FMLA
	{
		public int EventID;
		public NullableID AuthorizedByEmployeeID;
		public NullableDate Authorized;
		public FMLAStatusEnum Status;
		public NullableDate EmployerFirstRequestedCertification;
		public NullableDate EmployerLastRequestedCertification;
		public bool EmployerWaivedCertification;
		public int RecertificationPeriod;
		public NullableDate EmployeeFirstProvidedCertification;
		public NullableDate EmployeeLastProvidedCertification;
		/// <summary>
		/// Unlike the other dates this one is a plain DateTime, so it always has a value and is
		/// always converted to a day count on write.
		/// </summary>
		public DateTime RequestedDate;
		public string Note;
		public string ReasonForDenial;
		public NullableDate FirstDayOff;
		public NullableDate AnticipatedLastDayOff;

		internal void FillParameters(SqlParameterCollection parameters)
		{
			parameters.Add("@event_id",SqlDbType.Int).Value=EventID;
			parameters.Add("@requested_day",SqlDbType.Int).Value=DateUtilities.ConvertDateTimeToDaysPast1900(RequestedDate);
			// The enum is sent as its integer value in a TinyInt, so values must fit 0 to 255.
			// FMLAOrdinals reads it back with GetByte.
			parameters.Add("@status",SqlDbType.TinyInt).Value=(int) Status;
			parameters.Add("@authorized_day",SqlDbType.Int).Value=Authorized.ToDaysPast1900();
			// Only the wrapped value is sent, not the NullableID itself.
			parameters.Add("@authorized_by_employee_id",SqlDbType.Int).Value=AuthorizedByEmployeeID.Value;
			parameters.Add("@reason_for_denial",SqlDbType.NVarChar,4000).Value=ReasonForDenial;
			parameters.Add("@first_requested_day",SqlDbType.Int).Value=EmployerFirstRequestedCertification.ToDaysPast1900();
			parameters.Add("@last_requested_day",SqlDbType.Int).Value=EmployerLastRequestedCertification.ToDaysPast1900();
			parameters.Add("@waived",SqlDbType.Bit).Value=EmployerWaivedCertification;
			parameters.Add("@first_certified_day",SqlDbType.Int).Value=EmployeeFirstProvidedCertification.ToDaysPast1900();
			parameters.Add("@last_certified_day",SqlDbType.Int).Value=EmployeeLastProvidedCertification.ToDaysPast1900();
			parameters.Add("@recertification_period_days",SqlDbType.Int).Value=RecertificationPeriod;
			parameters.Add("@note",SqlDbType.NVarChar,4000).Value=Note;
			parameters.Add("@first_day_off",SqlDbType.Int).Value=FirstDayOff.ToDaysPast1900();
			parameters.Add("@anticipated_last_day_off",SqlDbType.Int).Value=AnticipatedLastDayOff.ToDaysPast1900();
		}

		/// <summary>
		/// Returns the new FMLA ID that spFMLAInsert hands back through its output parameter.
		/// </summary>
		public int Insert(SqlConnection openConnection,int employeeID)
		{
			return FMLAs.Insert(openConnection,this,employeeID);
		}

		public int Insert(SqlTransaction transaction,int employeeID)
		{
			return FMLAs.Insert(transaction,this,employeeID);
		}

		/// <summary>
		/// A plain FMLA carries no key, so the record to change is passed in. FMLAX has overloads
		/// that use its own FMLAID.
		/// </summary>
		public void Update(SqlConnection openConnection,int fmlaID)
		{
			FMLAs.Update(openConnection,this,fmlaID);
		}

		public void Update(SqlTransaction transaction,int fmlaID)
		{
			FMLAs.Update(transaction,this,fmlaID);
		}
	}

	/// <summary>
	/// An FMLA that also carries its database key. Reads fill FMLAID, and the parameterless Update
	/// overloads below use it.
	/// </summary>
	public class FMLAX : FMLA
	{
		public int FMLAID;

		public void Update(SqlConnection openConnection)
		{
			FMLAs.Update(openConnection,this);
		}

		public void Update(SqlTransaction transaction)
		{
			FMLAs.Update(transaction,this);
		}
	}

	/// <summary>
	/// Adds requester details that Select and List fill. FillParameters does not send these fields,
	/// so Update does not save changes to them.
	/// </summary>
	public class FMLASelect : FMLAX
	{
		public int RequestedByEmployeeID;
		public string RequestingEmployeeFullName;
		public string ListAs;
	}

	public class FMLAs
	{
		/// <summary>
		/// Looks up the used-leave column positions once, so each row is read by index. GetOrdinal
		/// throws when a named column is missing, so a renamed result column fails here rather than
		/// partway through the rows.
		/// </summary>
		private class FMLAUsedLeaveOrdinals
		{
			private int m_iStartOrdinal;
			private int m_iStopOrdinal;
			private int m_iSecondsOrdinal;
			private int m_iLeaveIDOrdinal;
			private int m_iNoteOrdinal;
			private int m_iIncludedOrdinal;

			public FMLAUsedLeaveOrdinals(IDataReader reader)
			{
				m_iStartOrdinal=reader.GetOrdinal("Start");
				m_iStopOrdinal=reader.GetOrdinal("Stop");
				m_iSecondsOrdinal=reader.GetOrdinal("Seconds");
				m_iLeaveIDOrdinal=reader.GetOrdinal("LeaveID");
				m_iNoteOrdinal=reader.GetOrdinal("Note");
				m_iIncludedOrdinal=reader.GetOrdinal("Included");
			}

			/// <summary>
			/// Every column is read with a non-null getter, so a NULL in any of these six columns
			/// makes the read throw.
			/// </summary>
			public void FillObjectFromDataReader(FMLAUsedLeave leave, IDataReader reader)
			{
				leave.Start=reader.GetDateTime(m_iStartOrdinal);
				leave.Stop=reader.GetDateTime(m_iStopOrdinal);
				leave.Seconds=reader.GetInt32(m_iSecondsOrdinal);
				leave.LeaveID=reader.GetInt32(m_iLeaveIDOrdinal);
				leave.Note=reader.GetString(m_iNoteOrdinal);
				leave.Included=reader.GetBoolean(m_iIncludedOrdinal);
			}
		}

		/// <summary>
		/// Runs spFMLAListUsedLeaves for one FMLA and returns one FMLAUsedLeave per row. It returns
		/// an empty array when there are no rows. The reader is closed in finally even if mapping a
		/// row throws.
		/// </summary>
		public static FMLAUsedLeave[] ListFMLALeaveUsed(SqlConnection openConnection,int FMLAID)
		{
			SqlCommand command=Data.CreateSqlCommand("spFMLAListUsedLeaves",openConnection);
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@fmla_id",SqlDbType.Int).Value=FMLAID;

			ArrayList list=new ArrayList();
			IDataReader reader=command.ExecuteReader();
			try
			{
				// Built before the first Read, because GetOrdinal needs only the result schema and
				// not a current row.
				FMLAUsedLeaveOrdinals ordinals=new FMLAUsedLeaveOrdinals(reader);
				while (reader.Read())
				{
					FMLAUsedLeave item=new FMLAUsedLeave();
					ordinals.FillObjectFromDataReader(item,reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (FMLAUsedLeave[]) list.ToArray(typeof(FMLAUsedLeave));
		}

		/// <summary>
		/// The column names, spaces included, must match the FMLA result columns exactly.
		/// </summary>
		private class FMLAOrdinals
		{
			private int m_iEventIDOrdinal;
			private int m_iAuthorizedByEmployeeIDOrdinal;
			private int m_iAuthorizedOrdinal;
			private int m_iStatusOrdinal;
			private int m_iEmployerFirstRequestedCertificationOrdinal;
			private int m_iEmployerLastRequestedCertificationOrdinal;
			private int m_iEmployerWaivedCertificationOrdinal;
			private int m_iRecertificationPeriodOrdinal;
			private int m_iEmployeeFirstProvidedCertificationOrdinal;
			private int m_iEmployeeLastProvidedCertificationOrdinal;
			private int m_iRequestedDateOrdinal;
			private int m_iNoteOrdinal;
			private int m_iReasonForDenialOrdinal;
			private int m_iFirstDayOffOrdinal;
			private int m_iAnticipatedLastDayOffOrdinal;

			public FMLAOrdinals(IDataReader reader)
			{
				m_iEventIDOrdinal=reader.GetOrdinal("EventID");
				m_iRequestedDateOrdinal=reader.GetOrdinal("Requested");
				m_iStatusOrdinal=reader.GetOrdinal("Status");
				m_iAuthorizedOrdinal=reader.GetOrdinal("Authorized");
				m_iAuthorizedByEmployeeIDOrdinal=reader.GetOrdinal("AuthorizedByEmployeeID");
				m_iReasonForDenialOrdinal=reader.GetOrdinal("Reason for Denial");
				m_iEmployerFirstRequestedCertificationOrdinal=reader.GetOrdinal("Employer First Requested Certification");
				m_iEmployerLastRequestedCertificationOrdinal=reader.GetOrdinal("Employer Last Requested Certification");
				m_iEmployerWaivedCertificationOrdinal=reader.GetOrdinal("Employer Waived Certification");
				m_iEmployeeFirstProvidedCertificationOrdinal=reader.GetOrdinal("First Certified");
				m_iEmployeeLastProvidedCertificationOrdinal=reader.GetOrdinal("Last Certified");
				m_iRecertificationPeriodOrdinal=reader.GetOrdinal("Recertification Period Days");
				m_iNoteOrdinal=reader.GetOrdinal("Note");
				m_iFirstDayOffOrdinal=reader.GetOrdinal("First Day Off");
				m_iAnticipatedLastDayOffOrdinal=reader.GetOrdinal("Anticipated Last Day Off");
			}

			/// <summary>
			/// Nullable columns are wrapped in NullableDate or NullableID built from the reader and
			/// ordinal. The rest use getters that need a value, so EventID, Requested, Status,
			/// Reason for Denial, Employer Waived Certification, Recertification Period Days and
			/// Note must never be NULL.
			/// </summary>
			public void FillObjectFromReader(FMLA item, IDataReader reader)
			{
				item.EventID=reader.GetInt32(m_iEventIDOrdinal);
				item.RequestedDate=reader.GetDateTime(m_iRequestedDateOrdinal);
				item.Status=(FMLAStatusEnum) reader.GetByte(m_iStatusOrdinal);
				item.Authorized=new NullableDate(reader,m_iAuthorizedOrdinal);
				item.AuthorizedByEmployeeID=new NullableID(reader,m_iAuthorizedByEmployeeIDOrdinal);
				item.ReasonForDenial=reader.GetString(m_iReasonForDenialOrdinal);
				item.EmployerFirstRequestedCertification=new NullableDate(reader,m_iEmployerFirstRequestedCertificationOrdinal);
				item.EmployerLastRequestedCertification=new NullableDate(reader,m_iEmployerLastRequestedCertificationOrdinal);
				item.EmployerWaivedCertification=reader.GetBoolean(m_iEmployerWaivedCertificationOrdinal);
				item.EmployeeFirstProvidedCertification=new NullableDate(reader,m_iEmployeeFirstProvidedCertificationOrdinal);
				item.EmployeeLastProvidedCertification=new NullableDate(reader,m_iEmployeeLastProvidedCertificationOrdinal);
				item.RecertificationPeriod=reader.GetInt32(m_iRecertificationPeriodOrdinal);
				item.Note=reader.GetString(m_iNoteOrdinal);
				item.FirstDayOff=new NullableDate(reader,m_iFirstDayOffOrdinal);
				item.AnticipatedLastDayOff=new NullableDate(reader,m_iAnticipatedLastDayOffOrdinal);
			}
		}

		/// <summary>
		/// This is an overload, not an override. It is chosen when the argument is typed FMLAX, and
		/// it calls the base version first so the shared fields are set before FMLAID.
		/// </summary>
		private class FMLAXOrdinals : FMLAOrdinals
		{
			private int m_iFMLAIDOrdinal;

			public FMLAXOrdinals(IDataReader reader) : base(reader)
			{
				m_iFMLAIDOrdinal=reader.GetOrdinal("FMLAID");
			}

			public void FillObjectFromReader(FMLAX item, IDataReader reader)
			{
				base.FillObjectFromReader(item,reader);
				item.FMLAID=reader.GetInt32(m_iFMLAIDOrdinal);
			}
		}

		/// <summary>
		/// Both FMLAX overloads take the key from item.FMLAID. All four public Update overloads end
		/// in the private Update(SqlCommand, ...), differing only in whether the command runs on a
		/// connection or a transaction.
		/// </summary>
		public static void Update(SqlConnection openConnection,FMLAX item)
		{
			Update(openConnection,item,item.FMLAID);
		}

		public static void Update(SqlConnection openConnection,FMLA item,int fmlaID)
		{
			FMLAs.Update(Data.CreateSqlCommand("spFMLAUpdate",openConnection),item,fmlaID);
		}

		public static void Update(SqlTransaction transaction,FMLAX item)
		{
			Update(transaction,item,item.FMLAID);
		}

		public static void Update(SqlTransaction transaction,FMLA item,int fmlaID)
		{
			FMLAs.Update(Data.CreateSqlCommand("spFMLAUpdate",transaction),item,fmlaID);
		}

		/// <summary>
		/// Fills the shared parameters, adds the key of the row to change, then runs spFMLAUpdate.
		/// It returns nothing, so a key that matches no row is not reported here.
		/// </summary>
		private static void Update(SqlCommand command,FMLA item,int fmlaID)
		{
			SqlParameterCollection parameters=command.Parameters;
			item.FillParameters(parameters);
			parameters.Add("@fmla_id",fmlaID).Value=fmlaID;
			command.ExecuteNonQuery();
		}

		public static int Insert(SqlConnection openConnection,FMLA item,int employeeID)
		{
			return FMLAs.Insert(Data.CreateSqlCommand("spFMLAInsert",openConnection),item,employeeID);
		}

		public static int Insert(SqlTransaction transaction,FMLA item,int employeeID)
		{
			return FMLAs.Insert(Data.CreateSqlCommand("spFMLAInsert",transaction),item,employeeID);
		}

		private static int Insert(SqlCommand command,FMLA item,int employeeID)
		{
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@employee_id",SqlDbType.Int).Value=employeeID;
			item.FillParameters(parameters);
			SqlParameter p3=parameters.Add("@fmla_id",SqlDbType.Int);
			p3.Direction=ParameterDirection.Output;
			command.ExecuteNonQuery();
			return (int) p3.Value;
		}

		/// <summary>
		/// Deletes by key through Data.ExecuteCommand, passing one name/value pair.
		/// </summary>
		public static void Delete(SqlConnection openConnection,int fmlaID)
		{
			Data.ExecuteCommand(openConnection,"spFMLADelete","@fmla_id",fmlaID);
		}

		public static void Delete(SqlTransaction transaction,int fmlaID)
		{
			Data.ExecuteCommand(transaction,"spFMLADelete","@fmla_id",fmlaID);
		}

		/// <summary>
		/// Maps the EmployeeID column onto RequestedByEmployeeID and Employee Full Name onto
		/// RequestingEmployeeFullName. This is on top of the FMLAX fields from the base classes.
		/// </summary>
		private class FMLASelectOrdinals : FMLAXOrdinals
		{
			private int m_iRequestedByEmployeeIDOrdinal;
			private int m_iEmployeeFullNameOrdinal;
			private int m_iListAsOrdinal;


			public FMLASelectOrdinals(IDataReader reader) : base(reader)
			{
				m_iRequestedByEmployeeIDOrdinal=reader.GetOrdinal("EmployeeID");
				m_iEmployeeFullNameOrdinal=reader.GetOrdinal("Employee Full Name");
				m_iListAsOrdinal=reader.GetOrdinal("List As");
			}

			public void FillObjectFromReader(FMLASelect item, IDataReader reader)
			{
				base.FillObjectFromReader(item,reader);
				item.RequestedByEmployeeID=reader.GetInt32(m_iRequestedByEmployeeIDOrdinal);
				item.RequestingEmployeeFullName=reader.GetString(m_iEmployeeFullNameOrdinal);
				item.ListAs=reader.GetString(m_iListAsOrdinal);
			}
		}

		/// <summary>
		/// Returns null when spFMLASelect yields no row. If it yields several, only the first is
		/// read.
		/// </summary>
		public static FMLASelect Select(SqlConnection openConnection,int fmlaID)
		{
			FMLASelect item=null;
			IDataReader reader=Data.ExecuteCommandReturnReader(openConnection,"spFMLASelect","@fmla_id",fmlaID);
			try
			{
				FMLASelectOrdinals ordinals=new FMLASelectOrdinals(reader);
				if (reader.Read())
				{
					item=new FMLASelect();
					ordinals.FillObjectFromReader(item,reader);
				}
			}
			finally
			{
				reader.Close();
			}
			return item;
		}

		/// <summary>
		/// Builds one ListItem per row from the List As and FMLAID columns of spFMLAListAsItems. It
		/// returns an empty array when the employee has no rows.
		/// </summary>
		public static ListItem[] ListAsListItem(SqlConnection openConnection,int EmployeeID)
		{
			ArrayList list=new ArrayList();
			IDataReader reader=Data.ExecuteCommandReturnReader(openConnection,"spFMLAListAsItems","@employee_id",EmployeeID);
			try
			{
				ListItemOrdinals ordinals=new ListItemOrdinals(reader,"List As","FMLAID");
				while (reader.Read())
				{
					ListItem item=new ListItem();
					ordinals.FillObjectFromReader(item,reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (ListItem[]) list.ToArray(typeof(ListItem));
		}

		/// <summary>
		/// Narrows the filter to one employee by setting EmployeeID.ID. The parameterless overload
		/// passes a freshly built EmployeeOrgFilter instead. All three overloads funnel into
		/// MyListFor.
		/// </summary>
		public static FMLASelect[] List(SqlConnection openConnection,int employeeID)
		{
			EmployeeOrgFilter org=new EmployeeOrgFilter();
			org.EmployeeID.ID=employeeID;
			return MyListFor(openConnection,org);
		}

		public static FMLASelect[] List(SqlConnection openConnection)
		{
			return MyListFor(openConnection,new EmployeeOrgFilter());
		}

		public static FMLASelect[] List(SqlConnection openConnection, EmployeeOrgFilter org )
		{
			return MyListFor(openConnection, org );
		}

		private static FMLASelect[] MyListFor(SqlConnection openConnection, EmployeeOrgFilter org )
		{
			return MyListFor(MyListAsDataReader(openConnection,org));
		}

		/// <summary>
		/// Returns the open spFMLAList reader without reading it. The caller owns it and must close
		/// it, unlike List, which closes its own.
		/// </summary>
		public static IDataReader ListAsDataReader(SqlConnection openConnection,int employeeID)
		{
			EmployeeOrgFilter org=new EmployeeOrgFilter();
			org.EmployeeID.ID=employeeID;
			return MyListAsDataReader(openConnection,org);
		}

		private static IDataReader MyListAsDataReader(SqlConnection openConnection,EmployeeOrgFilter org)
		{
			SqlCommand command=Data.CreateSqlCommand("spFMLAList",openConnection);
			int batchID=org.Batch(openConnection);
			command.Parameters.Add("@batch_id",SqlDbType.Int).Value=batchID;
			return command.ExecuteReader();
		}

		/// <summary>
		/// Takes ownership of the reader passed in and closes it in finally. It returns an empty
		/// array for an empty result.
		/// </summary>
		private static FMLASelect[] MyListFor(IDataReader reader)
		{
			ArrayList list=new ArrayList();
			try
			{
				FMLASelectOrdinals ordinals=new FMLASelectOrdinals(reader);
				while (reader.Read())
				{
					FMLASelect item=new FMLASelect();
					ordinals.FillObjectFromReader(item,reader);
					list.Add(item);
				}
			}
			finally
			{
				reader.Close();
			}
			return (FMLASelect[]) list.ToArray(typeof(FMLASelect));
		}

		/// <summary>
		/// Sends the org filter as a batch ID and the date as a day count. It maps each row through
		/// IntListItems.List, using the Employee, EmployeeID and Accumulated columns.
		/// </summary>
		public static IntListItem[] SummarizeUnused(SqlConnection openConnection,DateTime date,EmployeeOrgFilter org)
		{
			int batchID=org.Batch(openConnection);
			SqlCommand command=Data.CreateSqlCommand("spFMLASummarizeUnused",openConnection);
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@batch_id",SqlDbType.Int).Value=batchID;
			parameters.Add("@day",SqlDbType.Int).Value=DateUtilities.ConvertDateTimeToDaysPast1900(date);
			return IntListItems.List(command,"Employee","EmployeeID","Accumulated");
		}



		/// <summary>
		/// Runs spFMLASummarize once and returns its five output parameters. These values exist
		/// only after ExecuteNonQuery, and each cast throws if the procedure leaves that output
		/// NULL.
		/// </summary>
		public static void SummarizeFMLA(SqlConnection openConnection,int employeeID,DateTime requestedDate,out bool meets50employeeTest,out int locationSize, out int employmentDays, out int secondsWorkedStatus, out int secondsWorkedTimeCards)
		{
			SqlCommand command=Data.CreateSqlCommand("spFMLASummarize",openConnection);
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@employee_id",SqlDbType.Int).Value=employeeID;
			parameters.Add("@requested_day",SqlDbType.Int).Value=DateUtilities.ConvertDateTimeToDaysPast1900(requestedDate);

			SqlParameter p1=parameters.Add("@location_size",SqlDbType.Int);
			p1.Direction=ParameterDirection.Output;
			SqlParameter p2=parameters.Add("@employment_days",SqlDbType.Int);
			p2.Direction=ParameterDirection.Output;
			SqlParameter p3=parameters.Add("@seconds_worked_status",SqlDbType.Int);
			p3.Direction=ParameterDirection.Output;
			SqlParameter p4=parameters.Add("@seconds_worked_time_cards",SqlDbType.Int);
			p4.Direction=ParameterDirection.Output;
			SqlParameter p5=parameters.Add("@meets50",SqlDbType.Bit);
			p5.Direction=ParameterDirection.Output;

			command.ExecuteNonQuery();

			locationSize=(int) p1.Value;
			employmentDays=(int) p2.Value;
			secondsWorkedStatus=(int) p3.Value;
			secondsWorkedTimeCards=(int) p4.Value;
			meets50employeeTest=(bool) p5.Value;
		}

		/// <summary>
		/// Returns an open reader over spFMLATopUsers for the filtered employees between the two
		/// dates, each sent as a day count. The caller must close it.
		/// </summary>
		public static IDataReader GetTopUsers(SqlConnection openConnection,int top,DateTime startDate, DateTime stopDate,EmployeeOrgFilter org)
		{
			int batchID=org.Batch(openConnection);
			SqlCommand command=Data.CreateSqlCommand("spFMLATopUsers",openConnection);
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@batch_id",SqlDbType.Int).Value=batchID;
			parameters.Add("@top",SqlDbType.Int).Value=top;
			parameters.Add("@start_day",SqlDbType.Int).Value=DateUtilities.ConvertDateTimeToDaysPast1900(startDate);
			parameters.Add("@stop_day",SqlDbType.Int).Value=DateUtilities.ConvertDateTimeToDaysPast1900(stopDate);

			return command.ExecuteReader();
		}

		/// <summary>
		/// Sends the first day off as a day count. It returns the unscheduled seconds and a last
		/// day that comes back as a day count and is converted back to a DateTime.
		/// </summary>
		public static void GetRemaining(SqlConnection openConnection,int employeeID,DateTime firstDayOff,out int seconds,out DateTime lastDayOff)
		{
			SqlCommand command=Data.CreateSqlCommand("spFMLAGetRemaining",openConnection);
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@employee_id",SqlDbType.Int).Value=employeeID;
			parameters.Add("@first_day",SqlDbType.Int).Value=DateUtilities.ConvertDateTimeToDaysPast1900(firstDayOff);

			SqlParameter p1=parameters.Add("@unscheduled_seconds",SqlDbType.Int);
			p1.Direction=ParameterDirection.Output;
			SqlParameter p2=parameters.Add("@last_day",SqlDbType.Int);
			p2.Direction=ParameterDirection.Output;

			command.ExecuteNonQuery();

			seconds=(int) p1.Value;
			lastDayOff=DateUtilities.ConvertDaysPast1900ToDateTime((int) p2.Value);
		}

		/// <summary>
		/// Builds the procedure name by appending the formatted name of the groupBy value to
		/// spFMLASummary, so each enum member needs a matching stored procedure. The caller must
		/// close the returned reader.
		/// </summary>
		public static IDataReader SummarizeAsReader(SqlConnection openConnection,FMLASummaryGroupByEnum groupBy,DateTime startDate, DateTime stopDate,EmployeeOrgFilter org)
		{
			string storedProc="spFMLASummary"+StringUtilities.FormatObjectName(groupBy.ToString());
			return ExecuteSummaryReader(openConnection,storedProc,startDate,stopDate,org);
		}

		internal static IDataReader ExecuteSummaryReader(SqlConnection openConnection,string storedProc,DateTime startDate, DateTime stopDate,EmployeeOrgFilter org)
		{
			int batchID=org.Batch(openConnection);
			SqlCommand command=Data.CreateSqlCommand(storedProc,openConnection);
			SqlParameterCollection parameters=command.Parameters;
			parameters.Add("@batch_id",SqlDbType.Int).Value=batchID;
			parameters.Add("@start_day",SqlDbType.Int).Value=DateUtilities.ConvertDateTimeToDaysPast1900(startDate);
			parameters.Add("@stop_day",SqlDbType.Int).Value=DateUtilities.ConvertDateTimeToDaysPast1900(stopDate);
			return command.ExecuteReader();
		}
	}
}
