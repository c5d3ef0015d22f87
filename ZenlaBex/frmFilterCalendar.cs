/*
 * Holds the employee group and month selection plus the Preview flow for calendar reports, and
 * leaves the report itself to subclasses. m_oFilter is filled before OpenReport runs, so an
 * override can read it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WellaRia;
using QuaroTo;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Base calendar filter: a group of employees and a month. Preview takes the employee filter
	/// into m_oFilter and calls OpenReport; when a report is shown the settings are saved and the
	/// dialog closes.
	/// </summary>
	public class frmFilterCalendar : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Label label2;
		protected PrisaTia.ctlSelectMonth ctlMonth;
		protected ctlSelectOrgFilter ctlFilter1;
		protected System.Windows.Forms.Button btnPreview;
		protected System.Windows.Forms.Button btnCancel;
		protected Global m_oGlobal;
		protected EmployeeOrgFilter m_oFilter;

		public frmFilterCalendar()
		{
			InitializeComponent();
		}

		/// <summary>
		/// m_oGlobal is set before the modal dialog opens, so it is ready when Preview runs.
		/// </summary>
		public virtual void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			ctlFilter1.Init(global);
			base.ShowDialog(owner);
		}

		public int Month
		{
			get { return ctlMonth.SelectedInt; }
		}

		/// <summary>
		/// This returns false, so without an override Preview keeps the dialog open and saves
		/// nothing.
		/// </summary>
		protected virtual bool OpenReport()
		{
			// Override to run the calendar.
			return false;
		}

		/// <summary>
		/// Called only after OpenReport returns true, just before the dialog closes.
		/// </summary>
		protected virtual void SaveSettings()
		{
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			m_oFilter = ctlFilter1.GetEmployeeOrgFilter();
			if (OpenReport())
			{
				SaveSettings();
				this.Close();
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlMonth = new PrisaTia.ctlSelectMonth();
			this.ctlFilter1 = new ctlSelectOrgFilter();
			this.btnPreview = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 21);
			this.label2.TabIndex = 0;
			this.label2.Text = "Include";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlFilter1
			// 
			this.ctlFilter1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlFilter1.Location = new System.Drawing.Point(128, 8);
			this.ctlFilter1.Name = "ctlFilter1";
			this.ctlFilter1.Size = new System.Drawing.Size(176, 21);
			this.ctlFilter1.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 21);
			this.label1.TabIndex = 2;
			this.label1.Text = "Month";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlMonth
			// 
			this.ctlMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlMonth.Location = new System.Drawing.Point(128, 40);
			this.ctlMonth.Name = "ctlMonth";
			this.ctlMonth.Size = new System.Drawing.Size(112, 21);
			this.ctlMonth.TabIndex = 3;
			// 
			// btnPreview
			// 
			this.btnPreview.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPreview.Location = new System.Drawing.Point(312, 8);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 10;
			this.btnPreview.Text = "Preview...";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(312, 40);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 11;
			this.btnCancel.Text = "Cancel";
			// 
			// frmFilterCalendar
			// 
			this.AcceptButton = this.btnPreview;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(412, 105);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label2,
																		  this.ctlFilter1,
																		  this.label1,
																		  this.ctlMonth,
																		  this.btnPreview,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterCalendar";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
