/*
 * Base dialog with an employee picker and Preview and Cancel buttons. ShowDialog stores the global
 * object, loads the picker and shows the form modally. Preview runs
 * VerifyEmployeeSelectionAndOpenReport, which stops on a null employee and otherwise calls the
 * virtual report method. The controls are protected so that subclass designer code can move them
 * and attach handlers to them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using QuaroTo;
using PrisaTia;
using WelleFen;
using WellaRia;

namespace ZenlaBex
{
	/// <summary>
	/// Base dialog for single-employee reports. Subclasses run their report by overriding
	/// OpenReportAfterVerifyingEmployeeSelection.
	/// </summary>
	public class frmFilterEmployee : System.Windows.Forms.Form
	{
        protected System.Windows.Forms.Button btnClose;
        protected System.Windows.Forms.Button btnPreview;
        protected SelriVel.ctlSelectPerson ctlEmployeeID;
        protected System.Windows.Forms.Label label3;

        /// <summary>
        /// Set by ShowDialog. Subclass handlers and report code read it, so it is null before the
        /// dialog is shown.
        /// </summary>
        protected QuaroTo.Global m_oGlobal;

        private System.ComponentModel.Container components = null;

        public frmFilterEmployee()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Terminated employees are excluded from the list. employeeID is passed on to the list to
        /// preselect an employee.
        /// </summary>
        protected virtual void ShowDialog(IWin32Window owner, QuaroTo.Global global, NullableInt employeeID)
        {
            // This is stored before Requery, so that subclass handlers raised while the picker
            // loads, such as a first-load event, can already use m_oGlobal.
            m_oGlobal = global;
            ctlEmployeeID.Init(global, true);
            ctlEmployeeID.Requery(employeeID, SelectPersonOptionEnum.Default);

            // Show this form.
            base.ShowDialog(owner);
        }

        /// <summary>
        /// Hidden from designer serialisation so that the designer writes no value for this
        /// get-only property.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(false)]
        public NullableInt EmployeeID
        {
            get
            {
                // Read live from the picker each time. It is null whenever no employee is chosen.
                return ctlEmployeeID.SelectedID;
            }
        }

        private void btnPreview_Click(object sender, System.EventArgs e)
        {
            VerifyEmployeeSelectionAndOpenReport();
        }

        /// <summary>
        /// With no employee selected, a message is shown and the dialog stays open. Only a selected
        /// employee reaches the override.
        /// </summary>
        protected virtual void VerifyEmployeeSelectionAndOpenReport()
        {
            if (EmployeeID.IsNull) {
                StandardMsgs.Inform(this, "You must select an employee.", "Select Employee");
                return;
            }

            OpenReportAfterVerifyingEmployeeSelection();
        }

        /// <summary>
        /// Empty here, so Preview on the base form does nothing after validation.
        /// </summary>
        protected virtual void OpenReportAfterVerifyingEmployeeSelection()
        {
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
        private void InitializeComponent()
        {
            this.btnClose = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnClose.Location = new System.Drawing.Point(176, 40);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(96, 24);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Cancel";
            // 
            // btnPreview
            // 
            this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPreview.Location = new System.Drawing.Point(72, 40);
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.Size = new System.Drawing.Size(96, 24);
            this.btnPreview.TabIndex = 2;
            this.btnPreview.Text = "&Preview...";
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // ctlEmployeeID
            // 
            this.ctlEmployeeID.Location = new System.Drawing.Point(72, 8);
            this.ctlEmployeeID.Name = "ctlEmployeeID";
            this.ctlEmployeeID.Size = new System.Drawing.Size(200, 22);
            this.ctlEmployeeID.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 22);
            this.label3.TabIndex = 0;
            this.label3.Text = "Employee";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmFilterEmployee
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(282, 69);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnClose,
                                                                          this.btnPreview,
                                                                          this.ctlEmployeeID,
                                                                          this.label3});
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFilterEmployee";
            this.ShowInTaskbar = false;
            this.Text = "Filter ";
            this.ResumeLayout(false);

        }
        #endregion
	}
}
