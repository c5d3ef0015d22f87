/*
 * A grid control that lists one person's training courses with hours, begin, completion and expiry
 * dates, and comments, and saves the changed rows back to the database. Call Init first to supply
 * the Global that opens connections and keeps the course list in sync. Requery then loads the
 * courses and rows and records the person ID, and Save writes deletes, updates and inserts in one
 * transaction. Any edit, row change or deletion raises DirtyRaised once, until Requery or
 * AcceptChanges clears the Dirty flag.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using PrisaTia;
using WellaRia;
using SelriVel;
using System.Data.SqlClient;

namespace GarriTia
{
	#region ctlPersonTraining Class

	public class ctlPersonTraining : PrisaTia.ctlAxGridX
	{
		public bool Changed;
		private System.ComponentModel.IContainer components = null;
		private DataGridComboColumnStyle		m_oTrainingIDColumnStyle;
		private System.Windows.Forms.Button btnTrainings;
		/// <summary>
		/// Set by Requery and used as the owning person for every insert in Save.
		/// </summary>
		private NullableInt						m_oPersonID = new NullableInt();
		public NullableInt						PersonID = new NullableInt();
		private Global							m_oGlobal =null;
		/// <summary>
		/// True once an edit has begun since the last Requery or AcceptChanges; while set, further
		/// edits raise no event.
		/// </summary>
		public bool Dirty;

        #region Row processing

        private object[] GetColumnValuesFromObject(PersonXTrainingX item)
		{
			// Values follow the table's column order, ItemID first at index 0, so this array lines
			// up with Table.Rows.Add.
			return new object[]
				{
					item.ItemID,                            //ItemID
					item.TrainingID,      				    //TrainingID
					item.Hours,								//Hours
					item.Began,								//Began
					item.Completed.Value,      				//Completed
					item.Expires.Value,      				//Expires
					item.Comments,							//Comments
				};
		}

		/// <summary>
		/// Reads columns 1 to 6 by position and leaves ItemID (index 0) to the caller, which passes
		/// it to Update or receives it back from Insert.
		/// </summary>
		private PersonXTraining GetObjectFromColumnValues(DataRow row)
		{
			PersonXTraining item = new PersonXTrainingX();
			item.TrainingID = (int)row[1];
			item.Hours = (decimal)row[2];
			item.Began = (DateTime)row[3];
			item.Completed = new NullableDate(row[4]);
			item.Expires = new NullableDate(row[5]);
            item.Comments = (string)row[6];
			return item;
		}

		#endregion

		#region Events

		public event EventHandler DirtyRaised;

		#endregion

		#region Constructor

		public ctlPersonTraining()
		{
			InitializeComponent();

			this.AlternatingBackColor = System.Drawing.Color.Aqua;

			// ItemID is added without a column style, so the training combo becomes the first
			// column style, which RequeryCombo relies on.
			Columns.Add("ItemID", typeof(int));

			m_oTrainingIDColumnStyle = new DataGridComboColumnStyle("Training Course");
			m_oTrainingIDColumnStyle.NullText = "<Not Specified>";
			this.AddColumnAndStyle(m_oTrainingIDColumnStyle, typeof(int), true);
			// Each style's BeganEdit marks the grid dirty as soon as editing starts, before any
			// value is committed.
			m_oTrainingIDColumnStyle.BeganEdit += this.MaybeRaiseDirty;

			DataGridNUDColumnStyle hoursCS;
			hoursCS = new DataGridNUDColumnStyle("Hours");
			hoursCS.DecimalPlaces = 2;
			hoursCS.Minimum = 0;
			// Hours may range from 0 to 99999.9999, shown with two decimal places.
			hoursCS.Maximum = 99999.9999m;
			this.AddColumnAndStyle(hoursCS, typeof(decimal), false, 1);
			hoursCS.BeganEdit += this.MaybeRaiseDirty;
            
            DataGridDateTimeColumnStyle beganCS;
			beganCS = new DataGridDateTimeColumnStyle("Began", false);
			this.AddColumnAndStyle(beganCS, typeof(DateTime), false, DateTime.Today);
			beganCS.BeganEdit += this.MaybeRaiseDirty;

			DataGridDateTimeColumnStyle completedCS;
			completedCS = new DataGridDateTimeColumnStyle("Completed", true);
            completedCS.NullText = "To Be Determined";
			// Completed and Expires are typed object so they can hold DBNull, which shows as "To
			// Be Determined".
			this.AddColumnAndStyle(completedCS, typeof(object), true, DBNull.Value);
			completedCS.BeganEdit += this.MaybeRaiseDirty;
            
            DataGridDateTimeColumnStyle expiresCS;
			expiresCS = new DataGridDateTimeColumnStyle("Expires", true);
            expiresCS.NullText = "To Be Determined";
			this.AddColumnAndStyle(expiresCS, typeof(object), true, DBNull.Value);
			expiresCS.BeganEdit += this.MaybeRaiseDirty;

			DataGridTextBoxColumnStyle commentsCS;
			commentsCS = new DataGridTextBoxColumnStyle("Comments");
            commentsCS.MaxLength = 50;
			this.AddColumnAndStyle(commentsCS, typeof(string), false, "");
			commentsCS.BeganEdit += this.MaybeRaiseDirty;
            
			this.Table.RowDeleted += this.MaybeRaiseDirty;
		}

        #endregion

		#region private procedure "ValidateRow" ***************************************************

		/// <summary>
		/// Rejects an added or changed row whose proposed training course is DBNull by throwing,
		/// which stops the row change, and otherwise marks the grid dirty.
		/// </summary>
		private void ValidateRow(object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
			{
				if (DBNull.Value.Equals(e.Row[1, DataRowVersion.Proposed]))
				{
					throw new FriendlyException("You must select a training course");
				}
			}
			this.MaybeRaiseDirty();
		}

        #endregion

        #region Dirty (related) procedures

        private void MaybeRaiseDirty(object sender, System.Data.DataRowChangeEventArgs e)
        {
            MaybeRaiseDirty();
        }

        private void MaybeRaiseDirty(object sender, EventArgs e)
        {
            MaybeRaiseDirty();
        }

        /// <summary>
        /// Only the clean-to-dirty change raises DirtyRaised, so a burst of edits produces a single
        /// event.
        /// </summary>
        private void MaybeRaiseDirty()
        {
            if (!this.Dirty)
            {
                if (this.DirtyRaised != null)
                {
                    this.DirtyRaised(this, new EventArgs());
                }
                this.Dirty = true;
            }
        }

        #endregion

        #region Procedure "Init" *****************************************************************

        public void Init(Global global)
		{
			m_oGlobal = global;
			// Re-fills the course combo whenever the shared training list is synchronised; Dispose
			// removes this subscription.
			m_oGlobal.Syncs.TrainingSync.Subscribe(new VoidDelegate(RequeryCombo));
		}

        #endregion

        #region public procedure "Dispose" ********************************************************

        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_oGlobal != null)
				{
					// A new delegate for the same target and method compares equal, so this
					// removes the handler added in Init.
					m_oGlobal.Syncs.TrainingSync.Unsubscribe(new VoidDelegate(RequeryCombo));
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        #endregion

		#region combo related procedures

		private void RequeryCombo()
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				this.RequeryCombo(connection);
			}
		}

		private void RequeryCombo(SqlConnection openConnection)
		{
			IListItem[] items = Trainings.List(openConnection);
			DataGridComboColumnStyle myCombo = (DataGridComboColumnStyle)this.ColumnStyles[0];
			// Clears the list and puts "<Not Specified>" first, followed by the courses in the
			// order Trainings.List returns them.
			myCombo.Clear();
			myCombo.AddItem("<Not Specified>");
			foreach(IListItem item in items)
			{
				myCombo.AddItem(item);
			}
		}

		#endregion

		#region Requery and related procedures

		public void Requery(int personID)
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				this.Requery(connection, personID);
			}
		}

		public void Requery(SqlConnection openConnection, int personID)
		{
			// Loads data only when the lowest permission bit is set; for example a value of 3
			// gives 1 & 3 = 1 and loads, while 2 gives 0 and leaves the grid as it was. The person
			// ID is still stored and Dirty is cleared in both cases.
			if (System.Convert.ToBoolean( 1 & (int)m_iPermission))
			{
				RequeryCombo(openConnection);

                PersonXTrainingSelect[] items = PersonXTrainings.List(openConnection, personID);
				
				// ValidateRow is detached while rows are loaded, so loaded rows are neither
				// validated nor reported as dirty edits.
				Table.RowChanging -= new System.Data.DataRowChangeEventHandler(ValidateRow);
				this.Unbind();
				foreach(PersonXTrainingSelect item in items)
				{
					Table.Rows.Add(GetColumnValuesFromObject(item));
				}
				this.Bind();
				Table.RowChanging += new System.Data.DataRowChangeEventHandler(ValidateRow);
			}
			m_oPersonID.ID = personID;

			Dirty = false;
		}
        
        #endregion

        #region Commit methods

        public bool Save()
        {
            bool retVal = false;
            using (SqlConnection connection = m_oGlobal.OpenConnection())
            {
                // A failure in any delete, update or insert rolls back the whole save. An error
                // from the rollback itself is ignored, so the original exception is the one
                // rethrown.
                SqlTransaction transaction = connection.BeginTransaction();
                try
                {
                    this.Save(transaction);
                    transaction.Commit();
                }
                catch
                {
                    try
                    {
                        transaction.Rollback();
                    }
                    catch { }
                    throw;
                }
            }
            // Row states are accepted only after a commit; if anything throws, the pending changes
            // stay in place so Save can be tried again.
            AcceptChanges();
            retVal = true;
            return retVal;
        }

        public void Save(SqlTransaction transaction)
        {
            // Pushes any edit still in progress into the table so the row-state selections below
            // include it.
            this.EndCurrentEdit();
            DataRow[] changedRows;
            //Deletes
            changedRows = Table.Select("", "", DataViewRowState.Deleted);
            if (changedRows != null)
            {
                foreach (DataRow changedRow in changedRows)
                {
                    // A deleted row has no current version, so its ID is read from the Original
                    // version.
                    int itemID = (int)changedRow["ItemID", DataRowVersion.Original];
                    PersonXTrainings.Delete(transaction, itemID);
                }
            }

            //Updates
            changedRows = Table.Select("", "", DataViewRowState.ModifiedCurrent);
            if (changedRows != null)
            {
                foreach (DataRow changedRow in changedRows)
                {
                    PersonXTraining data = GetObjectFromColumnValues(changedRow);
                    data.Update(transaction, (int)changedRow[0]);
                }
            }

            //Inserts
            changedRows = Table.Select("", "", DataViewRowState.Added);
            if (changedRows != null)
            {
                foreach (DataRow changedRow in changedRows)
                {
                    PersonXTraining data = GetObjectFromColumnValues(changedRow);
                    // Writes the ID returned by the insert into column 0, so the row keeps its
                    // database ID once AcceptChanges marks it unchanged.
                    changedRow[0] = data.Insert(transaction, m_oPersonID.ID);
                }
            }
		}
		/// <summary>
		/// Clears Dirty after the base call, so the next edit raises DirtyRaised again.
		/// </summary>
		public void AcceptChanges()
		{
			base.AcceptChanges();
			Dirty = false;

		}
        #endregion

        #region component & windows designer procedures ******************************************

        private void btnTrainings_Click(object sender, System.EventArgs e)
        {
                // Opens the course maintenance dialog modally with the shared Global and disposes
                // it when it closes.
                using (frmTrainings f = new frmTrainings())
                {
                    f.ShowDialog(this, m_oGlobal);
                }
		}

        #endregion

        #region Component Designer generated code		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.btnTrainings = new System.Windows.Forms.Button();
            this.pnlHost.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHost
            // 
            this.pnlHost.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | (System.Windows.Forms.AnchorStyles.Right | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top))));
            this.pnlHost.Size = new System.Drawing.Size(344, 296);
            // 
            // btnTrainings
            // 
            this.btnTrainings.Anchor = (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom));
            this.btnTrainings.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnTrainings.Location = new System.Drawing.Point(352, 272);
            this.btnTrainings.Name = "btnTrainings";
            this.btnTrainings.Size = new System.Drawing.Size(96, 24);
            this.btnTrainings.TabIndex = 12;
            this.btnTrainings.Text = "Courses...";
            this.btnTrainings.Click += new System.EventHandler(this.btnTrainings_Click);
            // 
            // ctlPersonTraining
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnDelete,
                                                                          this.btnAdd,
                                                                          this.pnlHost,
                                                                          this.btnTrainings});
            this.Name = "ctlPersonTraining";
            this.pnlHost.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
	}
	#endregion
}
