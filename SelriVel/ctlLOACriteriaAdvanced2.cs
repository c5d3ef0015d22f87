using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// The further leave-of-absence criteria of the advanced filter page: one row per criterion,
	/// each joined to the ones before it by "and" or "or", and a button that adds a row.
	/// </summary>
	public class ctlLOACriteriaAdvanced2 : System.Windows.Forms.UserControl
	{
		private QuaroTo.Global m_oGlobal;
		private ArrayList m_oRows = new ArrayList();
		private Panel pnlRows;
		private Button btnAdd;

		public ctlLOACriteriaAdvanced2()
		{
			pnlRows = new Panel();
			pnlRows.AutoScroll = true;
			pnlRows.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			pnlRows.SetBounds(0, 0, 536, 176);
			btnAdd = new Button();
			btnAdd.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			btnAdd.SetBounds(0, 182, 112, 24);
			btnAdd.Text = "A&dd Criterion";
			btnAdd.Click += new EventHandler(btnAdd_Click);
			this.Controls.AddRange(new Control[] {pnlRows, btnAdd});
			this.Size = new System.Drawing.Size(536, 208);
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
		}

		/// <summary>
		/// Adds a row for each item from index start on.
		/// </summary>
		public void AddItems(FilterCriterion[] items, int start)
		{
			for (int i = start; i < items.Length; i++)
				AddRow((FilterCriterionLOA)items[i]);
		}

		/// <summary>
		/// The specified rows' criteria in order; unspecified rows are skipped.
		/// </summary>
		public FilterCriterionLOA[] GetCriteria()
		{
			ArrayList items = new ArrayList();
			foreach (object[] pair in m_oRows)
			{
				ctlLOACriterion row = (ctlLOACriterion)pair[1];
				if (!row.IsUnspecified())
					items.Add(row.Save(((ComboBox)pair[0]).SelectedIndex == 0));
			}
			return (FilterCriterionLOA[])items.ToArray(typeof(FilterCriterionLOA));
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), ReadOnly(true)]
		public int SelectedIndex = -1;

		private void AddRow(FilterCriterionLOA criterion)
		{
			int top = m_oRows.Count * 28;
			ComboBox cboAndOr = new ComboBox();
			cboAndOr.DropDownStyle = ComboBoxStyle.DropDownList;
			cboAndOr.Items.AddRange(new object[] {"and", "or"});
			cboAndOr.SelectedIndex = (criterion == null || criterion.And) ? 0 : 1;
			cboAndOr.SetBounds(0, top, 48, 21);
			ctlLOACriterion row = new ctlLOACriterion();
			row.Location = new System.Drawing.Point(52, top);
			if (criterion == null)
				row.InitForAdd(m_oGlobal);
			else
				row.InitForUpdate(m_oGlobal, criterion);
			pnlRows.Controls.Add(cboAndOr);
			pnlRows.Controls.Add(row);
			m_oRows.Add(new object[] {cboAndOr, row});
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			AddRow(null);
		}
	}
}
