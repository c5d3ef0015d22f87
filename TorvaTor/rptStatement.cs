/*
 * Builds a customer statement report from a layout, either embedded or read from a file, and
 * prints rows from a DataTable. Each constructor loads the layout first, then BindFields links
 * every field to a section or control by name and position, then MyInit writes the print dates,
 * applies the page setup shared with rptMatrix and sets the due-date format. That order is
 * required because MyInit writes to controls that only exist once the layout is loaded and bound.
 * Run then adds the optional logo, binds the table and starts the report.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using WelleFen;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Document;

namespace TorvaTor
{
	/// <summary>
	/// Customer statement report. The layout is embedded, or loaded from a file with the same name
	/// in a given folder. Page setup is shared with rptMatrix.
	/// </summary>
	public class rptStatement : DataDynamics.ActiveReports.ActiveReport
	{
        #region Local Variables
        /// <summary>
        /// Every field below stays null until BindFields runs after a layout load. Code that
        /// touches them before that, or after a load without rebinding, sees null or controls from
        /// the old layout.
        /// </summary>
        private DataDynamics.ActiveReports.PageHeader PageHeader = null;
        private DataDynamics.ActiveReports.Label Label25 = null;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader1 = null;
        private DataDynamics.ActiveReports.Shape Shape1 = null;
        private DataDynamics.ActiveReports.Label Label2 = null;
        private DataDynamics.ActiveReports.Label Label1 = null;
        private DataDynamics.ActiveReports.Picture Picture1 = null;
        private DataDynamics.ActiveReports.TextBox TextBox1 = null;
        private DataDynamics.ActiveReports.Line Line1 = null;
        private DataDynamics.ActiveReports.TextBox TextBox2 = null;
        private DataDynamics.ActiveReports.Line Line10 = null;
        private DataDynamics.ActiveReports.TextBox TextBox5 = null;
        private DataDynamics.ActiveReports.Label lblCreated = null;
        private DataDynamics.ActiveReports.GroupHeader GroupHeader2 = null;
        private DataDynamics.ActiveReports.Label Label5 = null;
        private DataDynamics.ActiveReports.Label Label6 = null;
        private DataDynamics.ActiveReports.Label Label22 = null;
        private DataDynamics.ActiveReports.Label Label23 = null;
        private DataDynamics.ActiveReports.Label Label24 = null;
        private DataDynamics.ActiveReports.Detail Detail = null;
        private DataDynamics.ActiveReports.SubReport SubReport1 = null;
        private DataDynamics.ActiveReports.TextBox Text = null;
        private DataDynamics.ActiveReports.TextBox Amount1 = null;
        private DataDynamics.ActiveReports.TextBox txtDue = null;
        private DataDynamics.ActiveReports.TextBox InvoiceID2 = null;
        private DataDynamics.ActiveReports.TextBox Balance1 = null;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter2 = null;
        private DataDynamics.ActiveReports.Shape Shape4 = null;
        private DataDynamics.ActiveReports.TextBox Amount2 = null;
        private DataDynamics.ActiveReports.Label Label18 = null;
        private DataDynamics.ActiveReports.GroupFooter GroupFooter1 = null;
        private DataDynamics.ActiveReports.Shape Shape2 = null;
        private DataDynamics.ActiveReports.Shape Shape3 = null;
        private DataDynamics.ActiveReports.Label Label7 = null;
        private DataDynamics.ActiveReports.Label Label8 = null;
        private DataDynamics.ActiveReports.Label Label9 = null;
        private DataDynamics.ActiveReports.Label Label10 = null;
        private DataDynamics.ActiveReports.Label Label11 = null;
        private DataDynamics.ActiveReports.Label Label12 = null;
        private DataDynamics.ActiveReports.Label Label13 = null;
        private DataDynamics.ActiveReports.Label Label14 = null;
        private DataDynamics.ActiveReports.Label Label15 = null;
        private DataDynamics.ActiveReports.Label Label16 = null;
        private DataDynamics.ActiveReports.Label Label17 = null;
        private DataDynamics.ActiveReports.TextBox TextBox4 = null;
        private DataDynamics.ActiveReports.TextBox CurrentAmountDue1 = null;
        private DataDynamics.ActiveReports.TextBox AmountDue301 = null;
        private DataDynamics.ActiveReports.TextBox AmountDue311 = null;
        private DataDynamics.ActiveReports.TextBox AmountDue01 = null;
        private DataDynamics.ActiveReports.TextBox AmountDue302 = null;
        private DataDynamics.ActiveReports.Line Line2 = null;
        private DataDynamics.ActiveReports.Line Line3 = null;
        private DataDynamics.ActiveReports.Line Line4 = null;
        private DataDynamics.ActiveReports.Line Line5 = null;
        private DataDynamics.ActiveReports.Line Line6 = null;
        private DataDynamics.ActiveReports.Line Line7 = null;
        private DataDynamics.ActiveReports.Label Label21 = null;
        private DataDynamics.ActiveReports.Line Line8 = null;
        private DataDynamics.ActiveReports.TextBox BillToAddress1 = null;
        private DataDynamics.ActiveReports.TextBox txtNote = null;
        private DataDynamics.ActiveReports.PageFooter PageFooter = null;
        private DataDynamics.ActiveReports.Label lblDate = null;
        #endregion

        /// <summary>
        /// The parameterless constructor always uses the embedded layout. The root overload below
        /// may use a layout file instead.
        /// </summary>
        public rptStatement()
		{
			// The layout has to load first, because BindFields reads sections and controls out of
			// it. MyInit then writes to the bound lblDate, lblCreated and txtDue.
			this.LoadLayout(this.GetType(), "TorvaTor.rptStatement.rpx");
			BindFields();
			MyInit();
		}

		/// <summary>
		/// An rptStatement.rpx file found under root replaces the embedded layout. root must end
		/// with a path separator, because the file name is appended directly.
		/// </summary>
		public rptStatement(string root) {
			// Plain string concatenation. For example, root "Layouts\" gives
			// "Layouts\rptStatement.rpx", but root "Layouts" gives "LayoutsrptStatement.rpx",
			// which is not found, so the embedded layout is used. A null root gives just
			// "rptStatement.rpx", which is looked up relative to the current directory.
			string filename = root + "rptStatement.rpx";
			// File.Exists returns false instead of throwing for a missing, empty or invalid path,
			// so any bad root falls back to the embedded layout.
			if (File.Exists(filename)) {
			// A layout file replaces the embedded one completely. It must keep the same section
			// names and control order that BindFields expects, or the casts there fail and the
			// constructor throws.
			this.LoadLayout(filename);
			} else {
				this.LoadLayout(this.GetType(), "TorvaTor.rptStatement.rpx");
			}
			// This runs for both branches, so the fields always point at the controls of whichever
			// layout was just loaded.
			BindFields();
			MyInit();
		}

		/// <summary>
		/// This must run after BindFields, because it writes to lblDate, lblCreated and txtDue.
		/// </summary>
		private void MyInit() {
			// The print date appears both in the group header and in the page footer.
			lblDate.Text = DateTime.Now.ToShortDateString();
			// Each date comes from its own DateTime.Now call, in the current culture's short date
			// format.
			this.lblCreated.Text = DateTime.Now.ToShortDateString();
			// Portrait page setup with no date label, since the dates are set just above.
			rptMatrix.InitReportHeaders(this, null, false);
			// Due dates follow the current culture's short date format, matching the printed dates
			// above.
			string shortDatePattern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			// The due-date format is fixed here, from the culture current when the report is
			// built. A later culture change does not affect it.
			this.txtDue.OutputFormat = shortDatePattern;
		}

		/// <summary>
		/// The logo is optional; a missing file leaves the picture empty. The currency argument is
		/// not applied here.
		/// </summary>
		public void Run(DataTable invoiceDetailTable, string imageFileName, string currency) {
			// Image.FromFile keeps the file open while the image exists.
			if (File.Exists(imageFileName)) {
				// The picture is only set when the file exists. A null or empty imageFileName
				// makes File.Exists return false, so the report prints without a logo instead of
				// throwing.
				this.Picture1.Image = System.Drawing.Image.FromFile(imageFileName);
			}
			// The table is handed over as it is. Grouping and field binding come from the
			// DataField settings in the loaded layout, so the table's column names must match
			// them.
			this.DataSource = invoiceDetailTable;
			// base.Run starts the report with the data source set on the line above.
			base.Run();
		}

        #region ActiveReports Designer generated code
        /// <summary>
        /// Each field is bound by section name and control position, so the layout file must keep
        /// this order.
        /// </summary>
        public void InitializeReport()
        {
            // This reloads only the embedded layout and rebinds. MyInit is not called, so the
            // print dates, page setup and due-date format set by the constructor are not reapplied
            // to the newly bound controls.
            this.LoadLayout(this.GetType(), "TorvaTor.rptStatement.rpx");
            BindFields();
        }

        /// <summary>
        /// Sections are found by name and controls by their index within each section. A control of
        /// the wrong type at an index makes its cast throw.
        /// </summary>
        private void BindFields()
        {
            // Every later control lookup goes through these section fields, so the section names
            // in the layout must match these strings.
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.GroupHeader2 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader2"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter2 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter2"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            // Each index counts from zero within its own section. For example, GroupHeader1 has
            // ten controls bound here, indexes 0 through 9.
            this.Label25 = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
            this.Shape1 = ((DataDynamics.ActiveReports.Shape)(this.GroupHeader1.Controls[0]));
            this.Label2 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[1]));
            this.Label1 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[2]));
            // Index 3 of GroupHeader1 must be the Picture that Run fills with the logo.
            this.Picture1 = ((DataDynamics.ActiveReports.Picture)(this.GroupHeader1.Controls[3]));
            this.TextBox1 = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[4]));
            this.Line1 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[5]));
            this.TextBox2 = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[6]));
            this.Line10 = ((DataDynamics.ActiveReports.Line)(this.GroupHeader1.Controls[7]));
            this.TextBox5 = ((DataDynamics.ActiveReports.TextBox)(this.GroupHeader1.Controls[8]));
            // Index 9 of GroupHeader1 must be the label that MyInit sets to the print date.
            this.lblCreated = ((DataDynamics.ActiveReports.Label)(this.GroupHeader1.Controls[9]));
            this.Label5 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader2.Controls[0]));
            this.Label6 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader2.Controls[1]));
            this.Label22 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader2.Controls[2]));
            this.Label23 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader2.Controls[3]));
            this.Label24 = ((DataDynamics.ActiveReports.Label)(this.GroupHeader2.Controls[4]));
            // The detail band begins with a subreport at index 0, followed by the five text boxes
            // of each row.
            this.SubReport1 = ((DataDynamics.ActiveReports.SubReport)(this.Detail.Controls[0]));
            this.Text = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.Amount1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            // Index 3 of Detail must be the text box whose OutputFormat MyInit sets to the
            // culture's short date pattern.
            this.txtDue = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.InvoiceID2 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.Balance1 = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.Shape4 = ((DataDynamics.ActiveReports.Shape)(this.GroupFooter2.Controls[0]));
            this.Amount2 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter2.Controls[1]));
            this.Label18 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter2.Controls[2]));
            // GroupFooter1 has the most controls: 29, bound at indexes 0 through 28. Adding or
            // removing one in the layout shifts every index after it.
            this.Shape2 = ((DataDynamics.ActiveReports.Shape)(this.GroupFooter1.Controls[0]));
            this.Shape3 = ((DataDynamics.ActiveReports.Shape)(this.GroupFooter1.Controls[1]));
            this.Label7 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[2]));
            this.Label8 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[3]));
            this.Label9 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[4]));
            this.Label10 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[5]));
            this.Label11 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[6]));
            this.Label12 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[7]));
            this.Label13 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[8]));
            this.Label14 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[9]));
            this.Label15 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[10]));
            this.Label16 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[11]));
            this.Label17 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[12]));
            this.TextBox4 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[13]));
            this.CurrentAmountDue1 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[14]));
            this.AmountDue301 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[15]));
            this.AmountDue311 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[16]));
            this.AmountDue01 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[17]));
            this.AmountDue302 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[18]));
            this.Line2 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[19]));
            this.Line3 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[20]));
            this.Line4 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[21]));
            this.Line5 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[22]));
            this.Line6 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[23]));
            this.Line7 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[24]));
            this.Label21 = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[25]));
            this.Line8 = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[26]));
            this.BillToAddress1 = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[27]));
            this.txtNote = ((DataDynamics.ActiveReports.TextBox)(this.GroupFooter1.Controls[28]));
            // The page footer holds a single bound control at index 0, the date label set by
            // MyInit.
            this.lblDate = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
        }
        #endregion
    }
}
