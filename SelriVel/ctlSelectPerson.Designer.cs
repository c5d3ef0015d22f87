namespace SelriVel
{
	/// <summary>
	/// The designer part of ctlSelectPerson: the editable person combo, the find button beside it
	/// and the two timers its code drives.
	/// </summary>
	public partial class ctlSelectPerson
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.cboPerson = new PrisaTia.ComboBox2();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.timerRequery = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// cboPerson
			// 
			this.cboPerson.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.cboPerson.Location = new System.Drawing.Point(0, 0);
			this.cboPerson.Name = "cboPerson";
			this.cboPerson.Size = new System.Drawing.Size(180, 21);
			this.cboPerson.TabIndex = 0;
			this.cboPerson.SelectedIndexChanged += new System.EventHandler(this.cboPerson_SelectedIndexChanged);
			this.cboPerson.DropDown += new System.EventHandler(this.cboPerson_DropDown);
			this.cboPerson.Leave += new System.EventHandler(this.cboPerson_Leave);
			this.cboPerson.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboPerson_KeyDown);
			this.cboPerson.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboPerson_KeyPress);
			this.cboPerson.VisibleChanged += new System.EventHandler(this.cboPerson_VisibleChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox1.Location = new System.Drawing.Point(182, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(18, 21);
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
			// 
			// timer1
			// 
			this.timer1.Interval = 1;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// timerRequery
			// 
			this.timerRequery.Interval = 250;
			this.timerRequery.Tick += new System.EventHandler(this.timerRequery_Tick);
			// 
			// ctlSelectPerson
			// 
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.cboPerson);
			this.Name = "ctlSelectPerson";
			this.Size = new System.Drawing.Size(200, 21);
			this.ResumeLayout(false);
		}
	}
}
