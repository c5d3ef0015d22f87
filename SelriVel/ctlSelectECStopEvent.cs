/*
 * Fills a drop-down with compensation event stops from EmployeeCompensationEventStops.List,
 * optionally headed by an entry whose text is remembered in m_tNoneText. Init stores the Global
 * and subscribes the inherited m_fnRequeryVoidDelegate to CompensationEventsStopSync; Dispose
 * unsubscribes it when a Global was stored.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;
using QuaroTo;

namespace SelriVel
{
	public class ctlSelectECStopEvent : PrisaTia.ctlAxCombo
	{
		private Global m_oGlobal;
        private System.Windows.Forms.ComboBox comboBox1;
		private string m_tNoneText = "";

		public ctlSelectECStopEvent()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Must run before Requery, which opens its connection through the stored Global.
		/// </summary>
		public void Init(Global global)
		{
			m_oGlobal = global;
            m_oGlobal.Syncs.CompensationEventsStopSync.Subscribe(m_fnRequeryVoidDelegate);
		}

        /// <summary>
        /// Sets the leading text used by this and later reloads, reloads, then selects benefitID in
        /// place of the selection the reload kept.
        /// </summary>
        public void Requery(NullableInt benefitID, string noneText)
        {
			m_tNoneText = noneText;
            this.Requery();
			this.SelectedID = benefitID;
        }

        public override void Requery()
        {
            IListItem[] items;

            using (SqlConnection openConnection = m_oGlobal.OpenConnection())
            {
                items = EmployeeCompensationEventStops.List(openConnection);
            }

            {
                // Captured before Clear empties the combo and reapplied once the new items,
                // including any leading entry, are added.
                NullableInt nSelected = this.SelectedID;
                this.Clear();
                if (m_tNoneText.Length > 0)
                {
                    this.AddItem(m_tNoneText);
                }
                this.AddItems(items);
                this.SelectedID = nSelected;
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (null != m_oGlobal)
				{
					m_oGlobal.Syncs.CompensationEventsStopSync.Unsubscribe(m_fnRequeryVoidDelegate);
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        private System.ComponentModel.Container components = null;

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // ctlAxComboBase1
            // 
            this.ctlAxComboBase1.DropDownWidth = 176;
            this.ctlAxComboBase1.ItemHeight = 13;
            this.ctlAxComboBase1.Size = new System.Drawing.Size(176, 21);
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
            // ctlSelectECStartEvent
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.ctlAxComboBase1,
																		  this.comboBox1});
            this.Name = "ctlSelectECStartEvent";
            this.Size = new System.Drawing.Size(176, 21);
            this.ResumeLayout(false);

        }
		#endregion
	}
}
