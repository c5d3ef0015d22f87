// Stand-in for the report engine's viewer control (DataDynamics.ActiveReports.Viewer): a UserControl that
// paints the pages of a Document one under the other, scrolls, and raises HyperLink when a linked item is clicked.
using System;
using System.Drawing;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports.Viewer
{
	public class HyperLinkEventArgs : EventArgs
	{
		public string HyperLink;
		public bool Handled;
		public HyperLinkEventArgs(string link) { HyperLink = link; }
	}
	public delegate void HyperLinkEventHandler(object sender, HyperLinkEventArgs e);

	public class Viewer : UserControl
	{
		const float Gap = 0.25f;
		public class PageView
		{
			internal Viewer Owner;
			float m_fZoom = 1f;
			/// <summary>
			/// These are only stored here: pages are always painted in one column and nothing
			/// scrolls to CurrentPage, while the viewer lays pages out in the given grid and shows
			/// CurrentPage.
			/// </summary>
			public int CurrentPage, MultiplePageCols = 1, MultiplePageRows = 1;
			public float Zoom { get { return m_fZoom; } set { m_fZoom = value; Owner.Relayout(); } }
		}
		/// <summary>
		/// Nothing draws a toolbar or contents pane here, unlike the viewer.
		/// </summary>
		public class ContentsPane { public bool Enabled; public string Text = ""; public int Width; }
		public class ToolbarSettings { public Font Font; public bool Wrappable; }

		global::DataDynamics.ActiveReports.Document.Document m_oDocument;
		public readonly PageView ReportViewer = new PageView();
		public readonly ContentsPane TableOfContents = new ContentsPane();
		public readonly ToolbarSettings Toolbar = new ToolbarSettings();
		public event HyperLinkEventHandler HyperLink;

		public Viewer()
		{
			ReportViewer.Owner = this;
			AutoScroll = true;
			DoubleBuffered = true;
		}

		public global::DataDynamics.ActiveReports.Document.Document Document
		{
			get { return m_oDocument; }
			set { m_oDocument = value; Relayout(); }
		}

		float m_fDpi = 96f;
		float Dpi { get { return m_fDpi * ReportViewer.Zoom; } }

		internal void Relayout()
		{
			float width = 0f, height = Gap;
			if (m_oDocument != null)
				foreach (Page page in m_oDocument.Pages)
				{
					width = Math.Max(width, page.Width);
					height += page.Height + Gap;
				}
			AutoScrollMinSize = new Size((int)((width + 2 * Gap) * Dpi), (int)(height * Dpi));
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (m_oDocument == null) return;
			Graphics g = e.Graphics;
			m_fDpi = g.DpiX;
			float x = AutoScrollPosition.X + Gap * Dpi, y = AutoScrollPosition.Y + Gap * Dpi;
			foreach (Page page in m_oDocument.Pages)
			{
				g.FillRectangle(Brushes.White, x, y, page.Width * Dpi, page.Height * Dpi);
				g.DrawRectangle(Pens.Gray, x, y, page.Width * Dpi, page.Height * Dpi);
				page.Draw(g, x, y, Dpi);
				y += (page.Height + Gap) * Dpi;
			}
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (m_oDocument == null || HyperLink == null) return;
			PointF p = new PointF((e.X - AutoScrollPosition.X) / Dpi - Gap, (e.Y - AutoScrollPosition.Y) / Dpi - Gap);
			foreach (Page page in m_oDocument.Pages)
			{
				if (p.Y < page.Height)
				{
					foreach (Page.Item item in page.Items)
						if (!string.IsNullOrEmpty(item.HyperLink) && item.Bounds.Contains(p))
						{
							HyperLink(this, new HyperLinkEventArgs(item.HyperLink));
							return;
						}
					return;
				}
				p.Y -= page.Height + Gap;
			}
		}
	}
}
