/*
 * Edits the matching tiers of one TDRP benefit as a grid of up-to and rate percentages, and saves
 * them as deletes, updates and inserts. Column 0 holds each tier's database key: loaded rows carry
 * it, while new rows receive it only in AcceptChanges. Init supplies the closed connection,
 * Requery loads a benefit's tiers and clears Dirty, and edits or row deletions raise DirtyRaised
 * once. Save runs inside the caller's transaction and records new keys, which AcceptChanges writes
 * into the rows before accepting them.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.ComponentModel;
using PrisaTia;
using BOA = WelleFen;
using WellaRia;

namespace CalviNo
{
	/// <summary>
	/// Summary description for ctlBenefitTDRPMatching.
	/// </summary>
	public class ctlBenefitTDRPMatching : ctlAxGridX
	{
		public bool Changed = false;
		public bool EncounteredErrorDuringSave = false;
		
		private SqlConnection m_oConnection;
		
		/// <summary>
		/// Maps each key returned by Insert to the row it came from; Save fills it and
		/// AcceptChanges empties it.
		/// </summary>
		Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		
		BOA.NullableID m_oBenefitID = new BOA.NullableID();
		
		public int SelectedIndex = 0;
		
		public event System.EventHandler DirtyRaised;
		
		public bool Dirty;
		
		public BOA.NullableID BenefitID
		{
			get
			{
				return m_oBenefitID;
			}
		}
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ctlBenefitTDRPMatching()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            AlternatingBackColor = System.Drawing.Color.LavenderBlush;
			EventHandler dirtier = new EventHandler(MaybeRaiseDirty);
			// The key column is added without a column style.
			this.Columns.Add("BenefitTDRPMatching", typeof(int));
			DataGridNUDColumnStyle maximum = new DataGridNUDColumnStyle("Up to (%)");
			maximum.DecimalPlaces = 2;
			// Both percentage columns reject negatives, keep two decimal places and default to 0.
			maximum.Minimum = 0;
			this.AddColumnAndStyle(maximum, typeof(decimal), false, 0);
			maximum.BeganEdit += dirtier;
			DataGridNUDColumnStyle rate = new DataGridNUDColumnStyle("Rate (%)");
			rate.DecimalPlaces = 2;
			rate.Minimum = 0;
			this.AddColumnAndStyle(rate, typeof(decimal), false, 0);
			rate.BeganEdit += dirtier;
			// Row deletion does not pass through BeganEdit, so RowDeleted is hooked separately to
			// mark the grid dirty.
			this.Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
		}

        public void Init(SqlConnection closedConnection)
        {
            m_oConnection = closedConnection;
        }
        
        private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
        {
        	MaybeRaiseDirty();
        }
        	
        private void MaybeRaiseDirty(object sender, System.EventArgs e)
        {
        	MaybeRaiseDirty();
        }
        	
        private void MaybeRaiseDirty()
        {
        	if (!Dirty)
        	{
				if (DirtyRaised != null) DirtyRaised(this, new EventArgs());

				Dirty = true;
        	}
        }

		/// <summary>
		/// Rebinds the rows already in the table without reading the database, then resets the
		/// error flag and Dirty.
		/// </summary>
		public void Requery()
		{	    
			this.Unbind();

			this.Bind();
			
			this.EncounteredErrorDuringSave = false;

			this.Dirty = false;
		}

		/// <summary>
		/// Opens the stored connection only for the load and closes it even if the load throws.
		/// </summary>
		public void Requery( int benefitID )
		{
			m_oConnection.Open();

			try
			{
				this.Requery(m_oConnection, benefitID);
			}
			finally
			{
				m_oConnection.Close();
			}
		}

        public void Requery(SqlConnection openConnection, int benefitID)
        {            
			BenefitID.IsNull = false;
			BenefitID.ID = benefitID;

			BenefitTDRPMatchingSelect[] list = BenefitsTDRPMatching.List(openConnection, benefitID);

			this.Unbind();

			foreach (BenefitTDRPMatchingSelect item in list)
			{
				this.Table.Rows.Add(this.GetColumnValuesFromObject(item));
			}

			this.Bind();
			
			this.EncounteredErrorDuringSave = false;

			m_oBenefitID.IsNull = false;
			m_oBenefitID.ID = benefitID;

			this.Dirty = false;
        }

		private object[] GetColumnValuesFromObject( BenefitTDRPMatchingX item )
		{
			object[] itemArray = new Object[3];

			itemArray[0] = item.MatchingID;
			itemArray[1] = item.Maximum;
			itemArray[2] = item.Rate;

			return itemArray;
		}

		/// <summary>
		/// Copies only the two percentages; the key goes to Update and the benefit ID goes to
		/// Insert as separate arguments.
		/// </summary>
		private BenefitTDRPMatching GetObjectFromColumnValues(DataRow row)
		{
			BenefitTDRPMatching item = new BenefitTDRPMatching();
			
			item.Maximum = (decimal) row[1];
			item.Rate = (decimal) row[2];
			
			return item;
		}

		/// <summary>
		/// Deletes run first, then updates of modified rows, then inserts of added rows under
		/// benefitID. Each set comes from row states, so rows unchanged since the last accept are
		/// skipped.
		/// </summary>
		public void Save( SqlTransaction transaction, int benefitID )
		{
			this.EndCurrentEdit();

			// Deleted rows expose only their Original version, which is why the key below is read
			// with DataRowVersion.Original.
			DataRow[] args = Table.Select("", "", DataViewRowState.Deleted);

			if (args != null)
			{
				// Unlike Benefit Profiles, we don't check "WritePermission", since the
				// ctlBenefits control controls write permissions for this entire grid,
				// in a sense.
				
				foreach (DataRow row in args)
				{
					// Removes *all* rows from the db, regardless of their changed state
					// in our table, that have this BenefitTDRPMatchingID.

					int itemID = (int) row[0, DataRowVersion.Original];

					WellaRia.BenefitsTDRPMatching.Delete(transaction, itemID);
				}
			}

			args = Table.Select("", "", DataViewRowState.ModifiedCurrent);

			if (args != null)
			{
				WellaRia.BenefitTDRPMatching item;

				foreach (DataRow row in args)
				{
					item = this.GetObjectFromColumnValues(row);
					// Column 0 holds the key loaded with the row, so the update targets that tier.
					item.Update(transaction, (int) row[0]);
				}
			}

			// Cleared so that AcceptChanges writes back only the inserts from this save.
			m_oKeysForNewlySavedRows.Clear();

			args = Table.Select("", "", DataViewRowState.Added);
			
			if (args != null)
			{
				WellaRia.BenefitTDRPMatching item;
				int matchingID;

				foreach (DataRow row in args)
				{
					item = GetObjectFromColumnValues(row);
					// Insert returns the new key. For example, a row inserted as 42 is kept under
					// 42 until AcceptChanges writes 42 into its column 0.
					matchingID = item.Insert(transaction, benefitID);
					
					m_oKeysForNewlySavedRows.Add(matchingID, row);
				}
			}
		}
		
		/// <summary>
		/// Call only after the transaction that ran Save has committed, because the stored keys
		/// come from its inserts. Keys are written before base.AcceptChanges so that this write is
		/// accepted too and the rows end up unchanged; later edits then update by those keys.
		/// </summary>
		public void AcceptChanges()
		{
			foreach (int key in m_oKeysForNewlySavedRows.Keys)
			{
				DataRow row = (DataRow) m_oKeysForNewlySavedRows[key];
				row[0] = key;
			}
			
			this.m_oKeysForNewlySavedRows.Clear();

			base.AcceptChanges ();
			
			this.Dirty = false;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
