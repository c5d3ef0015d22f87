using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using TorreRix;
using WelleFen;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectTaskStatus.
	/// </summary>
	public class ctlSelectTaskStatus : PrisaTia.ctlAxCombo
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlSelectTaskStatus()
		{
			InitializeComponent();
			this.DropDownStyle = ComboBoxStyle.DropDownList;
			// Guards against adding the list twice if items already exist at construction time.
			if (this.Items.Count == 0)
			{
				// The order matters: Status casts SelectedIndex straight to TaskFilterStatusEnum,
				// so it must match that enum's values.
				this.Items.Add("Incomplete, Due\\Overdue Today");
				this.Items.Add("Incomplete, Due\\Overdue this Week");
				this.Items.Add("Incomplete, Due\\Overdue this Month");
				this.Items.Add("Incomplete, Due\\Overdue within 7 Days");
				this.Items.Add("Incomplete, Due\\Overdue within 30 Days");
				this.Items.Add("Incomplete, All");
				this.Items.Add("Complete, this Week");
				this.Items.Add("Complete, this Month");
				this.Items.Add("Complete, this Year");
				this.Items.Add("Complete, Last Week");
				this.Items.Add("Complete, Last Month");
				this.Items.Add("Complete, Last Year");
				this.Items.Add("Complete, All");
				this.Items.Add("All");
			}
		}

		public TorreRix.TaskFilterStatusEnum Status
		{
			// With nothing selected this yields (TaskFilterStatusEnum)(-1), which is not one of
			// the listed entries.
			get { return (TorreRix.TaskFilterStatusEnum) this.SelectedIndex; }
			set { this.SelectedIndex = (int) value; }
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
