/*
 * Shows a read-only list of FMLA records across employees, chosen by an organization filter, with
 * one row per record: employee name, FMLA listing text, status and three dates. Each row's Tag
 * holds the record's FMLAID. Init stores a closed connection and subscribes this control to a
 * RequerySync, and Dispose unsubscribes it. Requery(connection, org) stores the filter and loads
 * rows using the caller's open connection. The parameterless Requery reuses that stored filter and
 * opens and closes the stored connection around the load.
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
	/// Summary description for ctlFMLAListForCompanyRO.
	/// </summary>
	public class ctlFMLAListForCompanyRO : System.Windows.Forms.UserControl, IRequery
	{
		private System.Windows.Forms.ListView lvItems;

		private System.ComponentModel.Container components = null;

		private SqlConnection m_oConnection;
		private System.Windows.Forms.ColumnHeader colFMLA;
		private System.Windows.Forms.ColumnHeader colRequested;
		private System.Windows.Forms.ColumnHeader colFirstDayOff;
		private System.Windows.Forms.ColumnHeader colAnticipatedLastDayOff;
		private System.Windows.Forms.ColumnHeader colEmployee;
		private System.Windows.Forms.ColumnHeader colStatus;
		/// <summary>
		/// Set only by Init; Dispose unsubscribes only when it is set, so disposing before Init
		/// skips that step.
		/// </summary>
		private RequerySync m_oFMLASync;
		/// <summary>
		/// Filter from the last Requery(connection, org) call; it is null until that call, and the
		/// parameterless Requery passes whatever is stored.
		/// </summary>
		private EmployeeOrgFilter m_oOrgFilter;

		public ctlFMLAListForCompanyRO()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The connection must arrive closed, since the parameterless Requery calls Open on it and
		/// SqlConnection throws when Open is called on an open connection.
		/// </summary>
		public void Init(SqlConnection closedConnection, RequerySync fmlaSync)
		{
			m_oFMLASync = fmlaSync;
			m_oConnection = closedConnection;
			m_oFMLASync.Subscribe(this);
		}

		public void Requery()
		{
			// The finally block closes the connection even if the load throws, so the next Open on
			// this shared connection can succeed.
			m_oConnection.Open();
			try
			{
				Requery(m_oConnection);
			}
			finally
			{
				m_oConnection.Close();
			}
		}

		/// <summary>
		/// The caller owns the open connection and closes it; the filter is kept for later
		/// parameterless requeries.
		/// </summary>
		public void Requery(SqlConnection openConnection, EmployeeOrgFilter org)
		{
			m_oOrgFilter = org;
			Requery(openConnection);
		}

		private void Requery(SqlConnection openConnection)
		{
			FMLASelect[] oFMLAs = FMLAs.List(openConnection, m_oOrgFilter);
			Requery(oFMLAs);
		}

		private void Requery(FMLASelect[] oFMLAs)
		{
			// Clear the items before re-loading them
			lvItems.Items.Clear();

			// Sub-items must be added in the designer's column order: Employee, FMLA, Status,
			// Requested, First Day Off, Anticipated Last Day Off.
			foreach (FMLASelect oFMLA in oFMLAs)
			{
				// Create a new list item
				ListViewItem oItem = lvItems.Items.Add(oFMLA.RequestingEmployeeFullName);
				oItem.Tag = oFMLA.FMLAID;
				oItem.SubItems.Add(oFMLA.ListAs);
				oItem.SubItems.Add(oFMLA.Status.ToString());
				oItem.SubItems.Add(oFMLA.RequestedDate.ToShortDateString());
				oItem.SubItems.Add(oFMLA.FirstDayOff.ToShortDateString(""));
				oItem.SubItems.Add(oFMLA.AnticipatedLastDayOff.ToShortDateString(""));
			}
		}


		public bool IsEmpty
		{
			get
			{
				return (lvItems.Items.Count == 0);
			}
		}

		/// <summary>
		/// This is the live collection, so callers read each row's Tag to get its FMLAID.
		/// </summary>
		public ListView.ListViewItemCollection Items
		{
			get
			{
				return lvItems.Items;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{

				if (m_oFMLASync != null)
				{
					m_oFMLASync.Unsubscribe(this);
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvItems = new System.Windows.Forms.ListView();
			this.colEmployee = new System.Windows.Forms.ColumnHeader();
			this.colFMLA = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.colRequested = new System.Windows.Forms.ColumnHeader();
			this.colFirstDayOff = new System.Windows.Forms.ColumnHeader();
			this.colAnticipatedLastDayOff = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.colEmployee,
																					   this.colFMLA,
																					   this.colStatus,
																					   this.colRequested,
																					   this.colFirstDayOff,
																					   this.colAnticipatedLastDayOff});
			this.lvItems.FullRowSelect = true;
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvItems.HideSelection = false;
			this.lvItems.MultiSelect = false;
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(632, 256);
			this.lvItems.TabIndex = 0;
			this.lvItems.View = System.Windows.Forms.View.Details;
			// 
			// colEmployee
			// 
			this.colEmployee.Text = "Employee";
			this.colEmployee.Width = 180;
			// 
			// colFMLA
			// 
			this.colFMLA.Text = "FMLA";
			this.colFMLA.Width = 160;
			// 
			// colStatus
			// 
			this.colStatus.Text = "Status";
			this.colStatus.Width = 104;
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
			// ctlFMLAListForCompanyRO
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lvItems});
			this.Name = "ctlFMLAListForCompanyRO";
			this.Size = new System.Drawing.Size(632, 256);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
