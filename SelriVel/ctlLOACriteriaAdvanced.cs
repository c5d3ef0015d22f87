/*
 * Edits one leave-of-absence filter: its name, an optional first criterion in ctlSimple chosen by
 * the "where" radio button, and further criteria in ctlAdvanced. Init splits criteria.Items so
 * that item 0 goes to ctlSimple and items from index 1 on go to ctlAdvanced. Apply rebuilds Items
 * in the same order and writes it back into the same FilterCriteriaLOA object. Name and
 * radio-button edits set the dirty flags and raise DirtyRaised.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using QuaroTo;
using WellaRia;

namespace SelriVel
{
	/// <summary>
	/// The control shown when you choose to display the advanced page of the Filter
	/// dialog
	/// </summary>
	public class ctlLOACriteriaAdvanced : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblFilterName;
		private System.Windows.Forms.Label label1;

		private System.ComponentModel.Container components = null;

		private QuaroTo.Global m_oGlobal;
		private ctlLOACriteriaAdvanced2 ctlAdvanced;
		private ctlLOACriterion ctlSimple;
		private System.Windows.Forms.RadioButton radWhere;
		private System.Windows.Forms.RadioButton radAll;

		/// <summary>
		/// The caller's criteria object. Apply changes it in place.
		/// </summary>
		private FilterCriteriaLOA m_oCriteria;
		/// <summary>
		/// DirtyApply is set by any edit. DirtySave is set only when the filter already has an ID.
		/// </summary>
		public bool DirtyApply;
		public bool DirtySave;

		public ctlLOACriteriaAdvanced()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing)
				if (components != null)
					components.Dispose();

			base.Dispose( disposing );
		}

		public void Init(QuaroTo.Global global, FilterCriteriaLOA criteria)
		{
			DirtyApply = false;
			DirtySave = false;

			m_oCriteria = criteria;
			m_oGlobal = global;

			if (criteria.Items.Length == 0)
			{
				radAll.Checked = true;
				ctlSimple.InitForAdd(global);
			}
			else
			{
				radWhere.Checked = true;
				ctlSimple.InitForUpdate(global, (FilterCriterionLOA)criteria.Items[0]);
			}

			ctlAdvanced.Init(m_oGlobal);
			ctlAdvanced.AddItems(criteria.Items, 1);

			txtName.Text = criteria.Filter;
			// The dirty handlers are attached only after the loaded values are set, so loading
			// does not count as an edit. Checking radWhere above still enables ctlSimple through
			// its designer handler.
			txtName.TextChanged += new System.EventHandler(this.HandleDirty);
			radWhere.CheckedChanged += new System.EventHandler(this.HandleDirty);
			radAll.CheckedChanged += new System.EventHandler(this.HandleDirty);
		}

		/// <summary>
		/// Copies the controls back into m_oCriteria, then sets DirtyApply to the argument and
		/// leaves DirtySave unchanged.
		/// </summary>
		public void Apply(bool dirty)
		{
			m_oCriteria.Filter = txtName.Text;

			ArrayList oArray = new ArrayList();
			if (radWhere.Checked)
				oArray.Add(ctlSimple.Save(false));
			oArray.AddRange(ctlAdvanced.GetCriteria());
			m_oCriteria.Items = (FilterCriterionLOA[] )oArray.ToArray(typeof(FilterCriterionLOA));
			
			DirtyApply = dirty;
		}

		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string FilterName
		{
			get
			{
				return txtName.Text;
			}
			set
			{
				// The handler is detached while the text is set from code, so this setter does not
				// mark the control dirty.
				txtName.TextChanged -= new System.EventHandler(this.HandleDirty);
				txtName.Text = value;
				txtName.TextChanged += new System.EventHandler(this.HandleDirty);
			}
		}

		private void radWhere_CheckedChanged(object sender, System.EventArgs e)
		{
			// ctlSimple can be edited only while "where" is chosen. The designer starts it
			// disabled with radAll checked.
			ctlSimple.Enabled = radWhere.Checked;
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			HandleDirty();
		}
		
		public event EventHandler DirtyRaised;

		private void HandleDirty()
		{
			// Once both flags are true, further edits raise nothing. For a filter with a null
			// FilterID, DirtySave stays false, so every edit raises DirtyRaised again.
			if (!DirtyApply || !DirtySave)
			{
				DirtyApply = true;
				if (!m_oCriteria.FilterID.IsNull)
					DirtySave = true;

				if (DirtyRaised != null)
					DirtyRaised(this, new System.EventArgs());				
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblFilterName = new System.Windows.Forms.Label();
			this.radWhere = new System.Windows.Forms.RadioButton();
			this.radAll = new System.Windows.Forms.RadioButton();
			this.ctlSimple = new ctlLOACriterion();
			this.ctlAdvanced = new ctlLOACriteriaAdvanced2();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(64, 0);
			this.txtName.MaxLength = 50;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(256, 20);
			this.txtName.TabIndex = 3;
			this.txtName.Text = "";
			// 
			// lblFilterName
			// 
			this.lblFilterName.Name = "lblFilterName";
			this.lblFilterName.Size = new System.Drawing.Size(64, 20);
			this.lblFilterName.TabIndex = 2;
			this.lblFilterName.Text = "Filter &Name";
			this.lblFilterName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// radWhere
			// 
			this.radWhere.Location = new System.Drawing.Point(0, 56);
			this.radWhere.Name = "radWhere";
			this.radWhere.Size = new System.Drawing.Size(152, 24);
			this.radWhere.TabIndex = 4;
			this.radWhere.Text = "Leaves of absence where";
			this.radWhere.CheckedChanged += new System.EventHandler(this.radWhere_CheckedChanged);
			// 
			// radAll
			// 
			this.radAll.Checked = true;
			this.radAll.Location = new System.Drawing.Point(0, 32);
			this.radAll.Name = "radAll";
			this.radAll.Size = new System.Drawing.Size(152, 24);
			this.radAll.TabIndex = 5;
			this.radAll.TabStop = true;
			this.radAll.Text = "All Leaves of absence";
			// 
			// ctlSimple
			// 
			this.ctlSimple.Enabled = false;
			this.ctlSimple.Location = new System.Drawing.Point(152, 56);
			this.ctlSimple.Name = "ctlSimple";
			this.ctlSimple.Size = new System.Drawing.Size(528, 24);
			this.ctlSimple.TabIndex = 6;
			// 
			// ctlAdvanced
			// 
			this.ctlAdvanced.Location = new System.Drawing.Point(0, 104);
			this.ctlAdvanced.Name = "ctlAdvanced";
			this.ctlAdvanced.SelectedIndex = -1;
			this.ctlAdvanced.Size = new System.Drawing.Size(536, 208);
			this.ctlAdvanced.TabIndex = 7;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(0, 88);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 16);
			this.label1.TabIndex = 16;
			this.label1.Text = "Also Apply These Criteria in Order";
			this.label1.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// ctlLOACriteriaAdvanced
			// 
			this.Controls.AddRange(
				new System.Windows.Forms.Control[] {this.label1,
													   this.ctlAdvanced,
													   this.ctlSimple,
													   this.radAll,
													   this.radWhere,
													   this.txtName,
													   this.lblFilterName});
			this.Name = "ctlLOACriteriaAdvanced";
			this.Size = new System.Drawing.Size(680, 312);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
