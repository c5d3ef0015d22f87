/*
 * Edits the company's general settings and reports the user's edits. Init loads the stored
 * settings into the text boxes and combos with m_fLoading set, so Value_Changed stays silent
 * during these programmatic fills. Init then subscribes RequeryHeadquarters to location changes,
 * and Dispose unsubscribes it. The properties read the current choices back, mapping each combo
 * selection to its item key and the first-day index to a day number or null.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using QuaroTo;
using WellaRia;

namespace PelreTia
{
	/// <summary>
	/// The company's general settings: name, division label, headquarters, payroll and benefit
	/// premium periods and first day of the week (company settings and the setup wizard).
	/// ValueChanged is raised for the user's edits only.
	/// </summary>
	public class ctlCom : System.Windows.Forms.UserControl
	{
		private Global m_oGlobal;
		/// <summary>
		/// The payroll period ID as stored; PayrollPeriodID compares its period part with the combo
		/// selection.
		/// </summary>
		private int m_iPayrollPeriodID;
		private bool m_fLoading;
		private Label label1;
		private TextBox txtCompany;
		private Label label2;
		private TextBox txtDivisionLabel;
		private Label label3;
		private ComboBox cboHeadquarters;
		private Label label4;
		private ComboBox cboPayrollPeriod;
		private Label label5;
		private ComboBox cboBenefitPeriod;
		private Label label6;
		private ComboBox cboFirstDay;

		public event EventHandler ValueChanged;

		public ctlCom()
		{
			InitializeComponent();
			cboFirstDay.Items.Add("<Automatic>");
			// Index 0 is <Automatic>, so DayNames entry n sits at index n + 1; Init and
			// FirstDayOfWeek both apply this offset.
			cboFirstDay.Items.AddRange(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DayNames);
		}

		/// <summary>
		/// Loads the stored settings. The headquarters list follows LocationsSync while the
		/// control lives.
		/// </summary>
		public void Init(Global global)
		{
			m_oGlobal = global;
			CompanySettings settings = global.CompanySettings;
			m_fLoading = true;
			txtCompany.Text = settings.Company;
			txtDivisionLabel.Text = settings.DivisionLabel;
			m_iPayrollPeriodID = settings.PayrollPeriodID;
			using (SqlConnection cn = global.OpenConnection())
			{
				IListItem[] periods = Periods.ListAsListItems(cn);
				// The combo holds periods, so the stored payroll ID is reduced to its period
				// before it is matched against item keys.
				Fill(cboPayrollPeriod, periods, (int)Periods.GetPeriodEnumFromPayrollPeriodID(settings.PayrollPeriodID));
				Fill(cboBenefitPeriod, periods, (int)settings.BenefitPremiumPeriodID);
				Fill(cboHeadquarters, Locations.ListAsListItems(cn), settings.HeadquartersID);
			}
			cboFirstDay.SelectedIndex = settings.FirstWeekDayIsNull ? 0 : (int)settings.FirstWeekDay + 1;
			m_fLoading = false;
			global.Syncs.LocationsSync.Subscribe(new VoidDelegate(RequeryHeadquarters));
		}

		private void RequeryHeadquarters()
		{
			// The current selection is read before the refill so it can be reselected; if that
			// location is gone, Fill falls back to the first item.
			int id = HeadquartersID;
			m_fLoading = true;
			using (SqlConnection cn = m_oGlobal.OpenConnection())
				Fill(cboHeadquarters, Locations.ListAsListItems(cn), id);
			m_fLoading = false;
		}

		/// <summary>
		/// Selects the item whose Key equals selectedKey, the last one if several match, and
		/// otherwise the first item; an empty list leaves nothing selected.
		/// </summary>
		private static void Fill(ComboBox combo, IListItem[] items, int selectedKey)
		{
			combo.Items.Clear();
			combo.Items.AddRange(items);
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i].Key == selectedKey)
					combo.SelectedIndex = i;
			}
			if (combo.SelectedIndex < 0 && items.Length > 0)
				combo.SelectedIndex = 0;
		}

		private static int SelectedKey(ComboBox combo)
		{
			IListItem item = combo.SelectedItem as IListItem;
			// Returns 0 when nothing is selected, for example when the list was empty.
			return item == null ? 0 : item.Key;
		}

		public string Company { get { return txtCompany.Text; } }

		public string DivisionLabel { get { return txtDivisionLabel.Text; } }

		public int HeadquartersID { get { return SelectedKey(cboHeadquarters); } }

		/// <summary>
		/// The stored ID is kept while its period is still chosen, so the bits beyond the period
		/// survive a save.
		/// </summary>
		public int PayrollPeriodID
		{
			get
			{
				int key = SelectedKey(cboPayrollPeriod);
				// If the stored ID maps to period 2 and the combo still shows key 2, the stored ID
				// is returned unchanged; picking key 3 returns just 3.
				return key == (int)Periods.GetPeriodEnumFromPayrollPeriodID(m_iPayrollPeriodID) ? m_iPayrollPeriodID : key;
			}
		}

		public PeriodEnum BenefitPremiumPeriodID { get { return (PeriodEnum)SelectedKey(cboBenefitPeriod); } }

		/// <summary>Null when the first day of the week is left to the database.</summary>
		public NullableInt FirstDayOfWeek
		{
			// Index 0 or no selection gives null; index 3, for example, gives day 2.
			get { return cboFirstDay.SelectedIndex <= 0 ? NullableInt.Null : new NullableInt(cboFirstDay.SelectedIndex - 1); }
		}

		private void Value_Changed(object sender, EventArgs e)
		{
			if (!m_fLoading && ValueChanged != null)
				ValueChanged(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && m_oGlobal != null)
				m_oGlobal.Syncs.LocationsSync.Unsubscribe(new VoidDelegate(RequeryHeadquarters));
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.txtCompany = new TextBox();
			this.label2 = new Label();
			this.txtDivisionLabel = new TextBox();
			this.label3 = new Label();
			this.cboHeadquarters = new ComboBox();
			this.label4 = new Label();
			this.cboPayrollPeriod = new ComboBox();
			this.label5 = new Label();
			this.cboBenefitPeriod = new ComboBox();
			this.label6 = new Label();
			this.cboFirstDay = new ComboBox();
			this.SuspendLayout();
			Label[] labels = {label1, label2, label3, label4, label5, label6};
			string[] texts = {"Company:", "Division label:", "Headquarters:", "Payroll period:", "Benefit premiums:", "First day of week:"};
			Control[] boxes = {txtCompany, txtDivisionLabel, cboHeadquarters, cboPayrollPeriod, cboBenefitPeriod, cboFirstDay};
			for (int i = 0; i < labels.Length; i++)
			{
				labels[i].Location = new System.Drawing.Point(0, 3 + 24 * i);
				labels[i].Size = new System.Drawing.Size(104, 16);
				labels[i].Text = texts[i];
				boxes[i].Location = new System.Drawing.Point(104, 24 * i);
				boxes[i].Size = new System.Drawing.Size(200, 21);
				boxes[i].TabIndex = i;
				ComboBox combo = boxes[i] as ComboBox;
				if (combo != null)
				{
					combo.DropDownStyle = ComboBoxStyle.DropDownList;
					combo.SelectedIndexChanged += new EventHandler(this.Value_Changed);
				}
				else
				{
					((TextBox)boxes[i]).MaxLength = 50;
					boxes[i].TextChanged += new EventHandler(this.Value_Changed);
				}
				this.Controls.Add(labels[i]);
				this.Controls.Add(boxes[i]);
			}
			this.Name = "ctlCom";
			this.Size = new System.Drawing.Size(312, 144);
			this.ResumeLayout(false);
		}
	}
}
