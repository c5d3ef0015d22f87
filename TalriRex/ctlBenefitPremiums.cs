/*
 * Edits the premium rows of one benefit in a grid and writes them back to the database. Init reads
 * the current user's permission on benefits and stores the connection string and benefit ID. It
 * then calls Requery, which refills the Provider, Plan and Coverage drop-downs and loads the rows.
 * The first edit raises RaisedDirty, and AcceptChanges clears Dirty for the next one. Save writes
 * updates, deletes and inserts in one transaction and only then calls AcceptChanges, which copies
 * the database keys of inserted rows into the PremiumID column.
 */
using System;
using System.ComponentModel;
using WellaRia;
using PrisaTia;

namespace TalriRex {
	public class ctlBenefitPremiums : ctlAxGridX {
		/// <summary>
		/// Set by Save(transaction) when any row was updated, deleted or inserted; Requery clears
		/// it.
		/// </summary>
		public bool Changed = false;
		public bool EncounteredErrorDuringSave = false;
		private Container components = null;
		private string m_tConnectionString = null;
		/// <summary>
		/// Maps each key returned by Insert to its row, so AcceptChanges can write that key into
		/// column 0 after the transaction has committed.
		/// </summary>
		private System.Collections.Hashtable m_oKeysForNewlySavedRows = new System.Collections.Hashtable();
		private PrisaTia.DataGridComboColumnStyle m_oProviderStyle;
		private PrisaTia.DataGridComboColumnStyle m_oPlanStyle;
		private PrisaTia.DataGridComboColumnStyle m_oCoverageStyle;

		public ctlBenefitPremiums() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			AlternatingBackColor = System.Drawing.Color.Honeydew;

			// Columns are created in this order, which fixes the indices used elsewhere: 0
			// PremiumID, 1 Provider, 2 Plan, 3 Coverage, 4 Home ZIP, 5 Employee Premium, 6
			// Employer Premium.
			this.Columns.Add("PremiumID", System.Type.GetType("System.Int32"));

			PrisaTia.DataGridComboColumnStyle comboStyle;
			System.Data.DataColumn column;
			// Every column style runs the dirty check when an edit begins; row deletion joins it
			// once Requery attaches the table handler.
			EventHandler MaybeRaiseDirtyIfNonInitialRow =
				new EventHandler(this.MaybeRaiseDirty);

			comboStyle = new DataGridComboColumnStyle("Provider");
			comboStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			comboStyle.BeganEdit += MaybeRaiseDirtyIfNonInitialRow;
			m_oProviderStyle = comboStyle;
			column = this.AddColumnAndStyle(comboStyle, typeof(string));
			column.MaxLength = 50;
			column.DefaultValue = "";

			comboStyle = new DataGridComboColumnStyle("Plan");
			comboStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			comboStyle.BeganEdit += MaybeRaiseDirtyIfNonInitialRow;
			m_oPlanStyle = comboStyle;
			column = this.AddColumnAndStyle(comboStyle, typeof(string));
			column.MaxLength = 50;
			column.DefaultValue = "";

			comboStyle = new DataGridComboColumnStyle("Coverage");
			comboStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			comboStyle.BeganEdit += MaybeRaiseDirtyIfNonInitialRow;
			m_oCoverageStyle = comboStyle;
			column = this.AddColumnAndStyle(comboStyle, typeof(string));
			column.MaxLength = 50;
			column.DefaultValue = "";

			PrisaTia.DataGridTextBoxColumnStyle textStyle;
			textStyle = new DataGridTextBoxColumnStyle();
			textStyle.MappingName = "Home ZIP";
			textStyle.HeaderText = "Home ZIP / Postal Code";
			textStyle.BeganEdit += MaybeRaiseDirtyIfNonInitialRow;
			column = this.AddColumnAndStyle(textStyle, typeof(string));
			column.MaxLength = 50;
			column.DefaultValue = "";

			PrisaTia.DataGridNUDColumnStyle numericStyle;
			numericStyle = new DataGridNUDColumnStyle("Employee Premium");
			numericStyle.DecimalPlaces = 2;
			numericStyle.BeganEdit += MaybeRaiseDirtyIfNonInitialRow;
			column = this.AddColumnAndStyle(numericStyle, typeof(decimal));
			column.DefaultValue = 0;

			numericStyle = new DataGridNUDColumnStyle("Employer Premium");
			numericStyle.DecimalPlaces = 2;
			numericStyle.BeganEdit += MaybeRaiseDirtyIfNonInitialRow;
			column = this.AddColumnAndStyle(numericStyle, typeof(decimal));
			column.DefaultValue = 0;
		}

		private void MaybeRaiseDirty(Object sender, System.Data.DataRowChangeEventArgs e) {
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(Object sender, EventArgs e) {
			MaybeRaiseDirty();
		}

        public bool Dirty = false;
		public event EventHandler RaisedDirty;
		/// <summary>
		/// Raises RaisedDirty only on the first change after construction or AcceptChanges; later
		/// edits find Dirty already true and raise nothing.
		/// </summary>
		private void MaybeRaiseDirty() {
			if (!Dirty) {
				Dirty = true;
				if (RaisedDirty != null) RaisedDirty(this, new EventArgs());
			}
		}

		/// <summary>
		/// Sends modified and added rows through BenefitPremium.Push in one transaction and returns
		/// the sum of the counts those calls report; deleted rows are not sent, and AcceptChanges
		/// is not called.
		/// </summary>
		public int Push() {
            int count = 0;
			using (System.Data.SqlClient.SqlConnection oConn = WelleFen.Data.OpenConnection(m_tConnectionString)) {
				using (System.Data.SqlClient.SqlTransaction oTran = oConn.BeginTransaction()) {
					try {
                        foreach (System.Data.DataRow row in GetChanges(System.Data.DataViewRowState.ModifiedCurrent | System.Data.DataViewRowState.Added))
                        {
                            BenefitPremium premium = GetObjectFromColumnValues(row);
                            count += premium.Push(oTran, m_iBenefitID);
                        }
                        oTran.Commit();
					}
					catch {
						// Rollback errors are swallowed so that the original exception is the one
						// rethrown.
						try { oTran.Rollback(); } catch {}
						throw;
					}
				}
			}
            return count;
		}

        private int m_iBenefitID;
		/// <summary>
		/// The benefit ID must be stored before Requery, which uses it for the coverage list and
		/// the premium rows.
		/// </summary>
		public void Init(string connectionString, int benefitID) {
			m_tConnectionString = connectionString;
			EncounteredErrorDuringSave = false;
			WelleFen.WriteCreateDeleteEnum write;
			using (System.Data.SqlClient.SqlConnection oConn = WelleFen.Data.OpenConnection(m_tConnectionString)) {
				write = WellaRia.Permissions.GetPermissionOnObjectForCurrentUser(oConn, WellaRia.PermissionObjectWCDEnum.Benefits);
			}
			SetPermission(write);
            m_iBenefitID = benefitID;

			Requery();
		}

		public void Requery() {
			string[] providers;
			string[] plans;
			string[] coverages;
			BenefitPremiumX[] items;
			using (System.Data.SqlClient.SqlConnection oConn = WelleFen.Data.OpenConnection(m_tConnectionString)) {
				providers = WellaRia.InsuranceBenefits.ListUniqueProviders(oConn);
				plans = WellaRia.InsuranceBenefits.ListUniquePlans(oConn);
				coverages = WellaRia.InsuranceBenefits.ListUniqueCoverages(oConn, WelleFen.NullableInt.Int(m_iBenefitID));
				items = WellaRia.BenefitPremiums.List(oConn, m_iBenefitID);
			}
			// A null list leaves its drop-down empty.
			m_oProviderStyle.Clear();
			if (providers != null) m_oProviderStyle.AddItems(providers);
			m_oPlanStyle.Clear();
			if (plans != null) m_oPlanStyle.AddItems(plans);
			m_oCoverageStyle.Clear();
			if (coverages != null) m_oCoverageStyle.AddItems(coverages);

			// Detaching here and reattaching after the reload keeps exactly one RowDeleted handler
			// however often Requery runs, and the reload itself stays outside the dirty check.
			this.Table.RowDeleted -= new System.Data.DataRowChangeEventHandler(this.MaybeRaiseDirty);
			this.Unbind();
			foreach (BenefitPremiumX item in items) {
				this.Table.Rows.Add(GetColumnValuesFromObject(item));
			}
			this.Bind();
			this.Table.RowDeleted += new System.Data.DataRowChangeEventHandler(this.MaybeRaiseDirty);
			Changed = false;
		}

		private object[] GetColumnValuesFromObject(BenefitPremiumX item) {
			return new object [] { item.PremiumID,
									item.Provider,
									item.Plan,
									item.Coverage,
									item.HomeZIP,
									item.EmployeePremium,
									item.EmployerPremium };
		}

		/// <summary>
		/// Builds a premium from columns 1 to 6 by position. PremiumID in column 0 is not copied,
		/// so Update receives it separately.
		/// </summary>
		private BenefitPremium GetObjectFromColumnValues(System.Data.DataRow row) {
			BenefitPremium item = new BenefitPremiumX();

			item.Provider = (string)row[1];
			item.Plan = (string)row[2];
			item.Coverage = (string)row[3];
			item.HomeZIP = (string)row[4];
			item.EmployeePremium = (decimal)row[5];
			item.EmployerPremium = (decimal)row[6];

			return item;
		}

		public bool Save() {
			bool result = false;
			try {
				using (System.Data.SqlClient.SqlConnection oConn = WelleFen.Data.OpenConnection(m_tConnectionString)) {
					System.Data.SqlClient.SqlTransaction oTran = oConn.BeginTransaction();
					try {
						Save(oTran);
						oTran.Commit();
					}
					catch {
						try {oTran.Rollback();} catch {}
						throw;
					}
				}
			}
			catch {
				// Any failure, including one while opening the connection, sets
				// EncounteredErrorDuringSave before rethrowing; Init clears the flag again.
				EncounteredErrorDuringSave = true;
				throw;
			}
			// Reached only after a commit, so keys and row states are accepted only for stored
			// data; the method returns true or throws.
			AcceptChanges();
			result = true;
			return result;
		}

		public void Save(System.Data.SqlClient.SqlTransaction transaction) {
			// Ends the cell edit in progress so that its value is part of the changes gathered
			// below.
			EndCurrentEdit();
			System.Data.DataRow[] rows;

			rows = GetChanges(System.Data.DataViewRowState.ModifiedCurrent);
			if (rows.Length > 0) {
				Changed = true;
				foreach (System.Data.DataRow row in rows) {
					BenefitPremium item = GetObjectFromColumnValues(row);
					item.Update(transaction, (int)row[0]);
				}
			}

			rows = GetChanges(System.Data.DataViewRowState.Deleted);
			if (rows.Length > 0) {
				Changed = true;
				foreach (System.Data.DataRow row in rows) {
					// A deleted row's current values cannot be read, so its PremiumID comes from
					// the Original version.
					BenefitPremiums.Delete(transaction, (int)row[0, System.Data.DataRowVersion.Original]);
				}
			}

			// Cleared first so that keys from an earlier attempt whose transaction failed are
			// never written into rows. A caller passing its own transaction must call
			// AcceptChanges after committing.
			m_oKeysForNewlySavedRows.Clear();
			rows = GetChanges(System.Data.DataViewRowState.Added);
			if (rows.Length > 0) {
				Changed = true;
				foreach (System.Data.DataRow row in rows) {
					BenefitPremium item = GetObjectFromColumnValues(row);
					int key = item.Insert(transaction, m_iBenefitID);
					m_oKeysForNewlySavedRows.Add(key, row);
				}
			}
		}
		public void AcceptChanges() {
			System.Data.DataRow row;
			foreach (int key in m_oKeysForNewlySavedRows.Keys) {
				row = (System.Data.DataRow)m_oKeysForNewlySavedRows[key];
				// The key is written before base.AcceptChanges, so the row is accepted with its
				// database ID; if Insert returned 57, PremiumID becomes 57.
				row[0] = key;
			}
			m_oKeysForNewlySavedRows.Clear();

			base.AcceptChanges();
			// Lets the next edit raise RaisedDirty again.
			this.Dirty = false;
		}
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// Controls
			//
            Controls.AddRange(new System.Windows.Forms.Control[] { this.btnDelete,
																this.btnAdd,
																this.pnlHost});
			// 
			// ctlBenefitPremiums
			//
			this.Name = "ctlBenefitPremiums";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
