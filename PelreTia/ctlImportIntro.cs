/*
 * Gathers the options for an employee CSV import: the file path, whether existing employees are
 * deleted first, whether one failing line undoes the whole import, and a file for failed lines.
 * The host passes a connection, or the saved settings, through one of the Init overloads and hooks
 * ClickedNext. It then reads the choices back through the public properties. The Back Up button
 * hands the stored connection to a backup form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace PelreTia
{
	/// <summary>
	/// First import step: collects the CSV path and the keep-or-delete choice for existing
	/// employees. The host reads these through Path and DeleteEmployees once ClickedNext fires.
	/// </summary>
	public class ctlImportIntro : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.TextBox txtFile;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.RadioButton radDelete;
		private System.Windows.Forms.Button btnBackup;
		/// <summary>
		/// Only the Init overloads set this; until one runs it is null and the backup form receives
		/// null.
		/// </summary>
		private SqlConnection m_oConnection;
		private System.Windows.Forms.CheckBox chkTransaction;
		private System.Windows.Forms.Label lblFailed;
		private System.Windows.Forms.TextBox txtFailed;
		private System.ComponentModel.Container components = null;

		public ctlImportIntro()
		{
			InitializeComponent();
		}


		/// <summary>
		/// The connection is stored as given and is only passed on to the backup form.
		/// </summary>
		public void Init(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
		}

		/// <summary>
		/// Starts from the last import's choices. The backup runs on the company database.
		/// </summary>
		public void Init(QuaroTo.Global global, WellaRia.EmployeeImportSettings settings)
		{
			// The connection is created but not opened here; DeleteEmployees is not restored from
			// the settings, so it keeps its default unless the host sets it.
			m_oConnection = new SqlConnection(global.ConnectionString);
			this.txtFile.Text = settings.ImportFilePath;
			this.chkTransaction.Checked = settings.Transaction;
			this.txtFailed.Text = settings.WriteFailedLinesToFilePath;
		}

		/// <summary>
		/// Whether the whole import is undone when one line fails.
		/// </summary>
		public bool Transaction
		{
			get { return this.chkTransaction.Checked; }
		}

		/// <summary>
		/// The file the lines that fail are written to; empty writes none.
		/// </summary>
		public string PathFailed
		{
			get { return this.txtFailed.Text; }
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The transaction checkbox and failed-lines box sit below the file group, on the same row
		/// as Next and Close.
		/// </summary>
		private void InitializeComponent()
		{
			this.radDelete = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnBackup = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.txtFile = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.chkTransaction = new System.Windows.Forms.CheckBox();
			this.lblFailed = new System.Windows.Forms.Label();
			this.txtFailed = new System.Windows.Forms.TextBox();
			this.chkTransaction.Location = new System.Drawing.Point(0, 228);
			this.chkTransaction.Size = new System.Drawing.Size(424, 24);
			this.chkTransaction.TabIndex = 7;
			this.chkTransaction.Text = "Undo the whole import if any line fails";
			this.lblFailed.Location = new System.Drawing.Point(0, 260);
			this.lblFailed.Size = new System.Drawing.Size(96, 16);
			this.lblFailed.Text = "Failed lines file:";
			this.txtFailed.Location = new System.Drawing.Point(96, 256);
			this.txtFailed.Size = new System.Drawing.Size(120, 20);
			this.txtFailed.TabIndex = 8;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.chkTransaction, this.lblFailed, this.txtFailed});
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// radDelete
			// 
			this.radDelete.Location = new System.Drawing.Point(8, 48);
			this.radDelete.Name = "radDelete";
			this.radDelete.Size = new System.Drawing.Size(208, 16);
			this.radDelete.TabIndex = 1;
			this.radDelete.Text = "Yes. Delete all employees.";
			// 
			// radioButton2
			// 
			this.radioButton2.Checked = true;
			this.radioButton2.Location = new System.Drawing.Point(8, 24);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(208, 24);
			this.radioButton2.TabIndex = 0;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "No. Keep existing employees.";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.radioButton2,
                                                                                    this.radDelete});
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(424, 72);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Do you want to delete all existing employees before you import new employees?";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 96);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(392, 16);
			this.label1.TabIndex = 1;
			this.label1.Text = "It is recommended that you back up the company before you import.";
			// 
			// btnBackup
			// 
			this.btnBackup.Location = new System.Drawing.Point(0, 120);
			this.btnBackup.Name = "btnBackup";
			this.btnBackup.Size = new System.Drawing.Size(96, 24);
			this.btnBackup.TabIndex = 2;
			this.btnBackup.Text = "&Back Up...";
			this.btnBackup.Click += new System.EventHandler(this.button1_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.txtFile});
			this.groupBox2.Location = new System.Drawing.Point(0, 168);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(304, 56);
			this.groupBox2.TabIndex = 3;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Select the CSV file to import and click NEXT.";
			// 
			// txtFile
			// 
			this.txtFile.Location = new System.Drawing.Point(8, 24);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(184, 20);
			this.txtFile.TabIndex = 0;
			this.txtFile.Text = "";
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(200, 192);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Size = new System.Drawing.Size(96, 24);
			this.btnBrowse.TabIndex = 4;
			this.btnBrowse.Text = "B&rowse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(224, 256);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(96, 24);
			this.btnNext.TabIndex = 5;
			this.btnNext.Text = "&Next >>";
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(328, 256);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 6;
			this.btnClose.Text = "&Close";
			// 
			// ctlImportIntro
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btnClose,
                                                                          this.btnNext,
                                                                          this.btnBrowse,
                                                                          this.groupBox2,
                                                                          this.btnBackup,
                                                                          this.label1,
                                                                          this.groupBox1});
			this.Name = "ctlImportIntro";
			this.Size = new System.Drawing.Size(424, 280);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog frm = new OpenFileDialog();
			frm.Title = "Import CSV File";
			// The dialog result is ignored; a cancelled dialog leaves FileName empty, which the
			// check below handles.
			frm.ShowDialog(this);
			string file = frm.FileName;
			frm.Dispose();

			// An empty file name leaves the previously entered path in place.
			if (file.Length > 0)
			{
				this.txtFile.Text = file;
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// A new backup form is made on each click and gets this control along with the stored
			// connection.
			frmBackup frm = new frmBackup();
			frm.Start(m_oConnection, this);
		}

		/// <summary>
		/// Handlers attach straight to the Next button's Click, so the sender they receive is the
		/// button, not this control.
		/// </summary>
		public event System.EventHandler ClickedNext
		{
			add
			{
				this.btnNext.Click += value;
			}
			remove
			{
				this.btnNext.Click -= value;
			}
		}


		/// <summary>
		/// The two radio buttons share one group box; keeping existing employees is the default.
		/// </summary>
		public bool DeleteEmployees
		{
			get
			{
				return this.radDelete.Checked;
			}
			set
			{
				// Setting false unchecks radDelete without checking radioButton2, so neither may
				// show as selected, but the getter still returns false.
				this.radDelete.Checked = value;
			}
		}

		/// <summary>
		/// This is the raw text box content. It may be empty and is not checked to exist.
		/// </summary>
		public string Path
		{
			get
			{
				return this.txtFile.Text;
			}
		}
	}
}
