using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// Edits a simple code list (key and text) through the delegates given to Init: the list is
	/// read with the list delegate, a deleted row goes to the database at once, and Save writes
	/// edited and added rows in one transaction.
	/// </summary>
	public class ctlAxGridXList : ctlAxGridX
	{
		public bool Changed = false;

		private string m_tConnectionString;
		private SqlConnectionReturnIListItemsDelegate m_fnList;
		private SqlConnectionIntDelegate m_fnDelete;
		private SqlConnectionIntNullableIntDelegate m_fnDeleteReplace;
		private SqlConnectionIntReturnStringDelegate m_fnDeleteTest;
		private SqlTransactionIntStringDelegate m_fnUpdate;
		private SqlTransactionStringReturnIntDelegate m_fnInsert;
		private string m_tObjectName;

		public ctlAxGridXList()
		{
			InitializeComponent();
		}

		public void Init(string connectionString, string caption, Color color,
			SqlConnectionReturnIListItemsDelegate list, SqlConnectionIntDelegate delete,
			SqlTransactionIntStringDelegate update, SqlTransactionStringReturnIntDelegate insert)
		{
			m_fnDelete = delete;
			m_fnDeleteReplace = null;
			m_fnDeleteTest = null;
			MyInit(connectionString, caption, color, list, update, insert);
		}

		/// <summary>
		/// Here a row still in use is only deleted once the user moves its records to another row.
		/// </summary>
		public void Init(string connectionString, string caption, Color color,
			SqlConnectionReturnIListItemsDelegate list, SqlConnectionIntNullableIntDelegate delete,
			SqlTransactionIntStringDelegate update, SqlTransactionStringReturnIntDelegate insert,
			SqlConnectionIntReturnStringDelegate deleteTest)
		{
			m_fnDelete = null;
			m_fnDeleteReplace = delete;
			m_fnDeleteTest = deleteTest;
			MyInit(connectionString, caption, color, list, update, insert);
		}

		private void MyInit(string connectionString, string caption, Color color,
			SqlConnectionReturnIListItemsDelegate list,
			SqlTransactionIntStringDelegate update, SqlTransactionStringReturnIntDelegate insert)
		{
			m_tConnectionString = connectionString;
			m_fnList = list;
			m_fnUpdate = update;
			m_fnInsert = insert;
			m_tObjectName = caption == null || caption.Length == 0 ? "Name" : caption;

			Clear();
			this.AlternatingBackColor = color;
			this.Columns.Add("ID", typeof(int));
			DataGridTextBoxColumnStyle style = new DataGridTextBoxColumnStyle(m_tObjectName);
			style.SetLongWidth();
			DataColumn column = AddColumnAndStyle(style, typeof(string), false, "");
			column.MaxLength = 50;
			this.InterceptDeleteKey = new VoidDelegate(DeleteListRow);

			Requery();
		}

		public void Requery()
		{
			IListItem[] items;
			using (SqlConnection connection = new SqlConnection(m_tConnectionString))
			{
				connection.Open();
				items = m_fnList(connection);
			}
			Unbind();
			foreach (IListItem item in items)
			{
				this.Table.Rows.Add(new object[] { item.Key, item.Text });
			}
			Bind();
		}

		/// <summary>
		/// A row never saved is only dropped; a saved row is deleted in the database first, since
		/// it cannot wait for Save.
		/// </summary>
		private void DeleteListRow()
		{
			DataRow row = this.CurrentRow;
			if (row == null || (m_iPermission & ReadWriteCreateDeleteEnum.Delete) == 0)
			{
				return;
			}
			if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Detached)
			{
				row.Delete();
				return;
			}
			IListItem item = new ListItem((string)row[1, DataRowVersion.Original], (int)row[0]);
			if (m_fnDeleteReplace != null)
			{
				if (!ctlAxDetail.DeleteWithReplacement(this, m_tObjectName, item, m_tConnectionString, m_fnDeleteTest, m_fnDeleteReplace, m_fnList, null))
				{
					return;
				}
			}
			else
			{
				if (!StandardMsgs.ConfirmDelete(this, "\"" + item.Text + "\""))
				{
					return;
				}
				using (SqlConnection connection = new SqlConnection(m_tConnectionString))
				{
					connection.Open();
					m_fnDelete(connection, item.Key);
				}
			}
			this.Changed = true;
			row.Delete();
			row.AcceptChanges();
		}

		/// <summary>
		/// Writes edited and added rows; added rows take the keys the database gave them.
		/// </summary>
		public bool Save()
		{
			EndCurrentEdit();
			DataRow[] updated = GetChanges(DataViewRowState.ModifiedCurrent);
			DataRow[] added = GetChanges(DataViewRowState.Added);
			if (updated.Length == 0 && added.Length == 0)
			{
				return true;
			}
			using (SqlConnection connection = new SqlConnection(m_tConnectionString))
			{
				connection.Open();
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					foreach (DataRow row in updated)
					{
						m_fnUpdate(transaction, (int)row[0], (string)row[1]);
					}
					foreach (DataRow row in added)
					{
						row[0] = m_fnInsert(transaction, (string)row[1]);
					}
					transaction.Commit();
				}
				catch
				{
					try
					{
						transaction.Rollback();
					}
					catch
					{
					}
					throw;
				}
			}
			AcceptChanges();
			this.Changed = true;
			return true;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.Name = "ctlAxGridXList";
		}
		#endregion
	}
}
