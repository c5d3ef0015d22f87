/*
 * Shows one person's FMLA records in an editable list built on ctlAxDetail, which supplies the
 * list and the Add, Edit and Delete buttons that reach the overridden AddObject, EditObject and
 * DeleteObject. Init stores the Global and subscribes to its FMLA sync. Requery(personID,
 * connection) sets the person and loads using the caller's open connection. The parameterless
 * Requery reloads the stored person, opening and closing the Global's connection around the query.
 * A delete is confirmed, removed from the database and from the list, and then reported to the
 * FMLA sync.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using TorreRix;
using WellaRia;
namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlFMLAListForEmployee.
	/// </summary>
	public class ctlFMLAListForEmployee : ctlAxDetail, IRequery
	{
		#region Data Members
		/// <summary>
		/// Person whose records are listed; it stays 0 until Requery(personID, connection) is
		/// called, and both the parameterless Requery and AddObject use it.
		/// </summary>
		private int m_iPersonID;
		private System.Windows.Forms.ColumnHeader colFMLA;
		private System.Windows.Forms.ColumnHeader colRequested;
		private System.Windows.Forms.ColumnHeader colFirstDayOff;
		private System.Windows.Forms.ColumnHeader colAnticipatedLastDayOff;
		private System.Windows.Forms.ColumnHeader colStatus;

		/// <summary>
		/// Set only by Init, which must run before the parameterless Requery, AddObject, EditObject
		/// or DeleteObject, since all of them reach the connection or syncs through it.
		/// </summary>
		private WellaRia.Global m_oGlobal;
		private System.ComponentModel.Container components = null;

		public ctlFMLAListForEmployee()
		{
			InitializeComponent();
		}
		#endregion
		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// m_oGlobal is set only by Init, so before Init there is no subscription to
				// remove.
				if (m_oGlobal != null && m_oGlobal.Syncs.FMLASync != null)
				{
					m_oGlobal.Syncs.FMLASync.Unsubscribe(this);
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion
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
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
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
			// ctlFMLAListForEmployee
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems});
			this.Name = "ctlFMLAListForEmployee";
			this.Size = new System.Drawing.Size(592, 352);
			this.ResumeLayout(false);

		}
		#endregion

		#region Init
		public void Init(Global global)
		{
			m_oGlobal = global;

			m_oGlobal.Syncs.FMLASync.Subscribe(this);
		}
		#endregion

		#region Requery
		/// <summary>
		/// The connection stays open afterwards; the caller opened it and must close it.
		/// </summary>
		public void Requery(int personID, SqlConnection openConnection)
		{
			m_iPersonID = personID;
			FMLASelect[] oFMLAs = FMLAs.List(openConnection, m_iPersonID);
			Requery(oFMLAs);
		}

		public void Requery()
		{
			// The records are fetched into a local array and the connection is closed in finally
			// before the rows are built, so a failed query still leaves the connection closed.
			m_oGlobal.Connection.Open();
			FMLASelect[] oFMLAs;
			try
			{
				oFMLAs = FMLAs.List(m_oGlobal.Connection, m_iPersonID);
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}
			Requery(oFMLAs);
		}

		private void Requery(FMLASelect[] oFMLAs)
		{
			// Clear the items before re-loading them
			lvItems.Items.Clear();

			// Each row's first column is ListAs, followed by status and the three dates in column
			// order; the Tag holds the FMLAID.
			foreach (FMLASelect oFMLA in oFMLAs)
			{
				// Create a new list item
				ListViewItem oItem = lvItems.Items.Add(oFMLA.ListAs);
				oItem.Tag = oFMLA.FMLAID;
				oItem.SubItems.Add(oFMLA.Status.ToString());
				oItem.SubItems.Add(oFMLA.RequestedDate.ToShortDateString());
				oItem.SubItems.Add(oFMLA.FirstDayOff.ToShortDateString(""));
				oItem.SubItems.Add(oFMLA.AnticipatedLastDayOff.ToShortDateString(""));
			}
		}
		#endregion

		#region Absence List Events

		#region Add/Edit/Delete
		/// <summary>
		/// Add does not open an FMLA form directly; it shows a dialog that asks for the absence
		/// type, for the current person.
		/// </summary>
		protected override void AddObject()
		{
			frmAbsenceAddAskType frm = new frmAbsenceAddAskType();
			frm.ShowDialog(this, m_oGlobal, m_iPersonID);
		}

		protected override void EditObject()
		{
			frmFMLA frm = new frmFMLA();
			frm.ShowDialogForFMLA(this, m_oGlobal, this.SelectedInt);
		}

		protected override void DeleteObject()
		{
			// Nothing changes unless the user confirms. The database row is deleted first, and
			// only then is the list row removed and the buttons refreshed.
			if (StandardMsgs.ConfirmDelete(this))
			{
				m_oGlobal.Connection.Open();
				try
				{
					FMLAs.Delete(m_oGlobal.Connection, this.SelectedInt);
				}
				finally
				{
					m_oGlobal.Connection.Close();
				}
				this.RemoveSelectedItemAndSelectNextItem();
				this.EnableDisableButtons();
				// The sync is told of the change, with this control passed as the caller.
				m_oGlobal.Syncs.FMLASync.Requery(this);
			}
		}
		#endregion

		#endregion

		/// <summary>
		/// Edit and Delete stay enabled only while a row is selected; with zero selected rows both
		/// are disabled.
		/// </summary>
		private void lvItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.btnEdit.Enabled = lvItems.SelectedItems.Count > 0;
			this.btnDelete.Enabled = lvItems.SelectedItems.Count > 0;			
		}
	}
}
