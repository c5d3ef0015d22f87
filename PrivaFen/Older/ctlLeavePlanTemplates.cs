/*
 * Lists leave plan templates so the user can pick one, then commits the chosen template inside a
 * transaction the caller supplies. Requery must run first, with an open connection: it fills the
 * list, selects the first row, and caches the primary type ID and accrue flag that Commit passes
 * along with the template.
 */
using System;
using System.Windows.Forms;
using WellaRia;
using System.Data.SqlClient;

namespace PrivaFen {
    public class ctlLeavePlanTemplates : UserControl {
		private System.ComponentModel.Container components = null;
        protected ListView lvItems;
        private ColumnHeader colPlan;
        private ColumnHeader colDescription;
        private int m_iPrimaryTypeID;
        private Boolean m_fAccrueMinor;
        /// <summary>
        /// Set only as an out value of ListTemplates, so it and AccrueMinor keep their defaults
        /// until Requery has run.
        /// </summary>
        public int PrimaryTypeID {
            get{return m_iPrimaryTypeID;}
        }
        public Boolean AccrueMinor {
            get{return m_fAccrueMinor;}
        }

		public ctlLeavePlanTemplates() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
        }

        public void Commit(SqlTransaction transaction, int periodID) {
            SelectedTemplate.Commit(transaction, PrimaryTypeID, periodID, AccrueMinor);
        }

		public void Requery(SqlConnection openConnection) {
            Requery(List(openConnection));
		}

        /// <summary>
        /// An override changes where the templates come from; the primary type ID and the accrue
        /// flag are set only through this base call.
        /// </summary>
        protected virtual LeavePlanTemplate[] List(SqlConnection openConnection) {
            return LeavePlans.ListTemplates(openConnection, out m_iPrimaryTypeID, out m_fAccrueMinor);
        }

        private void Requery(LeavePlanTemplate[] oTemplates) {
            lvItems.Items.Clear();
            ListViewItem item;
            foreach ( LeavePlanTemplate oTemplate in oTemplates ) {
                item = lvItems.Items.Add(oTemplate.Plan);
                // Tag holds the whole template object, which SelectedTemplate casts back.
                item.Tag = oTemplate;
                item.SubItems.Add(oTemplate.Description);
            }
            // Selects the first row so that SelectedTemplate and Commit have an item to read.
            lvItems.Items[0].Selected = true;
        }

        public LeavePlanTemplate SelectedTemplate {
            get{return (LeavePlanTemplate)lvItems.SelectedItems[0].Tag;}
        }

		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
                }
			}
			base.Dispose( disposing );
		}
		
		private void InitializeComponent() {
            this.lvItems = new System.Windows.Forms.ListView();
            this.colPlan = new System.Windows.Forms.ColumnHeader();
            this.colDescription = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lvItems
            // 
            this.lvItems.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvItems.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colPlan,
            this.colDescription});
            this.lvItems.FullRowSelect = true;
            this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvItems.HideSelection = false;
            this.lvItems.MultiSelect = false;
            this.lvItems.Name = "lvItems";
            this.lvItems.Size = new System.Drawing.Size(360, 256);
            this.lvItems.TabIndex = 1;
            this.lvItems.View = System.Windows.Forms.View.Details;
            // 
            // colPlan
            // 
            this.colPlan.Text = "Plan";
            this.colPlan.Width = 180;
            // 
            // colDescription
            // 
            this.colDescription.Text = "Description";
            this.colDescription.Width = 720;
            // 
            // ctlLeavePlanTemplates
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.lvItems});
            this.Name = "ctlLeavePlanTemplates";
            this.Size = new System.Drawing.Size(360, 256);
            this.ResumeLayout(false);

        }
	}
}
