/*
 * Merges a Word document with a set of people. ShowDialog stores the folder, connection string and
 * filter, and shows who the filter covers. The Merge button checks that the file exists and builds
 * the merge through the virtual CreateMerge. It then runs the merge behind a busy window, saves
 * the result beside the chosen document and copies the saved path to the clipboard.
 * frmMailMergeLOA reuses this flow and replaces only CreateMerge.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using WelleFen;
using QuaroTo;
using WellaRia;

namespace InstantHR
{
	/// <summary>
	/// File > Mail Merge > Merge Document with Selected Employees: picks a Word document from the
	/// company's forms folder and merges the employees of the filter into it.
	/// </summary>
	public class frmMailMerge : Form
	{
		protected TextBox txtDocument = new TextBox();
		protected Button btnBrowse = new Button();
		protected Label lblWho = new Label();
		protected Button btnMerge = new Button();
		protected Button btnCancel = new Button();
		/// <summary>
		/// These fields are protected so frmMailMergeLOA can set them in its own ShowDialog. That
		/// class leaves m_tConnectionString and m_oCriteria unset and uses neither.
		/// </summary>
		protected Global m_oGlobal;
		protected string m_tFolder;
		private string m_tConnectionString;
		private FilterCriteriaEmployees m_oCriteria;

		public frmMailMerge()
		{
			Text = "Mail Merge";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(420, 130);
			Label label = new Label();
			label.Text = "Document:";
			label.SetBounds(10, 13, 70, 20);
			txtDocument.SetBounds(85, 10, 240, 20);
			btnBrowse.Text = "Browse...";
			btnBrowse.SetBounds(335, 8, 75, 24);
			btnBrowse.Click += new EventHandler(btnBrowse_Click);
			lblWho.SetBounds(10, 45, 400, 40);
			btnMerge.Text = "&Merge";
			btnMerge.SetBounds(250, 95, 75, 25);
			btnMerge.Click += new EventHandler(btnMerge_Click);
			btnCancel.Text = "Cancel";
			btnCancel.DialogResult = DialogResult.Cancel;
			btnCancel.SetBounds(335, 95, 75, 25);
			Controls.AddRange(new Control[] { label, txtDocument, btnBrowse, lblWho, btnMerge, btnCancel });
			AcceptButton = btnMerge;
			CancelButton = btnCancel;
		}

		public void ShowDialog(IWin32Window owner, Global global, string folder, string connectionString, FilterCriteriaEmployees criteria)
		{
			m_oGlobal = global;
			m_tFolder = folder;
			m_tConnectionString = connectionString;
			m_oCriteria = criteria;
			using (SqlConnection connection = global.OpenConnection())
				lblWho.Text = "Employees: " + criteria.GetDescriptions(connection, global.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
			ShowDialog(owner);
		}

		private void btnBrowse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.InitialDirectory = m_tFolder;
				dlg.Filter = "Word Documents (*.doc;*.dot)|*.doc;*.dot|All Files (*.*)|*.*";
				if (dlg.ShowDialog(this) == DialogResult.OK)
					txtDocument.Text = dlg.FileName;
			}
		}

		/// <summary>
		/// The merge of the chosen people into the document; frmMailMergeLOA merges one leave instead.
		/// </summary>
		protected virtual AsyncMailMerge CreateMerge(string document)
		{
			return new AsyncMailMergeRoster(document, m_tConnectionString, m_oCriteria);
		}

		private void btnMerge_Click(object sender, EventArgs e)
		{
			// An empty or mistyped path fails this check, and the user is asked to pick a
			// document.
			if (!File.Exists(txtDocument.Text))
			{
				PrisaTia.StandardMsgs.SelectOne(this, "document");
				return;
			}
			AsyncMailMerge merge = CreateMerge(txtDocument.Text);
			// A null merge means CreateMerge has already told the user what is missing, so nothing
			// more is shown.
			if (merge == null)
				return;
			using (PrisaTia.frmBusyMessage busy = new PrisaTia.frmBusyMessage())
				busy.ShowDialog(this, new VoidDelegate(merge.Work), "Merging...");
			// Errors from Work are read from merge.Exception, not caught as exceptions.
			if (merge.Exception != null)
			{
				PrisaTia.StandardMsgs.Err(this, TALLETRAUtilities.GetErrorMessage(merge.Exception), "Mail Merge");
				return;
			}
			// The merged document is saved beside the main one, under its name and " Merged".
			string saveAs = Path.Combine(Path.GetDirectoryName(txtDocument.Text), Path.GetFileNameWithoutExtension(txtDocument.Text) + " Merged.doc");
			// For Offer.dot the target is Offer Merged.doc in the same folder. SaveAs runs only
			// when SaveAsClean returns true, and with the path that SaveAsClean may have changed
			// through ref.
			if (merge.SaveAsClean(ref saveAs))
				merge.SaveAs(saveAs);
			// Exception is checked again, since the save step can also set it.
			if (merge.Exception != null)
			{
				PrisaTia.StandardMsgs.Err(this, TALLETRAUtilities.GetErrorMessage(merge.Exception), "Mail Merge");
				return;
			}
			merge.CopyPathToClipboard(m_oGlobal.UserSettings, this);
			DialogResult = DialogResult.OK;
		}
	}
}
