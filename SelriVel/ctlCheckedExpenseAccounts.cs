namespace SelriVel
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Data.SqlClient;
	using System.ComponentModel;
	using System.Windows.Forms;
	using QuaroTo;
	using WellaRia;

	/// <summary>
	/// Summary description for ctlCheckedExpenseAccounts.
	/// </summary>
	public class ctlCheckedExpenseAccounts : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.CheckedListBox ctlAccounts;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ctlCheckedExpenseAccounts()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Loads the accounts and ticks those whose AccountID is in checkedAccounts. Items are
		/// added without clearing, so a second call appends another full set.
		/// </summary>
		public void Init(Global global, int[] checkedAccounts)
		{
			ExpenseAccountX[] expenseAccounts;
			using(SqlConnection openConnection = global.OpenConnection())
			{
				expenseAccounts = ExpenseAccounts.List(openConnection);
			}

			ArrayList checkedIDs = new ArrayList(checkedAccounts);
			// Needed for the BinarySearch below.
			checkedIDs.Sort();

			foreach(ExpenseAccountX account in expenseAccounts)
			{
				ctlAccounts.Items.Add(account, (checkedIDs.BinarySearch(account.AccountID) >= 0));
			}
		}
		/// <summary>
		/// Returns ticked account IDs in list order, or an empty array when nothing is ticked.
		/// </summary>
		public int[] GetCheckedAccounts()
		{
			ArrayList checkedAccounts = new ArrayList();
			foreach(ExpenseAccountX account in ctlAccounts.CheckedItems)
			{
				checkedAccounts.Add(account.AccountID);
			}
			return (int[])checkedAccounts.ToArray(typeof(int));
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.ctlAccounts = new System.Windows.Forms.CheckedListBox();
			this.SuspendLayout();
			// 
			// ctlAccounts
			// 
			this.ctlAccounts.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.ctlAccounts.CheckOnClick = true;
			this.ctlAccounts.Name = "ctlAccounts";
			this.ctlAccounts.Size = new System.Drawing.Size(440, 154);
			this.ctlAccounts.TabIndex = 0;
			// 
			// ctlCheckedExpenseAccounts
			// 
			this.Controls.Add(this.ctlAccounts);
			this.Name = "ctlCheckedExpenseAccounts";
			this.Size = new System.Drawing.Size(440, 152);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
