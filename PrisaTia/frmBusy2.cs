/*
 * Shows a modal progress window while a thread the caller has already created runs. A 250 ms timer
 * polls the IAsyncProgress for the current item and count. When the thread is no longer alive, the
 * timer closes the form. ShowDialog blocks until then. Cancel and any close attempt only set the
 * progress object's Cancel flag. The window stays open until the thread ends.
 */
using System;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// Progress window for work that reports through IAsyncProgress. It shows the item being
	/// worked on and how far the work has got, closes when the thread ends, and Cancel asks the
	/// work to stop.
	/// </summary>
	public class frmBusy2 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblProgress;
		private System.Windows.Forms.ProgressBar prgProgress;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		private IAsyncProgress m_oAsync;
		private System.Threading.Thread m_oThread;
		private string m_tPrefix;

		public frmBusy2()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, IAsyncProgress async, System.Threading.Thread thread, string caption, string prefix)
		{
			m_oAsync = async;
			m_oThread = thread;
			m_tPrefix = prefix;
			this.Text = caption;
			// The first reading is taken before the window opens, so the label is filled before
			// the first tick.
			UpdateProgress();
			timer1.Enabled = true;
			ShowDialog(owner);
		}

		private void UpdateProgress()
		{
			string text;
			int current;
			m_oAsync.GetCurrent(out text, out current);
			int total = m_oAsync.Total;
			// A Maximum of at least 1 keeps the bar valid when total is 0, and current is clamped
			// into range. With total 0 and current 3, the bar is full and no count is shown. With
			// total 10 and current 4, the label ends " (4 of 10)".
			prgProgress.Maximum = Math.Max(1, total);
			prgProgress.Value = Math.Max(0, Math.Min(current, prgProgress.Maximum));
			lblProgress.Text = m_tPrefix + text + (total > 0 ? " (" + current + " of " + total + ")" : "");
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			if (m_oThread.IsAlive)
			{
				UpdateProgress();
				return;
			}
			timer1.Enabled = false;
			// Close runs the Closing handler. The thread is no longer alive, so that handler lets
			// the close go through.
			this.Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			m_oAsync.Cancel = true;
			btnCancel.Enabled = false;
			lblProgress.Text = "Canceling...";
		}

		private void frmBusy2_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The window stays until the work has stopped; closing it asks the work to stop.
			if (m_oThread != null && m_oThread.IsAlive)
			{
				m_oAsync.Cancel = true;
				e.Cancel = true;
			}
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
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblProgress = new System.Windows.Forms.Label();
			this.prgProgress = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// lblProgress
			// 
			this.lblProgress.Location = new System.Drawing.Point(8, 8);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(320, 32);
			// 
			// prgProgress
			// 
			this.prgProgress.Location = new System.Drawing.Point(8, 44);
			this.prgProgress.Name = "prgProgress";
			this.prgProgress.Size = new System.Drawing.Size(320, 16);
			// 
			// btnCancel
			// 
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCancel.Location = new System.Drawing.Point(232, 68);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 250;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// frmBusy2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 100);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblProgress,
																		  this.prgProgress,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBusy2";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmBusy2_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
