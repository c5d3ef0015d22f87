/*
 * ShowDialog loads the criteria into the controls: the name, one status radio, and one row per
 * criterion, with an empty row added when there are none. Apply reads the controls back into the
 * same criteria object. OK and Save both call Apply and close with OK; Save also requires a name
 * and stores the filter. The advanced controls stay hidden unless the option forces them, there is
 * more than one row, or a saved filter is opened with the option shown.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Windows.Forms;
using WellaRia;
using WelleFen;

namespace SelriVel
{
	/// <summary>
	/// Edits employee criteria: which statuses (all, active or inactive) and the field criteria
	/// applied in order, each after the first joined by "and" or "or". The advanced part (filter
	/// name, more than one criterion, Save) shows as the option says. OK writes the choices into
	/// the criteria; Save also stores them as a named filter.
	/// </summary>
	public class frmFilterCriteria2 : System.Windows.Forms.Form
	{
		private QuaroTo.Global m_oGlobal;
		private FilterCriteriaEmployees m_oCriteria;
		/// <summary>
		/// Each element is an object[] holding the row's and/or ComboBox at index 0 and its
		/// ctlCriterion at index 1, in display order.
		/// </summary>
		private ArrayList m_oRows = new ArrayList();
		/// <summary>
		/// True only after btnSave stored the filter; ShowDialog resets it on every call.
		/// </summary>
		public bool Saved;

		private Label lblName;
		private TextBox txtName;
		private RadioButton radAll;
		private RadioButton radActive;
		private RadioButton radInactive;
		private Label lblWhere;
		private Panel pnlCriteria;
		private Button btnAddCriterion;
		private Button btnAdvanced;
		private Button btnSave;
		private Button btnOK;
		private Button btnCancel;
		private System.ComponentModel.Container components = null;

		public frmFilterCriteria2()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Returns true when OK or Save wrote the choices into the criteria. The caption, when
		/// given, replaces the window title.
		/// </summary>
		public bool ShowDialog(IWin32Window owner, QuaroTo.Global global, FilterCriteriaEmployees criteria,
			AdvancedCriteriaOptionEnum option, string caption)
		{
			// This must be set before AddRow runs, because each new row is initialised with it.
			m_oGlobal = global;
			m_oCriteria = criteria;
			Saved = false;
			if (caption != null)
				this.Text = caption;
			txtName.Text = criteria.Filter;
			// Active is three-state: null means all, true means active, otherwise inactive. Apply
			// writes back the same mapping.
			if (criteria.Active.IsNull())
				radAll.Checked = true;
			else if (criteria.Active.IsTrue())
				radActive.Checked = true;
			else
				radInactive.Checked = true;
			foreach (FilterCriterion criterion in criteria.Items)
				AddRow(criterion);
			if (m_oRows.Count == 0)
				AddRow(null);
			btnAdvanced.Visible = option == AdvancedCriteriaOptionEnum.ShowAdvancedOption;
			// With ShowAdvancedOption, one row and a null FilterID, only the Advanced button
			// shows. ForceAdvancedOption hides the button and shows the advanced controls. Any
			// other option with one row shows neither.
			ShowAdvanced(option == AdvancedCriteriaOptionEnum.ForceAdvancedOption || m_oRows.Count > 1
				|| (option == AdvancedCriteriaOptionEnum.ShowAdvancedOption && !criteria.FilterID.IsNull));
			// Cancel or closing the window returns false.
			return base.ShowDialog(owner) == DialogResult.OK;
		}

		private void ShowAdvanced(bool show)
		{
			lblName.Visible = txtName.Visible = btnAddCriterion.Visible = btnSave.Visible = show;
			if (show)
				btnAdvanced.Visible = false;
		}

		/// <summary>
		/// Adds one criterion row; rows after the first get an "and"/"or" choice.
		/// </summary>
		private void AddRow(FilterCriterion criterion)
		{
			// Rows are stacked 28 px apart, so the third row (Count 2) starts at top 56.
			int top = m_oRows.Count * 28;
			ComboBox cboAndOr = new ComboBox();
			cboAndOr.DropDownStyle = ComboBoxStyle.DropDownList;
			cboAndOr.Items.AddRange(new object[] {"and", "or"});
			cboAndOr.SelectedIndex = (criterion == null || criterion.And) ? 0 : 1;
			cboAndOr.SetBounds(0, top, 48, 21);
			// The first row's combo is hidden because no criterion precedes it to join.
			cboAndOr.Visible = m_oRows.Count > 0;
			ctlCriterion row = new ctlCriterion();
			row.Location = new System.Drawing.Point(52, top);
			if (criterion == null)
				row.InitForAdd(m_oGlobal);
			else
				row.InitForUpdate(m_oGlobal, criterion);
			pnlCriteria.Controls.Add(cboAndOr);
			pnlCriteria.Controls.Add(row);
			m_oRows.Add(new object[] {cboAndOr, row});
		}

		/// <summary>
		/// Writes the status, the specified criteria (unspecified rows are skipped) and the name
		/// into the criteria.
		/// </summary>
		private void Apply()
		{
			ArrayList items = new ArrayList();
			foreach (object[] pair in m_oRows)
			{
				ctlCriterion row = (ctlCriterion)pair[1];
				if (!row.IsUnspecified())
					items.Add(row.Save(items.Count > 0 && ((ComboBox)pair[0]).SelectedIndex == 0));
			}
			// The list is replaced only after every row saved, so a FriendlyException from a row
			// leaves the criteria unchanged.
			m_oCriteria.Items = (FilterCriterion[])items.ToArray(typeof(FilterCriterion));
			if (radAll.Checked)
				m_oCriteria.Active.SetToNull();
			else if (radActive.Checked)
				m_oCriteria.Active.Raise();
			else
				m_oCriteria.Active.Lower();
			m_oCriteria.Filter = txtName.Text.Trim();
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				Apply();
			}
			catch (FriendlyException ex)
			{
				MessageBox.Show(this, ex.Message, this.Text);
				return;
			}
			// Setting DialogResult closes the modal form; on an exception the form stays open.
			this.DialogResult = DialogResult.OK;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// The name is checked before Apply, so a blank name writes nothing into the criteria.
			if (txtName.Text.Trim().Length == 0)
			{
				MessageBox.Show(this, "Give the filter a name before saving it.", this.Text);
				return;
			}
			try
			{
				Apply();
			}
			catch (FriendlyException ex)
			{
				MessageBox.Show(this, ex.Message, this.Text);
				return;
			}
			// The filter is stored with the name Apply just wrote; Saved is set only if Save
			// returns.
			using (SqlConnection openConnection = m_oGlobal.OpenConnection())
				m_oCriteria.Save(openConnection);
			Saved = true;
			this.DialogResult = DialogResult.OK;
		}

		private void btnAddCriterion_Click(object sender, EventArgs e)
		{
			AddRow(null);
		}

		private void btnAdvanced_Click(object sender, EventArgs e)
		{
			ShowAdvanced(true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblName = new Label();
			this.txtName = new TextBox();
			this.radAll = new RadioButton();
			this.radActive = new RadioButton();
			this.radInactive = new RadioButton();
			this.lblWhere = new Label();
			this.pnlCriteria = new Panel();
			this.btnAddCriterion = new Button();
			this.btnAdvanced = new Button();
			this.btnSave = new Button();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblName.SetBounds(8, 8, 64, 20);
			this.lblName.Text = "Filter &Name";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.txtName.SetBounds(76, 8, 256, 20);
			this.txtName.MaxLength = 50;
			this.txtName.TabIndex = 0;
			this.radAll.SetBounds(8, 36, 160, 20);
			this.radAll.Text = "&All employees";
			this.radAll.TabIndex = 1;
			this.radActive.SetBounds(168, 36, 160, 20);
			this.radActive.Text = "A&ctive employees";
			this.radActive.TabIndex = 2;
			this.radInactive.SetBounds(328, 36, 160, 20);
			this.radInactive.Text = "&Inactive employees";
			this.radInactive.TabIndex = 3;
			this.lblWhere.SetBounds(8, 64, 320, 16);
			this.lblWhere.Text = "Where these criteria apply, in order";
			this.pnlCriteria.SetBounds(8, 84, 600, 172);
			this.pnlCriteria.AutoScroll = true;
			this.pnlCriteria.TabIndex = 4;
			this.btnAddCriterion.SetBounds(8, 264, 112, 24);
			this.btnAddCriterion.Text = "A&dd Criterion";
			this.btnAddCriterion.TabIndex = 5;
			this.btnAddCriterion.Click += new EventHandler(this.btnAddCriterion_Click);
			this.btnAdvanced.SetBounds(128, 264, 112, 24);
			this.btnAdvanced.Text = "Ad&vanced >>";
			this.btnAdvanced.TabIndex = 6;
			this.btnAdvanced.Click += new EventHandler(this.btnAdvanced_Click);
			this.btnSave.SetBounds(304, 264, 96, 24);
			this.btnSave.Text = "&Save";
			this.btnSave.TabIndex = 7;
			this.btnSave.Click += new EventHandler(this.btnSave_Click);
			this.btnOK.SetBounds(408, 264, 96, 24);
			this.btnOK.Text = "OK";
			this.btnOK.TabIndex = 8;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.SetBounds(512, 264, 96, 24);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.TabIndex = 9;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(616, 296);
			this.Controls.AddRange(new Control[] {this.lblName, this.txtName, this.radAll, this.radActive,
				this.radInactive, this.lblWhere, this.pnlCriteria, this.btnAddCriterion, this.btnAdvanced,
				this.btnSave, this.btnOK, this.btnCancel});
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmFilterCriteria2";
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Filter";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
