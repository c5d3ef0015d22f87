/*
 * A Windows Forms user control that lists requisitions in a single-select, full-row list view and
 * reports which one is picked. Init stores a connection, and each Requery overload ends in a call
 * that takes a connection and a NullableInt; the overloads without a connection open and close the
 * stored one. RequisitionID reads the selected row's Tag, and a selection change in the list is
 * raised again as the control's own event. Init must run before any overload that uses the stored
 * connection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlRequisitions.
	/// </summary>
	public partial class ctlRequisitions : System.Windows.Forms.UserControl
	{
		#region Data members
		private System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.ColumnHeader chPosition;
		private System.Windows.Forms.ColumnHeader chManager;
		private System.Windows.Forms.ColumnHeader chDepartment;
		private System.Windows.Forms.ColumnHeader chDivision;
		private System.Windows.Forms.ColumnHeader chShift;
		private System.Windows.Forms.ColumnHeader chNeedBy;
		private System.Windows.Forms.ColumnHeader chStatus;
		private System.Windows.Forms.ColumnHeader chRecruiter;
		private System.Windows.Forms.ColumnHeader chTerritory;
		private System.Windows.Forms.ColumnHeader chLocation;
	
		/// <summary>
		/// Set only by Init and opened by the Requery overloads that take no connection, so it must
		/// be closed when they run.
		/// </summary>
		private SqlConnection m_oConnection;
		#endregion
		#region Events
		public event EventHandler SelectedIndexChanged;
		#endregion

		#region Interface methods
		public void Init(SqlConnection connection)
		{
			m_oConnection = connection;
		}

		public void Requery()
		{
			// An empty NullableInt carries no requisition ID into the query.
			Requery(new NullableInt());
		}

		public void Requery(int requisitionID)
		{
			Requery(new NullableInt(requisitionID));
		}

		public void Requery(NullableInt requisitionID)
		{
			m_oConnection.Open();
			try
			{
				// Closed in the finally block, so the connection is released even when the query
				// throws.
				Requery(m_oConnection, requisitionID);
			}
			finally
			{
				m_oConnection.Close();
			}
		}

		public void Requery(SqlConnection openConnection)
		{
			Requery(openConnection, new NullableInt());
		}

		public void Requery(SqlConnection openConnection, int requisitionID)
		{
			Requery(openConnection, new NullableInt(requisitionID));
		}

		#endregion

		#region Interface properties
		public NullableInt RequisitionID
		{
			get
			{
				NullableInt result = new NullableInt();
				// MultiSelect is off, so at most one row is selected; with none, the result stays
				// empty.
				if (lvItems.SelectedIndices.Count > 0)
				{
					// The cast expects each row's Tag to hold a boxed int and throws otherwise.
					result.ID = (int) lvItems.SelectedItems[0].Tag;
				}
				return result;
			}
		}

		#endregion

		#region Auto code 
		private System.ComponentModel.Container components = null;

		public ctlRequisitions()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.lvItems = new System.Windows.Forms.ListView();
			this.chPosition = new System.Windows.Forms.ColumnHeader();
			this.chNeedBy = new System.Windows.Forms.ColumnHeader();
			this.chStatus = new System.Windows.Forms.ColumnHeader();
			this.chManager = new System.Windows.Forms.ColumnHeader();
			this.chDepartment = new System.Windows.Forms.ColumnHeader();
			this.chDivision = new System.Windows.Forms.ColumnHeader();
			this.chShift = new System.Windows.Forms.ColumnHeader();
			this.chRecruiter = new System.Windows.Forms.ColumnHeader();
			this.chLocation = new System.Windows.Forms.ColumnHeader();
			this.chTerritory = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.chPosition,
																					   this.chNeedBy,
																					   this.chStatus,
																					   this.chManager,
																					   this.chDepartment,
																					   this.chDivision,
																					   this.chShift,
																					   this.chRecruiter,
																					   this.chLocation,
																					   this.chTerritory});
			this.lvItems.FullRowSelect = true;
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvItems.HideSelection = false;
			this.lvItems.MultiSelect = false;
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(620, 380);
			this.lvItems.TabIndex = 1;
			this.lvItems.View = System.Windows.Forms.View.Details;
			this.lvItems.SelectedIndexChanged += new System.EventHandler(this.lvItems_SelectedIndexChanged);
			// 
			// chPosition
			// 
			this.chPosition.Text = "Position";
			this.chPosition.Width = 180;
			// 
			// chNeedBy
			// 
			this.chNeedBy.Text = "Need by";
			this.chNeedBy.Width = 90;
			// 
			// chStatus
			// 
			this.chStatus.Text = "Status";
			this.chStatus.Width = 120;
			// 
			// chManager
			// 
			this.chManager.Text = "Manager";
			this.chManager.Width = 180;
			// 
			// chDepartment
			// 
			this.chDepartment.Text = "Department";
			this.chDepartment.Width = 180;
			// 
			// chDivision
			// 
			this.chDivision.Text = "Division";
			this.chDivision.Width = 180;
			// 
			// chShift
			// 
			this.chShift.Text = "Shift";
			this.chShift.Width = 180;
			// 
			// chRecruiter
			// 
			this.chRecruiter.Text = "Recruiter";
			this.chRecruiter.Width = 180;
			// 
			// chLocation
			// 
			this.chLocation.Text = "Location";
			this.chLocation.Width = 180;
			// 
			// chTerritory
			// 
			this.chTerritory.Text = "Territory";
			this.chTerritory.Width = 180;
			// 
			// ctlRequisitions
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lvItems});
			this.Name = "ctlRequisitions";
			this.Size = new System.Drawing.Size(620, 380);
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

		private void lvItems_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SelectedIndexChanged != null)
			{
				// The sender is this control, not the inner list view.
				SelectedIndexChanged(this, new EventArgs());
			}
		}
	}
}
