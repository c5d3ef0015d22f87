/*
 * Adds two buttons to the inherited time grid control, and both work on the base Table. Approve
 * All sets the status column of each current or added row to Approved. Bulk Insert first raises
 * SaveRequested so a handler can veto it. It then shows a bulk-insert dialog and appends one row
 * for each EmployeeTime the dialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using WellaRia;
using WelleFen;

namespace RalveVelCtls
{
	public class ctlTimeMultiple : RalveVelCtls.ctlTimeButtons
	{
		protected System.Windows.Forms.Button btnCopy;
		private System.Windows.Forms.Button btnApproveAll;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlTimeMultiple()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Wired to the Approve All button. The empty filter and sort with CurrentRows or Added
		/// skips deleted rows, and only the status column is changed.
		/// </summary>
		private void btnImport_Click(object sender, System.EventArgs e)
		{
			// approve all current records
			
			foreach (DataRow dr in this.Table.Select("", "", DataViewRowState.CurrentRows| DataViewRowState.Added))
			{
				// change status
				dr[this.m_oStatusIDColumn] = EmployeeTimeStatusEnum.Approved;
			}


		}

		/// <summary>
		/// A handler that sets Cancel to true stops the bulk-insert dialog from opening.
		/// </summary>
		public event CancelEventHandler SaveRequested;

		private void btnCopy_Click(object sender, System.EventArgs e)
		{
			CancelEventArgs ee = new CancelEventArgs();
			if (this.SaveRequested != null)
				this.SaveRequested(this, ee);

			// With no subscriber, Cancel stays false and the dialog always opens.
			if (ee.Cancel)
				return;
			
			using (frmTimeBulkInsert dlg = new frmTimeBulkInsert())
			{
				dlg.ShowDialog(this, this.m_oGlobal);
				// Only a Cancel result aborts; any other result appends the dialog's Credits.
				if (dlg.DialogResult == DialogResult.Cancel)
					return;
				EmployeeTime [] rows = dlg.Credits;
				foreach (EmployeeTime et in rows)
				{
					// The value array is added to Table.Rows, whose Add maps it by column
					// position.
					object [] o = this.GetColumnValuesFromObject(NullableInt.Null, et);
					this.Table.Rows.Add(o);
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ctlTimeMultiple));
			this.btnApproveAll = new System.Windows.Forms.Button();
			this.btnCopy = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnApproveAll
			// 
			this.btnApproveAll.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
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
			this.btnCopy.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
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
																		  this.btnCopy,
																		  this.btnSchemas,
																		  this.ctlSchema,
																		  this.btnAdd,
																		  this.btnDelete,
																		  this.btnApproveAll,
																		  this.panel1,
																		  this.dataGrid1,
																		  this.lblTitle});
			this.Name = "ctlTimeMultiple";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
