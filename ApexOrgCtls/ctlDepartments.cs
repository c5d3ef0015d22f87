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
	///		Department maintenance screen - to be hosted in a tabbed control 
	/// </summary>
	public class ctlDepartments : ctlAxGridX
	{
		/// <summary>Set to true if a change has been made within this control</summary>
		public bool Changed;
		/// <summary>Set to true if there is an error when saving the control</summary>
		public bool EncounteredErrorDuringSave;

		/// <summary>
		/// Set by Init. Every database call in this control needs it, so Init must run before
		/// Requery, Save or the delete key.
		/// </summary>
		private	Global m_oGlobal;
		private DataGridPersonColumnStyle m_oLeaveKeeperIDColumnStyle;
		private DataGridTextBoxColumnStyle m_oDepartmentStyle;
		private Container components = null;

		/// <summary>
		/// Initialization
		/// </summary>
		public ctlDepartments()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// create an alternating row backcolor for the data grid
			this.AlternatingBackColor = Color.Honeydew;

			// the hidden column
			this.Columns.Add("DepartmentID", typeof(int));

			// ensure that thedepartment  is not too long
			this.m_oDepartmentStyle = new DataGridTextBoxColumnStyle("Department");
			m_oDepartmentStyle.SetLongWidth();
			DataColumn oDepartmentColumn = this.AddColumnAndStyle(m_oDepartmentStyle, typeof(string));
			// DataColumn.MaxLength makes the table throw when a name longer than 50 characters is
			// assigned, so an overlong department never reaches the database.
			oDepartmentColumn.MaxLength = 50;

			//  the leave keeper column
			m_oLeaveKeeperIDColumnStyle = new DataGridPersonColumnStyle("Leave Keeper", "Leave Keeper");
			// Save casts this column to NullableInt, so it must never hold DBNull.
			this.AddColumnAndStyle(m_oLeaveKeeperIDColumnStyle, typeof(NullableInt), false, NullableInt.Null);

			// the delete key intercept handler
			this.InterceptDeleteKey = new VoidDelegate(InterceptDeleteKeyHandler);
		}

		/// <summary>
		/// replaces the default action on pressing the delete key
		/// </summary>
		public void InterceptDeleteKeyHandler()
		{
			// try to delete the current department row from the database
			Changed |= DeleteCurrentRowFromDb("Department", 0, 1, m_oGlobal.ConnectionString,
				new SqlConnectionIntReturnStringDelegate(Departments.DeleteTest),
				new SqlConnectionIntNullableIntDelegate(Departments.Delete),
				new SqlConnectionReturnIListItemsDelegate(MyListDepartments));
		}

		private IListItem[] MyListDepartments(SqlConnection openConnection)
		{
			return Departments.List(openConnection);
		}

		/// <summary>
		/// initializes the data in the controls on this tabbed dialog
		/// </summary>
		/// <param name="global">global object passed to this control</param>
		public void Init(Global global)
		{
			m_oGlobal = global;		
			EncounteredErrorDuringSave = false;

			m_oLeaveKeeperIDColumnStyle.Init(global, SelectPersonOptionEnum.Employees);

			// get current users's permissions
			WriteCreateDeleteEnum permission;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// This connection is closed before Requery opens its own.
				permission = Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectWCDEnum.Departments);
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
			DepartmentSelect[] oDepartments;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				oDepartments = Departments.List(cn);
			}

			// suspend updates to the grid
			this.Unbind();

			foreach (DepartmentSelect oDepartment in oDepartments)
			{
				this.Table.Rows.Add(GetColumnValuesFromObject(oDepartment));
			}
			this.Bind();
			// Loading rows is not a user edit, so the flag is cleared after the fill.
			Changed = false;
		}

		private object[] GetColumnValuesFromObject(DepartmentX item)
		{
			// The order must match the grid columns: hidden ID, department name, leave keeper.
			object[] values = new object[3];

			values[0] = item.DepartmentID;
			values[1] = item.DepartmentText;
			values[2] = item.LeaveKeeperID;

			return values;
		}

		private Department GetObjectFromColumnValues(DataRow row)
		{
			Department element = new Department();
			// A DBNull name makes this cast throw, and the whole save is then rolled back.
			element.DepartmentText = (string)row[1];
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
						// A failing rollback is ignored so that the original exception is the one
						// rethrown.
						try
						{
							tx.Rollback();
						}
						catch
						{}
						throw;
					}
					// Reached only when every update and insert in Save(tx) succeeded.
					tx.Commit();
				}
			}
			catch
			{
				// Stays true until the next Init. The caller still receives the exception.
				EncounteredErrorDuringSave = true;
				throw;
			}

			// Runs only after commit. On failure the method has already thrown, so the pending row
			// states remain for another save.
			base.AcceptChanges();

			// Never false. Failure is reported by the exception instead.
			return true;
		}

		private void Save(SqlTransaction transaction)
		{
			// to get the actual values to update the database, we must first finish editing
			base.EndCurrentEdit();

			//First we do what we do with updated values (find the modified rows)
			DataRow[] modifiedRows = base.GetChanges(DataViewRowState.ModifiedCurrent);
			// Updates are keyed by the hidden ID in column 0. Added rows have no ID yet and are
			// handled below.
			if ( modifiedRows.Length > 0 )
			{
				// Set only when rows are written. A save with nothing pending leaves the flag as
				// it was.
				Changed = true;
				Department element;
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
				Department element;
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
			// ctlDepartments
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost});
			this.Name = "ctlDepartments";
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
