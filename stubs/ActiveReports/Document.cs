// Stand-in for the report engine's document (DataDynamics.ActiveReports.Document): the pages a run lays
// out, each a list of text, line, box and image items at positions in inches; painting them with
// System.Drawing serves the viewer, printing and the image export.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DataDynamics.ActiveReports.Document
{
	public enum PageOrientation { Default, Portrait, Landscape }

	/// <summary>The printer settings a document prints with; PaperHeight/PaperWidth in inches.</summary>
	public class Printer : PrinterSettings
	{
		public float PaperHeight { get { return Paper(false); } }
		public float PaperWidth { get { return Paper(true); } }
		float Paper(bool width)
		{
			try
			{
				PaperSize size = DefaultPageSettings.PaperSize;
				return (width ? size.Width : size.Height) * 0.01f;
			}
			catch (Exception)
			{
				return width ? 8.5f : 11f;
			}
		}
	}

	public class Document
	{
		public readonly List<Page> Pages = new List<Page>();
		Printer m_oPrinter;
		public Printer Printer { get { if (m_oPrinter == null) m_oPrinter = new Printer(); return m_oPrinter; } }

		/// <summary>Prints every page on Printer, asking first when showPrintDialog is set.</summary>
		public void Print(bool showPrintDialog, bool showStatusDialog)
		{
			if (showPrintDialog)
			{
				using (PrintDialog dialog = new PrintDialog())
				{
					dialog.PrinterSettings = Printer;
					if (dialog.ShowDialog() != DialogResult.OK) return;
				}
			}
			int next = 0;
			using (PrintDocument print = new PrintDocument())
			{
				print.PrinterSettings = Printer;
				if (!showStatusDialog) print.PrintController = new StandardPrintController();
				print.PrintPage += delegate(object sender, PrintPageEventArgs e)
				{
					e.Graphics.PageUnit = GraphicsUnit.Pixel;
					if (next < Pages.Count) Pages[next++].Draw(e.Graphics, 0f, 0f, e.Graphics.DpiX);
					e.HasMorePages = next < Pages.Count;
				};
				print.Print();
			}
		}
	}

	public class Page
	{
		public float Width = 8.5f, Height = 11f;
		public Font Font = new Font("Arial", 10f);
		public readonly ItemList Items = new ItemList();

		/// <summary>The size of text in Font, in inches.</summary>
		public SizeF MeasureText(string text) { return Measure(text, Font, 0f); }

		internal static SizeF Measure(string text, Font font, float width)
		{
			using (Bitmap bitmap = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				SizeF size = width > 0 ? g.MeasureString(text, font, new SizeF(width * g.DpiX, 100000f)) : g.MeasureString(text, font);
				return new SizeF(size.Width / g.DpiX, size.Height / g.DpiY);
			}
		}

		/// <summary>Paints the page's items with its top-left corner at (x, y) pixels, dpi pixels to the inch.</summary>
		public void Draw(Graphics g, float x, float y, float dpi)
		{
			float fontScale = dpi / g.DpiY;
			foreach (Item item in Items)
			{
				RectangleF r = new RectangleF(x + item.Bounds.X * dpi, y + item.Bounds.Y * dpi, item.Bounds.Width * dpi, item.Bounds.Height * dpi);
				if (item.Image != null)
					g.DrawImage(item.Image, r);
				else if (item.IsLine)
					using (Pen pen = new Pen(item.LineColor, Math.Max(1f, item.LineWeight * dpi / 72f)))
						g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
				else
				{
					if (item.BackColor.A != 0) using (Brush b = new SolidBrush(item.BackColor)) g.FillRectangle(b, r);
					if (item.Text == null)
					{
						if (item.LineColor.A != 0) using (Pen pen = new Pen(item.LineColor)) g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
						continue;
					}
					using (Font font = new Font(item.Font.FontFamily, item.Font.SizeInPoints * fontScale, item.Font.Style, GraphicsUnit.Point))
					using (StringFormat format = new StringFormat())
					using (Brush b = new SolidBrush(item.ForeColor))
					{
						format.Alignment = item.Alignment == TextAlignment.Right ? StringAlignment.Far
							: item.Alignment == TextAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
						g.DrawString(item.Text, font, b, r, format);
					}
				}
			}
		}

		/// <summary>One thing on a page: text (Text set), an image, a line from the top-left to the bottom-right of Bounds, or a box.</summary>
		public class Item
		{
			public RectangleF Bounds;
			public string Text, HyperLink;
			public Font Font;
			public Color ForeColor = Color.Black, BackColor = Color.Transparent, LineColor = Color.Transparent;
			public TextAlignment Alignment;
			public Image Image;
			public bool IsLine;
			public float LineWeight = 1f;
			internal bool IsBreak;
		}

		public class ItemList : List<Item>
		{
			internal void AddText(RectangleF r, string text, Font font, Color fore, Color back, TextAlignment alignment, string link)
			{
				Add(new Item { Bounds = r, Text = text ?? "", Font = font, ForeColor = fore, BackColor = back, Alignment = alignment, HyperLink = link });
			}
			internal void AddLine(float x1, float y1, float x2, float y2, float weight, Color color)
			{
				Add(new Item { Bounds = new RectangleF(x1, y1, x2 - x1, y2 - y1), IsLine = true, LineWeight = weight, LineColor = color });
			}
			internal Item AddBox(RectangleF r, Color back, Color line)
			{
				Item item = new Item { Bounds = r, BackColor = back, LineColor = line };
				Add(item);
				return item;
			}
			internal void AddImage(RectangleF r, Image image, SizeModes mode)
			{
				if (mode == SizeModes.Zoom && image.Width > 0 && image.Height > 0)
				{
					float scale = Math.Min(r.Width / image.Width, r.Height / image.Height);
					r.Size = new SizeF(image.Width * scale, image.Height * scale);
				}
				Add(new Item { Bounds = r, Image = image });
			}
			internal void AddBreak(float y) { Add(new Item { Bounds = new RectangleF(0, y, 0, 0), IsBreak = true }); }

			/// <summary>The text items in reading order: rows by top, cells by left.</summary>
			internal List<List<Item>> Rows()
			{
				List<Item> texts = FindAll(i => i.Text != null && i.Text.Length > 0);
				texts.Sort((a, b) => a.Bounds.Top != b.Bounds.Top ? a.Bounds.Top.CompareTo(b.Bounds.Top) : a.Bounds.Left.CompareTo(b.Bounds.Left));
				List<List<Item>> rows = new List<List<Item>>();
				foreach (Item item in texts)
				{
					if (rows.Count == 0 || item.Bounds.Top - rows[rows.Count - 1][0].Bounds.Top > 0.05f) rows.Add(new List<Item>());
					rows[rows.Count - 1].Add(item);
				}
				foreach (List<Item> row in rows) row.Sort((a, b) => a.Bounds.Left.CompareTo(b.Bounds.Left));
				return rows;
			}
		}
	}
}
