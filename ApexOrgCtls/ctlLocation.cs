using System;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using SelriVel;
using QuaroTo;
using WellaRia;

namespace ApexOrgCtls
{
	/// <summary>
	/// Maintenance screen to enter and maintain location into the Location table.
	/// </summary>
	public class ctlLocation : ctlAxDetail
	{
		private ColumnHeader colAddress;
		private ColumnHeader colAddressCont;
		private ColumnHeader colCity;
		private ColumnHeader colState;
		private ColumnHeader colZip;
		private ColumnHeader colCountry;
		private ColumnHeader colPhone;
		private ColumnHeader colAssistant;
		private ColumnHeader colEEOUnit;
		private ColumnHeader colDescription;
		private ColumnHeader colLocation;
		private ColumnHeader colCounty;
		/// <summary>
		/// Set by Init. Dispose checks it to know whether the LocationsSync subscription exists.
		/// </summary>
		private Global m_oGlobal;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		///  Sets up the main window and calls for the controls to be sent to the user.
		/// </summary>
		public ctlLocation()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// setup the permissions, sync events, and fill the list of items from the database
		/// </summary>
		/// <param name="global">global object</param>
		public void Init(Global global)
		{
			m_oGlobal = global;
			// get current user's permissions
			WriteCreateDeleteEnum permission;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				permission = Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectWCDEnum.Locations);
			}
			base.SetPermission(permission);
			
			// Any requery raised through LocationsSync refreshes this list. Dispose removes the
			// subscription.
			m_oGlobal.Syncs.LocationsSync.Subscribe(new VoidDelegate(this.Requery));

			// fill our list of items
			Requery();
		}
	
		/// <summary>
		/// refresh the list of data in the list view using the object
		/// </summary>
		/// <param name="openConnection">sql connection to use</param>
		public void Requery(SqlConnection openConnection)
		{
			LocationX[] oLocations = Locations.List(openConnection);
			// A LocationX[] is accepted as Location[] through array covariance.
			Requery(oLocations);
		}

		/// <summary>
		/// refresh the list of data in the list view from the database
		/// </summary>
		public override void Requery()
		{
			LocationX[] oLocations;
			using(SqlConnection openConnection = this.m_oGlobal.OpenConnection())
			{
				oLocations = Locations.List(openConnection);
			}
			Requery(oLocations);
		}

		/// <summary>
		/// refresh the list of data in the list view using the passed array
		/// </summary>
		/// <param name="oLocations">Array of Locations</param>
		public void Requery(Location[] oLocations)
		{
			// Captured before Clear, which drops the selection.
			int index = SelectedIndex;
			lvItems.Items.Clear();

			LocationX oLocX;
			ListViewItem oListItem;
			foreach (Location oLoc in oLocations)
			{
				// Every element must be a LocationX, or this cast throws InvalidCastException.
				oLocX = (LocationX)oLoc;
					
				// create the row
				oListItem = lvItems.Items.Add(oLocX.ListAs);
				// Tag holds the location ID, which DeleteObject unboxes as int. The sub-items
				// below must follow the lvItems column order: Location, Assistant, Address,
				// Address (cont.), County, City, State, ZIP, Country, Phone, EEO Unit #,
				// Description.
				oListItem.Tag = oLocX.LocationID;

				// update the other columns
				oListItem.SubItems.Add(oLocX.Assistant);
				oListItem.SubItems.Add(oLocX.Address);
				oListItem.SubItems.Add(oLocX.Address2);
				oListItem.SubItems.Add(oLocX.County);
				oListItem.SubItems.Add(oLocX.City);
				oListItem.SubItems.Add(oLocX.State);
				oListItem.SubItems.Add(oLocX.Zip);
				oListItem.SubItems.Add(oLocX.Country);
				oListItem.SubItems.Add(oLocX.Phone);
				oListItem.SubItems.Add(oLocX.EEOUnit);
				oListItem.SubItems.Add(StringUtilities.CleanNote(oLocX.Description));
			}
		
			// reset the selection to the original index
			SelectedIndex = index<0?0:index;
			// The selection was just reset, with no selection (-1) becoming the first row (0), so
			// the button states are re-evaluated.
			base.EnableDisableButtons();
		}

		/// <summary>Handles the event when the list is clicked </summary>
		/// <param name="sender">Object.</param>
		/// <param name="e">Event Arguments.</param>
		private void HandleClick(object sender, System.EventArgs e)
		{
			btnEdit.Enabled = true;
			btnDelete.Enabled = true;
		}

		/// <summary>
		/// Shows the screen to enter/maintain Location information.
		/// </summary>
		protected override void AddObject()
		{
			using (frmLocation frm = new frmLocation())
			{
				frm.ShowDialog(this, m_oGlobal);
			}
		}

		/// <summary>
		/// Shows the screen to enter/maintain Location information.  Finds the whichever item 
		/// is selected in the list box and passes it's Location id to the frmLocation dialog box 
		/// </summary>
		protected override void EditObject()
		{
			using (frmLocation frm = new frmLocation())
			{
				frm.ShowDialog(this, m_oGlobal, this.SelectedInt);
			}
		}

		/// <summary>
		/// Deletes the Location if its allowed.
		/// </summary>
		protected override void DeleteObject()
		{
			// we need an IListItem for the current object
			ListViewItem item = this.SelectedItem;
			// Requery stored the location ID as an int in Tag, so this unbox matches.
			IListItem deleteItem = new ListItem(item.Text, (int)item.Tag);

			// no object is provided for the type
			bool deleted = DeleteSelectedObject("Location", 
				deleteItem,
				m_oGlobal.ConnectionString,
				new SqlConnectionIntReturnStringDelegate(Locations.DeleteTest),
				new SqlConnectionIntNullableIntDelegate(Locations.Delete),
				new SqlConnectionReturnIListItemsDelegate(MyListLocations),
				(SqlConnectionIntDelegate)null);
			
			// Requery syncs
			if (deleted)
			{
				// Only a delete that went through triggers a LocationsSync requery.
				m_oGlobal.Syncs.LocationsSync.Requery(new VoidDelegate(this.Requery));
			}
		}
		private IListItem[] MyListLocations(SqlConnection openConnection)
		{
			return Locations.List(openConnection);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing )
			{
				// If Init never ran, nothing was subscribed.
				if (m_oGlobal != null)
				{
					// A new delegate over the same object and method compares equal to the one
					// subscribed in Init.
					m_oGlobal.Syncs.LocationsSync.Unsubscribe(new VoidDelegate(this.Requery));
				}
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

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
