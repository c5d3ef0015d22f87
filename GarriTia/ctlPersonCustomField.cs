/*
 * Builds a person's custom-field editor at run time: Requery loads the field list for one person
 * and lays out single-line fields in two label/textbox columns, then the note memo, then one
 * full-width memo per textarea field, and sizes the control to fit. Init must supply a closed
 * connection before Requery(int) or the Custom Fields button can open it. SetPermission should run
 * before Requery, because the generated controls read the stored custom permission. Edits set
 * Dirty or DirtyNote and raise DirtyRaised once each. Save writes every generated textbox back
 * through the caller's transaction, keyed by the field ID held in its Tag.
 */
namespace GarriTia
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data;
	using System.Data.SqlClient;
	using System.Windows.Forms;
	using PrisaTia;
	using WelleFen;
	using WellaRia;

	public class ctlPersonCustomField : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Button btnFields;
		/// <summary>
		/// Set on the first edit of any generated field box; nothing here clears it, so DirtyRaised
		/// fires again only after the owner resets it.
		/// </summary>
		public bool Dirty = false;
		/// <summary>
		/// Filled at the end of Requery; Save and the Custom Fields button read it back.
		/// </summary>
		public NullableID PersonID = new NullableID();
		private System.Windows.Forms.TextBox txtNote = new TextBox();
        private System.Windows.Forms.Label lblNote = new Label();
        private System.Data.SqlClient.SqlConnection m_oConnection;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Shared handler hooked to every generated textbox's TextChanged, so any value edit routes
		/// to HandleDirty.
		/// </summary>
		public EventHandler m_oDirtyHandler;

		public event EventHandler DirtyRaised;

		/// <summary>
		/// Gets/sets the text of the memo field.
		/// </summary>
		public string Note
		{
			get
			{
				return txtNote.Text;
			}
			set
			{
				// Detaching around the assignment keeps programmatic loads from marking the note
				// dirty. The detach-then-attach pair leaves exactly one subscription however often
				// Note is set, since delegates to the same method on the same instance compare
				// equal. The handler is attached only here, so typing marks DirtyNote only after
				// Note has been assigned once.
				EventHandler oHandler = new EventHandler(RaiseNoteChanged);
				this.txtNote.TextChanged -= oHandler;
				this.txtNote.Text = value;
				this.txtNote.TextChanged += oHandler;
			}
		}

		public bool DirtyNote;

		public ctlPersonCustomField()
		{
			InitializeComponent();			
			m_oDirtyHandler = new EventHandler(this.HandleDirty);
			txtNote.KeyPress += new KeyPressEventHandler(txtMultiline_KeyPress);
		}

		public void HandleDirty(object sender, EventArgs e)
		{
			this.HandleDirty();
		}

		/// <summary>
		/// Raises DirtyRaised only on the false-to-true transition, so a burst of keystrokes
		/// produces one event.
		/// </summary>
		private void HandleDirty()
		{
			if (!Dirty)
			{
				Dirty = true;
				if (DirtyRaised != null)
				{
					DirtyRaised(this,new EventArgs());
				}
			}
		}

		/// <summary>
		/// Stored unopened; Requery(int) and the custom-fields dialog use it later.
		/// </summary>
		public void Init(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
		}

		private ReadWriteEnum m_iCustomPermission;

		/// <summary>
		/// Without the read bit the note box gets the Control background and dimmed text, and
		/// txtMultiline_KeyPress uses that background to swallow keystrokes, so the colour doubles
		/// as the read-only switch. customPermission is only stored here and takes effect on
		/// controls built by the next Requery.
		/// </summary>
		public virtual void SetPermission(ReadWriteEnum notePermission, ReadWriteEnum customPermission)
		{
			if (notePermission == ReadWriteEnum.None)
			{
				// Assigned through Note, so this placeholder does not set DirtyNote.
				Note = "Permission Denied";
			}
			txtNote.ForeColor = ((notePermission & ReadWriteEnum.Read) != 0) ? System.Drawing.SystemColors.ControlText : System.Drawing.SystemColors.ControlDark;
			txtNote.BackColor = ((notePermission & ReadWriteEnum.Read) != 0) ? System.Drawing.SystemColors.Window : System.Drawing.SystemColors.Control;
			this.lblNote.Enabled = ((notePermission & ReadWriteEnum.Read) != 0);
			m_iCustomPermission = customPermission;
		}

		public void Requery(int personID)
		{
			// The finally block closes the connection even if the load throws.
			m_oConnection.Open();
			try
			{
				Requery(this.m_oConnection, personID);
			}
			finally
			{
				m_oConnection.Close();
			}
		}

		public void Save(SqlTransaction transaction)
		{
			PersonCustomField ofield = new PersonCustomField();
			TextBox txtField;
			// Every TextBox other than the note is a generated field box whose Tag holds its field
			// ID; one PersonCustomField object is refilled and updated per box. The note text is
			// not written here.
			foreach (Control ctl in this.Controls)
			{
				txtField = ctl as TextBox;
				if (txtField != null && txtField != this.txtNote)
				{
					ofield.FieldID = (int)txtField.Tag;
					ofield.Value = txtField.Text;
					ofield.PersonID = this.PersonID.ID;
					ofield.Update(transaction);
				}

			}
		}

		/// <summary>
		/// Copies the control list first because removing controls while looping over the live
		/// collection would skip items. The button, the note box and its label are kept.
		/// </summary>
		private void NukeControls()
		{
			Control[] list = new Control[Controls.Count];
			Controls.CopyTo(list,0);
			foreach (Control ctl in list)
			{
				if (ctl != txtNote && ctl != lblNote)
					if ((ctl is TextBox) || (ctl is Label))
					{
						Controls.Remove(ctl);
						ctl.Dispose();
					}
			}
		}

		public void Requery(SqlConnection openConnection, int personID)
		{
			PersonCustomFieldSelect[] coll = PersonCustomFields.List(openConnection, personID);
			int i = 0;
			int j = 0;
			int assocount = 0;
			int assocleftwidth = 0, assocrightwidth = 0, maxwidth;
			int memoheight = 0;
			// First pass only measures: single-line fields alternate left, right, left by their
			// order among non-textarea fields, and each column's label width becomes its widest
			// caption in 10-pt Arial. For example, captions measuring 60, 90 and 80 give a left
			// width of 80 and a right width of 90.
			foreach (PersonCustomFieldSelect assoc in coll)
			{
				if (!assoc.Textarea)
				{
					if ( assocount % 2 == 0 )
					{
						Graphics g = CreateGraphics();
						Font f = new Font("Arial", 10);
						maxwidth = (int)g.MeasureString(assoc.Field, f).Width ;
						if (maxwidth >= assocleftwidth)
							assocleftwidth = maxwidth;
						assocount++;
					}
					else
					{
						Graphics g = CreateGraphics();
						Font f = new Font("Arial", 10);
						maxwidth = (int)g.MeasureString(assoc.Field, f).Width;
						if (maxwidth >= assocrightwidth)
							assocrightwidth = maxwidth;
						assocount++;
					}
				}
			}

			foreach (PersonCustomFieldSelect assoc in coll)
			{
				if (!assoc.Textarea)
				{
					Label lblName;
					TextBox txtValue;
					// Always the first block (left)
					if ( i % 2 > 0 )
					{
						// The second block
						j = (i+1)/2;
					}
					else
					{
						// The first block
						j = i/2;
					}
					// Even i goes in the left column and odd i in the right, both on row i/2. For
					// example, i=3 lands in row 1 of the right column at y = 20 + 25 = 45.
					if ( i % 2 == 0 )
					{
						lblName = new Label();
						lblName.Text = assoc.Field;
						lblName.TextAlign = ContentAlignment.MiddleRight;
						lblName.Location = new Point (10, 20 + 25 * j);
						lblName.Size = new Size (assocleftwidth, 21);
						Controls.Add(lblName);

						txtValue = new TextBox();
						txtValue.Tag = assoc.FieldID;
						txtValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
						txtValue.Text = assoc.Value;
						// The box sits right after the label and is 178 wide; the right column
						// starts at 198 + left width, which is the 10 margin, the 178 box and a 10
						// gap.
						txtValue.Location = new Point (10 + assocleftwidth, 20 + 25 * j);
						txtValue.Size = new Size(178, 21);
						txtValue.TextChanged += this.m_oDirtyHandler;
						Controls.Add(txtValue);
						i++;
						// Height grows only for left-column items, since each one opens a new row:
						// three fields fill two rows and add 50.
						memoheight += 25;
					}
					else
					{
						// The second block
						j = i/2;
						lblName = new Label();
						lblName.Text = assoc.Field;
						lblName.TextAlign = ContentAlignment.MiddleRight;
						lblName.Location = new Point (198 + assocleftwidth, 20 + 25 * j);
						lblName.Size = new Size (assocrightwidth, 21);
						Controls.Add(lblName);
						txtValue = new TextBox();
						txtValue.Tag = assoc.FieldID;
						txtValue.Text = assoc.Value;
						txtValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
						txtValue.Location = new Point (198 + assocleftwidth + assocrightwidth, 20 + 25 * j);
						txtValue.TextChanged += this.m_oDirtyHandler;
						txtValue.Size = new Size(178, 21);
						Controls.Add(txtValue);
						i++;
					}
					// Only the read bit is tested; without it the pair is disabled.
					lblName.Enabled =  ((m_iCustomPermission & ReadWriteEnum.Read) != 0);
					txtValue.Enabled =  ((m_iCustomPermission & ReadWriteEnum.Read) != 0);
				}
			}
			// add the "custom fields" button height to the gross height
			memoheight += this.btnFields.Height + 10;

			this.lblNote.Text = "Note";
			// The note label and box are reused across requeries rather than recreated, and are
			// placed below the rows plus the button allowance.
			this.lblNote.Location = new Point(0, memoheight);
			this.lblNote.TextAlign = ContentAlignment.BottomLeft;
			this.lblNote.Size = new System.Drawing.Size(150, 20); 
			
			Controls.Add(lblNote);

			
			this.txtNote.Multiline = true;
			this.txtNote.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) |AnchorStyles.Right);
			txtNote.ScrollBars = ScrollBars.Vertical;
			txtNote.Location = new Point(0, memoheight+this.lblNote.Height);
			txtNote.Size = new Size(Width,100);
            // Stops the reused note box from being added a second time on a later Requery.
            if (!Controls.Contains(txtNote))
            {
                Controls.Add(txtNote);
            }
			// Advances past the note box, its label and an 8-pixel gap before the textarea fields
			// are stacked.
			memoheight += (this.txtNote.Height+this.lblNote.Height + 8);

			// Third pass stacks each textarea field at full width below the note, with the same
			// colour rule and keystroke filter as the note box, so the read bit governs editing.
			foreach (PersonCustomFieldSelect assoc in coll)
			{
				if (assoc.Textarea)
				{
					Label lblName = new Label();
					lblName.Text = assoc.Field;
					lblName.Location = new Point (0, memoheight);
					lblName.TextAlign = ContentAlignment.BottomLeft;
					lblName.Size = new System.Drawing.Size(150, 20); 
					Controls.Add(lblName);
					lblName.Enabled =  ((m_iCustomPermission & ReadWriteEnum.Read) != 0);

					TextBox txtValue = new TextBox();
					txtValue.Tag = assoc.FieldID;
					txtValue.Text = assoc.Value;
					txtValue.Multiline = true;
					txtValue.TextChanged += this.m_oDirtyHandler;
					txtValue.ScrollBars = ScrollBars.Vertical;
					txtValue.Location = new Point (0,memoheight+lblName.Height);
					txtValue.Size = new Size(Width,100);
					txtValue.ForeColor = ((m_iCustomPermission & ReadWriteEnum.Read) != 0) ? System.Drawing.SystemColors.ControlText : System.Drawing.SystemColors.ControlDark;
					txtValue.BackColor = ((m_iCustomPermission & ReadWriteEnum.Read) != 0) ? System.Drawing.SystemColors.Window : System.Drawing.SystemColors.Control;
					txtValue.KeyPress += new KeyPressEventHandler(txtMultiline_KeyPress);
					Controls.Add(txtValue);
					txtValue.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) |AnchorStyles.Right);
					memoheight += (lblName.Height+txtValue.Height + 8);
				}
			}
			PersonID.ID = personID;
			// Height becomes the running total, so the parent can lay out around the rebuilt
			// control.
			this.Height = memoheight;
		}

		/// <summary>
		/// Same once-only pattern as HandleDirty but for DirtyNote; both flags share the
		/// DirtyRaised event.
		/// </summary>
		void RaiseNoteChanged(object sender, EventArgs e)
		{
			if (!DirtyNote)
			{
				DirtyNote=true;
				if (DirtyRaised != null)
				{
					DirtyRaised(this,new EventArgs());
				}
			}
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
			this.btnFields = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnFields
			// 
			this.btnFields.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnFields.Location = new System.Drawing.Point(616, 0);
			this.btnFields.Name = "btnFields";
			this.btnFields.Size = new System.Drawing.Size(104, 24);
			this.btnFields.TabIndex = 0;
			this.btnFields.Text = "&Custom Fields...";
			this.btnFields.Click += new System.EventHandler(this.btnFields_Click);
			// 
			// ctlPersonCustomField
			// 
			this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnFields});
			this.Name = "ctlPersonCustomField";
			this.Size = new System.Drawing.Size(720, 336);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnFields_Click(object sender, System.EventArgs e)
		{
			// Only Dirty is checked, so unsaved field values block the dialog while unsaved note
			// edits do not.
			if (Dirty)
			{
				StandardMsgs.Warn("You cannot change the custom fields until you save your changes. Click APPLY and try again.","Save Changes");
				return;
			}
			frmCustomFields framForm = new frmCustomFields();
			framForm.ShowDialog(this, m_oConnection);
			// The layout is rebuilt only when the dialog reports a change; generated controls are
			// removed first because Requery adds new ones rather than reusing them.
			if (framForm.Changed)
			{
				NukeControls();
				Requery(this.PersonID.ID);
			}
		}

		/// <summary>
		/// BackColor equals Control exactly where SetPermission or Requery found no read bit, so
		/// typing is blocked in those boxes.
		/// </summary>
		private void txtMultiline_KeyPress(object sender, KeyPressEventArgs e)
				{
					// Whether any input on this control should be accepted or not depends on the BackColor
					e.Handled = ((Control)sender).BackColor == System.Drawing.SystemColors.Control;
				}
    }
}
