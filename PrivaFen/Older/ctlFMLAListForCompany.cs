/*
 * Lists FMLA requests across employees, limited by an EmployeeOrgFilter, with add, edit and delete
 * actions from the ctlAxDetail base. Init must store the Global first. The Requery overload taking
 * a filter keeps that filter and loads through the caller's open connection. The parameterless
 * Requery opens and closes Global's connection and reuses the last stored filter. Each load
 * subscribes this control to FMLASync, Dispose unsubscribes it, and a delete tells the sync so
 * that other subscribers can reload.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PrisaTia;
using TorreRix;
using WellaRia;

namespace PrivaFen
{
	public class ctlFMLAListForCompany : PrisaTia.ctlAxDetail, IRequery
	{
		private System.Windows.Forms.ColumnHeader colFMLA;
		private System.Windows.Forms.ColumnHeader colRequested;
		private System.Windows.Forms.ColumnHeader colFirstDayOff;
		private System.Windows.Forms.ColumnHeader colAnticipatedLastDayOff;
		private System.Windows.Forms.ColumnHeader colStatus;
		private System.Windows.Forms.ColumnHeader columnHeader1;

		private Global m_oGlobal;
		private EmployeeOrgFilter m_oOrgFilter;

		private System.ComponentModel.Container components = null;

		public ctlFMLAListForCompany()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Checked for null because Dispose can run before Init has stored a Global.
				if( m_oGlobal != null && m_oGlobal.Syncs.FMLASync != null )
				{
					m_oGlobal.Syncs.FMLASync.Unsubscribe(this);
				}
				if( components != null )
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
			this.colFMLA = new System.Windows.Forms.ColumnHeader();
			this.colRequested = new System.Windows.Forms.ColumnHeader();
			this.colFirstDayOff = new System.Windows.Forms.ColumnHeader();
			this.colAnticipatedLastDayOff = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1,
																					  this.colFMLA,
																					  this.colStatus,
																					  this.colRequested,
																					  this.colFirstDayOff,
																					  this.colAnticipatedLastDayOff});
			this.lvItems.Size = new System.Drawing.Size(488, 352);
			this.lvItems.SelectedIndexChanged += new System.EventHandler(this.lvItems_SelectedIndexChanged);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(496, 64);
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(496, 32);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(496, 0);
			// 
			// colFMLA
			// 
			this.colFMLA.Text = "FMLA";
			this.colFMLA.Width = 160;
			// 
			// colRequested
			// 
			this.colRequested.Text = "Requested";
			this.colRequested.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.colRequested.Width = 80;
			// 
			// colFirstDayOff
			// 
			this.colFirstDayOff.Text = "First Day Off";
			this.colFirstDayOff.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.colFirstDayOff.Width = 80;
			// 
			// colAnticipatedLastDayOff
			// 
			this.colAnticipatedLastDayOff.Text = "Anticipated Last Day Off";
			this.colAnticipatedLastDayOff.Width = 128;
			// 
			// colStatus
			// 
			this.colStatus.Text = "Status";
			this.colStatus.Width = 80;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Employee";
			this.columnHeader1.Width = 180;
			// 
			// ctlFMLAListForCompany
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						  this.btnDelete,
						  this.btnEdit,
						  this.btnAdd,
						  this.lvItems});
			this.Name = "ctlFMLAListForCompany";
			this.Size = new System.Drawing.Size(592, 352);
			this.ResumeLayout(false);

		}
		#endregion

		public void Init( Global global )
		{
			m_oGlobal = global;
		}

		/// <summary>
		/// IRequery entry point; it opens Global's connection itself, so callers must not pass one.
		/// </summary>
		public void Requery()
		{
			m_oGlobal.Connection.Open();
			try
			{
				Requery( m_oGlobal.Connection );
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}
		}

		private void Requery( System.Data.SqlClient.SqlConnection openConnection )
		{
			FMLASelect[] oFMLAs = FMLAs.List( openConnection, m_oOrgFilter );
			Requery( oFMLAs );
		}

		public void Requery( System.Data.SqlClient.SqlConnection openConnection, EmployeeOrgFilter org )
		{
			this.m_oOrgFilter = org;
			Requery(openConnection);
		}

		/// <summary>
		/// Rebuilds every row; the Tag holds FMLAID, and the subitems follow the column order:
		/// employee, FMLA, status, requested, first day off, anticipated last day off.
		/// </summary>
		private void Requery( FMLASelect[] oFMLAs )
		{
			lvItems.Items.Clear();
			ListViewItem oItem;
			foreach(FMLASelect oFMLA in oFMLAs)
			{
				oItem = lvItems.Items.Add( oFMLA.RequestingEmployeeFullName );
				oItem.Tag = oFMLA.FMLAID;
				oItem.SubItems.Add( oFMLA.ListAs );
				oItem.SubItems.Add( oFMLA.Status.ToString() );
				oItem.SubItems.Add( oFMLA.RequestedDate.ToShortDateString() );
				// Null dates show as an empty string.
				oItem.SubItems.Add( oFMLA.FirstDayOff.ToShortDateString("") );
				oItem.SubItems.Add( oFMLA.AnticipatedLastDayOff.ToShortDateString("") );
			}
			m_oGlobal.Syncs.FMLASync.Subscribe( this );
		}

		protected override void AddObject()
		{
			frmAbsenceAddAskType dlg = new frmAbsenceAddAskType();
			dlg.ShowDialog( this, m_oGlobal );
		}

		protected override void EditObject()
		{
			frmFMLA frm = new frmFMLA();
			// The base SelectedInt is passed as the FMLA ID to open.
			frm.ShowDialogForFMLA( this, m_oGlobal, base.SelectedInt );
		}

		protected override void DeleteObject()
		{
			if( StandardMsgs.ConfirmDelete(this) )
			{
				m_oGlobal.Connection.Open();
				try
				{
					FMLAs.Delete( m_oGlobal.Connection, this.SelectedInt);
				}
				finally
				{
					m_oGlobal.Connection.Close();
				}
				// The deleted row is removed locally instead of reloading, and then the buttons
				// are refreshed for the new selection.
				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons();
				// Passes this control to FMLASync.Requery after the list has already been updated.
				m_oGlobal.Syncs.FMLASync.Requery(this);
			}
		}

		private void lvItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Edit and Delete are enabled only while at least one row is selected.
			btnEdit.Enabled = ( lvItems.SelectedItems.Count > 0 );
			btnDelete.Enabled = ( lvItems.SelectedItems.Count > 0 );
		}
	}
}
