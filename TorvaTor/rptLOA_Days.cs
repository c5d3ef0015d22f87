/*
 * Renders leave rows from a DataTable, supplying each detail row itself through the FetchData
 * event instead of relying on automatic binding. Init must run before the report starts, because
 * it stores the table, its columns and the map of type IDs to names that FetchData reads. Each
 * fetch advances a row cursor, builds a text listing the row's type name plus any extra types
 * selected by its bit mask, and turns seconds into hours.
 */
namespace TorvaTor
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Data;
	using DataDynamics.ActiveReports;
	using DataDynamics.ActiveReports.Document;
	using System.Text;

	/// <summary>
	/// Summary description for rptLOA_Days.
	/// </summary>
	public class rptLOA_Days : DataDynamics.ActiveReports.ActiveReport
	{
		private DataTable m_oDetail;
		private DataColumn m_oTypeIDColumn;
		private DataColumn m_oSecondsColumn;
		private DataColumn m_oAdvancedTypeMaskColumn;
		private Hashtable m_oTypesHash;
		/// <summary>
		/// Row cursor used by FetchData; nothing here resets it, so a second run of the same
		/// instance reaches EOF at once.
		/// </summary>
		private int m_iRow = 0;
		private GroupHeader GroupHeader1 = null;
		private DataDynamics.ActiveReports.Line Line = null;
		private Detail Detail = null;
		private TextBox txtDate = null;
		private TextBox txtHours = null;
		private TextBox txtType = null;
		private TextBox txtAccumulated = null;
		private GroupFooter GroupFooter1 = null;
		private DataDynamics.ActiveReports.Line Line1 = null;

		public rptLOA_Days()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
			
			// The layout is loaded in InitializeReport first, so txtDate is already bound when its
			// format is set here.
			txtDate.OutputFormat = WelleFen.NullableDate.GetShortDateYYFormatString();
		}

		/// <summary>
		/// If a column is missing, its field ends up null. TypeID and Seconds are cast for every
		/// row in FetchData, so both columns are required, while Advanced Type Mask may be absent.
		/// When the table has no Accumulated Hrs column, the accumulated box is hidden whatever
		/// showDaysInsteadOfHours says.
		/// </summary>
		public void Init(DataTable detail, Hashtable typesHash, bool showDaysInsteadOfHours)
		{
			DataColumnCollection columns = detail.Columns;
			DataSource = detail;
			m_oDetail = detail;
			m_oTypeIDColumn = columns["TypeID"];
			m_oSecondsColumn = columns["Seconds"];
			m_oAdvancedTypeMaskColumn = columns["Advanced Type Mask"];
			if(!columns.Contains("Accumulated Hrs")) 
			{
				this.txtAccumulated.Visible = false;
			}
			else if(showDaysInsteadOfHours) 
			{
				txtAccumulated.DataField = "Accumulated Days";
			}
			else 
			{
				this.txtAccumulated.DataField = "Accumulated Hrs";
			}
			m_oTypesHash = typesHash;
		}

		private void rptLOA_Days_FetchData(object sender, DataDynamics.ActiveReports.ActiveReport.FetchEventArgs eArgs)
		{
			// Once every row has been supplied, setting EOF ends the report.
			if(m_iRow < m_oDetail.Rows.Count) 
			{
				DataRow row = m_oDetail.Rows[m_iRow++];
				// The casts to int throw on DBNull or on values of another type.
				int typeID = (int)row[m_oTypeIDColumn];
				int seconds = (int)row[m_oSecondsColumn];
				int mask = 0;
				if(m_oAdvancedTypeMaskColumn != null) 
				{
					mask = (int)row[m_oAdvancedTypeMaskColumn];
				}
				StringBuilder sb = new StringBuilder();
				sb.Append((string)m_oTypesHash[typeID]);
				// Every key sharing a bit with the mask adds ", name". With keys 1, 2 and 4 and
				// mask 6, the output is the row's own type name followed by ",name2,name4".
				// Hashtable enumeration order is unspecified, so the extra names may appear in any
				// order.
				foreach(int i in m_oTypesHash.Keys) 
				{
					if((i & mask) > 0) 
					{
						sb.Append(",");
						sb.Append((string)m_oTypesHash[i]);
					}
				}
				this.txtType.Value = sb.ToString();
				// Decimal division keeps fractions: 5400 seconds gives 1.5 hours.
				this.txtHours.Value = (decimal)seconds/(decimal)3600;
			}
			else 
			{
				eArgs.EOF = true;
			}
		}

		public void InitializeReport()
		{
			base.LoadLayout(this.GetType(), "TorvaTor.rptLOA_Days.rpx");
			this.GroupHeader1 = (GroupHeader)this.Sections["GroupHeader1"];
			this.Detail = (Detail)this.Sections["Detail"];
			this.GroupFooter1 = (GroupFooter)this.Sections["GroupFooter1"];
			this.Line = (DataDynamics.ActiveReports.Line)this.GroupHeader1.Controls[0];
			this.txtDate = (TextBox)this.Detail.Controls[0];
			this.txtHours = (TextBox)this.Detail.Controls[1];
			this.txtType = (TextBox)this.Detail.Controls[2];
			this.txtAccumulated = (TextBox)this.Detail.Controls[3];
			this.Line1 = (DataDynamics.ActiveReports.Line)this.GroupFooter1.Controls[0];
			// FetchData is wired here, so any path that loads this layout gets the custom row
			// supply.
			this.FetchData += new DataDynamics.ActiveReports.ActiveReport.FetchEventHandler(this.rptLOA_Days_FetchData);
		}
	}
}
