/*
 * Shows a list-editing dialog for employee review rating choices. ShowDialog first gets the
 * current user's permission on review ratings from WellaRia.Permissions and applies it to ctlGrid.
 * It then passes the base frmListItems dialog the connection string, a lavender-blush background
 * colour, and the WellaRia.EmployeeReviewRatings list, delete, update and insert methods as
 * delegates.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Xml.XPath;
using WelleFen;

namespace ObveMex
{
    /// <summary>
    /// Summary description for frmEmployeeReviewRatings.
    /// </summary>
    public class frmEmployeeReviewRatings : PrisaTia.frmListItems
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmEmployeeReviewRatings()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }

        public void ShowDialog(IWin32Window owner, QuaroTo.Global global)
        {
            WelleFen.WriteCreateDeleteEnum permission;
            // The connection is opened only for the permission lookup and is closed by the using
            // block before the dialog opens, so the base dialog receives the connection string
            // rather than an open connection.
            using (SqlConnection conn = global.OpenConnection())
            {
                permission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(conn, WellaRia.PermissionObjectWCDEnum.ReviewRatings);
            }
            // The permission is applied to the grid before base.ShowDialog is called, so it is
            // already in place when the dialog receives its data delegates.
            ctlGrid.SetPermission(permission);

            base.ShowDialog(owner, global.ConnectionString,
                new WelleFen.SqlConnectionReturnIListItemsDelegate(WellaRia.EmployeeReviewRatings.List),
                new WelleFen.SqlConnectionIntDelegate(WellaRia.EmployeeReviewRatings.Delete),
                new WelleFen.SqlTransactionIntStringDelegate(WellaRia.EmployeeReviewRatings.Update),
                new WelleFen.SqlTransactionStringReturnIntDelegate(WellaRia.EmployeeReviewRatings.Insert),
                Color.LavenderBlush);
        }

        #region " Windows Form Designer generated code "
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only when disposing is true; base.Dispose runs in either
            // case.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Visible = true;
            // 
            // ctlGrid
            // 
            this.ctlGrid.Caption = "";
            this.ctlGrid.Visible = true;
            // 
            // frmEmployeeReviewRatings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(466, 311);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnOK,
                                                                          this.ctlGrid});
            this.Name = "frmEmployeeReviewRatings";
            this.Text = "Employee Review Rating Choices";
            this.ResumeLayout(false);

        }
        #endregion

    }
}
