/*
 * Edits one FMLA request, adding the requesting employee, requested date, first day off and a tab
 * of used leaves to the ctlFML base form. InitForAdd or InitForUpdate must run before Save,
 * because they store the Global whose connection Save opens. Each init opens that connection once
 * to load lookup lists and any stored record, closes it in a finally block, and only then fills
 * the fields. Save requires a selected employee and writes everything through one transaction,
 * which is rolled back if any step throws.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using PrisaTia;
using WelleFen;
using WellaRia;

namespace PrivaFen
{
	///<summary>
	///Fields in this should not be saved until the Save method is explicitly called. Otherwise
	///the tests will want to save without completing all information.
	///</summary>
	public class ctlFMLA : ctlFML
	{
		private System.Windows.Forms.TabPage tpLeave;
		private ctlFMLAListLeaveUsed ctlLeaves;
		protected System.Windows.Forms.Label label2;
		public SelriVel.ctlSelectEmployee ctlRequestedBy;
		protected System.Windows.Forms.Label label15;
		protected ctlAxDateTimePicker dtpFirstDayOff1;
		private System.Windows.Forms.Label label6;
		protected System.Windows.Forms.Label label7;
		public PrisaTia.ctlAxDateTimePicker dtpRequested2;
		private Global m_oGlobal;

		private System.ComponentModel.Container components = null;

		public ctlFMLA()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Prepares a new request; a null employeeID makes the requested-by list offer
		/// "&lt;Unspecified&gt;" instead of preselecting an employee.
		/// </summary>
		public void InitForAdd( Global global, NullableID employeeID )
		{
			m_oGlobal = global;
			m_oGlobal.Connection.Open();
			try
			{
				FillEventsAndAuthorizedEmployee( m_oGlobal.Connection );
				if( employeeID.IsNull )
				{
					ctlRequestedBy.Requery( m_oGlobal.Connection, "<Unspecified>" );
				}
				else
				{
					ctlRequestedBy.Requery( m_oGlobal.Connection, employeeID );
				}
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}
			ctlLeaves.Init( global );

			this.Requested = DateTime.Today;

			ClearFields();
			// A null FMLA ID marks the record as not yet stored.
			m_oFMLAID.IsNull = true;
			this.Saved = false; // Clearfields would set it to true (no unsaved changes exist)
		}

		/// <summary>
		/// Loads stored request fmlaID, so FMLAID.ID must be set before the FMLAs.Select call that
		/// reads it.
		/// </summary>
		public void InitForUpdate( Global global, int fmlaID )
		{
			ctlLeaves.Init( global );

			this.FMLAID.ID = fmlaID;

			m_oGlobal = global;
			m_oGlobal.Connection.Open();
			FMLASelect oFMLA;
			try
			{
				oFMLA = FMLAs.Select( m_oGlobal.Connection, this.FMLAID.ID );
				FillEventsAndAuthorizedEmployee( m_oGlobal.Connection );
				ctlLeaves.Requery( m_oGlobal.Connection, oFMLA.RequestedByEmployeeID, fmlaID );
				ctlRequestedBy.Requery( m_oGlobal.Connection, oFMLA.RequestedByEmployeeID, "<Unspecified>" );
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}
			// All field assignments run after the connection is closed and use only the fetched
			// oFMLA.
			this.QualifyingEventID = new NullableID( oFMLA.EventID );
			this.Requested = oFMLA.RequestedDate;
			this.Authorized = oFMLA.Authorized;
			this.EmployerFirst = oFMLA.EmployerFirstRequestedCertification;
			this.EmployerLast = oFMLA.EmployerLastRequestedCertification;
			this.EmployeeFirst = oFMLA.EmployeeFirstProvidedCertification;
			this.EmployeeLast = oFMLA.EmployeeLastProvidedCertification;
			this.FirstDayOff = oFMLA.FirstDayOff;
			this.AnticipatedLastDayOff = oFMLA.AnticipatedLastDayOff;
			this.Note = oFMLA.Note;
			this.ReasonForDenial = oFMLA.ReasonForDenial;
			this.EmployerWaivedCertificaiton = oFMLA.EmployerWaivedCertification;
			// A period of zero or less counts as waived: 0 gives true, 30 gives false.
			this.EmployerWaivedRecertification = ( oFMLA.RecertificationPeriod <= 0 );
			this.RecertificationPeriod = oFMLA.RecertificationPeriod;
			this.Status = oFMLA.Status;

			// This is set after all the field assignments, so a freshly loaded request ends with
			// no unsaved changes.
			this.Saved = true;
		}

		public System.DateTime Requested
		{
			get { return dtpRequested2.Date; }
			set { dtpRequested2.Value = new NullableDate(value); }
		}

		public NullableID EmployeeID
		{
			get{ return this.ctlRequestedBy.SelectedID; }
		}

		public NullableDate FirstDayOff
		{
			get { return this.dtpFirstDayOff1.Value; }
			set { this.dtpFirstDayOff1.Value = value; }
		}

		public bool Save()
		{
			// With no employee, nothing touches the database and the current Saved value is
			// returned unchanged.
			if( this.EmployeeID.IsNull )
			{
				StandardMsgs.Warn( "The employee who is requesting the FMLA must be selected.", "No Employee" );
				return this.Saved;
			}

			m_oGlobal.Connection.Open();
			try
			{
				System.Data.SqlClient.SqlTransaction oTrans = m_oGlobal.Connection.BeginTransaction();
				try
				{
					// The four-argument Save overload gets the first day off, requested date and
					// employee ID, and runs inside oTrans.
					Save( oTrans, this.FirstDayOff, this.Requested, this.EmployeeID.ID );
					oTrans.Commit();
				}
				catch
				{
					// A failing Rollback is ignored so that the bare throw rethrows the original
					// exception.
					try{ oTrans.Rollback(); }
					catch{}
					throw;
				}
			}
			finally
			{
				m_oGlobal.Connection.Close();
			}
			return this.Saved;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if ( components != null )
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
			this.tpLeave = new System.Windows.Forms.TabPage();
			this.label6 = new System.Windows.Forms.Label();
			this.ctlLeaves = new PrivaFen.ctlFMLAListLeaveUsed();
			this.label2 = new System.Windows.Forms.Label();
			this.ctlRequestedBy = new SelriVel.ctlSelectEmployee();
			this.dtpFirstDayOff1 = new PrisaTia.ctlAxDateTimePicker();
			this.label15 = new System.Windows.Forms.Label();
			this.dtpRequested2 = new PrisaTia.ctlAxDateTimePicker();
			this.label7 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudRecertificationPeriod)).BeginInit();
			this.grpStatus.SuspendLayout();
			this.tpCertification.SuspendLayout();
			this.tpNote.SuspendLayout();
			this.tpLeave.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
							this.tpLeave});
			this.tabControl1.ItemSize = new System.Drawing.Size(67, 18);
			this.tabControl1.Location = new System.Drawing.Point(0, 200);
			this.tabControl1.Size = new System.Drawing.Size(488, 176);
			// 
			// btnEvents
			// 
			this.btnEvents.Location = new System.Drawing.Point(384, 48);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(96, 48);
			// 
			// grpStatus
			// 
			this.grpStatus.Location = new System.Drawing.Point(0, 120);
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(96, 136);
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(112, 160);
			// 
			// dtpAuthorized
			// 
			this.dtpAuthorized.Location = new System.Drawing.Point(200, 160);
			// 
			// ctlAuthorizedEmployeeID
			// 
			this.ctlAuthorizedEmployeeID.Location = new System.Drawing.Point(200, 136);
			// 
			// dtpAnticipatedLastDayOff
			// 
			this.dtpAnticipatedLastDayOff.Location = new System.Drawing.Point(200, 96);
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(72, 96);
			// 
			// tpCertification
			// 
			this.tpCertification.Size = new System.Drawing.Size(480, 150);
			// 
			// ctlEvent
			// 
			this.ctlEvent.Location = new System.Drawing.Point(200, 48);
			// 
			// tpLeave
			// 
			this.tpLeave.Controls.AddRange(new System.Windows.Forms.Control[] {
							this.label6,
							this.ctlLeaves});
			this.tpLeave.Location = new System.Drawing.Point(4, 22);
			this.tpLeave.Name = "tpLeave";
			this.tpLeave.Size = new System.Drawing.Size(504, 182);
			this.tpLeave.TabIndex = 3;
			this.tpLeave.Text = "Leaves of Absence";
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(8, 8);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(272, 16);
			this.label6.TabIndex = 1;
			this.label6.Text = "Check the Used Leave for this FMLA Occurrence";
			// 
			// ctlLeaves
			// 
			this.ctlLeaves.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.ctlLeaves.Location = new System.Drawing.Point(8, 24);
			this.ctlLeaves.Name = "ctlLeaves";
			this.ctlLeaves.SelectedIndex = -1;
			this.ctlLeaves.Size = new System.Drawing.Size(488, 152);
			this.ctlLeaves.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(96, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 21);
			this.label2.TabIndex = 0;
			this.label2.Text = "Requested by";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlRequestedBy
			// 
			this.ctlRequestedBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlRequestedBy.Location = new System.Drawing.Point(200, 0);
			this.ctlRequestedBy.Name = "ctlRequestedBy";
			this.ctlRequestedBy.SelectedIndex = -1;
			this.ctlRequestedBy.SelectedInt = 0;
			this.ctlRequestedBy.SelectedValue = null;
			this.ctlRequestedBy.Size = new System.Drawing.Size(178, 21);
			this.ctlRequestedBy.TabIndex = 1;
			this.ctlRequestedBy.SelectionChangeCommitted += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// dtpFirstDayOff1
			// 
			this.dtpFirstDayOff1.Checked = true;
			this.dtpFirstDayOff1.Date = new System.DateTime(2004, 7, 22, 17, 44, 59, 16);
			this.dtpFirstDayOff1.Location = new System.Drawing.Point(200, 72);
			this.dtpFirstDayOff1.Name = "dtpFirstDayOff1";
			this.dtpFirstDayOff1.ShowCheckbox = true;
			this.dtpFirstDayOff1.Size = new System.Drawing.Size(104, 20);
			this.dtpFirstDayOff1.TabIndex = 59;
			// 
			// label15
			// 
			this.label15.Location = new System.Drawing.Point(96, 72);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(100, 21);
			this.label15.TabIndex = 60;
			this.label15.Text = "First Day Off";
			this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpRequested2
			// 
			this.dtpRequested2.Checked = true;
			this.dtpRequested2.Date = new System.DateTime(2004, 7, 22, 17, 44, 59, 16);
			this.dtpRequested2.Location = new System.Drawing.Point(200, 24);
			this.dtpRequested2.Name = "dtpRequested2";
			this.dtpRequested2.ShowCheckbox = false;
			this.dtpRequested2.Size = new System.Drawing.Size(104, 20);
			this.dtpRequested2.TabIndex = 3;
			this.dtpRequested2.ValueChanged += new System.EventHandler(this.MaybeRaiseDirty);
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(96, 24);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(100, 21);
			this.label7.TabIndex = 2;
			this.label7.Text = "Requested";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlFMLA
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.dtpRequested2,
						this.label7,
						this.dtpFirstDayOff1,
						this.label15,
						this.label2,
						this.ctlRequestedBy,
						this.dtpAnticipatedLastDayOff,
						this.label14,
						this.tabControl1,
						this.btnEvents,
						this.label1,
						this.ctlEvent,
						this.grpStatus,
						this.label3,
						this.label5,
						this.dtpAuthorized,
						this.ctlAuthorizedEmployeeID});
			this.Name = "ctlFMLA";
			this.Size = new System.Drawing.Size(488, 376);
			this.tabControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudRecertificationPeriod)).EndInit();
			this.grpStatus.ResumeLayout(false);
			this.tpCertification.ResumeLayout(false);
			this.tpNote.ResumeLayout(false);
			this.tpLeave.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
