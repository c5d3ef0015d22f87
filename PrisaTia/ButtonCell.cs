using System;
using System.Drawing;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// A cell of DataGridButtonColumnStyle3: the images for the button's up and down states, and
	/// what a click does with the cell's Value.
	/// </summary>
	public class ButtonCell
	{
		public Image UpImage;
		public Image DnImage;
		public IntDelegate OnClick;
		public int Value;
	}
}
