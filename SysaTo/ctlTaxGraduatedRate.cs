/*
 * Edits the rate brackets of one graduated tax in a data grid. Each row holds a hidden item ID, a
 * maximum that may be null, and a rate. Requery loads the rows for a tax and status through the
 * closed connection given to Init, then clears the dirty and error flags. Edits and row deletions
 * raise DirtyRaised once per load or save. Save writes deletions, then updates, then inserts
 * through the caller's transaction, and the caller commits.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using WellaRia;
using PrisaTia;
using WelleFen;

namespace SysaTo
{
	/// <summary>
	/// Summary description for ctlTaxGraduatedRate.
	/// </summary>
	public class ctlTaxGraduatedRate : ctlAxGridX
	{
		/// <summary>
		/// Both Requery overloads clear this flag, and nothing in this file sets it.
		/// </summary>
		public bool EncounteredErrorDuringSave = false;
		SqlConnection m_oConnection;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public event EventHandler DirtyRaised;
		/// <summary>
		/// Maps each key returned by Insert to the row it was saved from. Every Save refills it,
		/// and Hashtable.Add throws if Insert returns the same key twice.
		/// </summary>
		Hashtable m_oKeysForNewlySavedRows = new Hashtable();
		public bool Dirty = false;

		public ctlTaxGraduatedRate()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			AlternatingBackColor = Color.LavenderBlush;
			// This column is added first, so the item ID is column 0, Maximum is column 1 and Rate
			// is column 2; the row conversions and Save index them by these numbers.
			Columns.Add("ItemID",typeof(int));
			EventHandler OnDirtyEvent = new EventHandler(MaybeRaiseDirty);
			// Deleting a row counts as a change, like beginning an edit in either column below.
			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
			PrisaTia.DataGridNUDColumnStyle NUDStyle3 = new PrisaTia.DataGridNUDColumnStyle("Maximum");
			NUDStyle3.ExpectNullableDecimals = true;
			NUDStyle3.DecimalPlaces = 2;
			NUDStyle3.Minimum = 0;
			NUDStyle3.ShowCheckBox = true;
			// The column is typed object so it can hold the NullableDecimal values that
			// GetColumnValuesFromObject builds.
			base.AddColumnAndStyle(NUDStyle3,typeof(object),true,new WelleFen.NullableDecimal());
			NUDStyle3.BeganEdit += OnDirtyEvent;
			PrisaTia.DataGridNUDColumnStyle NUDStyle2 = new PrisaTia.DataGridNUDColumnStyle("Rate");
			NUDStyle2.DecimalPlaces = 2;
			NUDStyle2.Minimum = 0;
			base.AddColumnAndStyle(NUDStyle2,typeof(decimal),false,0.00M);
			NUDStyle2.BeganEdit += OnDirtyEvent;
		}

		#region Span Dispose



		/// <summary> 
		/// Clean up any resources being used.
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
		#endregion
		#region Span Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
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
			// dataGrid1
			// 
			this.dataGrid1.Location = new System.Drawing.Point(0, 0);
			this.dataGrid1.Size = new System.Drawing.Size(344, 296);
			// 
			// lblTitle
			// 
			this.lblTitle.Text = "";
			// 
			// ctlTaxGraduatedRate
			// 
			this.Caption = "";
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnAdd,
																		  this.dataGrid1,
																		  this.lblTitle});
			this.Name = "ctlTaxGraduatedRate";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		public void Init( SqlConnection closedConnection )
		{
			m_oConnection = closedConnection;
		}
		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}
		private void MaybeRaiseDirty()
		{
			// Only the change from clean to dirty raises the event, so three edits in a row raise
			// it once, until Requery or Save clears Dirty.
			if (!Dirty)
			{
				if (DirtyRaised != null)
				{
					DirtyRaised(this, new EventArgs());
				}
				Dirty = true;
			}
		}

		/// <summary>
		/// Rebinds the rows already in the table without reading the database, then clears both
		/// flags.
		/// </summary>
		public void Requery()
		{
			Unbind();
			Bind();
			EncounteredErrorDuringSave = false;
			Dirty = false;
		}

		public void Requery( int taxID, int statusID)
		{
			m_oConnection.Open();
			TaxGraduatedRateSelect[] oItems;
			try
			{
				oItems = TaxesGraduatedRate.List( m_oConnection, taxID,statusID );
			}
			finally
			{
				m_oConnection.Close();
			}

			// Detach from the grid
			Unbind();

			// Add items
			foreach( TaxGraduatedRateSelect oItem in oItems )
			{
				Table.Rows.Add( GetColumnValuesFromObject( oItem ) );
			}

			// Reattach to the grid
			Bind();

			// Clear flags
			EncounteredErrorDuringSave = false;
			Dirty = false;
		}
		private object[] GetColumnValuesFromObject( TaxGraduatedRateX item )
		{
			object[] oColumnValues = new object[3];
			oColumnValues[0] = item.ItemID;
			// A maximum equal to Data.MaxMoney is shown as null, and GetObjectFromColumnValues
			// turns a null back into Data.MaxMoney, so the two map onto each other both ways.
			oColumnValues[1] = new NullableDecimal(item.Maximum==Data.MaxMoney,item.Maximum);
			oColumnValues[2] = item.Rate;
			return oColumnValues;
		}
		private TaxGraduatedRate GetObjectFromColumnValues( DataRow row )
		{
			// The item ID is not copied here: Update takes it from column 0, and Insert returns a
			// new one.
			TaxGraduatedRate oItem = new TaxGraduatedRateX();
			NullableDecimal oMaximum = new NullableDecimal(row[1]);
			oItem.Maximum = oMaximum.IsNull ? Data.MaxMoney : oMaximum.Decimal;
			oItem.Rate = (decimal)row[2];
			return oItem;
		}
		public void Save( SqlTransaction transaction, int taxID, int statusID )
		{
			// Commit any edits in progress
			this.EndCurrentEdit();

			// Delete any deleted rows
			DataRow[] rows = Table.Select("", "", DataViewRowState.Deleted );
			int itemID;
			if ( rows != null )
			{
				foreach( DataRow row in rows )
				{
					// Reading the current values of a deleted row throws, so the key comes from
					// the original version.
					itemID = (int)row[ 0, DataRowVersion.Original];
					TaxesGraduatedRate.Delete( transaction, itemID );
				}
			}
			
			// Commit updates
			rows = Table.Select("", "", DataViewRowState.ModifiedCurrent );
			if ( rows != null )
			{
				TaxGraduatedRate oTaxGraduatedRate;
				foreach( DataRow row in rows )
				{
					oTaxGraduatedRate = GetObjectFromColumnValues( row );
					oTaxGraduatedRate.Update( transaction, (int)row[ 0 ] );
				}
			}

			// Commit inserts
			m_oKeysForNewlySavedRows.Clear();
			rows = Table.Select("", "", DataViewRowState.Added );
			if ( rows != null )
			{
				TaxGraduatedRate oTaxGraduatedRate;
				int key;
				foreach( DataRow row in rows )
				{
					oTaxGraduatedRate = GetObjectFromColumnValues( row );
					// New rows take the tax and status IDs passed to Save, not values from the
					// row.
					key = oTaxGraduatedRate.Insert( transaction, taxID, statusID );
					m_oKeysForNewlySavedRows.Add( key, row );
				}
			}
		// Clearing Dirty lets the next edit raise DirtyRaised again.
		Dirty = false;
		}
	}
}
