/*
 * Opens an invoice editor as an MDI child, either for a new invoice or for a saved one loaded by
 * ID or by record. Both paths call Init to hand the shared Global to the detail, employee and
 * template controls before they requery, then show the form. Change events wired in the designer
 * call HandleDirty, which enables Apply, and that enabled state serves as the form's dirty flag
 * for Save, Print and Closing. Save writes one invoice, or one per date of a recurring series,
 * with its lines and a recalculation inside one transaction. Payments load when their tab becomes
 * visible, and only once the invoice has an ID.
 */
namespace ObteMex {
	using WelleFen;
	using PrisaTia;
	using WellaRia;
	using QuaroTo;
	using ZenlaBex;
	using System;
	using System.Windows.Forms;
	using System.Data.SqlClient;

	public partial class frmInvoice : FormDPI
	{
		public frmInvoice() {
			InitializeComponent();
		}
		/// <summary>
		/// Entry point for a new invoice; a null employeeID means no employee is preselected.
		/// </summary>
		public static void ShowForInsert(Form mdiParent, Global global, NullableInt employeeID) {
            var frm = new frmInvoice();
			frm.MyShowForInsert(mdiParent, global, employeeID);
		}		

		private void MyShowForInsert(Form mdiParent, Global global, NullableInt employeeID) {
            m_oGlobal = global;
			Init(global);
			ctlDetail.Bind();
            SelectPersonOptionEnum spOpt = SelectPersonOptionEnum.All | SelectPersonOptionEnum.Employees;
            // With no employee given, the picker also offers AddEmployee; with one given, the
            // options stay All and Employees.
            if (employeeID.IsNull)
            {
                spOpt |= WellaRia.SelectPersonOptionEnum.AddEmployee;
            }
            ctlEmployeeID.Requery(employeeID, spOpt);
			// New invoices default to a due date 20 days out, so an invoice started on the 1st is
			// due on the 21st.
			ctlInvoiceDue1.Due= System.DateTime.Today.AddDays(20);
			ctlTemplateID.Requery();

			// A new invoice has no update history, so the Updated caption and value are hidden and
			// Created shows only today's date, with no user name.
			lblUpdatedL.Visible= false;
			lblUpdated.Visible= false;
			
			lblCreated.Text= System.DateTime.Today.ToShortDateString();

			AttachEventHandlers();
			this.MdiParent= mdiParent;
			this.Show();
		}
		/// <summary>
		/// Reads the invoice on a connection that is closed before the form opens; a null result
		/// means the row is gone and raises a FriendlyException instead of opening an empty form.
		/// </summary>
		public static void ShowForUpdate(Form mdiParent, Global global, int invoiceID) {
			InvoiceSelect invoice;			
			using (SqlConnection cn= global.OpenConnection()) {
				invoice= WellaRia.Invoices.Select(cn, invoiceID);
			}
			if (invoice == null) {
				throw new FriendlyException("The invoice was deleted. Please refresh your list and try again.");
			}			
			ShowForUpdate(mdiParent, global, invoice);
		}
        public static void ShowForUpdate(Form mdiParent, Global global, InvoiceSelect invoice) {
            var frm = new frmInvoice();
			frm.MyShowForUpdate(mdiParent, global, invoice);
		}		

		/// <summary>
		/// Shows a saved invoice: its lines and credits, employee, template and due date. A saved
		/// invoice cannot become a series, so the recurring link is hidden.
		/// </summary>
		private void MyShowForUpdate(Form mdiParent, Global global, InvoiceSelect invoice) {
			// Init runs first so each control has the Global before it requeries.
			Init(global);
			ctlDetail.Requery(invoice.InvoiceID);
			ctlEmployeeID.Requery(new NullableInt(invoice.EmployeeID), SelectPersonOptionEnum.All | SelectPersonOptionEnum.Employees);
			ctlTemplateID.Requery();
			// The template list is filled before the saved template is selected in it.
			ctlTemplateID.SelectedInt= invoice.TemplateID;
			ctlInvoiceDue1.Due= invoice.Due;
			ctlInvoiceDue1.DisableRecurring();

			lblCreated.Text= invoice.Created.ToShortDateString() + " " + invoice.CreatedBy;
			lblUpdated.Text= invoice.LastUpdated.ToShortDateString() + " " + invoice.LastUpdatedBy;
			this.Text= "Invoice " + invoice.InvoiceID.ToString();
			// Apply is cleared after loading so the shown invoice starts clean.
			btnSave.Enabled= false;

			AttachEventHandlers();
			this.MdiParent= mdiParent;
			this.Show();
		}

		private void AttachEventHandlers() {
			/* Dirty state handlers are set in the designer as EventHandler.
			 */
		}

		private void Init(Global global) {
            m_oGlobal = global;
			ctlDetail.Init(m_oGlobal);
			ctlEmployeeID.Init(m_oGlobal);
			ctlTemplateID.Init(m_oGlobal);
		}

		private void btnSave_Click(object sender, System.EventArgs e) {
			this.Save();
		}

		/// <summary>
		/// Returns true if the save completed. Returns false if there was save a validation error.
		/// </summary>
		private bool Save() {			
			// Without an employee, Save returns false before touching the database.
			if (ctlEmployeeID.SelectedID.IsNull) {
				StandardMsgs.Inform(this, "Select an employee and try again.", "No Employee Selected");
				return false;
			}

			var invoice = new WellaRia.Invoice();
			invoice.Due= ctlInvoiceDue1.Due;
			invoice.EmployeeID= ctlEmployeeID.SelectedInt;
			invoice.TemplateID= ctlTemplateID.SelectedInt;

			int invoiceId;
			// firstDate stays at MaxValue unless a series is saved; the check after the
			// transaction uses it to tell a series from a single save.
			DateTime firstDate= DateTime.MaxValue;


			using (SqlConnection cn= m_oGlobal.OpenConnection()) {
				// Invoice rows, detail rows and Calc all share this transaction, so a failure
				// partway through a series is rolled back as a whole.
				var tr= cn.BeginTransaction();
				try {
					var tsk= ctlInvoiceDue1.GetRecurringTask();
					if (tsk != null) {
						var dates= tsk.GetSeries();
						if (dates.Length == 0) {
							StandardMsgs.Inform(this, "The series is empty. Please edit the series and make sure that it includes at least one date.", "No Dates in the Series");
							return false;
						}
						bool isFirst= true;
						invoiceId= 0;
						// A series is only for a new invoice; an existing ID throws, and the catch
						// below rolls back and rethrows.
						if (! ctlDetail.InvoiceID.IsNull) {
							throw new System.ApplicationException("Recurring dates should not be allowed for invoices that are not being created.");
						}
						// Each date gets its own insert with only Due changed, then the same
						// detail lines saved under the new ID and a recalculation. With three
						// dates, three invoices are created and invoiceId keeps the first one's
						// ID.
						foreach (DateTime dt in dates) {
							invoice.Due= dt;
							int newInvoiceId= invoice.Insert(tr);
							if (isFirst) {
								firstDate= dt;
								invoiceId= newInvoiceId;
								isFirst= false;
							}
							ctlDetail.Save(tr, newInvoiceId);
							WellaRia.Invoices.Calc(tr, newInvoiceId);
						}
					} else {
						// Single save: insert when the detail has no ID yet, otherwise update the
						// existing row under that ID.
						if (ctlDetail.InvoiceID.IsNull) {
							invoiceId= invoice.Insert(tr);
						} else {
							invoiceId= ctlDetail.InvoiceID.ID;
							invoice.Update(tr, invoiceId);
						}
						ctlDetail.Save(tr, invoiceId);
						WellaRia.Invoices.Calc(tr, invoiceId);
					}
					tr.Commit();
				} catch {
					// Errors from Rollback are swallowed so that the original exception is the one
					// rethrown.
					try {
						tr.Rollback();
					} catch {}
					throw;
				}
			}

			btnSave.Enabled= false;
			// After a series is saved, the form shows the first invoice of the series with its
			// date and its own lines and credits, read again as the grid rows took the keys of
			// the last invoice's rows, and the due control is toggled.
			if (firstDate < DateTime.MaxValue) {
				ctlInvoiceDue1.Due= firstDate;
				ctlInvoiceDue1.Toggle();
				ctlDetail.Requery(invoiceId);
			}
			this.Text= "Invoice " + invoiceId.ToString();
			// Storing the ID makes a later Save update instead of insert, and lets the payments
			// tab load.
			ctlDetail.InvoiceID.ID= invoiceId;
			ctlDetail.AcceptChanges();
			m_oGlobal.Syncs.InvoicesSync.Requery();
			return true;
		}

		/// <summary>
		/// Null until the invoice has been saved.
		/// </summary>
		public NullableInt InvoiceID {
			get {return ctlDetail.InvoiceID;}
		}

		private void btnCancel_Click(object sender, System.EventArgs e) {
			this.Close();
		}

		private void lnkInvoicePremiums_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e) {			
			var empID= ctlEmployeeID.SelectedID;
			if (empID.IsNull) {
				StandardMsgs.Inform(this, "Select an employee and try again.", "No Employee Selected");
				return;
			}

			ctlDetail.FillFromPremiums(empID.ID);
		}

		private void HandleDirty(object sender, System.EventArgs e) {
			HandleDirty();
		}
		private void HandleDirty() {
			btnSave.Enabled= true;
		}

		private void btnPrint_Click(object sender, System.EventArgs e) {
			// Printing needs a saved invoice. The second check is separate, so a declined prompt
			// or a failed Save leaves Apply enabled and skips printing, while a clean form prints
			// at once.
			if (btnSave.Enabled) {
                string title, description;
                if (ctlInvoiceDue1.IsRecurring)
                {
                    title = "Save Series?";
                    description = "You must save this series before you can print an invoice. Would you like to save the series now? After you click yes, you will work with the first invoice in the series.";
                }
                else
                {
                    title = "Save Invoice?";
                    description = "You must save the invoice before you can print it. Would you like to save it now?";
                }
				DialogResult response= StandardMsgs.Ask(this, description, title);
				if (response == DialogResult.Yes) {
					Save();
				}
            }
			
			if (btnSave.Enabled == false) {
				int batch;
				using (SqlConnection cn= m_oGlobal.OpenConnection()) {
					// A batch is prepared from the invoice ID and handed to the report.
					batch= WellaRia.Batches.Prepare(cn, ctlDetail.InvoiceID.ID);
				}
				Reports.RunInvoices(this, m_oGlobal, batch);
			}
        }

		private void ctlPayments1_VisibleChanged(object sender, System.EventArgs e) {
			// Requeried keeps the payments from loading more than once. With no invoice yet, the
			// timer shows the message after this visibility event has finished.
			if (ctlPayments1.Visible && (! ctlPayments1.Requeried)) {
				if (ctlDetail.InvoiceID.IsNull) {
					tmrNoInvoice.Enabled= true;
				} else {
					var filter= WellaRia.PaymentFilter.CreateAll();
					filter.InvoiceID.ID= ctlDetail.InvoiceID.ID;
					// Payments are filtered to this invoice and the selected employee.
					ctlEmployeeID.SelectedID.CopyTo(filter.EmployeeID);
					ctlPayments1.Init(m_oGlobal, filter);
					ctlPayments1.Requery();
				}
			}
		}

		private void tmrNoInvoice_Tick(object sender, System.EventArgs e) {
			// The timer is stopped first so it fires once; DoEvents lets the switch back to the
			// Invoice tab happen before the modal message.
			tmrNoInvoice.Enabled= false;
			tabControl1.SelectedTab= tpInvoice;
			System.Windows.Forms.Application.DoEvents();
			StandardMsgs.Inform(this, "You cannot post payments until you save this new invoice.", "First Save Invoice");
		}
		private void btnStatement_Click(object sender, System.EventArgs e) {
			var employeeID= ctlEmployeeID.SelectedID;
			if (employeeID.IsNull) {
				StandardMsgs.Inform(this, "Select an employee and try again.", "No Employee Selected");
				return;
			}
			int batchID;
			// The statement batch is built for the employee, used by the filter dialog, and
			// deleted after the dialog closes.
			using (SqlConnection cn= m_oGlobal.OpenConnection()) {
				batchID= WellaRia.Batches.Prepare(cn, ctlEmployeeID.SelectedInt);
			}
			using (frmStatementFilter frm= new frmStatementFilter()) {
				frm.ShowDialog(this, m_oGlobal, batchID);
			}
			using (SqlConnection cn= m_oGlobal.OpenConnection()) {
				WellaRia.Batches.Delete(cn, batchID);
			}
		}

		private void frmInvoice_Load(object sender, System.EventArgs e)
		{
			// The tab control starts hidden in the designer and is shown on Load.
			tabControl1.Visible= true;
		}

		private void frmInvoice_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// SaveChanges is given the dirty flag. Choosing Save keeps the form open when Save
			// returns false, Cancel always keeps it open, and any other result closes without
			// saving.
			SaveChangesResult result= StandardMsgs.SaveChanges(this, btnSave.Enabled);
			if (result == SaveChangesResult.Save) {
				e.Cancel= ! this.Save();
			} else if (result == SaveChangesResult.Cancel) {
				e.Cancel= true;
			}
		}
	}
}
