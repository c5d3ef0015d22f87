/*
 * Builds a per-employee compensation report whose value columns are created at run time from the
 * data. Run walks the compensation rows once, pairing each with that employee's adjustment rows,
 * adding min/max columns to the table, computing a total and collecting column groups with running
 * sums. It then sizes each group from its caption and sums, adds header, detail and footer
 * controls, and moves the note column right, widening the page when space runs out. While
 * rendering, the detail and report-footer handlers hide the "to" and maximum fields wherever a
 * range collapses to one value.
 */
using System;
using System.Collections;
using System.Data;
using DataDynamics.ActiveReports;

namespace ZenlaBex
{
	public class rptCompensationPerEmployee : DataDynamics.ActiveReports.ActiveReport
	{
		/// <summary>
		/// Numeric format used by every value box, chosen in Run. It is also used to format the
		/// sums when column widths are measured.
		/// </summary>
		private string m_tFormat;
		/// <summary>
		/// Column groups in creation order: base pay, one group per adjustment met on the first
		/// row, employer premiums when requested, then the total. The layout loop and both Format
		/// handlers iterate this list.
		/// </summary>
		private System.Collections.ArrayList m_oGroups = new System.Collections.ArrayList();
		private DataDynamics.ActiveReports.ReportHeader ReportHeader=null;
		private DataDynamics.ActiveReports.Label lblReportHeader=null;
		private DataDynamics.ActiveReports.PageHeader PageHeader=null;
		private DataDynamics.ActiveReports.Label lblEmployee=null;
		private DataDynamics.ActiveReports.Label lblNote=null;
		private DataDynamics.ActiveReports.Line Line1=null;
		private DataDynamics.ActiveReports.Detail Detail=null;
		private DataDynamics.ActiveReports.TextBox txtEmployee=null;
		private DataDynamics.ActiveReports.TextBox txtNote=null;
		private DataDynamics.ActiveReports.PageFooter PageFooter=null;
		private DataDynamics.ActiveReports.TextBox txtPages=null;
		private DataDynamics.ActiveReports.Label lblPage=null;
		private DataDynamics.ActiveReports.Label lblDatebot=null;
		private DataDynamics.ActiveReports.ReportFooter ReportFooter=null;
		private DataDynamics.ActiveReports.Label lblTotal=null;
		private DataDynamics.ActiveReports.Line Line2=null;
		/// <summary>
		/// InitializeReport has to run first because it binds lblDatebot.
		/// </summary>
		public rptCompensationPerEmployee()
		{
			InitializeReport();
			TorvaTor.rptMatrix.InitReportHeaders(this, this.lblDatebot, false);		
		}
		/// <summary>
		/// compTable needs Employee, EmployeeID and Pay columns, plus Employer Premiums when
		/// includeEmployerPremiums is true. bonusTable may be null. Otherwise its rows must follow
		/// the same EmployeeID order as compTable, because a single forward-only cursor pairs them.
		/// Run adds computed columns to compTable and adds controls to the report sections.
		/// </summary>
		public void Run(System.Data.DataTable compTable, System.Data.DataTable bonusTable, bool includeEmployerPremiums, bool round, 
			WellaRia.PeriodEnum period, string currency, DateTime asOf)
		{
			this.lblReportHeader.Text = WellaRia.Periods.GetAdjective(period) + " Compensation as of " + asOf.ToShortDateString();
			float w=this.lblEmployee.Width;
			// Both formats have positive, negative and zero sections, so a zero prints as plain 0.
			// For example, 1234.56 shows as 1235 when rounded and as 1234.56 otherwise.
			if (round)
			{
				this.m_tFormat = "0;-0;0";
			}
			else
			{
				this.m_tFormat = "0.00;-0.00;0";
			}
			float f;
			// Off-screen page used only to measure text. Its font is switched to the header label
			// font when measuring group captions and back to the detail font for names and values.
			DataDynamics.ActiveReports.Document.Page oPage = new DataDynamics.ActiveReports.Document.Page();
			oPage.Font=(System.Drawing.Font)this.txtEmployee.Font.Clone();
			System.Data.DataColumn oCompNameColumn = compTable.Columns["Employee"];
			System.Data.DataColumn oCompIDColumn = compTable.Columns["EmployeeID"];
			System.Data.DataColumn oPayColumn = compTable.Columns["Pay"];
			System.Data.DataColumn oPremshareColumn = compTable.Columns["Employer Premiums"];
			System.Data.DataColumn oBonusEmployeeIDColumn = null;
			System.Data.DataColumn oAdjustmentIDColumn = null;
			System.Data.DataColumn oMinAdjustmentColumn = null;
			System.Data.DataColumn oMaxAdjustmentColumn = null;
			System.Data.DataColumn oBonusColumn = null;
			System.Data.DataColumn oBonusPeriodColumn = null;
			if (bonusTable != null)
			{
				oBonusEmployeeIDColumn = bonusTable.Columns["EmployeeID"];
				oAdjustmentIDColumn = bonusTable.Columns["AdjustmentID"];
				oMinAdjustmentColumn = bonusTable.Columns["Minimum Adjustment"];
				oMaxAdjustmentColumn = bonusTable.Columns["Maximum Adjustment"];
				oBonusColumn = bonusTable.Columns["Adjustment"];
				oBonusPeriodColumn = bonusTable.Columns["PeriodID"];
			}
			int bonusRow = 0;
			bool firstPass = true;
			Hashtable oColumnGroups = new Hashtable();
			int i;
			decimal decMax;
			decimal decMin;
			BonusColumnGroup oGroup;
			string tEmployee;
			int t;
			DataRow oBonusRow;
			int iAdjustmentId;
			string tMinColumnName;
			float w1;
			Label lblHeader;
			float w2;
			TextBox oText;
			System.Drawing.SizeF s;
			// Single pass over the employees. On the first row each group is created and stored in
			// oColumnGroups under "B", "P", "T" or the adjustment id. Later rows fetch the group
			// by that same key.
			foreach (DataRow oCompRow in compTable.Rows)
			{
				i = (int) oCompRow[oCompIDColumn];
				tEmployee = (string) oCompRow[oCompNameColumn];
				// Widens the employee column to the widest name plus 0.0625 of padding. It only
				// ever grows.
				s=oPage.MeasureText(tEmployee);
				f = s.Width+0.0625f;
				if (f > this.txtEmployee.Width)
				{
					this.txtEmployee.Width = f;
				}
				if (firstPass)
				{
					oGroup = new BonusColumnGroup();
					oGroup.MinColumn = oPayColumn;
					oGroup.MaxColumn = oPayColumn;
					oGroup.Label = "Base (" + currency + ")";
					oPage.Font=(System.Drawing.Font)this.lblEmployee.Font.Clone();
					s=oPage.MeasureText(oGroup.Label);
					oGroup.Width = s.Width+0.0625f;
					oPage.Font=(System.Drawing.Font)this.txtEmployee.Font.Clone();
					this.m_oGroups.Add(oGroup);
					oColumnGroups.Add("B", oGroup);
				}
				else
				{
					oGroup = (BonusColumnGroup) oColumnGroups["B"];
				}
				// Base pay is a single value, so min equals max and this group never becomes a
				// range.
				decMin = (decimal) oCompRow[oPayColumn];
				decMax = decMin;
				oGroup.CheckMinMaxRow(decMin, decMax );
				//find the matching employee bonus record, if any
				if (bonusTable != null && bonusRow < bonusTable.Rows.Count )
				{
					// Merge step in which bonusRow only moves forward. Example: comp IDs 1,2,3
					// with bonus IDs 1,1,3 means employee 1 takes two rows, employee 2 takes none
					// because the cursor waits on 3, and employee 3 takes the last one.
					t = (int) bonusTable.Rows[bonusRow][oBonusEmployeeIDColumn];
					while (i == t)
					{
						oBonusRow = bonusTable.Rows[bonusRow];
						iAdjustmentId = (int) oBonusRow[oAdjustmentIDColumn];
						if (firstPass)
						{
							// Each adjustment gets two new decimal columns, e.g. id 7 gives
							// __A7MIN and __A7MAX, and the detail boxes later bind to them by
							// name.
							tMinColumnName = "__A" + iAdjustmentId.ToString();
							oGroup = new BonusColumnGroup();
							oGroup.MinColumn = compTable.Columns.Add(tMinColumnName + "MIN", typeof(decimal) );
							oGroup.MaxColumn = compTable.Columns.Add(tMinColumnName + "MAX", typeof(decimal)  ); 
							oGroup.Label = (string) oBonusRow[oBonusColumn];
							oPage.Font=(System.Drawing.Font)this.lblEmployee.Font.Clone();
							s=oPage.MeasureText(oGroup.Label) ;
							oGroup.Width = s.Width+0.0625f;
							// An adjustment with no PeriodID still gets its own column but is left
							// out of the total.
							if (oBonusRow.IsNull(oBonusPeriodColumn) )
							{
								oGroup.AddToTotal = false;
							}
							oPage.Font=(System.Drawing.Font)this.txtEmployee.Font.Clone();
							this.m_oGroups.Add(oGroup);
							oColumnGroups.Add(iAdjustmentId, oGroup);
						}
						else
						{
							oGroup = (BonusColumnGroup) oColumnGroups[iAdjustmentId];
						}
						decMin = (decimal) oBonusRow[oMinAdjustmentColumn];
						decMax = (decimal) oBonusRow[oMaxAdjustmentColumn];
						oCompRow[oGroup.MinColumn]=decMin;
						oCompRow[oGroup.MaxColumn]=decMax;
						oGroup.CheckMinMaxRow(decMin, decMax );
						bonusRow ++;
						// Stops once the cursor passes the last bonus row, so the next ID read
						// cannot index past the end.
						if (bonusRow >= bonusTable.Rows.Count)
						{
							break; 
						}
						t = (int) bonusTable.Rows[bonusRow][oBonusEmployeeIDColumn];
					}
				} //bonusTable != null
				//employer premiums
				if (includeEmployerPremiums)
				{
					if (firstPass)
					{
						oGroup = new BonusColumnGroup();
						oGroup.MinColumn = oPremshareColumn ;
						oGroup.MaxColumn = oPremshareColumn ;
						oGroup.Label = "Employer Premiums";
						oPage.Font=(System.Drawing.Font)this.lblEmployee.Font.Clone();
						s=oPage.MeasureText(oGroup.Label);
						oGroup.Width = s.Width+0.0625f;
						oPage.Font=(System.Drawing.Font)this.txtEmployee.Font.Clone();
						this.m_oGroups.Add(oGroup);
						oColumnGroups.Add("P", oGroup);
					}
					else
					{
						oGroup = (BonusColumnGroup) oColumnGroups["P"];
					}
					// Employer premiums, like base pay, are a single value per employee.
					decMin = (decimal) oCompRow[oPremshareColumn ];
					decMax = decMin;
					oGroup.CheckMinMaxRow(decMin, decMax );
				}
				//total column
				if (firstPass)
				{
					// AddToTotal is false on the total group so the summation below skips the
					// group itself.
					oGroup = new BonusColumnGroup();
					oGroup.MinColumn = compTable.Columns.Add("__TOTAL_MIN",typeof(decimal));
					oGroup.MaxColumn = compTable.Columns.Add("__TOTAL_MAX",typeof(decimal));
					oGroup.Label = "Total Comp ("+currency+")";
					oPage.Font=(System.Drawing.Font)this.lblEmployee.Font.Clone();
					s=oPage.MeasureText(oGroup.Label);
					oGroup.Width = s.Width+0.0625f;
					oPage.Font=(System.Drawing.Font)this.txtEmployee.Font.Clone();
					oGroup.Total= true;
					oGroup.AddToTotal = false;
					this.m_oGroups.Add(oGroup);
					oColumnGroups.Add("T", oGroup);
				}
				else
				{
					oGroup = (BonusColumnGroup) oColumnGroups["T"];
				}
				oCompRow[oGroup.MaxColumn] = oCompRow[oGroup.MinColumn] ;
				decMin = 0; 
				decMax = 0;
				// Adds every group flagged AddToTotal, and for single-column groups the same value
				// goes into both sums. Example: pay 50000, an adjustment of 1000 to 3000 and
				// premiums of 4000 give a total of 55000 to 57000.
				foreach (BonusColumnGroup check in this.m_oGroups)
				{
					if (check.AddToTotal)
					{
						decMin += (decimal) oCompRow[check.MinColumn];
						decMax += (decimal) oCompRow[check.MaxColumn];
					}
				}
				oCompRow[oGroup.MinColumn]=decMin;
				oCompRow[oGroup.MaxColumn]=decMax;
				oGroup.CheckMinMaxRow(decMin, decMax );
				// Cleared only after the total group exists, so every group is created while the
				// first row is processed.
				firstPass = false;
			} // next comp row
			// Layout pass: groups are placed left to right starting at an x equal to the employee
			// box width, with a 0.0625 gap after each.
			w = txtEmployee.Width ;
			oPage.Font = (System.Drawing.Font) this.txtEmployee.Font.Clone();
			foreach (BonusColumnGroup c in this.m_oGroups)
			{
				// Sizes the value boxes to fit the formatted column sums, which are what the
				// footer subtotals display.
				c.SetWidths(oPage, this.m_tFormat);
				s=oPage.MeasureText("to");
				w1 = s.Width+0.0313f;
				// ContentWidth starts at 0 and becomes the min box plus a gap. If the group has
				// any range it also adds the "to" label, the max box and another gap. Without a
				// range, MaxWidth is zeroed, so neither a max box nor a "to" label is created.
				c.ContentWidth += c.MinWidth + 0.0312f ;
				if (!c.MinMax)
				{
					c.MaxWidth = 0;
				}
				else
				{
					c.ContentWidth += c.MaxWidth + 0.0312f + w1; 
				}
				// A group is as wide as the wider of its caption and its content.
				if (c.ContentWidth > c.Width)
				{
					c.Width = c.ContentWidth;
				}
				lblHeader = new Label();
				lblHeader.Font = (System.Drawing.Font) this.lblEmployee.Font.Clone();
				lblHeader.Height = this.lblEmployee.Height ;
				lblHeader.Text = c.Label;
				lblHeader.VerticalAlignment = DataDynamics.ActiveReports.VerticalTextAlignment.Middle;
				lblHeader.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
				lblHeader.Left = w;
				lblHeader.Width = c.Width ;
				this.PageHeader.Controls.Add(lblHeader);
				w2 = w+c.Width;
				// Centers the content inside the group: with width 1.0 and content 0.6, the first
				// box starts 0.2 in from the group's left edge. w2 keeps the group's right edge
				// for placing the next group.
				w += (c.Width - c.ContentWidth)/2 ;
				oText = new TextBox();
				oText.Font = (System.Drawing.Font) this.txtEmployee.Font.Clone();
				oText.Text ="MIN";
				oText.Alignment = DataDynamics.ActiveReports.TextAlignment.Right;
				oText.DataField = c.MinColumn.ColumnName;
				oText.OutputFormat = this.m_tFormat ;
				oText.Left = w;
				oText.Width = c.MinWidth ;
				oText.WordWrap = false;
				oText.MultiLine = false;
				c.MinText = oText;
				this.Detail.Controls.Add( oText);
				// Footer copy of the min box, placed at the total label's height.
				// SummaryType.SubTotal makes it sum the bound column over the whole report.
				oText = new TextBox();
				oText.Top = this.lblTotal.Top ;
				oText.Font = (System.Drawing.Font) this.txtEmployee.Font.Clone();
				oText.Text ="MIN";
				oText.Alignment = DataDynamics.ActiveReports.TextAlignment.Right;
				oText.DataField = c.MinColumn.ColumnName;
				oText.OutputFormat = this.m_tFormat;
				oText.Left = w;
				oText.Width = c.MinWidth ;
				oText.SummaryType = SummaryType.SubTotal;
				c.SummaryMinText = oText;
				this.ReportFooter.Controls.Add(oText);
				w += c.MinWidth + 0.0312f ;
				// MaxWidth is above zero only for groups where some row had min different from
				// max.
				if (c.MaxWidth > 0)
				{
					lblHeader = new Label();
					lblHeader.Font = (System.Drawing.Font) this.txtEmployee.Font.Clone();
					lblHeader.Text ="to";
					lblHeader.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
					lblHeader.Left = w;
					lblHeader.Width = w1;
					c.ToLabel = lblHeader;
					this.Detail.Controls.Add(lblHeader);
					lblHeader = new Label();
					lblHeader.Top = this.lblTotal.Top ;
					lblHeader.Font = (System.Drawing.Font) this.txtEmployee.Font.Clone();
					lblHeader.Text ="to";
					lblHeader.Alignment = DataDynamics.ActiveReports.TextAlignment.Center;
					lblHeader.Left = w;
					lblHeader.Width = w1;
					c.SummaryToLabel = lblHeader;
					this.ReportFooter.Controls.Add(lblHeader);
					w+= w1;
					oText = new TextBox();
					oText.Font = (System.Drawing.Font) this.txtEmployee.Font.Clone();
					oText.Text ="MAX";
					oText.Alignment = DataDynamics.ActiveReports.TextAlignment.Right;
					oText.DataField = c.MaxColumn.ColumnName;
					oText.OutputFormat = this.m_tFormat;
					oText.Left = w;
					oText.Width = c.MaxWidth ;
					oText.WordWrap = false;
					oText.MultiLine=false;
					c.MaxText = oText;
					this.Detail.Controls.Add( oText);
					oText = new TextBox();
					oText.Top = this.lblTotal.Top ;
					oText.Font = (System.Drawing.Font) this.txtEmployee.Font.Clone();
					oText.Text ="MAX";
					oText.Alignment = DataDynamics.ActiveReports.TextAlignment.Right;
					oText.DataField = c.MaxColumn.ColumnName;
					oText.OutputFormat = this.m_tFormat;
					oText.Left = w;
					oText.Width = c.MaxWidth ;
					oText.SummaryType = SummaryType.SubTotal;
					oText.WordWrap = false;
					oText.MultiLine=false;
					c.SummaryMaxText = oText;
					this.ReportFooter.Controls.Add(oText);
					w += c.MaxWidth + 0.0312f ;
				}
				// The next group starts after this group's full width, not after its content.
				w = w2 + 0.0625f;
			}
			// The note column follows the last group, and f is the width left for it up to x =
			// 7.0.
			this.lblNote.Left = w;
			this.txtNote.Left = this.lblNote.Left;
			f = 7.0f - this.txtNote.Left;
			// If the note label no longer fits, 2.5 more width is allowed. InitReportHeaders is
			// called again with no date label, the lines are stretched and the page-number
			// controls are moved right by 2.5. Example: note left 6.2 and label width 1.5 give f =
			// 0.8, which becomes 3.3.
			if (f < this.lblNote.Width)
			{ //extended page
				f += 2.5f;
				// f drops below zero only when the note starts beyond 9.5, and then its width is
				// clamped to 0.
				if (f <0)
				{
					f = 0;
				}
				TorvaTor.rptMatrix.InitReportHeaders(this, (Label) null, true);
				this.Line1.Width = this.PrintWidth;
				this.Line2.Width = this.PrintWidth;
				TextBox txt = this.txtPages;
				txt.Left = txt.Left + 2.5f;
				Label lbl = this.lblPage;
				lbl.Left = lbl.Left  + 2.5f;
 
			}
			this.txtNote.Width = f;
			this.DataSource = compTable;
			this.Run();
		}
		private void PageFooter_Format(object sender, System.EventArgs eArgs)
		{
			// Writes "Page N of" with no trailing space, unlike the layout's other page text.
			this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of";
		}
		/// <summary>
		/// Runs for each detail row after its values are bound. A group's "to" label and max box
		/// are hidden when max minus min is under 0.0005, so a row whose range is a single value
		/// shows only the min. Groups without a "to" label are skipped.
		/// </summary>
		private void Detail_Format(object sender, System.EventArgs eArgs)
		{
			foreach (BonusColumnGroup oGroup in this.m_oGroups)
			{
				if (oGroup.ToLabel != null)
				{
					if (oGroup.MaxText != null && (decimal) oGroup.MaxText.Value-(decimal) oGroup.MinText.Value < 0.0005m)
					{
						oGroup.ToLabel.Visible = false;
						oGroup.MaxText.Visible = false;
					}
					else
					{
						oGroup.ToLabel.Visible = true;
						oGroup.MaxText.Visible = true;
					}
				}
			}
		}
		/// <summary>
		/// Shows the footer "to" label and max subtotal only for groups where some row had a range.
		/// </summary>
		private void ReportFooter_Format(object sender, System.EventArgs eArgs)
		{
			foreach (BonusColumnGroup oGroup in this.m_oGroups)
			{
				if (oGroup.SummaryToLabel != null)
				{
					oGroup.SummaryToLabel.Visible = oGroup.MinMax;
					oGroup.SummaryMaxText.Visible = oGroup.MinMax;
				}
			}
		}
		/// <summary>
		/// Controls are fetched by index before Run adds its own, so the added controls never shift
		/// these indexes, but reordering the layout file does.
		/// </summary>
		public void InitializeReport()
		{
			this.LoadLayout(this.GetType(), "ZenlaBex.rptCompensationPerEmployee.rpx");
			this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
			this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
			this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
			this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
			this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
			this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
			this.lblEmployee = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[0]));
			this.lblNote = ((DataDynamics.ActiveReports.Label)(this.PageHeader.Controls[1]));
			this.Line1 = ((DataDynamics.ActiveReports.Line)(this.PageHeader.Controls[2]));
			this.txtEmployee = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[0]));
			this.txtNote = ((DataDynamics.ActiveReports.TextBox)(this.Detail.Controls[1]));
			this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[0]));
			this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[1]));
			this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
			this.lblTotal = ((DataDynamics.ActiveReports.Label)(this.ReportFooter.Controls[0]));
			this.Line2 = ((DataDynamics.ActiveReports.Line)(this.ReportFooter.Controls[1]));
			// All three handlers are attached here. Without them, page text and range hiding would
			// not happen.
			this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
			this.Detail.Format += new System.EventHandler(this.Detail_Format);
			this.ReportFooter.Format += new System.EventHandler(this.ReportFooter_Format);
		}
		#region Auxiliary class
		/// <summary>
		/// One output column group: its source columns, measured sizes, caption, the controls made
		/// for it and the running sums used for sizing. For base pay and premiums, MinColumn and
		/// MaxColumn are the same column.
		/// </summary>
		private class BonusColumnGroup
		{
			public System.Data.DataColumn  MinColumn;
			public System.Data.DataColumn  MaxColumn;
			public float MinWidth;
			public float MaxWidth;
			public float Width;
			public float ContentWidth;
			public string Label;
			/// <summary>
			/// Sticky flag, set as soon as any row has min different from max and never reset.
			/// </summary>
			public bool MinMax;
			public bool Total;
			public DataDynamics.ActiveReports.Label ToLabel;
			public DataDynamics.ActiveReports.Label SummaryToLabel;
			public DataDynamics.ActiveReports.TextBox MinText;
			public DataDynamics.ActiveReports.TextBox SummaryMinText;
			public DataDynamics.ActiveReports.TextBox MaxText;
			public DataDynamics.ActiveReports.TextBox SummaryMaxText;
			/// <summary>
			/// Totals over all rows, fed by CheckMinMaxRow and read by SetWidths.
			/// </summary>
			public decimal SumMin;
			public decimal SumMax;
			/// <summary>
			/// Set to false for the total group and for adjustments without a period.
			/// </summary>
			public bool AddToTotal = true;
			/// <summary>
			/// Example: rows (100,100) then (50,80) set MinMax and leave SumMin at 150 and SumMax
			/// at 180.
			/// </summary>
			public void CheckMinMaxRow(decimal min, decimal max)
			{
				if (min != max)
				{
					this.MinMax = true;
				}
				this.SumMin +=min;
				this.SumMax +=max;
			}
			/// <summary>
			/// Widths only grow, to the measured width of the formatted sum plus 0.0312. Both start
			/// at 0, so the first call sets them.
			/// </summary>
			public void SetWidths(DataDynamics.ActiveReports.Document.Page page, string format)
			{
				float w;
				System.Drawing.SizeF s;
				s=page.MeasureText( this.SumMin.ToString(format));
				w = s.Width+0.0312f;
				if (w > this.MinWidth)
				{
					this.MinWidth = w;
				}
				s=page.MeasureText( this.SumMax.ToString(format));
				w = s.Width+0.0312f;
				if (w > this.MaxWidth)
				{
					this.MaxWidth = w;
				}
			}
		} //end nested class
		#endregion
	}
}
