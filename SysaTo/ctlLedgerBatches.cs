/*
 * Pairs a text box naming the parent batch with a ctlListBatches that lists the batches and
 * transactions under it. Init hands the connection to the list, and Requery shows the batch name
 * and refills the list. The list's BatchChanged event is re-raised as BatchSelected so the host
 * can then read GetSelectedObject.
 */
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
	/// Summary description for ctlLedgerBatches.
	/// </summary>
	public class ctlLedgerBatches : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox txtBatch;
		private System.Windows.Forms.Label label1;
		private SysaTo.ctlListBatches ctlListBatches1;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlLedgerBatches()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public event EventHandler BatchSelected;

		public void Init(SqlConnection closedConnection)
		{
			ctlListBatches1.Init(closedConnection);
		}

		public object GetSelectedObject
		{
			get
			{
				return ctlListBatches1.SelectedObject;
			}
		}

		/// <summary>
		/// InitializeComponent wires this to the inner list's BatchChanged. The sender becomes this
		/// control, so BatchSelected handlers see the wrapper, not the list.
		/// </summary>
		public void BatchChanged(object sender, EventArgs e)
		{
			if(BatchSelected != null)
				BatchSelected(this,new EventArgs());
		}

		/// <summary>
		/// oBatch must not be null, since its Batch is read before the list is queried.
		/// </summary>
		public void Requery(LedgerTransactionBatchX oBatch)
		{
			txtBatch.Text = oBatch.Batch;
			ctlListBatches1.Requery(oBatch);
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
			this.txtBatch = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.ctlListBatches1 = new SysaTo.ctlListBatches();
			this.SuspendLayout();
			// 
			// txtBatch
			// 
			this.txtBatch.Location = new System.Drawing.Point(96, 16);
			this.txtBatch.Name = "txtBatch";
			this.txtBatch.Size = new System.Drawing.Size(240, 20);
			this.txtBatch.TabIndex = 0;
			this.txtBatch.Text = "";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 21);
			this.label1.TabIndex = 1;
			this.label1.Text = "Parent batch";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ctlListBatches1
			// 
			this.ctlListBatches1.Location = new System.Drawing.Point(16, 48);
			this.ctlListBatches1.Name = "ctlListBatches1";
			this.ctlListBatches1.SelectedIndex = -1;
			this.ctlListBatches1.Size = new System.Drawing.Size(424, 256);
			this.ctlListBatches1.TabIndex = 2;
			this.ctlListBatches1.BatchChanged += new System.EventHandler(this.BatchChanged);
			// 
			// ctlLedgerBatches
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlListBatches1,
																		  this.label1,
																		  this.txtBatch});
			this.Name = "ctlLedgerBatches";
			this.Size = new System.Drawing.Size(352, 320);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
