/*
 * Extends the inherited category checklist with two buttons that check or uncheck every item in
 * it, and its designer code reshapes that list into columns beside the buttons.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SelriVel
{
	public class ctlLeaveCategoryMask2 : ctlLeaveCategoryMask
	{
        private System.Windows.Forms.Button btnCheckAll;
        private System.Windows.Forms.Button btnUncheckAll;

		public ctlLeaveCategoryMask2()
		{
			InitializeComponent();
		}

        private void btnCheckAll_Click(object sender, System.EventArgs e)
        { SetAll(true);
        }

        private void btnUncheckAll_Click(object sender, System.EventArgs e)
        { SetAll(false);
        }

        /// <summary>
        /// Checks or unchecks each item by index, so an empty list leaves nothing to change.
        /// </summary>
        private void SetAll(bool val)
        {
            for (int i = 0 ; i < this.clbCategories.Items.Count ; i++) {
                    this.clbCategories.SetItemChecked(i,val);
            }
        }

		// Component designer generated code
		private void InitializeComponent() {
			this.btnCheckAll = new System.Windows.Forms.Button();
			this.btnUncheckAll = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// clbCategories
			// 
			this.clbCategories.ColumnWidth = 152;
			this.clbCategories.MultiColumn = true;
			this.clbCategories.Size = new System.Drawing.Size(232, 192);
			// 
			// btnCheckAll
			// 
			this.btnCheckAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnCheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCheckAll.Location = new System.Drawing.Point(240, 0);
			this.btnCheckAll.Name = "btnCheckAll";
			this.btnCheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnCheckAll.TabIndex = 1;
			this.btnCheckAll.Text = "&Check All";
			this.btnCheckAll.Click += new System.EventHandler(this.btnCheckAll_Click);
			// 
			// btnUncheckAll
			// 
			this.btnUncheckAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
			this.btnUncheckAll.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnUncheckAll.Location = new System.Drawing.Point(240, 32);
			this.btnUncheckAll.Name = "btnUncheckAll";
			this.btnUncheckAll.Size = new System.Drawing.Size(96, 24);
			this.btnUncheckAll.TabIndex = 2;
			this.btnUncheckAll.Text = "&Uncheck All";
			this.btnUncheckAll.Click += new System.EventHandler(this.btnUncheckAll_Click);
			// 
			// ctlLeaveCategoryMask2
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
						this.btnUncheckAll,
						this.clbCategories,
						this.btnCheckAll});
			this.Name = "ctlLeaveCategoryMask2";
			this.ResumeLayout(false);

		}
	}
}
