/*
 * Shows and edits a person's name fields, with title and suffix as combo boxes whose choices come
 * from the database. There is no loading flag: each property setter unhooks HandleDirty from the
 * box's TextChanged, writes the text and hooks it back, so only typed changes reach it.
 * InitWithOpenConnection uses a connection the caller has opened. It refills the choices and
 * replaces captions with any the global settings supply. SetPermission hides or locks the fields.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;

namespace GarriTia
{
	/// <summary>
	/// Name panel of the person window: title, first, middle and last name, suffix and credentials. Values set from code do not mark it dirty; the first typed
	/// change raises DirtyRaised, and the host clears Dirty once it has saved.
	/// </summary>
	public class ctlName : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ComboBox txtTitle;
		private System.Windows.Forms.Label lblTitle;
		private System.Windows.Forms.TextBox txtFirst;
		private System.Windows.Forms.Label lblFirst;
		private System.Windows.Forms.TextBox txtMiddle;
		private System.Windows.Forms.Label lblMiddle;
		private System.Windows.Forms.TextBox txtLast;
		private System.Windows.Forms.Label lblLast;
		private System.Windows.Forms.ComboBox txtSuffix;
		private System.Windows.Forms.Label lblSuffix;
		private System.Windows.Forms.TextBox txtCredentials;
		private System.Windows.Forms.Label lblCredentials;
		private System.Windows.Forms.Label lblDenied;
		private System.ComponentModel.Container components = null;

		public bool Dirty;
		public event EventHandler DirtyRaised;

		public ctlName()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Fills the title and suffix choices from the titles and suffixes already in use, and takes
		/// the company's captions for the fields. The shown values stay as they are.
		/// </summary>
		public void InitWithOpenConnection(QuaroTo.Global global, SqlConnection openConnection)
		{
			// The current title and suffix are saved so they can be put back after the item lists
			// are replaced; writing them through the setters keeps that write from counting as an
			// edit.
			string title = Title, suffix = Suffix;
			txtTitle.Items.Clear();
			txtTitle.Items.AddRange(People.ListTitles(openConnection));
			txtSuffix.Items.Clear();
			txtSuffix.Items.AddRange(People.ListSuffixes(openConnection));
			Title = title;
			Suffix = suffix;
			SetLabel(global, lblTitle, PeopleFieldEnum.Title);
			SetLabel(global, lblFirst, PeopleFieldEnum.FirstName);
			SetLabel(global, lblMiddle, PeopleFieldEnum.MiddleName);
			SetLabel(global, lblLast, PeopleFieldEnum.LastName);
			SetLabel(global, lblSuffix, PeopleFieldEnum.Suffix);
			SetLabel(global, lblCredentials, PeopleFieldEnum.Credentials);
		}

		/// <summary>
		/// When global has no LabelHash, or its entry for the field is not a non-empty string, the
		/// designer caption stays, so a caption is never blanked.
		/// </summary>
		private static void SetLabel(QuaroTo.Global global, Label label, PeopleFieldEnum field)
		{
			string text = global.LabelHash == null ? null : global.LabelHash[field] as string;
			if (text != null && text.Length > 0)
				label.Text = text;
		}

		/// <summary>
		/// Read shows the fields, Write lets them be edited.
		/// </summary>
		public void SetPermission(ReadWriteEnum permission)
		{
			// Read shows every control of the panel except lblDenied, which sits on the title row;
			// without Read, only lblDenied shows.
			bool read = (permission & ReadWriteEnum.Read) != 0;
			foreach (Control control in Controls)
				control.Visible = read ? control != lblDenied : control == lblDenied;
			// ComboBox has no ReadOnly, so title and suffix are disabled instead, while the text
			// boxes stay enabled but read-only without Write.
			txtTitle.Enabled = (permission & ReadWriteEnum.Write) != 0;
			txtFirst.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtMiddle.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtLast.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
			txtSuffix.Enabled = (permission & ReadWriteEnum.Write) != 0;
			txtCredentials.ReadOnly = (permission & ReadWriteEnum.Write) == 0;
		}

		public string Title
		{
			get { return txtTitle.Text; }
			set
			{
				// Detaching before the write and reattaching after keeps this assignment from
				// reaching HandleDirty; every setter below repeats the pattern.
				txtTitle.TextChanged -= new EventHandler(HandleDirty);
				txtTitle.Text = value;
				txtTitle.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string First
		{
			get { return txtFirst.Text; }
			set
			{
				txtFirst.TextChanged -= new EventHandler(HandleDirty);
				txtFirst.Text = value;
				txtFirst.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string Middle
		{
			get { return txtMiddle.Text; }
			set
			{
				txtMiddle.TextChanged -= new EventHandler(HandleDirty);
				txtMiddle.Text = value;
				txtMiddle.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string Last
		{
			get { return txtLast.Text; }
			set
			{
				txtLast.TextChanged -= new EventHandler(HandleDirty);
				txtLast.Text = value;
				txtLast.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string Suffix
		{
			get { return txtSuffix.Text; }
			set
			{
				txtSuffix.TextChanged -= new EventHandler(HandleDirty);
				txtSuffix.Text = value;
				txtSuffix.TextChanged += new EventHandler(HandleDirty);
			}
		}

		public string Credentials
		{
			get { return txtCredentials.Text; }
			set
			{
				txtCredentials.TextChanged -= new EventHandler(HandleDirty);
				txtCredentials.Text = value;
				txtCredentials.TextChanged += new EventHandler(HandleDirty);
			}
		}

		/// <summary>
		/// For example, the first keystroke turns Dirty from false to true and raises DirtyRaised;
		/// later keystrokes only set Dirty again. After the host sets Dirty to false, the next edit
		/// raises it once more.
		/// </summary>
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
		/// <summary>
		/// The subscriptions made here are the ones the property setters remove and restore.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtTitle = new System.Windows.Forms.ComboBox();
			this.lblTitle = new System.Windows.Forms.Label();
			this.txtFirst = new System.Windows.Forms.TextBox();
			this.lblFirst = new System.Windows.Forms.Label();
			this.txtMiddle = new System.Windows.Forms.TextBox();
			this.lblMiddle = new System.Windows.Forms.Label();
			this.txtLast = new System.Windows.Forms.TextBox();
			this.lblLast = new System.Windows.Forms.Label();
			this.txtSuffix = new System.Windows.Forms.ComboBox();
			this.lblSuffix = new System.Windows.Forms.Label();
			this.txtCredentials = new System.Windows.Forms.TextBox();
			this.lblCredentials = new System.Windows.Forms.Label();
			this.lblDenied = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Location = new System.Drawing.Point(0, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(88, 20);
			this.lblTitle.Text = "Title";
			this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtTitle
			// 
			this.txtTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtTitle.Location = new System.Drawing.Point(88, 0);
			this.txtTitle.Name = "txtTitle";
			this.txtTitle.Size = new System.Drawing.Size(176, 20);
			this.txtTitle.TabIndex = 0;
			this.txtTitle.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblFirst
			// 
			this.lblFirst.Location = new System.Drawing.Point(0, 24);
			this.lblFirst.Name = "lblFirst";
			this.lblFirst.Size = new System.Drawing.Size(88, 20);
			this.lblFirst.Text = "First";
			this.lblFirst.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtFirst
			// 
			this.txtFirst.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtFirst.Location = new System.Drawing.Point(88, 24);
			this.txtFirst.MaxLength = 50;
			this.txtFirst.Name = "txtFirst";
			this.txtFirst.Size = new System.Drawing.Size(176, 20);
			this.txtFirst.TabIndex = 1;
			this.txtFirst.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblMiddle
			// 
			this.lblMiddle.Location = new System.Drawing.Point(0, 48);
			this.lblMiddle.Name = "lblMiddle";
			this.lblMiddle.Size = new System.Drawing.Size(88, 20);
			this.lblMiddle.Text = "Middle";
			this.lblMiddle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtMiddle
			// 
			this.txtMiddle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtMiddle.Location = new System.Drawing.Point(88, 48);
			this.txtMiddle.MaxLength = 50;
			this.txtMiddle.Name = "txtMiddle";
			this.txtMiddle.Size = new System.Drawing.Size(176, 20);
			this.txtMiddle.TabIndex = 2;
			this.txtMiddle.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblLast
			// 
			this.lblLast.Location = new System.Drawing.Point(0, 72);
			this.lblLast.Name = "lblLast";
			this.lblLast.Size = new System.Drawing.Size(88, 20);
			this.lblLast.Text = "Last";
			this.lblLast.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtLast
			// 
			this.txtLast.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtLast.Location = new System.Drawing.Point(88, 72);
			this.txtLast.MaxLength = 50;
			this.txtLast.Name = "txtLast";
			this.txtLast.Size = new System.Drawing.Size(176, 20);
			this.txtLast.TabIndex = 3;
			this.txtLast.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblSuffix
			// 
			this.lblSuffix.Location = new System.Drawing.Point(0, 96);
			this.lblSuffix.Name = "lblSuffix";
			this.lblSuffix.Size = new System.Drawing.Size(88, 20);
			this.lblSuffix.Text = "Suffix";
			this.lblSuffix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtSuffix
			// 
			this.txtSuffix.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtSuffix.Location = new System.Drawing.Point(88, 96);
			this.txtSuffix.Name = "txtSuffix";
			this.txtSuffix.Size = new System.Drawing.Size(176, 20);
			this.txtSuffix.TabIndex = 4;
			this.txtSuffix.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblCredentials
			// 
			this.lblCredentials.Location = new System.Drawing.Point(0, 120);
			this.lblCredentials.Name = "lblCredentials";
			this.lblCredentials.Size = new System.Drawing.Size(88, 20);
			this.lblCredentials.Text = "Credentials";
			this.lblCredentials.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtCredentials
			// 
			this.txtCredentials.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtCredentials.Location = new System.Drawing.Point(88, 120);
			this.txtCredentials.MaxLength = 50;
			this.txtCredentials.Name = "txtCredentials";
			this.txtCredentials.Size = new System.Drawing.Size(176, 20);
			this.txtCredentials.TabIndex = 5;
			this.txtCredentials.TextChanged += new System.EventHandler(this.HandleDirty);
			// 
			// lblDenied
			// 
			this.lblDenied.Location = new System.Drawing.Point(0, 0);
			this.lblDenied.Name = "lblDenied";
			this.lblDenied.Size = new System.Drawing.Size(264, 20);
			this.lblDenied.Text = "Permission Denied";
			this.lblDenied.Visible = false;
			// 
			// ctlName
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblTitle,
				this.txtTitle,
				this.lblFirst,
				this.txtFirst,
				this.lblMiddle,
				this.txtMiddle,
				this.lblLast,
				this.txtLast,
				this.lblSuffix,
				this.txtSuffix,
				this.lblCredentials,
				this.txtCredentials,
				this.lblDenied});
			this.Name = "ctlName";
			this.Size = new System.Drawing.Size(264, 144);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
