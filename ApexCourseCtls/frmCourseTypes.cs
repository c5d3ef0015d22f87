/*
 * Shows an editable list of course types. ShowDialog reads the current user's write/create/delete
 * permission over a short-lived connection. It then hands the inherited list dialog the connection
 * string, the CourseTypes list, delete, update, insert and delete-test methods as delegates, a
 * background colour and that permission.
 */
using System.Windows.Forms;
using PrisaTia;
using QuaroTo;
using WelleFen;
using System.Drawing;
using WellaRia;

namespace ApexCourseCtls
{
    public class frmCourseTypes : frmListItems
    {
        private System.ComponentModel.IContainer components = null;

        public frmCourseTypes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The permission is read first because base.ShowDialog takes it as its last argument.
        /// </summary>
        public void ShowDialog(IWin32Window owner, Global global)
        {
            WriteCreateDeleteEnum iWCD;
            // The using block closes this connection as soon as the permission is read. The base
            // dialog gets only the connection string.
            using (System.Data.SqlClient.SqlConnection cnWCD = global.OpenConnection())
            {
                iWCD = Permissions.GetPermissionOnObjectForCurrentUser(cnWCD, PermissionObjectWCDEnum.CourseTypes);
            }
            base.ShowDialog(owner, global.ConnectionString,
                new SqlConnectionReturnIListItemsDelegate(CourseTypes.List),
                new SqlConnectionIntNullableIntDelegate(CourseTypes.Delete),
                new SqlTransactionIntStringDelegate(CourseTypes.Update),
                new SqlTransactionStringReturnIntDelegate(CourseTypes.Insert),
                new SqlConnectionIntReturnStringDelegate(CourseTypes.DeleteTest),
                Color.LavenderBlush, "", iWCD);
        }

        /// <summary> 
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // This call runs whether disposing is true or false, so the inherited form always gets
            // to release its own resources.
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード
        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(368, 280);
            this.btnOK.Visible = true;
            // 
            // ctlGrid
            // 
            this.ctlGrid.Caption = "";
            this.ctlGrid.Size = new System.Drawing.Size(456, 296);
            this.ctlGrid.Visible = true;
            // 
            // frmCourseTypes
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(474, 311);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnOK,
            this.ctlGrid});
            this.Name = "frmCourseTypes";
            this.Text = "Course Types";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
