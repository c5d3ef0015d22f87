/*
 * Fills a drop-down with compensation event starts from EmployeeCompensationEventStarts.List, with
 * an optional leading entry whose text is kept in m_tNoneText. Init subscribes the inherited
 * m_fnRequeryVoidDelegate to CompensationEventsStartSync when a Global is given, and Dispose
 * unsubscribes it.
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
	public class ctlSelectECStartEvent : PrisaTia.ctlAxCombo
	{
		private Global m_oGlobal;
		private System.Windows.Forms.ComboBox comboBox1;
		/// <summary>
		/// Persists between reloads, so a later parameterless Requery keeps the leading entry
		/// chosen by the last two-argument call.
		/// </summary>
		private string m_tNoneText = "";

		public ctlSelectECStartEvent()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(Global global)
		{
			m_oGlobal = global;
			if (m_oGlobal != null)
			{
				m_oGlobal.Syncs.CompensationEventsStartSync.Subscribe(m_fnRequeryVoidDelegate);
			}
		}

        /// <summary>
        /// The stored text takes effect on the reload, then benefitID replaces whatever selection
        /// the reload restored.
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

            // The connection is closed before the items are touched; the old selection is saved
            // before Clear and set back after the new items are in.
            using (SqlConnection openConnection = m_oGlobal.OpenConnection())
            {
                items = EmployeeCompensationEventStarts.List(openConnection);
            }

            {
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
					m_oGlobal.Syncs.CompensationEventsStartSync.Unsubscribe(m_fnRequeryVoidDelegate);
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
