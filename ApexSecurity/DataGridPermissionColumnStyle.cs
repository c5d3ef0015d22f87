/*
 * Provides a DataGrid column that shows a permission value in each row as text and edits it
 * through one drop-down combo box. Each cell value is a PermissionListItem: a four-bit mask (read
 * 1, write 2, create 4, delete 8), the mask of permissions possible for that row and a deny flag,
 * and its ToString produces the text that Paint draws. Edit fills the combo for the row's possible
 * mask, places it over the cell and selects the row's current mask through m_oHash, which maps
 * each mask to its item. When the user commits a selection, the item is written back to the
 * recorded row and BeganEdit is raised. The combo joins the grid's controls once, in
 * SetDataGridInColumn.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;

namespace ApexSecurity
{
	class PermissionListItem
	{
		public ReadWriteCreateDeleteEnum PermissionMask;
		public ReadWriteCreateDeleteEnum PermissionPossibleMask;
		public bool Deny;

		/// <summary>
		/// Spells the low four bits by position as R, W, C, D, with a dash for a clear bit. For
		/// example, 5 (1|4) gives "R-C-" and 0 gives "None".
		/// </summary>
		private string GetPermissionText(int mask)
		{
			switch (mask & 0xf)
			{
				case 0:
					return "None";
				case 1:
					return "R---";
				case 2:
					return "-W--";
				case 3:
					return "RW--";
				case 4:
					return "--C-";
				case 5:
					return "R-C-";
				case 6:
					return "-WC-";
				case 7:
					return "RWC-";
				case 8:
					return "---D";
				case 9:
					return "R--D";
				case 10:
					return "-W-D";
				case 11:
					return "RW-D";
				case 12:
					return "--CD";
				case 13:
					return "R-CD";
				case 14:
					return "-WCD";
				case 15:
					return "RWCD";
				default:
					return mask.ToString();
			}
		}

		/// <summary>
		/// Deny items show the raw letter pattern. For other items the wording depends on which
		/// permissions the row allows.
		/// </summary>
		public override string ToString()
		{
			if (Deny)
				return GetPermissionText((int)PermissionMask);
			else
			{
				bool blnR = ((int)PermissionMask & 0x1) != 0;
				bool blnW = ((int)PermissionMask & 0x2) != 0;
				bool blnC = ((int)PermissionMask & 0x4) != 0;
				bool blnD = ((int)PermissionMask & 0x8) != 0;


				// The switch is keyed on the possible mask. For example, possible 0x03 with mask 3
				// sets blnW, so the result is "Write": write is checked before read.
				switch ((int)PermissionPossibleMask)
				{
					case 0x01:  //r-
						if (blnR)
							return "Read";
						else
							return "None";
					// When only write is possible, a mask without the write bit is shown as
					// "Read".
					case 0x02:  //-w
						if (blnW)
							return "Write";
						else
							return "Read";
					case 0x03:  //rw
						if (blnW)
							return "Write";
						else if (blnR)
							return "Read";
						else
							return "None";
					// Any of delete, write or create shows "Delete" when only delete is possible.
					case 0x08:  //--d
						if (blnD || blnW || blnC)
							return "Delete";
						else
							return "None";
					// Examples with possible mask 0x0a: mask 0xa gives "-W-D", mask 8 gives "-D--"
					// and mask 2 gives "W---".
					case 0x0a:  //-wd
						if (this.PermissionMask == 0 && this.Deny)
							return "None";
						else if (this.PermissionMask == 0)
							return "Read";
						else
						{
							if (blnW)
							{
								if (blnD)
									return "-W-D";
							}
							if (blnD)
								return "-D--";
							else
								return "W---";
						}
					// Create and delete together give "Both".
					case 0x0c:  //--cd
						if (blnC)
						{
							if (blnD)
								return "Both";
						}
						if (blnC)
							return "Create";
						else if (blnD)
							return "Delete";
						else
							return "None";
					// Nonzero masks are shown with the read bit added. For example, mask 2 becomes
					// 3 and shows "RW--".
					case 0xe:
						if (this.PermissionMask == 0 && this.Deny)
							return "None";
						else if (this.PermissionMask == 0)
							return "Read";
						else
							return GetPermissionText((int)PermissionMask | 0x1);
					// Any other possible mask shows the plain letter pattern of the mask.
					default:
						return GetPermissionText((int)PermissionMask);
				}
			}
		}
	}

	class DataGridPermissionColumnStyle : DataGridColumnStyle
	{

		/// <summary>
		/// The delegate is kept in a field so that the same instance can be detached and reattached
		/// in Edit and Abort.
		/// </summary>
		private System.EventHandler m_oControlChanged;
		/// <summary>
		/// Edit records the edited row here, and the selection handler later commits to this row.
		/// </summary>
		int m_iRow;

		/// <summary>
		/// Raised after a combo selection has been written to the row.
		/// </summary>
		public event System.EventHandler BeganEdit;

		/// <summary>
		/// Only the combo is set up here; mapping name, header and width keep their base defaults.
		/// </summary>
		public DataGridPermissionColumnStyle() : base()
		{
			InitComboBox();
		}
		public DataGridPermissionColumnStyle(string mappingNameAndHeaderText, int width) : base()
		{
			this.InitProps(mappingNameAndHeaderText, mappingNameAndHeaderText, HorizontalAlignment.Left, width);
		}
		public DataGridPermissionColumnStyle(string mappingNameAndHeaderText, HorizontalAlignment alignment, int width) : base()
		{
			this.InitProps(mappingNameAndHeaderText, mappingNameAndHeaderText, alignment, width);
		}
		public DataGridPermissionColumnStyle(string mappingName, string headerText, HorizontalAlignment alignment, int width) : base()
		{
			this.InitProps(mappingName, headerText, alignment, width);
		}
		public DataGridPermissionColumnStyle(string mappingName, string headerText, HorizontalAlignment alignment) : base()
		{
			// Width defaults to 90, the same width GetPreferredSize reports.
			this.InitProps(mappingName, headerText, alignment, 90);
		}
		private void InitProps(string mappingName, string headerText, HorizontalAlignment alignment, int width)
		{
			this.MappingName = mappingName;
			this.HeaderText = headerText;
			this.Alignment = alignment;
			this.Width = width;
			this.NullText = System.DateTime.Today.ToShortDateString();
			this.InitComboBox();
		}


		#region Combo box stuff

		/// <summary>
		/// One combo serves every row. It stays hidden until Edit shows it over a cell.
		/// </summary>
		private ComboBox2 m_oControl = new ComboBox2(false);
		private bool m_fEditing = false;
		/// <summary>
		/// Records the possible mask the combo was last filled for. It starts at 0, so the first
		/// edit of a row with a nonzero possible mask fills the combo.
		/// </summary>
		private ReadWriteCreateDeleteEnum m_iLastPermissionPossibleMask = 0;
		//Use this hashtable to map the item being
		//displayed to the item stored in the list
		private Hashtable m_oHash = new Hashtable();
		/// <summary>
		/// Set once, to the first non-null grid.
		/// </summary>
		private DataGrid m_oGrid = null;
		
		//Used to save the event handlers so they can be removed during an "abort"

		void InitComboBox()
		{
			m_oControlChanged = new System.EventHandler(this.ComboBoxSelectionChangeCommitted);
			this.m_oControl.Visible = false;
			this.m_oControl.Font = new Font("Courier New", 10);
			this.m_oControl.DropDownStyle = ComboBoxStyle.DropDownList;
			// Losing focus collapses the combo's bounds to empty and repaints, which hides it
			// without changing Visible.
			this.m_oControl.LostFocus += new System.EventHandler(this.LeftControl);
		}

		public ComboBoxStyle DropDownStyle
		{
			get { return m_oControl.DropDownStyle; }
			set { m_oControl.DropDownStyle = value; }
		}
		public void Clear()
		{
			m_oControl.Items.Clear();
			m_oHash.Clear();
		}
		/// <summary>
		/// Detaches the handler and clears the editing flag, so nothing is written for the aborted
		/// edit.
		/// </summary>
		protected override void Abort(int rowNum)
		{
			m_fEditing = false;
			m_oControl.SelectionChangeCommitted -= m_oControlChanged;
			Invalidate();
		}
		private void LeftControl(object sender, System.EventArgs e)
		{
			m_oControl.Bounds = Rectangle.Empty;
			Invalidate();
		}
		/// <summary>
		/// Stores the selected PermissionListItem itself as the cell value.
		/// </summary>
		private void MyCommit(CurrencyManager source, int rowNum)
		{
			m_fEditing = false;
			PermissionListItem oItem = GetValueFromControlSelection();
			this.SetColumnValueAtRow(source, rowNum, oItem);
		}
		/// <summary>
		/// Writes only if the user committed a selection. It always hides the combo and reports
		/// success.
		/// </summary>
		protected override bool Commit(System.Windows.Forms.CurrencyManager source, int rowNum)
		{
			if (m_fEditing)
			{
				MyCommit(source, rowNum);
			}
			m_oControl.Visible = false;
			Invalidate();
			return true;
		}
		protected override void Edit(System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			if (!m_fEditing)
			{ 
				m_iRow = rowNum;
				//Retrieve the permission for the current row in the column and display it
				PermissionListItem oItem = (PermissionListItem)GetColumnValueAtRow(source,rowNum);
				// Rows with no possible permissions get no combo.
				if (oItem.PermissionPossibleMask != 0)
				{ 
					//Make sure the event handler for committing the selection is
					//"null" until we want it.  We don't want it to fire while we're
					//setting the current value
					m_oControl.SelectionChangeCommitted -= m_oControlChanged;
					if (cellIsVisible) 
					{
						if (m_iLastPermissionPossibleMask != oItem.PermissionPossibleMask)
						{
							RequeryComboBox(oItem.PermissionPossibleMask, oItem.PermissionMask, oItem.Deny);
							m_iLastPermissionPossibleMask = oItem.PermissionPossibleMask;
						}
						// The combo is inset 2 pixels inside the cell. The 4 pixels of height
						// removed here match the extra 4 the size methods add.
						this.m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 3, bounds.Height - 4);
						SelectValueInControl(oItem.PermissionMask);
						m_oControl.Visible = true;
						//Set the focus after the control is displayed
						m_oControl.Invoke(new VoidDelegate(SetFocusToControl));
					}
					else
					{
						// For a cell that is not visible, the value is still selected but the
						// combo stays hidden.
						SelectValueInControl(oItem.PermissionMask);
						m_oControl.Visible = false;
					}
					m_oControl.SelectionChangeCommitted += m_oControlChanged;
					if (m_oControl.Visible)
						this.DataGridTableStyle.DataGrid.Invalidate(bounds);
				}
			}
		}
		/// <summary>
		/// Fill the combobox based on the specified permissions.
		/// </summary>
		private void RequeryComboBox(ReadWriteCreateDeleteEnum permissionPossible, ReadWriteCreateDeleteEnum permission, bool deny)
		{
			m_oControl.Items.Clear();
			m_oHash.Clear();
			// This is the four-bit complement of the possible mask, so a candidate i is kept only
			// if it has no impossible bit. For example, possible 0xa gives 0x5, which keeps 0, 2,
			// 8 and 10.
			int iNotPossibleMask = ((int)permissionPossible & 0xf) ^ 0xf;
			int iPossibleMask = (int)permissionPossible & 0xf;
			// With deny set, every subset of the possible mask is listed, including 0.
			if (deny)
			{
				for (int i = 0; i <= 15; i++)
				{
					if ((iNotPossibleMask & i) == 0)
						this.AddItemToComboBoxAndHash(permissionPossible, deny, (ReadWriteCreateDeleteEnum)i);
				}
			}
			else 
			{
				bool blnIsReadPossible = (iPossibleMask & 0x1) == 0x1;
				// With deny clear, 0 is always listed first.
				this.AddItemToComboBoxAndHash(permissionPossible, deny, 0);
				if (blnIsReadPossible)
				{
					// When read is possible, only odd masks are listed, that is, masks that
					// include read. For example, possible 0x3 gives 0, 1 and 3.
					for (int i = 1; i <= 15; i+=2)
					{
						if ((iNotPossibleMask & i) == 0)
							this.AddItemToComboBoxAndHash(permissionPossible, deny, (ReadWriteCreateDeleteEnum)i);
					}
				}
				else
				{
					// When read is not possible, the loop starts at 2. For example, possible 0xc
					// gives 0, 4, 8 and 12.
					for (int i = 2; i <= 15; i++)
					{
						if ((iNotPossibleMask & i) == 0)
							this.AddItemToComboBoxAndHash(permissionPossible, deny, (ReadWriteCreateDeleteEnum)i);
					}
				}
			}
			// A mask that is not in the list finds no entry, so the Hashtable lookup yields null.
			this.m_oControl.SelectedItem = m_oHash[permission];
		}

		private void AddItemToComboBoxAndHash(ReadWriteCreateDeleteEnum permissionPossible, bool deny, ReadWriteCreateDeleteEnum permission)
		{
			PermissionListItem oItem = new PermissionListItem();
			oItem.Deny = deny;
			oItem.PermissionPossibleMask = permissionPossible;
			oItem.PermissionMask = permission;
			// Each mask is added at most once per fill, which matters because Hashtable.Add throws
			// on a duplicate key.
			m_oHash.Add(permission, oItem);
			m_oControl.Items.Add(oItem);
		}

		private void SetFocusToControl()
		{
			m_oControl.Focus();
		}
		private PermissionListItem GetValueFromControlSelection()
		{
			return (PermissionListItem)m_oControl.SelectedItem;
		}
		private void SelectValueInControl(ReadWriteCreateDeleteEnum val)
		{
			m_oControl.SelectedItem = m_oHash[val];
		}
		#endregion

		protected override void ConcedeFocus()
		{
			m_oControl.Visible = false;
		}
		protected override System.Drawing.Size GetPreferredSize(Graphics g, object value)
		{
			// Height is the combo height plus the 4-pixel inset used in Edit.
			return new Size(90, m_oControl.PreferredHeight + 4);
		}
		protected override int GetMinimumHeight()
		{
			return m_oControl.PreferredHeight + 4;
		}
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return m_oControl.PreferredHeight + 4;
		}
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}
		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, bool alignToRight)
		{
			// By default cells are painted with a red background and blue text.
			Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
		}
		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight)
		{
			// The cell value must be a PermissionListItem, or the cast throws.
			PermissionListItem iItem = (PermissionListItem)GetColumnValueAtRow(source, rowNum);
			string strTextToDisplay = iItem.ToString();

			Rectangle rect = bounds;
			g.FillRectangle(backBrush, rect);

			int iXOfficeMargin;
			Font oFont = this.m_oControl.Font;
			// With right alignment, a 90-pixel cell and 40-pixel text give a margin of 48. The
			// margin never goes below 2.
			if (this.Alignment == HorizontalAlignment.Right)
			{
				Int32 iTextSize = g.MeasureString(strTextToDisplay, oFont).ToSize().Width;
				iXOfficeMargin = rect.Width - iTextSize - 2;
				if (iXOfficeMargin < 2)
					iXOfficeMargin = 2;
			}
			else
			{
				iXOfficeMargin = 2;
			}
			// Offset moves the rectangle without narrowing it.
			rect.Offset( iXOfficeMargin, 2);
			rect.Height -= 2;
			g.DrawString(strTextToDisplay,
				oFont,
				foreBrush, 
				rect);

		}
		protected override void SetDataGridInColumn(System.Windows.Forms.DataGrid oGrid) 
		{
			base.SetDataGridInColumn(oGrid);
			// Only the first non-null grid receives the combo, so it is never added twice.
			if (this.m_oGrid == null && oGrid != null)
			{
				this.m_oGrid = oGrid;
				this.m_oGrid.Controls.Add(this.m_oControl);
			}
		}

		#region Control event handlers
		/// <summary>
		/// Called on a user selection. It marks editing, tells the grid the cell is being edited,
		/// commits straight to the recorded row through the CurrencyManager for the grid's
		/// DataSource, and then raises BeganEdit.
		/// </summary>
		private void ComboBoxSelectionChangeCommitted(object sender, System.EventArgs e)
		{
			m_fEditing = true;

			base.ColumnStartedEditing(m_oControl);

			CurrencyManager oCM = (CurrencyManager)m_oGrid.BindingContext[m_oGrid.DataSource];
			MyCommit(oCM, m_iRow);
			if (BeganEdit != null)
				BeganEdit(this, new System.EventArgs());
		}
		#endregion
	}
}
