/*
 * Records or edits one payment in a window inside the main window. ShowForInsert and ShowForUpdate
 * both initialise the child controls with the Global, fill the header fields, and then call
 * MyShow, which attaches the change handlers and shows the form. btnSave.Enabled serves as the
 * unsaved-changes flag read by the Closing handler. Save checks the employee and type, writes the
 * payment and ctlDetail's rows in one transaction, and keeps the new ID. It then has payment and
 * invoice lists reload. Choosing another employee reloads the invoices the payment can be applied
 * to.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using QuaroTo;
using WellaRia;
using NorleFen;

namespace ObteMex
{
	/// <summary>
	/// Records or edits a benefit payment: who paid, how, when and how much, the invoices it is
	/// applied to and any refunds. Shown as a window inside the main window.
	/// </summary>
	public class frmPayment : Form
	{
		private Global m_oGlobal;
		/// <summary>
		/// Null until the payment exists in the database. Save sets it only after a commit, so
		/// later saves update the same row.
		/// </summary>
		private NullableInt m_iPaymentID = NullableInt.Null;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label5;
		private SelriVel.ctlSelectPerson ctlEmployeeID;
		private SelriVel.ctlSelectPaymentType ctlTypeID;
		private System.Windows.Forms.TextBox txtTransactionNumber;
		private System.Windows.Forms.DateTimePicker dtpReceived;
		private ctlAxNUD nudTotal;
		private ctlPaymentDetail2 ctlDetail;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Button btnClose;
		private System.ComponentModel.Container components = null;

		public frmPayment()
		{
			InitializeComponent();
		}

		public void ShowForInsert(Form mdiParent, Global global, NullableInt employeeID)
		{
			Init(global);
			SelectPersonOptionEnum options = SelectPersonOptionEnum.Employees;
			// employeeID may be null, in which case no employee is preselected.
			ctlEmployeeID.Requery(employeeID, options);
			ctlTypeID.Requery();
			dtpReceived.Value = DateTime.Today;
			nudTotal.Value = new NullableDecimal(0m);
			// The invoice list is loaded when the employee selector reports its first requery, and
			// only if an employee is selected by then.
			ctlEmployeeID.RequeriedFirstTime += delegate { if (!ctlEmployeeID.SelectedID.IsNull) ctlDetail.RequeryInvoicesList(ctlEmployeeID.SelectedInt); };
			ctlDetail.Bind();
			Text = "Record Payment";
			MyShow(mdiParent);
		}

		public void ShowForUpdate(Form mdiParent, Global global, int paymentID)
		{
			Init(global);
			PaymentSelect payment;
			using (SqlConnection cn = global.OpenConnection())
				payment = Payments.Select(cn, paymentID);
			// Checked before m_iPaymentID is set, so nothing on the form refers to the missing
			// payment.
			if (payment == null)
				throw new FriendlyException("The payment was deleted. Please refresh your list and try again.");
			m_iPaymentID = new NullableInt(paymentID);
			ctlEmployeeID.Requery(new NullableInt(payment.EmployeeID), SelectPersonOptionEnum.Employees);
			ctlTypeID.Requery(payment.TypeID);
			txtTransactionNumber.Text = payment.TransactionNumber;
			dtpReceived.Value = payment.Received;
			nudTotal.Value = new NullableDecimal(payment.Total);
			ctlDetail.Requery(paymentID);
			ctlDetail.RequeryInvoicesList(payment.EmployeeID);
			Text = "Payment " + paymentID;
			MyShow(mdiParent);
		}

		/// <summary>
		/// Both Show methods call this first, because the child controls are initialised here
		/// before any of them is requeried.
		/// </summary>
		private void Init(Global global)
		{
			m_oGlobal = global;
			ctlEmployeeID.Init(global);
			ctlTypeID.Init(global);
			ctlDetail.Init(global);
		}

		/// <summary>
		/// The change handlers are attached after loading, so only the user's edits enable Save.
		/// </summary>
		private void MyShow(Form mdiParent)
		{
			btnSave.Enabled = false;
			EventHandler dirty = new EventHandler(HandleDirty);
			txtTransactionNumber.TextChanged += dirty;
			dtpReceived.ValueChanged += dirty;
			nudTotal.TextChanged += dirty;
			ctlTypeID.SelectionChangeCommitted += dirty;
			// An employee change has its own handler, which also marks the form dirty and reloads
			// the invoice list.
			ctlEmployeeID.SelectionChangeCommitted += new EventHandler(ctlEmployeeID_SelectionChangeCommitted);
			// Edits in the detail grid enable Save through the same handler as the header fields.
			ctlDetail.DirtyRaised += dirty;
			MdiParent = mdiParent;
			Show();
		}

		private void HandleDirty(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
		}

		private void ctlEmployeeID_SelectionChangeCommitted(object sender, EventArgs e)
		{
			btnSave.Enabled = true;
			// Clearing the employee leaves the previous invoice list in place.
			if (!ctlEmployeeID.SelectedID.IsNull)
				ctlDetail.RequeryInvoicesList(ctlEmployeeID.SelectedInt);
		}

		/// <summary>
		/// Returns false when the payment lacks an employee or a type. The payment, its
		/// applications and refunds, and the totals of the invoices it touches are written in one
		/// transaction.
		/// </summary>
		private bool Save()
		{
			if (ctlEmployeeID.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Select an employee and try again.", "No Employee Selected");
				return false;
			}
			if (ctlTypeID.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Select a payment type and try again.", "No Payment Type Selected");
				return false;
			}
			Payment payment = new Payment();
			payment.EmployeeID = ctlEmployeeID.SelectedInt;
			payment.TypeID = ctlTypeID.SelectedInt;
			payment.TransactionNumber = txtTransactionNumber.Text;
			payment.Received = dtpReceived.Value.Date;
			// A blank total is saved as 0.
			payment.Total = nudTotal.Value.IsNull ? 0 : nudTotal.Value.Decimal;

			using (SqlConnection cn = m_oGlobal.OpenConnection())
			{
				// The affected invoices are collected on the connection before the transaction
				// begins, and their batch ID is handed to ctlDetail.Save inside it.
				int affectedInvoicesBatchID = ctlDetail.BatchAffectedInvoices(cn);
				SqlTransaction tr = cn.BeginTransaction();
				try
				{
					int paymentID;
					if (m_iPaymentID.IsNull)
						paymentID = payment.Insert(tr);
					else
					{
						paymentID = m_iPaymentID.ID;
						payment.Update(tr, paymentID);
					}
					ctlDetail.Save(tr, paymentID, affectedInvoicesBatchID);
					tr.Commit();
					// Set only after Commit, so if an insert fails the ID stays null and the next
					// save inserts again.
					m_iPaymentID = new NullableInt(paymentID);
				}
				catch
				{
					// Errors from Rollback are swallowed so that the original exception is what is
					// rethrown.
					try { tr.Rollback(); } catch {}
					throw;
				}
			}
			// Runs only after a successful commit, so a failed save leaves the detail changes
			// pending for another try.
			ctlDetail.AcceptChanges();
			btnSave.Enabled = false;
			// After the first insert the title changes from "Record Payment" to, for example,
			// "Payment 123".
			Text = "Payment " + m_iPaymentID.ID;
			m_oGlobal.Syncs.PaymentsSync.Requery();
			m_oGlobal.Syncs.InvoicesSync.Requery();
			return true;
		}

		private void btnSave_Click(object sender, EventArgs e)
		{
			// The result is not needed here: a failed check has already shown its message and
			// leaves Save enabled.
			Save();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void frmPayment_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SaveChangesResult result = StandardMsgs.SaveChanges(this, btnSave.Enabled);
			// If Save fails its checks, the close is cancelled so the user can fix the form;
			// Cancel also keeps it open, and any other result closes without writing.
			if (result == SaveChangesResult.Save)
				e.Cancel = !Save();
			else if (result == SaveChangesResult.Cancel)
				e.Cancel = true;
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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.ctlEmployeeID = new SelriVel.ctlSelectPerson();
			this.ctlTypeID = new SelriVel.ctlSelectPaymentType();
			this.txtTransactionNumber = new System.Windows.Forms.TextBox();
			this.dtpReceived = new System.Windows.Forms.DateTimePicker();
			this.nudTotal = new ctlAxNUD();
			this.ctlDetail = new ctlPaymentDetail2();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// header fields
			// 
			Row(this.label1, "Employee:", this.ctlEmployeeID, 8, 8, 208, 0);
			Row(this.label2, "Type:", this.ctlTypeID, 296, 8, 160, 1);
			Row(this.label3, "Transaction #:", this.txtTransactionNumber, 8, 40, 120, 2);
			Row(this.label4, "Received:", this.dtpReceived, 216, 40, 96, 3);
			Row(this.label5, "Total:", this.nudTotal, 384, 40, 88, 4);
			this.txtTransactionNumber.MaxLength = 50;
			this.dtpReceived.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.nudTotal.DecimalPlaces = 2;
			this.nudTotal.Maximum = 10000000;
			// 
			// ctlDetail
			// 
			this.ctlDetail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.ctlDetail.Location = new System.Drawing.Point(8, 72);
			this.ctlDetail.Name = "ctlDetail";
			this.ctlDetail.Size = new System.Drawing.Size(560, 288);
			this.ctlDetail.TabIndex = 5;
			// 
			// btnSave
			// 
			this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnSave.Location = new System.Drawing.Point(376, 368);
			this.btnSave.Size = new System.Drawing.Size(88, 24);
			this.btnSave.TabIndex = 6;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.Location = new System.Drawing.Point(480, 368);
			this.btnClose.Size = new System.Drawing.Size(88, 24);
			this.btnClose.TabIndex = 7;
			this.btnClose.Text = "Close";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// frmPayment
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(576, 400);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.label1, this.ctlEmployeeID, this.label2, this.ctlTypeID, this.label3, this.txtTransactionNumber,
				this.label4, this.dtpReceived, this.label5, this.nudTotal, this.ctlDetail, this.btnSave, this.btnClose});
			this.Name = "frmPayment";
			this.Text = "Payment";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmPayment_Closing);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Places an 80-pixel label at left and the field 80 pixels to its right, with every field
		/// 21 high. For example, the Type row at left 296 puts ctlTypeID at x 376.
		/// </summary>
		private static void Row(Label label, string text, Control field, int left, int top, int width, int tabIndex)
		{
			label.Location = new System.Drawing.Point(left, top + 3);
			label.Size = new System.Drawing.Size(80, 16);
			label.Text = text;
			field.Location = new System.Drawing.Point(left + 80, top);
			field.Size = new System.Drawing.Size(width, 21);
			field.TabIndex = tabIndex;
		}
		#endregion
	}
}
