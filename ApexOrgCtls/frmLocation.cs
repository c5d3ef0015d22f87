/*
 * Adds or edits one location in a fixed dialog of twelve labelled text boxes built in a loop. Each
 * ShowDialog overload stores the global context and the target ID, fills the boxes through
 * SetFields and shows the dialog. A null ID makes Save insert, and any other ID makes it update.
 * Save reads the boxes back through GetFields, checks the required fields, writes on a short-lived
 * connection and then broadcasts LocationsSync.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;

namespace ApexOrgCtls
{
	/// <summary>
	/// Add or edit one location (ctlLocation's Add and Edit buttons). Saving requeries every list
	/// subscribed to LocationsSync.
	/// </summary>
	public class frmLocation : System.Windows.Forms.Form
	{
		private Global m_oGlobal;
		/// <summary>
		/// A null value means Save inserts; after an insert it holds the new ID.
		/// </summary>
		private NullableInt m_oLocationID = NullableInt.Null;
		/// <summary>
		/// The boxes are indexed in s_sLabels order, and SetFields and GetFields both depend on
		/// that order.
		/// </summary>
		private TextBox[] m_oBoxes;
		private Button btnSave;
		private Button btnCancel;

		// The labels and the Location fields follow ctlLocation's column order.
		private static readonly string[] s_sLabels = {"Location", "Assistant", "Address", "Address (cont.)",
			"County", "City", "State", "ZIP", "Country", "Phone", "EEO Unit #", "Description"};

		public frmLocation()
		{
			InitializeComponent();
		}

		/// <summary>Adds a new location.</summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			// Resetting to null makes a reused form insert rather than update the last location.
			m_oLocationID = NullableInt.Null;
			this.Text = "Add Location";
			SetFields(new Location());
			base.ShowDialog(owner);
		}

		/// <summary>Edits the location with this ID.</summary>
		public void ShowDialog(IWin32Window owner, Global global, int locationID)
		{
			m_oGlobal = global;
			LocationX location;
			using (SqlConnection cn = global.OpenConnection())
			{
				location = Locations.Select(cn, locationID);
			}
			// When the location is gone, the user is warned and the dialog is never shown.
			if (location == null)
			{
				StandardMsgs.Warn(owner, "The location no longer exists.", "Location");
				return;
			}
			// The ID is stored only after the lookup succeeds.
			m_oLocationID = new NullableInt(locationID);
			this.Text = "Edit Location";
			SetFields(location);
			base.ShowDialog(owner);
		}

		private void SetFields(Location l)
		{
			string[] values = {l.ListAs, l.Assistant, l.Address, l.Address2, l.County, l.City, l.State,
				l.Zip, l.Country, l.Phone, l.EEOUnit, l.Description};
			// The values array and the boxes both have twelve entries; the loop would throw if
			// values were longer.
			for (int i = 0; i < values.Length; i++)
				m_oBoxes[i].Text = values[i];
		}

		private Location GetFields()
		{
			Location l = new Location();
			// Only the name is trimmed, so a name of spaces counts as empty. A city of spaces
			// still passes the length check below.
			l.ListAs = m_oBoxes[0].Text.Trim();
			l.Assistant = m_oBoxes[1].Text;
			l.Address = m_oBoxes[2].Text;
			l.Address2 = m_oBoxes[3].Text;
			l.County = m_oBoxes[4].Text;
			l.City = m_oBoxes[5].Text;
			l.State = m_oBoxes[6].Text;
			l.Zip = m_oBoxes[7].Text;
			l.Country = m_oBoxes[8].Text;
			l.Phone = m_oBoxes[9].Text;
			l.EEOUnit = m_oBoxes[10].Text;
			l.Description = m_oBoxes[11].Text;
			return l;
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Location location = GetFields();
			if (location.ListAs.Length == 0)
			{
				StandardMsgs.Warn(this, "Enter a name for the location.", "Location");
				return;
			}
			// CK_Location_CityStateZipCountryRequired: the database takes no location without these four.
			if (location.City.Length == 0 || location.State.Length == 0 || location.Zip.Length == 0 || location.Country.Length == 0)
			{
				StandardMsgs.Warn(this, "City, State\\Region, Zip\\Postal Code and Country are all required.", "Location");
				return;
			}
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				if (m_oLocationID.IsNull)
					m_oLocationID = new NullableInt(location.Insert(cn));
				else
					location.Update(cn, m_oLocationID.ID);
			}
			// The broadcast comes after the connection is disposed, so subscribed lists open their
			// own connections.
			m_oGlobal.Syncs.LocationsSync.Requery();
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Rows are spaced 26 pixels apart, so box 11 sits at y = 8 + 26 × 11 = 294. Box 11
		/// (Description) accepts 4000 characters and the others accept 50.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			m_oBoxes = new TextBox[s_sLabels.Length];
			for (int i = 0; i < s_sLabels.Length; i++)
			{
				Label label = new Label();
				label.Location = new System.Drawing.Point(8, 11 + 26 * i);
				label.Size = new System.Drawing.Size(96, 16);
				label.Text = s_sLabels[i];
				m_oBoxes[i] = new TextBox();
				m_oBoxes[i].Location = new System.Drawing.Point(112, 8 + 26 * i);
				m_oBoxes[i].Size = new System.Drawing.Size(264, 20);
				m_oBoxes[i].MaxLength = i == 11 ? 4000 : 50;
				m_oBoxes[i].TabIndex = i;
				this.Controls.Add(label);
				this.Controls.Add(m_oBoxes[i]);
			}
			this.btnSave = new Button();
			this.btnSave.Location = new System.Drawing.Point(176, 324);
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 20;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnCancel = new Button();
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(280, 324);
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Text = "Cancel";
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.btnCancel);
			this.AcceptButton = this.btnSave;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(386, 356);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmLocation";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Location";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
