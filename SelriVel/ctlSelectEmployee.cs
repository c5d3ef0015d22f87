/*
 * Drop-down picker of employees built on the base combo. Init stores a connection, and each
 * Requery overload fills in defaults and funnels into the four-argument Requery. The overloads
 * without a connection open and close the stored one around that call. That final Requery gets
 * items from the virtual List, rebuilds the combo with optional any and none rows ahead of them,
 * and keeps the requested or current person selected. m_iNoneIndex is reset on each rebuild, and
 * SelectNone and the two selection properties read it to tell the none row apart.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using TorreRix;
using WellaRia;
using WelleFen;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectEmployee.
	/// </summary>
	public class ctlSelectEmployee : PrisaTia.ctlAxCombo
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// True only while the none row is selected; the none and any rows both carry no ID, so the
		/// index is what separates them.
		/// </summary>
		public bool IsNoneSelected
		{
			get { return SelectedID.IsNull && SelectedIndex == m_iNoneIndex; }
		}

		public bool IsAnySelected
		{
			get { return SelectedID.IsNull && SelectedIndex != m_iNoneIndex; }
		}

		public ctlSelectEmployee()
		{
			InitializeComponent();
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion
		private SqlConnection m_oConnection;

		/// <summary>
		/// Index of the none row after the last rebuild, or -1 when it had no none text; with an
		/// any row first it is 1, otherwise 0.
		/// </summary>
		private int m_iNoneIndex;

		public void Init(SqlConnection connection)
		{
			m_oConnection = connection;
		}

		public void SelectNone()
		{
			if (m_iNoneIndex < 0)
			{
				throw new ApplicationException("Call to SelectNone is invalid because list does not contain <None>.");
			}
			this.SelectedIndex = m_iNoneIndex;
		}

		/// <summary>
		/// Index 0 is the any row only when the last rebuild had any text; otherwise it is the none
		/// row or the first person.
		/// </summary>
		public void SelectAny()
		{
			this.SelectedIndex = 0;
		}

		public void Requery()
		{
			this.Requery(new NullableID(), "");
		}
		public void Requery(NullableID personID)
		{
			this.Requery(personID, "");
		}
		public void Requery(int personID)
		{
			this.Requery(new NullableID(personID), "");
		}
		public void Requery(string noneText)
		{
			this.Requery(new NullableID(), noneText);
		}
		public void Requery(int personID, string noneText)
		{
			this.Requery(new NullableID(personID), noneText);
		}
		public void Requery(NullableID personID, string noneText)
		{
			// The stored connection must be closed here, since SqlConnection.Open throws on one
			// already open; finally closes it even if the load fails.
			m_oConnection.Open();
			try
			{
				Requery(m_oConnection, personID, noneText);
			}
			finally
			{
				m_oConnection.Close();
			}
		}

		public void Requery(SqlConnection openConnection)
		{
			Requery(openConnection, new NullableID(), "", "");
		}
		public void Requery(SqlConnection openConnection, NullableID personID)
		{
			Requery(openConnection, personID, "", "");
		}
		public void Requery(SqlConnection openConnection, int personID)
		{
			Requery(openConnection, new NullableID(personID), "", "");
		}
		public void Requery(SqlConnection openConnection, string noneText)
		{
			this.Requery(openConnection, new NullableID(), noneText, "");
		}
		public void Requery(SqlConnection openConnection, string noneText, string anyText)
		{
			this.Requery(openConnection, new NullableID(), noneText, anyText);
		}
		public void Requery(SqlConnection openConnection, int personID, string noneText)
		{
			this.Requery(openConnection, new NullableID(personID), noneText, "");
		}
		public void Requery(SqlConnection openConnection, NullableID personID, string noneText)
		{
			this.Requery(openConnection, personID, noneText, "");
		}
		protected virtual ListItem[] List(SqlConnection openConnection, NullableID personID)
		{
			return (ListItem[])Employees.List(openConnection, TriState.True, personID);
		}
		public void Requery(SqlConnection openConnection, NullableID personID, string noneText, string anyText)
		{
			ListItem[] al = List(openConnection, personID);
			// Read before Clear, which drops the selection, so a rebuild with no requested ID
			// keeps the current person.
			NullableID thePersonID = personID.IsNull ? (NullableID)this.SelectedID : personID;
			bool bFound = false;
			
			this.Clear();
			if (anyText.Length > 0)
			{
				this.AddItem(anyText);
			}
			if (noneText.Length > 0)
			{
				m_iNoneIndex = this.Items.Count;
				this.AddItem(noneText);
			}
			else
			{
				m_iNoneIndex = -1;
			}

			foreach (ListItem item in al)
			{
				this.AddItem(item.Text, item.Key);
				if (!thePersonID.IsNull && item.Key == thePersonID.ID)
				{
					bFound = true;
				}
			}
			// If the person is no longer in the list, falls back to the first row, which is the
			// any or none row when present.
			if (bFound)
			{
				this.SelectedInt = thePersonID.ID;
			}
			else if (this.Items.Count > 0)
			{
				this.SelectedIndex = 0;
			}
		}
		
	}
}
