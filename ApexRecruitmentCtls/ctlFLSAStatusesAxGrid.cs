/*
 * Shows FLSA status records from the "FLSAStatuses" data member as two editable text columns, Code
 * and Name. The constructor only applies the caption and resources. The columns are built in the
 * BOGridColumns override of the ctlAxGrid base class, and each column binds to one applicant FLSA
 * status property.
 */
using System.ComponentModel;
using System.Windows.Forms;
using QuaroTo;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ApexRecruitmentCtls
{
	public class ctlFLSAStatuses : ctlAxGrid
	{
        private DataGridViewTextBoxColumn colCode;
        private DataGridViewTextBoxColumn colName;

		public ctlFLSAStatuses()
		{
			InitializeComponent();
		}

		protected override void BOGridColumns()
		{
			// The columns are added by hand below, so automatic generation is turned off to stop
			// the grid from also making a column for each bound property.
			this.AutoGenerateColumns = false;
			this.DataMember = "FLSAStatuses";
            this.RowHeadersVisible = false;

            AxTextBoxColumn Col;

			// Users can neither add nor delete rows here, so the grid edits only the rows that
			// Requery loads.
			this.AllowUserToAddRows = false;
			this.AllowUserToDeleteRows = false;
            this.DefaultNewRowDataMember = "FLSAStatus";

            Col = new AxTextBoxColumn();
            Col.AllowCopyFormAfter = true;
            Col.AllowCopyFormBefore = false;
            Col.AllowCopyFormBeforeOnCopy1stRow = false;
            Col.CharacterCasing = CharacterCasing.Normal;
            Col.AllowCopyFormBefore = false;
            // The column reads and updates the same property. MaxLength limits typed input to 5
            // characters.
            Col.DataPropertyName = "ApplicantFLSAStatusCode";
            Col.HeaderText = "Code";
            Col.MaxLength = 5;
            Col.UpdatePropertyName = "ApplicantFLSAStatusCode";
            this.Columns.Add(Col);
            this.colCode = Col;

            Col = new AxTextBoxColumn();
            Col.AllowCopyFormAfter = true;
            Col.AllowCopyFormBefore = false;
            Col.AllowCopyFormBeforeOnCopy1stRow = false;
            Col.CharacterCasing = CharacterCasing.Normal;
            Col.AllowCopyFormBefore = false;
            // Set up like the Code column, but it allows up to 50 characters.
            Col.DataPropertyName = "ApplicantFLSAStatusName";
            Col.HeaderText = "Name";
            Col.MaxLength = 50;
            Col.UpdatePropertyName = "ApplicantFLSAStatusName";

            this.Columns.Add(Col);
            this.colName = Col;
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ctlFLSAStatuses));
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlFLSAStatuses
            // 
            this.Caption = "FLSA Statuses";
            this.ColumnHeadersVisible = true;            
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
