/*
 * Extends the status button strip with three buttons that each raise a public event, but not from
 * inside the click. The click records which event is wanted in a shared field and starts a timer,
 * and the timer's first tick stops it and raises that event. A click whose event has no
 * subscribers does nothing. Because only one operation is stored, two clicks before a tick raise
 * only the event for the later one.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;

namespace ObveMex
{
	/// <summary>
	/// Summary description for ctlStatusButtons2.
	/// </summary>
	public class ctlStatusButtons2 : ObveMex.ctlStatusButtons
	{
		private System.Windows.Forms.Button btnNewEmployeeChecklist;
		private System.Windows.Forms.Button btnExitChecklist;
		private System.Windows.Forms.Button btnTerminationNotes;
		private System.Windows.Forms.Timer timer1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Names which of the three events the next timer tick raises.
		/// </summary>
		private enum AsyncOperationEnum
		{
			RaiseExitChecklist,
			RaiseTerminate,
			RaiseNewHireChecklist
		}

		private AsyncOperationEnum		m_iAsyncOperation;

		public ctlStatusButtons2()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			this.btnNewEmployeeChecklist = new System.Windows.Forms.Button();
			this.btnExitChecklist = new System.Windows.Forms.Button();
			this.btnTerminationNotes = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// btnTerminate
			// 
			this.btnTerminate.Location = new System.Drawing.Point(232, 0);
			this.btnTerminate.TabIndex = 20;
			// 
			// btnHire
			// 
			this.btnHire.TabIndex = 5;
			// 
			// btnNewEmployeeChecklist
			// 
			this.btnNewEmployeeChecklist.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnNewEmployeeChecklist.Location = new System.Drawing.Point(104, 0);
			this.btnNewEmployeeChecklist.Name = "btnNewEmployeeChecklist";
			this.btnNewEmployeeChecklist.Size = new System.Drawing.Size(120, 24);
			this.btnNewEmployeeChecklist.TabIndex = 10;
			this.btnNewEmployeeChecklist.Text = "&New Hire Checklist...";
			this.btnNewEmployeeChecklist.Click += new System.EventHandler(this.btnNewEmployeeChecklist_Click);
			// 
			// btnExitChecklist
			// 
			this.btnExitChecklist.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnExitChecklist.Location = new System.Drawing.Point(336, 0);
			this.btnExitChecklist.Name = "btnExitChecklist";
			this.btnExitChecklist.Size = new System.Drawing.Size(96, 24);
			this.btnExitChecklist.TabIndex = 25;
			this.btnExitChecklist.Text = "&Exit Checklist...";
			this.btnExitChecklist.Click += new System.EventHandler(this.btnExitChecklist_Click);
			// 
			// btnTerminationNotes
			// 
			this.btnTerminationNotes.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTerminationNotes.Location = new System.Drawing.Point(440, 0);
			this.btnTerminationNotes.Name = "btnTerminationNotes";
			this.btnTerminationNotes.Size = new System.Drawing.Size(112, 24);
			this.btnTerminationNotes.TabIndex = 30;
			this.btnTerminationNotes.Text = "Termination Info...";
			this.btnTerminationNotes.Click += new System.EventHandler(this.btnTerminationNotes_Click);
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// ctlStatusButtons2
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnHire,
																		  this.btnTerminate,
																		  this.btnNewEmployeeChecklist,
																		  this.btnExitChecklist,
																		  this.btnTerminationNotes});
			this.Name = "ctlStatusButtons2";
			this.Size = new System.Drawing.Size(552, 24);
			this.ResumeLayout(false);

		}
		#endregion

		public event System.EventHandler ClickedTerminationInfo;
		public event System.EventHandler ClickedExitChecklist;
		public event System.EventHandler ClickedNewHireChecklist;

		/// <summary>
		/// Only arms the timer; the event itself is raised later by timer1_Tick, after this handler
		/// has returned.
		/// </summary>
		private void btnExitChecklist_Click(object sender, System.EventArgs e)
		{
			if (ClickedExitChecklist != null)
			{
				m_iAsyncOperation = AsyncOperationEnum.RaiseExitChecklist;
				timer1.Enabled = true;
			}
		}

		private void btnTerminationNotes_Click(object sender, System.EventArgs e)
		{
			if (ClickedTerminationInfo != null)
			{
				m_iAsyncOperation = AsyncOperationEnum.RaiseTerminate;
				timer1.Enabled = true;
			}
		}

		private void btnNewEmployeeChecklist_Click(object sender, System.EventArgs e)
		{
			if (ClickedNewHireChecklist != null)
			{
				m_iAsyncOperation = AsyncOperationEnum.RaiseNewHireChecklist;
				timer1.Enabled = true;
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Disabled first so the tick fires once per click instead of repeating at the timer's
			// interval.
			timer1.Enabled = false;

			switch (m_iAsyncOperation)
			{
				case AsyncOperationEnum.RaiseExitChecklist :
					ClickedExitChecklist.Invoke(this, new EventArgs());
					return;
				case AsyncOperationEnum.RaiseTerminate :
					ClickedTerminationInfo.Invoke(this, new EventArgs());
					return;
				// RaiseNewHireChecklist is reached through default.
				default :
					ClickedNewHireChecklist.Invoke(this, new EventArgs());
					return;
			}
		}
	}
}
