/*
 * Shows an MDI child window that lists tasks matching the settings of a filter control. Show
 * initializes the filter and list controls with the shared global object, then runs a first query.
 * For the default view it also subscribes a one-time handler that widens the filter to show
 * everything if that view turns out empty. Requery copies the filter control's values into a
 * TaskFilter and hands it, with a title, to the list. The refresh button repeats the query, and
 * the list's OK event closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using WelleFen;
using QuaroTo;
using ZenlaBex;

namespace ApexActivitiesCtls {
	public class frmTasks : PrisaTia.FormDPI {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.LinkLabel lnkReminders;
		private ctlTasksX ctlTasksX1;
		private System.Windows.Forms.Button btnRequery;
		private System.Windows.Forms.Label lblTitle;
		private ctlTask ctlFilter;
		private Global m_oGlobal;

		public frmTasks() {
			InitializeComponent();
		}

		/// <summary>
		/// Call this overload rather than the plain Show, because m_oGlobal is set only here and
		/// the reminders link needs it. Both controls are initialized before Requery, which reads
		/// values from ctlFilter.
		/// </summary>
		public void Show(Form mdiParent,Global global,NullableInt regardingID, bool lookupCurrentPersonID) {
			this.m_oGlobal=global;
			
			ctlFilter.Init(global,regardingID,false,lookupCurrentPersonID);
			ctlTasksX1.Init(global,TaskColumnEnum.Due);

			Requery();

			// Only the default view (nothing regarded, current person looked up) gets the
			// widen-if-empty check, on the first list refresh after this point.
			if( regardingID.IsNull && lookupCurrentPersonID) {
				ctlTasksX1.RefreshedList+=new EventHandler(CheckListLengthAfterInitialRefresh);
			}

			this.MdiParent=mdiParent;
			Show();
		}

		private void CheckListLengthAfterInitialRefresh(Object sender,EventArgs e) {
			// Unsubscribing before the Requery below keeps this handler from firing again on that
			// refresh, so the list widens once at most. A freshly built delegate still removes the
			// earlier one because delegates compare equal by target and method.
			ctlTasksX1.RefreshedList-=new EventHandler(CheckListLengthAfterInitialRefresh);

			// With no rows, ShowAll widens the filter and the list is queried once more.
			if(ctlTasksX1.Items.Count==0) {
				ctlFilter.ShowAll();
				Requery();
			}
		}

		private void btnRequery_Click(object sender, System.EventArgs e) {
			Requery();
		}

		private void ctlTasksX1_ClickedOK(object sender, System.EventArgs e) {
			this.Close();
		}


		private void Requery() {
			TaskFilter taskFilter=new TaskFilter();
			taskFilter.Complete=ctlFilter.Completed;
			// The completed period is written straight into the filter's fields through out
			// parameters.
			ctlFilter.GetCompletedPeriod(out taskFilter.CompletedStart,out taskFilter.CompletedStop);
			// No lower due bound, so past-due tasks always stay in the list.
			taskFilter.DueStart=DateTime.MinValue;
			taskFilter.DueStop=ctlFilter.DueStop;
			taskFilter.OwnerID=ctlFilter.OwnerID;
			taskFilter.RegardingID=ctlFilter.RegardingID;
			taskFilter.RegardingNone=ctlFilter.RegardingNone;

			// Taken once so the list and heading show the same text.
			string title=ctlFilter.GetTitle();
			ctlTasksX1.Requery(taskFilter,title);
			lblTitle.Text=title;
		}

		private void lnkReminders_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {
			m_oGlobal.FnOpenCompanySettings(CompanySettingsTabEnum.Tasks);
		}

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					// The container disposes imageList1, which was created with it.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// ctlTasksX1 is anchored on all four sides, so it is the part that grows with the form.
		/// The link area covers only the first 10 characters of lnkReminders.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmTasks));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.label5 = new System.Windows.Forms.Label();
			this.btnRequery = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.ctlFilter = new ctlTask();
			this.lnkReminders = new System.Windows.Forms.LinkLabel();
			this.ctlTasksX1 = new ctlTasksX();
			this.lblTitle = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Red;
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(8, 112);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(152, 15);
			this.label5.TabIndex = 13;
			this.label5.Text = "Tasks that Match Filter";
			// 
			// btnRequery
			// 
			this.btnRequery.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnRequery.Location = new System.Drawing.Point(632, 16);
			this.btnRequery.Name = "btnRequery";
			this.btnRequery.Size = new System.Drawing.Size(96, 24);
			this.btnRequery.TabIndex = 25;
			this.btnRequery.Text = "R&efresh";
			this.btnRequery.Click += new System.EventHandler(this.btnRequery_Click);
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(672, 56);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(32, 392);
			this.panel1.TabIndex = 99;
			// 
			// ctlFilter
			// 
			this.ctlFilter.Location = new System.Drawing.Point(8, 8);
			this.ctlFilter.Name = "ctlFilter";
			this.ctlFilter.Size = new System.Drawing.Size(616, 128);
			this.ctlFilter.TabIndex = 100;
			// 
			// lnkReminders
			// 
			this.lnkReminders.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lnkReminders.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.lnkReminders.Location = new System.Drawing.Point(8, 432);
			this.lnkReminders.Name = "lnkReminders";
			this.lnkReminders.Size = new System.Drawing.Size(416, 16);
			this.lnkReminders.TabIndex = 102;
			this.lnkReminders.TabStop = true;
			this.lnkReminders.Text = "Click here to change the reminders that the system automatically creates.";
			this.lnkReminders.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkReminders_LinkClicked);
			// 
			// ctlTasksX1
			// 
			this.ctlTasksX1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | (System.Windows.Forms.AnchorStyles.Left) | (System.Windows.Forms.AnchorStyles.Right);
			this.ctlTasksX1.Location = new System.Drawing.Point(8, 168);
			this.ctlTasksX1.Name = "ctlTasksX1";
			this.ctlTasksX1.SelectedIndex = -1;
			this.ctlTasksX1.Size = new System.Drawing.Size(720, 256);
			this.ctlTasksX1.TabIndex = 103;
			this.ctlTasksX1.ClickedOK += new System.EventHandler(this.ctlTasksX1_ClickedOK);
			// 
			// lblTitle
			// 
			this.lblTitle.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | (System.Windows.Forms.AnchorStyles.Right);
			this.lblTitle.Location = new System.Drawing.Point(8, 152);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(416, 16);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "label1";
			// 
			// frmTasks
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(736, 454);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.ctlTasksX1,
																																	this.lnkReminders,
																																	this.ctlFilter,
																																	this.btnRequery,
																																	this.label5,
																																	this.panel1,
																																	this.lblTitle});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmTasks";
			this.Text = "Tasks";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
