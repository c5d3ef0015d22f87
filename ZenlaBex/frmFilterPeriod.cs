/*
 * Serves as a base dialog for reports filtered by a date period. Its ShowDialog overload is
 * protected, so a subclass opens it; that overload stores the global context and prepares the
 * period list. Preview calls the virtual OpenReport, which does nothing here until a subclass
 * overrides it. Subclasses read the chosen range through GetPeriod.
 */
using PrisaTia;
using WellaRia;
using QuaroTo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace ZenlaBex
{
	public class frmFilterPeriod : Form
	{
		protected ctlFilterList ctlPeriod;
		protected Button button2;
		protected Button btnPreview;
		protected Global m_oGlobal;
		private Container components = null;
		public frmFilterPeriod()
		{
			this.InitializeComponent();
		}
		protected void GetPeriod(out DateTime start, out DateTime stop)
		{
			this.ctlPeriod.GetPeriod(out start, out stop);
		}
		protected void ShowDialog(IWin32Window owner, Global global, SelectedPeriod selectedPeriod)
		{
			this.m_oGlobal = global;
			this.ctlPeriod.Init(global, selectedPeriod);
			base.ShowDialog(owner);
		}
		private void btnPreview_Click(object sender, EventArgs e)
		{
			this.OpenReport();
		}
		/// <summary>
		/// Empty here, so clicking Preview has no effect unless a subclass overrides this method.
		/// </summary>
		protected virtual void OpenReport()
		{
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmFilterPeriod));
			this.ctlPeriod = new ctlFilterList();
			this.btnPreview = new Button();
			this.button2 = new Button();
			base.SuspendLayout();
			this.ctlPeriod.Location = new Point(8, 8);
			this.ctlPeriod.Name = "ctlPeriod";
			this.ctlPeriod.Size = new Size(392, 128);
			this.ctlPeriod.TabIndex = 100;
			this.btnPreview.FlatStyle = FlatStyle.System;
			this.btnPreview.Location = new Point(200, 144);
			this.btnPreview.Name = "btnPreview";
			this.btnPreview.Size = new Size(96, 24);
			this.btnPreview.TabIndex = 101;
			this.btnPreview.Text = "&Preview...";
			this.btnPreview.Click += new EventHandler(this.btnPreview_Click);
			this.button2.DialogResult = DialogResult.Cancel;
			this.button2.FlatStyle = FlatStyle.System;
			this.button2.Location = new Point(304, 144);
			this.button2.Name = "button2";
			this.button2.Size = new Size(96, 24);
			this.button2.TabIndex = 102;
			this.button2.Text = "&Cancel";
			base.AutoScaleBaseSize = new Size(5, 13);
			base.ClientSize = new Size(410, 176);
			base.Controls.AddRange(new Control[]
			{
				this.button2,
				this.btnPreview,
				this.ctlPeriod
			});
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)resources.GetObject("$this.Icon");
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "frmFilterPeriod";
			base.ShowInTaskbar = false;
			this.Text = "frmFilterPeriod";
			base.ResumeLayout(false);
		}
	}
}
