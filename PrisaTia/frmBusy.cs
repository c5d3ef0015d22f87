/*
 * Shows a modal busy dialog whose timer runs work supplied by the caller on the UI thread, or
 * waits on a given worker thread, and then closes itself. Each public ShowDialog overload stores
 * one delegate and clears the others, or stores a thread, then sets the timer interval.
 * MyShowDialog enables the timer before the modal loop starts, so the first tick calls Tick, which
 * picks the branch for whichever delegate field is non-null. An exception raised by the work is
 * kept and thrown again, wrapped, after the dialog returns.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	public class frmBusy : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Set by Tick's catch block and thrown again, wrapped, by ShowDialogHandleError once the
		/// modal call returns.
		/// </summary>
		private System.Exception Exception = null;

		private ObjectDelegateReturnObject m_fnWork;

		private ObjectDelegateReturnBool m_fnWork2;
		private ObjectDelegate m_fnWork4;
		private VoidDelegate m_fnWork3;
		private System.Threading.Thread m_oThread;
		private System.TimeSpan m_oTimeout;
		private object m_oArg;
		/// <summary>
		/// Read only in the thread-waiting loop; setting it true aborts m_oThread on the next pass.
		/// </summary>
		public bool Cancel = false;

		private object m_oResult;

		public frmBusy()
		{
			//This call is required by the Windows Form Designer.
			InitializeComponent();

			//Add any constructor code after InitializeComponent call
		}

		public bool TimedOut
		{
			get
			{
				// True once the remaining timeout reaches zero; Tick lowers it by 500 ms per Join,
				// so a one-second timeout reaches zero after two passes.
				return m_oTimeout.CompareTo(System.TimeSpan.Zero) <= 0;
			}
		}

		public void ShowDialog(IWin32Window owner, ObjectDelegate fnWork, object arg)
		{
			m_oArg = arg;

			m_fnWork = null;
			m_fnWork2 = null;
			m_fnWork3 = null;
			m_fnWork4 = fnWork;

			m_oThread = null;

			timer1.Interval = 100;

			MyShowDialog(owner);
		}

		public object ShowDialog(IWin32Window owner, ObjectDelegateReturnObject fnWork, object arg)
		{
			m_oArg = arg;

			m_fnWork = fnWork;
			m_fnWork2 = null;
			m_fnWork3 = null;
			m_fnWork4 = null;

			m_oThread = null;

			timer1.Interval = 100;

			MyShowDialog(owner);

			return m_oResult;
		}

		public void ShowDialog(IWin32Window owner, VoidDelegate fnWork)
		{
			m_oArg = null;

			m_fnWork = null;
			m_fnWork2 = null;
			m_fnWork3 = fnWork;
			m_fnWork4 = null;

			m_oThread = null;

			timer1.Interval = 100;

			MyShowDialog(owner);
		}

		public void ShowDialog(IWin32Window owner, System.Threading.Thread thread, System.TimeSpan timeout)
		{
			m_fnWork = null;
			m_fnWork2 = null;
			m_fnWork3 = null;
			m_fnWork4 = null;

			m_oThread = thread;
			m_oTimeout = timeout;

			timer1.Interval = 100;

			WelleFen.Debug.AssertIfNull(m_oThread, "thread");

			// Gives the thread 750 ms to finish first, so a short job never shows the dialog at
			// all.
			m_oThread.Join(System.TimeSpan.FromMilliseconds(750));
			if (m_oThread.IsAlive)
			{
				MyShowDialog(owner);
			}
		}

		public void ShowDialog(IWin32Window owner, ObjectDelegateReturnBool fnWork, object arg, int interval)
		{
			m_oArg = arg;

			m_fnWork = null;
			m_fnWork2 = fnWork;
			m_fnWork3 = null;
			m_fnWork4 = null;

			m_oThread = null;

			timer1.Interval = interval;

			MyShowDialog(owner);
		}

		private void MyShowDialog(IWin32Window owner)
		{
			timer1.Enabled = true;

			ShowDialogHandleError(owner);
		}

		protected void ShowDialogHandleError(IWin32Window owner)
		{
			Form oMDIParent = null;
			if (owner is Control)
			{
				oMDIParent = WelleFen.WindowUtilities.GetMDIParent((Control)owner);
				if (oMDIParent != null)
				{
					// Uses the MDI parent as owner when one is found; otherwise the owner passed
					// in is used.
					ShowDialog(oMDIParent);
				}
			}

			if (oMDIParent == null)
			{
				ShowDialog(owner);
			}

			if (Exception != null)
			{
				throw new System.ApplicationException(Exception.Message, Exception);
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Stopped first so that a handler which takes a while cannot be entered again by
			// another tick.
			timer1.Enabled = false;

			Tick();
		}

		private void Tick()
		{
			if (this.InvokeRequired)
			{
				throw new ApplicationException("Invoke required.");
			}

			try
			{

				// Lets the dialog paint before the work blocks the UI thread.
				Application.DoEvents();

				if (m_fnWork != null)
				{
					timer1.Enabled = false;

					m_oResult = null;
					m_oResult = m_fnWork(m_oArg);
					this.Close();
				}
				else if (m_fnWork2 != null)
				{
					bool bResult = m_fnWork2(m_oArg);

					// The polling delegate keeps the timer running until it returns true, then the
					// dialog closes.
					timer1.Enabled = !bResult;

					if (bResult)
					{
						this.Close();
					}
				}
				else if (m_fnWork3 != null)
				{
					timer1.Enabled = false;

					m_fnWork3();
					this.Close();
				}
				else if (m_fnWork4 != null)
				{
					timer1.Enabled = false;

					m_fnWork4(m_oArg);
					this.Close();
				}
				else {
					System.TimeSpan oWaitTime = System.TimeSpan.FromMilliseconds(500);

					timer1.Enabled = false;

					int iCount = 0;
					while ((m_oTimeout > System.TimeSpan.Zero) && m_oThread.IsAlive)
					{
						if (Cancel == true)
						{
							m_oThread.Abort();
							break;
						}

						m_oThread.Join(oWaitTime);

						// MaxValue means wait without limit, so it is never lowered.
						if (m_oTimeout != System.TimeSpan.MaxValue)
						{
							if (m_oTimeout <= oWaitTime)
							{
								m_oTimeout = System.TimeSpan.Zero;
							}
							else
							{
								m_oTimeout = m_oTimeout.Subtract(oWaitTime);
							}
						}


						Application.DoEvents();

						iCount++;
					}

					// If the thread ended after at most one pass, the dialog stays up 500 ms more
					// so it does not just flash.
					if (iCount < 2)
					{
						System.Threading.Thread.Sleep(oWaitTime);
					}

					this.Close();
				}

				Application.DoEvents();
			}
			catch (Exception oException)
			{
				// Stored rather than thrown here so that ShowDialogHandleError can throw it to the
				// ShowDialog caller once the dialog is closed.
				this.Exception = oException;
				this.Close();

				Application.DoEvents();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(210, 175);
			this.ControlBox = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmBusy";
			this.ShowInTaskbar = false;
			this.Text = "frmBusy";
			this.TopMost = true;
		}
		#endregion
	}

}
