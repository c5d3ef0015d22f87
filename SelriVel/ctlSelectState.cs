/*
 * A fixed drop-down of two-letter region codes that starts on CA and exposes the chosen code as
 * State.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelriVel
{
	/// <summary>
	/// Summary description for ctlSelectState.
	/// </summary>
	public class ctlSelectState : System.Windows.Forms.UserControl
	{
		#region Member Declarations and Property Accessors
		private System.Windows.Forms.ComboBox comboBox1;
		private System.ComponentModel.Container components = null;



		#endregion //Member Declarations and Property Accessors
		#region Constructor/Destructor
		public ctlSelectState()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Runs after InitializeComponent because the items must already be loaded; if the code
			// were missing, IndexOf returns -1 and nothing is selected.
			this.comboBox1.SelectedIndex = this.comboBox1.Items.IndexOf("CA");
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion //Constructor/Destructor

		#region Public Methods
		public string State
		{
			get
			{
				// With DropDownList style this is the text of the selected item, or empty when
				// nothing is selected.
				return this.comboBox1.Text;
			}
		}
		#endregion Public Methods

		#region Private Methods
		private void InitializeComponent()
		{
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// comboBox1
			// 
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Items.AddRange(new object[] {
															"AK",
															"AL",
															"AR",
															"AS",
															"AZ",
															"CA",
															"CO",
															"CT",
															"DC",
															"DE",
															"FL",
															"FM",
															"GA",
															"GU",
															"HI",
															"IA",
															"ID",
															"IL",
															"IN",
															"KS",
															"KY",
															"LA",
															"MA",
															"MD",
															"ME",
															"MH",
															"MI",
															"MN",
															"MO",
															"MP",
															"MS",
															"MT",
															"NC",
															"ND",
															"NE",
															"NH",
															"NJ",
															"NM",
															"NV",
															"NY",
															"OH",
															"OK",
															"OR",
															"PA",
															"PR",
															"PW",
															"RI",
															"SC",
															"SD",
															"TN",
															"TX",
															"UT",
															"VA",
															"VI",
															"VT",
															"WA",
															"WI",
															"WV",
															"WY"});
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(48, 21);
			this.comboBox1.TabIndex = 1;
			// 
			// ctlSelectState
			// 
			this.Controls.Add(this.comboBox1);
			this.Name = "ctlSelectState";
			this.Size = new System.Drawing.Size(48, 21);
			this.ResumeLayout(false);

		}
		#endregion //Private Methods
	}
}
