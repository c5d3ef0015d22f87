/*
 * Runs a saved export's stored procedure and shows its rows as delimited text in a read-only box,
 * which Save As writes to a file. RunExportAndShow picks the employee batch and the dates, either
 * from the filter dialog or from the active employees and today. It then hands the reader to
 * Format, which writes one line per row through AppendField using the export's separator and
 * quoting settings. The whole text is built in memory before the window opens.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// Company > Export > (a saved export): runs the export for the chosen employees and period and
	/// shows the delimited text, which can be saved to a file.
	/// </summary>
	public class frmHugeTextBox : System.Windows.Forms.Form
	{
		private TextBox txtText;
		private Button btnSave;
		private Button btnClose;

		public frmHugeTextBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// An export that shows its filter asks for the employees and the period first; one that
		/// does not runs for all active employees and today.
		/// </summary>
		public static void RunExportAndShow(IWin32Window owner, Global global, ExportSelect export)
		{
			int batchID;
			// Both dates default to today, and only the filter dialog changes them.
			DateTime start = DateTime.Today;
			DateTime stop = DateTime.Today;
			if (export.ShowFilter)
			{
				using (frmFilterAdvancedExportFilter filter = new frmFilterAdvancedExportFilter())
				{
					filter.ShowDialog(owner, global, export.ExportID);
					// Cancelling the filter dialog ends here, so nothing is run or shown.
					if (filter.DialogResult != DialogResult.OK)
						return;
					batchID = filter.BatchID;
					start = filter.Start;
					stop = filter.Stop;
				}
			}
			else
			{
				using (SqlConnection cn = global.OpenConnection())
					batchID = FilterCriteriaEmployees.Active2.Batch(cn);
			}
			string text;
			using (SqlConnection cn = global.OpenConnection())
			using (IDataReader reader = Exports.ExecExportSP(cn, export.ExportID, batchID, start, stop))
			{
				// Format has to run while the reader and its connection are still open inside
				// these using blocks.
				text = Format(reader, export);
			}
			using (frmHugeTextBox frm = new frmHugeTextBox())
			{
				frm.Text = export.Interface;
				frm.txtText.Text = text;
				frm.ShowDialog(owner);
			}
		}

		/// <summary>
		/// One line per row, fields joined by the export's separator, optionally quoted and
		/// preceded by a line of column names.
		/// </summary>
		private static string Format(IDataReader reader, Export export)
		{
			StringBuilder sb = new StringBuilder();
			if (export.PrintColumnHeaders)
			{
				// The header names come from the reader's columns and pass through AppendField, so
				// they get the same separator and quoting as the data.
				for (int i = 0; i < reader.FieldCount; i++)
					AppendField(sb, i, reader.GetName(i), export);
				sb.Append(Environment.NewLine);
			}
			while (reader.Read())
			{
				for (int i = 0; i < reader.FieldCount; i++)
					AppendField(sb, i, reader.IsDBNull(i) ? "" : Convert.ToString(reader.GetValue(i)), export);
				sb.Append(Environment.NewLine);
			}
			return sb.ToString();
		}

		private static void AppendField(StringBuilder sb, int index, string value, Export export)
		{
			// The separator goes before every field except the first, so a line never starts or
			// ends with one.
			if (index > 0)
				sb.Append(export.Seperator);
			if (export.SurroundEachFieldWithQuotes)
				sb.Append('"').Append(value.Replace("\"", "\"\"")).Append('"');
			else
				sb.Append(value);
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = "Text files (*.txt;*.csv)|*.txt;*.csv|All files (*.*)|*.*";
				if (dialog.ShowDialog(this) == DialogResult.OK)
					File.WriteAllText(dialog.FileName, txtText.Text);
			}
		}

		private void InitializeComponent()
		{
			this.txtText = new TextBox();
			this.btnSave = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();
			this.txtText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.txtText.Location = new System.Drawing.Point(8, 8);
			this.txtText.MaxLength = 0;
			this.txtText.Multiline = true;
			this.txtText.Name = "txtText";
			this.txtText.ReadOnly = true;
			this.txtText.ScrollBars = ScrollBars.Both;
			this.txtText.Size = new System.Drawing.Size(616, 360);
			this.txtText.TabIndex = 0;
			this.txtText.WordWrap = false;
			this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnSave.Location = new System.Drawing.Point(424, 376);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(96, 24);
			this.btnSave.TabIndex = 1;
			this.btnSave.Text = "Save As...";
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.DialogResult = DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(528, 376);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(96, 24);
			this.btnClose.TabIndex = 2;
			this.btnClose.Text = "Close";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(632, 408);
			this.Controls.AddRange(new Control[] {this.txtText, this.btnSave, this.btnClose});
			this.MinimizeBox = false;
			this.Name = "frmHugeTextBox";
			this.ShowInTaskbar = false;
			this.Text = "Export";
			this.ResumeLayout(false);
		}
	}
}
