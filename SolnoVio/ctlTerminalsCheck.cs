/*
 * Shows terminals as a checkbox list that maps to an integer bit mask. Each item's Tag holds the
 * terminal's UniqueBit. Requery checks each item whose bit is set in the given mask, and
 * GetCheckedTerminalMask ORs the Tags of the checked items back together. For example, mask 5 with
 * bits 1, 2 and 4 checks the first and third items and gives 5 back. ItemChecked is raised later
 * through BeginInvoke, and check events are counted off after a requery done while hidden. Init
 * must come before Requery.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using System.Data.SqlClient;

using WellaRia;
using QuaroTo;
using PrisaTia;

namespace SolnoVio
{
	public class ctlTerminalsCheck : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView listView1;

		public event EventHandler ItemChecked;

		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Check events still to skip. It is set in Requery, counts down in HandleItemChecked, and
		/// may go negative.
		/// </summary>
		private int m_iIgnoreChecks = 0;


		public ctlTerminalsCheck()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		public void Init(QuaroTo.Global global)
		{
			m_oGlobal  = global;
		}


		private void HandleItemChecked(object sender, ItemCheckEventArgs e)
		{
			if (ItemChecked != null && m_iIgnoreChecks <= 0)
				listView1.BeginInvoke(new MethodInvoker(RaiseItemChecked));

			--m_iIgnoreChecks;
		}


		private void RaiseItemChecked()
		{
			if (ItemChecked != null)
				ItemChecked(this, new EventArgs());
		}


        public void Requery(int selectedTerminalMask)     
		{			
			TerminalSelect[]		terminals;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				terminals = Terminals.List(cn);
			}
				
			ItemCheckEventHandler   evtHandler;

			evtHandler = new ItemCheckEventHandler(HandleItemChecked);
			// A new delegate for the same method and target equals the attached one, so this
			// detaches it, and the programmatic checks below raise no ItemChecked.
			listView1.ItemCheck -= evtHandler;
			listView1.Items.Clear();  

			foreach (TerminalSelect terminal in terminals) 
			{
				ListViewItem item;
                
				item = listView1.Items.Add(terminal.TerminalID.ToString());
                item.Tag = terminal.UniqueBit;
				item.Checked = (terminal.UniqueBit & selectedTerminalMask) == 0 ? false : true;
			}

			listView1.ItemCheck += evtHandler;

			if (!this.Visible)
				m_iIgnoreChecks = listView1.CheckedItems.Count;
		}


        public int GetCheckedTerminalMask()
		{
            int     terminalMask = 0;

			foreach (ListViewItem item in listView1.CheckedItems)
				terminalMask |= (int) item.Tag;
				
			return terminalMask;
		}

	

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listView1 = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// listView1
			// 
			this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.listView1.CheckBoxes = true;
			this.listView1.Name = "listView1";
			this.listView1.Size = new System.Drawing.Size(240, 120);
			this.listView1.TabIndex = 0;
			this.listView1.View = System.Windows.Forms.View.List;
			// 
			// ctlTerminalsCheck
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.listView1});
			this.Name = "ctlTerminalsCheck";
			this.Size = new System.Drawing.Size(240, 120);
			this.ResumeLayout(false);

		}
		#endregion

		
	}
}
