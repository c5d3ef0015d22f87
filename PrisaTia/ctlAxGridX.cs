using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;

namespace PrisaTia
{
	/// <summary>
	/// The editable grid: ctlAxGrid with Add and Delete buttons that follow the permission.
	/// </summary>
	public class ctlAxGridX : ctlAxGrid
	{
		protected System.Windows.Forms.Button btnAdd;
		protected System.Windows.Forms.Button btnDelete;

		// Mono's ResumeLayout(false) takes the grid's bounds as they stand for its anchors, so a designer
		// that resized this control left the grid at its old size (the invoice grids were not drawn):
		// the grid keeps its gaps to the edges through each resize here, as the framework's anchors do.
		private Size m_oLastSize;
		private bool m_fScaling;

		public ctlAxGridX()
		{
			InitializeComponent();
			m_oLastSize = Size;
		}

		protected override void OnResize(EventArgs e)
		{
			if (!m_oLastSize.IsEmpty)
			{
				if (!m_fScaling && pnlHost.Anchor == (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right))
				{
					pnlHost.Size = new Size(pnlHost.Width + Width - m_oLastSize.Width, pnlHost.Height + Height - m_oLastSize.Height);
				}
				m_oLastSize = Size;
			}
			base.OnResize(e);
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			m_fScaling = true;
			base.ScaleControl(factor, specified);
			m_fScaling = false;
		}

		protected override void ScaleCore(float dx, float dy)
		{
			m_fScaling = true;
			base.ScaleCore(dx, dy);
			m_fScaling = false;
		}

		public override void SetPermission(ReadWriteCreateDeleteEnum permission)
		{
			base.SetPermission(permission);
			btnAdd.Enabled = (permission & ReadWriteCreateDeleteEnum.Create) != 0;
			btnDelete.Enabled = (permission & ReadWriteCreateDeleteEnum.Delete) != 0;
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			AddNewRow();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			// A handler set in InterceptDeleteKey takes the place of the default delete.
			if (InterceptDeleteKey != null)
			{
				InterceptDeleteKey();
			}
			else
			{
				DeleteCurrentRow();
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnAdd.Location = new System.Drawing.Point(352, 0);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(96, 24);
			this.btnAdd.TabIndex = 1;
			this.btnAdd.Text = "&Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnDelete.Location = new System.Drawing.Point(352, 32);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(96, 24);
			this.btnDelete.TabIndex = 2;
			this.btnDelete.Text = "&Delete";
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// ctlAxGridX
			// 
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnDelete);
			this.Name = "ctlAxGridX";
			this.Size = new System.Drawing.Size(448, 296);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
