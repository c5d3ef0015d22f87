/*
 * Shows a modal dialog for editing two holiday grids, one for annual and one for one-off dates,
 * against a single database. The ShowDialog overload that takes a connection string stores it for
 * later saves, initialises both grids, applies the current user's permission and loads them, then
 * opens the form. Changes in either grid enable Apply through EnableSave. Apply, or choosing Save
 * when closing, writes both grids through Save.
 */
namespace PelreTia
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using WelleFen;
	using PrisaTia;
	using WellaRia;

	public class frmHolidays : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private ctlCustomHolidays ctlCustomHolidays1;
		private ctlAnnualHolidays ctlAnnualHolidays1;
		/// <summary>
		/// Set only by the connection-string ShowDialog overload. Save opens a new connection from
		/// it rather than keeping one open.
		/// </summary>
		private string m_tConnectionString;
		private System.ComponentModel.Container components = null;

		public frmHolidays()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, string connectionString)
		{
			m_tConnectionString = connectionString;
			ctlCustomHolidays1.Init(connectionString);
			ctlAnnualHolidays1.Init(connectionString);

			// Apply stays off until a grid raises DirtyRaised. Requery resets each grid's flag, so
			// loading does not enable it.
			btnSave.Enabled = false;

			WriteCreateDeleteEnum oPermission;
			SqlConnection oConnection = Data.OpenConnection(connectionString);
			try
			{
				// Permission is set on both grids before they load, and both load on this one
				// connection.
				oPermission = Permissions.GetPermissionOnObjectForCurrentUser(oConnection, PermissionObjectWCDEnum.Holidays);

				ctlCustomHolidays1.SetPermission(oPermission);
				ctlAnnualHolidays1.SetPermission(oPermission);

				ctlCustomHolidays1.Requery(oConnection);
				ctlAnnualHolidays1.Requery(oConnection);
			}
			finally
			{
				// The load connection is released here, before the modal loop starts, so the grids
				// hold no open connection while the dialog is shown.
				if (oConnection != null) ((IDisposable)oConnection).Dispose();
			}

			this.ShowDialog(owner);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.ctlCustomHolidays1 = new PelreTia.ctlCustomHolidays();
			this.ctlAnnualHolidays1 = new PelreTia.ctlAnnualHolidays();
			this.SuspendLayout();
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnSave.Location = new System.Drawing.Point(272, 392);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 26);
			this.btnSave.TabIndex = 2;
			this.btnSave.Text = "&Apply";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.btnClose.Location = new System.Drawing.Point(376, 392);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 26);
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "&Close";
			// 
			// ctlCustomHolidays1
			// 
			this.ctlCustomHolidays1.AllowDelete = true;
			this.ctlCustomHolidays1.AllowNew = true;
			this.ctlCustomHolidays1.AllowSorting = true;
			this.ctlCustomHolidays1.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlCustomHolidays1.Caption = "Nonrecurring holidays";
			this.ctlCustomHolidays1.ColumnHeadersVisible = true;
			this.ctlCustomHolidays1.Location = new System.Drawing.Point(8, 192);
			this.ctlCustomHolidays1.Name = "ctlCustomHolidays1";
			this.ctlCustomHolidays1.PermissionDenied = false;
			this.ctlCustomHolidays1.ReadOnly = false;
			this.ctlCustomHolidays1.RowHeaderBase = -1;
			this.ctlCustomHolidays1.RowHeaderColumnIndex = -1;
			this.ctlCustomHolidays1.RowHeaderRightAlign = false;
			this.ctlCustomHolidays1.RowHeadersVisible = true;
			this.ctlCustomHolidays1.RowHeaderWidth = 35;
			this.ctlCustomHolidays1.Size = new System.Drawing.Size(464, 192);
			this.ctlCustomHolidays1.TabIndex = 1;
			this.ctlCustomHolidays1.DirtyRaised += new System.EventHandler(this.EnableSave);
			// 
			// ctlAnnualHolidays1
			// 
			this.ctlAnnualHolidays1.AllowDelete = true;
			this.ctlAnnualHolidays1.AllowNew = true;
			this.ctlAnnualHolidays1.AllowSorting = true;
			this.ctlAnnualHolidays1.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlAnnualHolidays1.Caption = "Holidays that recur on the same month and same day every year";
			this.ctlAnnualHolidays1.ColumnHeadersVisible = true;
			this.ctlAnnualHolidays1.Location = new System.Drawing.Point(8, 8);
			this.ctlAnnualHolidays1.Name = "ctlAnnualHolidays1";
			this.ctlAnnualHolidays1.PermissionDenied = false;
			this.ctlAnnualHolidays1.ReadOnly = false;
			this.ctlAnnualHolidays1.RowHeaderBase = -1;
			this.ctlAnnualHolidays1.RowHeaderColumnIndex = -1;
			this.ctlAnnualHolidays1.RowHeaderRightAlign = false;
			this.ctlAnnualHolidays1.RowHeadersVisible = true;
			this.ctlAnnualHolidays1.RowHeaderWidth = 35;
			this.ctlAnnualHolidays1.Size = new System.Drawing.Size(464, 176);
			this.ctlAnnualHolidays1.TabIndex = 0;
			this.ctlAnnualHolidays1.DirtyRaised += new System.EventHandler(this.EnableSave);
			// 
			// frmHolidays
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(482, 423);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlAnnualHolidays1,
																		  this.ctlCustomHolidays1,
																		  this.btnClose,
																		  this.btnSave});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmHolidays";
			this.ShowInTaskbar = false;
			this.Text = "Holidays";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmHolidays_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Both grids' DirtyRaised events share this handler. It only ever enables Apply; Save is
		/// what turns it off.
		/// </summary>
		private void EnableSave(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			Save();
		}

		/// <summary>
		/// Both grids save in one transaction, so either every change commits or none does.
		/// AcceptChanges and disabling Apply happen only after the commit; on failure the edits
		/// stay pending and Apply stays on.
		/// </summary>
		private void Save()
		{
			using (SqlConnection oConnection = Data.OpenConnection(m_tConnectionString))
			{
				SqlTransaction oTransaction = oConnection.BeginTransaction();
				try
				{
					ctlCustomHolidays1.Save(oTransaction);
					ctlAnnualHolidays1.Save(oTransaction);

					oTransaction.Commit();
				}
				catch
				{
					try
					{
						oTransaction.Rollback();
					}
					catch {}
					// Rethrowing skips the AcceptChanges calls below. A failed rollback is
					// swallowed, so the original exception is the one that surfaces.
					throw;
				}
			}
			ctlCustomHolidays1.AcceptChanges();
			ctlAnnualHolidays1.AcceptChanges();
			btnSave.Enabled = false;
		}

		private void frmHolidays_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Apply being enabled is the signal that there are unsaved changes.
			SaveChangesResult change = StandardMsgs.SaveChanges(this, btnSave.Enabled);
			if (change == SaveChangesResult.Save)
			{
				Save();
			}
			else if (change == SaveChangesResult.Cancel)
			{
				// Cancel keeps the dialog open with its edits still pending.
				e.Cancel = true;
			}
		}

	}
}
