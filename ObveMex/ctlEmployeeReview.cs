/*
 * Edits an employee's reviews in a grid whose combo columns are filled from lookup lists. It
 * tracks whether the user has changed anything and writes the changes in a transaction owned by
 * the caller. Requery loads the lookups and the rows and clears the dirty state. Save issues the
 * deletes, updates and inserts and holds each new key against its row. AcceptChanges, called after
 * the commit, writes those keys into the rows and takes the grid as clean.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;

namespace ObveMex
{
	/// <summary>
	/// An employee's performance reviews on the person window, one row each: date, review type,
	/// rating, reviewer, whether pay changed, and a comment. Edits are kept until the person
	/// window saves them in its transaction (Save) and, once committed, takes them as saved
	/// (AcceptChanges).
	/// </summary>
	public class ctlEmployeeReview : PrisaTia.ctlAxGridX
	{
		private DataGridComboColumnStyle m_oTypeStyle;
		private DataGridComboColumnStyle m_oRatingStyle;
		private DataGridComboColumnStyle m_oReviewerStyle;
		private System.ComponentModel.IContainer components = null;
		private QuaroTo.Global m_oGlobal;
		private NullableInt m_oEmployeeID = new NullableInt();
		/// <summary>
		/// Maps each new review key to its row. Save fills it and AcceptChanges or Requery empties
		/// it, so a rolled-back save leaves no key in any row.
		/// </summary>
		private Hashtable m_oKeysForNewlySavedRows = new Hashtable();

		public bool Dirty = false;
		public event EventHandler DirtyRaised;

		public ctlEmployeeReview()
		{
			InitializeComponent();

			// Column order fixes the indexes that GetObjectFromColumnValues reads: 0 key, 1 date,
			// 2 type, 3 rating, 4 reviewer, 5 pay changed, 6 comment.
			this.Columns.Add("ReviewID", typeof(int));

			DataGridDateTimeColumnStyle styDate = new DataGridDateTimeColumnStyle("Date");
			AddColumnAndStyle(styDate, typeof(DateTime), false, DateTime.Today);
			styDate.BeganEdit += new EventHandler(this.MaybeRaiseDirty);

			m_oTypeStyle = new DataGridComboColumnStyle("Type");
			AddColumnAndStyle(m_oTypeStyle, typeof(int), false, 0);
			m_oTypeStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);

			m_oRatingStyle = new DataGridComboColumnStyle("Rating");
			AddColumnAndStyle(m_oRatingStyle, typeof(int), false, 0);
			m_oRatingStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);

			m_oReviewerStyle = new DataGridComboColumnStyle("Reviewed By");
			AddColumnAndStyle(m_oReviewerStyle, typeof(int), false, 0);
			m_oReviewerStyle.BeganEdit += new EventHandler(this.MaybeRaiseDirty);

			DataGridCheckBoxColumnStyle styPay = new DataGridCheckBoxColumnStyle("Pay Changed");
			AddColumnAndStyle(styPay, typeof(bool), false, false);
			styPay.BeganEdit += new EventHandler(this.MaybeRaiseDirty);

			DataGridTextBoxColumnStyle styComment = new DataGridTextBoxColumnStyle("Comment");
			styComment.SetLongWidth();
			AddColumnAndStyle(styComment, typeof(string), false, "").MaxLength = 400;
			styComment.BeganEdit += new EventHandler(this.MaybeRaiseDirty);

			// Deleting a row never begins an edit, so deletions are caught on the table instead.
			this.Table.RowDeleted += new DataRowChangeEventHandler(this.MaybeRaiseDirty);
		}

		/// <summary>
		/// The employee whose reviews are shown; null when none is loaded.
		/// </summary>
		public NullableInt EmployeeID
		{
			get { return m_oEmployeeID; }
		}

		public void Init(QuaroTo.Global global)
		{
			m_oGlobal = global;
		}

		public void Requery(int employeeID)
		{
			EmployeeReviewSelect[] reviews;
			using (SqlConnection connection = m_oGlobal.OpenConnection())
			{
				// The lookups are refilled on every load, before the rows are added, so the combo
				// columns hold the current choices when the rows bind.
				RequeryCombo(m_oTypeStyle, EmployeeReviewTypes.List(connection));
				RequeryCombo(m_oRatingStyle, EmployeeReviewRatings.List(connection));
				RequeryCombo(m_oReviewerStyle, Employees.List(connection));
				// Without read permission the grid is left empty.
				reviews = (m_iPermission & ReadWriteCreateDeleteEnum.Read) != 0
					? EmployeeReviews.List(connection, employeeID) : new EmployeeReviewSelect[0];
			}
			this.Unbind();
			foreach (EmployeeReviewSelect review in reviews)
				this.Table.Rows.Add(new object[] { review.ReviewID, review.DayPast1900, review.TypeID, review.RatingID,
					review.ReviewedByEmployeeID, review.ChangedSalary, review.Comment });
			this.Bind();
			// The employee ID is set only after loading succeeds. Save inserts new rows under it.
			m_oEmployeeID.ID = employeeID;
			m_oKeysForNewlySavedRows.Clear();
			Dirty = false;
		}

		private static void RequeryCombo(DataGridComboColumnStyle style, IListItem[] items)
		{
			style.Clear();
			foreach (IListItem item in items)
				style.AddItem(item);
		}

		/// <summary>
		/// Reads by column position, so it must change whenever the column order in the constructor
		/// changes.
		/// </summary>
		private static EmployeeReview GetObjectFromColumnValues(DataRow row)
		{
			EmployeeReview review = new EmployeeReview();
			review.DayPast1900 = (DateTime)row[1];
			review.TypeID = (int)row[2];
			review.RatingID = (int)row[3];
			review.ReviewedByEmployeeID = (int)row[4];
			review.ChangedSalary = (bool)row[5];
			review.Comment = (string)row[6];
			return review;
		}

		/// <summary>
		/// Deletes, updates and inserts the changed rows in the caller's transaction. New rows get
		/// their keys in AcceptChanges, after the caller has committed.
		/// </summary>
		public void Save(SqlTransaction transaction)
		{
			this.EndCurrentEdit();
			// Deleted rows are read through their original version, since their current values
			// can't be read.
			foreach (DataRow row in this.Table.Select("", "", DataViewRowState.Deleted))
				EmployeeReviews.Delete(transaction, (int)row[0, DataRowVersion.Original]);
			foreach (DataRow row in this.Table.Select("", "", DataViewRowState.ModifiedCurrent))
				GetObjectFromColumnValues(row).Update(transaction, (int)row[0]);
			m_oKeysForNewlySavedRows.Clear();
			// Insert returns the new key, and the row itself stays Added until AcceptChanges. A
			// failed commit therefore lets the same rows be inserted again.
			foreach (DataRow row in this.Table.Select("", "", DataViewRowState.Added))
				m_oKeysForNewlySavedRows.Add(GetObjectFromColumnValues(row).Insert(transaction, m_oEmployeeID.ID), row);
		}

		public override void AcceptChanges()
		{
			// Keys are written before the base call, so it runs on rows that already hold them.
			foreach (int reviewID in m_oKeysForNewlySavedRows.Keys)
				((DataRow)m_oKeysForNewlySavedRows[reviewID])[0] = reviewID;
			m_oKeysForNewlySavedRows.Clear();
			base.AcceptChanges();
			Dirty = false;
		}

		/// <summary>
		/// Adapts the RowDeleted signature of the table to the shared handler.
		/// </summary>
		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e)
		{
			MaybeRaiseDirty(sender, EventArgs.Empty);
		}

		private void MaybeRaiseDirty(object sender, EventArgs e)
		{
			// Only the change from clean to dirty is reported.
			bool wasDirty = Dirty;
			Dirty = true;
			if (!wasDirty && DirtyRaised != null)
				DirtyRaised(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ctlEmployeeReview
			// 
			this.AlternatingBackColor = System.Drawing.Color.LavenderBlush;
			this.Name = "ctlEmployeeReview";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
