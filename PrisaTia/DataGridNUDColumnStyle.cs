/*
 * Edits numeric grid cells through one ctlAxNUD control, added to the grid and moved over the cell
 * being edited. A cell may hold a plain number, a NullableDecimal when ExpectNullableDecimals is
 * set, or, after EnableCells, a PossibleReadOnlyCell wrapping either. Edit loads the value times
 * Multiplier into the control with TextChanged detached, and the first real text change runs
 * NumericUpDownTextChanged, which checks read-only flags and locks before setting m_fEditing.
 * Commit writes back the control value divided by Multiplier only when m_fEditing is set, and
 * Paint draws the stored value right-aligned with m_tFormat.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using WelleFen;
using System.Collections;


namespace PrisaTia {
	public class DataGridNUDColumnStyle : DataGridColumnStyle {
		/// <summary>
		/// Kept as one delegate instance so Edit and NumericUpDownTextChanged can detach and
		/// reattach the same handler.
		/// </summary>
		protected EventHandler m_oControlChanged;
		/// <summary>
		/// Custom numeric format used by Paint, built by the DecimalPlaces setter or given directly
		/// to SetDecimalPlacesAndFormat.
		/// </summary>
		protected string m_tFormat;

		public bool ExpectNullableDecimals;
		protected ctlAxNUD m_oControl = new ctlAxNUD();
		private DataGrid m_oGrid;
		/// <summary>
		/// Set only by EnableCells; when true, cell values must be PossibleReadOnlyCell and Commit
		/// writes into that object instead of the row.
		/// </summary>
		private bool m_fExpectPossibleReadOnlyCells;
		private ArrayList m_oLocksOnGrid;
		private ArrayList m_oLocksOnForm;
		private string m_tMessageOnLock;
		protected bool m_fEditing = false;

		/// <summary>
		/// Row IDs in locksOnGrid block editing with messageOnLock; the row ID of each cell whose
		/// edit starts is added to locksOnForm if it is not already there.
		/// </summary>
		public void EnableCells(ArrayList locksOnGrid, ArrayList locksOnForm, string messageOnLock){
			m_fExpectPossibleReadOnlyCells = true;
			m_oLocksOnGrid = locksOnGrid;
			m_oLocksOnForm = locksOnForm;
			m_tMessageOnLock = messageOnLock;
		}

		/// <summary>
		/// Also collects every committed cell in addToListOnChange, once each, and subscribes
		/// beganEditEventHandler to BeganEdit.
		/// </summary>
		public void EnableCells(ArrayList locksOnGrid, ArrayList locksOnForm, string messageOnLock, ArrayList addToListOnChange, EventHandler beganEditEventHandler) {
			EnableCells(locksOnGrid, locksOnForm, messageOnLock);
			AddToListOnChange = addToListOnChange;
			BeganEdit += beganEditEventHandler;
		}

		public ArrayList AddToListOnChange = null;
		public PossibleReadOnlyCell m_oCell = null; //255830 - field needs to be accessed by ImportTimeSheets form.
		public Decimal Multiplier = 1; //allow a multiplier for cases where we want to show a percentage, but want to save in a decimal column.


		public DataGridNUDColumnStyle(string mappingNameAndHeaderText) {
			Init(mappingNameAndHeaderText, mappingNameAndHeaderText);
		}

		public DataGridNUDColumnStyle(string mappingName, string headerText) {
			Init(mappingName, headerText);
		}

		private void Init(string mappingName, string headerText) {
			MappingName = mappingName;
			HeaderText = headerText;
			float fDPIRatioX = WindowUtilities.GetDPIRatioX();
			// The base width is 64 pixels scaled by the horizontal DPI ratio, for example 96 at a
			// ratio of 1.5.
			this.Width = (int)(64 * fDPIRatioX);
			this.NullText = "0";
			InitNumericUpDown();
			m_oControl.TabEnable = false;
		}

		/// <summary>
		/// Widens to 96 pixels, or 128 with the check box shown, before DPI scaling.
		/// </summary>
		public void SetLongWidth() {
			int iWidth = 96;
			if (ShowCheckBox) iWidth += 32;
			float fDPIRatioX = WindowUtilities.GetDPIRatioX();
			this.Width = (int)(iWidth * fDPIRatioX);
		}

		public event EventHandler BeganEdit;

		public decimal Maximum {
			set {
				m_oControl.Maximum = value;
			}
			get {
				return m_oControl.Maximum;
			}
		}
		public bool ShowCheckBox {
			set {
				m_oControl.ShowCheckBox = value;
			}
			get {
				return m_oControl.ShowCheckBox;
			}
		}
		
		public decimal Minimum {
			set {
				m_oControl.Minimum = value;
			}
			get {
				return m_oControl.Minimum;
			}
		}

		public int DecimalPlaces {
			get { return m_oControl.DecimalPlaces; }
			set {
				m_oControl.DecimalPlaces = value;
				if (value <=0) {
					m_tFormat = "0";
				} else {
					m_tFormat = "0.";
					for (int i=1;i<=value;i++) {
						m_tFormat += "0";
					}
				}
				// Builds a three-section format: 2 places give "0.00;-0.00; ", so positive and
				// negative values show two decimals and zero shows a single space.
				m_tFormat = m_tFormat + ";-" + m_tFormat + "; ";
			}
		}

		public void SetDecimalPlacesAndFormat(int decimalPlaces, string format) {
			m_oControl.DecimalPlaces = decimalPlaces;
			m_tFormat = format;
		}


		/// <summary>
		/// Setting DecimalPlaces to 2 also initialises m_tFormat, and the range is opened to the
		/// whole decimal range.
		/// </summary>
		private void InitNumericUpDown() {
			m_oControlChanged = new EventHandler(NumericUpDownTextChanged);
			DecimalPlaces = 2;
			m_oControl.Visible = false;
			m_oControl.Maximum = System.Decimal.MaxValue;
			m_oControl.Minimum = System.Decimal.MinValue;
			AddToListOnChange = new ArrayList();
		}

		/// <summary>
		/// Drops a pending edit by clearing the flag, so the next Commit writes nothing.
		/// </summary>
		protected override void Abort(int rowNum) {
			m_fEditing = false;
			this.Invalidate();
		}

		protected override void ConcedeFocus() {
			this.m_oControl.Visible = false;
		}

		/// <summary>
		/// In cell mode the new value goes into the PossibleReadOnlyCell read from the row;
		/// otherwise it is written through SetColumnValueAtRow. Either way the control value is
		/// divided by Multiplier, so 25 with Multiplier 100 stores 0.25, and Multiplier must not be
		/// zero.
		/// </summary>
		protected override bool Commit(System.Windows.Forms.CurrencyManager source, int rowNum) {
			if (m_fEditing) {
				m_fEditing = false;
				if (m_fExpectPossibleReadOnlyCells) {
					m_oCell = (PossibleReadOnlyCell)GetColumnValueAtRow(source, rowNum);
					if (ExpectNullableDecimals) {
						NullableDecimal valueToUse = m_oControl.Value; //copy so as not to modify the control's value. 
						if (!valueToUse.IsNull) {
							valueToUse.Decimal = valueToUse.Decimal / this.Multiplier;
						}
						m_oCell.Value = valueToUse; 
					}
					else {
						m_oCell.Value = this.m_oControl.Value.Decimal / this.Multiplier;
					}
					// The Contains check keeps each cell in the list once, however often it is
					// committed.
					if (AddToListOnChange != null) {
						if (!AddToListOnChange.Contains(m_oCell)) {
							AddToListOnChange.Add(m_oCell);
						}
					}
				}
				else {
					// Mono's grid edits its add-new row before adding it to the list: add it now.
					if (rowNum >= source.Count) {
						source.AddNew();
					}
					if (ExpectNullableDecimals) {
						NullableDecimal valueToUse = m_oControl.Value; //copy so as not to modify the control's value. 
						if (!valueToUse.IsNull) {
							valueToUse.Decimal = valueToUse.Decimal / this.Multiplier;
						}
						SetColumnValueAtRow(source, rowNum, valueToUse); 
					}
					else {
					    this.SetColumnValueAtRow(source, rowNum, this.m_oControl.Value.Decimal / this.Multiplier);
				    }
				}
			}
			this.m_oControl.Visible = false;
            return true;
		}

		/// <summary>
		/// A boxed int cannot be unboxed straight to decimal, so it is unboxed as int first; any
		/// other type must already be a boxed decimal or the cast throws.
		/// </summary>
		private Decimal ConvertObjectToDecimal(object val) { 
			if (val is int) {
				int valInt = (int)val;
				return (decimal)valInt; 
			}
			return (decimal)val; 
		}

		protected override void Edit(CurrencyManager source, int rowNum,
			Rectangle bounds, bool readOnly, string instantText,
			bool cellIsVisible) {
			object valObj = GetColumnValueAtRow(source, rowNum);
			// m_oCell is refreshed on every call, even mid-edit, and NumericUpDownTextChanged
			// reads it for its read-only checks.
			m_oCell = m_fExpectPossibleReadOnlyCells ? (PossibleReadOnlyCell)valObj : null;
			bool allowEdit = m_oCell == null || m_oCell.Behavior != CellBehaviorEnum.DisplayOnly;

			// The value is loaded only when no edit is under way, so repeated Edit calls keep what
			// the user typed; the handler is detached meanwhile so the load does not count as an
			// edit.
			if (!m_fEditing) {
				if (allowEdit) {
					m_oControl.TextChanged -= m_oControlChanged;
					if (m_fExpectPossibleReadOnlyCells) {
						if (ExpectNullableDecimals) {
							NullableDecimal valueToUse = (NullableDecimal)m_oCell.Value;
							if(!valueToUse.IsNull) {
								valueToUse.Decimal = valueToUse.Decimal * this.Multiplier; 
							}
							m_oControl.Value = valueToUse;
						}
						else {
							this.m_oControl.Value = new NullableDecimal(ConvertObjectToDecimal(m_oCell.Value) * this.Multiplier);
						}
					}
					else {
						if (ExpectNullableDecimals) {
							NullableDecimal valueToUse = (NullableDecimal)valObj;
							if (!valueToUse.IsNull) {
								valueToUse.Decimal = valueToUse.Decimal * this.Multiplier; 
							}
							m_oControl.Value = valueToUse;
						}
						else {
							NullableDecimal valueToUse = new NullableDecimal(valObj);
							valueToUse.Decimal = valueToUse.Decimal * this.Multiplier; 
							m_oControl.Value = valueToUse;
						}
					}
					m_oControl.TextChanged += m_oControlChanged;
				}
			}

			// DisplayOnly cells never show the control; otherwise it sits inside the cell with a
			// 2-pixel inset and is shown and focused only if it was hidden.
			if (cellIsVisible && allowEdit ) {
				this.m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2,
					bounds.Width - 3, bounds.Height - 2);
				bool fSaveVisible = m_oControl.Visible; 
				if (!fSaveVisible) {
					this.m_oControl.Visible = true;
					this.m_oControl.Invoke(new VoidDelegate(SetFocusToControl));
				}
			}
			else {
				this.m_oControl.Visible = false;
			}
		}

		protected void SetFocusToControl() {
			this.m_oControl.Focus();
		}

		protected override Size GetPreferredSize(Graphics g, object value) {
			return new Size(90,  m_oControl.PreferredHeight + 4);
		}

		protected override int GetMinimumHeight() {
			return m_oControl.PreferredHeight + 4;
		}

		protected override int GetPreferredHeight(Graphics g, object value) {
			return m_oControl.PreferredHeight + 4;
		}

		protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum) {
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,
			int rowNum, bool alignToRight) {
			Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds,
			System.Windows.Forms.CurrencyManager source,
			int rowNum, Brush backBrush, Brush foreBrush,
			bool alignToRight) {
			string s = "";
			try { 
				object valObj = GetColumnValueAtRow(source, rowNum);
				// In cell mode any value other than a PossibleReadOnlyCell throws; a null or
				// DBNull inner value shows the cell's own NullText when it has one, else the
				// column's NullText.
				if (m_fExpectPossibleReadOnlyCells) {
					if (!(valObj is PossibleReadOnlyCell)) {
						throw new System.ApplicationException("Expected a PossibleReadOnlyCell, but cell contained another type of object.");
					}
					else {
						PossibleReadOnlyCell oCell = (PossibleReadOnlyCell)valObj;
						if (ExpectNullableDecimals) {
							if ((oCell.Value != null) && (!DBNull.Value.Equals(oCell.Value))) {
								NullableDecimal value = (NullableDecimal)oCell.Value;
								if (value.IsNull) {
									s = this.NullText;
								}
								else {
									s = (value.Decimal * this.Multiplier).ToString(m_tFormat);
								}
							}
							else {
								if (oCell.NullText == null) {
									s = this.NullText;
								}
								else {
									s = oCell.NullText;
								}
							}
						}
					    else if ((oCell.Value != null) && (!DBNull.Value.Equals(oCell.Value))) {
							s = (ConvertObjectToDecimal(oCell.Value) * this.Multiplier).ToString(m_tFormat);
						}
						else {
							if (oCell.NullText == null) {
								s = this.NullText;
							}
							else {
								s = oCell.NullText;
							}
						}
					}
				}
				else {
					if (ExpectNullableDecimals) {
						NullableDecimal value = (NullableDecimal)valObj;
						if (value.IsNull) {
							s = this.NullText;
						}
						else {
							s = (value.Decimal * this.Multiplier).ToString(m_tFormat);
						}
					}
					else if (valObj == null || DBNull.Value.Equals(valObj)) {
						s = this.NullText;
					}
					else {
						s = (ConvertObjectToDecimal(valObj) * this.Multiplier).ToString(m_tFormat);
					}
				}
				// Right-aligns the text with a 2-pixel margin, clamped to 2 pixels from the left
				// when it does not fit.
				Rectangle textBounds = bounds;

				g.FillRectangle(backBrush, textBounds);
				SizeF fsText = g.MeasureString(s, this.DataGridTableStyle.DataGrid.Font);
				Size sizText = fsText.ToSize();
				int textWidth = sizText.Width;
				int leftPos = textBounds.Width - textWidth - 2;
				if (leftPos < 2) leftPos = 2;
				textBounds.Offset(leftPos, 2);
				textBounds.Height -= 2;
				g.DrawString(s, this.DataGridTableStyle.DataGrid.Font,
					foreBrush, textBounds);
			}
			catch (System.Exception ex) {
				// Any error while choosing or drawing the text is rethrown with the header and
				// mapping names.
				string exceptionMessage = "A problem occured while painting a control.";
				if (HeaderText != null) exceptionMessage = exceptionMessage + " HeaderText=" + HeaderText + ".";
				if (MappingName != null) exceptionMessage = exceptionMessage + " MappingName=" + MappingName + ".";
				throw new System.ApplicationException(exceptionMessage, ex);
			}
		}

		protected override void SetDataGridInColumn(DataGrid oGrid) {
			// This is required, I believe, to keep track of the grid for later so we can fake focus issues.
			base.SetDataGridInColumn(oGrid);
			// Only the first non-null grid receives the control; later calls leave it where it is.
			if (m_oGrid == null && oGrid != null) {
				this.m_oControl.Visible = false;
				m_oGrid = oGrid;
				m_oGrid.Controls.Add(m_oControl);
			}
		}

		/// <summary>
		/// Runs on a text change after Edit reattached the handler. The checks apply in order: a
		/// read-only cell warns with its own message, a row ID in the grid locks warns with the
		/// lock message, and a plain cell on a read-only grid or column is refused. Each refusal
		/// hides the control and leaves m_fEditing false, so Commit stores nothing.
		/// </summary>
		private void NumericUpDownTextChanged(Object sender, System.EventArgs e) {
			if (this.m_oControl.InvokeRequired) {
				throw new ApplicationException("Invoke required");
			}
			if ((m_oCell != null) && (m_oCell.Behavior == CellBehaviorEnum.IsReadOnly)) {
				this.m_oControl.Visible = false;
				StandardMsgs.Warn(m_oCell.MessageOnWriteAttempt, "Read Only");
			}
			else {
				if ((m_oCell != null) && (m_oLocksOnGrid.Contains(m_oCell.RowID))) {
					this.m_oControl.Visible = false;
					StandardMsgs.Warn(m_tMessageOnLock, "Read Only");
				}
				else {
					if ((m_oCell == null) && ((m_oGrid.ReadOnly) || (this.ReadOnly))) {
						m_oControl.Visible = false;
						StandardMsgs.Warn("Permission Denied", "Read Only");
					}
					else {
						// Records the row as locked by this form the first time its edit starts.
						if ((m_oLocksOnForm != null)&&(!m_oLocksOnForm.Contains(m_oCell.RowID))) {
							m_oLocksOnForm.Add(m_oCell.RowID);
						
						}
						// Detaching here means later keystrokes in the same edit skip these
						// checks; Edit reattaches the handler for the next edit.
						m_oControl.TextChanged -= m_oControlChanged;
						m_fEditing = true;
						ctlOverridenDataGrid.StartedEditing(this, m_oControl);
						if (BeganEdit != null) {
							BeganEdit(this, new EventArgs());
						}
					}
				}
			}
		}
	}
}
