/*
 * Lists company locations, one row per location, and lets the user add, edit and delete them. Init
 * keeps a closed connection, opens it briefly to read the current user's permission on company
 * locations, subscribes to a shared RequerySync and then fills the list. Between calls the
 * connection stays closed: each read or delete opens it and closes it in a finally. Add and edit
 * hand the connection and the sync to a location dialog. Delete removes the database record and
 * the row, then calls the sync's Requery with this control as the argument.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using PrisaTia;
using WelleFen;
using WellaRia;
using TorreRix;

namespace PelreTia
{
	public class ctlLocation : ctlAxDetail, IRequery
	{
		//
		// Private member
		//
		private SqlConnection m_oConnection;
		private System.Windows.Forms.ColumnHeader colAddress;
		private System.Windows.Forms.ColumnHeader colAddressCont;
		private System.Windows.Forms.ColumnHeader colCity;
		private System.Windows.Forms.ColumnHeader colState;
		private System.Windows.Forms.ColumnHeader colZip;
		private System.Windows.Forms.ColumnHeader colCountry;
		private System.Windows.Forms.ColumnHeader colPhone;
		private System.Windows.Forms.ColumnHeader colAssistant;
		private System.Windows.Forms.ColumnHeader colEEOUnit;
		private System.Windows.Forms.ColumnHeader colDescription;
		private System.Windows.Forms.ColumnHeader colLocation;
		private System.Windows.Forms.ColumnHeader colCounty;
		/// <summary>
		/// Assigned in Init and null until then, which is why Dispose checks it before
		/// unsubscribing.
		/// </summary>
		private RequerySync m_oLocationsSync;


		// 
		// Constructors/Destructors - See Base Class
		//
		public ctlLocation() : base()
		{
			//
			// Required for Designer support
			//
			InitializeComponent();
		}
		private System.ComponentModel.IContainer components = null;



		#region Other Public Methods
		public void Init(SqlConnection closedConnection, RequerySync locationsSync)
		{
			// The connection must arrive closed, because Open is called on it straight away and
			// SqlConnection.Open throws if it is already open.
			m_oConnection = closedConnection;

			// Open the connection.
			m_oConnection.Open();

			// Determine the user's permission level.
			ReadWriteCreateDeleteEnum permission;
			try	{permission = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(m_oConnection, PermissionObjectEnum.CompanyLocations);}
			finally {m_oConnection.Close();}

			// Set the permission level.
			SetPermission( permission );

			// Save the requery sync
			m_oLocationsSync = locationsSync;
			// The sync is stored and subscribed before the first Requery, so the list is bound
			// only once the control can hear about changes.
			m_oLocationsSync.Subscribe(this);

			// Bind the data.
			Requery();
		}

		/// <summary>
		/// The caller owns the open connection, and this overload leaves it open.
		/// </summary>
		public void Requery(SqlConnection openConnection)
		{
			// Get all the locations.
			LocationSelect[] opLocations = Locations.List(openConnection);

			// Update the display.
			this.Requery(opLocations);
		}

		public void Requery()
		{
			// Open the connction.
			m_oConnection.Open();

			// Get all the locations.
			LocationSelect[] opLocations;
			try {opLocations = Locations.List(m_oConnection);}
			finally {m_oConnection.Close();}

			// Update the display.
			this.Requery(opLocations);
		}

		/// <summary>
		/// Every element is cast to LocationSelect, so any other Location type throws
		/// InvalidCastException. After the refill, a saved index of -1 (nothing selected) becomes
		/// 0, which selects the first row.
		/// </summary>
		public void Requery(Location[] oLocations)
		{
			// Remember the selected row.
			int iSaveSelectedIndex = base.SelectedIndex;

			// Clear the list.
			lvItems.Items.Clear();

			// Refill list.
			foreach (Location oLocationTemp in oLocations)
			{
				LocationSelect oLocation = (LocationSelect)oLocationTemp;

				// Subitems must be added in the same order as the columns in InitializeComponent:
				// Location, Assistant, Address, Address (cont.), County and so on through
				// Description. The Tag holds the LocationID.
				ListViewItem item = lvItems.Items.Add(oLocation.LocationText);
				item.Tag = oLocation.LocationID;
				item.SubItems.Add(oLocation.Assistant);
				item.SubItems.Add(oLocation.Address);
				item.SubItems.Add(oLocation.Address2);
				item.SubItems.Add(oLocation.County);
				item.SubItems.Add(oLocation.City);
				item.SubItems.Add(oLocation.State);
				item.SubItems.Add(oLocation.Zip);
				item.SubItems.Add(oLocation.Country);
				item.SubItems.Add(oLocation.Phone);
				item.SubItems.Add(oLocation.EEOUnit);
				item.SubItems.Add(StringUtilities.CleanNote(oLocation.Description));
			}

			// Restore the selected row.
			base.SelectedIndex = (iSaveSelectedIndex<0 ? 0 : iSaveSelectedIndex);
			
			//enable/disable buttons
			EnableDisableButtons();

		}
		#endregion
		
		#region Event Handlers
		/// <summary>
		/// Enables both Edit and Delete whenever this handler runs.
		/// </summary>
		private void HandleClick(object sender, System.EventArgs e)
		{
			btnEdit.Enabled = true;
			btnDelete.Enabled = true;
		}
		#endregion

		#region Event Trigger Methods
		protected override void AddObject()
		{
			frmLocation f = new frmLocation();
			f.ShowDialog(this, m_oConnection, m_oLocationsSync);
		}
		protected override void EditObject()
		{
			frmLocation f = new frmLocation();
			f.ShowDialog(this, m_oConnection, this.SelectedInt, m_oLocationsSync);
		}
		protected override void DeleteObject()
		{
			// Nothing is deleted unless the user confirms.
			if (StandardMsgs.ConfirmDelete(this))
			{
				// Delete it.
				m_oConnection.Open();
				// The connection is closed in the finally even when Delete throws, so Init's
				// closed-connection rule still holds.
				try	{Locations.Delete(m_oConnection, this.SelectedInt);}
				finally {m_oConnection.Close();}

				// Update the display.
				base.RemoveSelectedItemAndSelectNextItem();
				this.EnableDisableButtons();
				// The row has already been removed here, so the sync is asked to requery with this
				// control passed in.
				this.m_oLocationsSync.Requery(this);
			}
		}
		#endregion
	
		#region Dispose()

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (m_oLocationsSync != null)
				{
					// Unsubscribing drops the sync's reference to this disposed control.
					this.m_oLocationsSync.Unsubscribe(this);
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.colAddress = new System.Windows.Forms.ColumnHeader();
			this.colAddressCont = new System.Windows.Forms.ColumnHeader();
			this.colCity = new System.Windows.Forms.ColumnHeader();
			this.colState = new System.Windows.Forms.ColumnHeader();
			this.colZip = new System.Windows.Forms.ColumnHeader();
			this.colCountry = new System.Windows.Forms.ColumnHeader();
			this.colPhone = new System.Windows.Forms.ColumnHeader();
			this.colAssistant = new System.Windows.Forms.ColumnHeader();
			this.colEEOUnit = new System.Windows.Forms.ColumnHeader();
			this.colDescription = new System.Windows.Forms.ColumnHeader();
			this.colLocation = new System.Windows.Forms.ColumnHeader();
			this.colCounty = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colLocation,
																					  this.colAssistant,
																					  this.colAddress,
																					  this.colAddressCont,
																					  this.colCounty,
																					  this.colCity,
																					  this.colState,
																					  this.colZip,
																					  this.colCountry,
																					  this.colPhone,
																					  this.colEEOUnit,
																					  this.colDescription});
			// 
			// colAddress
			// 
			this.colAddress.Text = "Address";
			this.colAddress.Width = 160;
			// 
			// colAddressCont
			// 
			this.colAddressCont.Text = "Address (cont.)";
			this.colAddressCont.Width = 160;
			// 
			// colCity
			// 
			this.colCity.Text = "City";
			this.colCity.Width = 120;
			// 
			// colState
			// 
			this.colState.Text = "State";
			this.colState.Width = 120;
			// 
			// colZip
			// 
			this.colZip.Text = "ZIP";
			this.colZip.Width = 90;
			// 
			// colCountry
			// 
			this.colCountry.Text = "Country";
			this.colCountry.Width = 160;
			// 
			// colPhone
			// 
			this.colPhone.Text = "Phone";
			this.colPhone.Width = 90;
			// 
			// colAssistant
			// 
			this.colAssistant.Text = "Assistant";
			this.colAssistant.Width = 90;
			// 
			// colEEOUnit
			// 
			this.colEEOUnit.Text = "EEO Unit #";
			this.colEEOUnit.Width = 120;
			// 
			// colDescription
			// 
			this.colDescription.Text = "Description";
			this.colDescription.Width = 160;
			// 
			// colLocation
			// 
			this.colLocation.Text = "Location";
			this.colLocation.Width = 90;
			// 
			// colCounty
			// 
			this.colCounty.Text = "County";
			this.colCounty.Width = 120;
			// 
			// ctlLocation
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems});
			this.Name = "ctlLocation";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
