/*
 * Shows and edits the tests recorded for one person as grid rows, each holding a key, a test
 * picked from a combo, the date taken and a score. Requery fills the combo from the test list and
 * loads the person's rows, with the row validator detached while loading. After that, the first
 * edit raises DirtyRaised once. Save writes deletes, then edits, then inserts in one transaction
 * and holds each new key beside its row. AcceptChanges then writes those keys into column 0. Init
 * must run first, since it supplies the connection source and subscribes RequeryCombo to TestSync.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace GarriTia
{
	public class ctlPersonTest : PrisaTia.ctlAxGridX
	{
		private System.Windows.Forms.Button btnTests;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Requery sets this, and Save uses it as the owner of every row it inserts.
		/// </summary>
		public NullableInt PersonID = new WelleFen.NullableInt();
		public event System.EventHandler DirtyRaised;
		public bool Changed = false;
		public bool Dirty = false;
		
		/// <summary>
		/// Maps each key returned by Insert to the DataRow that produced it. Save(transaction)
		/// fills it and AcceptChanges empties it.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable ();
		private QuaroTo.Global m_oGlobal;

		/// <summary>
		/// Set when Save throws and cleared only by Requery.
		/// </summary>
		public bool EncounteredErrorDuringSave = false;
		
		public void Init (QuaroTo.Global global)
		{
			m_oGlobal = global;
			m_oGlobal.Syncs.TestSync.Subscribe (new WelleFen.VoidDelegate(RequeryCombo));
		}

		private void MaybeRaiseDirty (object sender, System.Data.DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty ();
		}
		
		private void MaybeRaiseDirty (object sender, System.EventArgs e)
		{
			MaybeRaiseDirty ();
		}
		
		private void MaybeRaiseDirty ()
		{
			// Only the first change after a load or accept raises DirtyRaised. Later changes find
			// Dirty already true and do nothing.
			if (Dirty == false)
			{
				// We've just changed to dirty.  Raise the event.
				if (this.DirtyRaised != null)
				{
					this.DirtyRaised (this, new System.EventArgs());
				}
				Dirty = true;
			}
		}

		public void Requery (int personID)
		{
			using (SqlConnection openConnection = m_oGlobal.OpenConnection ())
			{
				Requery (openConnection, personID);
			}
		}

		public void Requery (SqlConnection openConnection, int personID)
		{
			// Without the read bit the table is left untouched, but the flags and PersonID below
			// are still reset.
			if ((m_iPermission & WelleFen.ReadWriteCreateDeleteEnum.Read) > 0)
			{
				RequeryCombo (openConnection);
				
				PersonXTest[] rows = PersonXTests.List (openConnection, personID);

				// Detached so rows added during the load are neither validated nor counted as
				// edits; it is reattached after Bind.
				base.Table.RowChanging -= new System.Data.DataRowChangeEventHandler (this.ValidateRow);
				base.Unbind ();
				foreach (PersonXTestX item in rows)
				{
					base.Table.Rows.Add (GetColumnValuesFromObject (item));
				}
				base.Bind ();
				base.Table.RowChanging += new System.Data.DataRowChangeEventHandler (this.ValidateRow);
			}

			EncounteredErrorDuringSave = false;
			Dirty = false;
			PersonID.ID = personID;
		}

		private void RequeryCombo ()
		{
			using (SqlConnection openConnection = m_oGlobal.OpenConnection ())
			{
				RequeryCombo (openConnection);
			}
		}

		private void RequeryCombo (SqlConnection openConnection)
		{
			IListItem[] items = WellaRia.Tests.List (openConnection);

			// Style 0 is the Test combo, the first style added in the constructor; the ItemID
			// column was added without a style.
			PrisaTia.DataGridComboColumnStyle cb = (PrisaTia.DataGridComboColumnStyle) base.ColumnStyles [0];
				
			cb.Clear ();
			// This placeholder comes first and matches the combo's NullText.
			cb.AddItem ("<Not Specified>");
			foreach (IListItem item in items)
			{
				cb.AddItem (item);
			}
				
		}
		
		private void ValidateRow (object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Add || e.Action == DataRowAction.Change)
			{
				// Checks the proposed value so an edit that leaves Test empty is refused; the
				// exception stops the change from being applied.
				if (System.DBNull.Value.Equals (e.Row [1, DataRowVersion.Proposed]))
				{
					throw new FriendlyException ("You must select a Test.");
				}
			}
			MaybeRaiseDirty ();
		}

		private object [] GetColumnValuesFromObject (PersonXTestX item)
		{
			// The order must match the column order built in the constructor: ItemID, Test, Date,
			// Score.
			object [] ret = new object[4];
			
			ret [0] = item.ItemID;
			ret [1] = item.TestID;
			ret [2] = item.Taken;
			ret [3] = item.Score;

			return ret;
		}
		
		private PersonXTest GetObjectFromColumnValues (System.Data.DataRow row)
		{
			PersonXTest ret = new PersonXTest ();
			
			// ItemID is not copied here. Update receives the key separately, and Insert returns a
			// new one.
			ret.TestID = (int) row [1];
			ret.Taken = (System.DateTime) row [2];
			ret.Score = (string) row [3];


			return ret;
		}
		
		
		public bool Save ()
		{
			bool ret = false;

			try
			{
				using (SqlConnection openConnection = m_oGlobal.OpenConnection ())
				{
					SqlTransaction transaction = openConnection.BeginTransaction ();
					try
					{
						Save (transaction);
						transaction.Commit ();
					}
					catch
					{
						// Rollback errors are swallowed so the exception rethrown below is the
						// original failure.
						try
						{
							transaction.Rollback ();
						}
						catch
						{
						}

						throw;
					}
				}
			}
			catch
			{
				EncounteredErrorDuringSave = true;
				throw;
			}

			// Reached only after a commit, so keys are written into rows only once the inserts are
			// durable.
			AcceptChanges ();
			ret = true;

			return ret;
		}
		
		public void Save (SqlTransaction transaction)
		{
			DataRow [] rows;
			int itemID;

			rows = base.Table.Select ("", "", DataViewRowState.Deleted);

			if (rows != null)
			{
				foreach (DataRow row in rows)
				{
					// Deleted rows expose only their Original version, so the key is read from it.
					itemID = (int) row [0, DataRowVersion.Original];

					PersonXTests.Delete (transaction, itemID);
				}
			}

			rows = base.Table.Select ("", "", DataViewRowState.ModifiedCurrent);

			if (rows != null)
			{
				PersonXTest obj;
				foreach (DataRow row in rows)
				{
					obj = GetObjectFromColumnValues (row);
					obj.Update (transaction, (int) row [0]);
				}
			}

			//Now deal with the newly inserted rows.
			// We need to get the new keys, and go back and insert
			// those values into the correct row(s) in the table.
			// Otherwise if ANYTHING requeries the table, we'll lose
			// these keys and then subsequent updates/inserts will
			// break.
			m_oKeysForNewlySavedRows.Clear ();

			rows = base.Table.Select ("", "", DataViewRowState.Added);

			if (rows != null)
			{
				PersonXTest obj;
				int newKey;
			
				foreach (DataRow row in rows)
				{
					obj = GetObjectFromColumnValues (row);
					// Each insert is owned by PersonID.ID, so Requery must have run for the right
					// person first.
					newKey = obj.Insert (transaction, PersonID.ID);
					// The row's key column stays unset until AcceptChanges; if the transaction
					// fails, the rows are left as they were.
					m_oKeysForNewlySavedRows.Add (newKey, row);
				}
			}
		}
		
		public void AcceptChanges ()
		{
			// Finish the "mini" inserts starts in Save ()
			DataRow row;
			foreach (int intKey in m_oKeysForNewlySavedRows.Keys)
			{
				row = (DataRow) m_oKeysForNewlySavedRows [intKey];
				// For example, if Insert returned 57, the row gets 57 in column 0, so the next
				// Save updates row 57 instead of inserting it again.
				row [0] = intKey;
			}
			m_oKeysForNewlySavedRows.Clear ();

			base.AcceptChanges ();
			Dirty = false;
		}


		public ctlPersonTest()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			base.Columns.Add ("ItemID", typeof (int));

			PrisaTia.DataGridComboColumnStyle cbCategories = new PrisaTia.DataGridComboColumnStyle ("Test");
			cbCategories.NullText = "<Not Specified>";
			base.AddColumnAndStyle (cbCategories, typeof (int), true);
			// BeganEdit marks the control dirty as soon as editing starts, before any value is
			// committed.
			cbCategories.BeganEdit += new EventHandler (MaybeRaiseDirty);

			PrisaTia.DataGridDateTimeColumnStyle dtTaken = new PrisaTia.DataGridDateTimeColumnStyle ("Date", false);
			dtTaken.Alignment = HorizontalAlignment.Right;
			base.AddColumnAndStyle (dtTaken, typeof (DateTime), false, DateTime.Today);
			dtTaken.BeganEdit += new EventHandler (MaybeRaiseDirty);

			PrisaTia.DataGridTextBoxColumnStyle txtScore = new PrisaTia.DataGridTextBoxColumnStyle ("Score");
			DataColumn c = base.AddColumnAndStyle (txtScore, typeof (string), false, "");
			c.MaxLength = 50;
			txtScore.BeganEdit += new EventHandler (MaybeRaiseDirty);

			// Removing a row does not reach ValidateRow's add or change checks, so deletions mark
			// the control dirty here.
			base.Table.RowDeleted += new DataRowChangeEventHandler (this.MaybeRaiseDirty);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (m_oGlobal != null)
				{
					// A new delegate for the same method as in Init is passed to undo that
					// subscription.
					m_oGlobal.Syncs.TestSync.Unsubscribe (new WelleFen.VoidDelegate(RequeryCombo));
				}
				
				if(components != null)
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
			this.btnTests = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.pnlHost.SuspendLayout();
			this.pnlReadOnly.SuspendLayout();
			this.pnlGridROContainer.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(400, 48);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(400, 16);
			// 
			// dataGrid1
			// 
			this.dataGrid1.AccessibleName = "DataGrid";
			this.dataGrid1.AccessibleRole = System.Windows.Forms.AccessibleRole.Table;
			this.dataGrid1.Size = new System.Drawing.Size(392, 312);
			// 
			// lblTitle
			// 
			this.lblTitle.Size = new System.Drawing.Size(392, 16);
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.pnlHost.Size = new System.Drawing.Size(392, 328);
			// 
			// pnlReadOnly
			// 
			this.pnlReadOnly.Size = new System.Drawing.Size(392, 312);
			// 
			// pnlGridROContainer
			// 
			this.pnlGridROContainer.Size = new System.Drawing.Size(392, 312);
			// 
			// btnTests
			// 
			this.btnTests.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnTests.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnTests.Location = new System.Drawing.Point(352, 272);
			this.btnTests.Name = "btnTests";
			this.btnTests.Size = new System.Drawing.Size(96, 24);
			this.btnTests.TabIndex = 12;
			this.btnTests.Text = "&Tests...";
			this.btnTests.Click += new System.EventHandler(this.btnTests_Click);
			// 
			// ctlPersonTest
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.pnlHost});
			this.Name = "ctlPersonTest";
			this.Size = new System.Drawing.Size(496, 328);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.pnlHost.ResumeLayout(false);
			this.pnlReadOnly.ResumeLayout(false);
			this.pnlGridROContainer.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void btnTests_Click(object sender, System.EventArgs e)
		{
			using (frmTests frm = new frmTests ())
			{
				frm.ShowDialog (this, this.m_oGlobal);
			}

		}

	}
}
