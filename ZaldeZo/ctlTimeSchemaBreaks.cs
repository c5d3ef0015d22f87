using System;
using System.Data;
using System.Data.SqlClient;
using PrisaTia;
using WellaRia;

namespace ZaldeZo
{
	/// <summary>
	/// The breaks of one timecard schema: each row gives the shift start and length it applies to,
	/// and the start and length of the break. Rows are saved in the schema's transaction.
	/// </summary>
	public class ctlTimeSchemaBreaks : PrisaTia.ctlAxGridX
	{
		public bool Dirty = false;
		public event EventHandler DirtyRaised;
		private DataColumn m_oItemIDColumn;
		private DataColumn m_oStartColumn;
		private DataColumn m_oSecondsColumn;
		private DataColumn m_oBreakStartColumn;
		private DataColumn m_oBreakSecondsColumn;
		private System.ComponentModel.Container components = null;

		public ctlTimeSchemaBreaks()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Builds the columns once; later calls only clear the dirty flag.
		/// </summary>
		public void Init()
		{
			Dirty = false;
			if (m_oItemIDColumn != null)
				return;
			m_oItemIDColumn = Columns.Add("ItemID", typeof(int));
			m_oStartColumn = AddColumnAndStyle(new DataGridHoursColumnStyle("Shift Starts"), typeof(int), false, 0);
			m_oSecondsColumn = AddColumnAndStyle(new DataGridHoursColumnStyle("Worked Hours"), typeof(int), false, 0);
			m_oBreakStartColumn = AddColumnAndStyle(new DataGridHoursColumnStyle("Break Starts"), typeof(int), false, 0);
			m_oBreakSecondsColumn = AddColumnAndStyle(new DataGridHoursColumnStyle("Break Hours"), typeof(int), false, 0);
		}

		/// <summary>
		/// Null clears the grid, for a new schema.
		/// </summary>
		public void Requery(TimeSchemaBreakX[] breaks)
		{
			Unbind();
			Table.RowChanged -= new DataRowChangeEventHandler(MaybeRaiseDirty);
			Table.RowDeleted -= new DataRowChangeEventHandler(MaybeRaiseDirty);
			Rows.Clear();
			if (breaks != null)
			{
				foreach (TimeSchemaBreakX item in breaks)
					Rows.Add(new object[] { item.ItemID, item.Start, item.Seconds, item.BreakStart, item.BreakSeconds });
			}
			Bind();
			Table.RowChanged += new DataRowChangeEventHandler(MaybeRaiseDirty);
			Table.RowDeleted += new DataRowChangeEventHandler(MaybeRaiseDirty);
			Dirty = false;
		}

		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			if (!Dirty)
			{
				Dirty = true;
				if (DirtyRaised != null)
					DirtyRaised(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Deletes, then updates, then inserts; a new row's ID is written back so a later save
		/// updates it.
		/// </summary>
		public void Save(SqlTransaction transaction, int schemaID)
		{
			EndCurrentEdit();
			foreach (DataRow row in Table.Select("", "", DataViewRowState.Deleted))
			{
				object id = row[m_oItemIDColumn, DataRowVersion.Original];
				if (id != DBNull.Value)
					TimeSchemaBreaks.Delete(transaction, (int)id);
			}
			foreach (DataRow row in Table.Select("", "", DataViewRowState.ModifiedCurrent))
			{
				TimeSchemaBreakX item = GetItem(row, schemaID);
				item.ItemID = (int)row[m_oItemIDColumn];
				item.Update(transaction);
			}
			foreach (DataRow row in Table.Select("", "", DataViewRowState.Added))
				row[m_oItemIDColumn] = GetItem(row, schemaID).Insert(transaction);
		}

		public override void AcceptChanges()
		{
			base.AcceptChanges();
			Dirty = false;
		}

		private TimeSchemaBreakX GetItem(DataRow row, int schemaID)
		{
			TimeSchemaBreakX item = new TimeSchemaBreakX();
			item.SchemaID = schemaID;
			item.Start = (int)row[m_oStartColumn];
			item.Seconds = (int)row[m_oSecondsColumn];
			item.BreakStart = (int)row[m_oBreakStartColumn];
			item.BreakSeconds = (int)row[m_oBreakSecondsColumn];
			return item;
		}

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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			// 
			// ctlTimeSchemaBreaks
			// 
			this.Name = "ctlTimeSchemaBreaks";
			this.Size = new System.Drawing.Size(536, 304);
		}
		#endregion
	}
}
