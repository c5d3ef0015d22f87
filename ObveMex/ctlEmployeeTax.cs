/*
 * Shows a person's taxes in a fixed grid, one row per tax with its name as row header, and lets
 * the user set the subject-to-tax flag and the initial year-to-date and lifetime totals. Requery
 * loads the rows through the connection stored by Init. Save writes back only modified rows inside
 * a transaction that the caller owns. Only beginning an edit in a styled column raises
 * DirtyRaised.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;

using PrisaTia;
using WellaRia;
using WelleFen;

namespace ObveMex
{
	/// <summary>
	/// Summary description for ctlEmployeeTax.
	/// </summary>
	public class ctlEmployeeTax : PrisaTia.ctlAxGrid
	{
		#region Data Members
		private SqlConnection m_oConnection;

		public event EventHandler DirtyRaised;
		public bool Dirty = false;
		public NullableID PersonID  = new NullableID();
		#endregion Data Members

		public ctlEmployeeTax()
		{
			InitializeComponent();

			this.Columns.Add("TaxID", typeof(int));
			this.Columns.Add("Tax", typeof(string));

			// Rows can be neither added nor deleted, so Save only has updates to handle.
			this.AllowDelete = false;
			this.AllowNew = false;
			// Column 1 holds the tax name and serves as the row header.
			this.RowHeaderColumnIndex = 1;

			// Create column styles and specify read-only or not, and columns are not
			// nullable.
			//
			EventHandler oEventHandler = new EventHandler(this.MaybeRaiseDirty);

			DataGridCheckBoxColumnStyle oCheckBoxColumnStyle = new DataGridCheckBoxColumnStyle("Subject to Tax / Due");
			this.AddColumnAndStyle(oCheckBoxColumnStyle, typeof(bool));
			oCheckBoxColumnStyle.BeganEdit += oEventHandler;

			// Read-only columns must come before read-write columns.
			//
			DataGridNUDColumnStyle oYTDTotalColumnStyle = new DataGridNUDColumnStyle("Initial YTD Total");
			oYTDTotalColumnStyle.BeganEdit += oEventHandler;
			this.AddColumnAndStyle(oYTDTotalColumnStyle, typeof(decimal));

			DataGridNUDColumnStyle oLifetimeTotalColumnStyle = new DataGridNUDColumnStyle("Initial Lifetime Total");
			oLifetimeTotalColumnStyle.BeganEdit += oEventHandler;
			this.AddColumnAndStyle(oLifetimeTotalColumnStyle, typeof(decimal));
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			MaybeRaiseDirty();
		}

		private void MaybeRaiseDirty()
		{
			if(!Dirty)
			{
				if (DirtyRaised != null)
				{
					DirtyRaised(this, new EventArgs());
				}
				Dirty = true;
			}
		}

		public void Init(SqlConnection closedConnection)
		{
			m_oConnection = closedConnection;
		}

		public void Requery(int personID)
		{
			m_oConnection.Open();
			try{
				Requery(m_oConnection, personID);
			}
			finally{
				m_oConnection.Close();
			}
		}

		public void Requery(SqlConnection openConnection, int personID)
		{
			// Each element is cast to EmployeeTaxSelect in the loop; an element of another type
			// throws InvalidCastException.
			EmployeeTax[] aoTaxes = EmployeeTaxes.List(openConnection, personID);
			this.Unbind();
			foreach (EmployeeTaxSelect item in aoTaxes)
			{
				this.Table.Rows.Add(GetColumnValuesFromObject(item));
			}
			this.Bind();
			// No table events are handled here, so loading rows never marks the grid dirty; only
			// BeganEdit does.
			this.Dirty = false;
			PersonID.ID = personID;
		}

		private object[] GetColumnValuesFromObject(EmployeeTaxSelect item)
		{
			object[] aoColumns = new object[5];
			aoColumns[0] = item.TaxID;
			aoColumns[1] = item.Tax;
			aoColumns[2] = item.Check;
			aoColumns[3] = item.InitialYTDTotal;
			aoColumns[4] = item.InitialLifetimeTotal;

			return aoColumns;
		}

		/// <summary>
		/// The tax name in column 1 is display-only and is not copied; the employee comes from
		/// PersonID as set by the last Requery.
		/// </summary>
		private EmployeeTax GetObjectFromColumnValues(DataRow row)
		{
			EmployeeTax oTax = new EmployeeTax();
			oTax.EmployeeID = PersonID.ID;
			oTax.TaxID = (int)row[0];
			oTax.Check = (bool)row[2];
			oTax.InitialYTDTotal = (decimal)row[3];
			oTax.InitialLifetimeTotal = (decimal)row[4];
			return oTax;
		}

		/// <summary>
		/// Does not open, commit or accept anything; the caller must do these. Until the table's
		/// changes are accepted, the same modified rows are sent again on the next call.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			//Ensure that currently edited cell is updated in the DataTable
			this.EndCurrentEdit();

			DataRow[] aoChangedRows = this.Table.Select("","",DataViewRowState.ModifiedCurrent);
			EmployeeTax oTax;
			if(aoChangedRows != null)
			{
				foreach (DataRow oRow in aoChangedRows)
				{
					oTax = GetObjectFromColumnValues(oRow);
					oTax.Update(transaction);
				}
			}
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.Name = "ctlEmployeeTax";
			this.Size = new System.Drawing.Size(136, 168);
		}
		#endregion
	}
}
