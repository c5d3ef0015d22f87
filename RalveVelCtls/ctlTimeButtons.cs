/*
 * Adds Add and Delete buttons to the time grid base control. Each button is enabled only when the
 * permission flags passed to SetPermission include Create or Delete. Add hands off to the base
 * AddNewRow. Delete shows a message when there is no current row; otherwise it runs the base
 * InterceptDeleteKey delegate if one is set, or DeleteCurrentRow if not.
 */
using System;
using WellaRia;
using ZenlaBex;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using SelriVel;
using QuaroTo;

namespace RalveVelCtls
{
	public class ctlTimeButtons : ctlTimeBase
	{
		protected System.Windows.Forms.Button btnDelete;
		protected System.Windows.Forms.Button btnAdd;
		private System.ComponentModel.Container components = null;

		public ctlTimeButtons()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		} // constructor

		public override void SetPermission(ReadWriteCreateDeleteEnum permission)
		{
			// Each flag is tested with a bitwise AND, so a combined value such as Create | Delete
			// enables both buttons, and a value without a flag leaves that button disabled.
			btnDelete.Enabled = ((permission & ReadWriteCreateDeleteEnum.Delete) != 0);
			btnAdd.Enabled    = ((permission & ReadWriteCreateDeleteEnum.Create) != 0);
			base.SetPermission(permission);
		} // SetPermission

		#region buttons
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			base.AddNewRow();
		} // btnAdd_Click

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			DataRow oDatarow = base.CurrentRow;
			// With no current row the user is told and nothing is deleted or intercepted.
			if( oDatarow == null )
			{
				StandardMsgs.Inform("There is nothing to delete.", "Nothing Selected");
				return;
			} // if
			// An assigned InterceptDeleteKey replaces the default deletion completely, so that
			// delegate must delete the row itself if deletion is wanted.
			if( base.InterceptDeleteKey == null )
				base.DeleteCurrentRow();
			else
				base.InterceptDeleteKey();
		} // btnDelete_Click
		#endregion

		#region Dispose and global properties
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				} // if
			} // if
			base.Dispose(disposing);
		} // Dispose
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDelete.Location = new System.Drawing.Point(352, 64);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 300;
			this.btnDelete.Text = "&Delete Timecard";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAdd.Location = new System.Drawing.Point(352, 32);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(96, 24);
			this.btnAdd.TabIndex = 200;
			this.btnAdd.Text = "&Add Timecard";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// ctlTimeButtons
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlSchema,
																		  this.panel1,
																		  this.dataGrid1,
																		  this.lblTitle,
																		  this.btnAdd,
																		  this.btnDelete});
			this.Name = "ctlTimeButtons";
			this.Size = new System.Drawing.Size(448, 296);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	} // ctlTimeButtons

} // namespace
