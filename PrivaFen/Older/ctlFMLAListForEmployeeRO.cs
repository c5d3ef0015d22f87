/*
 * Shows one person's FMLA records in a read-only list. It has the same columns as the editable
 * employee list, but no buttons and no sync subscription. Requery(connection, personID) stores the
 * person and loads rows using the caller's open connection. The private parameterless Requery
 * reloads the stored person using the connection from Init, opening and closing it around the
 * query. IsEmpty and Items expose the rows, and each row's Tag holds its FMLAID.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WelleFen;
using TorreRix;
using WellaRia;
namespace PrivaFen
{
	/// <summary>
	/// Summary description for ctlFMLAListForEmployeeRO.
	/// </summary>
	public class ctlFMLAListForEmployeeRO : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView lvItems;
		private System.Windows.Forms.ColumnHeader colFMLA;
		private System.Windows.Forms.ColumnHeader colRequested;
		private System.Windows.Forms.ColumnHeader colFirstDayOff;
		private System.Windows.Forms.ColumnHeader colAnticipatedLastDayOff;
		private System.Windows.Forms.ColumnHeader colStatus;

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Stored by Init; it is expected to be closed, since the private Requery opens it itself.
		/// </summary>
		private SqlConnection m_oConnection;
		/// <summary>
		/// Person from the last public Requery call; 0 until then.
		/// </summary>
		private int m_iPersonID;

		public ctlFMLAListForEmployeeRO()
		{
			InitializeComponent();
		}

		#region Init
		public void Init(SqlConnection oConnection)
		{
			m_oConnection = oConnection;
		}
		#endregion

		#region Requery
		/// <summary>
		/// The caller owns the open connection and closes it.
		/// </summary>
		public void Requery(SqlConnection openConnection, int personID)
		{
			m_iPersonID = personID;
			FMLASelect[] oFMLAs = FMLAs.List(openConnection, m_iPersonID);
			Requery(oFMLAs);
		}

		private void Requery()
		{
			m_oConnection.Open();
			FMLASelect[] oFMLAs;
			try
			{
				// The fetch goes into a local array so that the connection is closed in finally
				// before the rows are rebuilt.
				oFMLAs = FMLAs.List(m_oConnection, m_iPersonID);
			}
			finally
			{
				m_oConnection.Close();
			}
			Requery(oFMLAs);
		}

		private void Requery(FMLASelect[] oFMLAs)
		{
			// Clear the items before re-loading them
			lvItems.Items.Clear();

			// Sub-items follow the column order FMLA, Status, Requested, First Day Off,
			// Anticipated Last Day Off, and the Tag holds the FMLAID.
			foreach (FMLASelect oFMLA in oFMLAs)
			{
				// Create a new list item
				ListViewItem oItem = lvItems.Items.Add(oFMLA.ListAs);
				oItem.Tag = oFMLA.FMLAID;
				oItem.SubItems.Add(oFMLA.Status.ToString());
				oItem.SubItems.Add(oFMLA.RequestedDate.ToShortDateString());
				oItem.SubItems.Add(oFMLA.FirstDayOff.ToShortDateString(" "));
				oItem.SubItems.Add(oFMLA.AnticipatedLastDayOff.ToShortDateString(" "));
			}
		}
		#endregion

		/// <summary>
		/// True whenever no rows are shown, including before any Requery and after a query that
		/// returned nothing.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return (lvItems.Items.Count == 0);
			}
		}

		public ListView.ListViewItemCollection Items
		{
			get
			{
				return lvItems.Items;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lvItems = new System.Windows.Forms.ListView();
			this.colFMLA = new System.Windows.Forms.ColumnHeader();
			this.colStatus = new System.Windows.Forms.ColumnHeader();
			this.colRequested = new System.Windows.Forms.ColumnHeader();
			this.colFirstDayOff = new System.Windows.Forms.ColumnHeader();
			this.colAnticipatedLastDayOff = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					   this.colFMLA,
																					   this.colStatus,
																					   this.colRequested,
																					   this.colFirstDayOff,
																					   this.colAnticipatedLastDayOff});
			this.lvItems.FullRowSelect = true;
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvItems.HideSelection = false;
			this.lvItems.MultiSelect = false;
			this.lvItems.Name = "lvItems";
			this.lvItems.Size = new System.Drawing.Size(576, 280);
			this.lvItems.TabIndex = 0;
			this.lvItems.View = System.Windows.Forms.View.Details;
			// 
			// colFMLA
			// 
			this.colFMLA.Text = "FMLA";
			this.colFMLA.Width = 160;
			// 
			// colStatus
			// 
			this.colStatus.Text = "Status";
			this.colStatus.Width = 104;
			// 
			// colRequested
			// 
			this.colRequested.Text = "Requested";
			this.colRequested.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.colRequested.Width = 80;
			// 
			// colFirstDayOff
			// 
			this.colFirstDayOff.Text = "First Day Off";
			this.colFirstDayOff.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.colFirstDayOff.Width = 80;
			// 
			// colAnticipatedLastDayOff
			// 
			this.colAnticipatedLastDayOff.Text = "Anticipated Last Day Off";
			this.colAnticipatedLastDayOff.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.colAnticipatedLastDayOff.Width = 128;
			// 
			// ctlFMLAListForEmployeeRO
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lvItems});
			this.Name = "ctlFMLAListForEmployeeRO";
			this.Size = new System.Drawing.Size(576, 280);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
