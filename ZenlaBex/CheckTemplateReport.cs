/*
 * Wraps a one-section report of seven text boxes so callers can read and move each box and hide
 * two of them, which lets the printed layout be adjusted without editing the report file. Each X
 * or Y property converts between decimal and the float coordinates of the box's Location, changing
 * one coordinate and keeping the other. All of them rely on the constructor having run
 * InitializeReport, which binds the boxes.
 */
using DataDynamics.ActiveReports;

namespace ZenlaBex 
{
	/// <summary>
	/// Summary description for CheckTemplateReport.
	/// </summary>
	public class CheckTemplateReport : DataDynamics.ActiveReports.ActiveReport
	{
		public CheckTemplateReport()
		{
			InitializeReport();
			// Runs after InitializeReport, so the report already holds its loaded layout when it
			// is passed on.
			TorvaTor.rptMatrix.InitReportHeaders(this);
		}

        /// <summary>
        /// Write-only: there is no getter, so visibility can be set here but not read back through
        /// this property.
        /// </summary>
        public bool txtCheckNoVisible
        {
            set { txtCheckNo.Visible = value; }
        }

        public decimal txtCheckNoX
        {
            // The float coordinate is cast to decimal; a NaN or infinite coordinate would make
            // this cast throw OverflowException.
            get { return (decimal) txtCheckNo.Location.X; }
            // A new PointF replaces Location because a struct returned by a property cannot be
            // changed in place, and Y is carried over. For example, with Location (1.5, 2),
            // setting 3.25 gives (3.25, 2).
            set { txtCheckNo.Location = new System.Drawing.PointF((float) value, (float)txtCheckNo.Location.Y); }
        }

        public decimal txtCheckNoY
        {
            get { return (decimal)txtCheckNo.Location.Y; }
            // The decimal to float conversion keeps about seven significant digits, so 1.123456789
            // is stored as about 1.123457 and reads back as that rounded value.
            set { txtCheckNo.Location = new System.Drawing.PointF((float)txtCheckNo.Location.X, (float)value); }
        }

        public decimal txtDateX
        {
            get { return (decimal)txtDate.Location.X; }
            set { txtDate.Location = new System.Drawing.PointF((float)value, (float)txtDate.Location.Y); }
        }

        public decimal txtDateY
        {
            get { return (decimal)txtDate.Location.Y; }
            set { txtDate.Location = new System.Drawing.PointF((float)txtDate.Location.X, (float)value); }
        }

        public decimal txtToX
        {
            get { return (decimal)txtTo.Location.X; }
            set { txtTo.Location = new System.Drawing.PointF((float)value, (float)txtTo.Location.Y); }
        }

        public decimal txtToY
        {
            get { return (decimal)txtTo.Location.Y; }
            set { txtTo.Location = new System.Drawing.PointF((float)txtTo.Location.X, (float)value); }
        }

        /// <summary>
        /// Write-only like txtCheckNoVisible; only these two boxes can be hidden through this
        /// class.
        /// </summary>
        public bool txtAddressVisible
        {
            set { txtAddress.Visible = value; }
        }

        public decimal txtAddressX
        {
            get { return (decimal)txtAddress.Location.X; }
            set { txtAddress.Location = new System.Drawing.PointF((float)value, (float)txtAddress.Location.Y); }
        }

        public decimal txtAddressY
        {
            get { return (decimal)txtAddress.Location.Y; }
            set { txtAddress.Location = new System.Drawing.PointF((float)txtAddress.Location.X, (float)value); }
        }

        public decimal txtAmountX
        {
            get { return (decimal)txtAmount.Location.X; }
            set { txtAmount.Location = new System.Drawing.PointF((float)value, (float)txtAmount.Location.Y); }
        }

        public decimal txtAmountY
        {
            get { return (decimal)txtAmount.Location.Y; }
            set { txtAmount.Location = new System.Drawing.PointF((float)txtAmount.Location.X, (float)value); }
        }

        public decimal txtWrittenAmountX
        {
            get { return (decimal)txtWrittenAmount.Location.X; }
            set { txtWrittenAmount.Location = new System.Drawing.PointF((float)value, (float)txtWrittenAmount.Location.Y); }
        }

        public decimal txtWrittenAmountY
        {
            get { return (decimal)txtWrittenAmount.Location.Y; }
            set { txtWrittenAmount.Location = new System.Drawing.PointF((float)txtWrittenAmount.Location.X, (float)value); }
        }

        public decimal txtItemizationX
        {
            get { return (decimal)txtItemization.Location.X; }
            set { txtItemization.Location = new System.Drawing.PointF((float)value, (float)txtItemization.Location.Y); }
        }

        public decimal txtItemizationY
        {
            get { return (decimal)txtItemization.Location.Y; }
            set { txtItemization.Location = new System.Drawing.PointF((float)txtItemization.Location.X, (float)value); }
        }

        #region ActiveReports Designer generated code
        private Detail Detail = null;
        private DataDynamics.ActiveReports.TextBox txtCheckNo = null;
        private DataDynamics.ActiveReports.TextBox txtDate = null;
        private DataDynamics.ActiveReports.TextBox txtTo = null;
        private DataDynamics.ActiveReports.TextBox txtAddress = null;
        private DataDynamics.ActiveReports.TextBox txtAmount = null;
        private DataDynamics.ActiveReports.TextBox txtWrittenAmount = null;
        private DataDynamics.ActiveReports.TextBox txtItemization = null;
        public void InitializeReport() {
            // Loads the layout from the embedded resource with this name; the single Detail
            // section must exist in it.
            this.LoadLayout(this.GetType(), "ZenlaBex.CheckTemplateReport.rpx");
            this.Detail = ((Detail)(this.Sections["Detail"]));
            // Boxes are bound by their index in Detail, so the order of controls in the layout
            // must match these seven indexes. A different order swaps which box each property
            // moves.
            this.txtCheckNo = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
            this.txtDate = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
            this.txtTo = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[2]));
            this.txtAddress = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[3]));
            this.txtAmount = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[4]));
            this.txtWrittenAmount = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[5]));
            this.txtItemization = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[6]));
        }
        #endregion
    }
}
