/*
 * Provides a DataGrid column whose cells hold SecondsPeriodID entries: an amount in seconds with a
 * period, optional limit fields, and a shared IneligibleMonthsProrate settings object. Entries are
 * chained through Previous and Next. An entry that equals its predecessor is painted as a single
 * glyph instead of repeating its text. Edit loads the current row's entry into one hosted
 * ctlSecondsPeriodID with the change handler detached, and the first user change marks the column
 * as editing. Commit reads the control into a new entry, copies it into each following entry that
 * matched the old value, overwrites the row's entry, and sets Dirty.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using PrisaTia;
using WelleFen;

namespace PrivaFen
{
	/// <summary>
	/// Held by reference, so every SecondsPeriodID built with the same instance shares it, and
	/// changing the prorate or ineligible-month values through one entry changes them for all of
	/// those entries.
	/// </summary>
	internal class IneligibleMonthsProrate 
	{
		public int IneligibleMonths;
		public bool ProrateFirst;
		public bool ProrateMiddle;
		public bool ProrateLast;
		public int TypeID;
		public bool ApplyFTE = true;
	}

    internal class SecondsPeriodID
    {
        public IneligibleMonthsProrate CommonSettings;
        public int Seconds;
        public int PeriodID;

        public WellaRia.LeavePeriodEnum LimitPeriod = WellaRia.LeavePeriodEnum.Annually;
        public int LimitMonth = 1;
        public int LimitDay = 1;
        /// <summary>
        /// int.MaxValue here means no limit; Equals compares the limit fields only when at least
        /// one side has a different value.
        /// </summary>
        public int LimitMaxSeconds = int.MaxValue;

        public SecondsPeriodID Previous;
        public SecondsPeriodID Next;

        internal SecondsPeriodID(IneligibleMonthsProrate commonSettings)
        {
            CommonSettings = commonSettings;
        }

        /// <summary>
        /// Two entries with zero seconds match whatever their PeriodID, because the bitwise OR of
        /// two ints is zero only when both are zero; otherwise Seconds and PeriodID must both
        /// match. For example, 0 and 0 with different periods are equal, while 28800 in two
        /// different periods is not. CommonSettings is not compared.
        /// </summary>
        public bool Equals(SecondsPeriodID target)
        { 
            bool fEquals = ((target.Seconds | this.Seconds) == 0);
            if (!fEquals)
            {
                fEquals = (target.Seconds == this.Seconds && target.PeriodID == this.PeriodID);
            }
            if (fEquals)
            {
                // Limit fields matter only when either side carries a limit, so two unlimited
                // entries stay equal even if their LimitPeriod, LimitMonth or LimitDay differ.
                if (target.LimitMaxSeconds != int.MaxValue || this.LimitMaxSeconds != int.MaxValue)
                {
                    fEquals = (target.LimitPeriod == this.LimitPeriod &&
                        target.LimitMonth == this.LimitMonth &&
                        target.LimitDay == this.LimitDay &&
                        target.LimitMaxSeconds == this.LimitMaxSeconds);
                }
            }
            return fEquals;
        }

        /// <summary>
        /// Copies the amount, period and limit fields, but not CommonSettings, Previous or Next, so
        /// the target keeps its place in the chain.
        /// </summary>
        public void CopyTo(SecondsPeriodID target)
        {
            target.Seconds = this.Seconds;
            target.PeriodID = this.PeriodID;
            target.LimitPeriod = this.LimitPeriod;
            target.LimitMaxSeconds = this.LimitMaxSeconds;
            target.LimitDay = this.LimitDay;
            target.LimitMonth = this.LimitMonth;
        }
    }

    internal class DataGridSecondsPeriodIDColumnStyle : DataGridColumnStyle
    {
		/// <summary>
		/// Kept in a field so that the same delegate instance can be removed from and re-added to
		/// the control's ValueChanged in Edit and HostedControlValueChanged.
		/// </summary>
		private EventHandler m_oControlChanged;
		public bool Dirty;
		public int TypeID;
        public IneligibleMonthsProrate CommonSettings;

        /// <summary>
        /// Subscribers are attached directly to the hosted control's event, so the control raises
        /// it rather than this column, and Edit's detaching does not affect them.
        /// </summary>
        public event EventHandler ValueChanged
        {
            add { m_oControl.ValueChanged += value; }
            remove { m_oControl.ValueChanged -= value; }
        }

        private ctlSecondsPeriodID m_oControl = new ctlSecondsPeriodID();
        private bool m_fEditing = false;

        public ArrayList AddToListOnChange = null;

        public DataGridSecondsPeriodIDColumnStyle()
        {
            InitComboBox();
        }
        
        public DataGridSecondsPeriodIDColumnStyle(string mappingNameAndHeaderText, int width, int typeID, IneligibleMonthsProrate commonSettings)
        {
            CommonSettings = commonSettings;
            TypeID = typeID;
            HeaderText = mappingNameAndHeaderText;
            this.MappingName = mappingNameAndHeaderText;
            Alignment = HorizontalAlignment.Left;
            Width = width;
            NullText = "(null)";
            InitComboBox();
        }

        public event EventHandler BeganEdit;

        private void InitComboBox()
        {
            // The handler is created but not attached yet; Edit attaches it after loading a row,
            // so values set before then never count as a user edit.
            m_oControlChanged = new EventHandler(HostedControlValueChanged);
			m_oControl.Visible = false;
        }

        public void Init(frmLeaveRateWhen form, QuaroTo.Global global)
        {
            m_oControl.Init(form, global);
        }

		protected override void Abort(int rowNum)
		{
		}

        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            if (m_fEditing)
            {
                SecondsPeriodID eNew = this.GetValueFromControlSelection();
                m_fEditing = false;
                // eOld is still the row's unchanged entry here, so the loop below must run before
                // eOld is overwritten; otherwise no following entry would compare equal to the old
                // value.
                SecondsPeriodID eOld = (SecondsPeriodID)GetColumnValueAtRow(source, rowNum);
                SecondsPeriodID eNext = eOld.Next;
                // Walks forward only while entries match the old value. For example, if the three
                // entries after this one held the same amount and the fourth differed, the first
                // three are rewritten and the walk stops at the fourth. Earlier entries are not
                // touched.
                while (eNext != null)
                {
                    if (eNext.Equals(eOld))
                    {
                        eNew.CopyTo(eNext);
                        eNext = eNext.Next;
                    }
                    else
                    {
                        eNext = null;
                    }
                }
                eOld.PeriodID = eNew.PeriodID;
                eOld.Seconds = eNew.Seconds;
                // Limit: Pass along limit values
                eOld.LimitDay = eNew.LimitDay;
                eOld.LimitMaxSeconds = eNew.LimitMaxSeconds;
                eOld.LimitMonth = eNew.LimitMonth;
                eOld.LimitPeriod = eNew.LimitPeriod;
                // The prorate and ineligible-month settings are written through the row's
                // CommonSettings object, so other entries sharing that object see them too.
                eOld.CommonSettings.IneligibleMonths = eNew.CommonSettings.IneligibleMonths;
                eOld.CommonSettings.ProrateFirst = eNew.CommonSettings.ProrateFirst;
                eOld.CommonSettings.ProrateLast = eNew.CommonSettings.ProrateLast;
                eOld.CommonSettings.ApplyFTE = eNew.CommonSettings.ApplyFTE;
                eOld.CommonSettings.ProrateMiddle = eNew.CommonSettings.ProrateMiddle;
                // Only set here; nothing in this class clears it.
                this.Dirty = true;
			}
            m_oControl.Visible = false;
			Invalidate(); 
            return true;
        }
        
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
			SecondsPeriodID eSelected = (SecondsPeriodID)GetColumnValueAtRow(source, rowNum);
			// During an edit the control already holds the user's changes, so only its position is
			// updated. Otherwise the row's entry is loaded with the change handler detached, so
			// loading it does not start an edit.
			if (!m_fEditing)
			{
                m_oControl.ValueChanged -= m_oControlChanged;
				SelectValueInControl(eSelected);
                m_oControl.ValueChanged += m_oControlChanged;
			}
			if (cellIsVisible)
			{
				// The same 2-pixel inset is used for the painted text, which keeps the cell border
				// visible.
				m_oControl.Bounds = new Rectangle(bounds.X + 2, bounds.Y + 2, bounds.Width - 3, bounds.Height - 4); 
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
            // The new entry shares the column's CommonSettings, and the control's prorate values
            // are written straight into that shared object rather than into a copy.
            SecondsPeriodID e = new SecondsPeriodID(this.CommonSettings);
            e.Seconds = m_oControl.Seconds;
            e.PeriodID = m_oControl.PeriodID;
            this.CommonSettings.IneligibleMonths = m_oControl.IneligibleMonths;
            this.CommonSettings.ProrateFirst = m_oControl.ProrateFirst;
            this.CommonSettings.ApplyFTE = m_oControl.ApplyFTE;
            this.CommonSettings.ProrateMiddle = m_oControl.ProrateMiddle;
            this.CommonSettings.ProrateLast = m_oControl.ProrateLast;
            // Limit: pass along limit values
            e.LimitDay = m_oControl.LimitDay;
            e.LimitMaxSeconds = m_oControl.LimitMaxSeconds;
            e.LimitMonth = m_oControl.LimitMonth;
            e.LimitPeriod = m_oControl.LimitPeriod;
            return e;
        }

        private void SelectValueInControl(SecondsPeriodID val)
        {
            m_oControl.Seconds = val.Seconds;
            m_oControl.PeriodID = val.PeriodID;
            m_oControl.IneligibleMonths = val.CommonSettings.IneligibleMonths;
            m_oControl.ProrateFirst = val.CommonSettings.ProrateFirst;
            m_oControl.ProrateMiddle = val.CommonSettings.ProrateMiddle;
            m_oControl.ProrateLast = val.CommonSettings.ProrateLast;
            m_oControl.ApplyFTE = val.CommonSettings.ApplyFTE;
            // Limit: pass along limit values
            m_oControl.LimitPeriod = val.LimitPeriod;
            m_oControl.LimitDay = val.LimitDay;
            m_oControl.LimitMonth = val.LimitMonth;
            m_oControl.LimitMaxSeconds = val.LimitMaxSeconds;
        }

        private string GetTextFromValue(SecondsPeriodID val)
        {
			string s;
			// Zero seconds always reads "None", and this is checked before the predecessor test,
			// so a run of empty entries is never drawn as the glyph.
			if (val.Seconds == 0)
			{
				s = "None";
			}
			else if (val.Previous != null && val.Previous.Equals(val))
			{
				// This marker string is never drawn as text; Paint tests for it and draws the
				// glyph instead.
				s = "ArrowDown";
			}
			else
			{
				s = NullableDate.ConvertSecondsToHoursText(val.Seconds, HoursDaysFormat.TwoDecHours) + " " + m_oControl.Period(val.PeriodID);
			}
            return s;
        }
   
        protected override Size GetPreferredSize(Graphics g, Object value)
		{
		    // The height follows the hosted control plus 4 pixels, so the inset control fits
		    // inside the row.
		    return new Size(90, m_oControl.PreferredHeight + 4);
		}

		protected override int GetMinimumHeight() 
		{ 
		    return m_oControl.PreferredHeight + 4; 
		} 
        
		protected override int GetPreferredHeight(Graphics g, Object value) 
		{ 
		    return m_oControl.PreferredHeight + 4; 
		}

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }
        
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            Paint(g, bounds, source, rowNum, Brushes.Red, Brushes.Blue, alignToRight);
        }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            object oColumnValueAtRow = GetColumnValueAtRow(source, rowNum);
            SecondsPeriodID eSP = (SecondsPeriodID)(oColumnValueAtRow);
            StringFormat sf = new StringFormat();
            sf.FormatFlags = StringFormatFlags.NoWrap;
            Rectangle rect = bounds;
            g.FillRectangle(backBrush, rect);
            string sValue = GetTextFromValue(eSP);
            Font font;
            // A repeated entry is drawn as one glyph from the Wingdings 3 font, shifted 22 pixels
            // right.
            if (sValue == "ArrowDown")
            {
                sf.Alignment = StringAlignment.Near;
                rect.Offset(22, 2);
                font = new Font("Wingdings 3", 10f, FontStyle.Regular, GraphicsUnit.Point, 2);
                g.DrawString("\u00dc", font, foreBrush, rect, sf);
            }
            else
            {
                // The text is drawn in two parts: the first word, the hours, right-aligned in a
                // 45-pixel box, then the rest starting just past the measured width of "999.00".
                // For "None" there is only one part, and Substring(4) yields an empty string, so
                // only "None" is drawn.
                string[] s = sValue.Split(' ');
                int x = s[0].Length;
                s[0] = StringUtilities.RightAlignText(s[0], 7);
                sf.Alignment = StringAlignment.Far;
                rect.Offset(0, 2);
                rect.Width = 45;
                rect.Height += 2;
                g.DrawString(s[0], DataGridTableStyle.DataGrid.Font, foreBrush, rect, sf);
                sf.Alignment = StringAlignment.Near;
                rect.Width = bounds.Width - 45;
                // Measuring a fixed sample amount places the period text at the same offset in
                // every row, whatever the digits of that row's hours.
                int pixies = g.MeasureString("999.00", DataGridTableStyle.DataGrid.Font).ToSize().Width;
                rect.Offset(pixies + 2, 0);
                g.DrawString(sValue.Substring(x), DataGridTableStyle.DataGrid.Font, foreBrush, rect, sf);
            }
        }

        protected override void SetDataGridInColumn(DataGrid grid)
        {
            base.SetDataGridInColumn(grid);
            if (m_oControl.Parent != null)
            {
                m_oControl.Parent.Controls.Remove(m_oControl);
            }
            if (grid != null)
            {
                grid.Controls.Add(m_oControl);
            }
        }

        private void HostedControlValueChanged(object sender, EventArgs e)
        {
            // Detaches itself on the first change so it runs once per edit session; Edit
            // re-attaches it only after Commit has cleared m_fEditing.
            m_oControl.ValueChanged -= m_oControlChanged;
            m_fEditing = true;
            // Tells the DataGrid that the cell has changed, so the grid treats it as modified.
            ColumnStartedEditing(m_oControl);
            if (BeganEdit != null)
            {
                BeganEdit(this, new EventArgs());
            }
        }
    }

}
