/*
 * Offers a drop-down of named date periods and lets listeners veto a user's pick before it is
 * committed. Each FillOptions variant passes a bit mask of period options to FillOptions.
 * FillOptions builds one PeriodOption per matching enum member through
 * Periods.GetPeriodFromOption, reads payroll ranges over a connection only when the mask needs
 * them, and selects one item. The nested combo remembers the last accepted item and reverts to it
 * when a MaybeCancel handler cancels, so SelectionChangeCommitted is raised only for changes that
 * stand.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;

namespace SelriVel
{
    public class ctlSelectDateRange : System.Windows.Forms.UserControl
    {
        #region Export Events
        /// <summary>
        /// Handlers attach to the inner combo, so the sender they receive is that combo; setting
        /// Cancel to true reverts the user's pick and suppresses SelectionChangeCommitted.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler MaybeCancel
        {
            add { this.comboBox1.MaybeCancel += value; }
            remove { this.comboBox1.MaybeCancel -= value; }
        }
        public event System.EventHandler SelectionChangeCommitted
        {
            add { this.comboBox1.SelectionChangeCommitted += value; }
            remove { this.comboBox1.SelectionChangeCommitted -= value; }
        }
        #endregion Export Events
        private ComboBoxSDRBase comboBox1;
        private System.ComponentModel.Container components = null;
        private System.Collections.Hashtable m_oPeriodsKeyedByOption = new System.Collections.Hashtable();

        private class ComboBoxSDRBase : System.Windows.Forms.ComboBox
        {
            #region Self Canceling
            /// <summary>
            /// The item restored on a cancelled change; it is set by each accepted change and by
            /// each assignment through this class's SelectedItem.
            /// </summary>
            private PeriodOption m_oLast;
            /// <summary>
            /// Hides the base property, so only assignments through a ComboBoxSDRBase reference
            /// update m_oLast; the cast throws InvalidCastException for a non-null value that is
            /// not a PeriodOption, before the selection changes.
            /// </summary>
            public new System.Object SelectedItem
            {
                get { return base.SelectedItem; }
                set
                {
                    m_oLast = (PeriodOption)value;
                    base.SelectedItem = value;
                }
            }

            /// <summary>
            /// Raises MaybeCancel with fresh args whose Cancel starts false. On cancel the old item
            /// is put back through base.SelectedItem, which leaves m_oLast as it was, and listeners
            /// never hear of the change; otherwise the new item becomes m_oLast before
            /// SelectionChangeCommitted is raised.
            /// </summary>
            protected override void OnSelectionChangeCommitted(System.EventArgs e)
            {
                System.ComponentModel.CancelEventArgs oArgs = new CancelEventArgs();
                this.OnMaybeCancelChange(oArgs);
                if (oArgs.Cancel)
                    base.SelectedItem = m_oLast;
                else
                {
                    m_oLast = (PeriodOption)base.SelectedItem;
                    base.OnSelectionChangeCommitted(e);
                }
            }
            public event System.ComponentModel.CancelEventHandler MaybeCancel;
            protected virtual void OnMaybeCancelChange(System.ComponentModel.CancelEventArgs e)
            {
                if (MaybeCancel != null)
                    MaybeCancel(this, e);
            }
            #endregion Self Canceling
        }

        public ctlSelectDateRange()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        public PeriodOption SelectedPeriod
        {
            // Throws when nothing is selected, since a null item is not a PeriodOption, as well as
            // when the item has another type.
            get
            {
                object oItem = this.comboBox1.SelectedItem;
                if (!(oItem is PeriodOption))
                    throw new ApplicationException("Selected item is not a PeriodOption.");
                return (oItem as PeriodOption);
            }
        }

        public void FillOptionsForTimeCards(Global global)
        {
            const PeriodOptionEnum ALL_TIME_CARD_OPTIONS = (PeriodOptionEnum)16787432;
            this.FillOptions(global, ALL_TIME_CARD_OPTIONS, (PeriodOptionEnum)64);
        }

        public void FillOptionsForLeave(Global global, PeriodOptionEnum selectedOption)
        {
            const PeriodOptionEnum ALL_LEAVE_OPTIONS = (PeriodOptionEnum)33436653;
            this.FillOptions(global, ALL_LEAVE_OPTIONS, selectedOption);
        }

        public void FillOptionsForHSA(Global global)
        {
            const PeriodOptionEnum ALL_HSA_OPTIONS = (PeriodOptionEnum)21242880;
            this.FillOptions(global, ALL_HSA_OPTIONS, (PeriodOptionEnum)262144);
        }

        /// <summary>
        /// Selects the first item whose Start and Stop equal the bounds exactly, time of day
        /// included; with no match the selection stays. The item selected here also becomes the one
        /// restored on a cancel.
        /// </summary>
        public void SetPeriod(DateTime min, DateTime max)
        {
            foreach (PeriodOption po in this.comboBox1.Items)
                if (po.Start == min && po.Stop == max)
                {
                    this.comboBox1.SelectedItem = po;
                    break;
                }
        }



        public void FillOptionsForReminders(Global global, PeriodOptionEnum selectedOption)
        {
            const PeriodOptionEnum ALL_REMINDER_OPTIONS = (PeriodOptionEnum)16811727;
            this.FillOptions(global, ALL_REMINDER_OPTIONS, selectedOption);
        }

        public void FillOptionsAll(Global global, PeriodOptionEnum selectedOption)
        {
            // int.MaxValue sets every bit but the sign bit, so each enum member with any of those
            // bits is listed.
            this.FillOptions(global, (PeriodOptionEnum)int.MaxValue, selectedOption);
        }

        public void FillOptions(Global global, PeriodOptionEnum optionMask, PeriodOptionEnum selectedOption)
        {
            int nSelect = -1;
            DateTime[] rogdtRanges = null;
            this.comboBox1.Items.Clear();
            this.m_oPeriodsKeyedByOption.Clear();

            const PeriodOptionEnum PAYROLL_OPTIONS = (PeriodOptionEnum)240;
            // Payroll ranges are fetched only when the mask shares a bit with the payroll options;
            // otherwise rogdtRanges stays null when passed to GetPeriodFromOption.
            if (0 < ((int)optionMask & (int)PAYROLL_OPTIONS))
            {
                using (SqlConnection connection = global.OpenConnection())
                    rogdtRanges = Company.SelectPayrollRanges(
                        connection, DateTime.Today, 2, 2).ToStartArray();
            }

            int iIndex = 0;
            foreach (PeriodOptionEnum option in System.Enum.GetValues(typeof(PeriodOptionEnum)))
                if (0 != ((int)optionMask & (int)option))
                {
                    PeriodOption po = Periods.GetPeriodFromOption(rogdtRanges, option,
                        global.CompanySettings.FirstWeekDay);
                    this.comboBox1.Items.Add(po);
                    this.m_oPeriodsKeyedByOption.Add(option, po);
                    // iIndex counts only added items, so it equals each item's index in the combo.
                    // Example: three options match and selectedOption is the second, so nSelect is
                    // 1; if it matches none, the first item is used.
                    if (option == selectedOption)
                        nSelect = iIndex;
                    iIndex++;
                }

            if (nSelect < 0)
                nSelect = 0; // default to first option.

            // Guards against an empty list, where reading item 0 would throw.
            if (nSelect < comboBox1.Items.Count)
                this.comboBox1.SelectedItem = this.comboBox1.Items[nSelect];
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBox1 = new ComboBoxSDRBase();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(176, 21);
			this.comboBox1.TabIndex = 0;
			// 
			// ctlSelectDateRange
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.comboBox1});
			this.Name = "ctlSelectDateRange";
			this.Size = new System.Drawing.Size(176, 21);
			this.ResumeLayout(false);

		}
		#endregion

    }
}
