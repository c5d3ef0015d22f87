/*
 * Fills the export settings from the database when an ID is given, then on OK inserts or updates
 * them, with the SQL text stored by its own calls. The caller's connection is opened only around
 * each read or write and closed in a finally block. The separator list maps to the Seperators
 * array by index.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// Adds or edits one export interface: its name, the field separator, whether column headers
	/// are printed, whether each field is quoted, whether the filter is shown before it runs, and
	/// the SQL that selects its rows. OK writes it; Cancel leaves it as it was.
	/// </summary>
	public class frmExportItem : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblInterface;
		private System.Windows.Forms.TextBox txtInterface;
		private System.Windows.Forms.Label lblSeperator;
		private System.Windows.Forms.ComboBox cboSeperator;
		private System.Windows.Forms.CheckBox chkHeaders;
		private System.Windows.Forms.CheckBox chkQuotes;
		private System.Windows.Forms.CheckBox chkFilter;
		private System.Windows.Forms.Label lblSQL;
		private System.Windows.Forms.TextBox txtSQL;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Held between ShowDialog and btnOK_Click; the form does not dispose it.
		/// </summary>
		private SqlConnection m_oConnection;
		private NullableID m_oExportID;

		/// <summary>
		/// The order matches the list items Comma, Tab and Semicolon, so a list index maps straight
		/// to a character.
		/// </summary>
		private static readonly char[] Seperators = { ',', '\t', ';' };

		public frmExportItem()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The connection is the caller's and closed; it is opened only while reading and writing.
		/// A null exportID adds a new export.
		/// </summary>
		public void ShowDialog(IWin32Window owner, SqlConnection connection, NullableID exportID)
		{
			m_oConnection = connection;
			m_oExportID = exportID;
			// A new export starts with a comma separator.
			cboSeperator.SelectedIndex = 0;
			if (!exportID.IsNull)
			{
				m_oConnection.Open();
				try
				{
					ExportSelect export = Exports.Select(m_oConnection, exportID.ID);
					txtInterface.Text = export.Interface;
					// A stored separator missing from the array falls back to comma; for instance
					// '|' gives index -1 and so 0.
					int index = Array.IndexOf(Seperators, export.Seperator);
					cboSeperator.SelectedIndex = index < 0 ? 0 : index;
					chkHeaders.Checked = export.PrintColumnHeaders;
					chkQuotes.Checked = export.SurroundEachFieldWithQuotes;
					chkFilter.Checked = export.ShowFilter;
					txtSQL.Text = Exports.GetSQL(m_oConnection, exportID.ID);
				}
				finally
				{
					// Closed even when the read throws; the error then leaves ShowDialog before
					// the window is shown.
					m_oConnection.Close();
				}
			}
			ShowDialog(owner);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			// A name of only spaces is rejected, and a valid name is saved trimmed.
			if (txtInterface.Text.Trim().Length == 0)
			{
				StandardMsgs.Warn(this, "Type the export's name.", "No Name");
				return;
			}
			Export export = new Export();
			export.Interface = txtInterface.Text.Trim();
			export.Seperator = Seperators[cboSeperator.SelectedIndex];
			export.PrintColumnHeaders = chkHeaders.Checked;
			export.SurroundEachFieldWithQuotes = chkQuotes.Checked;
			export.ShowFilter = chkFilter.Checked;
			try
			{
				m_oConnection.Open();
				try
				{
					// A null ID inserts the export together with its SQL; otherwise the fields and
					// then the SQL are updated.
					if (m_oExportID.IsNull)
						Exports.Insert(m_oConnection, export, txtSQL.Text);
					else
					{
						export.Update(m_oConnection, m_oExportID.ID);
						Exports.UpdateSQL(m_oConnection, m_oExportID.ID, txtSQL.Text);
					}
				}
				finally
				{
					m_oConnection.Close();
				}
			}
			catch (SqlException ex)
			{
				// The dialog stays open so the user can correct the entry or cancel.
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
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
			this.lblInterface = new System.Windows.Forms.Label();
			this.txtInterface = new System.Windows.Forms.TextBox();
			this.lblSeperator = new System.Windows.Forms.Label();
			this.cboSeperator = new System.Windows.Forms.ComboBox();
			this.chkHeaders = new System.Windows.Forms.CheckBox();
			this.chkQuotes = new System.Windows.Forms.CheckBox();
			this.chkFilter = new System.Windows.Forms.CheckBox();
			this.lblSQL = new System.Windows.Forms.Label();
			this.txtSQL = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblInterface
			// 
			this.lblInterface.Location = new System.Drawing.Point(8, 8);
			this.lblInterface.Size = new System.Drawing.Size(96, 20);
			this.lblInterface.Text = "&Name";
			this.txtInterface.Location = new System.Drawing.Point(104, 8);
			this.txtInterface.MaxLength = 50;
			this.txtInterface.Name = "txtInterface";
			this.txtInterface.Size = new System.Drawing.Size(200, 20);
			this.txtInterface.TabIndex = 0;
			// 
			// lblSeperator
			// 
			this.lblSeperator.Location = new System.Drawing.Point(8, 32);
			this.lblSeperator.Size = new System.Drawing.Size(96, 20);
			this.lblSeperator.Text = "&Separator";
			this.cboSeperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSeperator.Items.AddRange(new object[] { "Comma", "Tab", "Semicolon" });
			this.cboSeperator.Location = new System.Drawing.Point(104, 32);
			this.cboSeperator.Name = "cboSeperator";
			this.cboSeperator.Size = new System.Drawing.Size(120, 21);
			this.cboSeperator.TabIndex = 1;
			// 
			// chkHeaders
			// 
			this.chkHeaders.Location = new System.Drawing.Point(104, 56);
			this.chkHeaders.Name = "chkHeaders";
			this.chkHeaders.Size = new System.Drawing.Size(200, 20);
			this.chkHeaders.TabIndex = 2;
			this.chkHeaders.Text = "Print column &headers";
			// 
			// chkQuotes
			// 
			this.chkQuotes.Location = new System.Drawing.Point(104, 76);
			this.chkQuotes.Name = "chkQuotes";
			this.chkQuotes.Size = new System.Drawing.Size(200, 20);
			this.chkQuotes.TabIndex = 3;
			this.chkQuotes.Text = "Surround each field with &quotes";
			// 
			// chkFilter
			// 
			this.chkFilter.Location = new System.Drawing.Point(104, 96);
			this.chkFilter.Name = "chkFilter";
			this.chkFilter.Size = new System.Drawing.Size(200, 20);
			this.chkFilter.TabIndex = 4;
			this.chkFilter.Text = "Show the &filter before exporting";
			// 
			// lblSQL
			// 
			this.lblSQL.Location = new System.Drawing.Point(8, 120);
			this.lblSQL.Size = new System.Drawing.Size(96, 20);
			this.lblSQL.Text = "S&QL";
			this.txtSQL.AcceptsReturn = true;
			this.txtSQL.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtSQL.Location = new System.Drawing.Point(8, 140);
			this.txtSQL.Multiline = true;
			this.txtSQL.Name = "txtSQL";
			this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtSQL.Size = new System.Drawing.Size(400, 160);
			this.txtSQL.TabIndex = 5;
			this.txtSQL.WordWrap = false;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(208, 308);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(312, 308);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			// 
			// frmExportItem
			// 
			this.CancelButton = this.btnCancel;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 340);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.lblInterface, this.txtInterface, this.lblSeperator, this.cboSeperator, this.chkHeaders,
				this.chkQuotes, this.chkFilter, this.lblSQL, this.txtSQL, this.btnOK, this.btnCancel});
			this.Name = "frmExportItem";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Interface";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
