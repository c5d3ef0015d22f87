/*
 * Shows timecard exception items from EmployeeTimes.ListExceptionItems as a checklist and reads
 * and writes it as an integer mask of item keys. Init stores the Global, and each Requery then
 * opens its own connection. An item is checked when its Key shares a bit with the mask. While the
 * list is rebuilt or SetMask runs, the handler is detached, so ItemCheck reaches listeners only
 * for user clicks after the first Requery.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using QuaroTo;

namespace SelriVel
{
	/// <summary>
	/// Displays a checklist of timecard exceptions.
	/// </summary>

	public class ctlListExceptions : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckedListBox clbTimecardExceptionItems;

		private QuaroTo.Global m_oGlobal;
		private System.ComponentModel.Container components = null;

		public ctlListExceptions()
		{
			InitializeComponent();
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
		}

		public void Requery()
		{
			// Reuses the current mask, so checks survive a reload wherever keys match.
			Requery(GetMask());
		}

		public void Requery(int exceptionMask)
		{
			WelleFen.IListItem[] oTypes;

			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				oTypes = WellaRia.EmployeeTimes.ListExceptionItems(oConnection);
			}

			this.clbTimecardExceptionItems.ItemCheck -= new ItemCheckEventHandler(this.ItemCheckHandler);

			this.clbTimecardExceptionItems.Items.Clear();
			foreach (WelleFen.IListItem oType in oTypes)
				this.clbTimecardExceptionItems.Items.Add(oType, ((exceptionMask & oType.Key) != 0));

			this.clbTimecardExceptionItems.ItemCheck += new ItemCheckEventHandler(this.ItemCheckHandler);
		}

		public void SetMask(int mask)
		{
			this.clbTimecardExceptionItems.ItemCheck -= new ItemCheckEventHandler(this.ItemCheckHandler);

			for (int i = 0; i < clbTimecardExceptionItems.Items.Count; i++)
			{
				WelleFen.ListItem oTemp = (WelleFen.ListItem)this.clbTimecardExceptionItems.Items[i];
				clbTimecardExceptionItems.SetItemChecked(i, ((oTemp.Key & mask) != 0));
			}
			this.clbTimecardExceptionItems.ItemCheck += new ItemCheckEventHandler(this.ItemCheckHandler);
		}

		public int GetMask()
		{
			int iMask = 0;
			foreach (object oTemp in clbTimecardExceptionItems.CheckedItems)
			{
				WelleFen.ListItem oListItem = (WelleFen.ListItem)oTemp;
				// Keys are OR-ed together, so two checked items sharing a bit add nothing extra.
				iMask |= oListItem.Key;
			}
			return iMask;
		}

		public event System.EventHandler ItemCheck;

		/// <summary>
		/// ItemCheck fires before the new state is stored, so GetMask inside a listener returns the
		/// mask from before the click.
		/// </summary>
		private void ItemCheckHandler(object sender, ItemCheckEventArgs e)
		{
			if (ItemCheck != null)
				ItemCheck(this, new System.EventArgs());
		}

		protected override void Dispose(bool disposing )
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose( disposing );
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.clbTimecardExceptionItems = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// clbTimecardExceptionItems
			// 
			this.clbTimecardExceptionItems.Anchor = 
				((System.Windows.Forms.AnchorStyles) 
				(System.Windows.Forms.AnchorStyles.Top | 
				System.Windows.Forms.AnchorStyles.Bottom | 
				System.Windows.Forms.AnchorStyles.Left | 
				System.Windows.Forms.AnchorStyles.Right));
			this.clbTimecardExceptionItems.CheckOnClick = true;
			this.clbTimecardExceptionItems.ColumnWidth = 2000;
			this.clbTimecardExceptionItems.IntegralHeight = false;
			this.clbTimecardExceptionItems.Name = "clbTimecardExceptionItems";
			this.clbTimecardExceptionItems.Size = new System.Drawing.Size(256, 144);
			this.clbTimecardExceptionItems.TabIndex = 0;
			// 
			// ctlListExceptions
			// 
			this.Controls.AddRange(
				new System.Windows.Forms.Control[] {this.clbTimecardExceptionItems});
			this.Name = "ctlListExceptions";
			this.Size = new System.Drawing.Size(256, 144);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
