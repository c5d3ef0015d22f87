// Stand-in for the report engine's sections (DataDynamics.ActiveReports): bands that hold controls in
// order, raise Format each time they print, and lay their controls out at a given origin (inches).
using System;
using System.Drawing;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
	public abstract class Section
	{
		public string Name = "";
		public readonly ControlCollection Controls;
		public float Height;
		public bool Visible = true, CanGrow = true, CanShrink, KeepTogether;
		public Color BackColor = Color.Transparent;
		public event EventHandler Format;

		protected Section() { Controls = new ControlCollection(this); }

		internal void OnFormat() { if (Format != null) Format(this, EventArgs.Empty); }

		/// <summary>Lays the visible controls out at (x, y); returns the section's height.</summary>
		internal float Lay(Page.ItemList items, float x, float y, float width)
		{
			Page.Item back = BackColor.A == 0 ? null : items.AddBox(new RectangleF(x, y, width, Height), BackColor, Color.Transparent);
			float bottom = y + Height;
			foreach (ARControl c in Controls)
				if (c.Visible) bottom = Math.Max(bottom, c.Lay(items, x, y));
			float height = CanGrow ? bottom - y : Height;
			if (back != null) back.Bounds.Height = height;
			return height;
		}
	}

	public class ReportHeader : Section { }
	public class ReportFooter : Section { }
	public class PageHeader : Section { }
	public class PageFooter : Section { }
	public class Detail : Section { public int ColumnCount = 1; public float ColumnSpacing; }
	/// <summary>A new group starts whenever the value of DataField changes from one record to the next.</summary>
	public class GroupHeader : Section { public string DataField = ""; public NewPage NewPage; }
	public class GroupFooter : Section { public NewPage NewPage; public bool PrintAtBottom; }
}
