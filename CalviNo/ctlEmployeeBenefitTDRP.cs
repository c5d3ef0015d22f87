/*
 * Shows one employee's benefit records as editable grid rows and writes the edits back to SQL
 * Server. Requery opens the stored connection, loads the records for an employee, turns each into
 * a row of values in a fixed column order and resets the state flags. Cell edits raise DirtyRaised
 * once through MaybeRaiseDirty. Save runs Save(transaction) inside its own transaction, turning
 * edited or added rows back into objects and calling Update on each. Init must supply the
 * connection before any Requery or Save.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using WellaRia;

namespace CalviNo
{
	public class ctlEmployeeBenefitTDRP : ctlAxGrid
	{
		public SqlConnection m_oConnection;

        /// <summary>
        /// Backing delegate for DirtyRaised; MaybeRaiseDirty invokes it at most once between resets
        /// of Dirty.
        /// </summary>
        private EventHandler m_DirtyRaised;
        public event EventHandler DirtyRaised
        {
            add { m_DirtyRaised += value; }
            remove { m_DirtyRaised -= value; }
        }

		/// <summary>
		/// Set when a Save attempt throws and cleared again by Requery.
		/// </summary>
		public bool EncounteredErrorDuringSave;

		public NullableID EmployeeID
		{
			get {return this.m_oEmployeeID;}
		}

		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		private NullableID m_oEmployeeID = new NullableID();

		public int SelectedIndex;
		public bool Dirty;
		public bool Changed;

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion

		/// <summary>
		/// Builds the grid's columns in the same order that GetColumnValuesFromObject and
		/// GetObjectFromColumnValues use by index: 0 Benefit, 1 BenefitID, 2 to 6 the five dates, 7
		/// contribution, 8 comment.
		/// </summary>
		public ctlEmployeeBenefitTDRP() 
		{
			InitializeComponent();
			this.AlternatingBackColor = Color.LemonChiffon;
            	
			//*********************************************************
			// Columns have to be added to datatable before styles are
			// added to the grid.
			//*********************************************************
			this.Columns.Add("Benefit",typeof(string));
			this.Columns.Add("BenefitID",typeof(int));

			// One shared handler, so that beginning an edit in any editable column marks the grid
			// dirty.
			EventHandler changeTracker = new EventHandler(this.MaybeRaiseDirty);

			// Date columns are typed object with a DBNull default, so an unchecked date holds
			// DBNull and shows as empty text.
			DataGridDateTimeColumnStyle eligStyle = new DataGridDateTimeColumnStyle("Eligible");
			eligStyle.ShowCheckBox = true;
			eligStyle.NullText = "";
			eligStyle.BeganEdit += changeTracker;
			this.AddColumnAndStyle(eligStyle, typeof(object), true, DBNull.Value);

			DataGridDateTimeColumnStyle notifiedStyle = new DataGridDateTimeColumnStyle("Notified");
			notifiedStyle.ShowCheckBox = true;
			notifiedStyle.NullText = "";
			notifiedStyle.BeganEdit += changeTracker;
			this.AddColumnAndStyle(notifiedStyle, typeof(object), true, DBNull.Value);

			DataGridDateTimeColumnStyle firstEnrolledStyle = new DataGridDateTimeColumnStyle("First Enrolled");
			firstEnrolledStyle.ShowCheckBox = true;
			firstEnrolledStyle.NullText = "";
			firstEnrolledStyle.BeganEdit += changeTracker;
			this.AddColumnAndStyle(firstEnrolledStyle, typeof(object), true, DBNull.Value);

			DataGridDateTimeColumnStyle lastEnrolledStyle = new DataGridDateTimeColumnStyle("Last Enrolled");
			lastEnrolledStyle.ShowCheckBox = true;
			lastEnrolledStyle.NullText = "";
			lastEnrolledStyle.BeganEdit += changeTracker;
			this.AddColumnAndStyle(lastEnrolledStyle, typeof(object), true, DBNull.Value);

			DataGridDateTimeColumnStyle declinedStyle = new DataGridDateTimeColumnStyle("Declined");
			declinedStyle.ShowCheckBox = true;
			declinedStyle.NullText = "";
			declinedStyle.BeganEdit += changeTracker;
			this.AddColumnAndStyle(declinedStyle, typeof(object), true, DBNull.Value);

			// Shown as a percentage with two decimals; the stored fraction is multiplied by 100
			// when loading and divided by 100 when saving.
			DataGridNUDColumnStyle EmployeeContributionStyle = new DataGridNUDColumnStyle("Employee Contribution (%)");
			EmployeeContributionStyle.DecimalPlaces = 2;
			EmployeeContributionStyle.Minimum = 0;
            EmployeeContributionStyle.BeganEdit += changeTracker;
			this.AddColumnAndStyle(EmployeeContributionStyle, typeof(decimal), false, 0);

			DataGridTextBoxColumnStyle commentStyle = new DataGridTextBoxColumnStyle("Comment");
			this.AddColumnAndStyle(commentStyle, typeof(string), false);
			commentStyle.BeganEdit += changeTracker;

			// Column 0, the benefit name, labels each row in the 160-pixel row header.
			this.RowHeaderColumnIndex = 0;
			this.RowHeaderWidth = 160;
			// Rows can't be added or deleted in the grid, so every row comes from Requery.
			this.AllowNew = false;
			this.AllowDelete = false;
		}

		/// <summary>
		/// The connection is stored closed; Requery(int) and Save() open it and close it again on
		/// each call.
		/// </summary>
		public void Init(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
		}

		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// The event fires before Dirty is set, so a handler still reads Dirty as false. Later
		/// edits raise nothing until Requery clears Dirty.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if(!this.Dirty)
			{
				if(this.m_DirtyRaised != null) m_DirtyRaised(this, new EventArgs());
				this.Dirty = true;
			}
		}

		/// <summary>
		/// Reloads whichever employee the previous Requery loaded.
		/// </summary>
		public void Requery()
		{
			Requery(this.EmployeeID.ID);
		}

		public void Requery(int employeeID)
		{
			m_oConnection.Open();
			try
			{
				this.Requery(m_oConnection, employeeID);
			}
			finally
			{
				m_oConnection.Close();
			}
		}

		/// <summary>
		/// Expects an open connection and leaves it open. After a load, every flag is reset, so the
		/// grid counts as unedited.
		/// </summary>
		public void Requery(SqlConnection openConnection, int employeeID)
		{
			this.EmployeeID.IsNull = false;
			this.EmployeeID.ID = employeeID;

			EmployeeBenefitTDRPSelect[] oEmployeeBenefits = EmployeeBenefitsTDRP.List(openConnection, employeeID);

			this.Unbind();
            
			foreach(EmployeeBenefitTDRPSelect employeeBenefit in oEmployeeBenefits)
			{
				this.Table.Rows.Add(GetColumnValuesFromObject(employeeBenefit));
			}
			// Rows are added while unbound and the grid is bound again only once all of them are
			// in.
			this.Bind();
			this.EncounteredErrorDuringSave = false;
			this.m_oEmployeeID.IsNull = false;
			this.m_oEmployeeID.ID = employeeID;
			this.Dirty = false;
			this.Changed = false;
		}

		//note: this is neccesary for the way the grid is set up where columns are not neccesarily column-object properties,
		// and due to the issues with needing to access columns not by their name, but by what number they are in the row table.
		private object[] GetColumnValuesFromObject(EmployeeBenefitTDRPSelect item)
		{
			return new object[]{
								item.Benefit,
								item.BenefitID,
								item.EligibleDaypast1900.Value,
								item.NotifiedDatpast1900.Value,
								item.FirstEnrolledDaypast1900.Value,
								item.LastEnrolledDaypast1900.Value,
								item.DeclinedDaypast1900.Value,

								item.EmployeeContribution*100,
								item.Comment,
								};
		}

		/// <summary>
		/// Reverses GetColumnValuesFromObject by column index and takes the employee from the last
		/// Requery. Example: 5.00 in column 7 becomes 0.05.
		/// </summary>
		private EmployeeBenefitTDRP GetObjectFromColumnValues(DataRow row)
		{
			EmployeeBenefitTDRPSelect item = new EmployeeBenefitTDRPSelect();
			item.EmployeeID = this.m_oEmployeeID.ID;
			item.BenefitID = (int)row[1];
			item.EligibleDaypast1900 = new NullableDate(row[2]);
			item.NotifiedDatpast1900 = new NullableDate(row[3]);
			item.FirstEnrolledDaypast1900 = new NullableDate(row[4]);
			item.LastEnrolledDaypast1900 = new NullableDate(row[5]);
			item.DeclinedDaypast1900 = new NullableDate(row[6]);
			item.EmployeeContribution = ((decimal)row[7])/100;
			item.Comment = (string)row[8];
			return item;
		}

		/// <summary>
		/// Returns true when the commit succeeds; every failure is rethrown after the error flag is
		/// set, so false is never returned.
		/// </summary>
		public bool Save()
		{
			bool saved = false;
			m_oConnection.Open();
			try
			{
				SqlTransaction oTransaction = this.m_oConnection.BeginTransaction();
				try
				{
					this.Save(oTransaction);
				}
				catch
				{
					// An error raised by Rollback is swallowed so that the original exception is
					// the one rethrown.
					try
					{
						oTransaction.Rollback();
					}
					catch
					{}
					throw;
				}
				oTransaction.Commit();
				// Runs only after Commit, so row states are reset to unchanged only once the
				// writes are durable; if the commit fails, the rows keep their states.
				this.AcceptChanges();
				saved = true;
			}
			catch
			{
				this.EncounteredErrorDuringSave = true;
				throw;
			}
			finally
			{
				// Closes the connection whether the save succeeded or failed.
				m_oConnection.Close();
			}
			return saved;
		}

		/// <summary>
		/// Writes changed rows within the caller's transaction without committing or accepting
		/// changes; Changed becomes true once any row is written. Dirty is not cleared here.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			// Commits any cell still being edited, so that its value is part of the row state
			// selected below.
			this.EndCurrentEdit();

			//*************************************************************
			// Deleted items.
			//*************************************************************
			DataRow[] changedRows = this.Table.Select("","",DataViewRowState.Deleted);
			if(changedRows != null)
			{
				foreach(DataRow employeeBenefitRow in changedRows)
				{
					EmployeeBenefitTDRP item = GetObjectFromColumnValues(employeeBenefitRow);
					item.Update(transaction,(int)employeeBenefitRow[1]);
					this.Changed = true;
				}
			}

			//************************************************
			// Update all existing items that could have been modified.
			//************************************************
			DataRow[] deletedRows = this.Table.Select("","",DataViewRowState.ModifiedCurrent);
			// Selects rows whose current values differ from their values as loaded.
			if(deletedRows != null)
			{
				foreach(DataRow employeeBenefitRow in deletedRows)
				{
					EmployeeBenefitTDRP item = GetObjectFromColumnValues(employeeBenefitRow);
					item.Update(transaction,this.m_oEmployeeID.ID);
					this.Changed = true;
				}
			}

			m_oKeysForNewlySavedRows.Clear();
			
			// Only rows in the Added state are selected here.
			DataRow[] addedRows = this.Table.Select("","",DataViewRowState.Added);
			
			if(addedRows != null)
			{
				foreach(DataRow employeeBenefitRow in addedRows)
				{
					EmployeeBenefitTDRP item = GetObjectFromColumnValues(employeeBenefitRow);
					item.Update(transaction,this.m_oEmployeeID.ID);
					this.Changed = true;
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

	}
}
