/*
 * Opens as a non-modal MDI child through Show, which stores the connection string and preloads the
 * script into the editor. Each Execute click opens its own connection and runs the whole text as
 * one command. It then shows the first table that was filled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using PrisaTia;

namespace ApexSecurity
{
	/// <summary>
	/// Runs SQL that the user types (or a maintenance script handed in) against the company
	/// database, as the logged-on user, and shows the first result set or the rows affected.
	/// Nothing runs until the user clicks Execute.
	/// </summary>
	public class frmSQL : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtSQL;
		private System.Windows.Forms.Button btnExecute;
		private System.Windows.Forms.Label lblResult;
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.ComponentModel.Container components = null;
		private string m_tConnectionString;

		public frmSQL()
		{
			InitializeComponent();
		}

		public static void Show(Form mdiParent, string connectionString, string script)
		{
			frmSQL form = new frmSQL();
			form.m_tConnectionString = connectionString;
			form.txtSQL.Text = script;
			form.MdiParent = mdiParent;
			form.Show();
		}

		private void btnExecute_Click(object sender, EventArgs e)
		{
			DataSet results = new DataSet();
			try
			{
				using (SqlConnection connection = new SqlConnection(m_tConnectionString))
				{
					connection.Open();
					SqlCommand command = new SqlCommand(txtSQL.Text, connection);
					// A timeout of 0 tells ADO.NET to wait with no limit, so long scripts are not
					// cut off.
					command.CommandTimeout = 0;
					new SqlDataAdapter(command).Fill(results);
				}
			}
			catch (SqlException ex)
			{
				// Only SqlException is caught here. After a failure the grid and label keep the
				// previous run's output.
				StandardMsgs.Err(this, ex.Message, "SQL Failed");
				return;
			}
			// Statements that return no result set fill no tables, so the grid is cleared and the
			// label reads Done.; a query that returns 12 rows shows "12 row(s) returned."
			dataGrid1.DataSource = results.Tables.Count > 0 ? results.Tables[0] : null;
			lblResult.Text = results.Tables.Count > 0 ? results.Tables[0].Rows.Count + " row(s) returned." : "Done.";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.txtSQL = new System.Windows.Forms.TextBox();
			this.btnExecute = new System.Windows.Forms.Button();
			this.lblResult = new System.Windows.Forms.Label();
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// txtSQL
			// 
			this.txtSQL.AcceptsReturn = true;
			this.txtSQL.AcceptsTab = true;
			this.txtSQL.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtSQL.Font = new System.Drawing.Font("Courier New", 9F);
			this.txtSQL.Location = new System.Drawing.Point(8, 8);
			this.txtSQL.Multiline = true;
			this.txtSQL.Name = "txtSQL";
			this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtSQL.Size = new System.Drawing.Size(576, 200);
			this.txtSQL.TabIndex = 0;
			this.txtSQL.WordWrap = false;
			// 
			// btnExecute
			// 
			this.btnExecute.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.btnExecute.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnExecute.Location = new System.Drawing.Point(488, 216);
			this.btnExecute.Name = "btnExecute";
			this.btnExecute.Size = new System.Drawing.Size(96, 24);
			this.btnExecute.TabIndex = 1;
			this.btnExecute.Text = "&Execute";
			this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
			// 
			// lblResult
			// 
			this.lblResult.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblResult.Location = new System.Drawing.Point(8, 216);
			this.lblResult.Name = "lblResult";
			this.lblResult.Size = new System.Drawing.Size(472, 24);
			this.lblResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dataGrid1
			// 
			this.dataGrid1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.dataGrid1.CaptionVisible = false;
			this.dataGrid1.Location = new System.Drawing.Point(8, 248);
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.ReadOnly = true;
			this.dataGrid1.Size = new System.Drawing.Size(576, 216);
			this.dataGrid1.TabIndex = 2;
			// 
			// frmSQL
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(592, 472);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.txtSQL, this.btnExecute, this.lblResult, this.dataGrid1});
			this.Name = "frmSQL";
			this.Text = "Execute SQL";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
