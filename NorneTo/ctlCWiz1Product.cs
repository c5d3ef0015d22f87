/*
 * A wizard page that chooses the company's features, the leave types to create, and the state for
 * state family leave. Init seeds the leave check boxes from the licensed product's default extras.
 * Requery loads the feature control and the state list from an open connection. Save writes the
 * chosen features to the company and to the session's Global. The leave rows become a
 * FeatureXtraEnum by pairing each list row with the entry at the same index in s_eLeave.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace NorneTo
{
	/// <summary>
	/// Second page of the company setup wizard: the features the company uses, the types of leave
	/// the wizard creates, and the state whose family leave law applies.
	/// </summary>
	public class ctlCWiz1Product : System.Windows.Forms.UserControl
	{
		private Global m_oGlobal;
		private Label label1;
		private PelreTia.ctlCustom ctlFeatures;
		private Label label2;
		private CheckedListBox lstLeave;
		private Label label3;
		private ComboBox cboState;

		/// <summary>
		/// Each flag matches the label at the same index in s_sLeave and the lstLeave row at that
		/// index. The two arrays must keep the same length and order.
		/// </summary>
		private static readonly FeatureXtraEnum[] s_eLeave = {FeatureXtraEnum.VacationLeave,
			FeatureXtraEnum.PTOLeave, FeatureXtraEnum.AnnualLeave, FeatureXtraEnum.SickLeave,
			FeatureXtraEnum.PersonalLeave, FeatureXtraEnum.STD, FeatureXtraEnum.LTD, FeatureXtraEnum.WorkComp,
			FeatureXtraEnum.ProfessionalLeave, FeatureXtraEnum.FederalFMLA, FeatureXtraEnum.StateFMLA};
		private static readonly string[] s_sLeave = {"Vacation", "PTO", "Annual leave", "Sick leave",
			"Personal leave", "Short term disability", "Long term disability", "Workers' compensation",
			"Professional leave", "Federal FMLA", "State family and medical leave"};

		public ctlCWiz1Product()
		{
			InitializeComponent();
			// Rows are added only here, once, so row i always corresponds to s_eLeave[i].
			lstLeave.Items.AddRange(s_sLeave);
		}

		/// <summary>
		/// The leave types start from the ones the licensed product suggests.
		/// </summary>
		public void Init(Global global)
		{
			m_oGlobal = global;
			FeatureEnum eDefault;
			FeatureXtraEnum eExtras;
			Products.GetDefaultFeatures(global.License.ProductID, out eDefault, out eExtras);
			// Passes the control's current Features back to itself, so only the leave check boxes
			// take the product defaults.
			SetFeatures(ctlFeatures.Features, eExtras);
		}

		/// <summary>Loads the stored features and the states that have a family leave law.</summary>
		public void Requery(SqlConnection openConnection)
		{
			ctlFeatures.Init(openConnection);
			cboState.Items.Clear();
			cboState.Items.AddRange(EmployeeLeaves.ListStateFML(openConnection));
			// With no states listed the box stays empty and StateID returns 0.
			if (cboState.Items.Count > 0)
				cboState.SelectedIndex = 0;
		}

		public void GetFeatures(out FeatureEnum features, out FeatureXtraEnum extras)
		{
			features = ctlFeatures.Features;
			extras = GetExtras();
		}

		private FeatureXtraEnum GetExtras()
		{
			FeatureXtraEnum extras = 0;
			// ORs together the flag of every checked row. For example, rows 0 and 3 checked give
			// VacationLeave | SickLeave, and no rows checked give 0.
			for (int i = 0; i < s_eLeave.Length; i++)
			{
				if (lstLeave.GetItemChecked(i))
					extras |= s_eLeave[i];
			}
			return extras;
		}

		public void SetFeatures(FeatureEnum features, FeatureXtraEnum extras)
		{
			ctlFeatures.Features = features;
			for (int i = 0; i < s_eLeave.Length; i++)
				lstLeave.SetItemChecked(i, (extras & s_eLeave[i]) != 0);
		}

		/// <summary>Stores the checked features for the company and for this session.</summary>
		public void Save()
		{
			FeatureEnum features;
			FeatureXtraEnum extras;
			GetFeatures(out features, out extras);
			// m_oGlobal must have been set by Init before this call. The connection is opened for
			// this one update and disposed right after.
			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				Company.UpdateFeatures(cn, features);
			}
			// The in-memory copy is updated only after the database write, so a write that throws
			// leaves the session's features unchanged.
			m_oGlobal.Features = features;
		}

		/// <summary>The state chosen for the state family leave type; 0 when no state is listed.</summary>
		public int StateID
		{
			get
			{
				// A selected item that is not an IListItem also gives 0.
				IListItem item = cboState.SelectedItem as IListItem;
				return item == null ? 0 : item.Key;
			}
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.ctlFeatures = new PelreTia.ctlCustom();
			this.label2 = new Label();
			this.lstLeave = new CheckedListBox();
			this.label3 = new Label();
			this.cboState = new ComboBox();
			this.SuspendLayout();
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Size = new System.Drawing.Size(272, 16);
			this.label1.Text = "Which features does your company use?";
			this.ctlFeatures.Location = new System.Drawing.Point(8, 28);
			this.ctlFeatures.Name = "ctlFeatures";
			this.ctlFeatures.Size = new System.Drawing.Size(272, 304);
			this.ctlFeatures.TabIndex = 0;
			this.label2.Location = new System.Drawing.Point(296, 8);
			this.label2.Size = new System.Drawing.Size(272, 16);
			this.label2.Text = "Which types of leave do you track?";
			this.lstLeave.CheckOnClick = true;
			this.lstLeave.Location = new System.Drawing.Point(296, 28);
			this.lstLeave.Name = "lstLeave";
			this.lstLeave.Size = new System.Drawing.Size(272, 184);
			this.lstLeave.TabIndex = 1;
			this.label3.Location = new System.Drawing.Point(296, 224);
			this.label3.Size = new System.Drawing.Size(272, 16);
			this.label3.Text = "State family and medical leave law:";
			this.cboState.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboState.Location = new System.Drawing.Point(296, 244);
			this.cboState.Name = "cboState";
			this.cboState.Size = new System.Drawing.Size(272, 21);
			this.cboState.TabIndex = 2;
			this.Controls.AddRange(new Control[] {this.label1, this.ctlFeatures, this.label2, this.lstLeave, this.label3, this.cboState});
			this.Name = "ctlCWiz1Product";
			this.Size = new System.Drawing.Size(576, 344);
			this.ResumeLayout(false);
		}
	}
}
