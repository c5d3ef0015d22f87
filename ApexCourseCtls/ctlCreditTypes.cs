/*
 * Grid control for editing the list of credit types, each with an ID, a name of up to 50
 * characters and an abbreviation of up to 8. Init reads the current user's permission, applies it
 * and loads the rows. Rows removed with the Delete key are deleted from the database at once
 * through CreditTypes callbacks. Save writes only modified and added rows, in one transaction.
 * Changed records whether anything was written.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexCourseCtls
{
	public class ctlCreditTypes : ctlAxGridX
	{					 
		private	Global			m_oGlobal;
		private System.ComponentModel.Container components = null;

		public bool	Changed;

		/// <summary>
		/// Set when Save fails; only Init resets it.
		/// </summary>
		public bool	EncounteredErrorDuringSave;
	 
		public ctlCreditTypes()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			AlternatingBackColor = Color.Honeydew;

			// Add [id] column.
			Columns.Add("CreditTypeID", typeof(int));
 
			// Add Type column.
			DataGridTextBoxColumnStyle tbtype = new DataGridTextBoxColumnStyle("Credit Type");
			tbtype.SetLongWidth();
			DataColumn type = AddColumnAndStyle(tbtype, typeof(string));
			type.MaxLength = 50;

			// Add Abbrevation column.
			DataGridTextBoxColumnStyle tbabbrev = new DataGridTextBoxColumnStyle("Abbreviation");
			tbabbrev.SetShortWidth();
			DataColumn abbrevation = AddColumnAndStyle(tbabbrev, typeof(string));
			abbrevation.MaxLength = 8;

			// Add our delete handlers.
			InterceptDeleteKey = new VoidDelegate(this.InterceptDeleteKeyHandler);
		}

		public void InterceptDeleteKeyHandler()
		{
			// Changed stays true once it is set; a delete sets it only if DeleteCurrentRowFromDb
			// returns true.
			Changed |= DeleteCurrentRowFromDb(  "CreditType", 
												0, 
												1, 
												m_oGlobal.ConnectionString, 
												new SqlConnectionIntReturnStringDelegate(CreditTypes.DeleteTest),
												new SqlConnectionIntNullableIntDelegate(CreditTypes.Delete), 
												new SqlConnectionReturnIListItemsDelegate(MyListCreditTypes));
		}

		/// <summary>
		/// Wraps CreditTypes.List so it matches the delegate type the delete helper uses to re-list
		/// the types.
		/// </summary>
		private IListItem[] MyListCreditTypes(SqlConnection openConnection)
		{
			return CreditTypes.List(openConnection);
		}


		public void Init(Global global)
		{
			m_oGlobal = global;
			EncounteredErrorDuringSave = false;

			WriteCreateDeleteEnum	iPermission;
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				iPermission = Permissions.GetPermissionOnObjectForCurrentUser(cnn, PermissionObjectWCDEnum.CreditTypes);
			}

			SetPermission(iPermission);
			Requery();
		}

		public void Requery()
		{
			// List the existing items.
			CreditTypeX[]	rgOrgs;
			using (SqlConnection cnn = m_oGlobal.OpenConnection())
			{
				rgOrgs = CreditTypes.List(cnn);
			}

			Unbind();

			// Add those rows to the table.
			foreach (CreditTypeX x in rgOrgs)
				Table.Rows.Add(GetColumnValuesFromObject(x));

			Bind();

			// A fresh load counts as a clean state, so Changed is cleared.
			Changed = false;
		}

		private object[] GetColumnValuesFromObject(CreditTypeX item)
		{
			object[] args = new object[]{
											item.CreditTypeID,
											item.Type,
											item.Abbreviation};
			return args;
		}

		private CreditType GetObjectFromColumnValues(System.Data.DataRow row)
		{
			CreditType	obj = new CreditType();

			obj.Type = (string)row[1];

			// Note: we should never get here with the field null.
			obj.Abbreviation = (string)row[2];

			return obj;
		}

		public bool Save()
		{
			try
			{
				using (SqlConnection cnn = m_oGlobal.OpenConnection())
				{
					SqlTransaction trans = cnn.BeginTransaction();
					try
					{
						Save(trans);
					}
					catch
					{
						try {trans.Rollback();} catch{}
						throw;
					}

					// Commit sits outside the inner try, so a commit failure skips the rollback
					// but still reaches the outer catch.
					trans.Commit();
				}
			}
			catch
			{
				EncounteredErrorDuringSave = true;
				throw;
			}

			// This line is reached only on success, so a failed save leaves the rows pending.
			AcceptChanges();

			return true;
		}

		private void Save(SqlTransaction transaction)
		{
			EndCurrentEdit();
 
			// Any modified or added row sets Changed, even if the write then fails and is rolled
			// back.
			DataRow[] rows = GetChanges(DataViewRowState.ModifiedCurrent);
			if (rows.Length > 0)
			{
				Changed = true;
				foreach (DataRow row in rows)
				{
					CreditType obj = GetObjectFromColumnValues(row);
					obj.Update(transaction, (int)row[0]);
				}
			}

			rows = GetChanges(DataViewRowState.Added);
			if (rows.Length > 0)
			{
				Changed = true;
				foreach (DataRow row in rows)
				{
					CreditType obj = GetObjectFromColumnValues(row);
					// The ID returned by Insert is stored in column 0 of the new row.
					row[0] = obj.Insert(transaction);
				}
			}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlHost.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlHost
			// 
			this.pnlHost.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right));
			// 
			// ctlCreditTypes
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.btnDelete,
			this.btnAdd,
			this.pnlHost});
			this.Name = "ctlCreditTypes";
			this.pnlHost.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
