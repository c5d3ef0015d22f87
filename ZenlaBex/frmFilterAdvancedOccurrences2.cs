/*
 * Builds a matrix report of occurrence levels for one occurrence type as of a chosen day, on top
 * of the frmFilterAdvanced dialog that holds the employee criteria. ShowDialog fills the type list
 * before passing control to the base dialog. OpenReport checks the type, reads the levels and the
 * criteria description over one connection, then shows the report under the MDI parent and closes
 * itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;
using TorvaTor;
using SelriVel;

namespace ZenlaBex
{
	/// <summary>
	/// Occurrence levels: the level each employee has reached in one occurrence type, as of a day.
	/// </summary>
	public class frmFilterAdvancedOccurrences2 : frmFilterAdvanced
	{
		private System.Windows.Forms.Label label1;
		private SelriVel.ctlSelectOccurrenceType ctlTypeID;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.DateTimePicker dtpAsOf;

		public frmFilterAdvancedOccurrences2()
		{
			InitializeComponent();
		}

		/// <summary>
		/// This hides the base ShowDialog rather than overriding it, so the type list is loaded
		/// only when the call is made through this type.
		/// </summary>
		public new void ShowDialog(IWin32Window owner, Global global, FilterCriteriaEmployees criteria)
		{
			ctlTypeID.Init(global);
			ctlTypeID.Requery();
			base.ShowDialog(owner, global, criteria);
		}

		protected override void OpenReport()
		{
			if (ctlTypeID.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Select the type of occurrence.", "Occurrence Levels");
				return;
			}
			DataTable table = null;
			string label = "";
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// The ID that Batch returns for the criteria goes to the level query on the same
				// open connection.
				int batchID = m_oCriteria.Batch(connection);
				// The reader is null on databases without occurrence levels.
				using (IDataReader reader = Occurrences.ListLevelsAsReader(connection, batchID, ctlTypeID.SelectedInt, dtpAsOf.Value.Date))
				{
					if (reader != null)
						table = Data.ConvertDataReaderToDataTable(reader);
				}
				// With no criteria items the label stays empty, so no leading separator is added
				// below.
				if (m_oCriteria.Items.Length > 0)
					label = m_oCriteria.GetDescriptions(connection, m_oGlobal.LabelHash, FilterCriteriaEmployeeDescriptionOptionEnum.None);
			}
			Application.DoEvents();
			if (table == null || table.Rows.Count == 0)
			{
				StandardMsgs.Inform(this, "No occurrence levels matched your criteria.", "Empty Report");
				return;
			}
			// EmployeeID is dropped so that the matrix report shows only the remaining columns.
			table.Columns.Remove("EmployeeID");
			if (label != "") label += ";";
			// The label is semicolon-separated, as in "<criteria>;<type>;As of <date>", or just
			// "<type>;As of <date>" when there are no criteria.
			label += ctlTypeID.SelectedText + ";As of " + dtpAsOf.Value.ToShortDateString();

			rptMatrix report = new rptMatrix();
			report.Run(table.DefaultView, "Occurrence Levels", label);
			frmReportViewer viewer = new frmReportViewer();
			viewer.Show(WindowUtilities.GetMDIParent(this), m_oGlobal, report);
			this.Close();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.ctlTypeID = new SelriVel.ctlSelectOccurrenceType();
			this.label2 = new System.Windows.Forms.Label();
			this.dtpAsOf = new System.Windows.Forms.DateTimePicker();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 21);
			this.label1.TabIndex = 2;
			this.label1.Text = "Type";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlTypeID
			// 
			this.ctlTypeID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ctlTypeID.Location = new System.Drawing.Point(72, 40);
			this.ctlTypeID.Name = "ctlTypeID";
			this.ctlTypeID.Size = new System.Drawing.Size(152, 21);
			this.ctlTypeID.TabIndex = 3;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 72);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 21);
			this.label2.TabIndex = 4;
			this.label2.Text = "As of";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// dtpAsOf
			// 
			this.dtpAsOf.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpAsOf.Location = new System.Drawing.Point(72, 72);
			this.dtpAsOf.Name = "dtpAsOf";
			this.dtpAsOf.Size = new System.Drawing.Size(104, 20);
			this.dtpAsOf.TabIndex = 5;
			// 
			// btnPreview
			// 
			this.btnPreview.Location = new System.Drawing.Point(232, 104);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(336, 104);
			// 
			// frmFilterAdvancedOccurrences2
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 136);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1,
																		  this.ctlTypeID,
																		  this.label2,
																		  this.dtpAsOf});
			this.Name = "frmFilterAdvancedOccurrences2";
			this.Text = "Occurrence Levels";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
