/*
 * Edits one person's degrees in a grid and writes the edits back when the dialog closes.
 * ShowDialog fills the grid from the database within the current user's rights. On Closing, any
 * deleted, changed or added rows go to Save in one transaction, and GetObjectFromColumnValues
 * turns each row into an object. Loading and saving both depend on the column order set in
 * InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace InstantHR
{
	/// <summary>
	/// One person's degrees (the person window's Degrees button), with the user's rights on the
	/// person's education. Closing saves the deleted, changed and added rows in one transaction;
	/// a failed save keeps the dialog open.
	/// </summary>
	public class frmEducation : System.Windows.Forms.Form
	{
		private PrisaTia.ctlAxGridX ctlEducation;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Kept from ShowDialog for Save, which runs later from the Closing handler. m_iPersonID
		/// becomes the owner of every inserted row.
		/// </summary>
		private QuaroTo.Global m_oGlobal;
		private int m_iPersonID;

		public frmEducation()
		{
			InitializeComponent();
		}

		public void ShowDialog(IWin32Window owner, QuaroTo.Global global, int personID)
		{
			m_oGlobal = global;
			m_iPersonID = personID;
			ReadWriteCreateDeleteEnum permission;
			PersonXEducationSelect[] items;
			using (SqlConnection connection = global.OpenConnection())
			{
				Text = "Degrees for " + People.GetFullNameFromPersonID(connection, personID);
				permission = Permissions.GetPermissionOnAttributeForCurrentUser(connection, PermissionAttributeRWCDEnum.PersonEducation, personID);
				// Without the Read right no rows are loaded and the grid opens empty. The
				// permission is still handed to the grid below.
				items = (permission & ReadWriteCreateDeleteEnum.Read) != 0 ? PersonXEducations.List(connection, personID) : new PersonXEducationSelect[0];
			}
			ctlEducation.SetPermission(permission);
			ctlEducation.Unbind();
			foreach (PersonXEducationSelect item in items)
				ctlEducation.Table.Rows.Add(new object[] { item.EducationID, item.Degree, item.University, item.Location, item.Completed, item.Years,
					item.GPAIsNull ? DBNull.Value : (object)item.GPA, item.MajorGPAIsNull ? DBNull.Value : (object)item.MajorGPA, item.Scale, item.Verified, item.Comment });
			ctlEducation.Bind();
			ShowDialog(owner);
		}

		/// <summary>
		/// Reads the columns by position. Column 0 is EducationID, which is not copied because Save
		/// passes it on its own. Columns 1 to 10 follow the order in InitializeComponent. An empty
		/// GPA cell gives GPAIsNull true and GPA 0, the reverse of the DBNull that ShowDialog
		/// writes.
		/// </summary>
		private PersonXEducation GetObjectFromColumnValues(DataRow row)
		{
			PersonXEducation item = new PersonXEducation();
			item.Degree = (string)row[1];
			item.University = (string)row[2];
			item.Location = (string)row[3];
			item.Completed = (NullableDate)row[4];
			item.Years = (int)row[5];
			item.GPAIsNull = row.IsNull(6);
			item.GPA = item.GPAIsNull ? 0 : (decimal)row[6];
			item.MajorGPAIsNull = row.IsNull(7);
			item.MajorGPA = item.MajorGPAIsNull ? 0 : (decimal)row[7];
			item.Scale = (decimal)row[8];
			item.Verified = (bool)row[9];
			item.Comment = (string)row[10];
			return item;
		}

		private void Save()
		{
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				SqlTransaction transaction = connection.BeginTransaction();
				try
				{
					// Deleted rows go first. Their current values can no longer be read, so the ID
					// comes from the Original version of the row.
					foreach (DataRow row in ctlEducation.Table.Select("", "", DataViewRowState.Deleted))
						PersonXEducations.Delete(transaction, (int)row[0, DataRowVersion.Original]);
					foreach (DataRow row in ctlEducation.Table.Select("", "", DataViewRowState.ModifiedCurrent))
						GetObjectFromColumnValues(row).Update(transaction, (int)row[0]);
					// Added rows have no EducationID yet and are inserted under the dialog's
					// person.
					foreach (DataRow row in ctlEducation.Table.Select("", "", DataViewRowState.Added))
						GetObjectFromColumnValues(row).Insert(transaction, m_iPersonID);
					transaction.Commit();
				}
				catch
				{
					// A failing rollback is ignored so that the rethrow reports the error that
					// stopped the save.
					try { transaction.Rollback(); } catch { }
					throw;
				}
			}
		}

		private void frmEducation_Closing(object sender, CancelEventArgs e)
		{
			// Commits the cell being edited, so a change typed just before closing is counted and
			// saved.
			ctlEducation.EndCurrentEdit();
			if (ctlEducation.GetChanges(DataViewRowState.Deleted | DataViewRowState.ModifiedCurrent | DataViewRowState.Added).Length == 0)
				return;
			try
			{
				Save();
			}
			catch (SqlException ex)
			{
				// Only SqlException is caught here. Its message is shown and the close is
				// cancelled, so the edits stay in the grid for another try.
				StandardMsgs.Err(this, ex.Message, "Save Failed");
				e.Cancel = true;
			}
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
			this.ctlEducation = new PrisaTia.ctlAxGridX();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// ctlEducation
			// 
			this.ctlEducation.Columns.Add("EducationID", typeof(int));
			this.ctlEducation.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Degree"), typeof(string), false, "").MaxLength = 50;
			this.ctlEducation.AddColumnAndStyle(new DataGridTextBoxColumnStyle("University"), typeof(string), false, "").MaxLength = 50;
			this.ctlEducation.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Location"), typeof(string), false, "").MaxLength = 50;
			this.ctlEducation.AddColumnAndStyle(new DataGridDateTimeColumnStyle("Completed", true), typeof(NullableDate), true, new NullableDate());
			this.ctlEducation.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Years"), typeof(int), false, 0);
			this.ctlEducation.AddColumnAndStyle(new DataGridTextBoxColumnStyle("GPA"), typeof(decimal), true);
			this.ctlEducation.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Major GPA"), typeof(decimal), true);
			this.ctlEducation.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Scale"), typeof(decimal), false, 4m);
			this.ctlEducation.AddColumnAndStyle(new DataGridCheckBoxColumnStyle("Verified"), typeof(bool), false, false);
			this.ctlEducation.AddColumnAndStyle(new DataGridTextBoxColumnStyle("Comment"), typeof(string), false, "").MaxLength = 50;
			this.ctlEducation.AlternatingBackColor = System.Drawing.Color.Honeydew;
			this.ctlEducation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlEducation.Location = new System.Drawing.Point(8, 8);
			this.ctlEducation.Name = "ctlEducation";
			this.ctlEducation.Size = new System.Drawing.Size(704, 264);
			this.ctlEducation.TabIndex = 0;
			// 
			// btnOK
			// 
			this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(616, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			// 
			// frmEducation
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.ctlEducation, this.btnOK});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmEducation";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Degrees";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmEducation_Closing);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
