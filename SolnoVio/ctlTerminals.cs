/*
 * Lists all terminals in a detail list view and sends add, edit and delete actions to a terminal
 * dialog or to the Terminals data calls. Init must supply the global before any data method runs,
 * since every connection is opened through it. Requery reads every terminal over a short-lived
 * connection, rebuilds the rows with each terminal's ID in the row's Tag, then refreshes the
 * button state. Add and edit requery only when the dialog reports a change, while delete removes
 * just the selected row.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using WellaRia;
using QuaroTo;
using PrisaTia;
using WelleFen;


namespace SolnoVio
{
	public class ctlTerminals : PrisaTia.ctlAxDetail
	{
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader5;
		private System.Windows.Forms.ColumnHeader columnHeader6;
		private System.Windows.Forms.ColumnHeader columnHeader8;
	

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only by Init; while it is null, Requery, AddObject, EditObject and DeleteObject
		/// would throw when they open a connection or pass it on.
		/// </summary>
		private QuaroTo.Global m_oGlobal;


		public ctlTerminals()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		public void Init(QuaroTo.Global global)
		{
			m_oGlobal  = global;
		}


		public override void Requery() 
		{			
			TerminalSelect[]		terminals;

			// The connection is disposed once the list is read, before any UI work.
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				terminals = Terminals.List(cn);
			}

			lvItems.Items.Clear();

			foreach (TerminalSelect terminal in terminals) 
			{
				ListViewItem item;

				// Sub-items must follow the designer's column order: number, IP, Source, Last
				// Updated, Last Result.
				item = lvItems.Items.Add(terminal.TerminalID.ToString() + (terminal.IsMaster() ? " (Master)" : ""));
				// The bare ID goes in Tag because the display text may carry the " (Master)"
				// suffix.
				item.Tag = terminal.TerminalID;
				item.SubItems.Add(terminal.GetIPString() + ":" + terminal.Port);
				item.SubItems.Add(terminal.Source);
				item.SubItems.Add(terminal.LastUpdated.ToShortDateYYString("Never"));
				item.SubItems.Add(StringUtilities.CleanNote(terminal.LastResult));
				
			}

			EnableDisableButtons();
		}


		protected override void AddObject()
		{
			bool	added;

			using (frmTerminal	frm = new frmTerminal())
			{
				added = frm.ShowDialogForInsert(this, m_oGlobal);
			}

			if (added)
				Requery();
		}


		protected override void EditObject()
		{
			bool	edited;

			using (frmTerminal	frm = new frmTerminal())
			{
				// The selected row's integer value names the terminal to update.
				edited = frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
			}

			if (edited)
				Requery();
		}


		protected override void DeleteObject()
		{
			//delete
			if (StandardMsgs.ConfirmDelete(this))
			{
				using (SqlConnection cn = m_oGlobal.OpenConnection())
				{
					Terminals.Delete(cn, SelectedInt);
				}				
		
				//remove the selected item
				RemoveSelectedItemAndSelectNextItem();
				
				EnableDisableButtons();
			}			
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
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(544, 64);
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(544, 32);
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(544, 0);
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader1,
																					  this.columnHeader2,
																					  this.columnHeader8,
																					  this.columnHeader5,
																					  this.columnHeader6});
			this.lvItems.Size = new System.Drawing.Size(536, 296);
			// 
			// panel1
			// 
			this.panel1.Size = new System.Drawing.Size(536, 296);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Terminal #";
			this.columnHeader1.Width = 82;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "IP";
			this.columnHeader2.Width = 112;
			// 
			// columnHeader5
			// 
			this.columnHeader5.Text = "Last Updated";
			this.columnHeader5.Width = 82;
			// 
			// columnHeader6
			// 
			this.columnHeader6.Text = "Last Result";
			this.columnHeader6.Width = 300;
			// 
			// columnHeader8
			// 
			this.columnHeader8.Text = "Source";
			this.columnHeader8.Width = 120;
			// 
			// ctlTerminals
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems,
																		  this.panel1});
			this.Name = "ctlTerminals";
			this.Size = new System.Drawing.Size(640, 296);
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		
	}
}
