using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace TalriRex
{
	/// <summary>
	/// One employee's amount and comment for each payroll deduction, on the person window's
	/// benefits tab. Edits are held in the table until the person window saves them in its
	/// transaction.
	/// </summary>
	public class ctlEmployeeDeductions : ctlAxGrid
	{
		public NullableInt EmployeeID = new NullableInt();
		private QuaroTo.Global m_oGlobal;
		private DataColumn m_oDeductionIDColumn;
		private DataColumn m_oAmountColumn;
		private DataColumn m_oCommentColumn;
		private System.ComponentModel.Container components = null;

		public ctlEmployeeDeductions()
		{
			InitializeComponent();
			AlternatingBackColor = Color.Honeydew;
			AllowNew = false;
			AllowDelete = false;
			// Hidden key column, then the deduction name, which is read-only, amount and comment.
			m_oDeductionIDColumn = Columns.Add("DeductionID", typeof(int));

			DataGridTextBoxColumnStyle deductionStyle = new DataGridTextBoxColumnStyle("Deduction");
			deductionStyle.SetLongWidth();
			deductionStyle.ReadOnly = true;
			AddColumnAndStyle(deductionStyle, typeof(string), false, "");

			DataGridNUDColumnStyle amountStyle = new DataGridNUDColumnStyle("Amount");
			amountStyle.DecimalPlaces = 2;
			m_oAmountColumn = AddColumnAndStyle(amountStyle, typeof(decimal), false, 0m);

			DataGridTextBoxColumnStyle commentStyle = new DataGridTextBoxColumnStyle("Comment");
			commentStyle.SetLongWidth();
			m_oCommentColumn = AddColumnAndStyle(commentStyle, typeof(string), false, "");
			m_oCommentColumn.MaxLength = 50;
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
		}

		public void SetPermission(ReadWriteEnum permission)
		{
			ReadWriteCreateDeleteEnum combined = ReadWriteCreateDeleteEnum.None;
			if ((permission & ReadWriteEnum.Read) != 0)
				combined |= ReadWriteCreateDeleteEnum.Read;
			if ((permission & ReadWriteEnum.Write) != 0)
				combined |= ReadWriteCreateDeleteEnum.Write;
			SetPermission(combined);
		}

		public void Requery(int employeeID)
		{
			EmployeeID.ID = employeeID;
			EmployeeDeductionSelect[] items;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
				items = EmployeeDeductions.List(connection, employeeID);

			Unbind();
			foreach (EmployeeDeductionSelect item in items)
				Table.Rows.Add(new object[] { item.DeductionID, item.Deduction, item.Amount, item.Comment });
			Bind();
		}

		/// <summary>
		/// True while an amount or comment differs from what was loaded or last saved.
		/// </summary>
		public bool Dirty
		{
			get
			{
				EndCurrentEdit();
				return GetChanges(DataViewRowState.ModifiedCurrent).Length > 0;
			}
		}

		/// <summary>
		/// Writes the changed rows in the caller's transaction. AcceptChanges is left to the caller,
		/// after the commit.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			EndCurrentEdit();
			foreach (DataRow row in GetChanges(DataViewRowState.ModifiedCurrent))
			{
				EmployeeDeduction item = new EmployeeDeduction();
				item.EmployeeID = EmployeeID.ID;
				item.DeductionID = (int)row[m_oDeductionIDColumn];
				item.Amount = (decimal)row[m_oAmountColumn];
				item.Comment = (string)row[m_oCommentColumn];
				item.Update(transaction);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ctlEmployeeDeductions
			// 
			this.Name = "ctlEmployeeDeductions";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
