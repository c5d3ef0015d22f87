/*
 * Adds Add and Delete timecard buttons to the time-entry base control and enables each one from
 * the permission flags. Clicks go to the base class's row operations. Delete first checks that
 * there is a current row, and runs the InterceptDeleteKey delegate instead of the default deletion
 * when one is set.
 */
using System;
using System.Drawing;
using System.Data;
using WelleFen;
using PrisaTia;
using WellaRia;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZaldeZo
{
	public class ctlTimeButtons : ctlTimeBase
	{
		protected System.Windows.Forms.Button btnDelete;
		protected System.Windows.Forms.Button btnAdd;

		private System.ComponentModel.Container components = null;

		public ctlTimeButtons()
		{
			InitializeComponent();
		}

		public override void SetPermission( ReadWriteCreateDeleteEnum permission )
		{
			// Each button checks only its own bit, so a permission with Create but not Delete
			// leaves Delete disabled.
			btnDelete.Enabled = (permission & ReadWriteCreateDeleteEnum.Delete) != 0;
			btnAdd   .Enabled = (permission & ReadWriteCreateDeleteEnum.Create) != 0;
			base.SetPermission( permission );
		}


		private void btnAdd_Click( object sender, System.EventArgs e )
		{
			AddNewRow();
		}


		private void btnDelete_Click( object sender, System.EventArgs e )
		{
			DataRow row = CurrentRow;
			if( row == null )
			{
				StandardMsgs.Inform( "There is nothing to delete.", "Nothing Selected" );
				return;
			}

			if( InterceptDeleteKey == null )
				DeleteCurrentRow();
			else
				InterceptDeleteKey();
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



		private void InitializeComponent()
		{
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Size = new System.Drawing.Size(344, 264);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnDelete.Location = new System.Drawing.Point(352, 64);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 300;
			this.btnDelete.Text = "&Delete Timecard";
			this.btnDelete.Click += new System.EventHandler(btnDelete_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnAdd.Location = new System.Drawing.Point(352, 32);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(96, 24);
			this.btnAdd.TabIndex = 200;
			this.btnAdd.Text = "&Add Timecard";
			this.btnAdd.Click += new System.EventHandler(btnAdd_Click);
			// 
			// ctlTimeButtons
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnAdd,
																		  this.btnDelete,
																		  this.pnlHost,
																		  this.label2,
																		  this.btnSchemas,
																		  this.ctlSchema});
			this.Name = "ctlTimeButtons";
			this.Size = new System.Drawing.Size(448, 296);
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
