using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Collections;

using TorreRix;
using SelriVel;

namespace PrivaFen
{
	/// <summary>
	/// Summary description for DataGridSecondsPeriodIDColumnStyle.
	/// </summary>
	internal class DataGridSecondsPeriodIDColumnStyle : DataGridColumnStyle
	{
		/// <summary>
		/// Subscribers are attached straight to the hosted control, so they fire on every change in
		/// it, including ones made while loading a value.
		/// </summary>
		public event EventHandler ValueChanged
		{
			add { m_oControl.ValueChanged += value; }
			remove { m_oControl.ValueChanged -= value; }
		}
		private EventHandler m_oControlChanged;
		private ctlSecondsPeriodID m_oControl = new ctlSecondsPeriodID();
		private bool m_fEditing = false;
		
		public ArrayList AddToListOnChange = null;

		// public constructors
		public DataGridSecondsPeriodIDColumnStyle()
		{
			InitComboBox();
		}

		public DataGridSecondsPeriodIDColumnStyle
			(string mappingNameAndHeaderText, int width)
		{
			InitProps(mappingNameAndHeaderText, mappingNameAndHeaderText, HorizontalAlignment.Left, width);
		}

		public DataGridSecondsPeriodIDColumnStyle
			(string mappingNameAndHeaderText, HorizontalAlignment alignment, int width)
		{
			InitProps(mappingNameAndHeaderText, mappingNameAndHeaderText, alignment, width);
		}
		public DataGridSecondsPeriodIDColumnStyle
			(string mappingName, string headerText, HorizontalAlignment alignment, int width)
		{
			InitProps(mappingName, headerText, alignment, width);
		}

		public DataGridSecondsPeriodIDColumnStyle
			(string mappingName, string headerText, HorizontalAlignment alignment)
		{
			InitProps(mappingName, headerText, alignment, 90);
		}

		// public event used to notify hosting form when the user begins editing the column value  
		public event EventHandler BeganEdit;

		// sets properies and initialize the hosted combo box  
		private void InitProps(string mappingName, string headerText,
			HorizontalAlignment alignment, int width)
		{
			this.MappingName = mappingName;
			this.HeaderText = headerText;
			this.Alignment = alignment;
			this.Width = width;
			this.NullText = "(null)";
			InitComboBox();
		}

		// Hosted combo-box-specific initializations  
		private void InitComboBox()
		{
			m_oControlChanged = new EventHandler(HostedControlValueChanged);
			m_oControl.Visible = false;
		}

		public void Init(frmLeaveRateWhen form)
		{
			m_oControl.Init(form);
		}

		// these private methods help implement the abstract members  

		// Abort an edit operation.  
		protected override void Abort(int rowNum)
		{
		}

		// commit an edit operation  
		// when the user has finished editing the grid, make sure we store the value  
		protected override bool Commit(CurrencyManager source, int rowNum)
		{
			// With no user change since Edit, the backing value is left as it is and only the
			// control is hidden.
			if(m_fEditing)
			{
				// get the selected value and convert it back to the backing value type  
				SecondsPeriodID val = GetValueFromControlSelection();
				m_fEditing = false;

				// now store this value in the backing store  
				// This requires a cast to the appropriate backing store type.  
				SecondsPeriodID spidValue  = (SecondsPeriodID) GetColumnValueAtRow
						(source, rowNum);
				// The new value is pushed along the Next chain only while each link Equals the old
				// value, so a run of identical follow-on periods changes together; the walk stops
				// at the first differing link. Nothing is pushed when Next is null.
				SecondsPeriodID spidNextValue = spidValue.Next;
				while(spidNextValue != null)
				{
					if(spidNextValue.Equals(spidValue))
					{
						val.CopyTo(spidNextValue);
						spidNextValue = spidNextValue.Next;
					}
					else
						spidNextValue = null;
				}
				// The edited cell is updated last because the chain walk compares each link
				// against spidValue's old contents; assigning first would make no link match.
				spidValue.PeriodID = val.PeriodID;
				spidValue.Seconds = val.Seconds;
			}

			m_oControl.Visible = false;
			Invalidate();
			return true;
		}

		// Prepare to initiate an edit oepration  
		// Basically, here we set up the embedded combobox  
		protected override void Edit(CurrencyManager source, int rowNum,
			Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			// Get the value in the grid to edit  
			SecondsPeriodID valToEdit = (SecondsPeriodID) GetColumnValueAtRow(source, rowNum);

			// While an edit is already under way the control keeps the user's pending value and is
			// not reset from the row.
			if(!m_fEditing)
			{
				// The handler is taken off while the cell's value is loaded into the control, so
				// that loading is not counted as a user edit that sets m_fEditing and raises
				// BeganEdit.
				m_oControl.ValueChanged -= m_oControlChanged;
				// now, when combobox shows this value, this won't trigger ValueChanged code  
				this.SelectValueInControl(valToEdit);
				m_oControl.ValueChanged += m_oControlChanged;
			}

			// Set the bounds of the hosted control and then make it visible  
			// This has the effect of moving to the embedded control on top of  
			// the grid where we can the user can edit it  
			if(cellIsVisible)
			{
				// The inset of 2 pixels keeps the cell's grid lines visible around the hosted
				// control.
				m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2,
					bounds.Width - 3, bounds.Height - 4);
				m_oControl.Visible = true;
			}
			else
			{
				m_oControl.Visible = false;
			}
		}

		private void SetFocusToControl()
		{
			m_oControl.Focus();
		}

		private SecondsPeriodID GetValueFromControlSelection()
		{
			SecondsPeriodID spidVal = new SecondsPeriodID();
			spidVal.Seconds = m_oControl.Seconds;
			spidVal.PeriodID = m_oControl.PeriodID;

			return(spidVal);
		}

		private void SelectValueInControl(SecondsPeriodID val)
		{
			m_oControl.Seconds=val.Seconds;
			m_oControl.PeriodID=val.PeriodID;
		}

		private string GetTextFromValue(SecondsPeriodID val)
		{
			string str;
			// Zero seconds reads as "None" whatever the period, and never becomes an arrow.
			if(val.Seconds == 0)
				str = "None";
			else
			{
				// A nonzero value equal to the one before it is shown as a down arrow instead of
				// text, so only the first of a repeated run shows its amount.
				if(val.Previous!=null && val.Previous.Equals(val))
					str="ArrowDown";
				else
					str= WelleFen.DateUtilities.ConvertSecondsToHoursText(val.Seconds, WelleFen.HoursFormat.decimalhours) + " " + m_oControl.Period(val.PeriodID); 
			}

			return(str);
		}

		// Give the initial size the grid should use for the hosted control  
		// The height must include two pixels for the bounding rectangle outline  
		protected override System.Drawing.Size GetPreferredSize(Graphics g, Object value)
		{
			// The 4 pixels on top of the control's height match the cell inset used in Edit.
			return new System.Drawing.Size(90, m_oControl.PreferredHeight+4);
		}

		// dimenstions for each cell in the grid  
		// This shouldn't the same value as from above or things look funny when a column is not in edit mode.  
		protected override int GetMinimumHeight()
		{
			return m_oControl.PreferredHeight+4;
		}

		// dimenstions for each cell in the grid  
		// This shouldn't the same value as from above or things look funny when a column is not in edit mode.  
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return m_oControl.PreferredHeight+4;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum)
		{
			this.Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum, bool alignToRight)
		{
			this.Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
		}

		// this version of the Paint method calls aboth the GetColVal() and GetTextFromVal().  
		// These two methods are kept seperate for better OO design.  
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			Object objColVal = GetColumnValueAtRow(source, rowNum);

			SecondsPeriodID spidColVal = (SecondsPeriodID)objColVal;

			StringFormat csFormat = new StringFormat();
			csFormat.FormatFlags = StringFormatFlags.NoWrap;

			Rectangle rec = bounds;

			g.FillRectangle(backBrush, rec);

			string strToPaint = GetTextFromValue(spidColVal);
			Font csWingdings;;
			// This string is only a marker from GetTextFromValue for drawing the arrow glyph; it
			// is not shown as text.
			if(strToPaint=="ArrowDown")
			{
				csFormat.Alignment=StringAlignment.Near;

				rec.Offset(22, 2);
				csWingdings = new System.Drawing.Font("Wingdings 3", 10, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 2);
				g.DrawString("Ü", csWingdings, foreBrush, rec, csFormat);
				return;
			}

			// The text is split at its first space: the hours part is right-aligned in a 45 pixel
			// box, and the rest, taken from that first space on, is drawn after it.
			string[] strarr = strToPaint.Split(' ');
			int nFirstPartLength = strarr[0].Length;

			strarr[0]=WelleFen.StringUtilities.RightAlignText(strarr[0], 7);

			csFormat.Alignment = StringAlignment.Far;
			rec.Offset(0, 2);
			rec.Width = 45;
			rec.Height += 2; // correction for Report
			g.DrawString(strarr[0], DataGridTableStyle.DataGrid.Font, foreBrush, rec, csFormat);
			
			csFormat.Alignment = StringAlignment.Near;
			rec.Width = bounds.Width - 45;

			// pixels
			int nSpaceBetweenWidth= g.MeasureString("999.00", DataGridTableStyle.DataGrid.Font).ToSize().Width;

			rec.Offset(nSpaceBetweenWidth+2, 0);
			g.DrawString(strToPaint.Substring(nFirstPartLength), DataGridTableStyle.DataGrid.Font, foreBrush, rec, csFormat);
		}

		protected override void SetDataGridInColumn(DataGrid grid)
		{
			base.SetDataGridInColumn(grid);
			// The one hosted control belongs to a single grid at a time, so it is taken out of any
			// earlier parent before being added to the new grid.
			if(m_oControl.Parent != null)
			{
				m_oControl.Parent.Controls.Remove(m_oControl);
			}
			if( grid != null)
			{
				grid.Controls.Add(m_oControl);
			}
		}

		// this event handler is associated with the embedded control  
		// it allows us to store changes as the user makes them.  
		// The grid writes back to its backing store only on CoomitEdit().  
		private void HostedControlValueChanged(object sender, System.EventArgs e)
		{
			//striping the handler because user us loaded 
			m_oControl.ValueChanged -=m_oControlChanged;

			m_fEditing = true;
			this.ColumnStartedEditing(m_oControl);

			// signal the hosting form so it can enable the Apply button  
			if(this.BeganEdit!=null)
			{
				BeganEdit(this, new System.EventArgs());
			}
		}
	}
}
