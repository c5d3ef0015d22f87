using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using WellaRia;
using QuaroTo;

namespace SolnoVio
{
	public class ctlTerminalSettingsX : SolnoVio.ctlTerminalSettings
	{
		private SolnoVio.ctlTerminals ctlTerminals1;
		private System.Windows.Forms.TabPage tpTerminals;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlTerminalSettingsX()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Put tpTerminals in first position in tab order
			TabPage[] ptpReorder = new TabPage[tabControl1.TabPages.Count - 1];
			// TabPages.Add only appends, so the other pages are taken out and re-added after
			// tpTerminals. The array is sized before this removal, one short of the count, because
			// InitializeComponent puts tpTerminals in the collection.
			tabControl1.TabPages.Remove(tpTerminals);
			int j=0;
			foreach (TabPage tp in tabControl1.TabPages)
				if (tp != tpTerminals)
				{
					ptpReorder[j] = tp;
					++j;
				}
			while (j > 0)
			{
				--j;
				tabControl1.TabPages.RemoveAt(0);
			}
			tabControl1.TabPages.Add(tpTerminals);
			// Re-adding in array order keeps the other pages in their original order.
			foreach (TabPage tp in ptpReorder)
				tabControl1.TabPages.Add(tp);
		}

		/// <summary>
		/// The Terminals control gets the global before the base panel initialises, and in Requery
		/// it refreshes before the base does.
		/// </summary>
		public override void Init(Global global)
		{
			// Give child control our values
			ctlTerminals1.Init(global);

			// Call base
			base.Init(global);
		}

		public override void Requery()
		{
			// Let the children requery
			ctlTerminals1.Requery();

			// Call base
			base.Requery();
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
			this.tpTerminals = new System.Windows.Forms.TabPage();
			this.ctlTerminals1 = new SolnoVio.ctlTerminals();
			this.tabControl1.SuspendLayout();
			this.tpTerminals.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnLastResult
			// 
			this.btnLastResult.Location = new System.Drawing.Point(688, 0);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.tpTerminals});
			this.tabControl1.ItemSize = new System.Drawing.Size(57, 18);
			this.tabControl1.Size = new System.Drawing.Size(712, 256);
			// 
			// tpTerminals
			// 
			this.tpTerminals.Controls.AddRange(new System.Windows.Forms.Control[] {
																					   this.ctlTerminals1});
			this.tpTerminals.Location = new System.Drawing.Point(4, 22);
			this.tpTerminals.Name = "tpTerminals";
			this.tpTerminals.Size = new System.Drawing.Size(704, 230);
			this.tpTerminals.TabIndex = 3;
			this.tpTerminals.Text = "Terminals";
			// 
			// ctlTerminals1
			// 
			this.ctlTerminals1.Location = new System.Drawing.Point(8, 8);
			this.ctlTerminals1.Name = "ctlTerminals1";
			this.ctlTerminals1.SelectedIndex = -1;
			this.ctlTerminals1.Size = new System.Drawing.Size(688, 216);
			this.ctlTerminals1.TabIndex = 1;
			// 
			// ctlTerminalSettingsX
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnLastResult,
																		  this.lblResult,
																		  this.tabControl1});
			this.Name = "ctlTerminalSettingsX";
			this.Size = new System.Drawing.Size(712, 288);
			this.tabControl1.ResumeLayout(false);
			this.tpTerminals.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
