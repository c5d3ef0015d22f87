/*
 * Edits a person's work address in six text boxes, relabels them from the company's caption table,
 * and shows or hides them by permission. Each property setter unhooks HandleDirty around its own
 * assignment, so only typing reaches HandleDirty. HandleDirty sets the public Dirty flag and
 * raises DirtyRaised once per change from clean to dirty. The host loads values through the
 * properties, listens for DirtyRaised, and sets Dirty back to false itself; nothing here ever
 * resets it.
 */
using System;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// Work address panel of the person window. Values set from code do not mark it dirty; the first typed
	/// change raises DirtyRaised, and the host clears Dirty once it has saved.
	/// </summary>
	public class ctlWorkAddress : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox txtWorkAddress;
		private System.Windows.Forms.Label lblWorkAddress;
		private System.Windows.Forms.TextBox txtWorkAddress2;
		private System.Windows.Forms.TextBox txtWorkCity;
		private System.Windows.Forms.Label lblWorkCity;
		private System.Windows.Forms.TextBox txtWorkState;
		private System.Windows.Forms.Label lblWorkState;
		private System.Windows.Forms.TextBox txtWorkZip;
		private System.Windows.Forms.Label lblWorkZip;
		private System.Windows.Forms.TextBox txtWorkCountry;
		private System.Windows.Forms.Label lblWorkCountry;
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set only by HandleDirty, and while it stays true further edits raise nothing, so the
		/// host must reset it to hear about the next edit.
		/// </summary>
		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlWorkAddress()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Takes the company's own captions for the fields (Zip may be Postal Code, and so on).
		/// </summary>
		public void Requery(QuaroTo.Global global)
		{
			SetLabel(global, lblWorkAddress, PeopleFieldEnum.WorkAddress);
			SetLabel(global, lblWorkCity, PeopleFieldEnum.WorkCity);
			SetLabel(global, lblWorkState, PeopleFieldEnum.WorkState);
			SetLabel(global, lblWorkZip, PeopleFieldEnum.WorkZip);
			SetLabel(global, lblWorkCountry, PeopleFieldEnum.WorkCountry);
		}

		private static void SetLabel(QuaroTo.Global global, Label label, PeopleFieldEnum field)
		{
			// A missing table, a missing key or an entry that is not a string all give null, and
			// an empty caption is skipped too, so in those cases the label keeps its designer text
			// such as "Zip".
			string text = global.LabelHash == null ? null : global.LabelHash[field] as string;
			if (text != null && text.Length > 0)
				label.Text = text;
		}

		/// <summary>
		/// Read shows the fields, Write lets them be edited.
		/// </summary>
		public void SetPermission(ReadWriteEnum permission)
		{
			bool read = (permission & ReadWriteEnum.Read) != 0;
			// With Read, every control except lblDenied is shown; without it, only lblDenied is
			// shown, and it sits over the first row at (0, 0).
			foreach (Control control in Controls)
				control.Visible = read ? control != lblDenied : control == lblDenied;
			// Write is tested separately from Read, so Read alone gives visible but read-only
			// boxes.
			txtWorkAddress.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtWorkAddress2.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtWorkCity.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtWorkState.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtWorkZip.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtWorkCountry.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
		}

		public string WorkAddress
		{
			get { return txtWorkAddress.Text; }
			set
			{
				// Unhooking first keeps the TextChanged event raised by this assignment away from
				// HandleDirty, so loading a record leaves Dirty unchanged. Re-adding afterwards
				// leaves exactly one subscription, the one InitializeComponent made, because
				// delegate removal matches by target and method.
				txtWorkAddress.TextChanged -= new EventHandler(HandleDirty);
				txtWorkAddress.Text = value;
				txtWorkAddress.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string WorkAddress2
		{
			get { return txtWorkAddress2.Text; }
			set
			{
				txtWorkAddress2.TextChanged -= new EventHandler(HandleDirty);
				txtWorkAddress2.Text = value;
				txtWorkAddress2.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string WorkCity
		{
			get { return txtWorkCity.Text; }
			set
			{
				txtWorkCity.TextChanged -= new EventHandler(HandleDirty);
				txtWorkCity.Text = value;
				txtWorkCity.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string WorkState
		{
			get { return txtWorkState.Text; }
			set
			{
				txtWorkState.TextChanged -= new EventHandler(HandleDirty);
				txtWorkState.Text = value;
				txtWorkState.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string WorkZip
		{
			get { return txtWorkZip.Text; }
			set
			{
				txtWorkZip.TextChanged -= new EventHandler(HandleDirty);
				txtWorkZip.Text = value;
				txtWorkZip.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string WorkCountry
		{
			get { return txtWorkCountry.Text; }
			set
			{
				txtWorkCountry.TextChanged -= new EventHandler(HandleDirty);
				txtWorkCountry.Text = value;
				txtWorkCountry.TextChanged += new EventHandler(HandleDirty);
			}
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			// Only the change from clean to dirty is reported.
			bool wasDirty = Dirty;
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
			this.txtWorkAddress = new System.Windows.Forms.TextBox();
			this.lblWorkAddress = new System.Windows.Forms.Label();
			this.txtWorkAddress2 = new System.Windows.Forms.TextBox();
			this.txtWorkCity = new System.Windows.Forms.TextBox();
			this.lblWorkCity = new System.Windows.Forms.Label();
			this.txtWorkState = new System.Windows.Forms.TextBox();
			this.lblWorkState = new System.Windows.Forms.Label();
			this.txtWorkZip = new System.Windows.Forms.TextBox();
			this.lblWorkZip = new System.Windows.Forms.Label();
			this.txtWorkCountry = new System.Windows.Forms.TextBox();
			this.lblWorkCountry = new System.Windows.Forms.Label();
			this.lblDenied = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblWorkAddress
			// 
			this.lblWorkAddress.Location = new System.Drawing.Point(0, 0);
			this.lblWorkAddress.Name = "lblWorkAddress";
			this.lblWorkAddress.Size = new System.Drawing.Size(88, 20);
			this.lblWorkAddress.Text = "Address";
			this.lblWorkAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWorkAddress
			// 
			this.txtWorkAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkAddress.Location = new System.Drawing.Point(88, 0);
			this.txtWorkAddress.MaxLength = 50;
			this.txtWorkAddress.Name = "txtWorkAddress";
			this.txtWorkAddress.Size = new System.Drawing.Size(176, 20);
			this.txtWorkAddress.TabIndex = 0;
			this.txtWorkAddress.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// txtWorkAddress2
			// 
			this.txtWorkAddress2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkAddress2.Location = new System.Drawing.Point(88, 24);
			this.txtWorkAddress2.MaxLength = 50;
			this.txtWorkAddress2.Name = "txtWorkAddress2";
			this.txtWorkAddress2.Size = new System.Drawing.Size(176, 20);
			this.txtWorkAddress2.TabIndex = 1;
			this.txtWorkAddress2.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblWorkCity
			// 
			this.lblWorkCity.Location = new System.Drawing.Point(0, 48);
			this.lblWorkCity.Name = "lblWorkCity";
			this.lblWorkCity.Size = new System.Drawing.Size(88, 20);
			this.lblWorkCity.Text = "City";
			this.lblWorkCity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWorkCity
			// 
			this.txtWorkCity.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkCity.Location = new System.Drawing.Point(88, 48);
			this.txtWorkCity.MaxLength = 50;
			this.txtWorkCity.Name = "txtWorkCity";
			this.txtWorkCity.Size = new System.Drawing.Size(176, 20);
			this.txtWorkCity.TabIndex = 2;
			this.txtWorkCity.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblWorkState
			// 
			this.lblWorkState.Location = new System.Drawing.Point(0, 72);
			this.lblWorkState.Name = "lblWorkState";
			this.lblWorkState.Size = new System.Drawing.Size(88, 20);
			this.lblWorkState.Text = "State";
			this.lblWorkState.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWorkState
			// 
			this.txtWorkState.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkState.Location = new System.Drawing.Point(88, 72);
			this.txtWorkState.MaxLength = 50;
			this.txtWorkState.Name = "txtWorkState";
			this.txtWorkState.Size = new System.Drawing.Size(176, 20);
			this.txtWorkState.TabIndex = 3;
			this.txtWorkState.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblWorkZip
			// 
			this.lblWorkZip.Location = new System.Drawing.Point(0, 96);
			this.lblWorkZip.Name = "lblWorkZip";
			this.lblWorkZip.Size = new System.Drawing.Size(88, 20);
			this.lblWorkZip.Text = "Zip";
			this.lblWorkZip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWorkZip
			// 
			this.txtWorkZip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkZip.Location = new System.Drawing.Point(88, 96);
			this.txtWorkZip.MaxLength = 50;
			this.txtWorkZip.Name = "txtWorkZip";
			this.txtWorkZip.Size = new System.Drawing.Size(176, 20);
			this.txtWorkZip.TabIndex = 4;
			this.txtWorkZip.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblWorkCountry
			// 
			this.lblWorkCountry.Location = new System.Drawing.Point(0, 120);
			this.lblWorkCountry.Name = "lblWorkCountry";
			this.lblWorkCountry.Size = new System.Drawing.Size(88, 20);
			this.lblWorkCountry.Text = "Country";
			this.lblWorkCountry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtWorkCountry
			// 
			this.txtWorkCountry.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtWorkCountry.Location = new System.Drawing.Point(88, 120);
			this.txtWorkCountry.MaxLength = 50;
			this.txtWorkCountry.Name = "txtWorkCountry";
			this.txtWorkCountry.Size = new System.Drawing.Size(176, 20);
			this.txtWorkCountry.TabIndex = 5;
			this.txtWorkCountry.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDenied
			// 
			this.lblDenied.Location = new System.Drawing.Point(0, 0);
			this.lblDenied.Name = "lblDenied";
			this.lblDenied.Size = new System.Drawing.Size(264, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// ctlWorkAddress
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblWorkAddress,
				this.txtWorkAddress,
				this.txtWorkAddress2,
				this.lblWorkCity,
				this.txtWorkCity,
				this.lblWorkState,
				this.txtWorkState,
				this.lblWorkZip,
				this.txtWorkZip,
				this.lblWorkCountry,
				this.txtWorkCountry,
				this.lblDenied});
			this.Name = "ctlWorkAddress";
			this.Size = new System.Drawing.Size(264, 144);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
