/*
 * Shows one sentence giving the date an employee would run out of a leave type if they took it
 * continuously from a start date, with the type and the date as clickable links. Init must run
 * before Requery: it stores the shared Global and the reference date, and takes the leave type
 * from the user settings. Requery loads the name and gender, asks the database for the last earned
 * day, and rebuilds the text and link ranges. The host's change calls keep the type and date tied
 * to its own selection until the user picks different ones here, and Dispose saves the chosen type
 * back to the settings.
 */
using System;
using System.Collections;
using WelleFen;
using WellaRia;
using QuaroTo;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;

namespace PrivaFen
{
	public class ctlLeaveExpires : System.Windows.Forms.UserControl
	{	
		Global m_oGlobal = null; 		
		bool m_fMale;
		NullableInt m_oReferenceTypeID = NullableInt.Null;		 

		public DateTime ReferenceDate;
		private bool       m_fReferenceDateLinkToSelectedDate = true;
		DateTime m_dtRunsOutStart = DateTime.MinValue;		

		string m_tFirstName = null;
		ListItem m_oRunsOutTypeID = null;
		int m_iLastEmployeeID;

		private System.Windows.Forms.LinkLabel lnkRunsOut;

		enum RunsOutLinkEnum { Type, Date};

		private System.ComponentModel.Container components = null;

		public ctlLeaveExpires()
		{
			InitializeComponent();
		}

		public void Init (Global global, DateTime referenceDate, NullableInt referenceTypeID)
		{
			m_oGlobal = global;

			ReferenceDate = referenceDate;

			referenceTypeID.CopyTo( m_oReferenceTypeID) ;

            using (SqlConnection oSqlConnection = global.OpenConnection())
            {
			    m_oRunsOutTypeID = LeaveTypes.ValidateTypeID(oSqlConnection, m_oGlobal.UserSettings.RunsOutTypeID);
            }
            // Starting the reference type equal to the runs-out type is what lets
            // ReferenceTypeIDChanged carry later host type changes into this control.
            m_oReferenceTypeID.ID = m_oRunsOutTypeID.Key;
		}

		private void lnkRunsOut_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// A click on a part of the label that was not added through AppendLink carries no data
			// and is ignored.
			if (e.Link.LinkData == null)
				return;

			RunsOutLinkEnum linkEnum = (RunsOutLinkEnum) e.Link.LinkData;

			if (linkEnum == RunsOutLinkEnum.Date)
			{
				using (frmLeaveSelectDate form = new PrivaFen.frmLeaveSelectDate())
				{
					form.ShowDialog( this, m_dtRunsOutStart);
				
					if (form.Date != m_dtRunsOutStart )
					{
						m_dtRunsOutStart = form.Date;

						Requery(false);

						// Picking the reference date again re-links the start date to the host,
						// and any other date unlinks it. The comparison is against the
						// ReferenceDate field, which ReferenceDateChanged does not update.
						m_fReferenceDateLinkToSelectedDate = m_dtRunsOutStart == ReferenceDate;	
					}
				}
			}
			else
			{
				using (frmLeaveSelectType frmRT = new frmLeaveSelectType())
				{
					frmRT.ShowDialog(this, m_oGlobal.ConnectionString, m_oRunsOutTypeID.Key);

					LeaveTypeX oType  = frmRT.SelectedType;

					if (m_oRunsOutTypeID.Key != oType.TypeID)
					{
						m_oRunsOutTypeID = new ListItem(((LeaveType)oType).Type, oType.TypeID);

						Requery(false);
					}		
				}
			}
		}
		
		public void ReferenceTypeIDChanged(int typeID, string type, bool requery)
		{
			// The host's type is only followed while the two types still match, so a type the user
			// picked here survives later host changes.
			if (! m_oReferenceTypeID.IsNull && m_oReferenceTypeID.ID == m_oRunsOutTypeID.Key)
			{
				m_oRunsOutTypeID = new ListItem(type, typeID);
				
				if (requery)
				{
					Requery(false);
				}
			}
			m_oReferenceTypeID.ID = typeID;
		}

		public void ReferenceDateChanged(DateTime dt, bool requery)
		{
			if (m_fReferenceDateLinkToSelectedDate)
			{
				m_dtRunsOutStart = dt;
				if (requery)
				{
					Requery(false);
				}
			}
		}

		public void Requery(bool requeryName)
		{
			Requery(requeryName, m_iLastEmployeeID);
		}
		public void Requery(bool requeryName, int employeeID)
		{
			m_iLastEmployeeID = employeeID;

			// The first query always loads the name and gender, because the name is still null.
			if (m_tFirstName == null)
				requeryName = true;

			// MinValue means no start date has been chosen yet, so the query falls back to
			// ReferenceDate.
			if (m_dtRunsOutStart == DateTime.MinValue)
			{
				m_dtRunsOutStart = ReferenceDate;
			}

			DateTime dtRunsOut;

			using (SqlConnection oSqlConnection = m_oGlobal.OpenConnection())
			{
                if (requeryName)
                {                    
                    People.GetFirstNameAndGenderFromPersonID(oSqlConnection, employeeID, out m_tFirstName, out m_fMale);
                }

                dtRunsOut = EmployeeLeaves.GetLastEarnedDay(oSqlConnection, employeeID, m_oRunsOutTypeID.Key, m_dtRunsOutStart);
		    }

			lnkRunsOut.Links.Clear();

			ArrayList oLinks = new ArrayList();

			string tLeaveExpires = "If " + m_tFirstName + " takes continuous ";
			AppendLink(ref tLeaveExpires, m_oRunsOutTypeID.Text, RunsOutLinkEnum.Type, oLinks);
			tLeaveExpires += " starting ";
			AppendLink(ref tLeaveExpires, m_dtRunsOutStart.ToShortDateString(), RunsOutLinkEnum.Date, oLinks);
			tLeaveExpires += " then ";
			// Prefixing "s" turns the following "he" into "she".
			if (m_fMale == false)
				tLeaveExpires += "s";
			tLeaveExpires += "he will run out of " + m_oRunsOutTypeID.Text + " on " + dtRunsOut.ToShortDateString() + ".";		    

			this.lnkRunsOut.Text = tLeaveExpires;

			// Links are added after Text is set, so the recorded offsets index into the final
			// string.
			foreach( object oObject in oLinks)
			{
				object[] oArray = (object[]) oObject;

				lnkRunsOut.Links.Add( (int) oArray[0], (int) oArray[1], oArray[2]);
			}		
		}

		/// <summary>
		/// Records the link's start as the text length before appending, plus the anchor length.
		/// For example, "If Ann takes continuous " is 24 characters, so appending "FMLA" gives
		/// start 24 and length 4.
		/// </summary>
		private void AppendLink(ref string text, string anchor, object linkData, ArrayList oLinks)
		{				
			object[] oLink = new object[3];		
			oLink[0] = text.Length;
			oLink[1] = anchor.Length;
			oLink[2] = linkData;
			
			text += anchor;

			oLinks.Add( oLink);	
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (m_oGlobal != null)
                {
                    // Init reads this setting, so the next instance starts with the type that was
                    // last chosen.
                    m_oGlobal.UserSettings.RunsOutTypeID = m_oRunsOutTypeID.Key;
                }

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.lnkRunsOut = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// lnkRunsOut
			// 
			this.lnkRunsOut.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lnkRunsOut.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
			this.lnkRunsOut.Name = "lnkRunsOut";
			this.lnkRunsOut.Size = new System.Drawing.Size(288, 48);
			this.lnkRunsOut.TabIndex = 182;
			this.lnkRunsOut.Text = "If Anna Example takes uninterupted FMLA starting 7/12/2004 then she will run out" +
				" of FMLA on 8/19/2004. ";
			this.lnkRunsOut.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRunsOut_LinkClicked);
			// 
			// ctlLeaveExpires
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lnkRunsOut});
			this.Name = "ctlLeaveExpires";
			this.Size = new System.Drawing.Size(288, 48);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
