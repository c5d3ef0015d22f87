namespace GarriTia
{
    partial class ctlPersonXLanguage
    {
        #region Component Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_oGlobal != null)
                    m_oGlobal.Syncs.LanguagesSync.Unsubscribe(RequeryLanguagesCombo);

                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnLanguages = new System.Windows.Forms.Button();
            this.pnlHost.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlHost
            //
            this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHost.Size = new System.Drawing.Size(344, 296);
            //
            // btnLanguages
            //
            this.btnLanguages.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLanguages.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnLanguages.Location = new System.Drawing.Point(352, 272);
            this.btnLanguages.Name = "btnLanguages";
            this.btnLanguages.Size = new System.Drawing.Size(96, 24);
            this.btnLanguages.TabIndex = 10;
            this.btnLanguages.Text = "&Languages...";
            this.btnLanguages.Click += new System.EventHandler(this.btnLanguages_Click);
            //
            // ctlPersonXLanguage
            //
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.btnDelete,
                                                                           this.btnAdd,
                                                                           this.pnlHost,
                                                                           this.btnLanguages});
            this.Name = "ctlPersonXLanguage";
            this.pnlHost.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
