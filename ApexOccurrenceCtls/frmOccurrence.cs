/*
 * Records or edits one occurrence in a modal dialog. Insert builds defaults of today, weight 1, no
 * expiry and an empty note, and preselects any employee and type passed in. Update reads the row,
 * stores its ID and preselects its employee and type. Init fills the controls. OK checks both
 * pickers, builds a new Occurrence from the controls, inserts or updates it according to the
 * stored ID, requeries OccurrenceSync and closes with OK.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace ApexOccurrenceCtls
{
	/// <summary>
	/// Records or edits one occurrence (a tardiness or other attendance point): the employee,
	/// the type, the day, its weight, when it expires and a note. Saving tells OccurrenceSync.
	/// </summary>
	public class frmOccurrence : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblEmployee;
		private SelriVel.ctlSelectPerson ctlEmployee;
		private System.Windows.Forms.Label lblType;
		private SelriVel.ctlSelectOccurrenceType ctlType;
		private System.Windows.Forms.Label lblDate;
		private System.Windows.Forms.DateTimePicker dtpDate;
		private System.Windows.Forms.Label lblWeight;
		private System.Windows.Forms.NumericUpDown nudWeight;
		private System.Windows.Forms.Label lblExpires;
		private PrisaTia.ctlAxDateTimePicker dtpExpires;
		private System.Windows.Forms.Label lblNote;
		private System.Windows.Forms.TextBox txtNote;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.ComponentModel.Container components = null;
		private QuaroTo.Global m_oGlobal;
		/// <summary>
		/// Null selects insert in btnOK_Click; it is set by the update path or after a first
		/// insert.
		/// </summary>
		private NullableInt m_iOccurrenceID = NullableInt.Null;

		public frmOccurrence()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A null employee or type leaves that box for the user to choose.
		/// </summary>
		public bool ShowDialogForInsert(IWin32Window owner, QuaroTo.Global global, NullableInt employeeID, NullableInt typeID)
		{
			Occurrence occurrence = new Occurrence();
			occurrence.Date = DateTime.Today;
			occurrence.Expires = NullableDate.Null;
			occurrence.Weight = 1M;
			occurrence.Note = "";
			Init(global, occurrence, employeeID, typeID);
			this.Text = "Record Occurrence";
			return ShowDialog(owner) == DialogResult.OK;
		}

		public bool ShowDialogForUpdate(IWin32Window owner, QuaroTo.Global global, int occurrenceID)
		{
			OccurrenceSelect occurrence;
			using (SqlConnection conn = global.OpenConnection())
				occurrence = Occurrences.Select(conn, occurrenceID);
			// Set before the dialog opens so that OK updates this row instead of inserting a new
			// one.
			m_iOccurrenceID.ID = occurrenceID;
			Init(global, occurrence, NullableInt.Int(occurrence.EmployeeID), NullableInt.Int(occurrence.TypeID));
			return ShowDialog(owner) == DialogResult.OK;
		}

		private void Init(QuaroTo.Global global, Occurrence occurrence, NullableInt employeeID, NullableInt typeID)
		{
			m_oGlobal = global;
			ctlEmployee.Init(global);
			ctlEmployee.Requery(employeeID, SelectPersonOptionEnum.Employees | SelectPersonOptionEnum.Unspecified);
			ctlType.Init(global);
			ctlType.Requery(typeID);
			dtpDate.Value = occurrence.Date;
			nudWeight.Value = occurrence.Weight;
			// Expires is a NullableDate; a new occurrence starts with Null, and btnOK_Click reads
			// the same Value back.
			dtpExpires.Value = occurrence.Expires;
			txtNote.Text = occurrence.Note;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (ctlEmployee.SelectedID.IsNull || ctlType.SelectedID.IsNull)
			{
				StandardMsgs.Inform(this, "Select the employee and the type of occurrence.", "Occurrence");
				return;
			}
			// A new object is built rather than editing the loaded one, so only the fields set
			// below are taken from the form.
			Occurrence occurrence = new Occurrence();
			occurrence.EmployeeID = ctlEmployee.SelectedInt;
			occurrence.TypeID = ctlType.SelectedInt;
			// .Date drops any time part the picker holds.
			occurrence.Date = dtpDate.Value.Date;
			// nudWeight allows two decimal places between -999 and 999, so a weight such as 0.5 or
			// -1 passes straight through.
			occurrence.Weight = ctlAxNUD.ValueShown(nudWeight);
			occurrence.Expires = dtpExpires.Value;
			occurrence.Note = txtNote.Text;
			using (SqlConnection conn = m_oGlobal.OpenConnection())
			{
				if (m_iOccurrenceID.IsNull)
					m_iOccurrenceID.ID = occurrence.Insert(conn);
				else
					occurrence.Update(conn, m_iOccurrenceID.ID);
			}
			// The reason tells OccurrenceSync listeners that an occurrence itself was added or
			// changed.
			m_oGlobal.Syncs.OccurrenceSync.Requery(QuaroTo.RequeryOccurrenceReasonEnum.OccurrenceChanged);
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblEmployee = new System.Windows.Forms.Label();
			this.ctlEmployee = new SelriVel.ctlSelectPerson();
			this.lblType = new System.Windows.Forms.Label();
			this.ctlType = new SelriVel.ctlSelectOccurrenceType();
			this.lblDate = new System.Windows.Forms.Label();
			this.dtpDate = new System.Windows.Forms.DateTimePicker();
			this.lblWeight = new System.Windows.Forms.Label();
			this.nudWeight = new System.Windows.Forms.NumericUpDown();
			this.lblExpires = new System.Windows.Forms.Label();
			this.dtpExpires = new PrisaTia.ctlAxDateTimePicker();
			this.lblNote = new System.Windows.Forms.Label();
			this.txtNote = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nudWeight)).BeginInit();
			this.SuspendLayout();
			this.lblEmployee.Location = new System.Drawing.Point(8, 11);
			this.lblEmployee.Size = new System.Drawing.Size(80, 16);
			this.lblEmployee.Text = "Employee:";
			this.ctlEmployee.Location = new System.Drawing.Point(88, 8);
			this.ctlEmployee.Name = "ctlEmployee";
			this.ctlEmployee.Size = new System.Drawing.Size(240, 21);
			this.ctlEmployee.TabIndex = 0;
			this.lblType.Location = new System.Drawing.Point(8, 39);
			this.lblType.Size = new System.Drawing.Size(80, 16);
			this.lblType.Text = "Type:";
			this.ctlType.Location = new System.Drawing.Point(88, 36);
			this.ctlType.Name = "ctlType";
			this.ctlType.Size = new System.Drawing.Size(240, 21);
			this.ctlType.TabIndex = 1;
			this.lblDate.Location = new System.Drawing.Point(8, 67);
			this.lblDate.Size = new System.Drawing.Size(80, 16);
			this.lblDate.Text = "Date:";
			this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dtpDate.Location = new System.Drawing.Point(88, 64);
			this.dtpDate.Name = "dtpDate";
			this.dtpDate.Size = new System.Drawing.Size(104, 20);
			this.dtpDate.TabIndex = 2;
			this.lblWeight.Location = new System.Drawing.Point(200, 67);
			this.lblWeight.Size = new System.Drawing.Size(56, 16);
			this.lblWeight.Text = "Weight:";
			this.nudWeight.DecimalPlaces = 2;
			this.nudWeight.Location = new System.Drawing.Point(256, 64);
			this.nudWeight.Maximum = new decimal(new int[] {999, 0, 0, 0});
			this.nudWeight.Minimum = new decimal(new int[] {999, 0, 0, -2147483648});
			this.nudWeight.Name = "nudWeight";
			this.nudWeight.Size = new System.Drawing.Size(72, 20);
			this.nudWeight.TabIndex = 3;
			this.lblExpires.Location = new System.Drawing.Point(8, 95);
			this.lblExpires.Size = new System.Drawing.Size(80, 16);
			this.lblExpires.Text = "Expires:";
			this.dtpExpires.Location = new System.Drawing.Point(88, 92);
			this.dtpExpires.Name = "dtpExpires";
			this.dtpExpires.ShowCheckbox = true;
			this.dtpExpires.Size = new System.Drawing.Size(128, 20);
			this.dtpExpires.TabIndex = 4;
			this.lblNote.Location = new System.Drawing.Point(8, 123);
			this.lblNote.Size = new System.Drawing.Size(80, 16);
			this.lblNote.Text = "Note:";
			this.txtNote.Location = new System.Drawing.Point(88, 120);
			this.txtNote.MaxLength = 4000;
			this.txtNote.Multiline = true;
			this.txtNote.Name = "txtNote";
			this.txtNote.Size = new System.Drawing.Size(240, 64);
			this.txtNote.TabIndex = 5;
			this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnOK.Location = new System.Drawing.Point(128, 192);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(96, 24);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnCancel.Location = new System.Drawing.Point(232, 192);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(96, 24);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(336, 224);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				this.btnCancel, this.btnOK, this.txtNote, this.lblNote, this.dtpExpires, this.lblExpires, this.nudWeight, this.lblWeight,
				this.dtpDate, this.lblDate, this.ctlType, this.lblType, this.ctlEmployee, this.lblEmployee});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmOccurrence";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Occurrence";
			((System.ComponentModel.ISupportInitialize)(this.nudWeight)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
