/*
 * Lets the user narrow the equipment report by availability status and equipment type, writes the
 * choice back into the EquipmentFilter it was given, then runs the matching report and shows it.
 * ShowDialog seeds the controls from the filter and fills the type list from the database.
 * btnPreview_Click copies the controls back into the filter and reads the filtered rows into a
 * DataTable. It then picks the checked-in or checked-out layout by the filter's status. Because
 * the caller's filter object is changed, it carries the choice back to the caller.
 */
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// Reports > Equipment and the person's checked-out equipment: picks which equipment to list
	/// and shows the equipment report. The choice is kept in the filter passed in.
	/// </summary>
	public class frmEquipmentFilterForm : System.Windows.Forms.Form
	{
		private Global m_oGlobal;
		private EquipmentFilter m_oFilter;
		private SelriVel.ctlSelectEquipmentStatus ctlStatus;
		private ComboBox cboType;
		private CheckBox chkPurchase;
		private Button btnPreview;
		private Button btnCancel;

		public frmEquipmentFilterForm()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, Global global, EquipmentFilter filter)
		{
			m_oGlobal = global;
			m_oFilter = filter;
			ctlStatus.SelectedStatus = filter.GetStatus();
			// A person's list is the equipment checked out to that person.
			ctlStatus.Enabled = filter.EmployeeID.IsNull;
			cboType.Items.Clear();
			// Index 0 is this entry, so the real types start at 1, and a selection of 0 means no
			// type filter.
			cboType.Items.Add("<All types>");
			using (SqlConnection cn = global.OpenConnection())
				cboType.Items.AddRange(EquipmentTypes.List(cn));
			cboType.SelectedIndex = 0;
			// The loop starts at 1 to skip "<All types>"; if no item matches the filter's TypeID,
			// the selection stays at 0.
			for (int i = 1; i < cboType.Items.Count; i++)
			{
				if (!filter.TypeID.IsNull && ((IListItem)cboType.Items[i]).Key == filter.TypeID.ID)
					cboType.SelectedIndex = i;
			}
			base.ShowDialog(owner);
		}

		private void btnPreview_Click(object sender, System.EventArgs e)
		{
			// With an employee set, the status control is disabled and the filter's existing
			// status is kept.
			if (m_oFilter.EmployeeID.IsNull)
				m_oFilter.SetStatus(ctlStatus.SelectedStatus);
			// Selecting index 0 stores Null, so every type is listed.
			m_oFilter.TypeID = cboType.SelectedIndex > 0 ? new NullableInt(((IListItem)cboType.SelectedItem).Key) : NullableInt.Null;
			DataTable table;
			// The rows are copied into a DataTable inside these using blocks, so the connection is
			// closed before the report runs.
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			using (IDataReader reader = m_oFilter.ListAsReader(cn))
				table = Data.ConvertDataReaderToDataTable(reader);
			DataDynamics.ActiveReports.ActiveReport report;
			// Only Available uses the checked-in layout; every other status, All included, uses
			// the checked-out layout, which also gets the status text and the purchase check box.
			if (m_oFilter.GetStatus() == EquipmentAvailabilityEnum.Available)
			{
				ZenlaBex.EquipmentsInReport inReport = new ZenlaBex.EquipmentsInReport();
				inReport.Run(table);
				report = inReport;
			}
			else
			{
				ZenlaBex.EquipmentsOutReport outReport = new ZenlaBex.EquipmentsOutReport();
				outReport.Run(table, ctlStatus.SelectedText, chkPurchase.Checked);
				report = outReport;
			}
			ZenlaBex.frmReportViewer viewer = new ZenlaBex.frmReportViewer();
			// The viewer is shown modeless and owned by this form's owner, because this form
			// closes right after.
			viewer.Show(this.Owner, m_oGlobal, report);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private void InitializeComponent()
		{
			this.ctlStatus = new SelriVel.ctlSelectEquipmentStatus();
			this.cboType = new ComboBox();
			this.chkPurchase = new CheckBox();
			this.btnPreview = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.ctlStatus.Location = new System.Drawing.Point(8, 8);
			this.ctlStatus.Name = "ctlStatus";
			this.ctlStatus.Size = new System.Drawing.Size(240, 21);
			this.ctlStatus.TabIndex = 0;
			this.cboType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboType.Location = new System.Drawing.Point(8, 36);
			this.cboType.Name = "cboType";
			this.cboType.Size = new System.Drawing.Size(240, 21);
			this.cboType.TabIndex = 1;
			this.chkPurchase.Location = new System.Drawing.Point(8, 64);
			this.chkPurchase.Size = new System.Drawing.Size(240, 24);
			this.chkPurchase.TabIndex = 2;
			this.chkPurchase.Text = "Show purchase date and price";
			this.btnPreview.Location = new System.Drawing.Point(48, 96);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new System.Drawing.Size(96, 24);
			this.btnPreview.TabIndex = 3;
			this.btnPreview.Text = "Preview";
			this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(152, 96);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.AcceptButton = this.btnPreview;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(256, 128);
			this.Controls.AddRange(new Control[] {this.ctlStatus, this.cboType, this.chkPurchase, this.btnPreview, this.btnCancel});
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmEquipmentFilterForm";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Equipment Report";
			this.ResumeLayout(false);
		}
	}
}
