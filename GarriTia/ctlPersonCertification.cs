/*
 * Edits one person's certification and immunization records in a grid whose table has an ItemID
 * key column followed by six data columns. Requery loads the certification choices and the
 * person's rows, then resets Dirty. Edits, deletions and row validation all go through
 * MaybeRaiseDirty, which raises DirtyRaised once until the flag is cleared again. Save writes
 * deletions, updates and inserts inside one transaction, and AcceptChanges then copies the keys
 * returned by the inserts into the new rows. Init must run first, because every database call and
 * the certifications dialog use the Global it stores.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace GarriTia
{
	public class ctlPersonCertification : PrisaTia.ctlAxGridX
	{
		public bool Changed;
		private QuaroTo.Global	m_oGlobal;

		private System.Windows.Forms.Button btnCertifications;

		/// <summary>
		/// Set when Save fails and cleared again by Requery.
		/// </summary>
		public bool EncounteredErrorDuringSave;
		PrisaTia.DataGridComboColumnStyle m_oCertificationIDColumnStyle;

		public event EventHandler DirtyRaised;

		// See note in ~/docs/PersonID.txt.
		public NullableInt PersonID
		{
			get
			{
				return m_oPersonID;
			}
		}
		private NullableInt m_oPersonID = new NullableInt();
		/// <summary>
		/// Maps each key returned by Insert to the added row it came from; Save(transaction) fills
		/// it and AcceptChanges empties it.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();

		/// <summary>
		/// True once any edit has been seen since the last Requery or AcceptChanges; while it is
		/// true, MaybeRaiseDirty raises no further events.
		/// </summary>
		public bool Dirty;

		private System.ComponentModel.IContainer components = null;

		public ctlPersonCertification()
		{
			InitializeComponent();

			AlternatingBackColor			= Color.LavenderBlush;

			// Column order fixes the indexes used everywhere else: 0 ItemID, 1 certification, 2
			// Completed, 3 Verified, 4 Renewed, 5 Expires, 6 Comments. ItemID gets no column
			// style, so the certification combo is ColumnStyles[0].
			Columns.Add("ItemID"			, typeof(int));

			m_oCertificationIDColumnStyle	= new PrisaTia.DataGridComboColumnStyle("Certification/Immunization");
			m_oCertificationIDColumnStyle.NullText	= "<Not Specified>";
			// New rows start with DBNull here, which ValidateRow rejects until a certification is
			// picked; the other columns default to today, false, empty NullableDate values and an
			// empty string.
			AddColumnAndStyle(m_oCertificationIDColumnStyle, typeof(int), true, DBNull.Value);
			m_oCertificationIDColumnStyle.BeganEdit += new EventHandler(MaybeRaiseDirty);

			PrisaTia.DataGridDateTimeColumnStyle dgcsDateTime;
			PrisaTia.DataGridCheckBoxColumnStyle dgcsCheckBox;
			PrisaTia.DataGridTextBoxColumnStyle dgcsTextBox;

			dgcsDateTime	= new PrisaTia.DataGridDateTimeColumnStyle("Completed",false);
			AddColumnAndStyle(dgcsDateTime	, typeof(DateTime)	, false, System.DateTime.Today);
			dgcsDateTime.BeganEdit += new EventHandler(MaybeRaiseDirty);

			dgcsCheckBox	= new PrisaTia.DataGridCheckBoxColumnStyle("Verified");
			AddColumnAndStyle(dgcsCheckBox	, typeof(bool)	, false, false);
			dgcsCheckBox.BeganEdit += new EventHandler(MaybeRaiseDirty);

			dgcsDateTime	= new PrisaTia.DataGridDateTimeColumnStyle("Renewed",true);
			dgcsDateTime.NullText = "<Not Specified>";
			AddColumnAndStyle(dgcsDateTime	, typeof(WelleFen.NullableDate), true, new WelleFen.NullableDate());
			dgcsDateTime.BeganEdit += new EventHandler(MaybeRaiseDirty);

			dgcsDateTime	= new PrisaTia.DataGridDateTimeColumnStyle("Expires",true);
			dgcsDateTime.NullText = "<Not Specified>";
			AddColumnAndStyle(dgcsDateTime	, typeof(WelleFen.NullableDate), true, new WelleFen.NullableDate());
			dgcsDateTime.BeganEdit += new EventHandler(MaybeRaiseDirty);

			dgcsTextBox		= new PrisaTia.DataGridTextBoxColumnStyle("Comments");
			AddColumnAndStyle(dgcsTextBox	, typeof(string)	, false, "");
			dgcsTextBox.BeganEdit += new EventHandler(MaybeRaiseDirty);

			// A deletion fires no BeganEdit, so it is caught here to mark the grid dirty.
			Table.RowDeleted		+= new DataRowChangeEventHandler(MaybeRaiseDirty2);
		}

		/// <summary>
		/// Runs on RowChanging, so throwing stops an added or changed row from being committed
		/// without a certification; the proposed version is checked because the current one still
		/// holds the old value. Only rows that pass, and other actions such as deletes, reach
		/// MaybeRaiseDirty.
		/// </summary>
		private void ValidateRow(object sender, DataRowChangeEventArgs e)
		{
			if ( (e.Action == DataRowAction.Add) || 
				(e.Action == DataRowAction.Change) )
			{
				if (DBNull.Value.Equals(e.Row[1, DataRowVersion.Proposed]) )
				{
					throw new FriendlyException("You must select a certification.");
				}
			}

			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty2(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		/// <summary>
		/// Subscribers are notified before Dirty is set, so a handler that reads Dirty still sees
		/// false.
		/// </summary>
		private void MaybeRaiseDirty()
		{
			if ( Dirty == false )
			{
				if (DirtyRaised != null)
				{
					DirtyRaised(this, new EventArgs());
				}

				Dirty = true;
			}
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;

			// Keeps the combo list current when the certification list changes; Dispose removes
			// this subscription.
			global.Syncs.CertificationSync.Subscribe(new VoidDelegate(RequeryCombo));
		}

		private void RequeryCombo()
		{
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				RequeryCombo(openConnection);
			}
		}

		private void RequeryCombo(SqlConnection openConnection)
		{
			IListItem[]	alItems;
			alItems = WellaRia.Certifications.ListAsListItem(openConnection);

			PrisaTia.DataGridComboColumnStyle column;
			column = (PrisaTia.DataGridComboColumnStyle)ColumnStyles[0];
			column.Clear();

			// A fixed first entry comes before the database items.
			column.AddItem("<Unspecified>");
			foreach (IListItem item in alItems)
			{
				column.AddItem(item);
			}
		}

		public void Requery(int personID)
		{
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
			{
				Requery(openConnection, personID);
			}
		}

		public void Requery(SqlConnection openConnection, int personID)
		{
			// Without read permission nothing is loaded, but the person key and the flags below
			// are still reset.
			if ((m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Read) == WelleFen.ReadWriteCreateDeleteEnum.Read)
			{
				RequeryCombo(openConnection);
				WellaRia.PersonXCertificationSelect[]	alPersonCertifications
					= WellaRia.PersonXCertifications.List(openConnection, personID);

				// Validate whenever a row changes.
				Table.RowChanging -= new DataRowChangeEventHandler(ValidateRow);
				
				// ValidateRow is detached during the load so loaded rows are neither validated nor
				// counted as edits; removing it before adding it also keeps one subscription
				// across repeated calls.
				Unbind();

				foreach (WellaRia.PersonXCertificationSelect item in alPersonCertifications)
				{
					Table.Rows.Add(GetColumnValuesFromObject(item));
				}

				Bind();

				// Validate whenever a row changes.
				Table.RowChanging += new DataRowChangeEventHandler(ValidateRow);
			}

			EncounteredErrorDuringSave	= false;

			// See note in ~/docs/PersonID.txt.
			m_oPersonID.IsNull			= false;
			// Save inserts new rows under this ID.
			m_oPersonID.ID				= personID;

			Dirty						= false;
		}

		private object[] GetColumnValuesFromObject(WellaRia.PersonXCertificationX item)
		{
			object [] rowValues;
			rowValues	= new object[7];

			rowValues[0]				= item.PersonCertificationID;
			rowValues[1]				= item.CertificationID;
			rowValues[2]				= item.Completed;
			rowValues[3]				= item.Verified;
			rowValues[4]				= item.Renewed;
			rowValues[5]				= item.Expires;
			rowValues[6]				= item.Comments;

			return rowValues;
		}

		/// <summary>
		/// The casts rely on the column types set in the constructor; column 1 holds an int only
		/// because ValidateRow rejects DBNull there. ItemID is not copied, since Update takes it
		/// separately.
		/// </summary>
		private WellaRia.PersonXCertification GetObjectFromColumnValues(DataRow row)
		{
			WellaRia.PersonXCertification obj;

			obj				= new WellaRia.PersonXCertification();
			obj.CertificationID		= (int)row[1];
			obj.Completed			= (DateTime)row[2];
			obj.Verified			= (bool)row[3];
			obj.Renewed				= (NullableDate)row[4];
			obj.Expires				= (NullableDate)row[5];
			obj.Comments			= (string)row[6];

			return obj;
		}

		public bool Save()
		{
			// Any failure is rethrown, so the method either returns true or throws.
			bool wasSaveSuccessful	= false;

			try
			{
				using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				{
					SqlTransaction	transaction;
					transaction		= openConnection.BeginTransaction();
					try
					{
						Save(transaction);
						transaction.Commit();
					}
					catch
					{
						// A rollback error is swallowed so the original exception is the one
						// rethrown.
						try { transaction.Rollback();} catch {}
						throw;
					}
				}
			}
			catch
			{
				EncounteredErrorDuringSave	= true;
				throw;
			}

			// Keys are copied and changes accepted only after the commit, so a failed save leaves
			// the row states in place for another attempt.
			AcceptChanges();

			wasSaveSuccessful	= true;

			return wasSaveSuccessful;
		}

		public void Save(SqlTransaction transaction)
		{
			// Pending grid edits are pushed into the table first so they show up in the selections
			// below.
			EndCurrentEdit();

			// Get rows that have been deleted.
			DataRow [] arRows;
			arRows		= Table.Select("", "", DataViewRowState.Deleted);
			int	currentID;
			if (arRows != null)
			{
				foreach (DataRow row in arRows)
				{
					// Deleted rows expose only their original values, so the key is read from that
					// version.
					currentID	= (int)row[0,DataRowVersion.Original];
					WellaRia.PersonXCertifications.Delete(transaction, currentID);
				}
			}

			// Get rows that have been edited.
			arRows		= Table.Select("", "", DataViewRowState.ModifiedCurrent);
			WellaRia.PersonXCertification itemToUpdate;
			if (arRows != null)
			{
				foreach (DataRow row in arRows)
				{
					itemToUpdate	= GetObjectFromColumnValues(row);
					itemToUpdate.Update(transaction, (int)row[0]);
				}
			}

			// Get rows that have been added.
			m_oKeysForNewlySavedRows.Clear();
			arRows		= Table.Select("", "", DataViewRowState.Added);
			WellaRia.PersonXCertification	itemToInsert;
			int increationID;
			if (arRows != null)
			{
				foreach (DataRow row in arRows)
				{
					itemToInsert	= GetObjectFromColumnValues(row);
					// See note in ~/docs/PersonID.txt.
					increationID		= itemToInsert.Insert(transaction,m_oPersonID.ID );

					// The key is not written into the row yet, because the transaction may still
					// roll back; AcceptChanges writes it after the commit. Hashtable.Add throws if
					// the same key comes back twice.
					m_oKeysForNewlySavedRows.Add( increationID, row);
				}
			}
		}
		/// <summary>
		/// Writes each saved row's new key into ItemID before base.AcceptChanges, so later edits
		/// and deletes of that row use the database key.
		/// </summary>
		public void AcceptChanges()
		{
			DataRow row;
			foreach(object id in m_oKeysForNewlySavedRows.Keys)
			{
				row			= (DataRow)m_oKeysForNewlySavedRows[id];
				row[0]		= (int)id;
			}
			m_oKeysForNewlySavedRows.Clear();

			base.AcceptChanges();
			Dirty	= false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Init may never have run, so the sync is only left when a Global was stored.
				if (m_oGlobal != null)
					m_oGlobal.Syncs.CertificationSync.Unsubscribe(new VoidDelegate(RequeryCombo));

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
			this.btnCertifications	= new System.Windows.Forms.Button();
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ( (System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right) ) ) ;
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			// 
			// btnCertifications
			// 
			this.btnCertifications.Anchor = ( (System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) ) ;
			this.btnCertifications.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCertifications.Location = new System.Drawing.Point(352, 272);
			this.btnCertifications.Name = "btnCertifications";
			this.btnCertifications.Size = new System.Drawing.Size(96, 24);
			this.btnCertifications.TabIndex = 10;
			this.btnCertifications.Text = "&Certifications...";
			this.btnCertifications.Click += new System.EventHandler(this.btnCertifications_Click);
			// 
			// ctlPersonCertification
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost,
																		  this.btnCertifications});
			this.Name = "ctlPersonCertification";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnCertifications_Click(object sender, System.EventArgs e)
		{
			// Uses the Global stored by Init; the dialog is disposed when it closes.
			using (frmCertifications frm = new frmCertifications()) 
			{
				frm.ShowDialog(this, m_oGlobal);
			}
		}
	}
}
