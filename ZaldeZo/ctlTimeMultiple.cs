/*
 * A time-entry grid control that adds two buttons to its base. One sets the status column of each
 * current row in the shared Table to approved. The other runs a bulk insert. Bulk insert first
 * raises SaveRequested so a subscriber can veto it. It then shows a modal dialog for the selected
 * schema and appends one new row to Table for each EmployeeTime the dialog returns.
 */
#region Using Directives

using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using SelriVel;
using WellaRia;
using WelleFen;
using PrisaTia;


#endregion

namespace ZaldeZo
	{
	public class ctlTimeMultiple : ctlTimeButtons
		{
		private System.Windows.Forms.Button btnApproveAll;
		protected System.Windows.Forms.Button btnCopy;

		#region Private Members
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion
		public ctlTimeMultiple()
			{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			}

		private void btnImport_Click(object sender, System.EventArgs e)
			{
			// The row-state filter takes the current version of each row, so added, modified and
			// unchanged rows are all included and deleted rows are not.
			foreach(DataRow row in Table.Select("", "", DataViewRowState.Added | DataViewRowState.CurrentRows | DataViewRowState.ModifiedCurrent ))
				{
				row[m_oStatusIDColumn] = EmployeeTimeStatusEnum.Approved;
				}
			}


		// The handler may cancel the operation.
		public event System.ComponentModel.CancelEventHandler SaveRequested;

		private void btnCopy_Click(object sender, System.EventArgs e)
			{
			BulkInsert();
			}

		public void BulkInsert()
			{
			CancelEventArgs ev = new CancelEventArgs();

			if(SaveRequested != null)
				SaveRequested(this, ev);

			// A subscriber that sets Cancel stops the insert before the dialog opens. With no
			// subscriber, Cancel stays false and the insert goes ahead.
			if(ev.Cancel)
				return;

			// Displays bulk insert dialog to merge a set of records.
			using(frmTimeBulkInsert frm = new frmTimeBulkInsert())
				{
				frm.ShowDialog(this, m_oGlobal, ctlSchema.SelectedInt );
				
				// Closing the dialog with Cancel leaves Table untouched.
				if( frm.DialogResult == DialogResult.Cancel )
					return;

				// Get the set of assigned credits.
				EmployeeTime[] aoTimes = frm.Credits;

				foreach( EmployeeTime oTime in aoTimes )
					{
					object[] aValues = GetColumnValuesFromObject(NullableInt.Null, oTime);
					Table.Rows.Add(aValues);
					}
				}
			}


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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
			{
			this.btnApproveAll = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Size = new System.Drawing.Size(344, 264);
			// 
			// btnApproveAll
			// 
			this.btnApproveAll.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnApproveAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnApproveAll.Location = new System.Drawing.Point(352, 128);
			this.btnApproveAll.Name = "btnApproveAll";
			this.btnApproveAll.Size = new System.Drawing.Size(96, 24);
			this.btnApproveAll.TabIndex = 320;
			this.btnApproveAll.Text = "Approve All...";
			this.btnApproveAll.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnCopy
			// 
			this.btnCopy.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCopy.Location = new System.Drawing.Point(352, 96);
			this.btnCopy.Name = "btnCopy";
			this.btnCopy.Size = new System.Drawing.Size(96, 24);
			this.btnCopy.TabIndex = 310;
			this.btnCopy.Text = "&Bulk Insert...";
			this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
			// 
			// ctlTimeMultiple
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.pnlHost,
				this.label2,
				this.btnCopy,
				this.btnSchemas,
				this.ctlSchema,
				btnApproveAll});
			this.Name = "ctlTimeMultiple";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		}
	}
