/*
 * Shows a read-only text summary of the chosen report columns and opens the column dialog to
 * change them. Init stores a connection source, a loader delegate and persistent selections, then
 * starts a timer. The timer's first tick loads the columns, builds the selections and their
 * description, marks the control Initialized, raises FinishedInit and enables the link. Only after
 * that load do GetReportColumns, GetSelections and the link have data. A confirmed dialog copies
 * the selections back into the persistent object and raises DirtyRaised once.
 */
namespace SelriVel 
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuaroTo;
	using WellaRia;

	public class ctlReportColumnsSelected : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		public bool Dirty;
		private System.EventHandler dirtyRaisedHandler;
		private QuaroTo.Global m_oGlobal;
		private WellaRia.GetReportColumnCollectionDelegate m_fnGetReportColumnCollectionDelegate;
		public event System.EventHandler DirtyRaised
		{
			add
			{
				this.dirtyRaisedHandler = (System.EventHandler)System.Delegate.Combine(this.dirtyRaisedHandler, value);
			}
			remove
			{
				this.dirtyRaisedHandler = (System.EventHandler)System.Delegate.Remove(this.dirtyRaisedHandler, value);
			}
		}
		/// <summary>
		/// Raises DirtyRaised only on the clean-to-dirty change. Handlers run while Dirty is still
		/// false, and later calls do nothing until Dirty is reset, which the tick does.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!this.Dirty)
			{
				if (this.dirtyRaisedHandler != null)
					this.dirtyRaisedHandler(this, new EventArgs());
				this.Dirty = true;
			}
		}
		public bool Initialized = false;
		private System.EventHandler finishedInitHandler;
		private ReportColumnCollection m_oReportColumns;
		private ReportColumnSelections m_oSelections;
		private ReportColumnPersistentSelections m_oPSelections;

		public ctlReportColumnsSelected()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

		}
		/// <summary>
		/// Loading is deferred to the timer (50 ms interval) rather than done here, so the caller
		/// returns before the database is touched.
		/// </summary>
		public void Init(QuaroTo.Global global, ReportColumnPersistentSelections pSelections, GetReportColumnCollectionDelegate fnGetReportColumnCollectionDelegate)
		{
			this.m_oGlobal = global;
			this.m_fnGetReportColumnCollectionDelegate = fnGetReportColumnCollectionDelegate;
			this.m_oPSelections = pSelections;
			this.timer1.Enabled = true;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Stopping the timer first makes the load run once per Init.
			this.timer1.Enabled = false;
			// The connection stays open only for the delegate call; the selections and description
			// are built afterwards from the returned collection.
			using (System.Data.SqlClient.SqlConnection oConn = this.m_oGlobal.OpenConnection())
			{
				this.m_oReportColumns = this.m_fnGetReportColumnCollectionDelegate(oConn);
			}
			this.m_oSelections = this.m_oPSelections.GetColumnIDs(this.m_oReportColumns);
			this.textBox1.Text = this.m_oSelections.GetDescription(this.m_oReportColumns);
			this.Dirty = false;
			this.Initialized = true;
			if (this.finishedInitHandler != null)
				this.finishedInitHandler(this, new EventArgs());
			// Enabled last, so the dialog can't be opened before the collection and selections
			// exist.
			this.linkLabel1.Enabled = true;
		}
		public event System.EventHandler FinishedInit
		{
			add
			{
				this.finishedInitHandler = (System.EventHandler)System.Delegate.Combine(this.finishedInitHandler, value);
			}
			remove
			{
				this.finishedInitHandler = (System.EventHandler)System.Delegate.Remove(this.finishedInitHandler, value);
			}
		}

		public ReportColumnCollection GetReportColumns()
		{
			WelleFen.Debug.AssertIfNull(this.m_oReportColumns, "m_oReportColumns");
			return this.m_oReportColumns;
		}
		public ReportColumnSelections GetSelections()
		{
			WelleFen.Debug.AssertIfNull(this.m_oSelections, "m_oSelections");
			return this.m_oSelections;
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			frmReportColumns frm;

			WelleFen.Debug.AssertIfNull(this.m_oReportColumns, "m_oReportColumns (Init never called)");
			WelleFen.Debug.AssertIfNull(this.m_oSelections, "m_oSelectedColumns");
			
			using (frm = new frmReportColumns())
			{
				frm.ShowDialog(this, this.m_oReportColumns, this.m_oSelections);
				// On cancel nothing is changed and no dirty event is raised. On OK the text and
				// the persistent copy are rebuilt from m_oSelections as it stands after the
				// dialog.
				if (frm.DialogResult == DialogResult.OK)
				{
					this.textBox1.Text = this.m_oSelections.GetDescription(this.m_oReportColumns);
					this.m_oSelections.CopyTo(this.m_oPSelections, this.m_oReportColumns);
					this.MaybeRaiseDirty();
				}
			}
		}

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Columns";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// linkLabel1
			// 
			this.linkLabel1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.linkLabel1.Enabled = false;
			this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.linkLabel1.Location = new System.Drawing.Point(328, 0);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(208, 16);
			this.linkLabel1.TabIndex = 10;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Click here to change columns or sorting";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
			this.textBox1.Location = new System.Drawing.Point(0, 16);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBox1.Size = new System.Drawing.Size(536, 72);
			this.textBox1.TabIndex = 20;
			this.textBox1.Text = "";
			// 
			// timer1
			// 
			this.timer1.Interval = 50;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ctlReportColumnsSelected
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBox1,
																		  this.linkLabel1,
																		  this.label1});
			this.Name = "ctlReportColumnsSelected";
			this.Size = new System.Drawing.Size(536, 88);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
