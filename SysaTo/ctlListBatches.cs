using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;
using PrisaTia;
using WellaRia;

namespace SysaTo
{
	/// <summary>
	/// Summary description for ctlListBatches.
	/// </summary>
	public class ctlListBatches : PrisaTia.ctlAxDetail
	{
		private System.Windows.Forms.ColumnHeader colBatches;
		private System.Data.SqlClient.SqlConnection m_oConnection;
		private int m_oParentBatchID;
		private System.ComponentModel.IContainer components = null;

		public ctlListBatches()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public event EventHandler BatchChanged;

		public void Init(System.Data.SqlClient.SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
			// Only Init clears the list. Requery adds items to whatever is already there.
			lvItems.Scrollable = false;
			lvItems.Items.Clear();
		}

		public object GetSelectedObject
		{
			get
			{
				// The Tag is either a LedgerTransactionBatchX or a LedgerTransactionX, so callers
				// must check the type before casting.
				return SelectedItem.Tag;
			}
		}

		/// <summary>
		/// Editing an item raises BatchChanged instead of opening an editor, which lets the parent
		/// move into the selected entry.
		/// </summary>
		protected override void EditObject()
		{
			if(BatchChanged != null)
				BatchChanged(this,new EventArgs());
		}

		/// <summary>
		/// Child batches are listed before transactions. One connection is opened for both lists
		/// and closed in finally, even if either list call throws.
		/// </summary>
		public void Requery(LedgerTransactionBatchX oBatchObject)
		{
			m_oParentBatchID = oBatchObject.BatchID;
			m_oConnection.Open();

			try
			{
				LedgerTransactionBatchX[] oBatchObjects = LedgerTransactionBatches.List(m_oConnection, m_oParentBatchID);
				if(oBatchObjects.Length > 0)
				{
					foreach(LedgerTransactionBatchX oBatchObject2 in oBatchObjects)
					{
						ListViewItem oHiItem = lvItems.Items.Add(oBatchObject2.Batch);
						oHiItem.Tag = oBatchObject2;
					}
				}

				LedgerTransactionX[] oTransactionObjects = LedgerTransactions.List(m_oConnection, m_oParentBatchID);
				if(oTransactionObjects.Length > 0)
				{
					foreach(LedgerTransactionX oTransactionObject in oTransactionObjects)
					{
						ListViewItem oHiItem = lvItems.Items.Add(oTransactionObject.Transaction);
						oHiItem.Tag = oTransactionObject;
					}
				}

			}
			finally
			{
				m_oConnection.Close();
			}

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		// - Component Designer generated code ---------------------------------------
		/// <summary> 
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() 
		{
			this.colBatches = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// lvItems
			// 
			this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.colBatches});
			this.lvItems.Size = new System.Drawing.Size(312, 184);
			// 
			// btnDelete
			// 
			this.btnDelete.Location = new System.Drawing.Point(320, 64);
			this.btnDelete.Visible = false;
			// 
			// btnEdit
			// 
			this.btnEdit.Location = new System.Drawing.Point(320, 32);
			this.btnEdit.Visible = false;
			// 
			// btnAdd
			// 
			this.btnAdd.Location = new System.Drawing.Point(320, 0);
			this.btnAdd.Visible = false;
			// 
			// colBatches
			// 
			this.colBatches.Text = "Batches/Transactions";
			this.colBatches.Width = 320;
			// 
			// ctlListBatches
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnDelete,
																		  this.btnEdit,
																		  this.btnAdd,
																		  this.lvItems});
			this.Name = "ctlListBatches";
			this.Size = new System.Drawing.Size(416, 184);
			this.ResumeLayout(false);	
		}
	}
}
