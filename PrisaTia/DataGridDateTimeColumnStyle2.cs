/*
 * Provides a DataGrid column that edits NullableDateWithDefault values as free text in a text box
 * and parses the text on commit. Edit fills the box from the cell with the change handler
 * detached, then reattaches it so the first typed change marks the column as editing and raises
 * BeganEdit. Commit parses the text against the cell's default; on failure it hides the box, tells
 * the grid the commit was refused and throws a FriendlyException. An optional input column blocks
 * typing into this cell while that row's input value is empty.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using WelleFen;
using System.Data;


namespace PrisaTia
{
	public class DataGridDateTimeColumnStyle2 : DataGridColumnStyle 
	{
		/// <summary>
		/// Single delegate for TextBoxTextChanged, so it can be detached and reattached exactly.
		/// </summary>
		protected EventHandler m_oControlChanged;
		private System.Windows.Forms.DataGrid m_oGrid;
		private TextBox2 m_oControl = new TextBox2();
		/// <summary>
		/// True from the first typed change until Commit or Abort.
		/// </summary>
		protected bool m_fEditing = false;

		public DataGridDateTimeColumnStyle2(string mappingNameAndHeaderText)
		{
			m_oControl.MaxLength = 50;
			MappingName = mappingNameAndHeaderText;
			HeaderText = mappingNameAndHeaderText;
			float screenRatioX = WindowUtilities.GetDPIRatioX();
			// 88 pixels at normal DPI, scaled to 110 at a ratio of 1.25.
			Width = (int)(88*screenRatioX);
			NullText = "";
			InitTextBox();
		}
		/// <summary>
		/// Skips the mapping name, header, width and null text set by the other constructor.
		/// </summary>
		public DataGridDateTimeColumnStyle2()
		{
			InitTextBox();
		}
		public event EventHandler BeganEdit;
		private void InitTextBox() 
		{
			m_oControlChanged = new System.EventHandler(TextBoxTextChanged);
			m_oControl.TextAlign = Alignment;
			m_oControl.Visible = false;
			
			m_oControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(CheckReadOnlyOnKeyPress);

		}
		/// <summary>
		/// Clearing the flag means the next Commit writes nothing, so the typed text is dropped.
		/// </summary>
		protected override void Abort(int rowNum) 
		{
			m_fEditing = false;
			Invalidate();
		}
		protected override void ConcedeFocus() 
		{
			m_oControl.Visible = false;
		}

		/// <summary>
		/// Set by Edit when the input column is empty in the current row.
		/// </summary>
		private bool m_fNoInTime = false;
		/// <summary>
		/// Column whose value in the current row must be non-null before this column accepts text.
		/// </summary>
		public DataColumn InColumnForThisOutColumn = null;
		protected override bool Commit(System.Windows.Forms.CurrencyManager source, int rowNum) 
		{
			if (m_fEditing) 
			{
				// The existing value supplies the default the parser uses.
				NullableDateWithDefault ndwd = (NullableDateWithDefault)GetColumnValueAtRow(source,rowNum);
				NullableDate nd = null;
				try
				{
					nd = NullableDate.Parse(m_oControl.Text,ndwd.Default,0);
				}
				catch (FormatException e)
				{
					// On a parse failure the edit is dropped and the grid notified before the user
					// sees the message.
					m_fEditing = false;
					m_oControl.Visible = false;
					Invalidate();
					ctlOverridenDataGrid.CommitRefused(this, rowNum);
					throw new FriendlyException(e.Message);
				}
				// A copy of the old value receives the parsed result, so its default carries over
				// and a new object is written to the row.
				NullableDateWithDefault ndwdNew = new NullableDateWithDefault(ndwd);
				nd.CopyTo(ndwdNew);
				SetColumnValueAtRow(source,rowNum, ndwdNew);  
			}
			m_fEditing = false;
			m_oControl.Visible = false;
			Invalidate();
			return true;
		}

		/// <summary>
		/// Only a read-only column rejects keys; it also detaches the change handler so the
		/// swallowed key can't start an edit.
		/// </summary>
		private void CheckReadOnlyOnKeyPress(System.Object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (this.ReadOnly)
			{
				m_oControl.TextChanged -= m_oControlChanged;
				StandardMsgs.Warn("Permission Denied","Read Only");
				e.Handled = true;
			}
		}
		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{

			// Text is loaded only when no edit is pending, so entering Edit again keeps what was
			// typed.
			if (!m_fEditing)
			{
				System.Data.DataRowView orv = (DataRowView)source.Current;
				m_fNoInTime = false;
				if (this.InColumnForThisOutColumn != null)
				{
					NullableDate ndIn = (NullableDate)orv[InColumnForThisOutColumn.ColumnName];
					if (ndIn.IsNull)
						m_fNoInTime = true;
				}
				NullableDateWithDefault oValue = (NullableDateWithDefault)GetColumnValueAtRow(source, rowNum);
				// Detached while Text is set so loading the value doesn't count as an edit.
				m_oControl.TextChanged -= m_oControlChanged;
				m_oControl.Text = oValue.ToString();
				if (m_oControl.Text.Length > 0)
				{
					// Selects the whole value so typing replaces it.
					m_oControl.Select(0,m_oControl.Text.Length);
				}
				// For an Added row the box hides itself on leave unless the user types;
				// TextBoxTextChanged removes that handler.
				if(orv.Row.RowState == System.Data.DataRowState.Added)
				{
					m_oControl.Leave += new EventHandler(HideControlOnLeave);
				}
				m_oControl.TextChanged += m_oControlChanged;
			}
			if (cellIsVisible)
			{
				bool fVisible = m_oControl.Visible;
				m_oControl.Bounds = new Rectangle(bounds.X+2, bounds.Y+2, bounds.Width-3, bounds.Height-4);
				m_oControl.Visible = true;
				
				

				// Invoke runs the focus call synchronously on the thread that owns the box.
				m_oControl.Invoke(new BoolDelegate(SetFocusToControl),new object[]{!fVisible});
				Invalidate();
			}
			else
			{
				m_oControl.Visible = false;
			}
		}
		private void HideControlOnLeave(System.Object sender, EventArgs e)
		{
			m_oControl.Leave -= new EventHandler(HideControlOnLeave);		
			m_oControl.Hide();
		}
		protected void SetFocusToControl(bool selectAll)
		{
			m_oControl.Focus();
		}

		protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, Object value) 
		{
			return new Size(90,m_oControl.PreferredHeight+4);
		}
		protected override int GetMinimumHeight() 
		{
			return this.m_oControl.PreferredHeight+4;
		}
		protected override int GetPreferredHeight(Graphics g, object value)
		{
			return this.m_oControl.PreferredHeight+4;
		}
		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum) 
		{
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, bool alignToRight) 
		{
			Paint(g, bounds, source, rowNum, System.Drawing.Brushes.Red, System.Drawing.Brushes.Blue, alignToRight);
		}

		protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, System.Drawing.Brush backBrush, System.Drawing.Brush foreBrush, bool alignToRight) 
		{

			// Text is always right-aligned: a cell 100 pixels wide with text 60 wide gives xPos
			// 38, and xPos never drops below 2.
			NullableDateWithDefault oValue = (NullableDateWithDefault)GetColumnValueAtRow(source, rowNum);

			string tText = oValue.ToString();

			Rectangle r = bounds;

			
			g.FillRectangle(backBrush, r);
			int xPos;
			{
				// Draw text right aligned
				int width = g.MeasureString(tText,this.DataGridTableStyle.DataGrid.Font).ToSize().Width;
				xPos = r.Width - width - 2;
				if(xPos < 2) 
					xPos = 2;
			}
			// NoClip lets text that overflows the rectangle still be drawn.
			StringFormat fmt = new StringFormat();
			fmt.Alignment = StringAlignment.Near;
			fmt.FormatFlags = StringFormatFlags.NoClip;

			r.Offset(xPos, 2);
			r.Height -= 2;
			g.DrawString(tText, this.DataGridTableStyle.DataGrid.Font, foreBrush, r, fmt);
		}
 
		/// <summary>
		/// Adds the box to the first non-null grid only.
		/// </summary>
		protected override void SetDataGridInColumn(DataGrid oGrid) 
		{
			base.SetDataGridInColumn(oGrid);
			if (m_oGrid == null && oGrid != null)
			{
				
				m_oGrid = oGrid;
				m_oGrid.Controls.Add(m_oControl);
			}
		}


		private void TextBoxTextChanged(object sender, EventArgs e) 
		{	
			// Typing into this cell while the input value is empty hides the box and throws
			// without starting an edit.
			if (m_fNoInTime && m_oControl.Text.Trim().Length > 0)
			{
				m_fEditing = false;
				m_oControl.Visible = false;
				Invalidate();
				throw new FriendlyException("First enter an in time. In must be entered before out.");
			}
			m_oControl.Leave -= new EventHandler(HideControlOnLeave);
			// Detached so this runs once per edit session; Edit reattaches it.
			m_oControl.TextChanged -= m_oControlChanged;
			m_fEditing = true;
			ctlOverridenDataGrid.StartedEditing(this, m_oControl);
			if (BeganEdit != null)
			{
				BeganEdit(this,new EventArgs());
			}			
		}
	
	}
}
