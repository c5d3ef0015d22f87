/*
 * Shows and edits one person's home address in six text boxes, tracks whether the user changed any
 * of them, and hides or locks them according to permission. The host calls Requery for captions,
 * SetPermission for access, and the property setters to load values. The setters detach
 * HandleDirty while writing, so only typing sets Dirty. HandleDirty raises DirtyRaised once per
 * change from clean to dirty, and nothing in this control resets Dirty.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// Home address panel of the person window. Values set from code do not mark it dirty; the first typed
	/// change raises DirtyRaised, and the host clears Dirty once it has saved.
	/// </summary>
	public class ctlHomeAddress : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox txtHomeAddress;
		private System.Windows.Forms.Label lblHomeAddress;
		private System.Windows.Forms.TextBox txtHomeAddress2;
		private System.Windows.Forms.TextBox txtHomeCity;
		private System.Windows.Forms.Label lblHomeCity;
		private System.Windows.Forms.TextBox txtHomeState;
		private System.Windows.Forms.Label lblHomeState;
		private System.Windows.Forms.TextBox txtHomeZip;
		private System.Windows.Forms.Label lblHomeZip;
		private System.Windows.Forms.TextBox txtHomeCountry;
		private System.Windows.Forms.Label lblHomeCountry;
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// HandleDirty sets this to true; no code in this control sets it back to false.
		/// </summary>
		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlHomeAddress()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Takes the company's own captions for the fields (Zip may be Postal Code, and so on).
		/// </summary>
		public void Requery(QuaroTo.Global global)
		{
			SetLabel(global, lblHomeAddress, PeopleFieldEnum.HomeAddress);
			SetLabel(global, lblHomeCity, PeopleFieldEnum.HomeCity);
			SetLabel(global, lblHomeState, PeopleFieldEnum.HomeState);
			SetLabel(global, lblHomeZip, PeopleFieldEnum.HomeZip);
			SetLabel(global, lblHomeCountry, PeopleFieldEnum.HomeCountry);
		}

		private static void SetLabel(QuaroTo.Global global, Label label, PeopleFieldEnum field)
		{
			// A missing hash, a missing key or an empty caption leaves the designer text, such as
			// Zip, in place.
			string text = global.LabelHash == null ? null : global.LabelHash[field] as string;
			if (text != null && text.Length > 0)
				label.Text = text;
		}

		/// <summary>
		/// Read shows the fields, Write lets them be edited.
		/// </summary>
		public void SetPermission(ReadWriteEnum permission)
		{
			// With Read, every control except lblDenied is shown; without it, only lblDenied is
			// visible, and it sits over the address row.
			bool read = (permission & ReadWriteEnum.Read) != 0;
			foreach (Control control in Controls)
				control.Visible = read ? control != lblDenied : control == lblDenied;
			// Each box is read-only unless the Write bit is set, whatever the Read bit says.
			txtHomeAddress.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtHomeAddress2.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtHomeCity.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtHomeState.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtHomeZip.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtHomeCountry.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
		}

		/// <summary>
		/// Each getter returns the box text as typed and untrimmed, and the designer caps every box
		/// at 50 characters.
		/// </summary>
		public string HomeAddress
		{
			get { return txtHomeAddress.Text; }
			set
			{
				// Detaching first keeps a value loaded from code from marking the control dirty. A
				// new delegate for the same method and target equals the designer's subscription,
				// so the -= really removes it.
				txtHomeAddress.TextChanged -= new EventHandler(HandleDirty);
				txtHomeAddress.Text = value;
				txtHomeAddress.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string HomeAddress2
		{
			get { return txtHomeAddress2.Text; }
			set
			{
				txtHomeAddress2.TextChanged -= new EventHandler(HandleDirty);
				txtHomeAddress2.Text = value;
				txtHomeAddress2.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string HomeCity
		{
			get { return txtHomeCity.Text; }
			set
			{
				txtHomeCity.TextChanged -= new EventHandler(HandleDirty);
				txtHomeCity.Text = value;
				txtHomeCity.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string HomeState
		{
			get { return txtHomeState.Text; }
			set
			{
				txtHomeState.TextChanged -= new EventHandler(HandleDirty);
				txtHomeState.Text = value;
				txtHomeState.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string HomeZip
		{
			get { return txtHomeZip.Text; }
			set
			{
				txtHomeZip.TextChanged -= new EventHandler(HandleDirty);
				txtHomeZip.Text = value;
				txtHomeZip.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string HomeCountry
		{
			get { return txtHomeCountry.Text; }
			set
			{
				txtHomeCountry.TextChanged -= new EventHandler(HandleDirty);
				txtHomeCountry.Text = value;
				txtHomeCountry.TextChanged += new EventHandler(HandleDirty);
			}
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			// Only the change from clean to dirty is reported.
			bool wasDirty = Dirty;
			// Example: typing in City and then Zip sets Dirty on the first keystroke and raises
			// DirtyRaised once. The Zip edits raise nothing until the host clears Dirty.
			Dirty = true;
			if (!wasDirty && DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.txtHomeAddress = new System.Windows.Forms.TextBox();
			this.lblHomeAddress = new System.Windows.Forms.Label();
			this.txtHomeAddress2 = new System.Windows.Forms.TextBox();
			this.txtHomeCity = new System.Windows.Forms.TextBox();
			this.lblHomeCity = new System.Windows.Forms.Label();
			this.txtHomeState = new System.Windows.Forms.TextBox();
			this.lblHomeState = new System.Windows.Forms.Label();
			this.txtHomeZip = new System.Windows.Forms.TextBox();
			this.lblHomeZip = new System.Windows.Forms.Label();
			this.txtHomeCountry = new System.Windows.Forms.TextBox();
			this.lblHomeCountry = new System.Windows.Forms.Label();
			this.lblDenied = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblHomeAddress
			// 
			this.lblHomeAddress.Location = new System.Drawing.Point(0, 0);
			this.lblHomeAddress.Name = "lblHomeAddress";
			this.lblHomeAddress.Size = new System.Drawing.Size(88, 20);
			this.lblHomeAddress.Text = "Address";
			this.lblHomeAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtHomeAddress
			// 
			this.txtHomeAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtHomeAddress.Location = new System.Drawing.Point(88, 0);
			this.txtHomeAddress.MaxLength = 50;
			this.txtHomeAddress.Name = "txtHomeAddress";
			this.txtHomeAddress.Size = new System.Drawing.Size(176, 20);
			this.txtHomeAddress.TabIndex = 0;
			this.txtHomeAddress.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// txtHomeAddress2
			// 
			this.txtHomeAddress2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtHomeAddress2.Location = new System.Drawing.Point(88, 24);
			this.txtHomeAddress2.MaxLength = 50;
			this.txtHomeAddress2.Name = "txtHomeAddress2";
			this.txtHomeAddress2.Size = new System.Drawing.Size(176, 20);
			this.txtHomeAddress2.TabIndex = 1;
			this.txtHomeAddress2.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblHomeCity
			// 
			this.lblHomeCity.Location = new System.Drawing.Point(0, 48);
			this.lblHomeCity.Name = "lblHomeCity";
			this.lblHomeCity.Size = new System.Drawing.Size(88, 20);
			this.lblHomeCity.Text = "City";
			this.lblHomeCity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtHomeCity
			// 
			this.txtHomeCity.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtHomeCity.Location = new System.Drawing.Point(88, 48);
			this.txtHomeCity.MaxLength = 50;
			this.txtHomeCity.Name = "txtHomeCity";
			this.txtHomeCity.Size = new System.Drawing.Size(176, 20);
			this.txtHomeCity.TabIndex = 2;
			this.txtHomeCity.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblHomeState
			// 
			this.lblHomeState.Location = new System.Drawing.Point(0, 72);
			this.lblHomeState.Name = "lblHomeState";
			this.lblHomeState.Size = new System.Drawing.Size(88, 20);
			this.lblHomeState.Text = "State";
			this.lblHomeState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtHomeState
			// 
			this.txtHomeState.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtHomeState.Location = new System.Drawing.Point(88, 72);
			this.txtHomeState.MaxLength = 50;
			this.txtHomeState.Name = "txtHomeState";
			this.txtHomeState.Size = new System.Drawing.Size(176, 20);
			this.txtHomeState.TabIndex = 3;
			this.txtHomeState.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblHomeZip
			// 
			this.lblHomeZip.Location = new System.Drawing.Point(0, 96);
			this.lblHomeZip.Name = "lblHomeZip";
			this.lblHomeZip.Size = new System.Drawing.Size(88, 20);
			this.lblHomeZip.Text = "Zip";
			this.lblHomeZip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtHomeZip
			// 
			this.txtHomeZip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtHomeZip.Location = new System.Drawing.Point(88, 96);
			this.txtHomeZip.MaxLength = 50;
			this.txtHomeZip.Name = "txtHomeZip";
			this.txtHomeZip.Size = new System.Drawing.Size(176, 20);
			this.txtHomeZip.TabIndex = 4;
			this.txtHomeZip.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblHomeCountry
			// 
			this.lblHomeCountry.Location = new System.Drawing.Point(0, 120);
			this.lblHomeCountry.Name = "lblHomeCountry";
			this.lblHomeCountry.Size = new System.Drawing.Size(88, 20);
			this.lblHomeCountry.Text = "Country";
			this.lblHomeCountry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtHomeCountry
			// 
			this.txtHomeCountry.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtHomeCountry.Location = new System.Drawing.Point(88, 120);
			this.txtHomeCountry.MaxLength = 50;
			this.txtHomeCountry.Name = "txtHomeCountry";
			this.txtHomeCountry.Size = new System.Drawing.Size(176, 20);
			this.txtHomeCountry.TabIndex = 5;
			this.txtHomeCountry.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDenied
			// 
			this.lblDenied.Location = new System.Drawing.Point(0, 0);
			this.lblDenied.Name = "lblDenied";
			this.lblDenied.Size = new System.Drawing.Size(264, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// ctlHomeAddress
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblHomeAddress,
				this.txtHomeAddress,
				this.txtHomeAddress2,
				this.lblHomeCity,
				this.txtHomeCity,
				this.lblHomeState,
				this.txtHomeState,
				this.lblHomeZip,
				this.txtHomeZip,
				this.lblHomeCountry,
				this.txtHomeCountry,
				this.lblDenied});
			this.Name = "ctlHomeAddress";
			this.Size = new System.Drawing.Size(264, 144);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
