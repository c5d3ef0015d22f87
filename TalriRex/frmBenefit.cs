/*
 * A modal dialog adds or edits an insurance benefit: its name, payroll deduction code and note,
 * plus a grid of premium choices. Callers open it only through ShowDialogForInsert or
 * ShowDialogForUpdate. Each one stores the Global that every later connection uses, loads the
 * fields through setters that keep Save disabled, applies permissions and then shows the form. On
 * insert the premium grid stays hidden until the link saves the header row and obtains an ID.
 * After that, MyPrepareUpdate shows the grid and loads it. Save writes the data in a transaction,
 * clears the dirty flag, sets Saved and requeries a shared sync.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using WellaRia;
using QuaroTo;
using PrisaTia;
using WelleFen;


namespace TalriRex
{
	/// <summary>
	/// Summary description for frmBenefit.
	/// </summary>
	public class frmBenefit : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.Button btnClose;
		protected System.Windows.Forms.Button btnSave;
		/// <summary>
		/// Assigned by ShowDialogForInsert and ShowDialogForUpdate before SetPermission or Save
		/// opens a connection through it. Opening the form with plain ShowDialog would leave it
		/// null.
		/// </summary>
		private Global m_oGlobal;
		/// <summary>
		/// A null ID sends Save down the insert branch, which stores the new ID here.
		/// </summary>
		public NullableInt BenefitID = new NullableInt();
		/// <summary>
		/// Set after every Save that succeeds, so the caller can check after the dialog returns
		/// whether anything was written.
		/// </summary>
		public bool Saved = false;
		protected System.Windows.Forms.TextBox txtBenefit;
		private ctlBenefitPremiums ctlPremiums;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel pnlPremiums;
		private System.Windows.Forms.Panel pnlButtons;
		private System.Windows.Forms.LinkLabel lnkSave;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button btnPush;
		private System.Windows.Forms.Label label3;
		protected System.Windows.Forms.TextBox txtDeductionCode;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmBenefit()
		{
			InitializeComponent();
		}

		public void ShowDialogForInsert(IWin32Window owner, Global global)
		{
			global.InsureServerVersionThrowError(28);

			m_oGlobal = global;

			// Marks the record as new so the first Save inserts it.
			BenefitID.IsNull = true;
			// These setters unhook EnableSave, so clearing the fields leaves Save disabled.
			Benefit = "";
			DeductionCode = "";
			Note = "";

			Text = "Add Insurance Benefit";
			SetPermission();
			// On insert, the premium panel is hidden and the link and buttons are moved up under
			// the note to close the gap.
			pnlPremiums.Visible = false;
			lnkSave.Top = txtNote.Bottom + 8;
			pnlButtons.Top = lnkSave.Bottom;
			// txtNote spans x 8 to 968, so the client area is 976 wide.
			ClientSize = new Size(txtNote.Right + 8, pnlButtons.Bottom + 8);
			ShowDialog(owner);
		}

		private void lnkSave_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// The benefit has to be saved first so BenefitID holds a real ID before the premium
			// grid is loaded for it.
			Save();
			// Runs after Save so that BenefitID.ID holds the inserted ID when the grid is
			// initialized.
			MyPrepareUpdate();
			txtBenefit.TextChanged += new EventHandler(EnableSave);
			ClientSize = new Size(pnlButtons.Right + 8, pnlButtons.Bottom + 8);
		}

		private void SetPermission()
		{
			int dbVersion;
			bool permissionInsertUpdate;
			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				dbVersion = Company.GetServerVersion(cn);
				// Permissions come back as a bit mask; the dialog is editable only when the
				// InsertUpdate bit is set.
				permissionInsertUpdate = ((WriteCreateDeleteEnum.Write & Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectWCDEnum.Benefits)) != 0);
			}

			txtBenefit.Enabled = permissionInsertUpdate;
			txtDeductionCode.Enabled = permissionInsertUpdate;
			txtNote.ReadOnly = (! permissionInsertUpdate);
			// Push is offered only when the server version is 78 or later.
			btnPush.Visible = (dbVersion >= 78);
		}

		public void ShowDialogForUpdate(IWin32Window owner, Global global, int benefitID, string benefit)
		{
			global.InsureServerVersionThrowError(28);

			m_oGlobal = global;

			// Set before MyPrepareUpdate, which passes this ID to the grid.
			BenefitID.ID = benefitID;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// The loaded values go through the suppressing setters, so the dialog opens with
				// Save disabled.
				InsuranceBenefit ib = InsuranceBenefits.SelectV28( cn, benefitID);
				Benefit = ib.Benefit;
				Note = ib.Note;
				DeductionCode = ib.DeductionCode;
			}

			Text = "Update Insurance Benefit";
			SetPermission();
			MyPrepareUpdate();

			ShowDialog(owner);
		}
		private string Note
		{
			get{ return txtNote.Text;}
			set
			{
				// Same unhook-and-rehook as Benefit, so only user edits enable Save.
				txtNote.TextChanged -= new EventHandler(EnableSave);
				txtNote.Text = value;
				txtNote.TextChanged += new EventHandler(EnableSave);
			}
		}

		/// <summary>
		/// Switches to the layout that shows the premiums: the link is hidden and the buttons move
		/// under the premium panel. The panel runs from y 144 to 328, so the buttons sit at 328 and
		/// the client height becomes 368. BenefitID.ID must already hold a saved ID.
		/// </summary>
		private void MyPrepareUpdate()
		{
			lnkSave.Visible = false;
			pnlPremiums.Visible = true;
			pnlButtons.Top = pnlPremiums.Bottom;
			ClientSize = new Size(txtNote.Right + 8, pnlButtons.Bottom + 8);
			if(txtNote.Enabled)
			{
				ctlPremiums.Init(m_oGlobal.ConnectionString, BenefitID.ID);
			}
		}

		public string Benefit
		{
			get{ return txtBenefit.Text;}
			set
			{
				// Unhooking EnableSave while the text is set in code keeps loading a record from
				// enabling Save. Dirty reads that flag, so the record would otherwise look edited
				// the moment the dialog opens.
				txtBenefit.TextChanged -= new EventHandler(EnableSave);
				txtBenefit.Text = value;
				txtBenefit.TextChanged += new EventHandler(EnableSave);
			}
		}

		public string DeductionCode
		{
			get{ return txtDeductionCode.Text;}
			set
			{
				txtDeductionCode.TextChanged -= new EventHandler(EnableSave);
				txtDeductionCode.Text = value;
				txtDeductionCode.TextChanged += new EventHandler(EnableSave);
			}
		}

		/// <summary>
		/// Shared by the three text boxes and by the grid's RaisedDirty event, so any edit turns
		/// Save on.
		/// </summary>
		private void EnableSave(object sender, EventArgs args)
		{
			btnSave.Enabled = true;
		}

		public bool Dirty
		{
			// Save's Enabled state is the only dirty flag. Closing and Push both read it through
			// here.
			get{ return btnSave.Enabled;}
			set{ btnSave.Enabled = value;}
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			Save();
			// Save has already cleared the flag, so the Closing handler receives false for
			// btnSave.Enabled.
			Close();
		}

		private void Save()
		{
			// A new object is built from the current field values on every call. The same object
			// serves both insert and update.
			InsuranceBenefit ib = new InsuranceBenefit();
			ib.Benefit = Benefit;
			ib.Note = Note;
			ib.DeductionCode = DeductionCode;

			using(SqlConnection cn = m_oGlobal.OpenConnection())
			{
				SqlTransaction txn = cn.BeginTransaction();
				
				// On update, the benefit row and the premium grid are written in one transaction,
				// so a failure in either rolls back both.
				try
				{
					// A new benefit has no premium grid yet. Only the header row is inserted, and
					// the new ID is kept for later premium editing.
					if (BenefitID.IsNull)
						BenefitID.ID = ib.Insert( txn );
					else
					{
						ib.Update( txn, BenefitID.ID );
						ctlPremiums.Save(txn);
					}

					txn.Commit();
				}
				catch
				{
					try{ txn.Rollback();} catch {}
					// Because the exception is rethrown, AcceptChanges, Dirty, Saved and the
					// requery are skipped. From btnSave_Click, Close is skipped too, and the
					// dialog stays open.
					throw; // don't hide exceptions
				}

			}
			// Grid changes are accepted only after the commit succeeds, so a failed save leaves
			// them pending.
			ctlPremiums.AcceptChanges();

			Dirty = false;
			Saved = true;
			// Refreshes the shared benefit list so other views show the change.
			m_oGlobal.Syncs.BenefitsSync2.Requery();
		}

		private void frmBenefit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Yes saves and lets the form close, Cancel keeps it open, and No closes without
			// saving.
			switch (StandardMsgs.SaveChanges(this, btnSave.Enabled))
			{
				case SaveChangesResult.Save:
					// No Cancel is set after the save, so the form goes on to close.
					Save();
					break;
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		private void btnPush_Click(object sender, System.EventArgs e)
		{
			DialogResult dr;
			// The push works from saved premiums, so pending edits must be saved first. Answering
			// No leaves everything unchanged.
			if(Dirty)
			{
				dr = StandardMsgs.Ask( this, "You cannot push premiums until you save your changes. Do you want to save your changes now and push premium changes? Your changes cannot be rolled back.", "Push Premiums?");
				if (dr == DialogResult.No)
					return;
				// If this save throws, the push below never runs.
				Save();
			}
			else
			{
				dr = StandardMsgs.Ask( this, "Do you want to push premium changes? Your changes cannot be rolled back.", "Push Premiums?");
				if (dr == DialogResult.No)
					return;
			}
			// The count returned by the grid's push is shown to the user unchanged.
			int count = ctlPremiums.Push();
			StandardMsgs.Inform(this, "Premiums for " + count.ToString() + " employee(s) were updated.", "Premiums Updated");
		}


		/// <summary>
		/// Disposes the designer container when disposing is true, and always calls the base
		/// Dispose.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.txtBenefit = new System.Windows.Forms.TextBox();
			this.ctlPremiums = new TalriRex.ctlBenefitPremiums();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.pnlPremiums = new System.Windows.Forms.Panel();
			this.btnPush = new System.Windows.Forms.Button();
			this.pnlButtons = new System.Windows.Forms.Panel();
			this.lnkSave = new System.Windows.Forms.LinkLabel();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.txtDeductionCode = new System.Windows.Forms.TextBox();
			this.pnlPremiums.SuspendLayout();
			this.pnlButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(864, 8);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 55;
			this.btnClose.Text = "&Close";
			// 
			// btnSave
			// 
			this.btnSave.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(760, 8);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 50;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// txtBenefit
			// 
			this.txtBenefit.Location = new System.Drawing.Point(56, 8);
			this.txtBenefit.MaxLength = 50;
			this.txtBenefit.Name = "txtBenefit";
			this.txtBenefit.Size = new System.Drawing.Size(200, 20);
			this.txtBenefit.TabIndex = 10;
			this.txtBenefit.Text = "";
			// 
			// ctlPremiums
			// 
			this.ctlPremiums.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlPremiums.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlPremiums.Caption = "Premium Choices*";
			this.ctlPremiums.ColumnHeadersVisible = true;
			this.ctlPremiums.Name = "ctlPremiums";
			this.ctlPremiums.PermissionDenied = false;
			this.ctlPremiums.ReadOnly = false;
			this.ctlPremiums.RowHeaderWidth = 35;
			this.ctlPremiums.Size = new System.Drawing.Size(960, 160);
			this.ctlPremiums.TabIndex = 35;
			this.ctlPremiums.RaisedDirty += new System.EventHandler(this.EnableSave);
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.label1.Location = new System.Drawing.Point(0, 168);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(960, 16);
			this.label1.TabIndex = 40;
			this.label1.Text = "* ZIP/Postal Code is optional. Click PUSH to update premiums for employees with " +
				"matching provider/plan/coverage/ZIP.";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 20);
			this.label2.TabIndex = 5;
			this.label2.Text = "Benefit";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// pnlPremiums
			// 
			this.pnlPremiums.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.btnPush,
																					  this.label1,
																					  this.ctlPremiums});
			this.pnlPremiums.Location = new System.Drawing.Point(8, 144);
			this.pnlPremiums.Name = "pnlPremiums";
			this.pnlPremiums.Size = new System.Drawing.Size(960, 184);
			this.pnlPremiums.TabIndex = 50;
			// 
			// btnPush
			// 
			this.btnPush.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnPush.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnPush.Location = new System.Drawing.Point(864, 136);
			this.btnPush.Name = "btnPush";
			this.btnPush.Size = new System.Drawing.Size(96, 24);
			this.btnPush.TabIndex = 4;
			this.btnPush.Text = "&Push...";
			this.btnPush.Click += new System.EventHandler(this.btnPush_Click);
			// 
			// pnlButtons
			// 
			this.pnlButtons.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.btnClose,
																					  this.btnSave});
			this.pnlButtons.Location = new System.Drawing.Point(8, 328);
			this.pnlButtons.Name = "pnlButtons";
			this.pnlButtons.Size = new System.Drawing.Size(960, 32);
			this.pnlButtons.TabIndex = 100;
			// 
			// lnkSave
			// 
			this.lnkSave.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.lnkSave.Location = new System.Drawing.Point(8, 384);
			this.lnkSave.Name = "lnkSave";
			this.lnkSave.Size = new System.Drawing.Size(304, 16);
			this.lnkSave.TabIndex = 105;
			this.lnkSave.TabStop = true;
			this.lnkSave.Text = "Click here to enter premiums for different coverage options.";
			this.lnkSave.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSave_LinkClicked);
			// 
			// txtNote
			// 
			this.txtNote.Location = new System.Drawing.Point(8, 64);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.Size = new System.Drawing.Size(960, 72);
			this.txtNote.TabIndex = 30;
			this.txtNote.Text = "";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 40);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(32, 20);
			this.label6.TabIndex = 25;
			this.label6.Text = "Note";
			this.label6.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(280, 8);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(128, 20);
			this.label3.TabIndex = 15;
			this.label3.Text = "Payroll Deduction Code";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtDeductionCode
			// 
			this.txtDeductionCode.Location = new System.Drawing.Point(408, 8);
			this.txtDeductionCode.MaxLength = 50;
			this.txtDeductionCode.Name = "txtDeductionCode";
			this.txtDeductionCode.Size = new System.Drawing.Size(200, 20);
			this.txtDeductionCode.TabIndex = 20;
			this.txtDeductionCode.Text = "";
			// 
			// frmBenefit
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(978, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label3,
																		  this.txtDeductionCode,
																		  this.txtNote,
																		  this.label6,
																		  this.lnkSave,
																		  this.pnlButtons,
																		  this.pnlPremiums,
																		  this.label2,
																		  this.txtBenefit});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBenefit";
			this.ShowInTaskbar = false;
			this.Text = "Update Insurance Benefit";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmBenefit_Closing);
			this.pnlPremiums.ResumeLayout(false);
			this.pnlButtons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
