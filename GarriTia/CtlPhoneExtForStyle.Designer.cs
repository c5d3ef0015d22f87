namespace GarriTia
{
    partial class ctlPhoneExtForStyle
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(120, 20);
            this.textBox1.TabIndex = 0;
            this.textBox1.Text = "";
            this.textBox1.TextChanged += new System.EventHandler(this.RaiseValueChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(120, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Ext.";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(144, 0);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(48, 20);
            this.textBox2.TabIndex = 2;
            this.textBox2.Text = "";
            this.textBox2.TextChanged += new System.EventHandler(this.RaiseValueChanged);
            // 
            // ctlPhoneExtForStyle
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.textBox2,
                                                                          this.label1,
                                                                          this.textBox1});
            this.Name = "ctlPhoneExtForStyle";
            this.Size = new System.Drawing.Size(192, 16);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
