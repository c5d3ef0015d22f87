/*
 * A grid control that lists, edits and saves one person's languages, each row holding an item ID,
 * a language, a proficiency and a comment. Init must run first because every database call and the
 * language-list subscription go through the stored Global. Requery fills both combo lists and the
 * rows for a person and clears Dirty. Edits and deletions raise DirtyRaised once until the flag is
 * cleared again. Save writes deletions, then updates, then inserts in one transaction, and accepts
 * the changes only after the commit.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ComponentModel;
using WelleFen;
using QuaroTo; using Exception=System.Exception;
using PrisaTia;
using WellaRia;
using SelriVel;
using ZenlaBex;


namespace GarriTia
{
	public partial class ctlPersonXLanguage : ctlAxGridX
	{         
        public bool Changed;
		private Global m_oGlobal = null;
        /// <summary>
        /// Set when Save fails; only Requery clears it.
        /// </summary>
        public bool EncounteredErrorDuringSave = false;
        public event System.EventHandler DirtyRaised;
        /// <summary>
        /// Once true, further edits raise no DirtyRaised event; Requery and AcceptChanges set it
        /// back to false.
        /// </summary>
        public bool Dirty = false;
        /// <summary>
        /// Set by Requery; Save(transaction) inserts new rows under this person's ID.
        /// </summary>
        private WelleFen.NullableInt m_oPersonID = new WelleFen.NullableInt();
        public NullableInt PersonID {get { return m_oPersonID; }}

        private System.Windows.Forms.Button btnLanguages;
        private DataGridComboColumnStyle m_oLanguageIDColumnStyle = null;
        private DataGridComboColumnStyle m_oProficiencyIDColumnStyle = null;
        private DataGridTextBoxColumnStyle m_oCommentColumnStyle = null;
        private DataColumn m_oLanguageIDColumn = null;
        private DataColumn m_oProficiencyIDColumn = null;
        private DataColumn m_oCommentColumn = null;

        public ctlPersonXLanguage()
        { 
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.AlternatingBackColor = System.Drawing.Color.LavenderBlush;

            // ItemID must stay the first column, because Save reads it as oRow[0] and
            // GetColumnValuesFromObject puts it first, followed by language, proficiency and
            // comment in the order the styles are added below.
            this.Columns.Add("ItemID", typeof(int));
            
            m_oLanguageIDColumnStyle = new DataGridComboColumnStyle("Language");
            m_oLanguageIDColumnStyle.NullText = "<Not Specified>";
            m_oLanguageIDColumn = AddColumnAndStyle(m_oLanguageIDColumnStyle, typeof(int), true, DBNull.Value);
            // The grid is marked dirty as soon as a cell edit begins, before any value is
            // committed.
            m_oLanguageIDColumnStyle.BeganEdit += MaybeRaiseDirty;

            m_oProficiencyIDColumnStyle = new DataGridComboColumnStyle("Proficiency");
            m_oProficiencyIDColumnStyle.NullText = "<Not Specified>";
            m_oProficiencyIDColumn = AddColumnAndStyle(m_oProficiencyIDColumnStyle, typeof(int), true, DBNull.Value);
            m_oProficiencyIDColumnStyle.BeganEdit += MaybeRaiseDirty;
            
            m_oCommentColumnStyle = new DataGridTextBoxColumnStyle("Comment");
            m_oCommentColumn = AddColumnAndStyle(m_oCommentColumnStyle, typeof(string), false, "");
            m_oCommentColumnStyle.BeganEdit += MaybeRaiseDirty;

            this.Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty2);
        }

        /// <summary>
        /// Hooked to RowChanging only after Requery loads the rows. Throwing here aborts the add or
        /// change, so a row cannot be stored without a language and a proficiency; the comment is
        /// not checked. Other actions skip the checks but still reach MaybeRaiseDirty.
        /// </summary>
        private void ValidateRow(object sender, DataRowChangeEventArgs e)
        {
            if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
            {
                // The Proposed version holds the incoming value; DBNull means nothing was selected
                // in the combo.
                if (object.Equals(e.Row[m_oLanguageIDColumn, DataRowVersion.Proposed], DBNull.Value))
                    throw new FriendlyException("You must select a language.");

                if (object.Equals(e.Row[m_oProficiencyIDColumn, DataRowVersion.Proposed], DBNull.Value))
                    throw new FriendlyException("You must select a proficiency.");
            }
            MaybeRaiseDirty();
        }

        private void MaybeRaiseDirty2(object sender, DataRowChangeEventArgs e)
        {
            this.MaybeRaiseDirty();
        }

        private void MaybeRaiseDirty(object sender, System.EventArgs e)
        {
            this.MaybeRaiseDirty();
        }

        /// <summary>
        /// With Dirty false, the first edit raises DirtyRaised and sets the flag; a second edit
        /// finds it true and does nothing.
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

        /// <summary>
        /// The subscription refreshes the language combo whenever the language list is synced;
        /// Dispose removes it.
        /// </summary>
        public void Init(Global global)
        {
            m_oGlobal = global;
            m_oGlobal.Syncs.LanguagesSync.Subscribe(RequeryLanguagesCombo);
        }

        private void RequeryLanguagesCombo()
        {
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                RequeryLanguagesCombo(cn);
            }
        }

        private void RequeryLanguagesCombo(SqlConnection openConnection)
        {
            IListItem[] listItems = Languages.List(openConnection);
            
            // Clearing first stops items from doubling on each requery; the "<Unspecified>" entry
            // is added before the loaded list, so it is always the first item.
            m_oLanguageIDColumnStyle.Clear();
            m_oLanguageIDColumnStyle.AddItem("<Unspecified>");

            foreach (IListItem oListItem in listItems)
            {
                m_oLanguageIDColumnStyle.AddItem(oListItem);
            }
        }

        private void RequeryProficienciesCombo()
        {
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                RequeryProficienciesCombo(cn);
            }
        }

        private void RequeryProficienciesCombo(SqlConnection openConnection)
        {
            IListItem[] listItems = LanguageProficiencies.List(openConnection);

            m_oProficiencyIDColumnStyle.Clear();
            m_oProficiencyIDColumnStyle.AddItem("<Unspecified>");

            foreach (IListItem oListItem in listItems)
            {
                m_oProficiencyIDColumnStyle.AddItem(oListItem);
            }
        }


        public void Requery(int personID)
        {
            using (SqlConnection cn = m_oGlobal.OpenConnection())
            {
                Requery(cn, personID);
            }
        }

		public void Requery(SqlConnection openConnection, int personID)
        {
            // Without Read permission, no rows or combo items are loaded, but the person ID, the
            // error flag and Dirty are still reset.
            if ((m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Read) != 0)
            {
                RequeryLanguagesCombo(openConnection);
                RequeryProficienciesCombo(openConnection);

                PersonXLanguageSelect[] items = null;
                PersonXLanguageFilter filter = new PersonXLanguageFilter(personID);
                items = filter.List(openConnection);
                // Detaching ValidateRow while loading keeps loaded rows from being checked and
                // from marking the grid dirty. Because it is removed before being added back,
                // repeated Requery calls do not stack duplicate handlers.
                Table.RowChanging -= new DataRowChangeEventHandler(ValidateRow);
                Unbind();
                
                foreach (PersonXLanguageSelect item in items)
                    Table.Rows.Add(GetColumnValuesFromObject(item));

                Bind();
                Table.RowChanging += new DataRowChangeEventHandler(ValidateRow);
            }

            EncounteredErrorDuringSave = false;
            m_oPersonID.ID = personID;
            Dirty = false;
        }

        private object[] GetColumnValuesFromObject(PersonXLanguageX item)
        {
            object[] values = new object[] 
                {
                    item.ItemID, item.LanguageID, item.ProficiencyID, item.Comment
                };
            return values;
        }

        /// <summary>
        /// ItemID is not copied, because Update receives it separately and Insert returns a new
        /// one.
        /// </summary>
        private PersonXLanguage GetObjectFromColumnValues(DataRow row)
        {
            PersonXLanguage item = new PersonXLanguage();

            item.LanguageID = (int) row[m_oLanguageIDColumn];
            item.ProficiencyID = (int) row[m_oProficiencyIDColumn];
            item.Comment = (string) row[m_oCommentColumn];

            return item;
        }

        /// <summary>
        /// Returns true or throws. Any failure rolls the transaction back, sets
        /// EncounteredErrorDuringSave and rethrows. Row states are accepted only after a successful
        /// commit.
        /// </summary>
        public bool Save()
        {
            bool saved = false;
            
            try
            {
                using (SqlConnection cn = m_oGlobal.OpenConnection())
                {
                    SqlTransaction transaction = cn.BeginTransaction();

                    try
                    {
                        this.Save(transaction);
                        transaction.Commit();
                    }
                    catch
                    {
                        try
                        {
                            // A rollback failure is swallowed, so the rethrow reports the original
                            // error.
                            transaction.Rollback();
                        }
                        catch {}
                        throw;
                    }
                }
            }
            catch
            {
                EncounteredErrorDuringSave = true;
                throw;
            }
            
            // Accepting only after the commit leaves the pending row states intact if the save
            // fails, so a retry sends them again.
            this.AcceptChanges();
            saved = true;
            return saved;
        }

        /// <summary>
        /// Uses the caller's transaction and neither commits nor accepts changes. The caller must
        /// call AcceptChanges after committing, or the next save repeats the same deletes and
        /// inserts.
        /// </summary>
        public void Save(SqlTransaction transaction)
        {
            //close out any editing that is going on right now
            this.EndCurrentEdit();

            // Deleted rows can only be read through their Original version, which is why ItemID is
            // read that way.
            DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted);

            if (rows != null)
            {
                foreach (DataRow oRow in rows)
                {
                    int iItemID = (int) oRow[0, DataRowVersion.Original];
                    PersonXLanguages.Delete(transaction, iItemID);
                }
            }

            // ModifiedCurrent covers only rows that existed before and were edited; newly added
            // rows are left for the insert pass.
            rows = Table.Select("", "", DataViewRowState.ModifiedCurrent);

            if (rows != null)
            {
                foreach (DataRow oRow in rows)
                {
                    PersonXLanguage oItem = GetObjectFromColumnValues(oRow);
                    oItem.Update(transaction, (int) oRow[0]);
                }
            }

            rows = Table.Select("", "", DataViewRowState.Added);

            if (rows != null)
            {
                foreach (DataRow oRow in rows)
                {
                    PersonXLanguage oItem = GetObjectFromColumnValues(oRow);
                    // Writing the returned ItemID back means that, once changes are accepted, a
                    // later edit to this row updates the new record.
                    oRow[0] = oItem.Insert(transaction, m_oPersonID.ID);
                }
            }
        }

        /// <summary>
        /// Also clears Dirty, so the next edit raises DirtyRaised again.
        /// </summary>
        public void AcceptChanges()
        {
            base.AcceptChanges();
            Dirty = false;
        }

        /// <summary>
        /// Opens the languages dialog modally with the stored Global, which must already be set
        /// through Init.
        /// </summary>
        private void btnLanguages_Click(object sender, System.EventArgs e)
        {
            using (frmLanguages frm = new frmLanguages())
            {
                frm.ShowDialog(this, m_oGlobal);
            }
        }
    }
}
