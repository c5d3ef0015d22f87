/*
 * A phone-number text box and an extension text box that report edits through one ValueChanged
 * event. Both boxes are wired to RaiseValueChanged in InitializeComponent, so typing in either
 * raises the event. Setting PhoneText or ExtensionText from code unhooks the handler for the
 * duration of the assignment, so only user edits raise it. TextBoxKeyPress lets a caller attach
 * one key handler to both boxes at once.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using WelleFen;
using QuaroTo; using Exception=System.Exception;


namespace GarriTia
{
	public partial class ctlPhoneExtForStyle : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox2;
        
        public string PhoneText
        {
            get { return this.textBox1.Text; }

            set
            {
                // Unhooking before the assignment and rehooking after keeps a programmatic load
                // from looking like a user edit to ValueChanged listeners.
                this.textBox1.TextChanged -= this.RaiseValueChanged;
                this.textBox1.Text = value;
                this.textBox1.TextChanged += this.RaiseValueChanged;
            }
        }

        public string ExtensionText
        {
            get { return this.textBox2.Text; }

            set
            {
                this.textBox2.TextChanged -= this.RaiseValueChanged;
                this.textBox2.Text = value;
                this.textBox2.TextChanged += this.RaiseValueChanged;
            }
        }

        public event System.EventHandler ValueChanged;

        private void RaiseValueChanged(object sender, System.EventArgs e)
        {
            this.RaiseValueChanged();
        }
        /// <summary>
        /// Sends this control as the sender, not the text box that changed, so listeners cannot
        /// tell which box was edited.
        /// </summary>
        private void RaiseValueChanged()
        {
            if (ValueChanged != null)
                ValueChanged(this, new System.EventArgs());
        }


        public ctlPhoneExtForStyle()
		{
			InitializeComponent();
		}

        /// <summary>
        /// One subscription is forwarded to both boxes, so the handler sees key presses from the
        /// phone and the extension alike; removal detaches it from both.
        /// </summary>
        public event KeyPressEventHandler TextBoxKeyPress
        {
            add
            {
                this.textBox1.KeyPress += value;
                this.textBox2.KeyPress += value;
            }
            remove
            {
                this.textBox1.KeyPress -= value;
                this.textBox2.KeyPress -= value;
            }
        }

	}
}
