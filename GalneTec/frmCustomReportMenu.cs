/*
 * Edits a custom report's display name and parent menu in place on the ReportTemplate4ListItem
 * passed in, then saves through the caller's delegate. The constructor fills the menu list once
 * from CustomReportMenuEnum. Each entry is keyed by its numeric value so that ShowDialog can
 * preselect the item's current menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace GalneTec
{
	/// <summary>
	/// Names a custom report and picks the Reports menu it is listed under. OK writes both into
	/// the list item and calls the save delegate; Saved tells the caller that it ran.
	/// </summary>
	public class frmCustomReportMenu : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cboMenu;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private ReportTemplate4ListItem m_oItem;
		private VoidDelegate m_fnSave;
		public bool Saved = false;

		public frmCustomReportMenu()
		{
			InitializeComponent();
			foreach (CustomReportMenuEnum menu in Enum.GetValues(typeof(CustomReportMenuEnum)))
			{
				ListItem item = new ListItem(StringUtilities.FormatObjectName(menu.ToString()), (int)menu);
				// Values whose formatted names come out the same are listed only once, under the
				// first of them.
				if (cboMenu.FindStringExact(item.Text) < 0)
					cboMenu.Items.Add(item);
			}
		}

		public void ShowDialog(IWin32Window owner, Global global, ReportTemplate4ListItem item, VoidDelegate save)
		{
			m_oItem = item;
			m_fnSave = save;
			txtName.Text = item.Text;
			foreach (ListItem menu in cboMenu.Items)
			{
				// If no key matches, nothing is selected, and OK refuses to close until a menu is
				// chosen.
				if (menu.Key == (int)item.ParentMenuID)
					cboMenu.SelectedItem = menu;
			}
			base.ShowDialog(owner);
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (txtName.Text.Trim().Length == 0 || cboMenu.SelectedItem == null)
			{
				StandardMsgs.Warn(this, "Enter a name and choose a menu for the report.", "Custom Report");
				return;
			}
			// The item is changed before the delegate runs, so the delegate sees the new values.
			// Close without a DialogResult makes ShowDialog return Cancel, which is why callers
			// read Saved instead.
			m_oItem.Text = txtName.Text.Trim();
			m_oItem.ParentMenuID = (CustomReportMenuEnum)((ListItem)cboMenu.SelectedItem).Key;
			m_fnSave();
			Saved = true;
			this.Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cboMenu = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 20);
			this.label1.TabIndex = 0;
			this.label1.Text = "Name";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(88, 8);
			this.txtName.MaxLength = 50;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(232, 20);
			this.txtName.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 21);
			this.label2.TabIndex = 2;
			this.label2.Text = "Menu";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// cboMenu
			// 
			this.cboMenu.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboMenu.Location = new System.Drawing.Point(88, 40);
			this.cboMenu.Name = "cboMenu";
			this.cboMenu.Size = new System.Drawing.Size(232, 21);
			this.cboMenu.TabIndex = 3;
			// 
			// btnOK
			// 
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(120, 72);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(224, 72);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			// 
			// frmCustomReportMenu
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(330, 104);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.txtName,
																		  this.label2,
																		  this.cboMenu,
																		  this.btnOK,
																		  this.btnCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmCustomReportMenu";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Custom Report Menu";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
