/*
 * A modal wizard that records an FMLA request for one employee. It walks through choosing the
 * employee and first day off, checking qualification and entering the request. After that it goes
 * to leave-of-absence entry for an approved request, or to an information page for a pending or
 * denied one. m_iStep drives layout, title and buttons through RefreshStep. The summary panel
 * above the steps is re-queried lazily through three dirty flags set by the employee selector's
 * change events. The three-argument ShowDialog must be the entry point, because it sets m_oGlobal,
 * which every query and Save use. Finish saves the request, and the approved branch's leave, in
 * one transaction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace PrivaFen
{
	public class frmFMLAAdd : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnPrevious;
		/// <summary>
		/// Its DialogResult is Cancel, so clicking it closes the modal form, which still raises
		/// Closing and its save prompt.
		/// </summary>
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnFinish;
		private System.Windows.Forms.CheckBox chkAnother;

		/// <summary>
		/// Supplies the connection, company settings and syncs; it stays null until ShowDialog
		/// runs.
		/// </summary>
		private Global m_oGlobal = null;
		private NullableID m_iEmployeeID = NullableID.Null;

		/// <summary>
		/// The enum order is the wizard order: Next and Previous use ++ and --, and Closing
		/// compares with &gt;=.
		/// </summary>
		private StepEnum m_iStep = StepEnum.EmployeeFirstDay;
		private enum StepEnum {EmployeeFirstDay, Availability, FMLA, Leave, Info}

		private System.Windows.Forms.Label lblInfo;
		private ctlFMLAAvailable ctlFMLAAvailable1;
		private ctlFML ctlFMLA1;
		private System.Windows.Forms.GroupBox gpTotal;
		private ctlSelectEmployeeFirstDayOff ctlEmployeeDay;
		private System.Windows.Forms.Label lblFMLA;
		private ctlEmployeeLeaveTotals ctlTotal;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lblRemaining;
		private System.Windows.Forms.Label lblRunsOut;
		private ctlLeaveUsedFMLA ctlLeaveUsed1;
		private System.Windows.Forms.Timer timer1;

		/// <summary>
		/// Each flag marks one summary as stale: availability (ctlFMLAAvailable1), runs-out and
		/// remaining labels, and the totals grid. RequerySummary clears a flag only after its query
		/// returns.
		/// </summary>
		private bool m_fDirtyAvailable = false;
		private bool m_fDirtyRunsOut = false;
		private bool m_fDirtyTotal = false;

		public frmFMLAAdd()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// The child controls get the connection before RefreshStep, because RefreshStep queries
		/// through them.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global, NullableID employeeID)
		{
			m_oGlobal = global;
			// Both date arguments start at today.
			ctlEmployeeDay.Init(m_oGlobal.Connection, employeeID, DateTime.Today, DateTime.Today);
			ctlFMLA1.InitFML(m_oGlobal.Connection);
			ctlTotal.Init(m_oGlobal.Connection, m_oGlobal.Syncs.LeaveSync);

			m_iEmployeeID = employeeID;

			m_iStep = StepEnum.EmployeeFirstDay;
			RefreshStep();

			if(m_oGlobal.CompanySettings.LicenseFMLA == false)
			{
				// Defers the licence warning until the modal loop is running, so it appears over
				// this dialog rather than before it opens.
				timer1.Enabled = true;
			}

			// This blocks until the form closes; the dialog result is discarded.
			base.ShowDialog(owner);
		}

		/// <summary>
		/// The summary is re-queried before the step's layout is applied, so any stale panel is
		/// refreshed as the step changes.
		/// </summary>
		private void RefreshStep()
		{
			RequerySummary();

			switch(m_iStep)
			{
				case StepEnum.EmployeeFirstDay:
					ResizeMe(true);
					this.Text = "Schedule / Check Available FMLA: Select Employee and First day Off";
					// The arguments are previous, next, cancel and finish, so the first step
					// allows only Next and Cancel.
					SetButtonVisible(false, true, true, false);
					break;

				case StepEnum.Availability:
					ResizeMe(false);
					ShowControl(ctlFMLAAvailable1);
					this.Text = "Schedule / Check Available FMLA: Check Qualification";
					SetButtonVisible(false, true, true, false);
					break;

				// ResizeMe is not called here; the size stays large from Availability, Leave or
				// Info, the only steps that lead here.
				case StepEnum.FMLA:
					ShowControl(ctlFMLA1);
					this.Text = "Schedule / Check Available FMLA: Enter FMLA Request";
					SetButtonVisible(true, true, true, false);
					break;

				case StepEnum.Leave:
					ShowControl(ctlLeaveUsed1);
					// Re-initialised each time the step is shown, so it picks up the current
					// requested date.
					ctlLeaveUsed1.InitForFMLAAddWizard(m_oGlobal.Connection, new VoidReturnIntDelegate(GetDepartingEmployeeID), new NullableDate(ctlEmployeeDay.Requested));
					this.Text = "Schedule / Check Available FMLA: Enter Leave of Absence";
					// Next is disabled on both final steps, so Finish is the only way forward.
					SetButtonVisible(true, false, true, true);
					break;

				case StepEnum.Info:
					ShowControl(lblInfo);
					this.Text = "Schedule / Check Available FMLA: Information for pending/denied FMLA request";
					SetButtonVisible(true, false, true, true);
					break;
			}
		}

		/// <summary>
		/// "small" collapses the form to the employee selector and buttons; otherwise the form is
		/// sized to fit the summary and the step area.
		/// </summary>
		private void ResizeMe(bool small)
		{
			if(small)
			{
				// The group is cut off at the totals grid, hiding it and the remaining/runs-out
				// labels. With ctlTotal.Top 56 the group ends at 64, giving a client height of 64
				// + 24 + 16 = 104.
				gpTotal.Height = ctlTotal.Top;
				ClientSize = new Size(ClientSize.Width, gpTotal.Bottom + btnFinish.Height + 16);
			}
			else
			{
				// With lblRemaining.Bottom 216 the group is 224 high, and the client height is 568
				// + 24 + 16 = 608.
				gpTotal.Height = lblRemaining.Bottom + 8;
				ClientSize = new Size(ClientSize.Width, ctlLeaveUsed1.Bottom + btnFinish.Height + 16);
			}
		}

		private void btnPrevious_Click(object sender, System.EventArgs e)
		{
			switch(m_iStep)
			{
				// Leave and Info are alternative branches after FMLA, so both step back to FMLA
				// rather than to the previous enum value.
				case StepEnum.Info:
					m_iStep = StepEnum.FMLA;
					break;
				case StepEnum.Leave:
					m_iStep = StepEnum.FMLA;
					break;
				default:
					// Only Availability and FMLA reach here, because Previous is disabled on the
					// first step.
					m_iStep --;
					break;
			}

			RefreshStep();
		}

		/// <summary>
		/// Next validates only EmployeeFirstDay and FMLA. On FMLA the chosen status picks the
		/// branch.
		/// </summary>
		private void btnNext_Click(object sender, System.EventArgs e)
		{
			switch(m_iStep)
			{
				case StepEnum.EmployeeFirstDay:
					if(ctlEmployeeDay.EmployeeID.IsNull)
					{
						StandardMsgs.Warn(this, "An employee must be selected.", "No Employee Selected");
						return;
					}
					ctlEmployeeDay.RemoveEmployeeNone();
					
					// Marks every summary stale so that all three are queried once the step moves
					// past employee selection.
					m_fDirtyTotal = true;
					m_fDirtyAvailable = true;
					m_fDirtyRunsOut = true;
					RequerySummary();
					break;

				case StepEnum.FMLA:
					if(ctlFMLA1.QualifyingEventID.IsNull)
					{
						StandardMsgs.Warn(this, "A qualifying event must be selected.", "No Qualifying Event");
						return;
					}
					else if(ctlFMLA1.Status == FMLAStatusEnum.Approved)
					{
						// Each branch returns so the m_iStep++ below is skipped. Approved goes on
						// to leave entry, while pending and denied skip it and go to Info.
						m_iStep = StepEnum.Leave;
						RefreshStep();
						return;
					}
					else if(ctlFMLA1.Status == FMLAStatusEnum.Pending)
					{
						lblInfo.Text = "Click FINISH to save this request. When this request is approved or denied, you can find and open this request from either the employee's leave tab or the Leave Grid. Then you can record the change in status.";
						m_iStep = StepEnum.Info;
						RefreshStep();
						return;
					}
					else // denied
					{
						lblInfo.Text = "Click FINISH to save this denied request.";
						m_iStep = StepEnum.Info;
						RefreshStep();
						return;
					}
			}
			// Only EmployeeFirstDay and Availability reach here, so the enum order is the wizard
			// order.
			m_iStep ++;
			RefreshStep();
		}


		/// <summary>
		/// When Save returns false the wizard stays on its current step with the entered data
		/// intact.
		/// </summary>
		private void btnFinish_Click(object sender, System.EventArgs e)
		{
			if(Save() == true)
			{
				if(chkAnother.Checked)
				{
					ctlFMLA1.ClearFields();
					ctlLeaveUsed1.ClearFields();

					this.chkAnother.Checked = false;

					// Keeps the employee and dates and returns to the qualification check for the
					// next occurrence.
					m_iStep = StepEnum.Availability;
					m_fDirtyTotal = true;
					m_fDirtyAvailable = true;
					m_fDirtyRunsOut = true;
					RefreshStep();
				}
				else
				{
					this.Close();
				}
			}
		}

		/// <summary>
		/// Returns true only when the feature is licensed, ctlLeaveUsed1.Verify passes, and both
		/// saves and the commit succeed. Exceptions from the saves propagate after rollback.
		/// </summary>
		private bool Save()
		{
			bool fResult = false;

			if(m_oGlobal.CompanySettings.LicenseFMLA == false)
			{
				ShowNoPurchaseFMLAMsg();
			}
			else
			{
				if(ctlLeaveUsed1.Verify())
				{
					// The connection is open only for the duration of the save; the finally below
					// closes it on success or failure.
					m_oGlobal.Connection.Open();

					try
					{
						System.Data.SqlClient.SqlTransaction trans = m_oGlobal.Connection.BeginTransaction();
						try
						{
							// FirstDayOff is wrapped as a NullableDate while Requested is passed
							// as is; the employee must already be chosen, as Next enforces.
							ctlFMLA1.Save(trans, new NullableDate(ctlEmployeeDay.FirstDayOff), ctlEmployeeDay.Requested, ctlEmployeeDay.EmployeeID.ID);

							// The leave of absence is saved only on the approved branch. It needs
							// the FMLAID set by the FMLA save above, so that save must run first.
							if(m_iStep == StepEnum.Leave)
							{
								ctlLeaveUsed1.Save(trans, ctlFMLA1.FMLAID);    
							}
						}
						catch
						{
							// A failed rollback is ignored so the original exception is the one
							// rethrown.
							try
							{
								trans.Rollback();
							}
							catch
							{}

							throw;
						}

						trans.Commit();
						// Cleared after commit so the closing prompt does not offer to save again.
						ctlFMLA1.Dirty = false;
						ctlLeaveUsed1.Dirty = false;
						fResult = true;
					}
					finally
					{
						m_oGlobal.Connection.Close();
					}
				}
			}

			return fResult;
		}

		/// <summary>
		/// Passed as a delegate, so ctlLeaveUsed1 reads the employee at call time rather than when
		/// it is initialised.
		/// </summary>
		private int GetDepartingEmployeeID()
		{
			return ctlEmployeeDay.EmployeeID.ID;
		}

		/// <summary>
		/// Hides all four step controls, then shows the one given, so exactly one step area is
		/// visible.
		/// </summary>
		private void ShowControl(Control ctl)
		{
			foreach(Control c in new Control[] {ctlFMLAAvailable1, ctlFMLA1, ctlLeaveUsed1, lblInfo})
			{
				c.Visible = false;
			}

			// Every step control takes ctlLeaveUsed1's bounds, so all steps share one region.
			ctl.Location = new Point(ctlLeaveUsed1.Left, ctlLeaveUsed1.Top);
			ctl.Size = new Size(ctlLeaveUsed1.Width, ctlLeaveUsed1.Height);

			ctl.Visible = true;
		}

		/// <summary>
		/// Sets Enabled, not Visible; the "add another" checkbox follows Finish.
		/// </summary>
		private void SetButtonVisible(bool previous, bool next, bool cancel, bool finish)
		{
			btnPrevious.Enabled = previous;
			btnNext.Enabled = next;
			chkAnother.Enabled = finish;
			btnCancel.Enabled = cancel;
			btnFinish.Enabled = finish;
		}

		/// <summary>
		/// A new employee affects all three summaries.
		/// </summary>
		private void ctlEmployeeDay_EmployeeChanged(object sender, System.EventArgs e)
		{
			m_fDirtyTotal = true;
			m_fDirtyAvailable = true;
			m_fDirtyRunsOut = true;
			RequerySummary();
		}

		/// <summary>
		/// The requested date feeds the availability query; runs-out is also marked stale.
		/// </summary>
		private void ctlEmployeeDay_RequestedChanged(object sender, System.EventArgs e)
		{
			m_fDirtyAvailable = true;
			m_fDirtyRunsOut = true;
			RequerySummary();
		}

		/// <summary>
		/// The first day off feeds the totals and remaining-balance queries, so availability stays
		/// as it was.
		/// </summary>
		private void ctlEmployeeDay_FirstDayOffChanged(object sender, System.EventArgs e)
		{
			m_fDirtyTotal = true;
			m_fDirtyRunsOut = true;
			RequerySummary();
		}

		/// <summary>
		/// Opens the connection once for every query that is due, and closes it in finally. If a
		/// query throws, its flag stays set, so the query is retried on the next refresh.
		/// </summary>
		private void RequerySummary()
		{
			// Summary queries are skipped on the first step but their dirty flags are kept, so
			// they run on the first refresh after the step advances.
			bool p = (m_fDirtyRunsOut && m_iStep != StepEnum.EmployeeFirstDay);
			bool q = (m_fDirtyTotal && m_iStep != StepEnum.EmployeeFirstDay);
			bool r = (m_fDirtyAvailable && m_iStep != StepEnum.EmployeeFirstDay);

			if(p || q || r)
			{
				// These are only defaults; GetRemaining assigns both through its out parameters.
				int iExhausts = 0;
				DateTime dRuns = DateTime.MinValue;

				m_oGlobal.Connection.Open();
				try
				{
					if(p)
					{
						FMLAs.GetRemaining(m_oGlobal.Connection, 
							ctlEmployeeDay.EmployeeID.ID,
							ctlEmployeeDay.FirstDayOff,
							out iExhausts,
							out dRuns);

						m_fDirtyRunsOut = false;
						lblRunsOut.Text = dRuns.ToShortDateString();
						// The remaining entitlement comes back in seconds. For example, 1728000
						// seconds is 480 hours.
						lblRemaining.Text = DateUtilities.ConvertSecondsToHoursText(iExhausts, HoursFormat.Auto);
					}

					if(q)
					{
						ctlTotal.Requery(m_oGlobal.Connection,
							ctlEmployeeDay.EmployeeID.ID,
							ctlEmployeeDay.FirstDayOff);

						m_fDirtyTotal = false;
					}

					if(r)
					{
						
						ctlFMLAAvailable1.Requery(m_oGlobal.Connection,
							ctlEmployeeDay.EmployeeID,
							ctlEmployeeDay.Requested);

						m_fDirtyAvailable = false;
					}
				}
				finally
				{
					m_oGlobal.Connection.Close();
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
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Offers to save only when the step controls reached so far report changes.
		/// </summary>
		private void frmFMLAAdd_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			bool fChanged = false;
			// Only controls on steps already reached are checked, matching what Save writes.
			if(m_iStep >= StepEnum.FMLA)
			{
				fChanged = ctlFMLA1.Dirty;
			}

			if(m_iStep == StepEnum.Leave && fChanged == false)
			{
				fChanged = ctlLeaveUsed1.Dirty;
			}

			// Any result other than Yes or Cancel leaves e.Cancel unchanged, so the form closes
			// without saving.
			switch(StandardMsgs.SaveChanges(this, fChanged))
			{
				case SaveChangesResult.Yes:
					// The close is cancelled when Save fails, including when the feature is
					// unlicensed.
					e.Cancel = !Save();
					break;
				case SaveChangesResult.Cancel:
					e.Cancel = true;
					break;
			}
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Owns timer1 and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnPrevious = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnFinish = new System.Windows.Forms.Button();
			this.chkAnother = new System.Windows.Forms.CheckBox();
			this.lblInfo = new System.Windows.Forms.Label();
			this.ctlFMLAAvailable1 = new PrivaFen.ctlFMLAAvailable();
			this.ctlFMLA1 = new PrivaFen.ctlFML();
			this.ctlLeaveUsed1 = new PrivaFen.ctlLeaveUsedFMLA();
			this.gpTotal = new System.Windows.Forms.GroupBox();
			this.lblRunsOut = new System.Windows.Forms.Label();
			this.lblRemaining = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlEmployeeDay = new PrivaFen.ctlSelectEmployeeFirstDayOff();
			this.lblFMLA = new System.Windows.Forms.Label();
			this.ctlTotal = new PrivaFen.ctlEmployeeLeaveTotals();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.gpTotal.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnNext
			// 
			this.btnNext.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnNext.Location = new System.Drawing.Point(352, 575);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(96, 24);
			this.btnNext.TabIndex = 3;
			this.btnNext.Text = "&Next >>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// btnPrevious
			// 
			this.btnPrevious.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnPrevious.Location = new System.Drawing.Point(248, 575);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(96, 24);
			this.btnPrevious.TabIndex = 4;
			this.btnPrevious.Text = "<< &Previous";
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(456, 575);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnFinish
			// 
			this.btnFinish.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.btnFinish.Location = new System.Drawing.Point(560, 575);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(96, 24);
			this.btnFinish.TabIndex = 6;
			this.btnFinish.Text = "&Finish";
			this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
			// 
			// chkAnother
			// 
			this.chkAnother.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.chkAnother.Location = new System.Drawing.Point(8, 575);
			this.chkAnother.Name = "chkAnother";
			this.chkAnother.Size = new System.Drawing.Size(184, 24);
			this.chkAnother.TabIndex = 7;
			this.chkAnother.Text = "Add another FMLA occurrence";
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(8, 240);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(552, 176);
			this.lblInfo.TabIndex = 9;
			this.lblInfo.Text = "Info";
			this.lblInfo.Visible = false;
			// 
			// ctlFMLAAvailable1
			// 
			this.ctlFMLAAvailable1.Location = new System.Drawing.Point(8, 240);
			this.ctlFMLAAvailable1.Name = "ctlFMLAAvailable1";
			this.ctlFMLAAvailable1.Size = new System.Drawing.Size(608, 312);
			this.ctlFMLAAvailable1.TabIndex = 12;
			// 
			// ctlFMLA1
			// 
			this.ctlFMLA1.EmployerWaivedCertificaiton = false;
			this.ctlFMLA1.EmployerWaivedRecertification = false;
			this.ctlFMLA1.Location = new System.Drawing.Point(8, 240);
			this.ctlFMLA1.Name = "ctlFMLA1";
			this.ctlFMLA1.Note = "";
			this.ctlFMLA1.ReasonForDenial = "";
			this.ctlFMLA1.RecertificationPeriod = 0;
			this.ctlFMLA1.Size = new System.Drawing.Size(504, 328);
			this.ctlFMLA1.Status = WellaRia.FMLAStatusEnum.Pending;
			this.ctlFMLA1.TabIndex = 13;
			// 
			// ctlLeaveUsed1
			// 
			this.ctlLeaveUsed1.Confirmed = false;
			this.ctlLeaveUsed1.Location = new System.Drawing.Point(8, 240);
			this.ctlLeaveUsed1.Name = "ctlLeaveUsed1";
			this.ctlLeaveUsed1.Note = "";
			this.ctlLeaveUsed1.Size = new System.Drawing.Size(648, 328);
			this.ctlLeaveUsed1.TabIndex = 14;
			// 
			// gpTotal
			// 
			this.gpTotal.Controls.Add(this.lblRunsOut);
			this.gpTotal.Controls.Add(this.lblRemaining);
			this.gpTotal.Controls.Add(this.label2);
			this.gpTotal.Controls.Add(this.label1);
			this.gpTotal.Controls.Add(this.ctlEmployeeDay);
			this.gpTotal.Controls.Add(this.lblFMLA);
			this.gpTotal.Controls.Add(this.ctlTotal);
			this.gpTotal.Location = new System.Drawing.Point(8, 8);
			this.gpTotal.Name = "gpTotal";
			this.gpTotal.Size = new System.Drawing.Size(648, 224);
			this.gpTotal.TabIndex = 15;
			this.gpTotal.TabStop = false;
			this.gpTotal.Text = "Select Employee and First Day Off";
			// 
			// lblRunsOut
			// 
			this.lblRunsOut.Location = new System.Drawing.Point(416, 200);
			this.lblRunsOut.Name = "lblRunsOut";
			this.lblRunsOut.Size = new System.Drawing.Size(160, 16);
			this.lblRunsOut.TabIndex = 80;
			this.lblRunsOut.Text = "1/1/2000";
			this.lblRunsOut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblRemaining
			// 
			this.lblRemaining.Location = new System.Drawing.Point(120, 200);
			this.lblRemaining.Name = "lblRemaining";
			this.lblRemaining.Size = new System.Drawing.Size(104, 16);
			this.lblRemaining.TabIndex = 79;
			this.lblRemaining.Text = "480.0 hrs";
			this.lblRemaining.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(320, 200);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(96, 16);
			this.label2.TabIndex = 78;
			this.label2.Text = "FMLA Runs Out:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 200);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(104, 16);
			this.label1.TabIndex = 77;
			this.label1.Text = "FMLA Remaing:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlEmployeeDay
			// 
			this.ctlEmployeeDay.Location = new System.Drawing.Point(8, 24);
			this.ctlEmployeeDay.Name = "ctlEmployeeDay";
			this.ctlEmployeeDay.Requested = new System.DateTime(2004, 8, 8, 21, 50, 58, 185);
			this.ctlEmployeeDay.Size = new System.Drawing.Size(632, 24);
			this.ctlEmployeeDay.TabIndex = 76;
			this.ctlEmployeeDay.RequestedChanged += new System.EventHandler(this.ctlEmployeeDay_RequestedChanged);
			this.ctlEmployeeDay.FirstDayOffChanged += new System.EventHandler(this.ctlEmployeeDay_FirstDayOffChanged);
			this.ctlEmployeeDay.EmployeeChanged += new System.EventHandler(this.ctlEmployeeDay_EmployeeChanged);
			// 
			// lblFMLA
			// 
			this.lblFMLA.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblFMLA.Location = new System.Drawing.Point(8, 224);
			this.lblFMLA.Name = "lblFMLA";
			this.lblFMLA.Size = new System.Drawing.Size(560, 16);
			this.lblFMLA.TabIndex = 75;
			this.lblFMLA.Text = "* Employees may be ineligible for FMLA because of duration of employment or size " +
				"of company.";
			this.lblFMLA.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ctlTotal
			// 
			this.ctlTotal.AllowDelete = false;
			this.ctlTotal.AllowNew = false;
			this.ctlTotal.AllowSorting = true;
			this.ctlTotal.AlternatingBackColor = System.Drawing.SystemColors.Window;
			this.ctlTotal.Caption = "Current Unused Leave and Current Leave Accrual";
			this.ctlTotal.ColumnHeadersVisible = true;
			this.ctlTotal.CurrentRow = null;
			this.ctlTotal.CurrentRowIndex = -1;
			this.ctlTotal.InterceptDeleteKey = null;
			this.ctlTotal.Location = new System.Drawing.Point(8, 56);
			this.ctlTotal.Name = "ctlTotal";
			this.ctlTotal.PermissionDenied = false;
			this.ctlTotal.ReadOnly = false;
			this.ctlTotal.RowHeaderBase = -1;
			this.ctlTotal.RowHeaderColumnIndex = 0;
			this.ctlTotal.RowHeaderRightAlign = false;
			this.ctlTotal.RowHeadersVisible = true;
			this.ctlTotal.RowHeaderWidth = 120;
			this.ctlTotal.Size = new System.Drawing.Size(632, 136);
			this.ctlTotal.TabIndex = 74;
			// 
			// timer1
			// 
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// frmFMLAAdd
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(666, 607);
			this.Controls.Add(this.ctlFMLA1);
			this.Controls.Add(this.ctlLeaveUsed1);
			this.Controls.Add(this.ctlFMLAAvailable1);
			this.Controls.Add(this.gpTotal);
			this.Controls.Add(this.chkAnother);
			this.Controls.Add(this.btnFinish);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnPrevious);
			this.Controls.Add(this.btnNext);
			this.Controls.Add(this.lblInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFMLAAdd";
			this.ShowInTaskbar = false;
			this.Text = "Schedule / Check Available FMLA";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmFMLAAdd_Closing);
			this.gpTotal.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Started from ShowDialog only when the FMLA licence is missing.
		/// </summary>
		private void timer1_Tick(object sender, System.EventArgs e)
		{
			// Disabled first so the warning is shown once per opening, not on every tick.
			timer1.Enabled = false;
			ShowNoPurchaseFMLAMsg();
		}

		/// <summary>
		/// Shared by the deferred opening warning and Save, so an unlicensed save attempt shows the
		/// same message.
		/// </summary>
		private void ShowNoPurchaseFMLAMsg()
		{
			StandardMsgs.Warn(this, "You will not be able to save any changes because Instant FMLA has not been purchased. To upgrade to Instant FMLA, click File > Purchase.", "Cannot Save Changes");
		}
	}
}
