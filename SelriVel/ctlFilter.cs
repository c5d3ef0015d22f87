/*
 * Shows the current employee filter criteria as a link label. Clicking the link opens
 * frmFilterCriteria2 to edit the criteria object passed to Init. On OK, the control rebuilds the
 * description and raises SelectionChangeCommitted. Init must run before any click, because it
 * stores the Global and the criteria, and it checks the server version before the first
 * description is built.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using QuaroTo;
using WellaRia;
using WelleFen;

namespace SelriVel
{
	public class ctlFilter : System.Windows.Forms.UserControl
	{
		private Global m_oGlobal;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private WellaRia.FilterCriteriaEmployees m_oCriteria;
		private System.ComponentModel.Container components = null;
		public AdvancedCriteriaOptionEnum AdvancedCriteriaOption = AdvancedCriteriaOptionEnum.ShowAdvancedOption;
		public ctlFilter()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Keeps the criteria object rather than a copy of it, so the dialog's edits reach whoever
		/// shares it. The server version check throws before any description is built.
		/// </summary>
		public void Init(Global global, FilterCriteriaEmployees criteria)
		{
			Debug.AssertIfNull(global, "Global");
			Debug.AssertIfNull(criteria, "Criteria");

			m_oGlobal = global;
			m_oCriteria = criteria;

			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// requires server version 31.
				Company.InsureServerVersionThrowError(cn, 31);
				this.linkLabel1.Text = m_oCriteria.GetDescriptions(cn, global.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
			}
		}

		/// <summary>
		/// The dialog's result decides everything: on cancel the label and listeners are left
		/// untouched.
		/// </summary>
		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			bool fOK;
			using(frmFilterCriteria2 dlg = new frmFilterCriteria2())
			{
				fOK = dlg.ShowDialog(this, m_oGlobal, m_oCriteria, this.AdvancedCriteriaOption, null);
			}
			if(fOK)
			{
				using(SqlConnection cn = m_oGlobal.OpenConnection())
				{
					this.linkLabel1.Text = m_oCriteria.GetDescriptions(cn, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
				}
				if(this.SelectionChangeCommitted != null)
				{
					SelectionChangeCommitted(this, new System.EventArgs());
				}
			}
		}
		public event System.EventHandler SelectionChangeCommitted;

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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// linkLabel1
			// 
			this.linkLabel1.Location = new System.Drawing.Point(0, 3);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(4096, 18);
			this.linkLabel1.TabIndex = 0;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Status = Active";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// ctlFilter
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.linkLabel1});
			this.Name = "ctlFilter";
			this.Size = new System.Drawing.Size(272, 24);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
