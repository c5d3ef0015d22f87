/*
 * Runs a three-step payroll dialog: pick employees, review each one's gross pay and enter a
 * starting cheque number, then write the payroll to the ledger and show it as a chart. m_iStep
 * holds the current step; Previous and Next shift it by one, and RefreshStep swaps the visible
 * control, loads its data and sets which buttons are enabled. Chosen person IDs, their gross pay
 * and the cheque number are kept in fields so later steps can read them. Each step opens the
 * shared SqlConnection only around its own database calls and closes it afterwards, so it must be
 * closed whenever a step begins.
 */
using ZenlaBex;
using PrisaTia;
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using WellaRia;

namespace SysaTo {

	public class frmPayrollWizard : System.Windows.Forms.Form {
		#region Member variables
		System.Windows.Forms.Button btnFinish;
		System.Windows.Forms.Button btnCancel;
		System.Windows.Forms.Button btnPrevious;
		System.Windows.Forms.Button btnNext;
		ctlEmployeeChoose ctlEmployeeChoose1;
		SqlConnection m_oConnection;
		ctlEmployeesGrossPaySummary ctlEmployeesGrossPaySummary2;
		/// <summary>
		/// Person IDs ticked in the first step, in list order; m_oPersonNames and grossPay are read
		/// by the same position.
		/// </summary>
		public ArrayList m_oPersonIDs;
		public ArrayList m_oPersonNames;
		public decimal[] grossPay;
		/// <summary>
		/// Set by InitCurrentCheque; false makes RefreshStep keep the wizard on the gross pay step.
		/// </summary>
		public bool CheckValue;
		ctlCheck ctlCheck1;
		public string m_oChequeNumber;
		ctlCheque ctlCheque1;
		public bool check;
		ctlEmployeePayRollChart ctlEmployeePayRollChart1;
		ctlEmployerContribution ctlEmployerContribution1;
		ctlLedgerBatches ctlLedgerBatches1;
		/// <summary>
		/// Current wizard step; the ++ and -- in the Next and Previous handlers rely on StepEnum
		/// values being consecutive in step order.
		/// </summary>
		StepEnum m_iStep;
		private System.ComponentModel.Container components = null;
		#endregion
		
		#region Constructor/Destructor
		public frmPayrollWizard() {
			InitializeComponent();
		}
		#endregion
		
		#region Flow Control
		/// <summary>
		/// The connection must be passed closed, because every step opens it itself and
		/// SqlConnection.Open throws if it is already open. The first step is drawn before the
		/// dialog appears.
		/// </summary>
		public void ShowDialog(IWin32Window owner, SqlConnection closedConnection) {
			m_iStep = StepEnum.ChooseEmployees;
			m_oConnection = closedConnection;
			RefreshStep();

			// Run the Wizard
			this.ShowDialog(owner);
		}

		void RefreshStep(){
			switch(m_iStep){
				case StepEnum.ChooseEmployees:
					ShowControl(ctlEmployeeChoose1);
					InitEmployeeChoose();
					this.Text="Choose Employees";
					SetButtonVisible(true,true,true,false);
					break;
				case StepEnum.GrossPayList:
					ShowControl(ctlEmployeesGrossPaySummary2);
					InitEmployeeGrossPay();
					ShowControl(ctlCheque1);
					this.Text = "Enter Cheque Number";
					SetButtonVisible(true,true,true,false);
					break;
				case StepEnum.PayCheque:
					InitCurrentCheque();
					// The cheque number is checked before anything is written; if it fails, the
					// step is put back to GrossPayList and the method returns without redrawing,
					// so the cheque entry stays on screen.
					if (CheckValue == false) {
						m_iStep = StepEnum.GrossPayList;
						return;
					}
					ShowControl(ctlEmployeePayRollChart1);
					InitPayCheque();
					// Only Finish stays enabled once the payroll has been written, so Previous and
					// Next cannot run this step again.
					SetButtonVisible(false,false,false,true);
					break;
			}
		}

		enum StepEnum{
			ChooseEmployees,
			GrossPayList,
			PayCheque,
		}

		private void SetButtonVisible(bool previous, bool next, bool cancel, bool finish) {
			this.btnPrevious.Enabled = previous;
			this.btnNext.Enabled = next;
			this.btnCancel.Enabled = cancel;
			this.btnFinish.Enabled = finish;
		}
		
		/// <summary>
		/// Hides the four step controls, then sizes and places the one asked for: the summary gets
		/// 464x232, every other control 1000x500.
		/// </summary>
		private void ShowControl(Control ctl) {
			Control[] ccAll = new Control[] {ctlEmployeeChoose1, ctlEmployeesGrossPaySummary2, ctlCheque1, ctlCheck1};
			foreach (Control ccCurrent in ccAll) {
				ccCurrent.Visible = false;
				
			}
			if (ctl == ctlEmployeesGrossPaySummary2) { 
				ctl.Size = new Size(464, 232);
			} else {
				ctl.Size = new Size(1000, 500);
			}

			// The cheque box sits to the right of the summary, so the summary hidden by the loop
			// above is made visible again; RefreshStep relies on this when it shows ctlCheque1
			// right after the summary.
			if (ctl == ctlCheque1)
			{
				ctlEmployeesGrossPaySummary2.Visible = true;
				ctl.Location = new Point(700, 10);
			}
			else 
			{
				ctl.Location = new Point(20, 20);
			}
			ctl.Visible = true;

		}

		#endregion
		
		#region Handlers
		private void btnPrevious_Click(object sender, System.EventArgs e) {
			m_iStep--;
			RefreshStep();
		}

		private void btnNext_Click(object sender, System.EventArgs e) {
			m_iStep++;
			RefreshStep();
		}
		#endregion

		#region Employee Choose
		/// <summary>
		/// Loads the employee list with an empty ArrayList as the second argument, opening the
		/// connection only for the call; the finally block closes it even if Init throws.
		/// </summary>
		private void InitEmployeeChoose() {
			m_oConnection.Open();
			try{
				ctlEmployeeChoose1.Init(m_oConnection, new ArrayList());
			}finally{
				m_oConnection.Close();
			}
		}
		#endregion

		#region Disposal
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if( components != null ) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Windows Form Designer generated code
		private void InitializeComponent() {
			this.ctlEmployeeChoose1 = new ZenlaBex.ctlEmployeeChoose();
			this.ctlEmployeesGrossPaySummary2 = new SysaTo.ctlEmployeesGrossPaySummary();
			this.ctlCheck1 = new SysaTo.ctlCheck();
			this.ctlCheque1 = new SysaTo.ctlCheque();
			this.ctlEmployeePayRollChart1 = new SysaTo.ctlEmployeePayRollChart();
			this.btnFinish = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnPrevious = new System.Windows.Forms.Button();
			this.btnNext = new System.Windows.Forms.Button();
			this.ctlEmployerContribution1 = new SysaTo.ctlEmployerContribution();
			this.ctlLedgerBatches1 = new SysaTo.ctlLedgerBatches();
			this.SuspendLayout();
			// 
			// ctlEmployeeChoose1
			// 
			this.ctlEmployeeChoose1.Location = new System.Drawing.Point(16, 48);
			this.ctlEmployeeChoose1.Name = "ctlEmployeeChoose1";
			this.ctlEmployeeChoose1.Size = new System.Drawing.Size(414, 273);
			this.ctlEmployeeChoose1.TabIndex = 6;
			this.ctlEmployeeChoose1.Visible = false;
			// 
			// ctlEmployeesGrossPaySummary2
			// 
			this.ctlEmployeesGrossPaySummary2.Location = new System.Drawing.Point(40, 208);
			this.ctlEmployeesGrossPaySummary2.Name = "ctlEmployeesGrossPaySummary2";
			this.ctlEmployeesGrossPaySummary2.SelectedIndex = -1;
			this.ctlEmployeesGrossPaySummary2.Size = new System.Drawing.Size(464, 232);
			this.ctlEmployeesGrossPaySummary2.TabIndex = 13;
			this.ctlEmployeesGrossPaySummary2.Visible = false;
			// 
			// ctlCheck1
			// 
			this.ctlCheck1.Location = new System.Drawing.Point(416, 32);
			this.ctlCheck1.Name = "ctlCheck1";
			this.ctlCheck1.Size = new System.Drawing.Size(640, 440);
			this.ctlCheck1.TabIndex = 15;
			this.ctlCheck1.Visible = false;
			// 
			// ctlCheque1
			// 
			this.ctlCheque1.Location = new System.Drawing.Point(16, 56);
			this.ctlCheque1.Name = "ctlCheque1";
			this.ctlCheque1.Size = new System.Drawing.Size(280, 96);
			this.ctlCheque1.TabIndex = 17;
			this.ctlCheque1.Visible = false;
			// 
			// ctlEmployeePayRollChart1
			// 
			this.ctlEmployeePayRollChart1.Location = new System.Drawing.Point(424, 0);
			this.ctlEmployeePayRollChart1.Name = "ctlEmployeePayRollChart1";
			this.ctlEmployeePayRollChart1.Size = new System.Drawing.Size(400, 520);
			this.ctlEmployeePayRollChart1.TabIndex = 18;
			this.ctlEmployeePayRollChart1.Visible = false;
			this.ctlEmployeePayRollChart1.NodeChanged += new System.EventHandler(this.NodeChanged);
			// 
			// btnFinish
			// 
			this.btnFinish.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnFinish.Location = new System.Drawing.Point(968, 488);
			this.btnFinish.Name = "btnFinish";
			this.btnFinish.Size = new System.Drawing.Size(96, 24);
			this.btnFinish.TabIndex = 22;
			this.btnFinish.Text = "&Finish";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(864, 488);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 21;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnPrevious
			// 
			this.btnPrevious.Location = new System.Drawing.Point(656, 488);
			this.btnPrevious.Name = "btnPrevious";
			this.btnPrevious.Size = new System.Drawing.Size(96, 24);
			this.btnPrevious.TabIndex = 20;
			this.btnPrevious.Text = "<< &Previous";
			this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
			// 
			// btnNext
			// 
			this.btnNext.Location = new System.Drawing.Point(760, 488);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(96, 24);
			this.btnNext.TabIndex = 19;
			this.btnNext.Text = "&Next >>";
			this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
			// 
			// ctlEmployerContribution1
			// 
			this.ctlEmployerContribution1.Location = new System.Drawing.Point(424, 8);
			this.ctlEmployerContribution1.Name = "ctlEmployerContribution1";
			this.ctlEmployerContribution1.Size = new System.Drawing.Size(640, 464);
			this.ctlEmployerContribution1.TabIndex = 23;
			this.ctlEmployerContribution1.Visible = false;
			// 
			// ctlLedgerBatches1
			// 
			this.ctlLedgerBatches1.Location = new System.Drawing.Point(504, 24);
			this.ctlLedgerBatches1.Name = "ctlLedgerBatches1";
			this.ctlLedgerBatches1.Size = new System.Drawing.Size(352, 312);
			this.ctlLedgerBatches1.TabIndex = 24;
			this.ctlLedgerBatches1.Visible = false;
			this.ctlLedgerBatches1.BatchSelected += new System.EventHandler(this.BatchSelected);
			// 
			// frmPayrollWizard
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(1066, 520);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
		  																															this.ctlLedgerBatches1,
		  																															this.ctlEmployerContribution1,
		  																															this.btnFinish,
		  																															this.btnCancel,
		  																															this.btnPrevious,
		  																															this.btnNext,
		  																															this.ctlCheck1,
		  																															this.ctlEmployeeChoose1,
		  																															this.ctlEmployeesGrossPaySummary2,
		  																															this.ctlCheque1,
		  																															this.ctlEmployeePayRollChart1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Location = new System.Drawing.Point(500, 0);
			this.Name = "frmPayrollWizard";
			this.Text = "Pay Roll Wizard";
			this.ResumeLayout(false);
		}
		#endregion
		
		#region After refresh
		/// <summary>
		/// Handles a pick in the batch list: the selected object is either a batch or a
		/// transaction, and the chart is moved to it before the matching detail panel is shown.
		/// Anything that is not a batch is cast to LedgerTransactionX.
		/// </summary>
		public void BatchSelected(object sender, System.EventArgs e) {
			if (ctlLedgerBatches1.GetSelectedObject is LedgerTransactionBatchX) {
				LedgerTransactionBatchX oObject = (LedgerTransactionBatchX) ctlLedgerBatches1.GetSelectedObject;
				ctlEmployeePayRollChart1.CurrentNode(oObject);
				ShowTransactionBatch(oObject);
			} else {
				LedgerTransactionX oObject = (LedgerTransactionX) ctlLedgerBatches1.GetSelectedObject;
				ctlEmployeePayRollChart1.CurrentNode(oObject);
				// TypeID 1 is what InitPayCheque writes for the pay cheque and 2 for the employer
				// contribution, so any value other than 1 goes to the contribution panel.
				if (oObject.TypeID == 1) {
					ShowPayCheck(oObject);
				} else {
					ShowEmployerContribution(oObject);
				}

			}
		}
		
		/// <summary>
		/// Same dispatch as BatchSelected, but for a change of node inside the chart itself, so the
		/// chart is not told to move again.
		/// </summary>
		public void NodeChanged(object sender, System.EventArgs e) {
			if (ctlEmployeePayRollChart1.BatchOrTransaction is LedgerTransactionBatchX) {
				LedgerTransactionBatchX oObject = (LedgerTransactionBatchX) ctlEmployeePayRollChart1.BatchOrTransaction;
				ShowTransactionBatch(oObject);
			} else {
				LedgerTransactionX oObject = (LedgerTransactionX) ctlEmployeePayRollChart1.BatchOrTransaction;
				if (oObject.TypeID == 1) {
					ShowPayCheck(oObject);
				} else {
					ShowEmployerContribution(oObject);
				}
			}
		}

		/// <summary>
		/// Each detail view hides the other two panels and re-inits its own control with the form's
		/// connection before querying.
		/// </summary>
		private void ShowTransactionBatch(LedgerTransactionBatchX oObject) {
			ctlCheck1.Visible = false;
			ctlEmployerContribution1.Visible = false;
			ctlLedgerBatches1.Visible = true;
			ctlLedgerBatches1.Init(m_oConnection);
			ctlLedgerBatches1.Requery(oObject);
		}

		private void ShowPayCheck(LedgerTransactionX oObject) {
			
			ctlCheck1.Visible = true;
			ctlLedgerBatches1.Visible = false;
			ctlEmployerContribution1.Visible = false;
			ctlCheck1.Init(m_oConnection, oObject.Number, GetEmployeeName(oObject.PersonID.ID));
			ctlCheck1.Requery(oObject.TransactionID);
		}

		private void ShowEmployerContribution(LedgerTransactionX oObject) {
			ctlEmployerContribution1.Visible = true;
			ctlLedgerBatches1.Visible = false;
			ctlCheck1.Visible = false;
			ctlEmployerContribution1.Init(m_oConnection, oObject.Number, GetEmployeeName(oObject.PersonID.ID));
			ctlEmployerContribution1.Requery(oObject.TransactionID);
	
		}

		/// <summary>
		/// Scans every employee loaded in the first step; if several share the ID the last one
		/// wins, and an unknown ID yields an empty string.
		/// </summary>
		public string GetEmployeeName(int personID) {
			string sEmployeeName = "";
			EmployeeListItem[] Employees = ctlEmployeeChoose1.GetEmployees();
			foreach (EmployeeListItem oEmployee in Employees) {
				if (personID == oEmployee.Key) {
					sEmployeeName = oEmployee.Text;
				}
			}			
			return sEmployeeName;
		}
	
		public ArrayList GetEmployeeNames(ArrayList personIDs) {
			ArrayList EmployeeNames = new ArrayList();
			foreach (int intPersonID in personIDs) {
				EmployeeNames.Add(GetEmployeeName(intPersonID));
			}			
			return EmployeeNames;
		}

		/// <summary>
		/// Reads the ticked IDs, prepares a batch for them and fetches gross pay for that batch,
		/// then fills the summary one row per person. grossPay[i] is paired with the i-th ID, e.g.
		/// IDs {7, 12} take grossPay[0] and grossPay[1].
		/// </summary>
		private void InitEmployeeGrossPay() {
			m_oPersonIDs = ctlEmployeeChoose1.GetCheckedEmployeeIDs();
			m_oPersonNames = GetEmployeeNames(m_oPersonIDs);			
			ctlEmployeesGrossPaySummary2.Init(m_oConnection);
			m_oConnection.Open();
			try{
				// The ArrayList is turned into an int[] for Prepare; ToArray throws if any entry
				// is not a boxed int.
				int iBatchID = Batches.Prepare(m_oConnection, (int[])m_oPersonIDs.ToArray(typeof(int)));
				grossPay = EmployeeCompensations.ListGrossPay(m_oConnection, iBatchID);
								
			}finally{
				m_oConnection.Close();
			}
			Int32 iOrdinal = 0;
			string sName;
			foreach (int intPersonID in m_oPersonIDs) {
				sName = GetEmployeeName(intPersonID);
				ctlEmployeesGrossPaySummary2.Requery(intPersonID, sName, grossPay[iOrdinal]);
				iOrdinal++;
			}
		}

		/// <summary>
		/// Loads the batch with the given ID and walks it through the form's own connection, which
		/// InitPayCheque still has open when it calls this.
		/// </summary>
		public void WalkBatch(SqlConnection closedConnection, Int32 iParentBatchID) {
			LedgerTransactionBatchX oBatch = WellaRia.LedgerTransactionBatches.Select(m_oConnection, iParentBatchID);
			MyWalkBatch(oBatch, m_oConnection);
		}

		/// <summary>
		/// Depth-first: child batches are handled before the batch's own transactions. For a batch
		/// holding transactions, the person on the first one is looked up in m_oPersonIDs to find
		/// that person's gross pay, and one PayChecks row is inserted with it and the fixed values
		/// in iAmt and iTL.
		/// </summary>
		private void MyWalkBatch(LedgerTransactionBatchX batch, SqlConnection openConnection){
			int iOrdinal = 0;
			int iAmt =1000;
			int iTL = 1001;
			decimal dPayAmount = 0;
			LedgerTransactionBatchX[] batches = LedgerTransactionBatches.List(openConnection, batch.BatchID);
			foreach (LedgerTransactionBatchX oChildBatch in batches) {
				MyWalkBatch(oChildBatch, openConnection);
			}
			LedgerTransactionX[] transactions = LedgerTransactions.List(m_oConnection, batch.BatchID);
			if (transactions.Length > 0) {
				EmployeeCompensationSelect x = new EmployeeCompensationSelect();
				// iOrdinal counts up to the matching ID's position; if no ID matches, dPayAmount
				// stays 0.
				foreach (int intPersonID in m_oPersonIDs) {
					if (intPersonID == transactions[0].PersonID.ID) {
						dPayAmount = grossPay[iOrdinal];
						break;
					}
					iOrdinal++;
				}
				// A batch with no transactions of its own, such as the top-level payroll batch
				// InitPayCheque creates, gets no PayChecks row.
				PayChecks.Insert(openConnection, batch.BatchID, transactions[0].PersonID.ID, dPayAmount, iAmt, iTL);
			}
		}
		#endregion
		
		#region Cheque
		/// <summary>
		/// Accepts any non-empty number whose last character is numeric, e.g. "A100" passes and
		/// "100A" fails, so IncrementCheque has a trailing number to count up.
		/// </summary>
		private void InitCurrentCheque() {
			m_oChequeNumber = ctlCheque1.ChequeNumber;
			char[] chCheque = m_oChequeNumber.ToCharArray();
			
			// Empty is checked first so the last-character index below is never -1.
			if (m_oChequeNumber == "") {
				StandardMsgs.Inform(" Enter Cheque Number", "Cheque Number Blank");
				CheckValue = false;
				return;
			}
			if (!char.IsNumber(chCheque[m_oChequeNumber.Length-1])) {
				StandardMsgs.Inform(" Enter Valid Cheque Number", "Invalid Cheque");
				CheckValue = false;
				return;
			}
			CheckValue = true;
		}

		private void ctlCurrentCheque1_Load(object sender, System.EventArgs e) {
		
		}

		/// <summary>
		/// Splits off the trailing run of digits and adds one to it, keeping the prefix: "A099"
		/// gives "A100". A number with no trailing digits, or one too large for Int32, throws
		/// inside the try and comes back unchanged.
		/// </summary>
		public string IncrementCheque(string number) {
			string cheque = number;
			int iCharacterIndex;
			char[] chCheque = cheque.ToCharArray();
			iCharacterIndex = cheque.Length- 1;
			// Walks left from the end; iCharacterIndex stops on the last non-digit, or at -1 when
			// every character is a digit, leaving an empty prefix.
			for(; iCharacterIndex >=0; iCharacterIndex--) {
				if (char.IsDigit(chCheque[iCharacterIndex]) == false)  {
					break;
				}
			}
			try {
				return cheque.Substring(0, iCharacterIndex+1) + (Convert.ToInt32(cheque.Substring(iCharacterIndex+1)) + 1).ToString();
			}
			catch {
				return cheque;
			}
		}
		
		/// <summary>
		/// Writes the payroll: one top-level batch and, under it, one batch per chosen employee
		/// holding two transactions, a pay cheque (TypeID 1) and an employer contribution (TypeID
		/// 2). Both transactions of an employee carry the same cheque number, which then goes up by
		/// one for the next employee, e.g. "A100" for the first and "A101" for the second.
		/// </summary>
		private void InitPayCheque() {
			ctlEmployeesGrossPaySummary2.Visible = false;
			m_oChequeNumber = ctlCheque1.ChequeNumber;
			WellaRia.LedgerTransactionBatch oLedgerBatch = new LedgerTransactionBatch();
			WellaRia.LedgerTransactionBatch oEmployeeBatch;
			LedgerTransaction oCheckOld;
			LedgerTransaction oCheckNew;
			int intBatch;
			int iLevelOneBatch;
			
			oLedgerBatch.Batch = "Payroll " + System.DateTime.Now.ToShortDateString();
			// An empty NullableID makes this batch a root with no parent.
			oLedgerBatch.ParentBatchID = new WelleFen.NullableID();
			
			oEmployeeBatch = new LedgerTransactionBatch();
			oEmployeeBatch.Batch = " Payroll Employee " + System.DateTime.Now.ToShortDateString();
			// All inserts and the PayChecks walk share one open connection, which the finally
			// block closes even if an insert throws.
			m_oConnection.Open();
			try {
				intBatch = WellaRia.LedgerTransactionBatches.Insert(m_oConnection, oLedgerBatch);
				oEmployeeBatch.ParentBatchID =  new WelleFen.NullableID(intBatch);
		

				foreach (int oPersonID in m_oPersonIDs) {
					oCheckOld = new LedgerTransaction();
					oCheckOld.PersonID = new WelleFen.NullableID(oPersonID);
					oCheckOld.TypeID = 1;
					oCheckOld.Transaction = GetEmployeeName(oCheckOld.PersonID.ID) + " PayCheck " + System.DateTime.Now.ToShortDateString();
					oCheckOld.Number = m_oChequeNumber;

					oCheckNew = new LedgerTransaction();
					oCheckNew.PersonID = new WelleFen.NullableID(oPersonID);
					oCheckNew.TypeID = 2;
					oCheckNew.Transaction = GetEmployeeName(oCheckNew.PersonID.ID) + " Employer Contribution " + System.DateTime.Now.ToShortDateString();
					oCheckNew.Number = m_oChequeNumber;
					
					m_oChequeNumber = IncrementCheque(m_oChequeNumber);
					oEmployeeBatch.Batch = GetEmployeeName(oCheckOld.PersonID.ID) + " Payroll " + System.DateTime.Now.ToShortDateString();
					
					// The same batch object is inserted once per employee with its name changed;
					// the returned ID is what ties both transactions to that employee's batch.
					iLevelOneBatch = WellaRia.LedgerTransactionBatches.Insert(m_oConnection, oEmployeeBatch);
					
					oCheckOld.BatchID = new WelleFen.NullableID(iLevelOneBatch);
					oCheckNew.BatchID = new WelleFen.NullableID(iLevelOneBatch);
					LedgerTransactions.Insert(m_oConnection, oCheckOld);
					LedgerTransactions.Insert(m_oConnection, oCheckNew);
				}
				// Runs while the connection is still open, since WalkBatch and MyWalkBatch query
				// and insert through it.
				WalkBatch(m_oConnection, intBatch);
			}	
			finally {
				m_oConnection.Close();
			}
			CheckValue = true;
			// The chart is given the top-level batch ID and the connection after the connection
			// has been closed above.
			ctlEmployeePayRollChart1.WalkBatch(m_oConnection, intBatch);
		}
		#endregion

		
	}
}
