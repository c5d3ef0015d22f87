// Stand-in for the report engine's run (DataDynamics.ActiveReports): walks the records, prints group
// headers/footers where GroupHeader.DataField changes, keeps Sum/Count summaries (one in Detail includes its
// own record), and places each printed section on the pages (page header at the top, page footer at the
// bottom; a Detail of ColumnCount columns across, then down) or, for a subreport, in one band.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
	internal class Runner
	{
		const string PageCountMark = "\u0001pages\u0001";
		readonly ActiveReport m_oReport;
		readonly Page.ItemList m_oBand;
		readonly float m_fBandX;
		readonly List<GroupHeader> m_aHeaders = new List<GroupHeader>();
		readonly List<GroupFooter> m_aFooters = new List<GroupFooter>();
		Section m_oReportHeader, m_oReportFooter, m_oPageHeader, m_oPageFooter, m_oDetail;
		readonly Dictionary<TextBox, double[]> m_oSums = new Dictionary<TextBox, double[]>();
		readonly Dictionary<TextBox, int> m_oSumLevels = new Dictionary<TextBox, int>();
		Page m_oPage;
		float m_fY, m_fLeft, m_fLimit, m_fPageWidth, m_fPageHeight;
		bool m_fBreakPending;
		Hashtable m_oRecord;

		internal Runner(ActiveReport report, Page.ItemList band, float x, float y)
		{
			m_oReport = report;
			m_oBand = band;
			m_fBandX = x;
			m_fY = y;
			List<GroupFooter> footers = new List<GroupFooter>();
			foreach (Section s in report.Sections)
			{
				if (s is ReportHeader) m_oReportHeader = s;
				else if (s is ReportFooter) m_oReportFooter = s;
				else if (s is PageHeader) m_oPageHeader = s;
				else if (s is PageFooter) m_oPageFooter = s;
				else if (s is Detail) m_oDetail = s;
				else if (s is GroupHeader) m_aHeaders.Add((GroupHeader)s);
				else if (s is GroupFooter) footers.Add((GroupFooter)s);
			}
			// Footers follow Detail innermost first: the footer of header k is the k-th from the end.
			for (int k = 0; k < m_aHeaders.Count; k++)
				m_aFooters.Add(k < footers.Count ? footers[footers.Count - 1 - k] : null);
			foreach (Section s in report.Sections)
			{
				foreach (ARControl c in s.Controls)
				{
					TextBox box = c as TextBox;
					if (box == null || box.SummaryType == SummaryType.None || box.SummaryType >= SummaryType.PageCount) continue;
					m_oSums[box] = new double[2];
					int level = m_aHeaders.FindIndex(h => h.Name == box.SummaryGroup);
					if (level < 0) level = s is GroupHeader ? m_aHeaders.IndexOf((GroupHeader)s) : s is GroupFooter ? m_aFooters.IndexOf((GroupFooter)s) : -1;
					m_oSumLevels[box] = level;
				}
			}
		}

		bool Stopped { get { return m_oReport.m_fStop; } }

		/// <summary>Prints the whole report; returns the height used (band mode).</summary>
		internal float Go()
		{
			float top = m_fY;
			if (m_oBand == null && !NewPage(false)) return 0f;
			Print(m_oReportHeader);
			if (m_oBand == null) PrintPageHeader();
			IEnumerator<Hashtable> records = m_oReport.DataSource == null ? null : m_oReport.Records().GetEnumerator();
			object[] lastKeys = null;
			bool first = true;
			while (!Stopped)
			{
				Hashtable record = null;
				bool eof;
				if (records != null)
				{
					eof = !records.MoveNext();
					if (!eof) record = records.Current;
				}
				else
					eof = !first && !m_oReport.HasFetchData;
				if (m_oReport.Fetch(eof)) break;
				if (record is ActiveReport.Record) ((ActiveReport.Record)record).Read();

				object[] keys = new object[m_aHeaders.Count];
				for (int k = 0; k < keys.Length; k++)
					keys[k] = record == null || m_aHeaders[k].DataField == "" ? null : record[m_aHeaders[k].DataField];
				int level = 0;
				if (lastKeys != null)
				{
					while (level < keys.Length && Equals(keys[level], lastKeys[level])) level++;
					for (int k = keys.Length - 1; k >= level; k--) PrintFooter(k);
				}
				Bind(record);
				foreach (KeyValuePair<TextBox, int> s in m_oSumLevels)
					if (s.Value >= level && s.Key.SummaryType != SummaryType.GrandTotal && s.Key.SummaryRunning != SummaryRunning.All)
						m_oSums[s.Key][0] = m_oSums[s.Key][1] = 0;
				for (int k = level; k < keys.Length; k++) Print(m_aHeaders[k]);
				m_oRecord = record;
				Print(m_oDetail);
				foreach (KeyValuePair<TextBox, double[]> s in m_oSums) Add(s.Key, record, s.Value);
				lastKeys = keys;
				first = false;
			}
			if (!Stopped)
			{
				if (lastKeys != null)
					for (int k = m_aHeaders.Count - 1; k >= 0; k--) PrintFooter(k);
				Print(m_oReportFooter);
			}
			if (m_oBand != null) return m_fY - top;
			EndPage();
			string count = m_oReport.Document.Pages.Count.ToString();
			foreach (Page page in m_oReport.Document.Pages)
				foreach (Page.Item item in page.Items)
					if (item.Text != null && item.Text.Contains(PageCountMark)) item.Text = item.Text.Replace(PageCountMark, count);
			return 0f;
		}

		void Bind(Hashtable record)
		{
			if (record == null) return;
			foreach (Section s in m_oReport.Sections)
				foreach (ARControl c in s.Controls)
				{
					TextBox box = c as TextBox;
					if (c.DataField != "" && record.ContainsKey(c.DataField) && (box == null || box.SummaryType == SummaryType.None))
						c.Bind(record[c.DataField]);
				}
		}

		/// <summary>Adds the record to a summary's sum and count (a box without DataField counts every record).</summary>
		static void Add(TextBox box, Hashtable record, double[] sum)
		{
			object value = record != null && box.DataField != "" && record.ContainsKey(box.DataField) ? record[box.DataField] : null;
			if (value == null || value is DBNull)
			{
				if (box.DataField == "") sum[1]++;
				return;
			}
			sum[1]++;
			if (!(value is string) && value is IConvertible) sum[0] += Convert.ToDouble(value);
		}

		void PrintFooter(int level)
		{
			GroupFooter footer = m_aFooters[level];
			if (footer == null) return;
			Print(footer);
			// Only a group footer's After setting starts a new page here; a Before setting, and
			// NewPage on other sections, have no effect, where the engine honours both.
			if (footer.NewPage == global::DataDynamics.ActiveReports.NewPage.After) m_fBreakPending = true;
		}

		/// <summary>Formats the section, lays it out and places it at the current position.</summary>
		void Print(Section section)
		{
			if (section == null || Stopped) return;
			if (m_fBreakPending && m_oBand == null)
			{
				m_fBreakPending = false;
				EndPage();
				if (!NewPage(true)) return;
			}
			Page.ItemList items = Lay(section);
			if (items == null) return;
			float height = items.Count == 0 ? section.Height : m_fHeight;
			Detail detail = section as Detail;
			if (detail != null && detail.ColumnCount > 1)
			{
				PrintColumn(detail, items, height);
				return;
			}
			m_iColumn = 0;
			if (m_oBand != null)
			{
				Move(items, m_oBand, m_fY);
				m_fY += height;
				return;
			}
			bool breaks = items.Exists(i => i.IsBreak);
			if (!breaks && m_fY + height <= m_fLimit)
			{
				Move(items, m_oPage.Items, m_fY);
				m_fY += height;
				return;
			}
			if (!breaks && height <= m_fLimit - PageTop && m_fY > PageTop)
			{
				EndPage();
				if (!NewPage(true)) return;
				Move(items, m_oPage.Items, m_fY);
				m_fY += height;
				return;
			}
			// Taller than a page, or holding page breaks: split between items.
			items.Sort((a, b) => a.Bounds.Top.CompareTo(b.Bounds.Top));
			float offset = m_fY;
			foreach (Page.Item item in items)
			{
				if (item.IsBreak || (offset + item.Bounds.Bottom > m_fLimit && offset + item.Bounds.Top > PageTop))
				{
					EndPage();
					if (!NewPage(true)) return;
					offset = PageTop - item.Bounds.Top;
					if (item.IsBreak) continue;
				}
				if (!item.IsBreak) { item.Bounds.Y += offset; m_oPage.Items.Add(item); }
			}
			m_fY = offset + height;
		}

		int m_iColumn;
		float m_fRowTop, m_fRowHeight;

		/// <summary>A Detail of several columns fills them across the page, then starts the next row below.</summary>
		void PrintColumn(Detail detail, Page.ItemList items, float height)
		{
			if (m_iColumn == 0)
			{
				m_fRowTop = m_fY;
				m_fRowHeight = 0f;
			}
			if (m_oBand == null && m_fRowTop + height > m_fLimit && m_fRowTop > PageTop)
			{
				EndPage();
				if (!NewPage(true)) return;
				m_fRowTop = m_fY;
				m_fRowHeight = 0f;
			}
			float dx = m_iColumn * (ColumnWidth(detail) + detail.ColumnSpacing);
			foreach (Page.Item item in items) item.Bounds.X += dx;
			Move(items, m_oBand ?? m_oPage.Items, m_fRowTop);
			m_fRowHeight = Math.Max(m_fRowHeight, height);
			m_fY = m_fRowTop + m_fRowHeight;
			m_iColumn = (m_iColumn + 1) % detail.ColumnCount;
		}

		float ColumnWidth(Detail detail)
		{
			return (m_oReport.PrintWidth - (detail.ColumnCount - 1) * detail.ColumnSpacing) / detail.ColumnCount;
		}

		float m_fHeight;
		Page.ItemList Lay(Section section)
		{
			foreach (ARControl c in section.Controls)
			{
				TextBox box = c as TextBox;
				if (box == null) continue;
				double[] sum;
				if (m_oSums.TryGetValue(box, out sum) && section == m_oDetail)
				{
					// A summary in Detail includes the record it prints with.
					sum = (double[])sum.Clone();
					Add(box, m_oRecord, sum);
				}
				if (sum != null) box.Value = box.SummaryFunc == SummaryFunc.Count ? (object)(int)sum[1] : sum[0];
				else if (box.SummaryType == SummaryType.PageCount) box.Value = PageCountMark;
				else if (box.SummaryType == SummaryType.PageNumber) box.Value = m_oReport.PageNumber;
			}
			section.OnFormat();
			if (!section.Visible) return null;
			Page.ItemList items = new Page.ItemList();
			Detail detail = section as Detail;
			float width = detail != null && detail.ColumnCount > 1 ? ColumnWidth(detail) : m_oReport.PrintWidth;
			m_fHeight = section.Lay(items, m_oBand != null ? m_fBandX : m_fLeft, 0f, width);
			return items;
		}

		static void Move(Page.ItemList items, Page.ItemList to, float dy)
		{
			foreach (Page.Item item in items)
			{
				if (item.IsBreak) continue;
				item.Bounds.Y += dy;
				to.Add(item);
			}
		}

		float PageTop
		{
			get
			{
				return m_oReport.PageSettings.Margins.Top + (m_oPageHeader != null && m_oPageHeader.Visible ? m_fHeaderHeight : 0f);
			}
		}
		float m_fHeaderHeight;

		bool NewPage(bool header)
		{
			ActiveReport.PageSetup setup = m_oReport.PageSettings;
			List<Page> pages = m_oReport.Document.Pages;
			if (m_oReport.MaxPages > 0 && pages.Count >= m_oReport.MaxPages)
			{
				m_oReport.m_fStop = true;
				return false;
			}
			bool landscape = setup.Orientation == PageOrientation.Landscape;
			m_fPageWidth = landscape ? setup.PaperHeight : setup.PaperWidth;
			m_fPageHeight = landscape ? setup.PaperWidth : setup.PaperHeight;
			m_oPage = new Page { Width = m_fPageWidth, Height = m_fPageHeight };
			pages.Add(m_oPage);
			m_oReport.PageNumber = pages.Count;
			m_fLeft = setup.MirrorMargins && pages.Count % 2 == 0 ? setup.Margins.Right : setup.Margins.Left;
			m_fLimit = m_fPageHeight - setup.Margins.Bottom - (m_oPageFooter != null && m_oPageFooter.Visible ? m_oPageFooter.Height : 0f);
			m_fY = setup.Margins.Top;
			m_fHeaderHeight = 0f;
			foreach (KeyValuePair<TextBox, double[]> s in m_oSums)
				if (s.Key.SummaryType == SummaryType.PageTotal) s.Value[0] = s.Value[1] = 0;
			if (header) PrintPageHeader();
			return true;
		}

		void PrintPageHeader()
		{
			if (m_oPageHeader != null && !Stopped)
			{
				Page.ItemList items = Lay(m_oPageHeader);
				if (items != null)
				{
					Move(items, m_oPage.Items, m_fY);
					m_fHeaderHeight = m_fHeight;
					m_fY += m_fHeight;
				}
			}
		}

		void EndPage()
		{
			if (m_oPage == null) return;
			if (m_oPageFooter != null)
			{
				Page.ItemList items = Lay(m_oPageFooter);
				if (items != null) Move(items, m_oPage.Items, m_fPageHeight - m_oReport.PageSettings.Margins.Bottom - m_oPageFooter.Height);
			}
			m_oPage = null;
		}
	}
}
