// Stand-in for the report engine's controls (DataDynamics.ActiveReports): the control types the reports
// cast to, with the members they call. Positions and sizes are in inches. Each control lays out its own
// items on a page (see Document.cs); values are formatted with .NET format strings (OutputFormat).
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
	public enum TextAlignment { Left, Center, Right, Justify }
	public enum VerticalTextAlignment { Top, Middle, Bottom }
	public enum BorderLineStyle { None, Solid, Dash, Dot }
	/// <summary>A layout gives PageNumber to a box showing the current page, PageCount to the "of N" box.</summary>
	public enum SummaryType { None, GrandTotal, SubTotal, PageTotal, PageCount, PageNumber }
	public enum SummaryFunc { Sum, Count }
	public enum SummaryRunning { None, Group, All }
	public enum NewPage { None, Before, After }
	public enum PictureAlignment { TopLeft, Center }
	public enum SizeModes { Clip, Stretch, Zoom }

	public class Border
	{
		public BorderLineStyle TopStyle, BottomStyle, LeftStyle, RightStyle;
		public Color TopColor = Color.Black, BottomColor = Color.Black, LeftColor = Color.Black, RightColor = Color.Black;
		public Color Color { get { return TopColor; } set { TopColor = BottomColor = LeftColor = RightColor = value; } }

		/// <summary>
		/// Every style other than None is drawn here as a solid line one unit wide; the engine
		/// draws Dash and Dot borders as dashed and dotted lines.
		/// </summary>
		internal void Lay(Page.ItemList items, RectangleF r)
		{
			if (TopStyle != BorderLineStyle.None) items.AddLine(r.Left, r.Top, r.Right, r.Top, 1, TopColor);
			if (BottomStyle != BorderLineStyle.None) items.AddLine(r.Left, r.Bottom, r.Right, r.Bottom, 1, BottomColor);
			if (LeftStyle != BorderLineStyle.None) items.AddLine(r.Left, r.Top, r.Left, r.Bottom, 1, LeftColor);
			if (RightStyle != BorderLineStyle.None) items.AddLine(r.Right, r.Top, r.Right, r.Bottom, 1, RightColor);
		}
	}

	public abstract class ARControl
	{
		internal Section Parent;
		public string Name = "";
		public bool Visible = true;
		public string DataField = "";
		public virtual float Left { get; set; }
		public virtual float Top { get; set; }
		public virtual float Width { get; set; }
		public virtual float Height { get; set; }
		public PointF Location { get { return new PointF(Left, Top); } set { Left = value.X; Top = value.Y; } }
		public SizeF Size { get { return new SizeF(Width, Height); } set { Width = value.Width; Height = value.Height; } }
		public void BringToFront()
		{
			if (Parent == null) return;
			Parent.Controls.Remove(this);
			Parent.Controls.Add(this);
		}
		internal RectangleF Bounds(float x, float y) { return new RectangleF(x + Left, y + Top, Width, Height); }
		/// <summary>Takes the current record's value of DataField.</summary>
		internal virtual void Bind(object value) { }
		/// <summary>Adds this control's items at the section's origin; returns the bottom it reached.</summary>
		internal abstract float Lay(Page.ItemList items, float x, float y);

		internal static string Format(object value, string format)
		{
			if (value == null || value is DBNull) return "";
			IFormattable f = value as IFormattable;
			if (f != null && !string.IsNullOrEmpty(format)) return f.ToString(format, CultureInfo.CurrentCulture);
			return value.ToString();
		}
	}

	public class Label : ARControl
	{
		public string Text = "";
		public Font Font = new Font("Arial", 10f);
		public Color ForeColor = Color.Black, BackColor = Color.Transparent;
		public TextAlignment Alignment;
		public VerticalTextAlignment VerticalAlignment;
		public bool WordWrap = true, MultiLine;
		public string Style = "", HyperLink;
		internal override void Bind(object value) { Text = Format(value, null); }
		/// <summary>
		/// Only the text, font, colours, horizontal alignment and link are placed here:
		/// VerticalAlignment, WordWrap, MultiLine and Style have no effect, while the engine
		/// applies them.
		/// </summary>
		internal override float Lay(Page.ItemList items, float x, float y)
		{
			items.AddText(Bounds(x, y), Text, Font, ForeColor, BackColor, Alignment, HyperLink);
			return y + Top + Height;
		}
	}

	public class TextBox : ARControl
	{
		object m_oValue;
		string m_tText;
		/// <summary>The value formatted with OutputFormat, until code sets its own text; setting Value or binding a record drops that text.</summary>
		public string Text { get { return m_tText ?? Format(m_oValue, OutputFormat); } set { m_tText = value; } }
		public object Value { get { return m_oValue; } set { m_oValue = value; m_tText = null; } }
		public string OutputFormat = "";
		public Font Font = new Font("Arial", 10f);
		public Color ForeColor = Color.Black, BackColor = Color.Transparent;
		public TextAlignment Alignment;
		public VerticalTextAlignment VerticalAlignment;
		public bool WordWrap = true, MultiLine, CanGrow = true, CanShrink;
		public string Style = "", HyperLink;
		public Border Border = new Border();
		public SummaryType SummaryType;
		public SummaryFunc SummaryFunc;
		public SummaryRunning SummaryRunning;
		public string SummaryGroup = "";
		internal override void Bind(object value) { Value = value; }
		/// <summary>
		/// CanShrink, VerticalAlignment and Style are ignored here; the engine shrinks a box with
		/// CanShrink set to fit its text and places the text by its vertical alignment.
		/// </summary>
		internal override float Lay(Page.ItemList items, float x, float y)
		{
			RectangleF r = Bounds(x, y);
			string text = Text;
			if (CanGrow && WordWrap && text.Length > 0)
				r.Height = Math.Max(r.Height, Page.Measure(text, Font, r.Width).Height);
			items.AddText(r, text, Font, ForeColor, BackColor, Alignment, HyperLink);
			Border.Lay(items, r);
			return r.Bottom;
		}
	}

	public class CheckBox : ARControl
	{
		public bool Checked;
		public string Text = "";
		public Font Font = new Font("Arial", 10f);
		internal override void Bind(object value)
		{
			Checked = value != null && !(value is DBNull) && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
		}
		internal override float Lay(Page.ItemList items, float x, float y)
		{
			// A checked box is shown as bracketed text here, where the engine draws a check box
			// glyph.
			items.AddText(Bounds(x, y), (Checked ? "[X] " : "[ ] ") + Text, Font, Color.Black, Color.Transparent, TextAlignment.Left, null);
			return y + Top + Height;
		}
	}

	/// <summary>A line from (X1,Y1) to (X2,Y2); Left/Top/Width/Height move its ends.</summary>
	public class Line : ARControl
	{
		public float X1, Y1, X2, Y2;
		public float LineWeight = 1f;
		public Color LineColor = Color.Black;
		public override float Left { get { return X1; } set { X2 += value - X1; X1 = value; } }
		public override float Top { get { return Y1; } set { Y2 += value - Y1; Y1 = value; } }
		public override float Width { get { return X2 - X1; } set { X2 = X1 + value; } }
		public override float Height { get { return Y2 - Y1; } set { Y2 = Y1 + value; } }
		internal override float Lay(Page.ItemList items, float x, float y)
		{
			items.AddLine(x + X1, y + Y1, x + X2, y + Y2, LineWeight, LineColor);
			return y + Math.Max(Y1, Y2);
		}
	}

	public class Shape : ARControl
	{
		public Color BackColor = Color.Transparent, LineColor = Color.Black;
		internal override float Lay(Page.ItemList items, float x, float y)
		{
			items.AddBox(Bounds(x, y), BackColor, LineColor);
			return y + Top + Height;
		}
	}

	public class Picture : ARControl
	{
		public Image Image;
		public Border Border = new Border();
		public PictureAlignment PictureAlignment;
		public SizeModes SizeMode;
		internal override void Bind(object value)
		{
			byte[] bytes = value as byte[];
			Image = bytes == null ? null : Image.FromStream(new System.IO.MemoryStream(bytes));
		}
		/// <summary>
		/// PictureAlignment is ignored here; the engine places the image by it.
		/// </summary>
		internal override float Lay(Page.ItemList items, float x, float y)
		{
			RectangleF r = Bounds(x, y);
			if (Image != null) items.AddImage(r, Image, SizeMode);
			Border.Lay(items, r);
			return r.Bottom;
		}
	}

	/// <summary>Runs its report as one continuous band and places that report's items inside the section.</summary>
	public class SubReport : ARControl
	{
		public ActiveReport Report;
		public bool CanGrow = true, CanShrink;
		internal override float Lay(Page.ItemList items, float x, float y)
		{
			if (Report == null) return y + Top + Height;
			float height = Report.RunBand(items, x + Left, y + Top);
			return y + Top + ((CanGrow && height > Height) || (CanShrink && height < Height) ? height : Height);
		}
	}

	/// <summary>Ends the page at its Top within the section.</summary>
	public class PageBreak : ARControl
	{
		public bool Enabled = true;
		internal override float Lay(Page.ItemList items, float x, float y)
		{
			if (Enabled) items.AddBreak(y + Top);
			return y + Top;
		}
	}

	public class ControlCollection : CollectionBase
	{
		readonly Section m_oOwner;
		internal ControlCollection(Section owner) { m_oOwner = owner; }
		public ARControl this[int index] { get { return (ARControl)List[index]; } }
		public int Add(ARControl control)
		{
			control.Parent = m_oOwner;
			return List.Contains(control) ? List.IndexOf(control) : List.Add(control);
		}
		public void AddRange(ARControl[] controls) { foreach (ARControl c in controls) Add(c); }
		public void Remove(ARControl control) { List.Remove(control); }
	}
}
