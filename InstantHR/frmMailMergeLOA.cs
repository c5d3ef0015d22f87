/*
 * Lists the current leaves of absence so the user can merge one of them into a Word document. The
 * layout reuses frmMailMerge's controls with a list added. CreateMerge builds the merge from the
 * selected leave's key.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using QuaroTo;
using WellaRia;

namespace InstantHR
{
	/// <summary>
	/// File > Mail Merge > FMLA: merges one leave of absence (departing, returning or not yet
	/// reconciled) into a Word document from the company's forms folder.
	/// </summary>
	public class frmMailMergeLOA : frmMailMerge
	{
		private ListBox lstLeaves = new ListBox();

		public frmMailMergeLOA()
		{
			Text = "Mail Merge a Leave of Absence";
			ClientSize = new Size(420, 260);
			lblWho.Text = "Leave of absence:";
			lblWho.SetBounds(10, 40, 400, 20);
			lstLeaves.SetBounds(10, 62, 400, 155);
			// Both buttons move below the taller list.
			btnMerge.Top = btnCancel.Top = 225;
			Controls.Add(lstLeaves);
		}

		public void ShowDialog(IWin32Window owner, Global global)
		{
			m_oGlobal = global;
			m_tFolder = global.CompanyFolder.RootFolderForms;
			ArrayList ids = new ArrayList();
			using (SqlConnection cnn = global.OpenConnection())
			{
				// A leave can match more than one filter. The ID list keeps it to one entry,
				// placed where its first filter lists it.
				foreach (LeaveStatusFilter filter in new LeaveStatusFilter[] { LeaveStatusFilter.Departing, LeaveStatusFilter.Returning, LeaveStatusFilter.NotReconciled })
					foreach (UsedLeaveSelect leave in filter.List(cnn, LeaveStatusOrderByEnum.Name))
						if (!ids.Contains(leave.LeaveID))
						{
							ids.Add(leave.LeaveID);
							lstLeaves.Items.Add(new ListItem(leave.DepartingEmployee + ", " + leave.Start.ToShortDateString() + " - " + leave.Stop.ToShortDateString(), leave.LeaveID));
						}
			}
			ShowDialog(owner);
		}

		protected override AsyncMailMerge CreateMerge(string document)
		{
			ListItem leave = lstLeaves.SelectedItem as ListItem;
			if (leave == null)
			{
				PrisaTia.StandardMsgs.SelectOne(this, "leave of absence");
				// Returning null makes btnMerge_Click stop without merging.
				return null;
			}
			return new AsyncMailMergeLOA(document, m_oGlobal.ConnectionString, leave.Key);
		}
	}
}
