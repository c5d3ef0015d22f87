using System.ComponentModel;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexCourseCtls
{
	/// <summary>
	/// Grid host for the course matrix. Init must supply the Global before the grid is used.
	/// </summary>
	public class ctlCourseMatrix : PrisaTia.ctlAxGrid
	{
		private Global		m_oGlobal;

		private System.ComponentModel.Container components = null;

		public ctlCourseMatrix()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The hand cursor signals that clicking a cell opens its editor.
			this.Cursor = System.Windows.Forms.Cursors.Hand;
		}						  

		public void Init(Global global)
		{
			m_oGlobal = global;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
