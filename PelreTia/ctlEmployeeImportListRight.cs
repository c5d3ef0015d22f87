/*
 * Lists the people fields that can be imported and lets the user map each one to a column of the
 * import file. Each row's Tag holds an IntInt whose X is the field key and whose Y is the chosen
 * zero-based file column, with -1 meaning unmapped. Dropping a ListItem on a row maps that row,
 * and dragging a row out clears it. Requery must run first to build the rows, and
 * GetColumnNumberKeyedByField and GetPeopleFieldCollection then read the Y values back.
 */
namespace PelreTia
{
	using System.Data;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data.SqlClient;

	using PrisaTia;
	using WelleFen;
	using SelriVel;

	using WellaRia;

	public class ctlEmployeeImportListRight : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ColumnHeader colTALLETRA;
		private System.Windows.Forms.ColumnHeader colFile;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Data.SqlClient.SqlConnection m_oConnection;
		public string m_oSelectedFileValue;
		public int m_oSelectedFileColumn;
		protected System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.ColumnHeader colDBColumn;
		private System.Windows.Forms.ColumnHeader colFileColumn;
		private System.Windows.Forms.ColumnHeader colEx;
		public int m_oSelectedX;
		private System.ComponentModel.IContainer components = null;

		public ctlEmployeeImportListRight()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Only rows whose Y is zero or more are added, so unmapped fields are absent from the
		/// table rather than stored as -1. The cast assumes every Tag is an IntInt, as Requery sets
		/// it.
		/// </summary>
		public Hashtable GetColumnNumberKeyedByField()
		{
			Hashtable _oHash = new Hashtable();

			IntInt _oII;

			foreach(ListViewItem _oLI in lvItems.Items)
			{
				_oII = (IntInt) _oLI.Tag;
				if (_oII.Y >= 0)
				{
					_oHash[(PeopleFieldEnum) _oII.X] = _oII.Y;
				}
			}

			return _oHash;
		}

		/// <summary>
		/// Resets every mapping to -1 and blanks both display columns but keeps the field rows.
		/// </summary>
		public void Clear()
		{
			IntInt _oII;

			foreach(ListViewItem _oLI in lvItems.Items)
			{
				_oII = _oLI.Tag as IntInt;
				if (_oII != null)
				{
					_oII.Y = -1;
				}
				
				_oLI.SubItems[1].Text = "";
				_oLI.SubItems[2].Text = "";
			}
		}

		/// <summary>
		/// The connection is expected to be closed. It is opened for the field query and closed
		/// again in finally even if the query throws.
		/// </summary>
		public void Requery(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
			lvItems.Items.Clear();

			m_oConnection.Open();
			try
			{
				ListViewItem _oItem;
				ListItem[] _oItems = People.ListImportableFields(m_oConnection);
				IntInt _oInt;

				foreach(ListItem _oLI in _oItems)
				{
					_oInt = new IntInt();
					_oInt.Y = -1;
					_oInt.X = _oLI.Key;
					
					_oItem = lvItems.Items.Add(_oLI.ToString());
					_oItem.Tag = _oInt;
					// Two empty sub-items are added so that SubItems[1] and SubItems[2] exist for
					// later writes.
					_oItem.SubItems.Add("");
					_oItem.SubItems.Add("");
				}

			}
			finally
			{
				m_oConnection.Close();
			}
		}

		/// <summary>
		/// Lists the importable fields and shows the saved mappings against the file's first line;
		/// a mapping to a column the file does not have is left out.
		/// </summary>
		public void Requery(QuaroTo.Global global, string[] firstLine, PeopleFieldCollection mappings)
		{
			Requery(new SqlConnection(global.ConnectionString));
			foreach (ListViewItem item in lvItems.Items)
			{
				IntInt field = (IntInt)item.Tag;
				if (!mappings.Contains((PeopleFieldEnum)field.X))
					continue;
				int column = mappings[(PeopleFieldEnum)field.X].Index;
				// A saved index of 5 against a four-column first line is skipped, so that row
				// stays unmapped.
				if (column >= firstLine.Length)
					continue;
				field.Y = column;
				// The column number is shown one-based, so index 0 appears as 1.
				item.SubItems[1].Text = (column + 1).ToString();
				item.SubItems[2].Text = firstLine[column];
			}
		}

		/// <summary>The mapped fields with their file columns, as the importer and the saved settings take them.</summary>
		public PeopleFieldCollection GetPeopleFieldCollection()
		{
			return new PeopleFieldCollection(GetColumnNumberKeyedByField());
		}

		private void lvItems_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Drop coordinates arrive in screen space and must be converted before the row under
			// them can be found.
			Point _oCP = lvItems.PointToClient(new Point(e.X, e.Y));
			ListViewItem _oLI = lvItems.GetItemAt(_oCP.X, _oCP.Y);
			if (_oLI != null)
			{
				IntInt _oInt = _oLI.Tag as IntInt;
				ListItem _oListItem = (ListItem) e.Data.GetData(typeof(ListItem));

				if (_oInt != null && _oListItem != null)
				{
					// The dropped ListItem's Key is the zero-based file column, and a row that is
					// already mapped is overwritten.
					_oInt.Y = _oListItem.Key;
					_oLI.SubItems[1].Text = (_oListItem.Key + 1).ToString();
					_oLI.SubItems[2].Text = _oListItem.Text;
				}
			}
		}

		private void lvItems_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			ListViewItem _oLI = lvItems.GetItemAt(e.X, e.Y);
			if (_oLI != null)
			{
				// DoDragDrop blocks until the drag ends. Any result other than None means the
				// mapping was moved away, so the row is cleared.
				DragDropEffects _oResult = this.DoDragDrop(_oLI, DragDropEffects.Move);

				if (_oResult != DragDropEffects.None)
				{
					IntInt _oInt = _oLI.Tag as IntInt;
					if (_oInt != null)
					{
						_oInt.Y = -1;
					}

					_oLI.SubItems[1].Text = "";
					_oLI.SubItems[2].Text = "";
				}
			}
		}

		private void lvItems_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Every drag over the list is accepted as a move, whatever data it carries.
			e.Effect = DragDropEffects.Move;
		}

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

		private void InitializeComponent()
		{
			this.colTALLETRA = new System.Windows.Forms.ColumnHeader();
			this.colFile = new System.Windows.Forms.ColumnHeader();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.lvItems = new System.Windows.Forms.ListView();
			this.colDBColumn = new System.Windows.Forms.ColumnHeader();
			this.colFileColumn = new System.Windows.Forms.ColumnHeader();
			this.colEx = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// colTALLETRA
			// 
			this.colTALLETRA.Text = "TALLETRA Column";
			this.colTALLETRA.Width = 180;
			// 
			// colFile
			// 
			this.colFile.Text = "File Column";
			this.colFile.Width = 72;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "File Data";
			this.columnHeader1.Width = 180;
			// 
			// lvItems
			// 
			this.lvItems.AllowDrop = true;
			this.lvItems.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.lvItems.Columns.AddRange(new ColumnHeader[] {
																 this.colDBColumn,
																 this.colFileColumn,
																 this.colEx});
			this.lvItems.FullRowSelect = true;
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvItems.MultiSelect = false;
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(520, 456);
			this.lvItems.TabIndex = 4;
			this.lvItems.View = System.Windows.Forms.View.Details;
			this.lvItems.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvItems_MouseDown);
			this.lvItems.DragOver += new System.Windows.Forms.DragEventHandler(this.lvItems_DragOver);
			this.lvItems.DragDrop += new System.Windows.Forms.DragEventHandler(this.lvItems_DragDrop);
			// 
			// colDBColumn
			// 
			this.colDBColumn.Text = "Database Column";
			this.colDBColumn.Width = 180;
			// 
			// colFileColumn
			// 
			this.colFileColumn.Text = "File Column #";
			this.colFileColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.colFileColumn.Width = 80;
			// 
			// colEx
			// 
			this.colEx.Text = "First Row in File";
			this.colEx.Width = 180;
			// 
			// ctlEmployeeImportListRight
			// 
			this.Controls.AddRange(new Control[] {
													 this.lvItems});
			this.Name = "ctlEmployeeImportListRight";
			this.Size = new System.Drawing.Size(520, 456);
			this.ResumeLayout(false);

		}
	}
}
