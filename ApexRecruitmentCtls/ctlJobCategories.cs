/*
 * Grid control for editing job categories, each with a name and an EEO-1 row number. Requery loads
 * the rows. Save updates changed rows and inserts new ones inside a transaction, while the Delete
 * key removes a saved row from the database at once. Dirty and DirtyRaised report the first edit,
 * and Changed reports that something was written. Init must run first, because all database calls
 * use the Global it stores.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexRecruitmentCtls
{
	public class ctlJobCategories : ctlAxGridX
	{
        public bool Dirty;
        public bool EncounteredErrorDuringSave;

        /// <summary>
        /// Set after any database write by a delete or a save; nothing in this class clears it.
        /// </summary>
        public bool Changed;

		private Global m_oGlobal;

		public event EventHandler DirtyRaised;

		public ctlJobCategories()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Column positions: 0 JobCategoryID, 1 Category, 2 EEO-1 Row.
            Columns.Add("JobCategoryID", typeof(int));

            EventHandler eh = new EventHandler(this.MaybeRaiseDirty);
            DataGridTextBoxColumnStyle std;
            std = new DataGridTextBoxColumnStyle("Category");
            AddColumnAndStyle(std, typeof(string), false, "");
            std.MaxLength = 50;
            std.BeganEdit += eh;

            // The row number is stored as a decimal with no decimal places, bounded to the int
            // range so that the conversion in GetObjectFromColumnValues cannot overflow.
            DataGridNUDColumnStyle snud;
            snud = new DataGridNUDColumnStyle("EEO-1 Row");
            snud.SetDecimalPlacesAndFormat(0, "0;-0;0");
            snud.Minimum = int.MinValue;
            snud.Maximum = int.MaxValue;
            AddColumnAndStyle(snud, typeof(decimal), false, 0);
            snud.BeganEdit += eh;

            Table.RowDeleted += new System.Data.DataRowChangeEventHandler(this.MaybeRaiseDirty);

            base.InterceptDeleteKey = new VoidDelegate(this.InterceptDeleteKeyHandler);
		}
		/// <summary>
		/// A row added since the last load is only deleted locally. A saved row is deleted in the
		/// database immediately, then accepted and marked Deleted, so Save never sees it again. If
		/// the database delete fails, the error is shown and the row is kept.
		/// </summary>
		public void InterceptDeleteKeyHandler()
		{
			DataRow row = this.CurrentRow;
			if (row == null) return;

			if (row.RowState == DataRowState.Added)
			{
				row.Delete();
				return;
			}

			try
			{
				using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
				{
                    JobCategories.Delete(openConnection, (int)row[0]);

				}

				this.Changed = true;
				row.AcceptChanges();
				row.Delete();
			}
			catch (Exception ex)
			{
				StandardMsgs.Err(this, TALLETRAUtilities.GetErrorMessage(ex), "Delete Failed");
			}

		}

		private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(object sender, System.EventArgs e)
		{
			MaybeRaiseDirty();
		}



		/// <summary>
		/// Raises DirtyRaised only on the clean-to-dirty transition.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if (!Dirty)
			{
				if (DirtyRaised != null)
					DirtyRaised(this, new System.EventArgs());
				Dirty = true;
			}
		}

		public void Init(Global global)
		{
			m_oGlobal = global;

			WriteCreateDeleteEnum permission;
			using (System.Data.SqlClient.SqlConnection openConnection = global.OpenConnection())
			{
                permission = Permissions.GetPermissionOnObjectForCurrentUser(openConnection, PermissionObjectWCDEnum.JobCategories);
			}

			SetPermission(permission);
		}
		/// <summary>
		/// Replaces the grid contents from the database and resets both flags.
		/// </summary>
		public void Requery()
		{

			JobCategoryX[] items;
			using (System.Data.SqlClient.SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				items = JobCategories.List(openConnection);
			}

			Unbind();
			foreach (JobCategoryX item in items)
			{
				Table.Rows.Add(GetColumnValuesFromObject(item));
			}
			Bind();
			this.EncounteredErrorDuringSave = false;
			this.Dirty = false;
		}



		private object[] GetColumnValuesFromObject(JobCategoryX item)
		{
			object[] vals = new object[3];

			vals[0] = item.CategoryID;
			vals[1] = item.Text;
            vals[2] = item.ReportRow;

			return vals;
		}

		/// <summary>
		/// The key is not copied: Update receives it separately, and Insert returns the new one.
		/// </summary>
		private JobCategory GetObjectFromColumnValues(System.Data.DataRow row)
		{
			JobCategory item = new JobCategory();

			item.Text = (string)row[1];
            item.ReportRow = decimal.ToInt32((decimal)row[2]);

			return item;
		}


		/// <summary>
		/// If Save(transaction) throws, Commit is skipped, and disposing the uncommitted
		/// transaction rolls it back.
		/// </summary>
		public void Save()
		{
			using (System.Data.SqlClient.SqlConnection thisConnection = m_oGlobal.OpenConnection())
			{
				using (System.Data.SqlClient.SqlTransaction transaction = thisConnection.BeginTransaction())
				{
					Save(transaction);
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// There is no Dirty check and no delete pass, because deletes were already written by the
		/// Delete key. Changed is set only when at least one row is written.
		/// </summary>
		public void Save(System.Data.SqlClient.SqlTransaction transaction)
		{
			try
			{
				EndCurrentEdit();  // to ensure that the last row gets updated

				DataRow[] dr;
				dr = GetChanges(DataViewRowState.ModifiedCurrent);
                JobCategory oJobCategory;
				foreach (DataRow row in dr)
				{
					oJobCategory = this.GetObjectFromColumnValues(row);
					oJobCategory.Update(transaction, (int)row[0]);
					Changed = true;
				}


				dr = GetChanges(DataViewRowState.Added);
				foreach (DataRow row in dr)
				{
					oJobCategory = this.GetObjectFromColumnValues(row);
					// The new key goes into column 0, and the row stays in Added state until the
					// caller accepts the changes.
					row[0] = oJobCategory.Insert(transaction);
					Changed = true;
				}
			}
			catch
			{
				// Only flags the failure; the transaction owner rolls back.
				EncounteredErrorDuringSave = true;
				throw;
			}


		}

		#region Component Designer generated code
		
		/// <summary>
		/// Disposes the designer container before the base control.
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

		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(352, 32);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(352, 0);
            // 
            // ctlJobCategories
            // 
            this.Caption = "";
            this.Name = "ctlJobCategories";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
