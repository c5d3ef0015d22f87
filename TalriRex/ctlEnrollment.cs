/*
 * Shows six dates, each as a pair laid on the same rectangle by LayOut: an editable
 * ctlAxDateTimePicker and a read-only TextBox. The property setters go through SetDate, which
 * writes both halves. That way, whichever half SetPermission makes visible already shows the
 * current value, while the getters read only the picker. Picker edits are forwarded by
 * RaiseValueChanged as this control's ValueChanged. The controls are protected fields, so
 * subclasses can reposition them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;

namespace TalriRex
{
	/// <summary>
	/// The six eligibility and enrollment dates of a benefit, TDRP or COBRA record. Each date has
	/// a picker for editing and a text box on top of it that shows the date when the user may only
	/// read it. Subclasses only move the pickers, boxes and labels.
	/// </summary>
	public class ctlEnrollment : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The sender is the picker that changed, not this control, because RaiseValueChanged
		/// passes its own sender through unchanged.
		/// </summary>
		public event EventHandler ValueChanged;

		protected System.Windows.Forms.GroupBox groupBox1;
		protected ctlAxDateTimePicker dtpEligible;
		protected ctlAxDateTimePicker dtpNotified;
		protected ctlAxDateTimePicker dtpExpires;
		protected ctlAxDateTimePicker dtpFirstEnrolled;
		protected ctlAxDateTimePicker dtpLastEnrolled;
		protected ctlAxDateTimePicker dtpDeclined;
		protected System.Windows.Forms.TextBox txtEligible;
		protected System.Windows.Forms.TextBox txtNotified;
		protected System.Windows.Forms.TextBox txtExpires;
		protected System.Windows.Forms.TextBox txtFirstEnrolled;
		protected System.Windows.Forms.TextBox txtLastEnrolled;
		protected System.Windows.Forms.TextBox txtDeclined;
		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.Label label2;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.Label label4;
		protected System.Windows.Forms.Label label13;
		protected System.Windows.Forms.Label label14;
		private System.ComponentModel.Container components = null;

		public ctlEnrollment()
		{
			InitializeComponent();
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate Eligible { get { return dtpEligible.Value; } set { SetDate(dtpEligible, txtEligible, value); } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate Notified { get { return dtpNotified.Value; } set { SetDate(dtpNotified, txtNotified, value); } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate Expires { get { return dtpExpires.Value; } set { SetDate(dtpExpires, txtExpires, value); } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate FirstEnrolled { get { return dtpFirstEnrolled.Value; } set { SetDate(dtpFirstEnrolled, txtFirstEnrolled, value); } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate LastEnrolled { get { return dtpLastEnrolled.Value; } set { SetDate(dtpLastEnrolled, txtLastEnrolled, value); } }
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public NullableDate Declined { get { return dtpDeclined.Value; } set { SetDate(dtpDeclined, txtDeclined, value); } }

		/// <summary>
		/// Setting a date in code raises no ValueChanged; the picker already keeps quiet while its
		/// value is set.
		/// </summary>
		private void SetDate(ctlAxDateTimePicker dtp, TextBox txt, NullableDate value)
		{
			dtp.Value = value;
			// The text box mirrors the picker so a read-only user sees the same date. No getter
			// reads the text box, so its text is for display only.
			txt.Text = value.ToShortDateString("");
		}

		/// <summary>
		/// Read-only users see the text boxes; writers see the pickers.
		/// </summary>
		public void SetPermission(ReadWriteEnum permission)
		{
			// The Write bit alone picks which half of each pair is shown.
			bool write = (permission & ReadWriteEnum.Write) != 0;
			foreach (Control c in new Control[] { dtpEligible, dtpNotified, dtpExpires, dtpFirstEnrolled, dtpLastEnrolled, dtpDeclined })
				c.Visible = write;
			foreach (TextBox t in new TextBox[] { txtEligible, txtNotified, txtExpires, txtFirstEnrolled, txtLastEnrolled, txtDeclined })
			{
				t.Visible = !write;
				// Without the Read bit, the text boxes are blanked, but the pickers keep their
				// values and the getters still return them. A later property set fills the text
				// again. With neither bit set, the user sees empty read-only boxes.
				if ((permission & ReadWriteEnum.Read) == 0) t.Text = "";
			}
		}

		protected void RaiseValueChanged(object sender, EventArgs e)
		{
			if (ValueChanged != null) ValueChanged(sender, e);
		}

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
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.dtpEligible = new ctlAxDateTimePicker();
			this.dtpNotified = new ctlAxDateTimePicker();
			this.dtpExpires = new ctlAxDateTimePicker();
			this.dtpFirstEnrolled = new ctlAxDateTimePicker();
			this.dtpLastEnrolled = new ctlAxDateTimePicker();
			this.dtpDeclined = new ctlAxDateTimePicker();
			this.txtEligible = new System.Windows.Forms.TextBox();
			this.txtNotified = new System.Windows.Forms.TextBox();
			this.txtExpires = new System.Windows.Forms.TextBox();
			this.txtFirstEnrolled = new System.Windows.Forms.TextBox();
			this.txtLastEnrolled = new System.Windows.Forms.TextBox();
			this.txtDeclined = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.txtEligible, this.txtNotified, this.txtExpires, this.txtFirstEnrolled, this.txtLastEnrolled, this.txtDeclined,
				this.dtpEligible, this.dtpNotified, this.dtpExpires, this.dtpFirstEnrolled, this.dtpLastEnrolled, this.dtpDeclined,
				this.label1, this.label13, this.label3, this.label14, this.label2, this.label4});
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(408, 104);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Eligibility && Enrollment";
			// 
			// labels
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Size = new System.Drawing.Size(56, 16);
			this.label1.Text = "Eligible:";
			this.label13.Location = new System.Drawing.Point(8, 48);
			this.label13.Size = new System.Drawing.Size(56, 16);
			this.label13.Text = "Notified:";
			this.label3.Location = new System.Drawing.Point(8, 72);
			this.label3.Size = new System.Drawing.Size(56, 16);
			this.label3.Text = "Expires:";
			this.label14.Location = new System.Drawing.Point(200, 24);
			this.label14.Size = new System.Drawing.Size(88, 16);
			this.label14.Text = "First enrolled:";
			this.label2.Location = new System.Drawing.Point(200, 48);
			this.label2.Size = new System.Drawing.Size(88, 16);
			this.label2.Text = "Last enrolled:";
			this.label4.Location = new System.Drawing.Point(200, 72);
			this.label4.Size = new System.Drawing.Size(88, 16);
			this.label4.Text = "Declined:";
			// 
			// pickers and their read-only text boxes
			// 
			LayOut(this.dtpEligible, this.txtEligible, 64, 24, 0);
			LayOut(this.dtpNotified, this.txtNotified, 64, 48, 1);
			LayOut(this.dtpExpires, this.txtExpires, 64, 72, 2);
			LayOut(this.dtpFirstEnrolled, this.txtFirstEnrolled, 296, 24, 3);
			LayOut(this.dtpLastEnrolled, this.txtLastEnrolled, 296, 48, 4);
			LayOut(this.dtpDeclined, this.txtDeclined, 296, 72, 5);
			// 
			// ctlEnrollment
			// 
			this.Controls.Add(this.groupBox1);
			this.Name = "ctlEnrollment";
			this.Size = new System.Drawing.Size(408, 104);
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Sets up one date pair. Subclasses that move a picker must move its text box too, because
		/// the two are positioned only here.
		/// </summary>
		private void LayOut(ctlAxDateTimePicker dtp, TextBox txt, int x, int y, int tabIndex)
		{
			dtp.Location = new System.Drawing.Point(x, y);
			dtp.Size = new System.Drawing.Size(104, 20);
			dtp.ShowCheckbox = true;
			// The picker is cleared before ValueChanged is hooked on the next lines, so this
			// initial value can never raise the event.
			dtp.Value = NullableDate.Null;
			dtp.TabIndex = tabIndex;
			dtp.ValueChanged += new EventHandler(RaiseValueChanged);
			// The text box copies the picker's location and size after they are set above, so it
			// covers exactly the same spot. It starts hidden and out of the tab order.
			txt.Location = dtp.Location;
			txt.Size = dtp.Size;
			txt.ReadOnly = true;
			txt.Visible = false;
			txt.TabStop = false;
		}
		#endregion
	}
}
