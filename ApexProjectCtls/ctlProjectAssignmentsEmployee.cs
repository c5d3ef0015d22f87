using System.ComponentModel;
using System.Windows.Forms;
using PrisaTia;
using QuaroTo;
using WellaRia;
using WelleFen;
using System.Data.SqlClient;
using SelriVel;

namespace ApexProjectCtls
{
	/// <summary>
	/// Shows the assignments of one employee; the employee column is hidden and new rows default to
	/// that employee.
	/// </summary>
	public class ctlProjectAssignmentsEmployee : ctlProjectAssignmentsBase
	{
		private int m_iEmployeeID;

		//*******************************************************************************
		// Designer definitions
		public ctlProjectAssignmentsEmployee()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ctlProjectAssignmentsEmployee
			// 
			this.Caption = "Project Assignments";
			this.Name = "ctlProjectAssignmentsEmployee";
			this.ResumeLayout(false);

		}
		#endregion

		//*******************************************************************************
		// Temporary component implementation
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
				{
					components.Dispose();
				}
			base.Dispose( disposing );
		}

		//*******************************************************************************
		// Public properties

		[ReadOnly(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int EmployeeID
		{
			get
			{
				return (m_iEmployeeID);
			}
		}

		/// <summary>
		/// m_iEmployeeID is set before base.Init runs, and the column default is overridden after
		/// it, because the employee column is created inside base.Init.
		/// </summary>
		public void Init(Global global, SelectPersonOptionEnum employeeColumnOptionMask, int employeeID)
		{
			m_iEmployeeID = employeeID;
			base.Init(global, employeeColumnOptionMask, false);

			m_oEmployeeIDColumn.DefaultValue = NullableInt.Int(employeeID);
		}

		public void Requery()
		{
			EmployeeProjectSelect[] oItems;

			using (SqlConnection oConnection = m_oGlobal.OpenConnection())
			{
				// Lists the assignments of this employee; the null date passes no date limit.
				EmployeeProjectFilter oFilter = EmployeeProjectFilter.Employee(oConnection, m_iEmployeeID, NullableDate.Null);

				bool fFilteredToEmployee;
				// The returned flag is not used here.
				oItems = EmployeeProjects.List(oConnection, oFilter, out fFilteredToEmployee);
			}

			Requery(oItems);
		}
	}
}
