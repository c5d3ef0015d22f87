/*
 * Shows a grid of course events for one employee course, with completion date, status, verified
 * flag, cost, location and comment, and saves edits back to the database. Init stores the Global
 * and fills the status combo list at once, so it must run before Requery or Save. Requery reloads
 * rows only when the read permission bit is set and always clears Dirty. Column-style edits and
 * row deletes feed MaybeRaiseDirty, which raises DirtyRaised once per change from clean to dirty.
 * Save writes deletes, updates and inserts in one transaction and then accepts the changes.
 */
namespace ApexCourseCtls
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;

	using PrisaTia;
	using QuaroTo;
	using WellaRia;

	/// <summary>
	/// Summary description for ctlEmployeeCourseEvents.
	/// </summary>
	public class ctlEmployeeCourseEvents : PrisaTia.ctlAxGridX
	{
		private System.ComponentModel.Container components = null;
		private PrisaTia.DataGridComboColumnStyle m_oStatusColumnStyle;
		public bool Dirty = false;
		public event EventHandler DirtyRaised;
		private QuaroTo.Global m_oGlobal;

		public ctlEmployeeCourseEvents()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			EventHandler DirtyListener = new EventHandler(this.MaybeRaiseDirty);

			this.AlternatingBackColor = Color.OldLace;
			// ItemID is added first, at index 0; the later columns take indexes 1 to 6 in the
			// order added, which GetColumnValuesFromObject and GetObjectFromColumnValues rely on.
			this.Columns.Add(
				"ItemID",
				typeof(int));

			PrisaTia.DataGridDateTimeColumnStyle dtcsCompleted = new PrisaTia.DataGridDateTimeColumnStyle(
				"Completed",
				false);
			// DateTime.Today is read once, here, so the value passed is the date the control was
			// created.
			this.AddColumnAndStyle(
				dtcsCompleted,
				typeof(DateTime),
				false,
				DateTime.Today);
			dtcsCompleted.BeganEdit +=DirtyListener;

			m_oStatusColumnStyle = new PrisaTia.DataGridComboColumnStyle(
				"Status");
			// The status default of 1 is stored as an int and cast to
			// EmployeeCourseEventStatusEnum when saved.
			this.AddColumnAndStyle(
				m_oStatusColumnStyle,
				typeof(int),
				false,
				1);
			m_oStatusColumnStyle.BeganEdit +=DirtyListener;

			PrisaTia.DataGridCheckBoxColumnStyle dccsVerified = new PrisaTia.DataGridCheckBoxColumnStyle(
				"Verified");
			this.AddColumnAndStyle(
				dccsVerified,
				typeof(bool),
				false,
				true);
			dccsVerified.BeganEdit +=DirtyListener;

			PrisaTia.DataGridNUDColumnStyle dncsCost = new PrisaTia.DataGridNUDColumnStyle(
				"Cost");
			dncsCost.DecimalPlaces = 2;
			// From the decimal parts, Minimum is -922337203685477.5808 and Maximum is
			// 922337203685477.5807, which are -2^63 and 2^63-1 scaled by four decimal places.
			dncsCost.Minimum = new decimal(0, int.MinValue, 0, true, 4);
			dncsCost.Maximum = new decimal(-1, int.MaxValue, 0, false, 4);
			this.AddColumnAndStyle(
				dncsCost,
				typeof(decimal),
				false,
				0);
			dncsCost.BeganEdit +=DirtyListener;

			PrisaTia.DataGridTextBoxColumnStyle dtblocation = new PrisaTia.DataGridTextBoxColumnStyle(
				"Location");
			// Location and Comment are both capped at 50 characters in the grid.
			dtblocation.MaxLength = 50;
			this.AddColumnAndStyle(
				dtblocation,
				typeof(string),
				false,
				"");
			dtblocation.BeganEdit +=DirtyListener;

			PrisaTia.DataGridTextBoxColumnStyle dtcomment = new PrisaTia.DataGridTextBoxColumnStyle(
				"Comment");
			dtcomment.MaxLength = 50;
			this.AddColumnAndStyle(
				dtcomment,
				typeof(string),
				false,
				"");
			dtcomment.BeganEdit +=DirtyListener;

			this.Table.RowDeleted += new System.Data.DataRowChangeEventHandler(MaybeRaiseDirty);
		}

		private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
		{
			this.MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, System.EventArgs e)
		{
			this.MaybeRaiseDirty();
		}

		/// <summary>
		/// Raises DirtyRaised only on the change from clean to dirty; Dirty becomes true after the
		/// event, so handlers still read false.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!this.Dirty)
			{
				if (this.DirtyRaised != null)
				{
					DirtyRaised(this, new System.EventArgs());
				}
				this.Dirty = true;
			}
		}

		#region Database
		/// <summary>
		/// Values must follow the column order built in the constructor, with the ID first.
		/// </summary>
		private object[] GetColumnValuesFromObject(EmployeeCourseEventSelect item)
		{
			object[] values = new object[7];
			values[0] = item.ItemID;
			values[1] = item.Completed;
			values[2] = item.Status;
			values[3] = item.Verified;
			values[4] = item.Cost;
			values[5] = item.Location;
			values[6] = item.Comment;
			return values;
		}

		/// <summary>
		/// Every column is cast directly, so a DBNull cell throws; the ID is left out and passed
		/// separately to Update.
		/// </summary>
		private EmployeeCourseEvent GetObjectFromColumnValues(DataRow row)
		{
			EmployeeCourseEvent oEvent = new EmployeeCourseEvent();
			oEvent.Completed = (DateTime)row[1];
			oEvent.Status = (EmployeeCourseEventStatusEnum)row[2];
			oEvent.Verified = (bool)row[3];
			oEvent.Cost = (decimal)row[4];
			oEvent.Location = (string)row[5];
			oEvent.Comment = (string)row[6];
			return oEvent;
		}
		#endregion

		/// <summary>
		/// Opens its own connection to load the status items; the Global is kept for later Requery
		/// and Save calls.
		/// </summary>
		public void Init(Global oGlobal)
		{
			m_oGlobal = oGlobal;

			using (SqlConnection oConnection = oGlobal.OpenConnection())
			{
				WelleFen.IListItem[] aItems = WellaRia.EmployeeCourseEvents.ListStatusItems(oConnection);
				this.m_oStatusColumnStyle.AddItems(aItems);
			}
		}

		public void Requery(int employeeCourseID)
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				this.Requery(oConnection,employeeCourseID);
			}
		}

		public void Requery(SqlConnection openConnection,
			int employeeCourseID)
		{
			// Rows load only with read permission; otherwise the grid keeps its rows, yet is still
			// marked clean.
			if ((m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Read) != 0)
			{
				WellaRia.EmployeeCourseEventSelect[] itemCollection;
				itemCollection = WellaRia.EmployeeCourseEvents.ListForEmployeeCourse(
					openConnection,
					employeeCourseID);
				this.Unbind();
				foreach (WellaRia.EmployeeCourseEventSelect item in itemCollection)
				{
					this.Table.Rows.Add(
						GetColumnValuesFromObject(item));
				}
				this.Bind();
			}
			this.Dirty = false;
		}

		/// <summary>
		/// If the transaction fails, rollback errors are ignored and the original exception is
		/// rethrown. AcceptChanges runs only after a successful commit, so pending changes stay for
		/// another attempt.
		/// </summary>
		public bool Save(int employeeCourseID)
		{
			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				SqlTransaction oTransaction = oConnection.BeginTransaction();

				try
				{
					this.Save(oTransaction,employeeCourseID);
					oTransaction.Commit();
				}
				catch
				{
					try
					{
						oTransaction.Rollback();
					}
					catch
					{}

					throw;
				}
			}

			this.AcceptChanges();

			return true;
		}

		/// <summary>
		/// Order is delete, update, insert; the key returned by each Insert is written into column
		/// 0 of the added row.
		/// </summary>
		public void Save(SqlTransaction transaction,int employeeCourseID)
		{
			int iPrimaryKey;

			// Finishes any open cell edit so it counts in the row states selected below.
			this.EndCurrentEdit();

			DataRow[] rowsDeleted = this.Table.Select("","",DataViewRowState.Deleted);
			if (rowsDeleted != null)
			{
				foreach(DataRow rowDeleted in rowsDeleted)
				{
					// Deleted rows keep only their Original version, so the key is read from it.
					iPrimaryKey = (int)rowDeleted[0,DataRowVersion.Original];
					WellaRia.EmployeeCourseEvents.Delete(
						transaction,
						iPrimaryKey);
				}
			}

			DataRow[] rowsModified = this.Table.Select("","",DataViewRowState.ModifiedCurrent);
			EmployeeCourseEvent oModifiedEvent;
			if (rowsModified != null)
			{
				foreach(DataRow rowModified in rowsModified)
				{
					oModifiedEvent = this.GetObjectFromColumnValues(rowModified);
					oModifiedEvent.Update(
						transaction,
						(int)rowModified[0]);
				}
			}

			DataRow[] rowsAdded = this.Table.Select("","",DataViewRowState.Added);
			EmployeeCourseEvent oAddedEvent;
			if (rowsAdded != null)
			{
				foreach(DataRow rowAdded in rowsAdded)
				{
					oAddedEvent = this.GetObjectFromColumnValues(rowAdded);
					rowAdded[0] = oAddedEvent.Insert(
						transaction,
						employeeCourseID);
				}
			}
		}

		public void AcceptChanges()
		{
			base.AcceptChanges();
			this.Dirty = false;
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer
		private void InitializeComponent()
		{
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(344, 48);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(344, 16);
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pnlHost.Size = new System.Drawing.Size(336, 336);
			// 
			// ctlEmployeeCourseEvents
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost});
			this.Name = "ctlEmployeeCourseEvents";
			this.Size = new System.Drawing.Size(440, 336);
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
