/*
 * A small dialog that takes one pay table name, inserts it as a new table, keeps the returned ID
 * in TableID and has the shared pay sync requery. The Save button's enabled state marks unsaved
 * text: edits enable it, saving disables it. On closing, that flag goes to a standard save-changes
 * prompt, where Yes saves and Cancel keeps the form open.
 */
using System;
using System.ComponentModel;
using QuaroTo;
using PrisaTia;

namespace ApexRecruitmentCtls
{
	public class frmPayTableNew : PrisaTia.frmInput
	{
		private Global m_oGlobal;
		private System.ComponentModel.Container components = null;
		public WelleFen.NullableInt TableID = WelleFen.NullableInt.Null;

		public frmPayTableNew()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Use this overload, since Save opens its connection through m_oGlobal, which stays null
        /// otherwise.
        /// </summary>
        public void ShowDialog(System.Windows.Forms.IWin32Window owner, Global global) {
            this.m_oGlobal = global;
            base.ShowDialog(owner);
        }

        private void btnSave_Click(object sender, EventArgs e)
		{
			this.Save();
			// Close raises Closing, but Save has just disabled btnSave, so the prompt gets false.
			this.Close();
		}

		private void text1_TextChanged(object sender, EventArgs e)
		{
			this.btnSave.Enabled = true;
		}

		private void frmPayTableNew_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			switch (PrisaTia.StandardMsgs.SaveChanges(this, this.btnSave.Enabled))
			{
				case WelleFen.SaveChangesResult.Yes:
					this.Save();
					break;

				case WelleFen.SaveChangesResult.Cancel:
					e.Cancel = true;
					break;

				default:
					break;
			}
		}

		private void Save()
		{
			using (System.Data.SqlClient.SqlConnection cn = m_oGlobal.OpenConnection())
				this.TableID.ID = WellaRia.PayTables.Insert(cn, this.text1.Text);


			this.btnSave.Enabled = false;
			m_oGlobal.Syncs.PaySync.Requery(RequeryPayReasonEnum.TableChanged);
		}

		#region Dispose

		protected override void Dispose(bool disposing) 
		{
			if (disposing && components != null) 
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(152, 32);
            this.btnClose.Visible = true;
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(48, 32);
            this.btnSave.Visible = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label1
            // 
            this.label1.Size = new System.Drawing.Size(40, 20);
            this.label1.Text = "Table";
            this.label1.Visible = true;
            // 
            // text1
            // 
            this.text1.Location = new System.Drawing.Point(48, 8);
            this.text1.Visible = true;
            this.text1.TextChanged += new System.EventHandler(this.text1_TextChanged);
            // 
            // frmPayTableNew
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(258, 64);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
            this.btnClose,
            this.btnSave,
            this.label1,
            this.text1});
            this.Name = "frmPayTableNew";
            this.Text = "Add Pay Table";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPayTableNew_Closing);
            this.ResumeLayout(false);

		}
		
		#endregion
	}
}
