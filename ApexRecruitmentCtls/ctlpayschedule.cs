/*
 * Shows a pay table as a matrix in which each row is a pay grade, each column after the first two
 * is a pay step, and each cell is the pay for that grade and step. Init stores the connection
 * source and table ID and subscribes the control to PaySync. Requery rebuilds every column and row
 * from the database. Beginning an edit in a pay cell marks the grid dirty. Save writes the pay
 * cells of modified rows in one transaction, and AcceptChanges then sends a RateChanged notice
 * through PaySync. The control reloads itself on any notice other than exactly RateChanged and
 * unsubscribes when disposed.
 */
#region Using Directives
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using PrisaTia;
using System.Collections;
using QuaroTo;
using WellaRia;
using WelleFen;
#endregion

namespace ApexRecruitmentCtls
{
	public class ctlPaySchedule : PrisaTia.ctlAxGrid, QuaroTo.IRequeryPay
    {
        #region Fields

        private Global m_oGlobal;
        private int m_iTableID;
        /// <summary>
        /// Created in Init and attached to the BeganEdit event of each pay column that Requery
        /// creates.
        /// </summary>
        private System.EventHandler m_oEventHandler;
        /// <summary>
        /// Steps from the last Requery, in column order; Save walks them to match columns 2 onward
        /// to step IDs.
        /// </summary>
        private PayStepSelect[] m_oPaySteps;
        public bool Dirty = false;

        public event System.EventHandler DirtyRaised;

        private System.ComponentModel.Container components = null; 

        #endregion

		#region Constructor, Destructor

		public ctlPaySchedule()
		{
			InitializeComponent();
            this.RowHeadersVisible = true;
            // Column 1, the grade text, is shown as the row header. Rows cannot be added, deleted
            // or sorted; the row set comes from the grade list and is rebuilt by Requery.
            this.RowHeaderColumnIndex = 1;
            this.AllowDelete = false;
            this.AllowNew = false;
            this.AllowSorting = false;
		}

		#endregion Constructor, Destructor

        #region IRequeryPay Members

        /// <summary>
        /// The comparison is exact, so a mask that combines RateChanged with another reason still
        /// triggers a reload. Only a pure RateChanged notice, such as the one this control's
        /// AcceptChanges sends, is ignored.
        /// </summary>
        void IRequeryPay.Requery(RequeryPayReasonEnum reasonMask)
        {
            if (reasonMask != RequeryPayReasonEnum.RateChanged)
                Requery();
        }

        #endregion


        #region Methods (10)

        /// <summary>
        /// Must run before Requery or Save, which use the stored Global, the table ID and the edit
        /// handler.
        /// </summary>
        public void Init(Global global, int tableID)
        {
            m_oGlobal = global;
            m_iTableID = tableID;
            m_oGlobal.Syncs.PaySync.Subscribe(this);
            m_oEventHandler = new System.EventHandler(MaybeRaiseDirty);
        }

        /// <summary>
        /// Rebuilds the grid from scratch. Pays, grades and steps are read on one connection, then
        /// the columns and rows are recreated and the row header is sized to the widest grade name.
        /// </summary>
        public void Requery()
        {
            PayGradeSelect[] grades;
            decimal[] pays;

            using (SqlConnection connection = m_oGlobal.OpenConnection())
            {
                pays = PayTables.ListPay(connection, this.m_iTableID);
                grades = PayGrades.List(connection, NullableInt.Int(this.m_iTableID));

                // Pay Steps will display as column names. The Pay Grades will populate the rows, followed by the pay data for each row

                m_oPaySteps = PaySteps.List(connection, this.m_iTableID);
            }

            using (System.Drawing.Graphics gr = this.CreateGraphics())
            {

                this.SuspendLayout();

                try
                {
                    // Minimum row header width. Each grade's measured text width plus 16 px can
                    // raise it; for example, a grade measuring 50 px gives 66.
                    int widthScheduleDescriptionColumn = 35; // px

                    int scheduleDescriptionWidth;

                    this.Clear();

                    // columnar header

                    this.Columns.Add("GradeID", typeof(int));
                    this.Columns.Add("Grade", typeof(string));

                    foreach (PayStepSelect step in m_oPaySteps)
                    {
                        DataGridNUDColumnStyle style = new PrisaTia.DataGridNUDColumnStyle(step.Step);

                        style.Minimum = 0;
                        style.DecimalPlaces = 4;
                        style.SetLongWidth();
                        this.AddColumnAndStyle(style, typeof(decimal));
                        style.BeganEdit += m_oEventHandler;
                    }

                    // do one at a time without calling UpdateData, because if true, precludes restoring DataGrid to same position

                    System.Collections.ArrayList rowValues = new ArrayList();
                    // Pays arrive as one flat list, grade by grade, with one value per step for
                    // each grade. This index runs across all grades, so grade g and step s read
                    // pays[g × stepCount + s]; with 3 steps, the second grade's third pay is
                    // pays[5].
                    int iPayGradeIDX = 0;
                    foreach (PayGradeSelect grade in grades)
                    {
                        scheduleDescriptionWidth = (int)gr.MeasureString(grade.Grade, Font).Width + 16; // px;
                        if (scheduleDescriptionWidth > widthScheduleDescriptionColumn)
                            widthScheduleDescriptionColumn = scheduleDescriptionWidth;

                        // start row with caption, then iterate thru pays

                        rowValues.Clear();
                        rowValues.Add(grade.GradeID);
                        rowValues.Add(grade.Grade);

                        for (int iPayStepIDX = 0; iPayStepIDX < this.m_oPaySteps.Length; iPayStepIDX++)
                        {
                            // Requires pays to hold at least grades × steps values.
                            rowValues.Add(pays[iPayGradeIDX]);
                            iPayGradeIDX++;
                        }

                        this.Rows.Add(rowValues.ToArray());
                    }

                    this.RowHeaderWidth = widthScheduleDescriptionColumn;
                    this.Bind();
                }
                catch { gr.Dispose(); throw; }
                finally { this.ResumeLayout(); }
            }
        }

        /// <summary>
        /// Dirty is set before DirtyRaised fires, and only the first change after a clean state
        /// raises it.
        /// </summary>
        private void MaybeRaiseDirty(object sender, System.EventArgs e)
        {
            if (!Dirty)
            {
                Dirty = true;
                if (DirtyRaised != null) DirtyRaised(this, new System.EventArgs());
            }
        }

        /// <summary>
        /// Commits Save(SqlTransaction) in a new transaction and then calls AcceptChanges.
        /// AcceptChanges runs only when the commit succeeded, because every failure is rethrown
        /// after the rollback.
        /// </summary>
        public void Save()
        {
            using (SqlConnection connection = m_oGlobal.OpenConnection())
            {
                SqlTransaction t = connection.BeginTransaction();
                try
                {
                    Save(t);
                    t.Commit();
                }
                catch
                {
                    try { t.Rollback(); }
                    catch { }
                    throw;
                }
            }
            AcceptChanges();
        }

        /// <summary>
        /// Clears Dirty, accepts the row changes and tells PaySync subscribers that rates changed.
        /// This control ignores that reason, so it does not reload itself.
        /// </summary>
        public override void AcceptChanges()
        {
            this.Dirty = false;
            base.AcceptChanges();
            m_oGlobal.Syncs.PaySync.Requery(RequeryPayReasonEnum.RateChanged);    // don't worry about the grids winding up different on each row
        }

        /// <summary>
        /// Writes every pay cell of each modified row, not only the changed cells, inside the
        /// caller's transaction. It neither commits nor clears Dirty.
        /// </summary>
        public void Save(SqlTransaction transaction)
        {
            if (Dirty)
            {
                this.EndCurrentEdit();  // call this for the dev, so they don't have to

                DataRow[] rows = Table.Select("", "", System.Data.DataViewRowState.ModifiedCurrent);
                
                if (rows != null)
                    foreach (DataRow row in rows)
                    {
                        int gradeid = (int)row[0];
                        // Pay columns start at index 2, after GradeID and Grade, and follow
                        // m_oPaySteps in the order Requery created them.
                        int column = 2;
                        foreach (PayStepSelect step in this.m_oPaySteps)
                        {
                            decimal value = (decimal)row[column];

                            PayTables.UpdatePay(transaction, gradeid, step.StepID, value);

                            column += 1;
                        }
                    }
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes from PaySync so the shared sync no longer calls this control after
            // disposal; this is skipped if Init never ran.
            if (disposing)
            {
                if (m_oGlobal != null)
                    m_oGlobal.Syncs.PaySync.Unsubscribe(this);
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ctlPaySchedule
            // 
            this.Caption = "";
            this.Name = "ctlPaySchedule";
            this.ResumeLayout(false);

        } 
        #endregion
    }
}
