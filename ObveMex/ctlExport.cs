/*
 * Lists the configured exports in a list view and lets the user add, edit and delete them through
 * the base detail control's buttons. Init must run first to supply a closed connection and a
 * refresh callback. Requery() and DeleteObject open that connection, do their work and close it in
 * a finally block. Each add, edit or delete then reloads or trims the list, sets Saved and calls
 * the refresh callback so the host can react.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using WellaRia;

namespace ObveMex
{
	public class ctlExport : PrisaTia.ctlAxDetail
	{
		private System.Windows.Forms.ColumnHeader colSeparator;
		private System.Windows.Forms.ColumnHeader colInterface;
		private System.Windows.Forms.ColumnHeader colPrintColumnHeaders;
		private System.Windows.Forms.ColumnHeader colSurround;
		private System.Windows.Forms.ColumnHeader colShowFilter;
		private System.Data.SqlClient.SqlConnection m_oConnection = null;
		public bool Saved = false;
		private WelleFen.VoidDelegate m_fnRefresh = null;
 
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ctlExport()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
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
		private void InitializeComponent()
		{
			this.colSeparator = new System.Windows.Forms.ColumnHeader();
			this.colInterface = new System.Windows.Forms.ColumnHeader();
			this.colPrintColumnHeaders = new System.Windows.Forms.ColumnHeader();
			this.colSurround = new System.Windows.Forms.ColumnHeader();
			this.colShowFilter = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colInterface,
																					  this.colSeparator,
																					  this.colPrintColumnHeaders,
																					  this.colSurround,
																					  this.colShowFilter});
			this.lvItems.SelectedIndexChanged += new System.EventHandler(this.lvItems_SelectedIndexChanged);
			// 
			// colSeparator
			// 
			this.colSeparator.Text = "Separator";
			// 
			// colInterface
			// 
			this.colInterface.Text = "Interface";
			this.colInterface.Width = 180;
			// 
			// colPrintColumnHeaders
			// 
			this.colPrintColumnHeaders.Text = "Print column header";
			this.colPrintColumnHeaders.Width = 110;
			// 
			// colSurround
			// 
			this.colSurround.Text = "Surround each field with quotes";
			this.colSurround.Width = 165;
			// 
			// colShowFilter
			// 
			this.colShowFilter.Text = "Show filter";
			this.colShowFilter.Width = 65;
			// 
			// ctlExport
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.panel1,
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems});
			this.Name = "ctlExport";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// The connection must be closed, because Requery() and DeleteObject open and close it
		/// themselves; the callback is invoked after every add, edit or delete.
		/// </summary>
		public void Init(System.Data.SqlClient.SqlConnection connection, WelleFen.VoidDelegate fnRefresh)
		{
			m_fnRefresh = fnRefresh;
			m_oConnection = connection;
		}
		/// <summary>
		/// Takes a connection the caller has already opened and leaves it open.
		/// </summary>
		public void Requery(System.Data.SqlClient.SqlConnection openConnection)
		{
			ExportSelect[] oExports = Exports.List(openConnection);
			Requery(oExports);
		}
		public void Requery()
		{
			m_oConnection.Open();
			ExportSelect[] oExports;
			try
			{
				oExports = Exports.List(m_oConnection);				
			}
			finally
			{
				m_oConnection.Close();
			}
			Requery(oExports);
		}
		private void Requery(ExportSelect[] oExports)
		{
			lvItems.Items.Clear();
			ListViewItem oItem;
			foreach (ExportSelect oExport in oExports)
			{
				oItem = lvItems.Items.Add(oExport.Interface);
				// The tag keeps the export's ID with its row.
				oItem.Tag = oExport.ExportID;
				// Known separators get a name; any other character is shown as itself, so '|'
				// appears as "|".
				switch (oExport.Seperator)
				{
					case ',': 
						oItem.SubItems.Add("Comma");
						break;
					case '\t':
						oItem.SubItems.Add("Tab");
						break;
					case ';':
						oItem.SubItems.Add("Semicolon");
						break;
					default :
						oItem.SubItems.Add(oExport.Seperator.ToString());
						break;
				}
				oItem.SubItems.Add(oExport.PrintColumnHeaders ? "Yes" : "No");
				oItem.SubItems.Add(oExport.SurroundEachFieldWithQuotes ? "Yes" : "No");
				oItem.SubItems.Add(oExport.ShowFilter ? "Yes" : "No");
			}		
		}
		protected override void AddObject()
		{
			frmExportItem frm = new frmExportItem();
			// An empty NullableID asks the dialog for a new export; EditObject passes the selected
			// ID instead.
			frm.ShowDialog(this, m_oConnection, new WelleFen.NullableID());
			Requery();
			// The rebuilt list has no selection, so both buttons stay disabled until the user
			// selects again.
			btnEdit.Enabled = false;
			btnDelete.Enabled = false;
			// Saved is set once the dialog closes, whatever its result.
			Saved = true;
			m_fnRefresh();
		}
		protected override void EditObject()
		{
			frmExportItem frm = new frmExportItem();
			frm.ShowDialog(this, m_oConnection, new WelleFen.NullableID(SelectedInt));
			Requery();
			btnEdit.Enabled = false;
			btnDelete.Enabled = false;
			Saved = true;
			m_fnRefresh();
		}
		protected override void DeleteObject()
		{
			if (StandardMsgs.ConfirmDelete(this))
			{
				m_oConnection.Open();
				try
				{
					Exports.Delete(m_oConnection, SelectedInt);
				}
				finally
				{
					m_oConnection.Close();
				}
				// Only the deleted row is removed from the list, so no full requery is needed.
				RemoveSelectedItemAndSelectNextItem();
				EnableDisableButtons();
				Saved = true;
				m_fnRefresh();
			}
		}

		private void lvItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Both buttons need a selected item to act on.
			btnEdit.Enabled = (lvItems.SelectedItems.Count > 0);
			btnDelete.Enabled = (lvItems.SelectedItems.Count > 0);
		}
	}
}
