using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// A DataGrid over a DataTable. Subclasses add columns with their styles, fill the table
	/// between Unbind and Bind, and read the changed rows back with GetChanges when they save.
	/// </summary>
	public class ctlAxGrid : System.Windows.Forms.UserControl
	{
		protected PrisaTia.ctlOverridenDataGrid dataGrid1;
		protected System.Windows.Forms.Label lblTitle;
		protected System.Windows.Forms.Panel pnlHost;
		protected System.Windows.Forms.Panel pnlReadOnly;
		protected System.Windows.Forms.Panel pnlGridROContainer;
		// The permission notice under the name the older grid layouts use.
		protected System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label lblPermission;
		private System.Windows.Forms.Timer tmrCheckRequery;
		private System.ComponentModel.IContainer components;

		// This gets granted by a call to SetPermission, usually from a derived class.
		protected ReadWriteCreateDeleteEnum m_iPermission = ReadWriteCreateDeleteEnum.All;

		private DataTable m_oTable = new DataTable("Table");
		private DataGridTableStyle m_oTableStyle = new DataGridTableStyle();
		private DataView m_oView = null;
		private bool m_fAllowNew = true;
		private bool m_fAllowDelete = true;
		private bool m_fAllowSorting = true;
		private int m_iRowHeaderColumnIndex = -1;
		private int m_iRowHeaderBase = -1;
		private bool m_fRowHeaderRightAlign = false;
		private System.Threading.Thread m_oAsyncRequery = null;

		public ctlAxGrid()
		{
			InitializeComponent();
			m_oTableStyle.MappingName = m_oTable.TableName;
			m_oTableStyle.DataGrid = dataGrid1;
			dataGrid1.TableStyles.Add(m_oTableStyle);
		}

		#region Table and columns

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataTable Table
		{
			get { return m_oTable; }
			set
			{
				// A table built elsewhere takes the place of the grid's own; Bind shows it.
				dataGrid1.DataSource = null;
				m_oView = null;
				m_oTable = value;
				m_oTableStyle.MappingName = value.TableName;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataColumnCollection Columns
		{
			get { return m_oTable.Columns; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataRowCollection Rows
		{
			get { return m_oTable.Rows; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GridColumnStylesCollection ColumnStyles
		{
			get { return m_oTableStyle.GridColumnStyles; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DataGrid DataGrid
		{
			get { return dataGrid1; }
		}

		/// <summary>
		/// Adds a column named after the style's MappingName and shows it through the style.
		/// </summary>
		public DataColumn AddColumnAndStyle(DataGridColumnStyle style, Type type)
		{
			return AddColumnAndStyle(style, type, true, DBNull.Value);
		}

		public DataColumn AddColumnAndStyle(DataGridColumnStyle style, Type type, bool allowDBNull)
		{
			return AddColumnAndStyle(style, type, allowDBNull, DBNull.Value);
		}

		public DataColumn AddColumnAndStyle(DataGridColumnStyle style, Type type, bool allowDBNull, object defaultValue)
		{
			DataColumn column = m_oTable.Columns.Add(style.MappingName, type);
			column.AllowDBNull = allowDBNull;
			// A new row takes this value, so a column that refuses nulls still gets a row from Add.
			if (defaultValue != null && !(DBNull.Value.Equals(defaultValue) && !allowDBNull))
			{
				column.DefaultValue = defaultValue;
			}
			m_oTableStyle.GridColumnStyles.Add(style);
			return column;
		}

		/// <summary>
		/// Adds the column but keeps the style out of the grid; the caller shows it later by adding
		/// the style to ColumnStyles.
		/// </summary>
		public DataColumn AddColumnButNotStyle(DataGridColumnStyle style, Type type, string nullText)
		{
			DataColumn column = m_oTable.Columns.Add(style.MappingName, type);
			style.NullText = nullText;
			return column;
		}

		public DataColumn AddColumnButNotStyle(DataGridColumnStyle style, Type type, bool allowDBNull)
		{
			DataColumn column = m_oTable.Columns.Add(style.MappingName, type);
			column.AllowDBNull = allowDBNull;
			return column;
		}

		/// <summary>
		/// Drops every row, column and style, so the subclass can lay the grid out again.
		/// </summary>
		public void Clear()
		{
			Unbind();
			m_oTableStyle.GridColumnStyles.Clear();
			m_oTable.Constraints.Clear();
			m_oTable.PrimaryKey = null;
			m_oTable.Columns.Clear();
		}

		#endregion

		#region Binding

		/// <summary>
		/// Stops the grid showing the table and empties it, ready for a requery.
		/// </summary>
		public virtual void Unbind()
		{
			dataGrid1.DataSource = null;
			m_oView = null;
			m_oTable.Rows.Clear();
		}

		/// <summary>
		/// Shows the table. The rows loaded since Unbind become the unchanged original rows.
		/// </summary>
		public void Bind()
		{
			Bind(true);
		}

		/// <summary>
		/// With acceptChanges false, rows added while unbound stay Added, so a later save inserts
		/// them.
		/// </summary>
		public virtual void Bind(bool acceptChanges)
		{
			if (acceptChanges)
			{
				m_oTable.AcceptChanges();
			}
			m_oView = new DataView(m_oTable);
			ApplyPermissionToView();
			dataGrid1.DataSource = m_oView;
		}

		public void EndCurrentEdit()
		{
			CurrencyManager cm = this.CurrencyManager;
			if (cm != null && dataGrid1.OnUntouchedNewRow)
			{
				// A new row the cursor only entered is dropped, as the framework never adds it.
				cm.CancelCurrentEdit();
			}
			else if (cm != null)
			{
				cm.EndCurrentEdit();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CurrencyManager CurrencyManager
		{
			get
			{
				if (dataGrid1.DataSource == null)
				{
					return null;
				}
				return (CurrencyManager)dataGrid1.BindingContext[dataGrid1.DataSource, dataGrid1.DataMember];
			}
		}

		/// <summary>
		/// The row under the grid's cursor, or null when there is none. Setting it moves the cursor
		/// to that row.
		/// </summary>
		public DataRow CurrentRow
		{
			get
			{
				CurrencyManager cm = this.CurrencyManager;
				if (cm == null || cm.Position < 0 || cm.Position >= cm.Count)
				{
					return null;
				}
				DataRowView view = cm.Current as DataRowView;
				return view == null ? null : view.Row;
			}
			set
			{
				if (value == null || m_oView == null)
				{
					return;
				}
				for (int i = 0; i < m_oView.Count; i++)
				{
					if (m_oView[i].Row == value)
					{
						CurrentRowIndex = i;
						return;
					}
				}
			}
		}

		public int CurrentRowIndex
		{
			get { return m_oView == null ? -1 : dataGrid1.CurrentRowIndex; }
			set
			{
				if (m_oView != null && value >= 0 && value < m_oView.Count)
				{
					dataGrid1.CurrentRowIndex = value;
				}
			}
		}

		/// <summary>
		/// Orders the rows by the column with this ordinal.
		/// </summary>
		public void Sort(int column)
		{
			if (m_oView != null)
			{
				m_oView.Sort = "[" + m_oTable.Columns[column].ColumnName + "]";
			}
		}

		/// <summary>
		/// Starts a new row at the end of the grid; it joins the table as Added once its edit ends.
		/// </summary>
		protected void AddNewRow()
		{
			CurrencyManager cm = this.CurrencyManager;
			if (cm == null || m_oView == null || !m_oView.AllowNew)
			{
				return;
			}
			// Mono's grid cancels the cell's edit as the new row joins the list (a ticked box was lost):
			// it is committed first, as the framework's grid does when the focus leaves for Add.
			System.Reflection.MethodInfo endEdit = typeof(DataGrid).GetMethod("EndEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, Type.EmptyTypes, null);
			if (endEdit != null)
			{
				endEdit.Invoke(dataGrid1, null);
			}
			EndCurrentEdit();
			// Focus first: the grid then edits the new row, and the focus stays in its cell.
			dataGrid1.Focus();
			cm.AddNew();
			// The new row is edited from its first cell, so what is typed next goes there, not into
			// the cell the cursor left (a check box drops letters).
			dataGrid1.CurrentCell = new DataGridCell(cm.Position, 0);
		}

		/// <summary>
		/// Deletes the row under the cursor from the table; a save then deletes it for good.
		/// </summary>
		protected void DeleteCurrentRow()
		{
			DataRow row = CurrentRow;
			// A new row left untouched is dropped as the focus leaves the grid for Delete; Mono's grid then
			// keeps its cursor on that row while the list moves to the row before it, which is not deleted.
			if (row != null && m_oView != null && m_oView.AllowDelete && dataGrid1.CurrentRowIndex == CurrencyManager.Position)
			{
				row.Delete();
			}
		}

		/// <summary>
		/// Drops every edit, addition and deletion since the rows were last accepted.
		/// </summary>
		public void RejectChanges()
		{
			CurrencyManager cm = this.CurrencyManager;
			if (cm != null)
			{
				cm.CancelCurrentEdit();
			}
			m_oTable.RejectChanges();
		}

		public DataRow[] GetChanges(DataViewRowState state)
		{
			return m_oTable.Select(null, null, state);
		}

		/// <summary>
		/// Makes the current rows the original ones, after a save has written them.
		/// </summary>
		public virtual void AcceptChanges()
		{
			EndCurrentEdit();
			m_oTable.AcceptChanges();
		}

		/// <summary>
		/// Deletes the row under the cursor and accepts the deletion, for rows already removed
		/// from the database.
		/// </summary>
		public void DeleteCurrentRowFromDb()
		{
			DataRow row = CurrentRow;
			if (row != null)
			{
				row.Delete();
				row.AcceptChanges();
			}
		}

		/// <summary>
		/// Deletes the saved row under the cursor from the database now, as ctlAxDetail deletes an
		/// item: records that still use it move to another item the user picks. A row not saved yet
		/// is only dropped. Returns true when the row went.
		/// </summary>
		public bool DeleteCurrentRowFromDb(string objectName, int idColumn, int textColumn, string connectionString,
			SqlConnectionIntReturnStringDelegate deleteTest, SqlConnectionIntNullableIntDelegate delete,
			SqlConnectionReturnIListItemsDelegate list)
		{
			EndCurrentEdit();
			DataRow row = CurrentRow;
			if (row == null)
			{
				return false;
			}
			if (row.RowState == DataRowState.Added)
			{
				row.Delete();
				return true;
			}
			IListItem item = new ListItem((string)row[textColumn, DataRowVersion.Original], (int)row[idColumn]);
			if (!ctlAxDetail.DeleteWithReplacement(this, objectName, item, connectionString, deleteTest, delete, list, null))
			{
				return false;
			}
			row.Delete();
			row.AcceptChanges();
			return true;
		}

		#endregion

		#region Appearance

		public string Caption
		{
			get { return lblTitle.Text; }
			set
			{
				lblTitle.Text = value;
				lblTitle.Visible = (value != null && value.Length > 0);
			}
		}

		public Color AlternatingBackColor
		{
			get { return m_oTableStyle.AlternatingBackColor; }
			set { m_oTableStyle.AlternatingBackColor = value; }
		}

		public bool ColumnHeadersVisible
		{
			get { return m_oTableStyle.ColumnHeadersVisible; }
			set { m_oTableStyle.ColumnHeadersVisible = value; }
		}

		public bool RowHeadersVisible
		{
			get { return m_oTableStyle.RowHeadersVisible; }
			set { m_oTableStyle.RowHeadersVisible = value; }
		}

		public bool ReadOnly
		{
			get { return dataGrid1.ReadOnly; }
			set { dataGrid1.ReadOnly = value; }
		}

		/// <summary>
		/// True shows the permission notice in place of the rows.
		/// </summary>
		public bool PermissionDenied
		{
			get { return pnlReadOnly.Visible; }
			set
			{
				pnlReadOnly.Visible = value;
				dataGrid1.Visible = !value;
			}
		}

		/// <summary>
		/// When 0 or more, each row header shows the row's number counted from this value; -1
		/// leaves numbering off.
		/// </summary>
		public int RowHeaderBase
		{
			get { return m_iRowHeaderBase; }
			set
			{
				m_iRowHeaderBase = value;
				dataGrid1.Invalidate();
			}
		}

		public bool RowHeaderRightAlign
		{
			get { return m_fRowHeaderRightAlign; }
			set
			{
				m_fRowHeaderRightAlign = value;
				dataGrid1.Invalidate();
			}
		}

		public int RowHeaderWidth
		{
			get { return m_oTableStyle.RowHeaderWidth; }
			set
			{
				m_oTableStyle.RowHeaderWidth = value;
				// Mono lays the row headers out at the grid's width, not the table style's.
				dataGrid1.RowHeaderWidth = value;
			}
		}

		/// <summary>
		/// The column whose value is written in each row header; -1 leaves them to RowHeaderBase.
		/// </summary>
		public int RowHeaderColumnIndex
		{
			get { return m_iRowHeaderColumnIndex; }
			set
			{
				m_iRowHeaderColumnIndex = value;
				dataGrid1.Invalidate();
			}
		}

		public bool AllowNew
		{
			get { return m_fAllowNew; }
			set
			{
				m_fAllowNew = value;
				ApplyPermissionToView();
			}
		}

		public bool AllowDelete
		{
			get { return m_fAllowDelete; }
			set
			{
				m_fAllowDelete = value;
				ApplyPermissionToView();
			}
		}

		public bool AllowSorting
		{
			get { return m_fAllowSorting; }
			set
			{
				m_fAllowSorting = value;
				m_oTableStyle.AllowSorting = value;
				dataGrid1.AllowSorting = value;
			}
		}

		public VoidDelegate InterceptDeleteKey
		{
			get { return dataGrid1.InterceptDeleteKey; }
			set { dataGrid1.InterceptDeleteKey = value; }
		}

		private void dataGrid1_Paint(object sender, PaintEventArgs e)
		{
			bool byColumn = m_iRowHeaderColumnIndex >= 0 && m_iRowHeaderColumnIndex < m_oTable.Columns.Count;
			if ((!byColumn && m_iRowHeaderBase < 0) || m_oView == null || m_oTableStyle.GridColumnStyles.Count == 0)
			{
				return;
			}
			StringFormat format = new StringFormat();
			format.FormatFlags = StringFormatFlags.NoWrap;
			format.Alignment = m_fRowHeaderRightAlign ? StringAlignment.Far : StringAlignment.Near;
			for (int i = 0; i < m_oView.Count; i++)
			{
				Rectangle cell = dataGrid1.GetCellBounds(i, 0);
				if (cell.Bottom < 0 || cell.Top > dataGrid1.Height)
				{
					continue;
				}
				Rectangle header = new Rectangle(cell.X - dataGrid1.RowHeaderWidth + 12, cell.Y + 2, dataGrid1.RowHeaderWidth - 14, cell.Height - 2);
				if (header.Width > 0)
				{
					string text = byColumn ? Convert.ToString(m_oView[i][m_iRowHeaderColumnIndex]) : (m_iRowHeaderBase + i).ToString();
					e.Graphics.DrawString(text, dataGrid1.Font, SystemBrushes.ControlText, header, format);
				}
			}
		}

		#endregion

		#region Permission

		public void SetPermission(WriteCreateDeleteEnum permission)
		{
			// Read is always added to the write, create and delete flags.
			SetPermission(ReadWriteCreateDeleteEnum.Read | (ReadWriteCreateDeleteEnum)permission);
		}

		public virtual void SetPermission(ReadWriteCreateDeleteEnum permission)
		{
			m_iPermission = permission;
			bool canRead = (permission & ReadWriteCreateDeleteEnum.Read) != 0;
			pnlReadOnly.Visible = !canRead;
			dataGrid1.Visible = canRead;
			dataGrid1.ReadOnly = (permission & ReadWriteCreateDeleteEnum.Write) == 0
				&& (permission & ReadWriteCreateDeleteEnum.Create) == 0;
			ApplyPermissionToView();
		}

		private void ApplyPermissionToView()
		{
			if (m_oView != null)
			{
				m_oView.AllowNew = m_fAllowNew && (m_iPermission & ReadWriteCreateDeleteEnum.Create) != 0;
				m_oView.AllowDelete = m_fAllowDelete && (m_iPermission & ReadWriteCreateDeleteEnum.Delete) != 0;
				m_oView.AllowEdit = (m_iPermission & (ReadWriteCreateDeleteEnum.Write | ReadWriteCreateDeleteEnum.Create)) != 0;
			}
		}

		#endregion

		#region Asynchronous Requery

		/// <summary>
		/// Starts the thread unless the caller already has, and shows the grid as refreshing while
		/// it fills; OnRequeryCompleted runs once the thread has ended.
		/// </summary>
		protected void BeginRequeryingList(System.Threading.Thread asynRequeryRunningThread)
		{
			WelleFen.Debug.AssertIfNull(asynRequeryRunningThread, "asynRequeryRunningThread");
			if (m_oAsyncRequery != null && m_oAsyncRequery.IsAlive)
			{
				m_oAsyncRequery.Abort();
			}
			m_oAsyncRequery = asynRequeryRunningThread;
			if ((asynRequeryRunningThread.ThreadState & System.Threading.ThreadState.Unstarted) != 0)
			{
				asynRequeryRunningThread.Start();
			}
			dataGrid1.CaptionVisible = true;
			dataGrid1.CaptionText = "Refreshing...";
			tmrCheckRequery.Enabled = true;
		}

		private void tmrCheckRequery_Tick(object sender, EventArgs e)
		{
			if (m_oAsyncRequery != null && m_oAsyncRequery.IsAlive)
			{
				return;
			}
			tmrCheckRequery.Enabled = false;
			m_oAsyncRequery = null;
			OnRequeryCompleted();
		}

		protected virtual void OnRequeryCompleted()
		{
		}

		/// <summary>
		/// Ends the refreshing state with the requery's completed flag; a failed requery shows its
		/// error in place of the rows, and a finished one raises RefreshedList.
		/// </summary>
		public void EndRefreshingList(bool completed, Exception exception)
		{
			tmrCheckRequery.Enabled = false;
			if (exception != null)
			{
				dataGrid1.CaptionText = "Error: " + exception.Message;
				return;
			}
			dataGrid1.CaptionText = completed ? "" : "Canceled. Some rows are not shown.";
			dataGrid1.CaptionVisible = !completed;
			if (RefreshedList != null)
			{
				RefreshedList(this, new EventArgs());
			}
		}

		public event EventHandler RefreshedList;

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				tmrCheckRequery.Enabled = false;
				if (m_oAsyncRequery != null && m_oAsyncRequery.IsAlive)
				{
					m_oAsyncRequery.Abort();
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dataGrid1 = new PrisaTia.ctlOverridenDataGrid();
			this.lblTitle = new System.Windows.Forms.Label();
			this.pnlHost = new System.Windows.Forms.Panel();
			this.pnlReadOnly = new System.Windows.Forms.Panel();
			this.pnlGridROContainer = new System.Windows.Forms.Panel();
			this.lblPermission = new System.Windows.Forms.Label();
			this.tmrCheckRequery = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.pnlHost.SuspendLayout();
			this.pnlReadOnly.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblTitle
			// 
			this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(344, 16);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Visible = false;
			// 
			// dataGrid1
			// 
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.DataMember = "";
			this.dataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(344, 280);
			this.dataGrid1.TabIndex = 1;
			this.dataGrid1.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGrid1_Paint);
			// 
			// lblPermission
			// 
			this.lblPermission.Location = new System.Drawing.Point(8, 8);
			this.lblPermission.Name = "lblPermission";
			this.lblPermission.Size = new System.Drawing.Size(112, 16);
			this.lblPermission.Text = "Permission Denied";
			// 
			// pnlGridROContainer
			// 
			this.pnlGridROContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlGridROContainer.Name = "pnlGridROContainer";
			this.pnlGridROContainer.Size = new System.Drawing.Size(344, 280);
			this.pnlGridROContainer.Controls.Add(this.lblPermission);
			// 
			// pnlReadOnly
			// 
			this.pnlReadOnly.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlReadOnly.Controls.Add(this.pnlGridROContainer);
			this.pnlReadOnly.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlReadOnly.Name = "pnlReadOnly";
			this.pnlReadOnly.Size = new System.Drawing.Size(344, 280);
			this.pnlReadOnly.Visible = false;
			this.panel1 = this.pnlReadOnly;
			// 
			// pnlHost
			// 
			this.pnlHost.Controls.Add(this.dataGrid1);
			this.pnlHost.Controls.Add(this.pnlReadOnly);
			this.pnlHost.Controls.Add(this.lblTitle);
			// The grid fills the control; a subclass that anchors the panel (or docks it None) lays it out itself.
			this.pnlHost.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlHost.Location = new System.Drawing.Point(0, 0);
			this.pnlHost.Name = "pnlHost";
			this.pnlHost.Size = new System.Drawing.Size(344, 296);
			this.pnlHost.TabIndex = 0;
			// 
			// tmrCheckRequery
			// 
			this.tmrCheckRequery.Interval = 500;
			this.tmrCheckRequery.Tick += new System.EventHandler(this.tmrCheckRequery_Tick);
			// 
			// ctlAxGrid
			// 
			this.Controls.Add(this.pnlHost);
			this.Name = "ctlAxGrid";
			this.Size = new System.Drawing.Size(344, 296);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.pnlReadOnly.ResumeLayout(false);
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
