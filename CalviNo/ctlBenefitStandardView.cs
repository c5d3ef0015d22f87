/*
 * Shows one benefit's employee enrolments as an editable grid and writes changed rows back to the
 * database. The constructor adds the columns in an order that the two row-conversion helpers
 * mirror by index. Init must run first to supply the closed connection and the open-button
 * handler. Requery then loads the coverage choices and the rows for the given benefit and active
 * filter, and clears Dirty. Edits set Dirty and raise DirtyRaised once, Save updates modified rows
 * inside a transaction, and AcceptChanges clears Dirty afterwards.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using BOA = WelleFen;
using TorreRix;
using PrisaTia;
using WellaRia;

namespace CalviNo
{
	/// <summary>
	/// Summary description for ctlBenefitStandardView.
	/// </summary>
	public class ctlBenefitStandardView : ctlAxGrid
	{
		/// <summary>
		/// Set on the first edit after a load and cleared by Requery and AcceptChanges; while it is
		/// true, further edits raise no event.
		/// </summary>
		public bool Dirty = false;
		
		public event System.EventHandler DirtyRaised;
		
		private DataGridComboColumnStyle m_oCoverageStyle;
		private System.Data.SqlClient.SqlConnection m_oConnection;
		private int m_iBenefitID;
		private bool m_fActive;
		Hashtable m_oKeysForNewlySavedRows = new Hashtable();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private DataGridButtonColumnStyle2 m_oOpenStyle;


		/// <summary>
		/// Column order here fixes the indices used by GetColumnValuesFromObject and
		/// GetObjectFromColumnValues, for example the Coverage combo at index 4 and Write
		/// Permission at 11, so inserting a column means updating both helpers.
		/// </summary>
		public ctlBenefitStandardView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.Columns.Add( "Employee", typeof(string) );
			Columns.Add( "EmployeeBenefitID", typeof(object) );

            // EmployeeID is shown through a button style whose OnClick delegate is supplied later
            // by Init.
            this.m_oOpenStyle = new DataGridButtonColumnStyle2( "EmployeeID", StandardImages.OpenButtonUp, StandardImages.OpenButtonDn );
            AddColumnAndStyle( m_oOpenStyle, typeof(int), false );

			DataGridTextBoxColumnStyle textBoxStyle = new DataGridTextBoxColumnStyle( "Individual Policy Number" );
			DataColumn column = AddColumnAndStyle( textBoxStyle, typeof(string), false, "" );
			column.MaxLength = 50;
			// Each editable style's BeganEdit marks the grid dirty, so the first edit in any of
			// these columns raises DirtyRaised.
			textBoxStyle.BeganEdit += new EventHandler(MaybeRaiseDirty);

			this.m_oCoverageStyle = new DataGridComboColumnStyle( "Coverage" );
			this.m_oCoverageStyle.DropDownStyle = ComboBoxStyle.DropDownList;
			AddColumnAndStyle( m_oCoverageStyle, typeof(int), false );
			m_oCoverageStyle.BeganEdit += new EventHandler(MaybeRaiseDirty);

			DataGridDateTimeColumnStyle dateStyle1 = new DataGridDateTimeColumnStyle( "Eligible" );
			dateStyle1.ShowCheckBox = true;
			dateStyle1.NullText = "";
			dateStyle1.BeganEdit += new EventHandler(MaybeRaiseDirty);
			// Date columns are typed object with a DBNull default so an unchecked box can hold no
			// date, and the empty NullText keeps such cells blank.
			AddColumnAndStyle( dateStyle1, typeof(object), true, DBNull.Value );

			DataGridDateTimeColumnStyle dateStyle2 = new DataGridDateTimeColumnStyle( "Notified" );
			dateStyle2.ShowCheckBox = true;
			dateStyle2.NullText = "";
			dateStyle2.BeganEdit += new EventHandler(MaybeRaiseDirty);
			AddColumnAndStyle( dateStyle2, typeof(object), true, DBNull.Value );

			DataGridDateTimeColumnStyle dateStyle3 = new DataGridDateTimeColumnStyle( "First Enrolled" );
			dateStyle3.ShowCheckBox = true;
			dateStyle3.NullText = "";
			dateStyle3.BeganEdit += new EventHandler(MaybeRaiseDirty);
			AddColumnAndStyle( dateStyle3, typeof(object), true, DBNull.Value );

			DataGridDateTimeColumnStyle dateStyle4 = new DataGridDateTimeColumnStyle( "Last Enrolled" );
			dateStyle4.ShowCheckBox = true;
			dateStyle4.NullText = "";
			dateStyle4.BeganEdit += new EventHandler(MaybeRaiseDirty);
			AddColumnAndStyle( dateStyle4, typeof(object), true, DBNull.Value );

			DataGridDateTimeColumnStyle dateStyle5 = new DataGridDateTimeColumnStyle( "Declined" );
			dateStyle5.ShowCheckBox = true;
			dateStyle5.NullText = "";
			dateStyle5.BeganEdit += new EventHandler(MaybeRaiseDirty);
			AddColumnAndStyle( dateStyle5, typeof(object), true, DBNull.Value );

			DataGridTextBoxColumnStyle textBoxStyle2 = new DataGridTextBoxColumnStyle( "Comments" );
			column = AddColumnAndStyle( textBoxStyle2, typeof(string), false, "" );
			column.MaxLength = 50;
			textBoxStyle2.BeganEdit += new EventHandler(MaybeRaiseDirty);
	
			// Write Permission gets no column style; it is kept in the table so Save can check it
			// per row.
			Columns.Add( "Write Permission", typeof(bool) );

            // Index 0 holds the employee name, which is used as the row header.
            RowHeaderColumnIndex = 0;
			RowHeaderWidth = 160;
			AlternatingBackColor = System.Drawing.Color.Honeydew;

		}

		/// <summary>
		/// The connection is stored closed; Requery(int, bool) and Save() open and close it around
		/// their work, so Init must run before either.
		/// </summary>
		public void Init(SqlConnection closedConnection, WelleFen.IntDelegate fnOnClick)
		{
			this.m_oOpenStyle.OnClick = fnOnClick;
			this.m_oConnection = closedConnection;
		}

		private void MaybeRaiseDirty( object sender, DataRowChangeEventArgs e )
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty( object sender, EventArgs e )
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Raises DirtyRaised only on the change from clean to dirty, so listeners get one
		/// notification per load or save.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if ( !this.Dirty )
			{
				if ( this.DirtyRaised != null ) DirtyRaised( this, new EventArgs() );

				Dirty = true;
			}
		}

		public void RequeryCombo( SqlConnection openConnection )
		{
			// Coverage choices depend on m_iBenefitID, so this must follow the Requery that sets
			// it; the combo is emptied first so repeated calls do not duplicate items.
			BOA.ListItem[] items = Coverages.ListAsItems(openConnection, m_iBenefitID);

			this.m_oCoverageStyle.Clear();
			foreach (BOA.ListItem li in items)
				this.m_oCoverageStyle.AddItem(li);
		}

		public void Requery(int benefitID, bool active)
		{
			this.m_iBenefitID = benefitID;
			this.m_fActive = active;

			// Benefit and active filter are stored before the connection opens, so the
			// open-connection overload and later saves use the new values.
			this.m_oConnection.Open();

			try
			{
				this.Requery(this.m_oConnection);
			}
			finally
			{
				this.m_oConnection.Close();
			}
		}

		public void Requery(SqlConnection openConnection)
		{
			RequeryCombo(openConnection);

			// The active flag is passed as a TriState filter, and rows are added while the grid is
			// unbound.
			EmployeeBenefitStandardSelect[] list = EmployeeBenefitsStandard.ListForBenefit(openConnection, this.m_iBenefitID, new BOA.TriState(this.m_fActive));

			this.Unbind();

			foreach (EmployeeBenefitStandardSelect employeeBenefit in list)
			{
				this.Table.Rows.Add( this.GetColumnValuesFromObject(employeeBenefit) );
			}

			this.Bind();

			// Rows added during a load do not go through BeganEdit, and Dirty is reset here so a
			// fresh load counts as clean.
			this.Dirty = false;
		}

		private object[] GetColumnValuesFromObject( EmployeeBenefitStandardSelect benefit )
		{
			// Slots follow the constructor's column order: 0 name, 1 EmployeeBenefitID, 2
			// EmployeeID, 3 policy number, 4 coverage ID, 5 to 9 the five dates, 10 comment, 11
			// write permission.
			object[] array = new object[12];

			array[0] = benefit.EmployeeName;
			array[1] = benefit.EmployeeBenefitID;
			array[2] = benefit.EmployeeID;
			array[3] = benefit.IndividualPolicyNumber;
			array[4] = benefit.CoverageID.ID;
			array[5] = benefit.EligibleDaypast1900.Value;
			array[6] = benefit.NotifiedDatpast1900.Value;
			array[7] = benefit.FirstEnrolledDaypast1900.Value;
			array[8] = benefit.LastEnrolledDaypast1900.Value;
			array[9] = benefit.DeclinedDaypast1900.Value;
			array[10] = benefit.Comment;
			array[11] = benefit.WritePermission;

			return array;
		}

		/// <summary>
		/// Rebuilds the object for Update. BenefitID comes from the current benefit and column 1 is
		/// not read. The casts on columns 0, 2, 4 and 11 need non-null values of those types, or
		/// they throw.
		/// </summary>
		private EmployeeBenefitStandardSelect GetObjectFromColumnValues( DataRow row )
		{
			EmployeeBenefitStandardSelect benefit = new EmployeeBenefitStandardSelect();

			benefit.BenefitID = m_iBenefitID;

			benefit.EmployeeName = (string) row[0];
			benefit.EmployeeID = (int) row[2];
			// ToString turns a DBNull policy number or comment into an empty string.
			benefit.IndividualPolicyNumber = row[3].ToString();
			benefit.CoverageID = new BOA.NullableID((int) row[4]);
			benefit.EligibleDaypast1900 = new BOA.NullableDate(row[5]);
			benefit.NotifiedDatpast1900 = new BOA.NullableDate(row[6]);
			benefit.FirstEnrolledDaypast1900 = new BOA.NullableDate(row[7]);
			benefit.LastEnrolledDaypast1900 = new BOA.NullableDate(row[8]);
			benefit.DeclinedDaypast1900 = new BOA.NullableDate(row[9]);
			benefit.Comment = row[10].ToString();
			benefit.WritePermission = (bool) row[11];

			return benefit;
		}

		/// <summary>
		/// Returns true only after Commit. Any failure in the inner Save rolls back and rethrows,
		/// so callers see an exception rather than false, and the connection is closed in every
		/// case.
		/// </summary>
		public bool Save()
		{
			bool wasSaved = false;

			m_oConnection.Open();

			try
			{
				SqlTransaction trans = m_oConnection.BeginTransaction();

				try
				{
					this.Save(trans);
				}
				catch
				{
					try
					{
						// A failing rollback is swallowed so that the exception from Save is the
						// one rethrown.
						trans.Rollback(); 
					}
					catch 
					{}

					throw;
				}

				// Committing leaves row states and Dirty unchanged; AcceptChanges clears Dirty and
				// calls the base accept.
				trans.Commit();
				wasSaved = true;
			}
			catch
			{
				throw;
			}
			finally
			{
				m_oConnection.Close();
			}

			return wasSaved;
		}
		
		public override void AcceptChanges()
		{
			base.AcceptChanges ();
			this.Dirty = false;
		}

		public void Save( SqlTransaction transaction )
		{
			// Ending the current edit first pushes a cell still being edited into its row, so
			// Select sees that row as modified.
			this.EndCurrentEdit();

			// Only ModifiedCurrent rows are picked, and this method writes only updates, keyed by
			// EmployeeID under the current benefit.
			DataRow[] dirtyRows = Table.Select("", "", DataViewRowState.ModifiedCurrent);

			if ( dirtyRows != null )
			{
				EmployeeBenefitStandardSelect benefit;

				foreach (DataRow row in dirtyRows)
				{
					benefit = GetObjectFromColumnValues(row);

					if (benefit.WritePermission == true)
					{
						benefit.Update( transaction, benefit.EmployeeID );
					}
					else
					{
						// We don't want to save, so we should undo
						row.RejectChanges();
						// RejectChanges puts the row back to its loaded values before the warning;
						// one warning is shown for each refused row.
						StandardMsgs.Warn(this, "You lack write permission on " + benefit.EmployeeName + "'s benefits.", "Permission Denied");
					}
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
				if(components != null)
					components.Dispose();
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
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
