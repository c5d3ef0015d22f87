/*
 * Static entry points that each gather rows for one report, decide whether there is anything to
 * show, build a report object and open it in a viewer window. Most follow one order: open a
 * connection in a using block, load a DataTable (often copied from a data reader), close the
 * connection, then show either an "Empty Report" notice or the report. Several loaders also give
 * an authorized flag: with no rows, false turns the notice into a permission message; with rows,
 * false adds an "Incomplete Report" notice. Statements are built on a worker thread while a busy
 * dialog waits, and a nested helper carries the results back. Methods returning bool return true
 * only when a viewer was opened.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using WellaRia;
using WelleFen;
using PrisaTia;
using TorvaTor;
using QuaroTo;
using GalneTec;

namespace ZenlaBex
{
	/// <summary>
	/// Holds no instance state; every report method is static and independent, sharing only the
	/// layout callbacks defined alongside them.
	/// </summary>
	public class Reports
	{
		public Reports() {}

		/// <summary>
		/// Column layout callback that rptMatrix.Run invokes for the OSHA 300 report. Columns are
		/// added in printed order and looked up by the names the injury filter's table uses. Where
		/// Label.Text is set on the returned column, the printed header differs from the data
		/// column name. Result and Type are added with LayoutColumnFlagEnum.None, while the rest
		/// use the default overload.
		/// </summary>
		static void MyLayoutOSHA300(ReportColumns engine, DataColumnCollection columns)
		{
			engine.Add(columns["InjuryID"]).Label.Text = "Case Number";
			engine.Add(columns["Injured Employee"]);
			engine.Add(columns["Job Title"]);
			engine.Add(columns["Date of Injury"]);
			engine.Add(columns["Place of Injury"]);
			engine.Add(columns["Description of Injury"]);
			engine.Add(columns["OSHA Result"], LayoutColumnFlagEnum.None).Label.Text = "Result";
			engine.Add(columns["Days Off Work"]);
			engine.Add(columns["Days Modified Duty"]);
			engine.Add(columns["OSHA Type"], LayoutColumnFlagEnum.None).Label.Text = "Type";
		}

		public static bool RunOSHA300Report(Global global, Form mdiParent)
		{
			// ret starts false, so the early empty-table return reports that nothing was shown.
			bool authorized, ret = false;

			DataTable table;
			// The connection is disposed before any message box or viewer appears, so no
			// connection stays open while the user reads the report.
			using (var oConnection = global.OpenConnection())
			{
				var filter = new InjuryFilter();
				// "authorized" is true when permissions did not filter out any rows. With no rows,
				// it decides between the "no match" notice and the permission notice. With rows,
				// false means the report is partial.
				table = filter.ListAsTable(oConnection, out authorized);
			}

			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(mdiParent, authorized ?
					"No injuries matched your criteria." :
					"You lack read permission on employee leave accrual.", "Empty Report");
				return ret;
			}

			string sCaption = "OSHA 300", sLabel = "";

			var rpt = new rptMatrix();
			// The layout comes from MyLayoutOSHA300 rather than from the table's own column order,
			// and the report may be resized.
			rpt.Run(table.DefaultView, sCaption, sLabel, LayoutColumnCollectionFlagEnum.AllowResizeOfReport, MyLayoutOSHA300, 0);

			var o = new frmReportViewer();
			o.Show(mdiParent, global, rpt);

			// This notice comes after the viewer opens, so a partial report is still shown; only
			// its completeness is flagged.
			if (!authorized)
			{
				StandardMsgs.Warn(mdiParent,
					"This report is incomplete because you lack read permission on some injuries.",
					"Incomplete Report");
			}

			ret = true;
			return ret;
		}

		#region Occurrences

		/// <summary>
		/// Builds a ";"-separated label from whichever filter parts are set, in this order:
		/// employees, type, date range, expiration. For example, with employees chosen and a type
		/// set, the label reads "&lt;employee descriptions&gt;;Type=&lt;type name&gt;", and a date
		/// range then adds ";&lt;range&gt;".
		/// </summary>
		public static bool RunOccurrencesReport(Form owner, Global global, OccurrenceFilter filter)
		{
			bool authorized;
			string label = "";

			DataTable table;
			using (var connection = global.OpenConnection())
			{
				table = filter.ListAsTable_Obsolete(connection, out authorized);

				// Descriptions are looked up through the open connection, so this has to happen
				// inside the using block.
				if (filter.Employees.Items.Length > 0)
				{
					label += filter.Employees.GetDescriptions(connection,
						global.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
				}

				if (!filter.TypeID.IsNull)
				{
					// The separator is added only when earlier parts exist, so the label never
					// starts with ";".
					if (label != "") label += ";";
					label += "Type=" + OccurrenceTypes.GetTypeFromTypeID(connection, filter.TypeID.ID);
					// Because the filter limits rows to one type, the column would repeat that
					// value on every row; the type name goes into the label instead.
					table.Columns.Remove("Type");//occurrence type is uniform
				}
			}

			//filtered by a single employee, so the employee column is useless
			if (filter.Employees.EmployeeID.IsNull == false) table.Columns.Remove("Employee");

			//report the date range
			if (filter.DayMin > DateTime.MinValue || filter.DayMax < DateTime.MaxValue)
			{
				// Either bound alone is enough; an unset bound stays at DateTime.MinValue or
				// DateTime.MaxValue and is passed through to FormatDateRange as is.
				if (label != "") label += ";";

				label += NullableDate.FormatDateRange(filter.DayMin, filter.DayMax);
			}

			//report expiration
			if (filter.ExpiresMax < DateTime.MaxValue)
			{
				if (label != "") label += ";";

				// An ExpiresMax below DateTime.MaxValue means an expiration cutoff is in effect.
				label += "Excluding expired occurrences";
			}

			// The empty check comes after the label and column changes, so those steps also run
			// for an empty table.
			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(owner, authorized ?
					"No occurrences matched your criteria." :
					"You lack read permission on employee leave summaries.", "Empty Report");
				return false;
			}

			// Unlike the OSHA report, this notice appears before the viewer opens.
			if (!authorized)
			{
				StandardMsgs.Warn(owner,
					"This report is incomplete because you lack read permission on some employee time entries.",
					"Incomplete Report");
			}
			
			//just run a tabular report
			var rpt = new rptMatrix();
			// The three-argument Run uses the table's own columns, without a layout callback or
			// flags.
			rpt.Run(table.DefaultView, "Occurrences", label);

			// The viewer is parented to the owner's MDI parent rather than to the owner itself.
			var mdiParent = WindowUtilities.GetMDIParent(owner);
			var form = new frmReportViewer();
			form.Show(mdiParent, global, rpt);

			return true;
		}

		#endregion

		/// <summary>
		/// The caller supplies the rows, the available columns and the user's column choices; this
		/// method only checks for rows and displays them.
		/// </summary>
		public static bool RunPaymentsReport(Form owner, Global global, DataTable table, string title,
			ReportColumnCollection reportColumns, ReportColumnSelections selections)
		{
			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(owner, "No entries match your criteria.", "Empty Report");
				return false;
			}

			//insure that these are displayed by default
			selections.InsureSelection("PaymentID", reportColumns);
			selections.InsureSelection("Split", reportColumns);

			var report = new rptMatrix();
			// Totals go in a report footer, and columns are padded out to the page width.
			report.Run(table.DefaultView, title, "",
				LayoutColumnCollectionFlagEnum.AddReportFooterWithTotals | LayoutColumnCollectionFlagEnum.PadColumnsToFitPage, reportColumns,
				selections, 0);
			var form = new frmReportViewer();
			var mdiParent = WindowUtilities.GetMDIParent(owner);
			form.Show(mdiParent, global, report);

			return true;
		}

		/// <summary>
		/// Combines three sources for one employee: benefit enrollments, TDRP enrollments and a
		/// COBRA record.
		/// </summary>
		public static bool RunBenefitsForEmployee(Form owner, Global global, int employeeID)
		{
			//get an employee name for the header
			string sName = "";

			DataTable tableBenefits, tableTDRPs;

			EmployeeCOBRASelect cobra;

			bool fEmpty;
			using (var connection = global.OpenConnection())
			{
				var filter = BenefitFilter.Employee(employeeID);
				tableBenefits = filter.ListAsTable(connection, out fEmpty);

				//put the TDRPs in a datatable
				using (var reader = EmployeeTDRPs.ListAsDataReader(connection, employeeID))
				{
					tableTDRPs = WelleFen.Data.ConvertDataReaderToDataTable(reader);
				}

				//get the cobra data.
				cobra = EmployeeCOBRAs.Select(connection, employeeID);
				// A COBRA record whose Track flag is off is treated as absent, so the report
				// receives null for it.
				if (!cobra.Track) cobra = null;

				// The report counts as empty only when all three sources are empty; any one of
				// them is enough to print.
				fEmpty = tableBenefits.Rows.Count == 0 && tableTDRPs.Rows.Count == 0 && cobra == null;
				// The name for the title is read only when there is something to report, and
				// before the connection closes.
				if (!fEmpty) sName = People.GetFullNameFromPersonID(connection, employeeID);
			}

			if (fEmpty)
			{
				StandardMsgs.Inform(owner, "The employee may have been deleted.", "Empty Report");
				return false;
			}

			var mdiparent = WindowUtilities.GetMDIParent(owner);

			var report = new rptBenefitsForEmployee();
			// The title is "Benefit Enrollment for " followed by the employee's full name, and
			// amounts use the company currency.
			report.Run(tableBenefits, tableTDRPs, cobra, "Benefit Enrollment for " + sName, global.CompanySettings.Currency);

			var form = new frmReportViewer();
			form.Show(mdiparent, global, report);

			return true;
		}

		/// <summary>
		/// Unlike most methods here, this one has no empty check; the viewer opens whatever rows
		/// come back.
		/// </summary>
		public static void RunSingleLOA(Form owner, Global global, int leaveID)
		{
			Debug.AssertIfNull(global, "global");

			DataTable tableItems;

			UsedLeaveSelect leave;

			LeaveTypeSelect[] types;
			using (var connection = global.OpenConnection())
			{
				leave = UsedLeaves.Select(connection, leaveID);
				// The full leave type list is passed to the report both as is and through
				// leave.GetTypes.
				types = LeaveTypes.List(connection);

				// MinValue and MaxValue leave the date range open, so every item of this leave is
				// listed.
				using (var reader = UsedLeaveItems.ListAsReader(connection, leaveID, DateTime.MinValue, DateTime.MaxValue, false))
				{
					tableItems = WelleFen.Data.ConvertDataReaderToDataTable(reader);
				}
			}

			var report = new rptLOA();
			// The same table is used both as the report's DataSource and as an argument to Run.
			report.DataSource = tableItems;
			report.Run(leave, tableItems, leave.GetTypes(types), types);

			var form = new frmReportViewer();
			form.Show(WindowUtilities.GetMDIParent(owner), global, report);
		}

		public static bool RunInvoices(Control owner, Global global, int batchID)
		{
			//get the data out of the reader and into a data table
			DataTable table;
			// The stacked using blocks dispose the reader before the connection, and the rows are
			// copied into the table first.
			using (var connection = global.OpenConnection())
			using (var reader = InvoiceDetails.ListAsReader(connection, batchID))
			{
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}

			bool empty = table.Rows.Count == 0;

			if (empty)
				StandardMsgs.Inform(owner, "The invoice may have been deleted.", "Empty Report");
			else
			{
				var mdiparent = WindowUtilities.GetMDIParent(owner);

				// The invoice report is built from the company's template folder and draws images
				// from the invoice image path.
				var report = new rptInvoice(global.CompanyFolder.ReportTemplates);
				report.Run(table, global.CompanyFolder.RootPathInvoiceImage, global.CompanySettings.Currency);

				var form = new frmReportViewer();
				form.Show(mdiparent, global, report);
			}

			return !empty;
		}

		#region Statement

		/// <summary>
		/// The work runs on a separate thread while a modal busy dialog waits on it. Once the
		/// dialog returns, the results are read in this order: cancel, then error, then empty.
		/// </summary>
		public static bool RunStatement(Control owner, Global global, int batchID, DateTime dueAsOf, StatementFilter filter)
		{
			var async = new MyAsyncRunStatement(global, batchID, dueAsOf, filter);

			var thread = new System.Threading.Thread(async.Work);
			thread.Start();

			using (var form = new frmBusyMessageCancel())
				form.ShowDialog(owner, thread, "Building statements...");

			// Canceled stays true unless Work reached its final line, so if the dialog returns
			// before the worker finishes, the method returns false without reading the other
			// fields.
			if (async.Canceled) return false;
			// The worker's exception is rethrown here on the calling thread, with the original
			// kept as the inner exception.
			if (async.Exception != null)
				throw new ApplicationException(async.Exception.Message, async.Exception);

			if (async.Empty)
			{
				// The message includes the due-as-of date, formatted with the short date format of
				// the current culture.
				StandardMsgs.Inform(owner, "No employees in your selection had invoices/payments as of " + dueAsOf.ToShortDateString() + ".", "Empty Report");
				return false;
			}

			var mdiparent = WindowUtilities.GetMDIParent(owner);

			var form2 = new frmReportViewer();
			form2.Show(mdiparent, global, async.Report);

			return true;
		}

		/// <summary>
		/// Carries the statement inputs to the worker thread and brings back its outcome through
		/// public fields that RunStatement reads after the dialog closes.
		/// </summary>
		class MyAsyncRunStatement
		{
			private Global m_oGlobal;
			private int m_iBatchID;
			private DateTime m_dtDueAsOf;
			private StatementFilter m_oFilter;

			/// <summary>
			/// Starts true and is cleared only when Work ends, so "not finished" and "canceled"
			/// look the same to the caller.
			/// </summary>
			private bool m_fCanceled = true;

			/// <summary>
			/// The locked read pairs with the locked write at the end of Work.
			/// </summary>
			public bool Canceled { get { lock(this) return m_fCanceled; } }

			/// <summary>
			/// Exception, Empty and Report are all written by Work before it clears m_fCanceled.
			/// </summary>
			public Exception Exception = null;
			public bool Empty;
			public rptStatement Report = null;

			public MyAsyncRunStatement(Global global, int batchID, DateTime dueAsOf, StatementFilter filter)
			{ m_oGlobal = global; m_iBatchID = batchID; m_dtDueAsOf = dueAsOf; m_oFilter = filter; }

			/// <summary>
			/// Every exception is caught and stored, and the cancel flag is cleared on both the
			/// success and failure paths, so a failure shows up as Exception rather than as a
			/// cancel.
			/// </summary>
			public void Work()
			{
				try
				{
					DataTable table;

					using (var connection = m_oGlobal.OpenConnection())
					using (var reader = Statements.ListAsReader(connection, m_iBatchID, m_dtDueAsOf, m_oFilter))
					{
						table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
					}

					if (table.Rows.Count == 0)
					{
						// Report stays null in this case; RunStatement checks Empty before it uses
						// Report.
						Empty = true;
					}
					else
					{
						Report = new rptStatement(m_oGlobal.CompanyFolder.ReportTemplates);
						Report.Run(table, m_oGlobal.CompanyFolder.RootPathStatementImage,
							m_oGlobal.CompanySettings.Currency);
					}
				}
				catch (Exception exc)
				{
					this.Exception = exc;
				}

				lock (this) m_fCanceled = false;
			}
		}
		#endregion

		//which employees are enrolled in which TDRPs?
		public static bool RunTDRPEnrollment(Form owner, Global global, int tdrpID, bool excludeInactive)
		{
			// The TDRP name for the title is read on the same connection as the rows, before the
			// empty check.
			DataTable table;

			string name;

			using (var connection = global.OpenConnection())
			{
				//get the TDRP name for the title
				name = TDRPs.GetNameFromTDRPID(connection, tdrpID);

				// excludeInactive is passed straight to the query; this method never filters the
				// rows itself.
				using (var reader = EmployeeTDRPs.ListForTDRPAsDataReader(connection, tdrpID, excludeInactive))
				{
					table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
				}
			}

			bool non_empty = table.Rows.Count > 0;

			if (non_empty)
			{
				var report = new rptTDRPEnrollment();
				report.DataSource = table;
				report.Run(table, "Enrollment in " + name);

				var form = new frmReportViewer();
				form.Show(WindowUtilities.GetMDIParent(owner), global, report);
			}
			else
			{
				StandardMsgs.Inform(owner, "Nothing to report.", "Empty Report");
			}

			// Returns whether a viewer was opened.
			return non_empty;
		}

		public static bool RunInsuranceEnrollment(Form owner, Global global, BenefitFilter filter)
		{
			DataTable table;
			string caption;

			bool authorized;

			using (var connection = global.OpenConnection())
			{
				// The caption comes from the filter itself, so it describes whatever selection the
				// filter holds.
				caption = filter.GetTitle(connection);
				table = filter.ListAsTable(connection, out authorized);
			}

			bool non_empty = table.Rows.Count > 0;

			if (non_empty)
			{
				var report = new rptInsuranceEnrollment();
				// Amounts are formatted with the company currency.
				report.Run(table, global.CompanySettings.Currency, caption);

				var form = new frmReportViewer();
				var mdiparent = WindowUtilities.GetMDIParent(owner);
				form.Show(mdiparent, global, report);
			}
			else
			{
				StandardMsgs.Inform(owner, "Nothing matched your selection.", "Empty Report");
			}

			return non_empty;
		}

		#region		Analyze Leave

		/// <summary>
		/// A table needs at least two rows to be shown: with Count of 1 or 0, the "Empty Report"
		/// path runs.
		/// </summary>
		public static bool RunAnalyzeLeaveForEmployee(Form owner, Global global, string leaves, TriState ongoing, int typeMask, LeaveAnalysisSortBy sort, int batchID)
		{
			bool ret = false;
			bool authorized;
			DataTable table;
			string title;

			using (var connection = global.OpenConnection())
			{
				table = EmployeeLeaves.AnalyzeGroupByEmployeeAsTable(connection, sort, ongoing, typeMask, batchID, true, out authorized);
			}

			if (table.Rows.Count > 1)
			{
				// The title starts with the caller's leaves text; if ongoing is true, ", Employees
				// with an Ongoing Condition" is appended.
				title = leaves;
				if(ongoing.IsTrue()) title += ", Employees with an Ongoing Condition";

				var rpt = new rptLeaveAnalysis2();
				rpt.Run(table, title);

				var frm = new frmReportViewer();
				// The owner is passed straight to the viewer here, not through
				// WindowUtilities.GetMDIParent.
				frm.Show(owner, global, rpt);

				if (!authorized)
				{
					// This incompleteness notice uses Inform, while most other reports here use
					// Warn.
					StandardMsgs.Inform(owner, "This report is incomplete because you lack read permission on some employee leave.", "Incomplete Report");
				}

				ret = true;
			}
			else
			{
				if (authorized)
				{
					StandardMsgs.Inform(owner, "No leave matched your criteria.", "Empty Report");
				}
				else
				{
					StandardMsgs.Inform(owner, "You lack read permission on employee leave.", "Empty Report");
				}
			}
			return ret;
		}

		#endregion

		/// <summary>
		/// Whether the rows are complete comes back as an output SqlParameter rather than as an out
		/// bool.
		/// </summary>
		public static void RunCompensationByDepartmentReport(Form mdiParent, Global global)
		{
			SqlParameter authorizedParam;

			DataTable table;

			using (var connection = global.OpenConnection())
			using (var reader = EmployeeCompensations.GroupByDepartmentAsReader(connection, out authorizedParam))
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);

			// The output value is read only after the reader and connection have been disposed,
			// because ADO.NET fills output parameters once the reader is closed.
			bool authorized = (bool)authorizedParam.Value;

			if (table.Rows.Count == 0)
			{
				// This overload of Inform takes no owner window, unlike the calls that pass
				// mdiParent.
				StandardMsgs.Inform(authorized ? "Nothing to report." : "You lack read permission on employee compensation history.",
					"Empty Report");
					return;
			}

			var report = new CompensationByDepartment();
			report.DataSource = table;
			report.Run();

			var form = new frmReportViewer();
			form.Show(mdiParent, global, report);

			if (!authorized)
			{
				StandardMsgs.Warn(mdiParent,
					"This report is incomplete because you lack read permission on some employee compensation history.",
					"Incomplete Report");
			}
		}

		public static void RunCOBRAReport(Form mdiParent, Global global)
		{
			DataTable table;

			using (var connection = global.OpenConnection())
			using (var reader = COBRAs.ListTrackedAsDataReader(connection))
			{
				// The reader only lists employees whose COBRA is tracked, so an empty table means
				// none are tracked.
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}

			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform("COBRA is not currently tracked for any employees.", "Empty Report");
				return;
			}

			var rptCOBRA = new rptCOBRA();
			// COBRA amounts are formatted with the company currency.
			rptCOBRA.Run(table, global.CompanySettings.Currency);

			var frm = new frmReportViewer();
			frm.Show(mdiParent, global, rptCOBRA);
		}

		public static void RunExpiredCertificationsReport(Form mdiParent, Global global)
		{
			DataTable table;

			using (var connection = global.OpenConnection())
			using (var reader = PersonXCertifications.ListExpiredCertificationAsDataReader(connection))
			{
				// The message below describes the reader's rows as expired or near-expiry
				// certifications; the time window is set by the reader, not here.
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}

			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform("No certifications expired. No certifications will expire within the next three months.", "Empty Report");
				return;
			}

			var rpt = new CertificationExpiredReport();
			rpt.DataSource = table;
			rpt.Run();

			var frm = new frmReportViewer();
			frm.Show(mdiParent, global, rpt);
		}

		/// <returns>true if it ran, false if nothing was serached</returns>
		public static bool RunCustomTabularReport(Form mdiParent, Global global, int templateID)
		{
			// Loads the stored template by ID, then hands it to the overload that builds the
			// report.
			ReportTemplate2 template;

			using (var connection = global.OpenConnection())
			{
				template = ReportTemplates2.Select(connection, templateID);
			}

			return RunCustomTabularReport(mdiParent, global, template);
		}

		public static bool RunCustomTabularReport(Form mdiParent, Global global, ReportTemplate2 template)
		{
			var rpt = new rptCustomTabular();

			// rptCustomTabular.Run returns true when it found rows, which is the opposite of
			// EmployeeProfileReport.Run.
			if (rpt.Run(mdiParent, global, template))
			{
				var form = new frmReportViewer();
				form.Show(mdiParent, global, rpt);
				return true;
			}
			else
			{
				StandardMsgs.Inform(mdiParent, "No employees matched your criteria.", "Empty Report");
				return false;
			}
		}

		public static void RunExpiredLicensesReport(Form mdiParent, Global global)
		{
			DataTable table;

			using (var connection = global.OpenConnection())
			using (var reader = PersonXLicenses.ListExpiredLicenseAsDataReader(connection))
			{
				// This follows the same pattern as the certifications report, using the license
				// list instead.
				table = WelleFen.Data.ConvertDataReaderToDataTable(reader);
			}

			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform("No licenses expired. No licenses will expire within the next three months.", "Empty Report");
				return;
			}

			var rpt = new LicenseExpiredReport();
			rpt.DataSource = table;
			rpt.Run();

			var frm = new frmReportViewer();
			frm.Show(mdiParent, global, rpt);
		}

		#region List Invoices

		public static void RunInvoicesList(Form mdiParent, Global global, int[] invoiceIDs)
		{
			// The schema is built here and then filled by Invoices.ListAsTable, so the column
			// names and types must match what that loader writes.
			var table = new DataTable("Table1");
			//columns should be same as InvoiceXray output
			table.Columns.Add("InvoiceID", typeof(int));
			table.Columns.Add("Status", typeof(string));
			table.Columns.Add("Employee", typeof(string));
			table.Columns.Add("Due", typeof(DateTime));
			table.Columns.Add("Total", typeof(decimal));
			table.Columns.Add("Balance", typeof(decimal));
			// The data column keeps its long name for MyLayoutColumns, while the printed header
			// becomes "Payments".
			table.Columns.Add("Payment Transactions", typeof(string)).Caption = "Payments";

			using (var connection = global.OpenConnection())
			{
				// The IDs are first stored as a batch, and the batch ID is what selects the
				// invoices.
				var batch_id = Batches.Prepare(connection, invoiceIDs);
				Invoices.ListAsTable(connection, batch_id, table);
			}

			var rpt = new rptMatrix();
			// No empty check is made; an empty ID array still opens a viewer with no rows.
			rpt.Run(table.DefaultView, "Invoices", "", LayoutColumnCollectionFlagEnum.SubtotalInGroupFooter, MyLayoutColumns, 0);

			var form = new frmReportViewer();
			form.Show(mdiParent, global, rpt);
		}

		/// <summary>
		/// Layout for RunInvoicesList: the names must match the columns built there, and only Total
		/// and Balance get subtotals in group footers.
		/// </summary>
		static void MyLayoutColumns(ReportColumns engine, DataColumnCollection columns)
		{
			engine.Add(columns["InvoiceID"], LayoutColumnFlagEnum.None);
			engine.Add(columns["Status"], LayoutColumnFlagEnum.None);
			engine.Add(columns["Employee"], LayoutColumnFlagEnum.None);
			engine.Add(columns["Due"], LayoutColumnFlagEnum.None);
			engine.Add(columns["Total"], LayoutColumnFlagEnum.SubtotalInGroupFooter);
			engine.Add(columns["Balance"], LayoutColumnFlagEnum.SubtotalInGroupFooter);
			engine.Add(columns["Payment Transactions"], LayoutColumnFlagEnum.None);
		}

		#endregion

		#region	Xrays of Leave

		/// <summary>
		/// The caller supplies the rows and the authorized flag. This method only titles, reshapes
		/// and shows them.
		/// </summary>
		public static bool RunUsedLeaveSummary(Form mdiParent, Global global, DataTable table,
			DateTime start, DateTime stop, LeaveSummaryReportEnum report, bool days, bool authorized)
		{
			bool ret = false;

			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(authorized ? "No leave matched your criteria." : "You lack read permission on employee leave.", "Empty Report");
			}
			else
			{
				// The date range is appended only when FormatDateRange returns text, so the title
				// reads "Used Leave Summary, <range>" or just "Used Leave Summary".
				string daterange = NullableDate.FormatDateRange(start, stop);
				string title = "Used Leave Summary";
				if (daterange.Length > 0) title += ", " + daterange;
				// report.ToString() gives the enum member name, so days set to true produces "Days
				// of Used Leave for Each <member name>".
				string label = (days ? "Days" : "Hours") + " of Used Leave for Each " + report.ToString();

				var rpt = new rptMatrix();

				// The row header gets the same name, and RowID is dropped so it does not print;
				// both changes alter the caller's table in place.
				table.Columns["RowText"].Caption = report.ToString();
				table.Columns.Remove("RowID");

				rpt.Run(table.DefaultView, title, label);
				var form = new frmReportViewer();								
				form.Show(mdiParent, global, rpt);

				if (!authorized)
				{
					StandardMsgs.Warn(mdiParent,
						"This report is incomplete because you lack read permission on some employee leave history.",
						"Incomplete Report");
				}

				ret = true;
			}
			return ret;
		}

		public static bool RunAccumulatedLeaveSummary(Form mdiParent, Global global, DateTime start,
			FilterCriteriaEmployees filter, bool days)
		{
			bool ret = false;

			DataTable table;
			using (var connection = global.OpenConnection())
			{
				// The employee filter is stored as a batch on this connection, and the summary
				// reads that batch.
				int batch_id = filter.Batch(connection);
				table = EmployeeLeaves.SummarizeAccumulatedAsTable(connection, start,
					batch_id, days, int.MaxValue, null);
			}

			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(mdiParent, "No avaiable leave matched your criteria.", "Empty Report");
			}
			else
			{
				string units = days ? "Days" : "Hours";
				// The title uses the start date in short date format, and the label's units follow
				// the days flag.
				string title = "Accumulated Leave as of " + start.ToShortDateString();
				string label = units + " of Accumulated Leave for Each Employee";

				var rpt = new rptMatrix();

				// As in the other summaries, RowText is captioned for the printed header and RowID
				// is removed so only display columns remain.
				table.Columns["RowText"].Caption = "Employee";
				table.Columns.Remove("RowID");

				rpt.Run(table.DefaultView, title, label);

				var form = new frmReportViewer();
				form.Show(mdiParent, global, rpt);

				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// The parameter order is global then mdiParent, the reverse of RunAccumulatedLeaveSummary.
		/// </summary>
		public static bool RunAvailableLeaveSummary(Global global, Form mdiParent, DateTime start,
			FilterCriteriaEmployees filter, bool days)
		{
			bool ret = false;

			DataTable table;
			using (var connection = global.OpenConnection())
			{
				int batch_id = filter.Batch(connection);
				table = EmployeeLeaves.SummarizeAvailableAsTable(connection, start,
					batch_id, days, int.MaxValue, null);
			}

			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(mdiParent, "No avaiable leave matched your criteria.", "Empty Report");
			}
			else
			{						
				// Built the same way as the accumulated summary; only the data source and wording
				// differ.
				string title = "Available Leave as of " + start.ToShortDateString();				
				string label = (days ? "Days" : "Hours") + " of Available Leave for Each Employee";

				var rpt = new rptMatrix();

				table.Columns["RowText"].Caption = "Employee";
				table.Columns.Remove("RowID");

				rpt.Run(table.DefaultView, title, label);

				var form = new frmReportViewer();
				form.Show(mdiParent, global, rpt);

				ret = true;
			}
			return ret;
		}

		public static bool RunLeaveAccrualSummary(Global global, Form mdiParent, DateTime start, FilterCriteriaEmployees filter)
		{
			bool ret = false;
			bool authorized;
			DataTable table;
			using (var connection = global.OpenConnection())
			{
				int batch_id = filter.Batch(connection);
				// Unlike the accumulated and available summaries, this loader also reports
				// permission through authorized.
				table = EmployeeLeaves.SummarizeAccrualAsTable(connection, start,
					batch_id, out authorized);
			}

			if (table.Rows.Count == 0)
			{
				StandardMsgs.Inform(mdiParent, authorized ? "No leave accrual matched your criteria." :
					"You lack read permission on employee leave accrual.", "Empty Report");
			}
			else
			{
				string title = "Summary of Leave Accrual Rates as of " + start.ToShortDateString();				
				// The label always says hours per year, since this method takes no days flag.
				string label = "Hours per Year for Each Employee";

				var rpt = new rptMatrix();

				table.Columns["RowText"].Caption = "Employee";
				table.Columns.Remove("RowID");

				rpt.Run(table.DefaultView, title, label);

				var form = new frmReportViewer();
				form.Show(mdiParent, global, rpt);

				if (!authorized)
				{
					StandardMsgs.Warn(mdiParent,
						"This report is incomplete because you lack read permission on some employee leave accrual.",
						"Incomplete Report");
				}

				ret = true;
			}

			return ret;
		}
		#endregion

		/// <summary>
		/// Runs the profile for all dates and the chosen sections. Here Run returns true when there
		/// is nothing to report, so the result is inverted for the return value.
		/// </summary>
		public static bool RunEmployeeProfileReportIfNotEmpty(Form owner, Global global, int personID, EmployeeProfileReportSectionEnum sectionMask)
		{
			var report = new EmployeeProfileReport();
			bool empty = report.Run(global, personID, DateTime.MinValue, DateTime.MaxValue, sectionMask);

			if (empty)
			{
				StandardMsgs.Inform(owner, "Nothing to report.", "Empty Report");
			}
			else
			{
				var mdiParent = WindowUtilities.GetMDIParent(owner);
				var form1 = new frmReportViewer();
				form1.Show(mdiParent, global, report);
			}

			return !empty;
		}
	}
}
