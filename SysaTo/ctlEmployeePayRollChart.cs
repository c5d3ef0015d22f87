using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;

namespace SysaTo
{
	/// <summary>
	/// The tree of a payroll run in the ledger: the run's batch, a batch for each employee below
	/// it, and each employee's pay cheque and employer contribution transactions. Choosing a node
	/// raises NodeChanged with BatchOrTransaction set to its batch or transaction.
	/// </summary>
	public class ctlEmployeePayRollChart : System.Windows.Forms.UserControl
	{
		public event EventHandler NodeChanged;
		private System.Windows.Forms.TreeView tvChart;
		private System.ComponentModel.Container components = null;

		public ctlEmployeePayRollChart()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The LedgerTransactionBatchX or LedgerTransactionX of the chosen node, or null.
		/// </summary>
		public object BatchOrTransaction
		{
			get { return tvChart.SelectedNode == null ? null : tvChart.SelectedNode.Tag; }
		}

		/// <summary>
		/// Fills the tree from the run's top batch; the connection is opened and closed here.
		/// </summary>
		public void WalkBatch(SqlConnection closedConnection, int batchID)
		{
			tvChart.BeginUpdate();
			tvChart.Nodes.Clear();
			closedConnection.Open();
			try
			{
				LedgerTransactionBatchX batch = LedgerTransactionBatches.Select(closedConnection, batchID);
				tvChart.Nodes.Add(MyWalkBatch(closedConnection, batch));
			}
			finally
			{
				closedConnection.Close();
				tvChart.EndUpdate();
			}
			tvChart.ExpandAll();
		}

		private TreeNode MyWalkBatch(SqlConnection openConnection, LedgerTransactionBatchX batch)
		{
			TreeNode node = new TreeNode(batch.Batch);
			node.Tag = batch;
			foreach (LedgerTransactionBatchX child in LedgerTransactionBatches.List(openConnection, batch.BatchID))
				node.Nodes.Add(MyWalkBatch(openConnection, child));
			foreach (LedgerTransactionX transaction in LedgerTransactions.List(openConnection, batch.BatchID))
			{
				TreeNode leaf = new TreeNode(transaction.Transaction);
				leaf.Tag = transaction;
				node.Nodes.Add(leaf);
			}
			return node;
		}

		/// <summary>
		/// Selects the node of the given batch without raising NodeChanged.
		/// </summary>
		public void CurrentNode(LedgerTransactionBatchX batch)
		{
			SelectNode(tvChart.Nodes, batch.BatchID, true);
		}

		/// <summary>
		/// Selects the node of the given transaction without raising NodeChanged.
		/// </summary>
		public void CurrentNode(LedgerTransactionX transaction)
		{
			SelectNode(tvChart.Nodes, transaction.TransactionID, false);
		}

		private bool SelectNode(TreeNodeCollection nodes, int id, bool batch)
		{
			foreach (TreeNode node in nodes)
			{
				LedgerTransactionBatchX b = node.Tag as LedgerTransactionBatchX;
				LedgerTransactionX t = node.Tag as LedgerTransactionX;
				if ((batch && b != null && b.BatchID == id) || (!batch && t != null && t.TransactionID == id))
				{
					tvChart.AfterSelect -= new TreeViewEventHandler(tvChart_AfterSelect);
					tvChart.SelectedNode = node;
					tvChart.AfterSelect += new TreeViewEventHandler(tvChart_AfterSelect);
					return true;
				}
				if (SelectNode(node.Nodes, id, batch))
					return true;
			}
			return false;
		}

		private void tvChart_AfterSelect(object sender, TreeViewEventArgs e)
		{
			if (NodeChanged != null)
				NodeChanged(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.tvChart = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// tvChart
			// 
			this.tvChart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvChart.HideSelection = false;
			this.tvChart.Name = "tvChart";
			this.tvChart.TabIndex = 0;
			this.tvChart.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvChart_AfterSelect);
			// 
			// ctlEmployeePayRollChart
			// 
			this.Controls.Add(this.tvChart);
			this.Name = "ctlEmployeePayRollChart";
			this.Size = new System.Drawing.Size(400, 520);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
