/*
 * Shows a list dialog for injury results by handing the base form delegates that list, delete,
 * update and insert them. An edit to a result's text keeps that result's existing OSHA value.
 */
namespace PelreTia
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using WelleFen;
	using PrisaTia;
	using QuaroTo;
	using WellaRia;

	public class frmInjuryResults : frmListItems
	{
		private System.ComponentModel.IContainer components = null;

		public frmInjuryResults()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Delete goes straight to InjuryResults.Delete, while the other three go through wrappers
		/// that supply the OSHA value.
		/// </summary>
		public void ShowDialog(IWin32Window owner, Global global)
		{
			ShowDialog(owner, global.ConnectionString,
				new SqlConnectionReturnIListItemsDelegate(MyList),
				new SqlConnectionIntDelegate(InjuryResults.Delete),
				new SqlTransactionIntStringDelegate(MyUpdate),
				new SqlTransactionStringReturnIntDelegate(MyInsert),
				Color.LavenderBlush);
		}

		/// <summary>
		/// Each result keeps the OSHA result it was listed with; the grid edits only the text, and
		/// a new result has none (0).
		/// </summary>
		private System.Collections.Hashtable m_oOSHAResults = new System.Collections.Hashtable();

		/// <summary>
		/// Rebuilds the OSHA lookup on every listing so MyUpdate sees the values from the latest
		/// load.
		/// </summary>
		private IListItem[] MyList(System.Data.SqlClient.SqlConnection openConnection)
		{
			IntListItem[] items = InjuryResults.List(openConnection);
			m_oOSHAResults.Clear();
			foreach (IntListItem item in items)
				m_oOSHAResults[item.Key] = item.X;
			return items;
		}

		private void MyUpdate(System.Data.SqlClient.SqlTransaction transaction, int resultID, string result)
		{
			// A key missing from the lookup, such as a result inserted after the last listing, is
			// updated with 0.
			object osha = m_oOSHAResults[resultID];
			InjuryResults.Update(transaction, result, osha == null ? 0 : (int)osha, resultID);
		}

		private int MyInsert(System.Data.SqlClient.SqlTransaction transaction, string result)
		{
			// The key that InjuryResults.Insert returns goes back to the base form.
			return InjuryResults.Insert(transaction, result, 0);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(568, 320);
			this.btnOK.Visible = true;
			// 
			// ctlGrid
			// 
			this.ctlGrid.Caption = "";
			this.ctlGrid.Size = new System.Drawing.Size(656, 336);
			this.ctlGrid.Visible = true;
			// 
			// frmInjuryResults
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(674, 350);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.ctlGrid});
			this.Name = "frmInjuryResults";
			this.Text = "OSHA Injury Results";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
