/*
 * Lets the user filter the log of reminder e-mails by period, recipient text, message text and
 * sort order, then shows the matching rows as a matrix report. The static ShowDialog checks the
 * server version and the read permission, then MyShowDialog copies the saved recipient, message
 * and sort choices from the user settings into the controls and shows the form modally. Preview
 * writes the choices back, queries ReminderEmails.ListAsTable, builds a one-line description of
 * the filter, closes this dialog and opens a report viewer. m_oGlobal is set in MyShowDialog and
 * read by the Preview handler, so the form must be opened through the static ShowDialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using QuaroTo;
using WelleFen;
using WellaRia;
using TorvaTor;
using PrisaTia;

namespace ZenlaBex
{
	public class frmFilterEmailLog : System.Windows.Forms.Form
    {
        private ctlFilterList ctlPeriod;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radRecipientsAll;
        private System.Windows.Forms.RadioButton radRecipientsLike;
        private System.Windows.Forms.TextBox txtRecipient;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.RadioButton radMessagesLike;
        private System.Windows.Forms.RadioButton radMessagesAll;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboSortBy;
        /// <summary>
        /// Set by MyShowDialog and used by btnPreview_Click for the settings, the connection and
        /// the viewer. It is null until then.
        /// </summary>
        private QuaroTo.Global m_oGlobal;

        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Only builds the controls with their designer defaults. Callers go through the static
        /// ShowDialog, which fills them.
        /// </summary>
        public frmFilterEmailLog()
		{
			InitializeComponent();
		}
        /// <summary>
        /// Checks the server version and the user's read permission on the e-mail log before any
        /// form is built. Without permission it throws FriendlyException, so no dialog is shown.
        /// </summary>
        public static void ShowDialog(IWin32Window owner, QuaroTo.Global global)
        {
            bool hasPermissionToListEmailLog;
            using (SqlConnection conn = global.OpenConnection())
            {
                Company.InsureServerVersionThrowError(conn, 86);
                hasPermissionToListEmailLog = Permissions.GetPermissionOnObjectForCurrentUser(conn, PermissionObjectREnum.ReminderEmailLog);
            }
            if (!hasPermissionToListEmailLog) {
                throw new FriendlyException("You lack read permission on the log of reminder e-mails.");
            }

            // The using disposes the form once the modal MyShowDialog returns, whether or not a
            // report was opened.
            using (frmFilterEmailLog frm = new frmFilterEmailLog())
            {
                frm.MyShowDialog(owner, global);
            }
        }
        /// <summary>
        /// The controls are filled before ShowDialog(owner) because that call blocks until the form
        /// closes.
        /// </summary>
        private void MyShowDialog(IWin32Window owner, QuaroTo.Global global)
        {
            // Sets a default first, so the first sort option stays selected when the saved value
            // is out of range.
            cboSortBy.SelectedIndex = 0;

            m_oGlobal = global;
            EmailLogFilter filter = global.UserSettings.EmailLogFilter;
            string msg = filter.Message;
            string recip = filter.Recipient;
            int sort = (int)filter.SortBy;

            // The saved value is cast from an enum and may fall outside the four list items. Only
            // an index that exists is applied.
            if (sort >= 0 && sort < cboSortBy.Items.Count)
                cboSortBy.SelectedIndex = sort;

            txtMessage.Text = msg;
            txtRecipient.Text = recip;

            // An empty saved string means "all". Any other text selects the "like" option and
            // fills its box.
            radMessagesAll.Checked = (msg.Length == 0);
            // The designer starts "all" checked and the text box disabled. When msg is not empty,
            // the "like" button changes to checked, its CheckedChanged handler runs and the box is
            // enabled. When msg is empty nothing changes and the box stays disabled.
            radMessagesLike.Checked = (msg.Length > 0);

            radRecipientsAll.Checked = (recip.Length == 0);
            radRecipientsLike.Checked = (recip.Length > 0);

            // The period always starts at all time and is not restored from the saved settings.
            ctlPeriod.Init(global, new SelectedPeriodStandard(PeriodOptionEnum.Everything));

            // Show this form.
            ShowDialog(owner);
        }


        /// <summary>
        /// The choices are written back into the user settings before the query runs, so they are
        /// kept even when the report comes out empty.
        /// </summary>
        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            EmailLogFilter filter = m_oGlobal.UserSettings.EmailLogFilter;

            DateTime start;
            DateTime stop;
            // The period is read from ctlPeriod and passed only to the query. It is not stored in
            // filter.
            ctlPeriod.GetPeriod(out start, out stop);

            // Choosing "all" stores an empty string, which is how MyShowDialog recognises "all"
            // next time.
            filter.Recipient = radRecipientsAll.Checked ? "" : txtRecipient.Text;
            filter.Message = radMessagesAll.Checked ? "" : txtMessage.Text;
            // SelectedIndex is cast straight to the enum, so the order of the items in cboSortBy
            // must match the enum order.
            filter.SortBy = (ReminderEmailListSortEnum)cboSortBy.SelectedIndex;

            DataTable tbl;
            using (SqlConnection conn = m_oGlobal.OpenConnection())
            {
                // The connection is disposed as soon as the table is filled. The report and the
                // description below work only on tbl and filter.
                tbl = ReminderEmails.ListAsTable(conn, start, stop, 
                    filter.Recipient, filter.Message, filter.SortBy);
            }
            // On an empty result the dialog stays open so the criteria can be changed. The
            // settings were already written above.
            if (tbl.Rows.Count == 0)
            {
                StandardMsgs.Inform(this, "No history met your criteria.", "Empty Report");
                return;
            }

            string reportTitle = "Log of E-mailed Reminders";

            // Every part gets a leading ';' and the first one is stripped afterwards. For example,
            // recipient "ab" and message "due" with no period text give "Recipient like ab;Message
            // like due".
            string filterString;
            filterString = "";
            if (filter.Recipient.Length > 0)
                filterString = ";Recipient like " + filter.Recipient;
            if (filter.Message.Length > 0)
                filterString += ";Message like " + filter.Message;
            // A period text adds a part only when it is not empty. For example, recipient "" and
            // message "" with period text "X" give "X".
            string filterPeriod = ctlPeriod.GetPeriodText(true);
            if (filterPeriod.Length > 0)
                filterString += ";" + filterPeriod;
            if (filterString.Length > 0)
                filterString = filterString.Substring(1); // Remove leading semi-colon.
            else
                filterString = "All E-mails";

            rptMatrix matrixReport = new rptMatrix();
            // The report is run here, before the viewer is created, and the viewer receives the
            // report that has already been run.
            matrixReport.Run(tbl.DefaultView, reportTitle, filterString);
            // This dialog closes before the viewer opens. The viewer is parented to the owner's
            // MDI parent, not to this form.
            this.Close();
            // The owner is the window passed to ShowDialog(owner). Its MDI parent hosts the
            // viewer, because this dialog is closing.
            System.Windows.Forms.Form parentMDIForm = WindowUtilities.GetMDIParent(base.Owner);
            frmReportViewer f = new frmReportViewer();
            f.Show(parentMDIForm, m_oGlobal, matrixReport);
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// The "all" buttons start checked and the text boxes disabled, which MyShowDialog and the
        /// CheckedChanged handlers depend on. The order of the four cboSortBy items is the order
        /// used by the enum cast in btnPreview_Click.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFilterEmailLog));
            this.ctlPeriod = new ZenlaBex.ctlFilterList();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.txtRecipient = new System.Windows.Forms.TextBox();
            this.radRecipientsLike = new System.Windows.Forms.RadioButton();
            this.radRecipientsAll = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.radMessagesLike = new System.Windows.Forms.RadioButton();
            this.radMessagesAll = new System.Windows.Forms.RadioButton();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cboSortBy = new System.Windows.Forms.ComboBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "List e-mails for all dates";
            this.ctlPeriod.LabelPayroll = "List e-mails for payroll including";
            this.ctlPeriod.LabelPeriod = "List e-mails for";
            this.ctlPeriod.LabelRange = "List e-mails between";
            this.ctlPeriod.Location = new System.Drawing.Point(8, 8);
            this.ctlPeriod.Name = "ctlPeriod";
            this.ctlPeriod.Size = new System.Drawing.Size(392, 128);
            this.ctlPeriod.TabIndex = 0;
            this.ctlPeriod.Title = "List e-mails between...";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.txtRecipient,
                                                                                    this.radRecipientsLike,
                                                                                    this.radRecipientsAll});
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(8, 144);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(392, 80);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Filter by recipient";
            // 
            // txtRecipient
            // 
            this.txtRecipient.Enabled = false;
            this.txtRecipient.Location = new System.Drawing.Point(168, 48);
            this.txtRecipient.Name = "txtRecipient";
            this.txtRecipient.Size = new System.Drawing.Size(216, 20);
            this.txtRecipient.TabIndex = 2;
            this.txtRecipient.Text = "";
            // 
            // radRecipientsLike
            // 
            this.radRecipientsLike.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radRecipientsLike.Location = new System.Drawing.Point(8, 48);
            this.radRecipientsLike.Name = "radRecipientsLike";
            this.radRecipientsLike.Size = new System.Drawing.Size(160, 24);
            this.radRecipientsLike.TabIndex = 1;
            this.radRecipientsLike.Text = "Only include recipients like";
            this.radRecipientsLike.CheckedChanged += new System.EventHandler(this.radRecipientsLike_CheckedChanged);
            // 
            // radRecipientsAll
            // 
            this.radRecipientsAll.Checked = true;
            this.radRecipientsAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radRecipientsAll.Location = new System.Drawing.Point(8, 24);
            this.radRecipientsAll.Name = "radRecipientsAll";
            this.radRecipientsAll.Size = new System.Drawing.Size(160, 24);
            this.radRecipientsAll.TabIndex = 0;
            this.radRecipientsAll.TabStop = true;
            this.radRecipientsAll.Text = "Include all recipients";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.txtMessage,
                                                                                    this.radMessagesLike,
                                                                                    this.radMessagesAll});
            this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox2.Location = new System.Drawing.Point(8, 232);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(392, 80);
            this.groupBox2.TabIndex = 30;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Filter by message";
            // 
            // txtMessage
            // 
            this.txtMessage.Enabled = false;
            this.txtMessage.Location = new System.Drawing.Point(168, 48);
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.Size = new System.Drawing.Size(216, 20);
            this.txtMessage.TabIndex = 2;
            this.txtMessage.Text = "";
            // 
            // radMessagesLike
            // 
            this.radMessagesLike.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radMessagesLike.Location = new System.Drawing.Point(8, 48);
            this.radMessagesLike.Name = "radMessagesLike";
            this.radMessagesLike.Size = new System.Drawing.Size(160, 24);
            this.radMessagesLike.TabIndex = 1;
            this.radMessagesLike.Text = "Only include messages like";
            this.radMessagesLike.CheckedChanged += new System.EventHandler(this.radMessagesLike_CheckedChanged);
            // 
            // radMessagesAll
            // 
            this.radMessagesAll.Checked = true;
            this.radMessagesAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.radMessagesAll.Location = new System.Drawing.Point(8, 24);
            this.radMessagesAll.Name = "radMessagesAll";
            this.radMessagesAll.Size = new System.Drawing.Size(160, 24);
            this.radMessagesAll.TabIndex = 0;
            this.radMessagesAll.TabStop = true;
            this.radMessagesAll.Text = "Include all messages";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(304, 320);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 24);
            this.btnCancel.TabIndex = 50;
            this.btnCancel.Text = "&Close";
            // 
            // btnPreview
            // 
            this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPreview.Location = new System.Drawing.Point(200, 320);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(96, 24);
            this.btnPreview.TabIndex = 40;
            this.btnPreview.Text = "&Preview";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 320);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 21);
            this.label1.TabIndex = 32;
            this.label1.Text = "Sort by";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboSortBy
            // 
            this.cboSortBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSortBy.Items.AddRange(new object[] {
                                                           "Recipient",
                                                           "Recipient DESC",
                                                           "Sent",
                                                           "Sent DESC"});
            this.cboSortBy.Location = new System.Drawing.Point(48, 320);
            this.cboSortBy.Name = "cboSortBy";
            this.cboSortBy.Size = new System.Drawing.Size(136, 21);
            this.cboSortBy.TabIndex = 34;
            // 
            // frmFilterEmailLog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(408, 352);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.cboSortBy,
                                                                          this.label1,
                                                                          this.btnPreview,
                                                                          this.btnCancel,
                                                                          this.groupBox2,
                                                                          this.groupBox1,
                                                                          this.ctlPeriod});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilterEmailLog";
            this.ShowInTaskbar = false;
            this.Text = "Log of E-mailed Reminders";
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The text box can be edited only while "like" is checked. The designer starts it
        /// disabled.
        /// </summary>
        private void radRecipientsLike_CheckedChanged(object sender, System.EventArgs e)
        {
            txtRecipient.Enabled = radRecipientsLike.Checked;
        }

        /// <summary>
        /// Same rule as for the recipient box: txtMessage is editable only while "like messages" is
        /// checked.
        /// </summary>
        private void radMessagesLike_CheckedChanged(object sender, System.EventArgs e)
        {
            txtMessage.Enabled = radMessagesLike.Checked;
        }

	}
}
