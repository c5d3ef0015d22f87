/*
 * Holds one employee's COBRA data: a tracking check box, two qualifying-event selectors with their
 * dates, two payment-due pickers, and an embedded ctlEnrollment2 for the eligibility and
 * enrollment dates. The public properties pass straight through to those child controls and keep
 * no copy of their own. Every user edit in a child is routed to SetDirty, which sets the shared
 * flag and raises DirtyRaised. SetPermission enables or disables the editors here and hands the
 * raw permission on to the enrollment child.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;

namespace TalriRex
{
	/// <summary>
	/// An employee's COBRA record on the person window: whether it is tracked, the qualifying
	/// events, the payment dates and the eligibility and enrollment dates. The person window loads
	/// and saves the values; this control only reports through Dirty that the user changed one.
	/// </summary>
	public class ctlCOBRA : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Set to true by SetDirty. Outside the initializer, it becomes false only through the
		/// Dirty setter.
		/// </summary>
		private bool m_fDirty = false;
		private System.Windows.Forms.CheckBox chkTrack;
		private System.Windows.Forms.GroupBox gbQE;
		private System.Windows.Forms.Label lblFirstQE;
		private System.Windows.Forms.Label lblLastQE;
		private SelriVel.ctlSelectCOBRAQE cboFirstQE;
		private SelriVel.ctlSelectCOBRAQE cboLastQE;
		private ctlAxDateTimePicker dtpFirstQEDate;
		private ctlAxDateTimePicker dtpLastQEDate;
		private System.Windows.Forms.Label lblFirstPaymentDue;
		private System.Windows.Forms.Label lblNextPaymentDue;
		private ctlAxDateTimePicker dtpFirstPaymentDue;
		private ctlAxDateTimePicker dtpNextPaymentDue;
		private ctlEnrollment2 ctlEnrollment1;
		private System.ComponentModel.Container components = null;

		public ctlCOBRA()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Both event selectors receive the same global, and this control keeps no reference to it.
		/// </summary>
		public void Init(QuaroTo.Global global)
		{
			cboFirstQE.Init(global);
			cboLastQE.Init(global);
		}

		/// <summary>
		/// Reloads the qualifying event choices and keeps the chosen events.
		/// </summary>
		public void Requery()
		{
			// The current SelectedID is read before the reload and passed in, which is how the
			// chosen event survives the requery.
			cboFirstQE.Requery(cboFirstQE.SelectedID, "<Unspecified>");
			cboLastQE.Requery(cboLastQE.SelectedID, "<Unspecified>");
		}

		public void SetPermission(ReadWriteEnum permission)
		{
			// The Write bit decides editing on its own, whatever other bits are set. Without it,
			// these editors stay visible but disabled, while the enrollment child handles the same
			// permission in its own way.
			bool write = (permission & ReadWriteEnum.Write) != 0;
			foreach (Control c in new Control[] { chkTrack, cboFirstQE, cboLastQE, dtpFirstQEDate, dtpLastQEDate, dtpFirstPaymentDue, dtpNextPaymentDue })
				c.Enabled = write;
			ctlEnrollment1.SetPermission(permission);
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public bool Dirty
		{
			get { return m_fDirty; }
			// Assigning false here is the only way the flag is cleared once an edit has set it.
			set { m_fDirty = value; }
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public bool Track
		{
			get { return chkTrack.Checked; }
			set
			{
				// The handler is detached while the value is set so that loading a record does not
				// mark it dirty. Removing and then re-adding it keeps the single subscription made
				// in InitializeComponent, instead of stacking a second one.
				chkTrack.CheckedChanged -= new EventHandler(SetDirty);
				chkTrack.Checked = value;
				chkTrack.CheckedChanged += new EventHandler(SetDirty);
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableInt FirstQE { get { return cboFirstQE.SelectedID; } set { cboFirstQE.SelectedID = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableInt LastQE { get { return cboLastQE.SelectedID; } set { cboLastQE.SelectedID = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate FirstQEDate { get { return dtpFirstQEDate.Value; } set { dtpFirstQEDate.Value = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate LastQEDate { get { return dtpLastQEDate.Value; } set { dtpLastQEDate.Value = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate FirstPaymentDue { get { return dtpFirstPaymentDue.Value; } set { dtpFirstPaymentDue.Value = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate NextPaymentDue { get { return dtpNextPaymentDue.Value; } set { dtpNextPaymentDue.Value = value; } }
		/// <summary>
		/// The six enrollment dates live only in ctlEnrollment1. Its ValueChanged is wired to
		/// SetDirty, so a user edit there also dirties this control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate Eligible { get { return ctlEnrollment1.Eligible; } set { ctlEnrollment1.Eligible = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate Notified { get { return ctlEnrollment1.Notified; } set { ctlEnrollment1.Notified = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate Expires { get { return ctlEnrollment1.Expires; } set { ctlEnrollment1.Expires = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate FirstEnrolled { get { return ctlEnrollment1.FirstEnrolled; } set { ctlEnrollment1.FirstEnrolled = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate LastEnrolled { get { return ctlEnrollment1.LastEnrolled; } set { ctlEnrollment1.LastEnrolled = value; } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate Declined { get { return ctlEnrollment1.Declined; } set { ctlEnrollment1.Declined = value; } }

		/// <summary>
		/// Only user edits reach here: the pickers keep quiet while set in code, the event boxes
		/// report committed choices only, and Track detaches this handler while it is set.
		/// </summary>
		private void SetDirty(object sender, EventArgs e)
		{
			// The flag is set before the event is raised, so a handler that reads Dirty already
			// sees true.
			m_fDirty = true;
			if (DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raised on every user edit, not just the first one, so handlers can receive it many times
		/// while Dirty stays true.
		/// </summary>
		public event EventHandler DirtyRaised;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Each editable child gets SetDirty on its change event here, and Track's setter relies on
		/// exactly this one CheckedChanged subscription. Tab indexes inside gbQE count within the
		/// group box; the payment pickers count within this control.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkTrack = new System.Windows.Forms.CheckBox();
			this.gbQE = new System.Windows.Forms.GroupBox();
			this.lblFirstQE = new System.Windows.Forms.Label();
			this.lblLastQE = new System.Windows.Forms.Label();
			this.cboFirstQE = new SelriVel.ctlSelectCOBRAQE();
			this.cboLastQE = new SelriVel.ctlSelectCOBRAQE();
			this.dtpFirstQEDate = new ctlAxDateTimePicker();
			this.dtpLastQEDate = new ctlAxDateTimePicker();
			this.lblFirstPaymentDue = new System.Windows.Forms.Label();
			this.lblNextPaymentDue = new System.Windows.Forms.Label();
			this.dtpFirstPaymentDue = new ctlAxDateTimePicker();
			this.dtpNextPaymentDue = new ctlAxDateTimePicker();
			this.ctlEnrollment1 = new ctlEnrollment2();
			this.gbQE.SuspendLayout();
			this.SuspendLayout();
			// 
			// chkTrack
			// 
			this.chkTrack.Location = new System.Drawing.Point(0, 0);
			this.chkTrack.Name = "chkTrack";
			this.chkTrack.Size = new System.Drawing.Size(200, 20);
			this.chkTrack.TabIndex = 0;
			this.chkTrack.Text = "Track COBRA for this employee";
			this.chkTrack.CheckedChanged += new System.EventHandler(this.SetDirty);
			// 
			// gbQE
			// 
			this.gbQE.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblFirstQE, this.cboFirstQE, this.dtpFirstQEDate, this.lblLastQE, this.cboLastQE, this.dtpLastQEDate});
			this.gbQE.Location = new System.Drawing.Point(0, 24);
			this.gbQE.Name = "gbQE";
			this.gbQE.Size = new System.Drawing.Size(408, 80);
			this.gbQE.TabIndex = 1;
			this.gbQE.TabStop = false;
			this.gbQE.Text = "Qualifying Events";
			this.lblFirstQE.Location = new System.Drawing.Point(8, 27);
			this.lblFirstQE.Size = new System.Drawing.Size(56, 16);
			this.lblFirstQE.Text = "First:";
			this.lblLastQE.Location = new System.Drawing.Point(8, 51);
			this.lblLastQE.Size = new System.Drawing.Size(56, 16);
			this.lblLastQE.Text = "Last:";
			this.cboFirstQE.Location = new System.Drawing.Point(64, 24);
			this.cboFirstQE.Size = new System.Drawing.Size(216, 21);
			this.cboFirstQE.TabIndex = 0;
			this.cboFirstQE.SelectionChangeCommitted += new System.EventHandler(this.SetDirty);
			this.cboLastQE.Location = new System.Drawing.Point(64, 48);
			this.cboLastQE.Size = new System.Drawing.Size(216, 21);
			this.cboLastQE.TabIndex = 2;
			this.cboLastQE.SelectionChangeCommitted += new System.EventHandler(this.SetDirty);
			this.dtpFirstQEDate.Location = new System.Drawing.Point(288, 24);
			this.dtpFirstQEDate.Size = new System.Drawing.Size(112, 20);
			this.dtpFirstQEDate.ShowCheckbox = true;
			this.dtpFirstQEDate.TabIndex = 1;
			this.dtpFirstQEDate.ValueChanged += new System.EventHandler(this.SetDirty);
			this.dtpLastQEDate.Location = new System.Drawing.Point(288, 48);
			this.dtpLastQEDate.Size = new System.Drawing.Size(112, 20);
			this.dtpLastQEDate.ShowCheckbox = true;
			this.dtpLastQEDate.TabIndex = 3;
			this.dtpLastQEDate.ValueChanged += new System.EventHandler(this.SetDirty);
			// 
			// payment dates
			// 
			this.lblFirstPaymentDue.Location = new System.Drawing.Point(8, 115);
			this.lblFirstPaymentDue.Size = new System.Drawing.Size(104, 16);
			this.lblFirstPaymentDue.Text = "First payment due:";
			this.dtpFirstPaymentDue.Location = new System.Drawing.Point(112, 112);
			this.dtpFirstPaymentDue.Size = new System.Drawing.Size(96, 20);
			this.dtpFirstPaymentDue.ShowCheckbox = true;
			this.dtpFirstPaymentDue.TabIndex = 2;
			this.dtpFirstPaymentDue.ValueChanged += new System.EventHandler(this.SetDirty);
			this.lblNextPaymentDue.Location = new System.Drawing.Point(216, 115);
			this.lblNextPaymentDue.Size = new System.Drawing.Size(96, 16);
			this.lblNextPaymentDue.Text = "Next payment due:";
			this.dtpNextPaymentDue.Location = new System.Drawing.Point(312, 112);
			this.dtpNextPaymentDue.Size = new System.Drawing.Size(96, 20);
			this.dtpNextPaymentDue.ShowCheckbox = true;
			this.dtpNextPaymentDue.TabIndex = 3;
			this.dtpNextPaymentDue.ValueChanged += new System.EventHandler(this.SetDirty);
			// 
			// ctlEnrollment1
			// 
			this.ctlEnrollment1.Location = new System.Drawing.Point(0, 140);
			this.ctlEnrollment1.Name = "ctlEnrollment1";
			this.ctlEnrollment1.TabIndex = 4;
			this.ctlEnrollment1.ValueChanged += new System.EventHandler(this.SetDirty);
			// 
			// ctlCOBRA
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.chkTrack, this.gbQE, this.lblFirstPaymentDue, this.dtpFirstPaymentDue,
				this.lblNextPaymentDue, this.dtpNextPaymentDue, this.ctlEnrollment1});
			this.Name = "ctlCOBRA";
			this.Size = new System.Drawing.Size(408, 248);
			this.gbQE.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
