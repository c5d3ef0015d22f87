/*
 * Shows the equipment list in ctlEquipmentsXEmployee, filtered by the status chosen in ctlStatus,
 * either as a modeless window or as a modal dialog. Both entry points run Init, which reads the
 * current user's permission on equipment, hands that permission and global to the list control,
 * and queries all equipment. Each committed status change queries the list again with a new
 * filter.
 */
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// Company > Equipment: the equipment inventory, all, available or checked out, with add, edit
	/// and delete. Modeless from the main window (Show), modal from the setup wizard (ShowDialog).
	/// </summary>
	public class frmEquipments : System.Windows.Forms.Form
	{
		private ctlEquipmentsXEmployee ctlEquipments1;
		private SelriVel.ctlSelectEquipmentStatus ctlStatus;
		private Button btnClose;

		public frmEquipments()
		{
			InitializeComponent();
		}

		public static void Show(IWin32Window owner, Global global)
		{
			frmEquipments frm = new frmEquipments();
			frm.Init(global);
			// The as-cast gives null when the owner is not a Form, which leaves the window without
			// an owner.
			frm.Owner = owner as Form;
			frm.Show();
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			Init(global);
			base.ShowDialog(owner);
		}

		private void Init(Global global)
		{
			ReadWriteCreateDeleteEnum permission;
			using (SqlConnection cn = global.OpenConnection())
				permission = Permissions.GetPermissionOnObjectForCurrentUser(cn, PermissionObjectRWCDEnum.Equipment);
			// The permission is set on the list control before its Init and its first Requery.
			ctlEquipments1.SetPermission(permission);
			ctlEquipments1.Init(global);
			ctlStatus.SelectedStatus = EquipmentAvailabilityEnum.All;
			ctlEquipments1.Requery(new EquipmentFilter(EquipmentAvailabilityEnum.All, NullableInt.Null));
		}

		private void ctlStatus_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			// The employee part of the filter is always null here, so the list covers the whole
			// inventory for the chosen status.
			ctlEquipments1.Requery(new EquipmentFilter(ctlStatus.SelectedStatus, NullableInt.Null));
		}

		private void InitializeComponent()
		{
			this.ctlStatus = new SelriVel.ctlSelectEquipmentStatus();
			this.ctlEquipments1 = new ctlEquipmentsXEmployee();
			this.btnClose = new Button();
			this.SuspendLayout();
			this.ctlStatus.Location = new System.Drawing.Point(8, 8);
			this.ctlStatus.Name = "ctlStatus";
			this.ctlStatus.Size = new System.Drawing.Size(200, 21);
			this.ctlStatus.TabIndex = 0;
			this.ctlStatus.SelectionChangeCommitted += new System.EventHandler(this.ctlStatus_SelectionChangeCommitted);
			this.ctlEquipments1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.ctlEquipments1.Location = new System.Drawing.Point(8, 36);
			this.ctlEquipments1.Name = "ctlEquipments1";
			this.ctlEquipments1.Size = new System.Drawing.Size(616, 300);
			this.ctlEquipments1.TabIndex = 1;
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(528, 344);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(delegate { this.Close(); });
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(632, 376);
			this.Controls.AddRange(new Control[] {this.ctlStatus, this.ctlEquipments1, this.btnClose});
			this.MinimizeBox = false;
			this.Name = "frmEquipments";
			this.ShowInTaskbar = false;
			this.Text = "Equipment";
			this.ResumeLayout(false);
		}
	}
}
