/*
 * Holds the session state for one company database: the connection string, settings loaded by
 * Reconnect, the license, allowed features, company flags, and delegates that other forms call to
 * open screens. Reconnect must run after SetConnectionString, and it reloads everything from one
 * open connection. TimecardFormat and SetFlag read and write bits inside Flags. The Features
 * setter adds implied feature bits each time it is assigned.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections;

using WelleFen;
using PrisaTia;
using WellaRia;
using System.Data.SqlTypes;

namespace QuaroTo
{
	public class Global
	{
		private const int TimecardFormatMask = 34;
		private const int DefaultTimecardFormat = 2;
		private const long FlexAccrueClientTypesMask = 12L;
		private const long FlexAccrueUseAccrualFeature = 512L;
		private const long SegmentOvertimeFeature = 4096L;
		private const long RegularTimeFeature = 1L;

		private string m_tConnectionString;
		
		public WellaRia.CompanySettings CompanySettings;
		public WellaRia.CompanyFolder CompanyFolder;
		public WellaRia.UserSettings UserSettings;
		public WellaRia.UserSettings2 UserSettings2;
		public RequerySyncs Syncs;

		public ApexHelp Help;

		public Hashtable LabelHash;
		public WellaRia.ReportTemplateFieldX[] PeopleGridFields;

		public WellaRia.License License;

		public IntDelegate FnOpenLeave;
		public BoolReturnNullableIntDelegate FnAddEmployee;
		public OpenCompanySettingsDelegate FnOpenCompanySettings;
		public IntPersonTabDelegate FnOpenPerson;
		public VoidReturnNullableIntDelegate FnGetPersonIDFromForm;
		public IntReturnBoolDelegate FnOpenPeopleGrid;
		public OpenTimeForEmployeeDelegate FnOpenTimeForEmployee;
		public VoidDelegate FnMailMerge;

		/// <summary>
		/// Keeps only the bits of Flags covered by the mask 34, which are 2 and 32. Flags of 35
		/// give 35 &amp; 34 = 34. Flags with neither bit give 0, which reads as the default 2.
		/// </summary>
		public TimecardFormatEnum TimecardFormat
		{
			get
			{
				int iTcFormat = (int)Flags & TimecardFormatMask;
				if(iTcFormat == 0) {iTcFormat = DefaultTimecardFormat;}
				return (TimecardFormatEnum)iTcFormat;
			}
			set
			{
				int iTcFormat = (int)Flags;
				// Clears the mask bits and the sign bit, then ORs in the new value, with 0
				// replaced by 2. For Flags 35 and a value of 32, 35 & ~34 gives 1, and 1 | 32
				// gives 33.
				iTcFormat &= int.MaxValue & ~TimecardFormatMask;
				int iValue = (int)value;
				if(iValue == 0) {iValue = DefaultTimecardFormat;}
				iTcFormat |= iValue;
				Flags = (CompanyFlagEnum)iTcFormat;
			}
		}

		public CompanyFlagEnum Flags;

		/// <summary>
		/// Gets all features of the software that are allowed, regardless of whether the feature is enabled.
		/// </summary>
		public FeatureEnum Features
		{
			get{return m_iFeatures;}
			// Bit 512 is added whenever any bit of 12 is set, and bit 1 is added whenever bit 4096
			// is set. For example, assigning 4 stores 516.
			set
			{
				m_iFeatures = value;
				if(((long)m_iFeatures & FlexAccrueClientTypesMask) != 0L) 
				{
					m_iFeatures |= (FeatureEnum)FlexAccrueUseAccrualFeature;
				}

				if(((long)m_iFeatures & SegmentOvertimeFeature) != 0L) 
				{
					m_iFeatures |= (FeatureEnum)RegularTimeFeature;
				}
			}
		}

		private FeatureEnum m_iFeatures;
		public void SetFlag(CompanyFlagEnum flag, bool raise)
		{
			this.Flags = (CompanyFlagEnum)MathUtilities.SetFlag((int)this.Flags, (int)flag, raise);
		}

		public void Reconnect(SqlConnection openConnection)
		{
			this.CompanySettings = CompanySettings.Select(openConnection);
			this.Flags = Company.GetFlags(openConnection);
			this.CompanyFolder = CompanyFolder.Select(openConnection);
			this.License = new License(openConnection);
			this.Features = Company.GetFeatures(openConnection);
			// For a non-trial license the company's features are narrowed to the product's. The
			// assignment runs the setter again, so implied bits come back whenever their trigger
			// bits survive the mask.
			if(!this.License.IsTrial())
			{
				this.Features = this.Features & Products.GetFeatures(this.License.ProductID);
			}
		}
		
		public void SetConnectionString(string connectionString, string password)
		{
			m_tConnectionString = connectionString;
			// An empty password appends nothing, and a null one throws on Length. Embedded quotes
			// are doubled inside the quoted value, so ab"c becomes Password="ab""c".
			if(password.Length > 0)
			{
				// This protects you against password like:  hello;database=master
				m_tConnectionString += ";Password=\"" + password.Replace("\"", "\"\"") + "\"";
			}
		}

		public void InsureServerVersionThrowError(int version)
		{
			using(SqlConnection aConn = this.OpenConnection()) {
				Company.InsureServerVersionThrowError(aConn, version);
			};
		}
		
		public bool InsureServerVersionShowMessage(IWin32Window owner, SqlConnection openConnection, int version)
		{
			bool bOkay;
			string tReason;
			using(SqlConnection aConn = this.OpenConnection()) {
				bOkay = Company.TestServerVersion(aConn, version, out tReason);
			};
			// When the server fails the version test, the reason is shown in a modal message over
			// owner and false is returned.
			if(!bOkay) {using(frmMessage frm = new frmMessage()) {frm.ShowDialog(owner, "Feature not Support by Server Version", tReason);}}
			return bOkay;
		}

		public bool InsureServerVersionShowMessage(IWin32Window owner, int version)
		{
			bool bOkay;
			string tReason;
			using(SqlConnection aConn = this.OpenConnection()) {
				bOkay = Company.TestServerVersion(aConn, version, out tReason);
			};
			if(!bOkay) {using(frmMessage frm = new frmMessage()) {frm.ShowDialog(owner, "Feature not Support by Server Version", tReason);}}
			return bOkay;
		}

		public int GetServerVersion() 
		{
			using(SqlConnection aConn = this.OpenConnection()) {
				return Company.GetServerVersion(aConn);
			};
		}

		public SqlConnection OpenConnection()
		{
			return Data.OpenConnection(m_tConnectionString);
		}

		public string ConnectionString
		{
			get{return m_tConnectionString;}
		}
	}
}
