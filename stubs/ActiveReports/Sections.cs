// Stand-in for the report engine's sections (DataDynamics.ActiveReports): bands that hold controls in
// order, raise Format each time they print, and lay their controls out at a given origin (inches).
using System;
using System.Collections.Generic;
using System.Linq;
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
			// A control that grows or shrinks moves the controls that start below it (not beside it) by as much.
			List<ARControl> visible = new List<ARControl>();
			foreach (ARControl c in Controls) if (c.Visible) visible.Add(c);
			List<float[]> moves = new List<float[]>();
			float bottom = y, moved = 0f;
			foreach (ARControl c in visible.OrderBy(c => c.Top))
			{
				float shift = moves.Where(m => m[0] < c.Top - 0.001f && m[1] <= c.Top + 0.001f).Sum(m => m[2]);
				float end = c.Lay(items, x, y + shift);
				float growth = end - (y + shift + c.Top + Math.Max(0f, c.Height));
				if (Math.Abs(growth) > 0.001f && (c is TextBox || c is SubReport))
				{
					moves.Add(new float[] { c.Top, c.Top + c.Height, growth });
					moved += growth;
				}
				bottom = Math.Max(bottom, end);
			}
			float height = CanGrow ? Math.Max(bottom - y, Height + Math.Min(0f, moved)) : Height;
			if (back != null) back.Bounds.Height = height;
			return height;
		}
	}

	public class ReportHeader : Section { }
	public class ReportFooter : Section { }
	public class PageHeader : Section { }
	public class PageFooter : Section { }
	/// <summary>With ColumnCount above 1 the records print side by side in columns, across then down.</summary>
	public class Detail : Section { public int ColumnCount = 1; public float ColumnSpacing; }
	/// <summary>A new group starts whenever the value of DataField changes from one record to the next.</summary>
	public class GroupHeader : Section { public string DataField = ""; public NewPage NewPage; }
	public class GroupFooter : Section { public NewPage NewPage; public bool PrintAtBottom; }
}
