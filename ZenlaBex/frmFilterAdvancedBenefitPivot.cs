/*
 * Shows a dialog where the user picks a column grouping, a row grouping, an aggregation function
 * and a data field for a pivot of employee benefit enrollment as of a date, on top of the base
 * dialog's employee filter. ShowDialog checks the server version, fills the four drop-downs from
 * enums, preselects the choices saved in the user's BenefitPivotReportSettings and then hands the
 * saved filter to the base dialog. OpenReport is called by the base. It writes the choices back
 * into those same settings, runs the pivot for the filtered batch, closes this dialog and opens
 * the result as a matrix report in a viewer.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;

namespace ZenlaBex
{
	/// <summary>
	/// Summary description for frmFilterAdvancedBenefitPivot.
	/// </summary>
	public class frmFilterAdvancedBenefitPivot : frmFilterAdvanced
	{
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private PrisaTia.ctlAxDateTimePicker ctlAxDateTimePicker1;
        private ComboBox cboX;
        private ComboBox cboY;
        private ComboBox cboFn;
        private Label label5;
        private ComboBox cboData;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmFilterAdvancedBenefitPivot()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills and preselects every drop-down before calling the base ShowDialog, which shows the
		/// form with the saved filter.
		/// </summary>
		public void
		ShowDialog(
			IWin32Window		owner,
			Global				global)
		{
			// This connection is opened only for the version check and is disposed at once, before
			// any control is filled.
			using (SqlConnection cn = global.OpenConnection())
			{
				Company.InsureServerVersionThrowError(cn, 85);
			}

			// The axis values are copied into an ArrayList and sorted, so both grouping lists
			// present them in ascending enum order.
			ArrayList keys = new ArrayList();
			keys.AddRange(Enum.GetValues(typeof(EmployeeBenefitReportAxisEnum)));
			keys.Sort();

			ListItem

			item;

			ListItem

			dft;

			ListItem

			dfd;

			BenefitPivotReportSettings settings = global.UserSettings.BenefitPivotReportSettings;
    		int count = 0;

			// row and column drop-downs
			foreach (EmployeeBenefitReportAxisEnum key in keys)
			{
				item = new ListItem(
					StringUtilities.FormatObjectName(StringUtilities.FormatObjectName(key.ToString())),
					(int)key);
				// The same ListItem object goes into both lists, so cboX and cboY offer identical
				// entries at identical indexes.
				cboX.Items.Add(		item);
				cboY.Items.Add(		item);

				// Index 0 is selected first and is overwritten later if the saved setting matches,
				// so an unmatched saved value falls back to the first item. For example, with
				// three axes and a saved ColumnGrouping equal to the second, SelectedIndex goes to
				// 0, then to 1, and stays at 1.
				if (count == 0 || settings.ColumnGrouping == key)
				{
					cboX.SelectedIndex	= count;
				}

				if (count == 0 || settings.RowGrouping == key)
				{
					cboY.SelectedIndex	= count;
				}

				++count;
			}

			// count must restart because it is the index of the item being added to the current
			// drop-down.
			count = 0;

			// aggregation function drop-down
			foreach (EmployeeBenefitFunctionEnum key in Enum.GetValues(typeof(EmployeeBenefitFunctionEnum)))
			{
				dft = new ListItem(
					StringUtilities.FormatObjectName(StringUtilities.FormatObjectName(key.ToString())),
					(int)key);
				cboFn.Items.Add(	dft);

				if (count == 0 || settings.Function == key)
				{
					cboFn.SelectedIndex	= count;
				}

				++count;
			}

			count = 0;

			// data drop-down
			foreach (EmployeeBenefitDataEnum key in Enum.GetValues(typeof(EmployeeBenefitDataEnum)))
			{
				dfd = new ListItem(
					StringUtilities.FormatObjectName(key.ToString()),
					(int)key);
				cboData.Items.Add(	dfd);

				if (count == 0 || settings.Data == key)
				{
					cboData.SelectedIndex	= count;
				}

				++count;
			}

			// This call is needed here because SelectionChangeCommitted fires only on user
			// changes, not on the SelectedIndex assignments above. Without it, the Data list would
			// not reflect the preselected function.
			EnableDisableData();

            base.ShowDialog(owner, global, settings.Filter);
		}

        private void cboFn_SelectionChangeCommitted(object sender, EventArgs e)
        {
            EnableDisableData();
        }

        /// <summary>
        /// Disables the Data list only for Count, the one function whose heading ignores the data
        /// choice. SelectedItem is cast without a check, so cboFn must have a selection, which
        /// ShowDialog provides whenever the function enum has values.
        /// </summary>
        private void EnableDisableData()
        {
            IListItem f = (IListItem)cboFn.SelectedItem;
            EmployeeBenefitFunctionEnum fn = (EmployeeBenefitFunctionEnum)f.Key;
            cboData.Enabled = (fn != EmployeeBenefitFunctionEnum.Count);
        }

        /// <summary>
        /// The choices are saved before the query runs, so they persist even when the report is
        /// empty. Data is saved even while its list is disabled.
        /// </summary>
        protected override void OpenReport()
        {
            BenefitPivotReportSettings settings = m_oGlobal.UserSettings.BenefitPivotReportSettings;

            IListItem f = (IListItem)cboFn.SelectedItem;
            IListItem d = (IListItem)cboData.SelectedItem;

            settings.ColumnGrouping = (EmployeeBenefitReportAxisEnum)((IListItem)cboX.SelectedItem).Key;
            settings.RowGrouping    = (EmployeeBenefitReportAxisEnum)((IListItem)cboY.SelectedItem).Key;
            settings.Function       = (EmployeeBenefitFunctionEnum)f.Key;
            settings.Data           = (EmployeeBenefitDataEnum)d.Key;
            settings.Filter         = m_oCriteria;

            // .Date drops the time of day, so only the calendar day reaches the pivot.
            DateTime date = ctlAxDateTimePicker1.Value.Date;
            bool authorized;
            DataTable table;
            string description;

            // build report
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                // The batch built from the filter criteria and the pivot query use this one
                // connection.
                Int32 batch = m_oCriteria.Batch(cn);
                table = EmployeeBenefits.Pivot(
                    cn,
                    settings.ColumnGrouping,
                    settings.RowGrouping,
                    settings.Function,
                    settings.Data,
                    date,
                    batch,
                    out authorized);
                description = m_oCriteria.GetDescriptions(cn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
            }

            // let the screen refresh
            Application.DoEvents();

            // display result
            if (table.Rows.Count == 0)
            {
                // The authorized flag tells the two empty cases apart: true means nothing matched,
                // and false means permission was lacking.
                StandardMsgs.Inform(
                    this,
                    authorized
                    ? "No one matched your criteria."
                    : "You lack permission to see benefit enrollment.",
                    "Empty Report");
            }
            else
            {
                string heading;

                // Count gets a fixed heading, while any other function joins the two display texts
                // as "<function> of <data>".
                if (settings.Function == EmployeeBenefitFunctionEnum.Count)
                {
                    heading = "Count of Participants";
                }
                else
                {
                    heading = f.Text + " of " + d.Text;
                }

                rptMatrix report = new rptMatrix();
                report.Run(table.DefaultView, heading, description);

                // The viewer's owner is the MDI parent of this dialog's Owner and is looked up
                // before Close.
                Form owner = WindowUtilities.GetMDIParent(Owner);

                frmReportViewer viewer = new frmReportViewer();
                this.Close();
                viewer.Show(owner, m_oGlobal, report);

                // A partial result still opens, and the warning follows the viewer.
                if (!authorized)
                {
                    StandardMsgs.Warn(
                        "This report may be incomplete because you lack permission to see everyone's benefit enrollment.",
                        "Incomplete Report");
                }
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// InitializeComponent never assigns components, so in this form only the base cleanup
			// does any work.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cboX = new System.Windows.Forms.ComboBox();
            this.ctlAxDateTimePicker1 = new PrisaTia.ctlAxDateTimePicker();
            this.cboY = new System.Windows.Forms.ComboBox();
            this.cboFn = new System.Windows.Forms.ComboBox();
            this.cboData = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(336, 176);
            this.btnCancel.TabIndex = 100;
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(336, 144);
            this.btnPreview.TabIndex = 90;
            this.btnPreview.Visible = true;
            // 
            // ctlFilter1
            // 
            this.ctlFilter1.Visible = true;
            // 
            // labelInclude0
            // 
            this.labelInclude0.Visible = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 21);
            this.label1.TabIndex = 30;
            this.label1.Text = "Column grouping";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 112);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 21);
            this.label2.TabIndex = 50;
            this.label2.Text = "Row grouping";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 176);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 21);
            this.label3.TabIndex = 70;
            this.label3.Text = "Aggregation";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(0, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(136, 20);
            this.label4.TabIndex = 10;
            this.label4.Text = "Enrolled in benefit as of";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cboX
            // 
            this.cboX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboX.Location = new System.Drawing.Point(104, 80);
            this.cboX.Name = "cboX";
            this.cboX.Size = new System.Drawing.Size(121, 21);
            this.cboX.TabIndex = 40;
            // 
            // ctlAxDateTimePicker1
            // 
            this.ctlAxDateTimePicker1.Checked = true;
            this.ctlAxDateTimePicker1.Date = new System.DateTime(2007, 11, 6, 22, 58, 19, 697);
            this.ctlAxDateTimePicker1.Format = "";
            this.ctlAxDateTimePicker1.Location = new System.Drawing.Point(136, 40);
            this.ctlAxDateTimePicker1.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.ctlAxDateTimePicker1.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.ctlAxDateTimePicker1.Name = "ctlAxDateTimePicker1";
            this.ctlAxDateTimePicker1.ShowCheckbox = false;
            this.ctlAxDateTimePicker1.Size = new System.Drawing.Size(88, 20);
            this.ctlAxDateTimePicker1.TabIndex = 20;
            // 
            // cboY
            // 
            this.cboY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboY.Location = new System.Drawing.Point(104, 112);
            this.cboY.Name = "cboY";
            this.cboY.Size = new System.Drawing.Size(121, 21);
            this.cboY.TabIndex = 60;
            // 
            // cboFn
            // 
            this.cboFn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFn.Location = new System.Drawing.Point(104, 176);
            this.cboFn.Name = "cboFn";
            this.cboFn.Size = new System.Drawing.Size(121, 21);
            this.cboFn.TabIndex = 80;
            this.cboFn.SelectionChangeCommitted += new System.EventHandler(this.cboFn_SelectionChangeCommitted);
            // 
            // cboData
            // 
            this.cboData.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboData.Location = new System.Drawing.Point(104, 144);
            this.cboData.Name = "cboData";
            this.cboData.Size = new System.Drawing.Size(121, 21);
            this.cboData.TabIndex = 66;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 144);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(96, 21);
            this.label5.TabIndex = 65;
            this.label5.Text = "Data";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmFilterAdvancedBenefitPivot
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(442, 208);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.ctlFilter1,
            this.labelInclude0,
            this.btnPreview,
            this.btnCancel,
            this.label5,
            this.cboData,
            this.cboFn,
            this.cboY,
            this.ctlAxDateTimePicker1,
            this.cboX,
            this.label4,
            this.label3,
            this.label2,
            this.label1});
            this.Name = "frmFilterAdvancedBenefitPivot";
            this.Text = "Employee Benefits Pivot Table";
            this.ResumeLayout(false);

		}
        #endregion
    }
}
