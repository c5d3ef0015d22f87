/*
 * Lets the user give an invoice either a single due date or a recurring pattern chosen from a
 * dialog. The fShowingRecurring flag picks the mode: the date picker shows in due-date mode, and a
 * link holding the pattern's description shows in recurring mode. Date edits, clicks on the toggle
 * link and confirmed pattern edits raise Changed. Hosts read the result through Due, IsRecurring
 * and GetRecurringTask.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;

namespace ObteMex
{
	/// <summary>
	/// Summary description for ctlInvoiceDue.
	/// </summary>
	public class ctlInvoiceDue : System.Windows.Forms.UserControl
	{
		private PrisaTia.ctlAxDateTimePicker ctlDue;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LinkLabel lnkRecurringToggle;
		private System.Windows.Forms.LinkLabel lnkRecurring;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Delegate list behind Changed; it stays null until the first handler is added.
		/// </summary>
		private EventHandler m;

		private bool fShowingRecurring;
		private RecurringTask m_oRecurring = null;

		public ctlInvoiceDue()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		public event System.EventHandler Changed
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				m = (EventHandler)Delegate.Combine(m, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				m = (EventHandler)Delegate.Remove(m, value);
			}
		}

		/// <summary>
		/// Takes the EventHandler arguments so the picker's TextChanged and ValueChanged events can
		/// be wired straight to it.
		/// </summary>
		protected virtual void OnChanged(object sender, System.EventArgs e)
		{
			OnChanged();
		}

		void OnChanged()
		{
			if (m != null)
			{
				m(this, new System.EventArgs());
			}
		}

		/// <summary>
		/// Only hides the toggle, so a recurring mode already entered stays active.
		/// </summary>
		public void DisableRecurring()
		{
			this.lnkRecurringToggle.Visible = false;
		}

		private void lnkRecurringToggle_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			Toggle();
			OnChanged();
		}

		/// <summary>
		/// Raises no Changed event itself; the link handler adds that.
		/// </summary>
		public void Toggle()
		{
			if (fShowingRecurring) ShowDue(); else ShowPattern();
		}

		void ShowDue()
		{
			// The last pattern stays in m_oRecurring, but GetRecurringTask returns null while this
			// flag is false.
			fShowingRecurring = false;

			ctlDue.Visible = true;
			lnkRecurring.Visible = false;
			lnkRecurringToggle.Text = "Click here to create recurring invoices.";
		}

		void ShowPattern()
		{
			// Invoke the recurring dialog
			using (frmRecurring dialog = new frmRecurring())
			{
				dialog.ShowDialog(this, "Recurring Invoices", DateTime.Today, DateTime.Today);

				// Cancelling leaves the flag and visibility untouched, so the control stays in
				// due-date mode.
				if (dialog.DialogResult == DialogResult.Cancel) return;
				
				m_oRecurring = dialog.GetSelected();
			}

			// Refresh the text
			lnkRecurring.Text = m_oRecurring.GetDescription();

			// Flip the visibility
			fShowingRecurring = true;

			// Both controls sit at the same location, so only one is shown at a time.
			ctlDue.Visible = false;
			lnkRecurring.Visible = true;
			lnkRecurringToggle.Text = "Click here to create one invoice.";
		}

		private void lnkRecurring_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			using (frmRecurring dialog = new frmRecurring())
			{
				dialog.ShowDialog(this, "Recurring Invoices", DateTime.Today, DateTime.Today);

				// Cancelling keeps the previous pattern and raises no Changed event.
				if (dialog.DialogResult == DialogResult.Cancel) return;

				m_oRecurring = dialog.GetSelected();
			}

			lnkRecurring.Text = m_oRecurring.GetDescription();

			OnChanged();
		}

		/// <summary>
		/// If we're showing a recurring pattern, return it.
		/// Otherwise return null.
		/// </summary>
		/// <returns></returns>
		public RecurringTask GetRecurringTask()
		{
			if (fShowingRecurring) return m_oRecurring;
			else return null;
		}

		public bool IsRecurring
		{
			get { return fShowingRecurring; }
		}

		/// <summary>
		/// The picker keeps its value even while it is hidden in recurring mode.
		/// </summary>
		public DateTime Due
		{
			get
			{ return ctlDue.Date; }
			set
			{ ctlDue.Date = value; }
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lnkRecurringToggle = new System.Windows.Forms.LinkLabel();
			this.ctlDue = new PrisaTia.ctlAxDateTimePicker();
			this.label1 = new System.Windows.Forms.Label();
			this.lnkRecurring = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// lnkRecurringToggle
			// 
			this.lnkRecurringToggle.LinkArea = new System.Windows.Forms.LinkArea(0, 10);
			this.lnkRecurringToggle.Location = new System.Drawing.Point(40, 24);
			this.lnkRecurringToggle.Name = "lnkRecurringToggle";
			this.lnkRecurringToggle.Size = new System.Drawing.Size(200, 16);
			this.lnkRecurringToggle.TabIndex = 40;
			this.lnkRecurringToggle.TabStop = true;
			this.lnkRecurringToggle.Text = "Click here to create recurring invoices.";
			this.lnkRecurringToggle.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRecurringToggle_LinkClicked);
			// 
			// ctlDue
			// 
			this.ctlDue.Checked = true;
			this.ctlDue.Date = new System.DateTime(2006, 10, 19, 10, 54, 4, 625);
			this.ctlDue.Format = "";
			this.ctlDue.Location = new System.Drawing.Point(40, 0);
			this.ctlDue.MaxDate = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
			this.ctlDue.MinDate = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
			this.ctlDue.Name = "ctlDue";
			this.ctlDue.ShowCheckbox = false;
			this.ctlDue.Size = new System.Drawing.Size(104, 20);
			this.ctlDue.TabIndex = 30;
			this.ctlDue.TextChanged += new System.EventHandler(this.OnChanged);
			this.ctlDue.ValueChanged += new System.EventHandler(this.OnChanged);
			// 
			// label1
			// 
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 20);
			this.label1.TabIndex = 10;
			this.label1.Text = "Due";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// lnkRecurring
			// 
			this.lnkRecurring.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lnkRecurring.LinkArea = new System.Windows.Forms.LinkArea(0, 999);
			this.lnkRecurring.Location = new System.Drawing.Point(40, 0);
			this.lnkRecurring.Name = "lnkRecurring";
			this.lnkRecurring.Size = new System.Drawing.Size(200, 20);
			this.lnkRecurring.TabIndex = 20;
			this.lnkRecurring.TabStop = true;
			this.lnkRecurring.Text = "Monthly from 1/1 to 2/3/2007.";
			this.lnkRecurring.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkRecurring.Visible = false;
			this.lnkRecurring.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRecurring_LinkClicked);
			// 
			// ctlInvoiceDue
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lnkRecurringToggle,
																		  this.ctlDue,
																		  this.label1,
																		  this.lnkRecurring});
			this.Name = "ctlInvoiceDue";
			this.Size = new System.Drawing.Size(240, 40);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
