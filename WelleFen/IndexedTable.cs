using System;
using System.Data;
using System.Collections;

namespace WelleFen
{
	public class IndexedTable
	{
		/// <summary>
		/// Each entry is an ArrayList of cell values in Columns order. The same ArrayList objects
		/// are held in Indexes, so appending through an index also updates Rows.
		/// </summary>
		public ArrayList Rows = new ArrayList();
		public DataColumnCollection Columns;
		/// <summary>
		/// Maps an index name to a Hashtable of int key to an ArrayList of rows sharing that key.
		/// </summary>
		public Hashtable Indexes = new Hashtable();

		public void LeftJoin(IDataReader reader, string existingIndex, string readerKeyColumn)
		{
			// the key column generically points to an existing index containing rows of existing columns.
			// we'll find the account for this row and add columns one by one.
			DataTable schema = new DataTable("Table1");

			// passing in the schema table disables reading of the rows
			Data.AddColumnsFromReaderToSchemaTable(reader,schema);

			Hashtable readerColumnOrdinalCache = new Hashtable();

			int keyColumnOrdinal;
			try
			{
				// Without the key column the join is skipped and the table is left unchanged.
				keyColumnOrdinal = reader.GetOrdinal(readerKeyColumn);
			}
			catch
			{
				// if the reader doesn't have this column - great.
				return;
			}

			while (reader.Read())
			{
				int readerKeyValue = reader.GetInt32(keyColumnOrdinal);

				// existing table may have multiple rows with same ID :( ( in case of poso account )
				Hashtable accountsToHaveColumnsAdded = (Hashtable)Indexes[existingIndex];
				if (accountsToHaveColumnsAdded.Contains(readerKeyValue))
				{
					ArrayList row = (ArrayList)accountsToHaveColumnsAdded[readerKeyValue];
					// Values are appended in schema column order, skipping the key, which is the
					// same order the columns are moved into Columns below. A reader key seen twice
					// appends its values twice.
					foreach(DataColumn column in schema.Columns)
					{
						if (column.Ordinal != keyColumnOrdinal)
						{
							// resolve column ordinal
							if (!readerColumnOrdinalCache.Contains(column.ColumnName))
							{ // resolve it if it wasn't resolved before
								readerColumnOrdinalCache[column.ColumnName] = reader.GetOrdinal(column.ColumnName);
							}
							// fetch the ordinal just added or found in the cache
							int columnOrdinal = (int)readerColumnOrdinalCache[column.ColumnName];

							// fetch value
							object columnValue = reader[columnOrdinal];

							// add it to the existing row (note, row is in fact a reference to an ArrayList, so we don't need to use Indexes[ Index ]
							// for *every* row + because we don't add new rows, we can take Rows[ i ] and use it to set the value of the i'th row as well.
							foreach(ArrayList arr in row)
							{
								arr.Add(columnValue);
							}
						}
						// else, we skip the ID because we don't want it added again :)
					}
				}
			}

			// read finished! we still have one phase to go. first, go over all columns in the reader,
			// and add them to main table (Columns). note, they are added by reference, not by copy
			foreach(DataColumn column in new ArrayList(schema.Columns))
			{
				if (column.Ordinal != keyColumnOrdinal)
				{
					// A DataColumn can belong to only one table, so it must leave schema before
					// Columns.Add accepts it.
					schema.Columns.Remove(column);
					Columns.Add(column);
				}
			}
			foreach (ArrayList row in this.Rows)
			{
				// Pads rows that had no match. For example, a 3-value row joined with 2 new
				// columns gets 2 DBNull values to reach 5.
				for (int i=row.Count;i<Columns.Count;i++)
				{
					row.Add(System.DBNull.Value);
				}
			}
			if (Rows.Count > 0 && ((ArrayList)Rows[0]).Count != Columns.Count)
			{
				// panic!
				throw new ApplicationException("Column count mismatch.");
			}

			// if you want unique only, it's also recommended to remove the index ( Indexes.Remove -DO NOT clear!!! The rows are reference copies! )
		}

		public void LeftJoin(DataTable table, string existingIndex, string readerKeyColumn)
		{
			// the key column generically points to an existing index containing rows of existing columns.
			// we'll find the account for this row and add columns one by one.

			Debug.AssertIfNull(existingIndex, "existingIndex");
			Debug.AssertIfNull(readerKeyColumn, "readerKeyColumn");

			DataColumn keyColumn = readerKeyColumn == null ? null : table.Columns[readerKeyColumn];
			if (keyColumn == null)
			{
				return;
			}

			LeftJoin(table, existingIndex, keyColumn.Ordinal);
		}

		public void LeftJoin(DataTable table, string existingIndex, int ordinal)
		{
			// An ordinal past the last column leaves the table unchanged.
			if (ordinal >= table.Columns.Count)
			{
				return;
			}
			DataColumn keyColumn = table.Columns[ordinal];

			foreach(DataRow row in table.Rows)
			{
				// The cell must hold a boxed int; DBNull or another numeric type throws
				// InvalidCastException.
				int readerKeyValue = (int)row[keyColumn];

				// existing table may have multiple rows with same ID :( ( in case of poso account )
				Hashtable accountsToHaveColumnsAdded = (Hashtable)Indexes[existingIndex];
				if (accountsToHaveColumnsAdded.Contains(readerKeyValue))
				{
					ArrayList indexRow = (ArrayList)accountsToHaveColumnsAdded[readerKeyValue];
					foreach(DataColumn column in table.Columns)
					{
						if (keyColumn != column)
						{
							// fetch value
							object columnValue = row[column];

							// add it to the existing row (note, row is in fact a reference to an ArrayList, so we don't need to use Indexes[ Index ]
							// for *every* row + because we don't add new rows, we can take Rows[ i ] and use it to set the value of the i'th row as well.
							foreach(ArrayList arr in indexRow)
							{
								arr.Add(columnValue);
							}
						}
						// else, we skip the ID because we don't want it added again :)
					}
				}
			}

			// read finished! we still have one phase to go. first, go over all columns in the reader,
			// and add them to main table (Columns). note, they are added by reference, not by copy
			foreach(DataColumn column in new ArrayList(table.Columns))
			{
				if (column != keyColumn)
				{
					// The source table loses every non-key column.
					table.Columns.Remove(column);
					Columns.Add(column);
				}
			}
			foreach (ArrayList row in this.Rows)
			{
				for (int i=row.Count;i<Columns.Count;i++)
				{
					row.Add(System.DBNull.Value);
				}
			}
			if (Rows.Count > 0 && ((ArrayList)Rows[0]).Count != Columns.Count)
			{
				// panic!
				throw new ApplicationException("Column count mismatch.");
			}

			// if you want unique only, it's also recommended to remove the index ( Indexes.Remove -DO NOT clear!!! The rows are reference copies! )
		}

		public DataTable ToDataTable()
		{
			DataTable table = new DataTable("Table1");
			ArrayList columns = new ArrayList(Columns);
			foreach(DataColumn column in columns)
			{
				// Columns ends up empty, so afterwards this IndexedTable has no columns of its
				// own.
				Columns.Remove(column);
                table.Columns.Add(column);
				// Each column must leave Columns and join the result, so the combined count stays
				// at the original total.
				if (columns.Count != Columns.Count + table.Columns.Count)
				{
					throw new ApplicationException("Error occurred while moving column " + column.ColumnName);
				}
			}
			foreach (ArrayList columnvalues in Rows)
			{
				// Row values are positional, so their order must match the column order.
				table.Rows.Add(columnvalues.ToArray());
			}
			return table;
		}
	}
}
