using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using SelriVel;
using QuaroTo;
using WellaRia;

namespace ApexOrgCtls
{
	/// <summary>
	///		Division maintenance screen - to be hosted in a tabbed control 
	/// </summary>
	public class ctlDivisions : ctlAxGridX
	{
		/// <summary>Set to true if a change has been made within this control</summary>
		public bool Changed;
		/// <summary>Set to true if there is an error when saving the control</summary>
		public bool EncounteredErrorDuringSave;

		/// <summary>
		/// Assigned in Init. Requery, Save and the delete handler all open connections through it,
		/// so Init must come first.
		/// </summary>
		private	Global m_oGlobal;
		private DataGridPersonColumnStyle m_oLeaveKeeperIDColumnStyle;
		private DataGridTextBoxColumnStyle m_oDivisionStyle;
		private Container components = null;

		/// <summary>
		/// Initialization
		/// </summary>
		public ctlDivisions()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// create an alternating row backcolor for the data grid
			this.AlternatingBackColor = Color.Honeydew;

			// the hidden column
			this.Columns.Add("DivisionID", typeof(int));

			// ensure that the division  is not too long
			this.m_oDivisionStyle = new DataGridTextBoxColumnStyle("Division");
			m_oDivisionStyle.SetLongWidth();
			DataColumn oDivisionColumn = this.AddColumnAndStyle(m_oDivisionStyle, typeof(string));
			// With MaxLength set, the DataTable throws as soon as a division name over 50
			// characters is assigned.
			oDivisionColumn.MaxLength = 50;

			//  the leave keeper column
			m_oLeaveKeeperIDColumnStyle = new DataGridPersonColumnStyle("Leave Keeper", "Leave Keeper");
			// Save casts this column to NullableInt, so it must always hold a NullableInt and
			// never DBNull.
			this.AddColumnAndStyle(m_oLeaveKeeperIDColumnStyle, typeof(NullableInt), false, NullableInt.Null);

			// the delete key intercept handler
			this.InterceptDeleteKey = new VoidDelegate(InterceptDeleteKeyHandler);
		}

		/// <summary>
		/// replaces the default action on pressing the delete key
		/// </summary>
		public void InterceptDeleteKeyHandler()
		{
			// try to delete the current division row from the database
			Changed |= DeleteCurrentRowFromDb("Division", 0, 1, m_oGlobal.ConnectionString,
				new SqlConnectionIntReturnStringDelegate(Divisions.DeleteTest),
				new SqlConnectionIntNullableIntDelegate(Divisions.Delete),
				new SqlConnectionReturnIListItemsDelegate(MyListDivisions));
		}

		private IListItem[] MyListDivisions(SqlConnection openConnection)
		{
			return Divisions.List(openConnection);
		}

		/// <summary>
		/// initializes the data in the controls on this tabbed dialog
		/// </summary>
		/// <param name="global">global object passed to this control</param>
		public void Init(Global global)
		{
			m_oGlobal = global;		
			EncounteredErrorDuringSave = false;

			// the Leave Keeper styles for the data grid
			m_oLeaveKeeperIDColumnStyle.Init(global, SelectPersonOptionEnum.Employees);

			// get current users's permissions
			WriteCreateDeleteEnum permission;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// The permission connection is disposed here, and Requery opens a separate one.
				permission = Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectWCDEnum.Divisions);
			}

			m_oLeaveKeeperIDColumnStyle.Init(global, SelectPersonOptionEnum.Employees);
			base.SetPermission(permission);

			// fill in the data into the grid
			this.Requery();
		}

		/// <summary>
		/// redisplays the data in the grid after getting data from the database
		/// </summary>
		public void Requery()
		{
			DivisionSelect[] oDivisions;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				oDivisions = Divisions.List(cn);
			}

			// suspend updates to the grid
			this.Unbind();

			foreach (DivisionSelect oDivision in oDivisions)
			{
				this.Table.Rows.Add(GetColumnValuesFromObject(oDivision));
			}
			this.Bind();
			// Rows just loaded from the database are not edits, so Changed is reset after filling.
			Changed = false;
		}

		private object[] GetColumnValuesFromObject(DivisionX item)
		{
			// The positions follow the grid columns: 0 hidden DivisionID, 1 name, 2 leave keeper.
			object[] values = new object[3];

			values[0] = item.DivisionID;
			values[1] = item.DivisionText;
			values[2] = item.LeaveKeeperID;

			return values;
		}

		private Division GetObjectFromColumnValues(DataRow row)
		{
			Division element = new Division();
			// The cast throws on DBNull, which aborts the save and rolls back the transaction.
			element.DivisionText = (string)row[1];
			element.LeaveKeeperID = (NullableInt)row[2];
			return element;
		}

		/// <summary>
		/// Saves new/changed/deleted data
		/// </summary>
		/// <returns></returns>
		public bool Save()
		{
			try
			{
				using (SqlConnection cn = m_oGlobal.OpenConnection())
				{
					SqlTransaction tx = cn.BeginTransaction();
					try
					{
						Save(tx);
					}
					catch // all exceptions
					{
						try
						{
							// Errors from Rollback are swallowed, so the caller sees the exception
							// from the save itself.
							tx.Rollback();
						}
						catch
						{}
						throw;
					}
					// Commit happens only if no update or insert threw.
					tx.Commit();
				}
			}
			catch
			{
				// Reset only by Init. The exception still propagates to the caller.
				EncounteredErrorDuringSave = true;
				throw;
			}

			// Accepting changes only after commit keeps failed rows marked Modified or Added, so a
			// retry resends them.
			base.AcceptChanges();

			// Always true when reached. A failed save throws rather than returning false.
			return true;
		}

		private void Save(SqlTransaction transaction)
		{
			// to get the actual values to update the database, we must first finish editing
			base.EndCurrentEdit();

			//First we do what we do with updated values (find the modified rows)
			DataRow[] modifiedRows = base.GetChanges(DataViewRowState.ModifiedCurrent);
			// Existing rows are updated by the ID held in column 0. New rows are inserted
			// afterwards.
			if ( modifiedRows.Length > 0 )
			{
				Changed = true;
				Division element;
				foreach (DataRow row in modifiedRows)
				{
					element = GetObjectFromColumnValues(row);
					// update it
					element.Update(transaction, (int)row[0]);
				}
			}

			//Then we go find the new values
			modifiedRows = base.GetChanges(DataViewRowState.Added);
			if ( modifiedRows.Length > 0 )
			{
				Changed = true;
				Division element;
				foreach (DataRow row in modifiedRows)
				{
					element = GetObjectFromColumnValues(row);
					// and insert them into the database, getting the ID back
					// it becomes the ID in the data grid
					row[0] = element.Insert(transaction);
				}
			}
		}

		#region Designer

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.pnlHost.SuspendLayout();
			this.pnlReadOnly.SuspendLayout();
			this.pnlGridROContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.AccessibleName = "DataGrid";
			this.dataGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
			this.dataGrid1.Size = new System.Drawing.Size(344, 280);
			// 
			// lblTitle
			// 
			this.lblTitle.Size = new System.Drawing.Size(344, 16);
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			// 
			// pnlReadOnly
			// 
			this.pnlReadOnly.Size = new System.Drawing.Size(344, 280);
			// 
			// pnlGridROContainer
			// 
			this.pnlGridROContainer.Size = new System.Drawing.Size(344, 280);
			// 
			// ctlDivisions
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost});
			this.Name = "ctlDivisions";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.pnlHost.ResumeLayout(false);
			this.pnlReadOnly.ResumeLayout(false);
			this.pnlGridROContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
