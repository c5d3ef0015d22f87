/*
 * Shows a local help page in Internet Explorer, opened at the anchor mapped to a help topic. The
 * constructor reads an embedded XML resource once and fills the topic-to-link table. ShowHelp
 * builds the page path plus anchor, then navigates one reused browser, recreating it and retrying
 * if navigation throws. It hands both window handles to WindowUtilities.BringWindowToFront only
 * when a main window handle was supplied.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using SHDocVw;
using WelleFen;
using System.Reflection; 

namespace TorreRix
{
	public class ApexHelp
	{
		private InternetExplorer m_oIE;
		private IntPtr m_gHMain;
		public Hashtable m_oLinkKeyedByTopic = new Hashtable();


		public ApexHelp( IntPtr hMain )
		{
			m_gHMain = hMain;
		

			Assembly oAssembly = Assembly.GetExecutingAssembly(); 
			Stream stream = oAssembly.GetManifestResourceStream( "TorreRix.HelpTopics.xml" );

			System.Xml.XmlDocument oDocument = new System.Xml.XmlDocument();
			oDocument.Load( stream ); 

			System.Xml.XmlNode oAttr;
			HelpTopicEnum except;
			foreach( System.Xml.XmlElement oElement in oDocument.DocumentElement.ChildNodes )
			{
				oAttr = oElement.Attributes.GetNamedItem( "link" );

				except = ( HelpTopicEnum )Enum.Parse( typeof( HelpTopicEnum ), oElement.Name );

				// Each child element's name must parse to a HelpTopicEnum member and must carry a
				// link attribute; a repeated name overwrites the earlier link.
				m_oLinkKeyedByTopic[ except ] = oAttr.Value;
			}
		}

		private string GetHelpURL( HelpTopicEnum topic )
		{
			string sURL = Application.StartupPath + "\\Help\\help.htm";

			string sLink = ( string )m_oLinkKeyedByTopic[ topic ];

			// An empty link attribute falls back to the TableOfContents anchor.
			if ( sLink.Length == 0 )
			{
				sURL += "#TableOfContents";
			}
			else
			{
				sURL += "#" + sLink;
			}

			return sURL;
		}

		public void ShowHelp( HelpTopicEnum topic )
		{
			object oNull = null; 
			
			string sPath = GetHelpURL( topic );

			if ( m_oIE == null )
			{
				m_oIE = new InternetExplorer();
			}

			try
			{
				// Show and fix IE.
				m_oIE.Navigate( sPath, ref oNull, ref oNull, ref oNull, ref oNull );
			}
			catch
			{
				m_oIE = new InternetExplorer();
				m_oIE.Navigate( sPath, ref oNull, ref oNull, ref oNull, ref oNull );
			}

			m_oIE.Visible = true;

			if ( m_gHMain != IntPtr.Zero )
			{
				WindowUtilities.BringWindowToFront( m_gHMain, ( IntPtr )m_oIE.HWND );
			}
		}
	}
}
