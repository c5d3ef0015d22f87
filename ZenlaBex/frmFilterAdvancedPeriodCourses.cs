/*
 * Provides a filter dialog that adds a choice between course types and individual courses to the
 * period filter, plus a column-layout callback for matrix reports. ShowDialog loads both
 * checklists and resets the expiry date, then passes control to the base ShowDialog. The combo
 * selection decides which checklist is visible. It also decides which checklist
 * SetCoursesFilterAndListCourses turns into a batch on the caller's filter.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using SelriVel;
using WellaRia;
using QuaroTo;
using TorvaTor;

namespace ZenlaBex
{
	public class frmFilterAdvancedPeriodCourses : ZenlaBex.frmFilterAdvancedPeriod
	{
		protected ctlCheckCourseTypes chkCourseTypes;
		private System.ComponentModel.Container components = null;
		protected System.Windows.Forms.DateTimePicker dtpExpired;
		private System.Windows.Forms.Label label2;
		protected System.Windows.Forms.ComboBox cboInclude;
        protected ctlCheckCourses chkCourses;
        protected System.Windows.Forms.Panel pnlCourses;

		public frmFilterAdvancedPeriodCourses()
		{
			InitializeComponent();
			// Index 0 (course types) matches the designer's hidden chkCourses. Setting it raises
			// cboInclude_SelectedIndexChanged, so visibility starts consistent.
			cboInclude.SelectedIndex=0;
		}

		/// <summary>
		/// Both checklists are loaded up front so either one is ready when the user switches the
		/// combo. courseTypeID goes only to the course-type list's Requery.
		/// </summary>
		public virtual void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria, SelectedPeriod completed, NullableInt courseTypeID)
		{
			chkCourseTypes.Init(global);
			chkCourseTypes.Requery(courseTypeID);
            chkCourses.Init(global);
            chkCourses.Requery();
			dtpExpired.Value=DateTime.Today;
			ShowDialog(owner, global, criteria, completed);
		}

        /// <summary>
        /// Narrows the filter only when the visible list has a partial selection. For example,
        /// choosing "Include Courses" with every course checked falls through to all active courses
        /// and leaves both batch IDs untouched. The batch ID is written into the caller's filter so
        /// later queries on that filter use the same selection.
        /// </summary>
        protected CourseSelect[] SetCoursesFilterAndListCourses(SqlConnection openConnection, EmployeeCourseFilter filter)
        {
			CourseSelect[] courses;

            if (cboInclude.SelectedIndex==0 && !chkCourseTypes.IsAllSelected)
            {
			    filter.CourseTypeBatchID.ID=Batches.Prepare(openConnection, chkCourseTypes.GetTypeIDs());
			    courses=Courses.ListActiveWithType(openConnection, filter.CourseTypeBatchID.ID, false);
            }
            else if (cboInclude.SelectedIndex==1 && !chkCourses.IsAllSelected)
            {
                filter.CourseBatchID.ID=Batches.Prepare(openConnection, chkCourses.GetCourseIDs());
                CourseFilter cf=new CourseFilter();
                // The course list is drawn from the same batch that was stored on the
                // employee-course filter, so listed courses and queried entries agree.
                cf.CoursesBatchID.ID=filter.CourseBatchID.ID;
                cf.Flags=CourseFilterFlagEnum.None;
                courses=cf.List(openConnection);
            }
            else
            {
			    courses=Courses.ListActive(openConnection);
            }
			return courses;
        }

		private void cboInclude_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			chkCourseTypes.Visible=(cboInclude.SelectedIndex==0);
			chkCourses.Visible=(cboInclude.SelectedIndex==1);
		}

		
		/// <summary>
		/// Serves as the layout delegate for matrix reports. Employee, Job Title and Course keep
		/// default placement. Every other column is a per-course cell and is given gray side and
		/// bottom borders, word wrap, a fixed 0.8 width and no spacer, so the cells tile into a
		/// grid.
		/// </summary>
		protected void OurLayoutMatrix(ReportColumns engine, DataColumnCollection columns)
		{
			// place the columns
			foreach (DataColumn column in columns)
			{
				if (column.ColumnName=="Employee" || column.ColumnName=="Job Title" || column.ColumnName=="Course")
				{
					engine.Add(column, LayoutColumnFlagEnum.None);
				}
				else
				{
					ReportColumnControls c=engine.Add(column, LayoutColumnFlagEnum.None);
					c.TextBox.MultiLine=true;
					c.TextBox.WordWrap=true;
					c.TextBox.Border.BottomColor=Color.Gray;
					c.TextBox.Border.BottomStyle=DataDynamics.ActiveReports.BorderLineStyle.Solid;
					c.TextBox.Border.LeftColor=Color.Gray;
					c.TextBox.Border.LeftStyle=DataDynamics.ActiveReports.BorderLineStyle.Solid;
					c.TextBox.Border.RightColor=Color.Gray;
					c.TextBox.Border.RightStyle=DataDynamics.ActiveReports.BorderLineStyle.Solid;
					c.TextBox.Height=0.28F;
					c.TextBox.Width=0.8F;
					c.Width=0.8F;
					c.ColumnSpacer=0;
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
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
            this.chkCourseTypes = new SelriVel.ctlCheckCourseTypes();
            this.dtpExpired = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.cboInclude = new System.Windows.Forms.ComboBox();
            this.chkCourses = new SelriVel.ctlCheckCourses();
            this.pnlCourses = new System.Windows.Forms.Panel();
            this.pnlCourses.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlPeriod
            // 
            this.ctlPeriod.LabelAll = "List courses for all dates";
            this.ctlPeriod.LabelPayroll = "List courses for payroll including";
            this.ctlPeriod.LabelPeriod = "List courses for";
            this.ctlPeriod.LabelRange = "List courses between";
            this.ctlPeriod.Size = new System.Drawing.Size(384, 128);
            this.ctlPeriod.TabIndex = 20;
            this.ctlPeriod.Title = "Include courses completed between...";
            this.ctlPeriod.Visible = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(296, 424);
            this.btnCancel.Visible = true;
            // 
            // btnPreview
            // 
            this.btnPreview.Location = new System.Drawing.Point(192, 424);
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
            // chkCourseTypes
            // 
            this.chkCourseTypes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkCourseTypes.Location = new System.Drawing.Point(0, 24);
            this.chkCourseTypes.Name = "chkCourseTypes";
            this.chkCourseTypes.Size = new System.Drawing.Size(384, 192);
            this.chkCourseTypes.TabIndex = 60;
            // 
            // dtpExpired
            // 
            this.dtpExpired.Location = new System.Drawing.Point(128, 176);
            this.dtpExpired.Name = "dtpExpired";
            this.dtpExpired.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 176);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 20);
            this.label2.TabIndex = 111;
            this.label2.Text = "Show expirations as of";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboInclude
            // 
            this.cboInclude.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInclude.Items.AddRange(new object[] {
            "Include Course Types",
            "Include Courses"});
            this.cboInclude.Name = "cboInclude";
            this.cboInclude.Size = new System.Drawing.Size(280, 21);
            this.cboInclude.TabIndex = 114;
            this.cboInclude.SelectedIndexChanged += new System.EventHandler(this.cboInclude_SelectedIndexChanged);
            // 
            // chkCourses
            // 
            this.chkCourses.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkCourses.Location = new System.Drawing.Point(0, 24);
            this.chkCourses.Name = "chkCourses";
            this.chkCourses.Size = new System.Drawing.Size(384, 192);
            this.chkCourses.TabIndex = 115;
            this.chkCourses.Visible = false;
            // 
            // pnlCourses
            // 
            this.pnlCourses.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.cboInclude,
            this.chkCourseTypes,
            this.chkCourses});
            this.pnlCourses.Location = new System.Drawing.Point(8, 200);
            this.pnlCourses.Name = "pnlCourses";
            this.pnlCourses.Size = new System.Drawing.Size(384, 216);
            this.pnlCourses.TabIndex = 116;
            // 
            // frmFilterAdvancedPeriodCourses
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(402, 456);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.labelInclude0,
            this.ctlFilter1,
            this.btnPreview,
            this.btnCancel,
            this.ctlPeriod,
            this.pnlCourses,
            this.label2,
            this.dtpExpired});
            this.Name = "frmFilterAdvancedPeriodCourses";
            this.Text = "frmFilterAdvancedPeriodCourses";
            this.pnlCourses.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
