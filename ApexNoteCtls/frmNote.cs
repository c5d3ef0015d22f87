/*
 * An MDI child window that creates or edits one note, with its category, date, subject and text,
 * and attaches it to a person or an invoice. The static ShowForInsert and ShowForUpdate build the
 * form, and each calls CommonInit to load subjects, people and categories from one connection.
 * Each then fills the fields and calls CommonShow, which hooks the change handlers and shows the
 * window. btnSave.Enabled acts as the unsaved-changes flag: EnableSave sets it and Save clears it.
 * Save inserts while the note ID is Null and updates after that.
 */
namespace ApexNoteCtls
{
	using System;
	using System.ComponentModel;
	using System.Data;
	using System.Data.SqlTypes;
	using System.Data.SqlClient;
	using System.Drawing;
	using System.Windows.Forms;
	using WelleFen;
	using QuaroTo;
	using WellaRia;
	using PrisaTia;
	using SelriVel;

	public class frmNote : FormDPI
	{
		#region Fields 

		/// <summary>
		/// Owns timer1, which is built with this container, so disposing it also disposes the
		/// timer.
		/// </summary>
		private IContainer components;

		private Panel pnlCreated;
		private Button btnClose;
		private Button btnSave;
		private TabControl tabControl1;
		private TabPage tpNote;
		private TabPage tpRegarding;
		private Label lblSubject;
		private ComboBox cboSubject;
		private Label lblDate;
		private TextBox txtNote;
		private RadioButton radInvoice;
		private Button btnClass;
		private Label label1;
		private ctlSelectNoteClass ctlClassID;
		private PrisaTia.ctlAxDateTimePicker ctlDate;
		private Panel pnlDates;
		private Label lblCreated;
		private Label lblUpdated;
		private Label label3;
		private Label label2;

		/// <summary>
		/// Set from noteID in MyShowForUpdate, or from the inserted ID on the first Save.
		/// ShowForUpdate compares open windows against it.
		/// </summary>
		private WelleFen.NullableInt m_oNoteID = WelleFen.NullableInt.Null;
		/// <summary>
		/// No control edits this value; Save uses it only while radInvoice is checked.
		/// </summary>
		private WelleFen.NullableInt m_oInvoiceID = WelleFen.NullableInt.Null;
		private RadioButton radPerson;
		private ctlSelectPerson ctlPersonID;
		private Timer timer1;
		/// <summary>
		/// The part of a long note beyond the first 800 characters, held until timer1_Tick appends
		/// it.
		/// </summary>
		private string m_tText;
		private Panel panel1;

		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Built in CommonInit, so CommonInit must run before CommonShow hooks it and before
		/// timer1_Tick detaches and reattaches it.
		/// </summary>
		private System.EventHandler m_oEnableSave;

		#endregion Fields 

		#region Constructors 

		public frmNote()
		{
			InitializeComponent();
		}

		#endregion Constructors 

		#region Properties 

		/// <summary>
		/// Stays Null until a new note is saved.
		/// </summary>
		public WelleFen.NullableInt NoteID
		{
			get
			{
				return m_oNoteID;
			}
		}

		#endregion Properties 

		#region Methods 

		// Public Methods 

		public static void ShowForInsert(Form mdiParent, QuaroTo.Global global, NoteAttachedTo attachedTo)
		{
			// No search for an open window is made here, so each insert call opens a new window.
			frmNote frm = new frmNote();
			frm.MyShowForInsert(mdiParent, global, attachedTo);
		}

		public static void ShowForUpdate(Form mdiParent, QuaroTo.Global global, int noteID)
		{
			bool found = false;
			frmNote frm;

			// An open window for the same note is brought forward instead of opening a second one.
			foreach (Form child in mdiParent.MdiChildren)
			{
				// Matches the exact type only, so a subclass of frmNote is not reused.
				if (typeof(frmNote) == child.GetType())
				{
					frm = (frmNote) child;
					if (frm.NoteID.Equals(noteID))
					{
						child.BringToFront();
						child.Focus();
						found = true;
						break;
					}
				}
			}

			if (!found)
			{
				frm = new frmNote();
				frm.MyShowForUpdate(mdiParent, global, noteID);
			}
		}


		// Private Methods 

		private void btnClass_Click(object sender, System.EventArgs e)
		{
			frmNoteClasses frm = new frmNoteClasses();
			// Modal: this form waits until the category window closes.
			frm.ShowDialog(this, m_oGlobal);
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// A false result, from the person check, leaves the window open.
			if (Save())
			{
				Close();
			}
		}

		private void CommonInit(QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_oEnableSave = new System.EventHandler(this.EnableSave);
			ctlClassID.Init(m_oGlobal);
			ctlPersonID.Init(m_oGlobal);

			string [] subjects;

			// The subjects are added to cboSubject after the connection is closed. No change
			// handler is hooked yet, so this does not enable Save.
			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				subjects = Notes.ListDistinctSubjects(oConn);
				
				ctlPersonID.Requery(NullableInt.Null, SelectPersonOptionEnum.AllPeople);

				ctlClassID.Requery("<Unspecified>");
			}
			cboSubject.Items.AddRange(subjects);
		}

		private void CommonShow(Form mdiParent)
		{
			// These handlers are attached only after the fields have been filled, so loading a
			// note does not enable Save.
			cboSubject.TextChanged += m_oEnableSave;
			txtNote.TextChanged += m_oEnableSave;
			radInvoice.CheckedChanged += m_oEnableSave;
			// Set before Show so the window opens inside the parent.
			MdiParent = mdiParent;
			Show();
		}

		private void EnableSave(object sender, System.EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void MyShowForInsert(Form mdiParent, QuaroTo.Global global, NoteAttachedTo attachedTo)
		{
			CommonInit(global);

			// A new note has no created or updated dates, so the buttons move up and the bottom
			// panel shrinks to button height plus 16 (24 + 16 = 40).
			pnlDates.Visible = false;
			btnSave.Top = 8;
			btnClose.Top = 8;
			pnlCreated.Height = btnSave.Height + 16;
			// At the designed client height of 246, the panel is 40 high with Top 206, so the tab
			// control is 190 high and ends at 198, leaving an 8-pixel gap.
			tabControl1.Height = pnlCreated.Top - 16;

			// Replaces the designer's fixed date with today's date for a new note.
			ctlDate.Date = DateTime.Today;

			// Cast to object so the null test compares references and does not use any == the type
			// may define.
			if ((object) attachedTo == null)
			{
				tabControl1.SelectedTab = tpRegarding;
			}
			else if (attachedTo.IsEmpty())
			{
				tabControl1.SelectedTab = tpRegarding;
			}
			else if (!(attachedTo.InvoiceID.IsNull))
			{
				// radInvoice shares tpRegarding with radPerson, so checking it unchecks radPerson,
				// and radPerson_CheckedChanged then disables the person selector.
				radInvoice.Checked = true;
				m_oInvoiceID = attachedTo.InvoiceID;
			}
			else
			{
				// When attachedTo is null or empty, radPerson stays checked from the designer with
				// no person chosen, so Save warns until the user picks one.
				radPerson.Checked = true;
				ctlPersonID.SelectedID = attachedTo.PersonID;

				using (SqlConnection oConn = global.OpenConnection())
				{
					this.Text = "Note re " +
						People.GetListAsFromPersonID(oConn, attachedTo.PersonID.ID);
				}
			}

			CommonShow(mdiParent);
		}

		private void MyShowForUpdate(Form mdiParent, QuaroTo.Global global, int noteID)
		{
			CommonInit(global);

			// Setting the ID before CommonShow lets ShowForUpdate find this window for the same
			// note.
			m_oNoteID.ID = noteID;

			NoteSelect noteSelect;

			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				noteSelect = Notes.Select(oConn, noteID);
			}

			// A note with an invoice loads as an invoice note; any person ID on it is not shown.
			if (!noteSelect.InvoiceID.IsNull)
			{
				radInvoice.Checked = true;
				m_oInvoiceID = noteSelect.InvoiceID;
			}
			else
			{
				radPerson.Checked = true;
				ctlPersonID.SelectedID = noteSelect.PersonID;
			}

			this.Text = "Note re " + noteSelect.Regarding;

			ctlClassID.SelectedID = noteSelect.ClassID;
			ctlDate.Date = noteSelect.Date;
			cboSubject.Text = noteSelect.Subject;

			lblCreated.Text = noteSelect.Created.ToShortDateString() + " by " + noteSelect.CreatedBy;
			lblUpdated.Text = noteSelect.LastUpdated.ToShortDateString() + " by " + noteSelect.LastUpdatedBy;

			// Texts over 800 characters load in two steps: the first 800 now, the rest on the
			// timer tick 50 ms later. For a 2000-character note, 800 show at once and 1200 are
			// appended. The box stays disabled until then, so the user cannot edit a partial text.
			if (noteSelect.Text.Length > 800)
			{
				txtNote.Text = noteSelect.Text.Substring(0, 800);

				m_tText = noteSelect.Text.Substring(800);
				timer1.Enabled = true;
				txtNote.Enabled = false;
			}
			else
			{
				txtNote.Text = noteSelect.Text;
			}

			CommonShow(mdiParent);
		}

		private bool Save()
		{
			WelleFen.NullableInt personID = WelleFen.NullableInt.Null;
			// A stored invoice is dropped if the user switches to Person.
			WelleFen.NullableInt invoiceID = radInvoice.Checked ? m_oInvoiceID : WelleFen.NullableInt.Null;

			if (radPerson.Checked)
			{
				// Switch to the Attached To tab so the user sees the missing choice. Nothing is
				// written.
				if (ctlPersonID.IsUnspecified)
				{
					tabControl1.SelectedTab = tpRegarding;
					StandardMsgs.Warn(this, "Select a person and try again.", "Select Person");
					return false;
				}
				else
				{
					personID = ctlPersonID.SelectedID;
				}
			}

			// PaymentID is always Null here; the other fields come straight from the controls.
			Note item = new Note();
			
			item.ClassID = ctlClassID.SelectedID;
			item.Date = ctlDate.Date;
			item.InvoiceID = invoiceID;
			item.PaymentID = WelleFen.NullableInt.Null;
			item.PersonID = personID;
			item.Subject = cboSubject.Text;
			item.Text = txtNote.Text;

			using (SqlConnection oConn = m_oGlobal.OpenConnection())
			{
				if (m_oNoteID.IsNull)
				{
					// Keeping the new ID means a later save updates this note instead of inserting
					// a second one.
					m_oNoteID.ID = item.Insert(oConn);
				}
				else
				{
					item.Update(oConn, m_oNoteID.ID);
				}
			}

			// Clearing the flag stops the close prompt from asking about changes already saved.
			btnSave.Enabled = false;

			// Runs only after a write; a failed person check returns before it.
			m_oGlobal.Syncs.NoteSync.Requery();

			return true;
		}

		/// <summary>
		/// Only Cancel and SaveAndContinue are handled; any other result lets the close go on
		/// without saving.
		/// </summary>
		private void frmNote_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// btnSave.Enabled serves as the unsaved-changes flag. If a save on close fails, the
			// close is cancelled.
			switch (StandardMsgs.SaveChanges(this, btnSave.Enabled))
			{
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;
				case SaveChangesResult.SaveAndContinue:
					e.Cancel = !Save();
					break;
			}
		}

		private void radPerson_CheckedChanged(object sender, System.EventArgs e)
		{
			// The person selector can be used only while the Person choice is checked.
			ctlPersonID.Enabled = radPerson.Checked;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Turned off first so the 50 ms interval does not append the rest of the text a second
			// time.
			timer1.Enabled = false;
			txtNote.TextChanged -= m_oEnableSave;
			txtNote.AppendText(m_tText);
			txtNote.TextChanged += m_oEnableSave;
			// The timer is only started for long texts, so this runs once. Unhook EnableSave while
			// appending the rest of the text, so the deferred load does not count as an edit and
			// enable Save.
			txtNote.Enabled = true;
		}


		#endregion Methods 

		#region Windows Form Designer generated code 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Controls in the form are disposed by base.Dispose; only the components container
			// needs to be disposed here.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmNote));
			this.pnlCreated = new System.Windows.Forms.Panel();
			this.pnlDates = new System.Windows.Forms.Panel();
			this.lblCreated = new System.Windows.Forms.Label();
			this.lblUpdated = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.btnClose = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tpNote = new System.Windows.Forms.TabPage();
			this.label1 = new System.Windows.Forms.Label();
			this.btnClass = new System.Windows.Forms.Button();
			this.ctlClassID = new SelriVel.ctlSelectNoteClass();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.lblDate = new System.Windows.Forms.Label();
			this.ctlDate = new PrisaTia.ctlAxDateTimePicker();
			this.lblSubject = new System.Windows.Forms.Label();
			this.cboSubject = new System.Windows.Forms.ComboBox();
			this.tpRegarding = new System.Windows.Forms.TabPage();
			this.ctlPersonID = new SelriVel.ctlSelectPerson();
			this.radPerson = new System.Windows.Forms.RadioButton();
			this.radInvoice = new System.Windows.Forms.RadioButton();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.panel1 = new System.Windows.Forms.Panel();
			this.pnlCreated.SuspendLayout();
			this.pnlDates.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tpNote.SuspendLayout();
			this.tpRegarding.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlCreated
			// 
			this.pnlCreated.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.pnlDates,
			this.btnClose,
			this.btnSave});
			this.pnlCreated.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlCreated.Location = new System.Drawing.Point(0, 190);
			this.pnlCreated.Name = "pnlCreated";
			this.pnlCreated.Size = new System.Drawing.Size(544, 56);
			this.pnlCreated.TabIndex = 80;
			// 
			// pnlDates
			// 
			this.pnlDates.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.lblCreated,
			this.lblUpdated,
			this.label3,
			this.label2});
			this.pnlDates.Location = new System.Drawing.Point(8, 0);
			this.pnlDates.Name = "pnlDates";
			this.pnlDates.Size = new System.Drawing.Size(312, 48);
			this.pnlDates.TabIndex = 111;
			// 
			// lblCreated
			// 
			this.lblCreated.Location = new System.Drawing.Point(56, 0);
			this.lblCreated.Name = "lblCreated";
			this.lblCreated.Size = new System.Drawing.Size(248, 24);
			this.lblCreated.TabIndex = 102;
			this.lblCreated.Text = "10/18/2006 by ooooooookkkkkkkk";
			this.lblCreated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblUpdated
			// 
			this.lblUpdated.Location = new System.Drawing.Point(56, 24);
			this.lblUpdated.Name = "lblUpdated";
			this.lblUpdated.Size = new System.Drawing.Size(248, 24);
			this.lblUpdated.TabIndex = 104;
			this.lblUpdated.Text = "10/18/2006 by ooooooookkkkkkkk";
			this.lblUpdated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(0, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(56, 24);
			this.label3.TabIndex = 103;
			this.label3.Text = "Updated:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label2
			// 
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 24);
			this.label2.TabIndex = 101;
			this.label2.Text = "Created:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClose.Location = new System.Drawing.Point(440, 24);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 110;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnSave
			// 
			this.btnSave.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnSave.Enabled = false;
			this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnSave.Location = new System.Drawing.Point(336, 24);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 105;
			this.btnSave.Text = "Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = (System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.tpNote,
			this.tpRegarding});
			this.tabControl1.Location = new System.Drawing.Point(8, 8);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(528, 176);
			this.tabControl1.TabIndex = 0;
			this.tabControl1.Visible = false;
			// 
			// tpNote
			// 
			this.tpNote.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.label1,
			this.btnClass,
			this.ctlClassID,
			this.txtNote,
			this.lblDate,
			this.ctlDate,
			this.lblSubject,
			this.cboSubject});
			this.tpNote.Location = new System.Drawing.Point(4, 22);
			this.tpNote.Name = "tpNote";
			this.tpNote.Size = new System.Drawing.Size(520, 150);
			this.tpNote.TabIndex = 0;
			this.tpNote.Text = "Note";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 22);
			this.label1.TabIndex = 1;
			this.label1.Text = "Category";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// btnClass
			// 
			this.btnClass.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnClass.Location = new System.Drawing.Point(316, 8);
			this.btnClass.Name = "btnClass";
			this.btnClass.Size = new System.Drawing.Size(24, 23);
			this.btnClass.TabIndex = 3;
			this.btnClass.Text = "...";
			this.btnClass.Click += new System.EventHandler(this.btnClass_Click);
			// 
			// ctlClassID
			// 
			this.ctlClassID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlClassID.Location = new System.Drawing.Point(64, 8);
			this.ctlClassID.MaxDropDownItems = 8;
			this.ctlClassID.Name = "ctlClassID";
			this.ctlClassID.Size = new System.Drawing.Size(248, 21);
			this.ctlClassID.TabIndex = 2;
			this.ctlClassID.SelectionChangeCommitted += new System.EventHandler(this.EnableSave);
			// 
			// txtNote
			// 
			this.txtNote.Anchor = (System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.txtNote.AcceptsReturn = true;
			this.txtNote.AcceptsTab = true;
			this.txtNote.Location = new System.Drawing.Point(8, 72);
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtNote.Size = new System.Drawing.Size(504, 72);
			this.txtNote.TabIndex = 25;
			this.txtNote.Text = "";
			// 
			// lblDate
			// 
			this.lblDate.Location = new System.Drawing.Point(320, 40);
			this.lblDate.Name = "lblDate";
			this.lblDate.Size = new System.Drawing.Size(32, 22);
			this.lblDate.TabIndex = 15;
			this.lblDate.Text = "Date";
			this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlDate
			// 
			this.ctlDate.Checked = true;
			this.ctlDate.Date = new System.DateTime(2004, 6, 16, 9, 1, 30, 186);
			this.ctlDate.Format = "";
			this.ctlDate.Location = new System.Drawing.Point(352, 40);
			this.ctlDate.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlDate.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlDate.Name = "ctlDate";
			this.ctlDate.ShowCheckbox = false;
			this.ctlDate.Size = new System.Drawing.Size(90, 25);
			this.ctlDate.TabIndex = 20;
			this.ctlDate.ValueChanged += new System.EventHandler(this.EnableSave);
			// 
			// lblSubject
			// 
			this.lblSubject.Location = new System.Drawing.Point(16, 40);
			this.lblSubject.Name = "lblSubject";
			this.lblSubject.Size = new System.Drawing.Size(48, 22);
			this.lblSubject.TabIndex = 5;
			this.lblSubject.Text = "Subject";
			this.lblSubject.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboSubject
			// 
			this.cboSubject.Location = new System.Drawing.Point(64, 40);
			this.cboSubject.Name = "cboSubject";
			this.cboSubject.Size = new System.Drawing.Size(248, 21);
			this.cboSubject.TabIndex = 10;
			// 
			// tpRegarding
			// 
			this.tpRegarding.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.ctlPersonID,
			this.radPerson,
			this.radInvoice});
			this.tpRegarding.Location = new System.Drawing.Point(4, 22);
			this.tpRegarding.Name = "tpRegarding";
			this.tpRegarding.Size = new System.Drawing.Size(520, 150);
			this.tpRegarding.TabIndex = 1;
			this.tpRegarding.Text = "Attached To";
			// 
			// ctlPersonID
			// 
			this.ctlPersonID.Location = new System.Drawing.Point(8, 8);
			this.ctlPersonID.Name = "ctlPersonID";
			this.ctlPersonID.Size = new System.Drawing.Size(280, 24);
			this.ctlPersonID.TabIndex = 49;
			this.ctlPersonID.SelectionChangeCommitted += new System.EventHandler(this.EnableSave);
			// 
			// radPerson
			// 
			this.radPerson.Checked = true;
			this.radPerson.Location = new System.Drawing.Point(8, 32);
			this.radPerson.Name = "radPerson";
			this.radPerson.Size = new System.Drawing.Size(64, 24);
			this.radPerson.TabIndex = 48;
			this.radPerson.TabStop = true;
			this.radPerson.Text = "Person";
			this.radPerson.Visible = false;
			this.radPerson.CheckedChanged += new System.EventHandler(this.radPerson_CheckedChanged);
			// 
			// radInvoice
			// 
			this.radInvoice.Location = new System.Drawing.Point(8, 56);
			this.radInvoice.Name = "radInvoice";
			this.radInvoice.Size = new System.Drawing.Size(64, 24);
			this.radInvoice.TabIndex = 50;
			this.radInvoice.Text = "Invoice";
			this.radInvoice.Visible = false;
			// 
			// timer1
			// 
			this.timer1.Interval = 50;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// panel1
			// 
			this.panel1.Location = new System.Drawing.Point(528, 112);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(16, 128);
			this.panel1.TabIndex = 81;
			// 
			// frmNote
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(544, 246);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.tabControl1,
			this.pnlCreated,
			this.panel1});
			this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(480, 272);
			this.Name = "frmNote";
			this.ShowInTaskbar = false;
			this.Text = "Note";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmNote_Closing);
			this.Load += new System.EventHandler(this.frmNote_Load);
			this.pnlCreated.ResumeLayout(false);
			this.pnlDates.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tpNote.ResumeLayout(false);
			this.tpRegarding.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private void frmNote_Load(object sender, System.EventArgs e)
		{
			// The tab control starts hidden and is shown only after the Show methods have set the
			// tab and sizes.
			tabControl1.Visible = true;
		}
	}
}
