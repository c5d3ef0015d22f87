/*
 * Builds one ctlCustomField for each custom field of a person, lays them out in rows, and writes
 * back the ones the user changed. Init must come first, because it stores Global and subscribes to
 * the custom-fields sync. Requery(personID) must precede Requery() and Save. Child edits reach the
 * owner through RaiseDirty as a single DirtyRaised until Dirty is reset. Before the field editor
 * opens, or before a rebuild after the definitions change, SaveRequested lets the owner save or
 * cancel; RequestResize then asks the owner to fit PreferredHeight.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using QuaroTo;
using SelriVel;
using WellaRia;

namespace ApexCustomFieldCtls
{
	public class ctlPersonCustomFields : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.LinkLabel linkLabel1;

		private VoidDelegate m_fnCustomFieldsChanged;
		private Global m_oGlobal;

		public event EventHandler DirtyRaised;
		private bool m_fDirty = false;
		/// <summary>
		/// Setting false also clears Dirty on every child field, so a following Save skips them.
		/// Setting true leaves the children unchanged.
		/// </summary>
		public bool Dirty
		{
			get {return m_fDirty;}
			set
			{
				m_fDirty = value;
				if (!m_fDirty)
					foreach (Control ctl in Controls)
					{	ctlCustomField fld = ctl as ctlCustomField;
						if (fld != null)
							fld.Dirty = false;
					}
			}
		}

		public int PreferredHeight = 0;

		public event System.ComponentModel.CancelEventHandler SaveRequested;
		public event EventHandler RequestResize;

		/// <summary>
		/// Raises DirtyRaised only on the change from clean to dirty, so repeated edits fire it
		/// once.
		/// </summary>
		private void RaiseDirty(object sender, EventArgs e)
		{
			if (!m_fDirty)
			{
				m_fDirty = true;
				if (DirtyRaised != null)
					DirtyRaised (this, new EventArgs());
			}
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlPersonCustomFields()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Kept in a field so the same delegate instance is passed to both Subscribe and
			// Unsubscribe.
			m_fnCustomFieldsChanged = new VoidDelegate(CustomFieldsChanged);
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.CustomFieldsSync.Subscribe(m_fnCustomFieldsChanged);
		}

		private NullableInt m_iPersonID = NullableInt.Null;
		public bool Requeried = false;

		public void Requery(int personID)
		{
			this.m_iPersonID.ID = personID;
			this.Requery();
			// Requeried is set only by this overload.
			this.Requeried = true;
		}

		public void Requery()
		{
			if (m_iPersonID.IsNull)
				throw new System.ApplicationException ("Must call Requery(PersonID) before calling Requery().");

			PersonCustomFieldSelect [] fields;
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				fields = PersonCustomFields.ListForPerson (openConnection, this.m_iPersonID.ID);
		
			EventHandler up = new EventHandler(this.RaiseDirty);

			// Children are collected into a separate list first, because removing items from
			// Controls while enumerating it would break the loop.
			ArrayList delCtls = new ArrayList();
			foreach (Control ctl in this.Controls)
				if (ctl as ctlCustomField != null)
					delCtls.Add (ctl);
			foreach (ctlCustomField delCtl in delCtls)
			{
				delCtl.Visible = false;
				this.Controls.Remove (delCtl);
				delCtl.Dispose();
			}
			// left and top mark the next placement point; PreferredHeight tracks the bottom of the
			// lowest control placed so far.
			int left = 0;
			int top = 0;
			this.PreferredHeight = 0;

			foreach (PersonCustomFieldSelect field in  fields)
			{
				ctlCustomField ctrlFld = new ctlCustomField();
				ctrlFld.Init (m_oGlobal, (ReadWriteEnum)field.Permission);
				ctrlFld.Requery (field, field.Value);
				ctrlFld.DirtyRaised += up;
				ctrlFld.Height = ctrlFld.PreferredHeight;

				// A text area (a text field with the TextArea attribute) starts below everything placed so far and
				// spans the full width. For example, with PreferredHeight 40 it sits at top 48.
				if (field.TypeID == CustomFieldType.Text && (field.Attributes & CustomFieldAttributeEnum.TextArea) != 0)
				{
					left = 0;
					// Moves down only when an earlier left-slot field extends below top; after a
					// completed row, top is already past PreferredHeight.
					if (this.PreferredHeight > top)
					{
						top = this.PreferredHeight + 8;
						left = 0;
					}
					ctrlFld.Location = new System.Drawing.Point(left, top);
					// Uses the host width at layout time; the anchor keeps the control stretched
					// when the host resizes.
					ctrlFld.Width = base.Width;
					ctrlFld.Anchor = System.Windows.Forms.AnchorStyles.Left
						| System.Windows.Forms.AnchorStyles.Right
						| System.Windows.Forms.AnchorStyles.Top;

					top += ctrlFld.PreferredHeight;
					if (top < this.PreferredHeight)
						top = this.PreferredHeight;
					this.PreferredHeight = top;
					top += 8;
				}
				else if (left == 0 && top > 0)
				{
					// Left slot of a two-field row. This branch needs top greater than 0, so the
					// very first field falls to the last branch and sits alone at (0,0).
					ctrlFld.Location = new System.Drawing.Point(left,top);
					this.PreferredHeight = top + ctrlFld.PreferredHeight;
					left = ctrlFld.Width + 8;
				}
				else
				{
					// Right slot, or the lone first field, which ends the row. For example, at top
					// 30, fields of heights 20 and 24 give PreferredHeight 54 and a next top of
					// 62.
					ctrlFld.Location = new System.Drawing.Point(left,top);

					left = 0;
					top += ctrlFld.PreferredHeight;
					if (top < this.PreferredHeight)
						top = this.PreferredHeight;
					this.PreferredHeight = top;
					top += 8;
				}
				this.Controls.Add (ctrlFld);
			}
			// Keeps room for the link label even when there are no fields.
			if (this.PreferredHeight < this.linkLabel1.Height)
				this.PreferredHeight = linkLabel1.Height;
		}

		private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
			if (this.SaveRequested != null)
				this.SaveRequested (this, args);
			if (args.Cancel)
				return;

			if (!args.Cancel)
			{
				using (frmCustomFields dialog = new frmCustomFields())
				{
					// This handler does not requery after the dialog closes.
					dialog.ShowDialog (this, m_oGlobal);
				}
			}
		}

		private void CustomFieldsChanged()
		{
			// Sync callback: the owner can save pending values before the rebuild disposes the
			// current child controls. Cancelling leaves the old controls in place.
			System.ComponentModel.CancelEventArgs args = new System.ComponentModel.CancelEventArgs();
			if (this.SaveRequested != null)
				this.SaveRequested(this, args);
			if (args.Cancel)
				return;

			Requery();
			if (RequestResize != null)
				RequestResize (this, new EventArgs ());
		}

		public void Save(SqlTransaction transaction)
		{
			if (m_iPersonID.IsNull)
				throw new System.ApplicationException ("Call Requery(personID) before calling Save(transaction).");


			// Writes only dirty children, one update per field, all inside the caller's
			// transaction; their Dirty flags are not cleared here.
			foreach (Control ctl in this.Controls)
			{
				ctlCustomField fld = ctl as ctlCustomField;
				if (fld != null && fld.Dirty)
				{
					PersonCustomField item = new PersonCustomField();
					item.FieldID = fld.FieldID;
					item.PersonID = this.m_iPersonID.ID;
					item.Value = fld.GetSelectedValue();
					item.Update(transaction);
				}
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Without Init there is no Global and no subscription to remove.
				if (m_oGlobal != null)
					m_oGlobal.Syncs.CustomFieldsSync.Unsubscribe(m_fnCustomFieldsChanged);

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// linkLabel1
			// 
			this.linkLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.linkLabel1.Location = new System.Drawing.Point(568, 0);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(200, 16);
			this.linkLabel1.TabIndex = 0;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "Click here to add/edit custom fields.";
			this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
			// 
			// ctlPersonCustomFields
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.linkLabel1});
			this.Name = "ctlPersonCustomFields";
			this.Size = new System.Drawing.Size(768, 150);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
