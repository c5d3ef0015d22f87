/*
 * Edits five company ID numbers in a column of labelled text boxes, built in a loop from the
 * parallel s_sLabels and s_iLengths arrays. Each property reads or writes the box at a fixed
 * index. Setters go through Load, so a change made by code does not raise ValueChanged.
 */
using System;
using System.Windows.Forms;

namespace PelreTia
{
	/// <summary>
	/// The company's identification numbers (employer ID, DUNS, EEO company, NAICS, SIC).
	/// ValueChanged is raised for the user's edits only.
	/// </summary>
	public class ctlCompIDs : System.Windows.Forms.UserControl
	{
		private TextBox[] m_oBoxes;
		/// <summary>
		/// True only while Load sets a box's text, so Box_TextChanged can tell a load from a user
		/// edit.
		/// </summary>
		private bool m_fLoading;
		private static readonly string[] s_sLabels = {"Employer ID:", "DUNS:", "EEO company:", "NAICS:", "SIC:"};
		// The lengths CompanyIDs.Update sends; a longer entry would be cut without a word.
		private static readonly int[] s_iLengths = {9, 11, 8, 6, 4};

		public event EventHandler ValueChanged;

		public ctlCompIDs()
		{
			InitializeComponent();
		}

		public string EmployerID { get { return m_oBoxes[0].Text; } set { Load(0, value); } }
		public string DUNS { get { return m_oBoxes[1].Text; } set { Load(1, value); } }
		public string EEOCompany { get { return m_oBoxes[2].Text; } set { Load(2, value); } }
		public string NAICS { get { return m_oBoxes[3].Text; } set { Load(3, value); } }
		public string SIC { get { return m_oBoxes[4].Text; } set { Load(4, value); } }

		private void Load(int index, string value)
		{
			m_fLoading = true;
			m_oBoxes[index].Text = value;
			m_fLoading = false;
		}

		private void Box_TextChanged(object sender, EventArgs e)
		{
			if (!m_fLoading && ValueChanged != null)
				ValueChanged(this, e);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			m_oBoxes = new TextBox[s_sLabels.Length];
			for (int i = 0; i < s_sLabels.Length; i++)
			{
				Label label = new Label();
				label.Location = new System.Drawing.Point(0, 3 + 24 * i);
				label.Size = new System.Drawing.Size(96, 16);
				label.Text = s_sLabels[i];
				m_oBoxes[i] = new TextBox();
				m_oBoxes[i].Location = new System.Drawing.Point(104, 24 * i);
				m_oBoxes[i].MaxLength = s_iLengths[i];
				m_oBoxes[i].Size = new System.Drawing.Size(200, 20);
				m_oBoxes[i].TabIndex = i;
				m_oBoxes[i].TextChanged += new EventHandler(this.Box_TextChanged);
				this.Controls.Add(label);
				this.Controls.Add(m_oBoxes[i]);
			}
			this.Name = "ctlCompIDs";
			this.Size = new System.Drawing.Size(312, 120);
			this.ResumeLayout(false);
		}
	}
}
