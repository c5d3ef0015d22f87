/*
 * Edits unions in a grid with three columns: an integer id, a union name of up to 50 characters
 * and a BU code of up to 5. Init must store the Global before Requery, Save or a delete key press,
 * because each of these opens its connection through it. The first cell edit raises DirtyRaised
 * once, and Requery clears Dirty again. A deleted row that is already stored is removed from the
 * database at once, while Save updates modified rows and inserts added ones in one transaction.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace GarriTia
{
	using WellaRia;
	using WelleFen;
	using PrisaTia;
	using QuaroTo;
	/// <summary>
	/// Summary description for ctlUnions.
	/// </summary>
	public class ctlUnions : PrisaTia.ctlAxGridX {
		public bool Dirty;
		public event System.EventHandler DirtyRaised;

		Global m_oGlobal;
		public bool Changed = false;
		public bool EncounteredErrorsDuringSave = false;

		public ctlUnions() {
			// Column 0 holds the database id; the two row converters depend on the order id,
			// Union, BU at indexes 0 to 2.
			Columns.Add("UnionID",Type.GetType("System.Int32"));

			EventHandler evtBeganEdit = new EventHandler(MaybeRaiseDirty);

			DataGridTextBoxColumnStyle colUnion = new DataGridTextBoxColumnStyle("Union");
			DataColumn col = base.AddColumnAndStyle(colUnion,typeof(string),false);
			colUnion.MaxLength = 50;
			col.DefaultValue="";
			// Both text columns share one handler, so the first edit in either of them marks the
			// control dirty.
			colUnion.BeganEdit += evtBeganEdit;

			DataGridTextBoxColumnStyle colBU = new DataGridTextBoxColumnStyle("BU");
			col = base.AddColumnAndStyle(colBU,typeof(string),false);
			colBU.MaxLength = 5;
			colBU.SetShortWidth();
			col.DefaultValue="";
			colBU.BeganEdit += evtBeganEdit;

			this.InterceptDeleteKey += new VoidDelegate(InterceptDeleteKeyHandler);

		}

		private void MaybeRaiseDirty(object sender, DataRowChangeEventArgs e) {
			MaybeRaiseDirty();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// ctlUnions
			// 
			this.AlternatingBackColor = System.Drawing.Color.LightCyan;
			this.Name = "ctlUnions";
			this.ResumeLayout(false);

		}
		#endregion

		private void MaybeRaiseDirty(object sender, EventArgs e) {
			MaybeRaiseDirty();
		}

		/// <summary>
		/// DirtyRaised fires only when the control goes from clean to dirty; later calls do nothing
		/// until Dirty is reset.
		/// </summary>
		private void MaybeRaiseDirty() {
			if(this.Dirty == false) {
				if(this.DirtyRaised != null) {
					this.DirtyRaised(this,new EventArgs());
				}
				this.Dirty = true;
			}
		}

		public void Init(Global global) {
			this.m_oGlobal = global;
		}

		public void Requery() {
			WellaRia.UnionX[] rows;
			using(SqlConnection connection = this.m_oGlobal.OpenConnection()) {
				rows = WellaRia.Unions.List(connection);
			}

			// Rows are added to Table while it is unbound, and Dirty is reset after rebinding so
			// the next edit raises DirtyRaised again.
			base.Unbind();

			foreach(WellaRia.UnionX item in rows) {
				this.Table.Rows.Add(GetColumnValuesFromObject(item));
			}

			base.Bind();
			this.Dirty = false;
		}

		private object[] GetColumnValuesFromObject(WellaRia.UnionX item) {
			object[] row = new object[3];
			row[0] = item.UnionID;
			row[1] = item.Text;
			row[2] = item.BU;
			return row;
		}

		/// <summary>
		/// Only the name and BU are copied; the id in column 0 is passed separately to Update, and
		/// Insert returns a new one.
		/// </summary>
		private WellaRia.Union GetObjectFromColumnValues(DataRow row) {
			WellaRia.Union item = new WellaRia.Union();
			item.Text = (string)row[1];
			item.BU = (string)row[2];
			return item;
		}

		public void Save() {
			try {
				using(SqlConnection connection = this.m_oGlobal.OpenConnection()) {
					// If saving fails, the inner catch rolls back, ignoring any error from the
					// rollback itself, and rethrows. The outer catch then sets
					// EncounteredErrorsDuringSave and passes the same exception on to the caller.
					using(SqlTransaction transaction = connection.BeginTransaction()) {
						try {
							this.Save(transaction);
							transaction.Commit();
						}
						catch {
							try {transaction.Rollback();} catch{}
							throw;
						}
					}
				}
			}
			catch {
				EncounteredErrorsDuringSave = true;
				throw;
			}
		}
		
		public void InterceptDeleteKeyHandler() {
			bool deleteNow = true;
			DataRow r = this.CurrentRow;
			// Rows never stored (Added or Detached) are only removed from the grid; stored rows
			// are deleted in the database first.
			if((r.RowState != DataRowState.Added) && (r.RowState != DataRowState.Detached)) {
				string strTitle = (string)r[1];
				try {
					using(SqlConnection connection = Data.OpenConnection(m_oGlobal.ConnectionString)) {
						WellaRia.Unions.Delete(connection,(int)r[0]);
					}
				}
				catch(SqlException ex) {
					// The SqlException is wrapped with the union name as its message, and the row
					// stays in the grid because Delete is never reached.
					throw new ApplicationException(strTitle + ".",ex);
				}
				this.Changed = true; // this is used to indicate that something was actually saved
				MaybeRaiseDirty();
				r.AcceptChanges();
			}
			if(deleteNow)
				r.Delete();
		}

		private void Save(SqlTransaction transaction) {
			base.EndCurrentEdit();
			DataRow [] rows;
			// Modified rows are updated before added rows are inserted, and all of them use the
			// caller's transaction, so a failure in either loop rolls back both.
			rows = this.Table.Select("","",DataViewRowState.ModifiedCurrent);
			if(rows.Length > 0) {
				this.Changed = true;
				foreach(DataRow row in rows) {
					WellaRia.Union item = GetObjectFromColumnValues(row);
					item.Update(transaction,(int)row[0]);
				}
			}
			rows = this.Table.Select("","",DataViewRowState.Added);
			if(rows.Length > 0) {
				this.Changed = true;
				foreach(DataRow row in rows) {
					WellaRia.Union item = GetObjectFromColumnValues(row);
					// The id returned by Insert is written into column 0 of the grid row.
					row[0] = item.Insert(transaction);
				}
			}
		}
	}
}
