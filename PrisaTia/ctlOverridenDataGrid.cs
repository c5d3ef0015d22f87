using System;
using System.Windows.Forms;
using System.ComponentModel;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// This class allows us to scroll using the keypad through readonly cells
	/// </summary>
	public class ctlOverridenDataGrid : DataGrid
	{
		private const int WM_KEYDOWN = 0x0100;

		public WelleFen.VoidDelegate InterceptDeleteKey;

		protected override void OnKeyUp(KeyEventArgs e)
		{
			//This traps for Tab and Shift-tab
			try
			{
				// Shift-Tab must be tested first, because the plain Tab test also matches when
				// Shift is held.
				if(e.Shift && e.KeyCode == Keys.Tab)
				{
					SkipROCells(-1);		
				}
				else if(e.KeyCode == Keys.Tab)
				{
					SkipROCells(1);
				}
			}
			catch
			{
				//we want to suppresss this as we don't know the number of grid columns
				//and get an index out of range exception when we first try to show the grid
			}
			// Skipping runs on key up, so it acts on the cell the grid has already moved to.
			base.OnKeyUp (e);
		}

		// Mono's DataGrid ends the list's edit on leaving without checking that a list is bound, so
		// an empty grid (before its first requery) threw when the focus moved on.
		protected override void OnLeave(EventArgs e)
		{
			try
			{
				base.OnLeave(e);
			}
			catch (NullReferenceException) when (ListManager == null)
			{
			}
			// It also ends the edit of a new row the user left untouched, which the framework
			// cancels: a row that refuses to be added with only its defaults is dropped.
			catch (Exception) when (IsUntouchedNewRow())
			{
				ListManager.CancelCurrentEdit();
			}
			// A row the list refuses is offered for correcting, as the framework's grid does; one the
			// user won't correct is dropped, so the focus can move on.
			catch (Exception ex)
			{
				if (MessageBox.Show(ex.Message + " Do you wish to correct the value?", "Error when committing the row to the original data source", MessageBoxButtons.YesNo) == DialogResult.No)
					ListManager.CancelCurrentEdit();
			}
		}

		private bool IsUntouchedNewRow()
		{
			System.Data.DataRowView view = ListManager == null || ListManager.Position < 0 ? null : ListManager.Current as System.Data.DataRowView;
			if (view == null || !view.IsNew)
				return false;
			foreach (System.Data.DataColumn column in view.Row.Table.Columns)
			{
				if (!Equals(view.Row[column], column.DefaultValue))
					return false;
			}
			return true;
		}

		// Mono's DataGridColumnStyle.ColumnStartedEditing does not tell the grid, as the framework's does,
		// so the grid took no edit for begun: a typed new row was not added to its rows (Tab from it then
		// threw) nor kept when the cursor left it. The columns call this in its place.
		internal static void StartedEditing(DataGridColumnStyle column, Control editingControl)
		{
			ctlOverridenDataGrid grid = column.DataGridTableStyle == null ? null : column.DataGridTableStyle.DataGrid as ctlOverridenDataGrid;
			if (grid != null)
			{
				grid.ColumnStartedEditing(editingControl);
				System.Reflection.MethodInfo editRowChanged = typeof(DataGrid).GetMethod("EditRowChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (editRowChanged != null)
				{
					editRowChanged.Invoke(grid, new object[] { column });
				}
			}
		}

		// Mono's grid moves its current cell under a flag that only the end of the move clears, so a column's
		// Commit that refused the typed value (it throws for its message) left the flag set: the grid took no
		// other cell, click or key, and the refused cell still counted as in edit. Such a Commit calls this
		// before it throws; the cell stays current and can be edited again.
		internal static void CommitRefused(DataGridColumnStyle column, int rowNum)
		{
			DataGrid grid = column.DataGridTableStyle == null ? null : column.DataGridTableStyle.DataGrid;
			System.Reflection.FieldInfo moving = typeof(DataGrid).GetField("setting_current_cell", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			if (grid != null && moving != null)
			{
				grid.EndEdit(column, rowNum, true);
				moving.SetValue(grid, false);
			}
		}

		// Mono's grid adds its new row to the list as soon as the cursor enters it, where the framework's
		// adds it once a cell is edited: true while the cursor stands on such a row with nothing typed in.
		internal bool OnUntouchedNewRow
		{
			get { return Flag("cursor_in_add_row") && !Flag("commit_row_changes"); }
		}

		private bool Flag(string name)
		{
			System.Reflection.FieldInfo field = typeof(DataGrid).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
			return field != null && (bool)field.GetValue(this);
		}

		// The owner draws on the grid once it has painted (ctlAxGrid's row header text). Mono's DataGrid
		// paints without raising Control.Paint, so the grid raises its own.
		public new event PaintEventHandler Paint;

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Paint != null)
				Paint(this, e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Mono's grid cancels the edit on a click on a row header, which wiped what was typed: it is
			// committed first, as a click on another cell does.
			if (HitTest(e.X, e.Y).Type == HitTestType.RowHeader)
				EndEdit(TableStyles[0].GridColumnStyles[CurrentCell.ColumnNumber], CurrentCell.RowNumber, false);
			base.OnMouseDown (e);
		}

		//This function checks to see if the current cell is readonly
		//and skips it if so
		//This has some flakiness when there aer several cells on the same
		//row that are readonly.  As it determines if it should skip
		//before processing the key, only one pass through can be made
		//so we only skip past one cell
		private void SkipROCells(int iIncrement)
		{
			//the table style is ready actively.  We need to bang on the grid
			//to figure out how many columns there are
			GridColumnStylesCollection colcol = this.TableStyles[0].GridColumnStyles;
			
			//current cell contains column and row
			int iCol = this.CurrentCell.ColumnNumber;
			int iRow = this.CurrentCell.RowNumber;
			
			//This means that we have gone from the below control to the grid
			if(iCol < 0)
			{
				// The first row has no earlier row, so start at column 0.
				if(iRow == 0)
					iCol = 0;
				else
				{
					iCol = colcol.Count-1;
					iRow = iRow - 1;
				}
			}
			//this indicates that we went from the last column to the next row
			else if(iCol >= colcol.Count)
			{
				// With 5 columns, column 5 becomes column 0 of the next row.
				iCol = 0;
				iRow = iRow + 1;
			}
			
			if(colcol[iCol].ReadOnly == true)
			{
				int iNewCol = iCol;
				int iNewRow = iRow;
				bool bSorted = false;
				//We want to skip past the current cell
				for(; iNewCol < colcol.Count && iNewCol>=0 && colcol[iNewCol].ReadOnly == true; 
					iNewCol = iNewCol + iIncrement)
				{
					bSorted = true;
				}
				
				if(bSorted)
				{
					//The first time this tab is hit we want to skip ahead
					//if this is hit when moving forward through the grid
					//we want to move forward to the next row
					if(iNewCol >= colcol.Count)
					{
						iNewRow = iRow + 1;
						iNewCol = 0;
						for(; iNewCol < colcol.Count && iNewCol >= 0 &&
							colcol[iNewCol].ReadOnly == true; iNewCol = iNewCol + iIncrement)
						{
						
						}
					}
					//This case is when we are going backward through the grid
					else if(iNewCol < 0)
					{
						iNewRow = iRow - 1;
						iNewCol = colcol.Count-1;
						for(; iNewCol < colcol.Count && iNewCol >= 0 && 
							colcol[iNewCol].ReadOnly == true; iNewCol = iNewCol + iIncrement)
						{
				
						}
					}

					//if they do a shift-tab to the first column and the 
					//like then we need to leave them there
					if(iNewCol < 0 || iNewCol >= colcol.Count)
					{	
						// The scan left the column range without finding an editable cell, so stay
						// on the cell it started from.
						iNewCol = iCol;
						iNewRow = iRow;
					}

					this.CurrentCell = new DataGridCell(iNewRow, iNewCol);
				}
			}			
		}

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
		}


		// Mono's grid keeps the focus in its edit box while a row is selected, and the box hands the
		// Delete key to the grid as a dialog key, so PreProcessMessage is not called for it; it takes the
		// same path. A cell being edited keeps its own Delete, as on Windows.
		protected override bool ProcessDialogKey(Keys keyData)
		{
			Message msg = Message.Create(Handle, WM_KEYDOWN, (IntPtr)keyData, IntPtr.Zero);
			if ((keyData & Keys.KeyCode) == Keys.Delete && InterceptDeleteKey != null && !Flag("is_editing"))
				return PreProcessMessage(ref msg);
			return base.ProcessDialogKey(keyData);
		}

		// Mono's grid takes every key of a cell's edit control as a grid key, so Up and Down in a drop-down
		// cell moved the cursor to another row (a new one below the last) instead of stepping through the list.
		protected override bool ProcessKeyPreview(ref Message m)
		{
			Keys key = ((Keys)((int)m.WParam) & Keys.KeyCode);
			Control from = Control.FromHandle(m.HWnd);
			if (m.Msg == WM_KEYDOWN && (key == Keys.Up || key == Keys.Down) && (from is ComboBox || (from != null && from.Parent is ComboBox)))
				return false;
			return base.ProcessKeyPreview(ref m);
		}

		public override bool PreProcessMessage(ref Message msg)
		{
			//This is the winform equivalent of trapping the delete key
			//down event to override default behavior
			//The primary use for this right now is intercepting a delete of a record
			Keys key = ((Keys)((int)msg.WParam) & Keys.KeyCode);
			if((msg.Msg == WM_KEYDOWN) && (key == Keys.Delete))
			{
				// Without a handler, Delete falls through to the grid's default behavior.
				if(InterceptDeleteKey != null)
				{
					try
					{
						InterceptDeleteKey();
					}
					catch(Exception ex)
					{
						// Handler errors go to the application's thread-exception handling rather
						// than escaping message preprocessing.
						Application.OnThreadException(ex);
					}
					// Returning true marks the message handled, so the grid's own Delete handling
					// never runs, even when the handler throws.
					return true;
				}
			}
			return base.PreProcessMessage (ref msg);
		}
	}
}
