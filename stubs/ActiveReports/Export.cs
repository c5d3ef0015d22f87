// Stand-in for the report engine's exporters (DataDynamics.ActiveReports.Export.*): each writes a file from
// a Document's pages in a plain form - text rows, an HTML table, comma-separated rows (Xls), RTF paragraphs,
// a PDF of the text at its positions, and a TIFF image per page.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DataDynamics.ActiveReports.Document;
using ReportDocument = DataDynamics.ActiveReports.Document.Document;

namespace DataDynamics.ActiveReports.Export.Text
{
	/// <summary>One line per row of text, cells separated by tabs, a form feed between pages.</summary>
	public class TextExport
	{
		public void Export(ReportDocument document, string path)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < document.Pages.Count; i++)
			{
				if (i > 0) sb.Append('\f');
				foreach (List<Page.Item> row in document.Pages[i].Items.Rows())
					sb.AppendLine(string.Join("\t", row.Select(c => c.Text).ToArray()));
			}
			File.WriteAllText(path, sb.ToString());
		}
	}
}

namespace DataDynamics.ActiveReports.Export.Xls
{
	/// <summary>Comma-separated rows of the pages' text, every cell quoted.</summary>
	public class XlsExport
	{
		public void Export(ReportDocument document, string path)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Page page in document.Pages)
				foreach (List<Page.Item> row in page.Items.Rows())
					sb.AppendLine(string.Join(",", row.Select(c => "\"" + c.Text.Replace("\"", "\"\"") + "\"").ToArray()));
			File.WriteAllText(path, sb.ToString());
		}
	}
}

namespace DataDynamics.ActiveReports.Export.Html
{
	/// <summary>An HTML page with one table per report page, one table row per row of text.</summary>
	public class HtmlExport
	{
		public void Export(ReportDocument document, string path)
		{
			StringBuilder sb = new StringBuilder("<html><body>\n");
			foreach (Page page in document.Pages)
			{
				sb.Append("<table>\n");
				foreach (List<Page.Item> row in page.Items.Rows())
					sb.Append("<tr>").Append(string.Concat(row.Select(c => "<td>" + System.Net.WebUtility.HtmlEncode(c.Text) + "</td>").ToArray())).Append("</tr>\n");
				sb.Append("</table><hr/>\n");
			}
			File.WriteAllText(path, sb.Append("</body></html>\n").ToString());
		}
	}
}

namespace DataDynamics.ActiveReports.Export.Rtf
{
	/// <summary>An RTF file with one paragraph per row of text (tab-separated cells) and a page break between pages.</summary>
	public class RtfExport
	{
		public void Export(ReportDocument document, string path)
		{
			StringBuilder sb = new StringBuilder(@"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0\fs20 ");
			for (int i = 0; i < document.Pages.Count; i++)
			{
				if (i > 0) sb.Append(@"\page ");
				foreach (List<Page.Item> row in document.Pages[i].Items.Rows())
					sb.Append(string.Join(@"\tab ", row.Select(c => Escape(c.Text)).ToArray())).Append(@"\par ");
			}
			File.WriteAllText(path, sb.Append("}").ToString(), Encoding.ASCII);
		}

		static string Escape(string text)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in text)
			{
				if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
				else if (c == '\n') sb.Append(@"\line ");
				else if (c > 127) sb.Append(@"\u").Append((int)(short)c).Append('?');
				else if (c != '\r') sb.Append(c);
			}
			return sb.ToString();
		}
	}
}

namespace DataDynamics.ActiveReports.Export.Pdf
{
	/// <summary>A PDF with one page per report page: its text in Helvetica at the items' positions and alignments, and its lines.</summary>
	public class PdfExport
	{
		public void Export(ReportDocument document, string path)
		{
			List<string> objects = new List<string>();
			objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
			objects.Add(null);
			objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
			List<string> kids = new List<string>();
			foreach (Page page in document.Pages)
			{
				StringBuilder content = new StringBuilder();
				foreach (Page.Item item in page.Items)
				{
					RectangleF r = item.Bounds;
					if (item.IsLine)
						content.AppendFormat(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} m {2:0.##} {3:0.##} l S\n", r.Left * 72, (page.Height - r.Top) * 72, r.Right * 72, (page.Height - r.Bottom) * 72);
					else if (!string.IsNullOrEmpty(item.Text))
					{
						float size = item.Font == null ? 10f : item.Font.SizeInPoints;
						float y = page.Height * 72 - r.Top * 72 - size;
						foreach (string line in item.Text.Replace("\r", "").Split('\n'))
						{
							float x = (item.Alignment != TextAlignment.Right && item.Alignment != TextAlignment.Center) || item.Font == null ? r.Left : r.Right - Page.Measure(line, item.Font, 0f).Width;
							if (item.Alignment == TextAlignment.Center) x = (r.Left + x) / 2;
							content.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 {0:0.##} Tf {1:0.##} {2:0.##} Td ({3}) Tj ET\n", size, x * 72, y, Escape(line));
							y -= size * 1.2f;
						}
					}
				}
				string stream = content.ToString();
				objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(stream) + " >>\nstream\n" + stream + "endstream");
				objects.Add(string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] /Resources << /Font << /F1 3 0 R >> >> /Contents {2} 0 R >>",
					page.Width * 72, page.Height * 72, objects.Count));
				kids.Add(objects.Count + " 0 R");
			}
			objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", kids.ToArray()) + "] /Count " + kids.Count + " >>";

			Encoding encoding = Encoding.GetEncoding(1252);
			using (MemoryStream output = new MemoryStream())
			{
				List<long> offsets = new List<long>();
				Action<string> write = s => { byte[] b = encoding.GetBytes(s); output.Write(b, 0, b.Length); };
				write("%PDF-1.4\n");
				for (int i = 0; i < objects.Count; i++)
				{
					offsets.Add(output.Position);
					write((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
				}
				long xref = output.Position;
				StringBuilder table = new StringBuilder("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
				foreach (long offset in offsets) table.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
				table.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
				write(table.ToString());
				File.WriteAllBytes(path, output.ToArray());
			}
		}

		static string Escape(string text)
		{
			return text.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
		}
	}
}

namespace DataDynamics.ActiveReports.Export.Tiff
{
	/// <summary>The pages painted at 96 dpi into one multi-page TIFF.</summary>
	public class TiffExport
	{
		const float Dpi = 96f;

		public void Export(ReportDocument document, string path)
		{
			List<Bitmap> images = document.Pages.Select(Paint).ToList();
			if (images.Count == 0) images.Add(new Bitmap((int)(8.5f * Dpi), (int)(11f * Dpi)));
			ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/tiff");
			EncoderParameters parameters = new EncoderParameters(1);
			parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
			images[0].Save(path, codec, parameters);
			try
			{
				parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
				for (int i = 1; i < images.Count; i++) images[0].SaveAdd(images[i], parameters);
				parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.SaveFlag, (long)EncoderValue.Flush);
				images[0].SaveAdd(parameters);
			}
			catch (NotImplementedException)
			{
				// Where GDI+ can't add frames, each further page goes to a file of its own beside the first: name-2.tif, ...
				images[0].Save(path, codec, null);
				for (int i = 1; i < images.Count; i++)
					images[i].Save(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(path)), Path.GetFileNameWithoutExtension(path) + "-" + (i + 1) + Path.GetExtension(path)), codec, null);
			}
			foreach (Bitmap image in images) image.Dispose();
		}

		static Bitmap Paint(Page page)
		{
			Bitmap bitmap = new Bitmap((int)(page.Width * Dpi), (int)(page.Height * Dpi));
			bitmap.SetResolution(Dpi, Dpi);
			using (Graphics g = Graphics.FromImage(bitmap))
			{
				g.Clear(Color.White);
				page.Draw(g, 0f, 0f, Dpi);
			}
			return bitmap;
		}
	}
}
