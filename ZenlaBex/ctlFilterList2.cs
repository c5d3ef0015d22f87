namespace ZenlaBex
{
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for ctlFilterList2.
	/// </summary>
	public class ctlFilterList2 : ctlFilterList
	{
		/// <summary>
		/// The defaults give labels such as "List all history" and "List history between...".
		/// </summary>
		private string m_tNoun = "history";
		private string m_tVerb = "List";

		private System.ComponentModel.Container components = null;

		public ctlFilterList2()
		{
			InitializeComponent();
		}

		public string Noun
		{
			get { return m_tNoun; }
			// Labels are rebuilt on every set, so Noun and Verb may be set in any order.
			set { m_tNoun = value; this.SetLabels(); }
		}

		public string Verb
		{
			get { return m_tVerb; }
			set { m_tVerb = value; this.SetLabels(); }
		}

		private void SetLabels()
		{
			// With Verb "List" and Noun "history", the period radio reads "List history for".
			string tVerbNoun = m_tVerb + " " + m_tNoun;

			this.groupDate.Text = tVerbNoun + " between...";
			this.radioDateAll.Text = m_tVerb + " all " + m_tNoun;
			this.radioDatePeriod.Text = tVerbNoun + " for";
			this.radioDateRange.Text = tVerbNoun + " between";
			this.radDatePayroll.Text = tVerbNoun + " for payroll including";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
