/*
 * Builds an invoice report from a layout file, taken from a file under a caller-given folder when
 * one exists and otherwise from the assembly's embedded resource. After the layout loads,
 * BindControls looks up each section by name and each control by its position and stores them in
 * fields. MyInit then sets date formats and the shared report headers. This order matters: MyInit
 * uses controls that are only set once BindControls has run. Run attaches an optional logo and a
 * DataTable, then renders.
 */
namespace TorvaTor
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.Document;
	
	/// <summary>
	/// Summary description for rptInvoice.
	/// </summary>
	public class rptInvoice : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// All of these control fields stay null until BindControls runs against a loaded layout.
		/// </summary>
		private PageHeader PageHeader = null;
		private Label Label25 = null;
		private GroupHeader GroupHeader1 = null;
		private Shape Shape1 = null;
		private Label Label3 = null;
		private Label Label2 = null;
		private Label Label1 = null;
		private Picture Picture1 = null;
		private TextBox TextBox1 = null;
		private Line Line1 = null;
		private TextBox TextBox2 = null;
		private Label Label4 = null;
		private TextBox txtDate = null;
		private TextBox txtDue = null;
		private TextBox txtInvoiceID = null;
		private Line Line10 = null;
		private TextBox TextBox5 = null;
		private GroupHeader GroupHeader2 = null;
		private Label Label5 = null;
		private Label Label6 = null;
		private Detail Detail = null;
		private SubReport SubReport1 = null;
		private TextBox Text = null;
		private TextBox Amount1 = null;
		private GroupFooter GroupFooter2 = null;
		private Shape Shape4 = null;
		private TextBox Amount2 = null;
		private Label Label18 = null;
		private GroupFooter GroupFooter1 = null;
		private Shape Shape2 = null;
		private Shape Shape3 = null;
		private Label Label7 = null;
		private Label Label8 = null;
		private Label Label9 = null;
		private Label Label10 = null;
		private Label Label11 = null;
		private Label Label12 = null;
		private Label Label13 = null;
		private Label Label14 = null;
		private Label Label15 = null;
		private Label Label16 = null;
		private Label Label17 = null;
		private TextBox TextBox4 = null;
		private TextBox CurrentAmountDue1 = null;
		private TextBox AmountDue301 = null;
		private TextBox AmountDue311 = null;
		private TextBox AmountDue01 = null;
		private TextBox AmountDue302 = null;
		private Line Line2 = null;
		private Line Line3 = null;
		private Line Line4 = null;
		private Line Line5 = null;
		private Line Line6 = null;
		private Line Line7 = null;
		private Label Label21 = null;
		private Line Line8 = null;
		private TextBox BillToAddress1 = null;
		private TextBox txtNote = null;
		private PageFooter PageFooter = null;
		private Label lblDate = null;

		/// <summary>
		/// Loads the embedded layout, binds the controls, then applies MyInit; MyInit would fail on
		/// null controls if it ran before BindControls.
		/// </summary>
		public rptInvoice()
		{
			//
			// Required for Windows Form Designer support
			//
			base.LoadLayout(this.GetType(), "TorvaTor.rptInvoice.rpx");
			BindControls();
			MyInit();
		}
		
		/// <summary>
		/// root is joined to the file name with no separator added, so it must end with one:
		/// "C:\reports\" gives "C:\reports\rptInvoice.rpx". If no file is found there, the embedded
		/// layout is used instead.
		/// </summary>
		public rptInvoice(string root) {
			string rptFile = root+"rptInvoice.rpx";
			if(System.IO.File.Exists(rptFile))
				base.LoadLayout(rptFile);
			else
				base.LoadLayout(this.GetType(), "TorvaTor.rptInvoice.rpx");
			BindControls();
			MyInit();
		}
		
		/// <summary>
		/// Sets the footer date once, when the report is constructed, not when it runs.
		/// </summary>
		private void MyInit() {
			lblDate.Text = DateTime.Now.ToShortDateString();
			// Both date boxes follow the current culture's short date pattern, so the same data
			// prints differently under different regional settings.
			string outform = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
			txtDate.OutputFormat = outform;
			txtDue.OutputFormat = outform;
			
			// Called with this report, null and false; the other reports here pass true in the
			// last argument.
			rptMatrix.InitReportHeaders(this, null , false);
		}
		
		/// <summary>
		/// If imageFileName is null or names no existing file, File.Exists returns false and
		/// Picture1 keeps whatever image the layout holds. The data table becomes the data source
		/// before the base Run renders it.
		/// </summary>
		public void Run(DataTable invoiceDetailTable, string imageFileName, string currency) 
		{
			if(System.IO.File.Exists(imageFileName))
				this.Picture1.Image = Image.FromFile(imageFileName);
			
			this.DataSource = invoiceDetailTable;
			
			this.Run();
		}

		/// <summary>
		/// Reloads the embedded layout and rebinds the controls but does not call MyInit, so the
		/// footer date, date formats and headers stay as the layout defines them.
		/// </summary>
		public void InitializeReport()
		{
			base.LoadLayout(this.GetType(), "TorvaTor.rptInvoice.rpx");
			BindControls();
		}

		/// <summary>
		/// Binds sections by name and controls by their index within each section. If the .rpx
		/// changes the order of controls, a cast here throws, or a field silently points at another
		/// control of the same type.
		/// </summary>
		private void BindControls()
		{
			this.PageHeader = (PageHeader)this.Sections["PageHeader"];
			this.GroupHeader1 = (GroupHeader)this.Sections["GroupHeader1"];
			this.GroupHeader2 = (GroupHeader)this.Sections["GroupHeader2"];
			this.Detail = (Detail)this.Sections["Detail"];
			this.GroupFooter2 = (GroupFooter)this.Sections["GroupFooter2"];
			this.GroupFooter1 = (GroupFooter)this.Sections["GroupFooter1"];
			this.PageFooter = (PageFooter)this.Sections["PageFooter"];
			this.Label25 = (Label)this.PageHeader.Controls[0];
			this.Shape1 = (Shape)this.GroupHeader1.Controls[0];
			this.Label3 = (Label)this.GroupHeader1.Controls[1];
			this.Label2 = (Label)this.GroupHeader1.Controls[2];
			this.Label1 = (Label)this.GroupHeader1.Controls[3];
			this.Picture1 = (Picture)this.GroupHeader1.Controls[4];
			this.TextBox1 = (TextBox)this.GroupHeader1.Controls[5];
			this.Line1 = (Line)this.GroupHeader1.Controls[6];
			this.TextBox2 = (TextBox)this.GroupHeader1.Controls[7];
			this.Label4 = (Label)this.GroupHeader1.Controls[8];
			this.txtDate = (TextBox)this.GroupHeader1.Controls[9];
			this.txtDue = (TextBox)this.GroupHeader1.Controls[10];
			this.txtInvoiceID = (TextBox)this.GroupHeader1.Controls[11];
			this.Line10 = (Line)this.GroupHeader1.Controls[12];
			this.TextBox5 = (TextBox)this.GroupHeader1.Controls[13];
			this.Label5 = (Label)this.GroupHeader2.Controls[0];
			this.Label6 = (Label)this.GroupHeader2.Controls[1];
			this.SubReport1 = (SubReport)this.Detail.Controls[0];
			this.Text = (TextBox)this.Detail.Controls[1];
			this.Amount1 = (TextBox)this.Detail.Controls[2];
			this.Shape4 = (Shape)this.GroupFooter2.Controls[0];
			this.Amount2 = (TextBox)this.GroupFooter2.Controls[1];
			this.Label18 = (Label)this.GroupFooter2.Controls[2];
			this.Shape2 = (Shape)this.GroupFooter1.Controls[0];
			this.Shape3 = (Shape)this.GroupFooter1.Controls[1];
			this.Label7 = (Label)this.GroupFooter1.Controls[2];
			this.Label8 = (Label)this.GroupFooter1.Controls[3];
			this.Label9 = (Label)this.GroupFooter1.Controls[4];
			this.Label10 = (Label)this.GroupFooter1.Controls[5];
			this.Label11 = (Label)this.GroupFooter1.Controls[6];
			this.Label12 = (Label)this.GroupFooter1.Controls[7];
			this.Label13 = (Label)this.GroupFooter1.Controls[8];
			this.Label14 = (Label)this.GroupFooter1.Controls[9];
			this.Label15 = (Label)this.GroupFooter1.Controls[10];
			this.Label16 = (Label)this.GroupFooter1.Controls[11];
			this.Label17 = (Label)this.GroupFooter1.Controls[12];
			this.TextBox4 = (TextBox)this.GroupFooter1.Controls[13];
			this.CurrentAmountDue1 = (TextBox)this.GroupFooter1.Controls[14];
			this.AmountDue301 = (TextBox)this.GroupFooter1.Controls[15];
			this.AmountDue311 = (TextBox)this.GroupFooter1.Controls[16];
			this.AmountDue01 = (TextBox)this.GroupFooter1.Controls[17];
			this.AmountDue302 = (TextBox)this.GroupFooter1.Controls[18];
			this.Line2 = (Line)this.GroupFooter1.Controls[19];
			this.Line3 = (Line)this.GroupFooter1.Controls[20];
			this.Line4 = (Line)this.GroupFooter1.Controls[21];
			this.Line5 = (Line)this.GroupFooter1.Controls[22];
			this.Line6 = (Line)this.GroupFooter1.Controls[23];
			this.Line7 = (Line)this.GroupFooter1.Controls[24];
			this.Label21 = (Label)this.GroupFooter1.Controls[25];
			this.Line8 = (Line)this.GroupFooter1.Controls[26];
			this.BillToAddress1 = (TextBox)this.GroupFooter1.Controls[27];
			this.txtNote = (TextBox)this.GroupFooter1.Controls[28];
			// lblDate must be bound here because MyInit writes to it right after this method.
			this.lblDate = (Label)this.PageFooter.Controls[0];
		}
	}
}
