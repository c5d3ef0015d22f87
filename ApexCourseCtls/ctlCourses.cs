using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using WelleFen;
using PrisaTia;
using WellaRia;
using QuaroTo;

namespace ApexCourseCtls
{
	/// <summary>
	/// List of courses. It stays current through the shared courses sync, so every subscribed list
	/// refreshes after any change.
	/// </summary>
	public class ctlCourses : PrisaTia.ctlAxDetail
	{
		private System.ComponentModel.Container	components = null;
		private System.Windows.Forms.MenuItem mnuSetUp;

		private VoidDelegate		m_fnRequery;
		private Global				m_oGlobal;

		public ctlCourses() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		public void Init(Global global)
		{
			m_oGlobal = global;

			// Subscribe to the sync so course lists can be kept up to date if the data changes.
			m_fnRequery = new VoidDelegate(Requery);
			// This must be unsubscribed in Dispose. If not, the sync would keep calling Requery on
			// a disposed control.
			m_oGlobal.Syncs.CoursesSync.Subscribe(m_fnRequery);
		}

		public override void Requery()
		{
			// Requery is a no-op before Init, because there is no Global to connect with.
			if (m_oGlobal != null)
			{
				// Get the Course list.
				CourseSelect[]	rgcs;
				using (SqlConnection cnn = m_oGlobal.OpenConnection())
				{
					// The null type filter and null tri-state ask for every course.
					rgcs = Courses.ListWithType(cnn, NullableInt.Null, TriState.Null);
				}

				// Load the lb with the keys.
				FillItemsFromList(rgcs,
								  typeof(CourseSelect),
								  "CourseID", 
								  "CourseText", 
								  new string[]{"AbbreviatedName", "Type", "Active", "Next"},
								  ListBoxFillOptionEnum.UseLongWidth, 
								  new string[]{"Course", "Abbreviation"});
			}
		}

		protected override void AddObject()
		{
			bool	fAdded;
			using (frmCourse frm = new frmCourse())
			{
				fAdded = frm.ShowDialogForInsert(this, m_oGlobal);
			}

			if (fAdded)
			{
				// Requery goes through the sync rather than this control alone, so other open
				// course lists are updated too.
				m_oGlobal.Syncs.CoursesSync.Requery();
			}
		}

		protected override void EditObject()
		{
			bool	fUpdated;
			using (frmCourse frm = new frmCourse())
			{
				fUpdated = frm.ShowDialogForUpdate(this, m_oGlobal, SelectedInt);
			}

			if (fUpdated)
			{
				m_oGlobal.Syncs.CoursesSync.Requery();
			}
		}

		protected override void DeleteObject()
		{
			// Confirm the user's intent to delete.
			if (StandardMsgs.ConfirmDelete(this))
			{
				using (SqlConnection cnn = m_oGlobal.OpenConnection())
				{
					// Delete it.
					Courses.Delete(cnn, SelectedInt);
				}

				m_oGlobal.Syncs.CoursesSync.Requery();
			}
		}

		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (m_oGlobal != null)
				{
					m_oGlobal.Syncs.CoursesSync.Unsubscribe(m_fnRequery);
				}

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
			this.mnuSetUp = new System.Windows.Forms.MenuItem();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mnuItems
			// 
			this.mnuItems.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.mnuSetUp});
			// 
			// mnuDelete
			// 
			this.mnuDelete.Index = 3;
			// 
			// lvItems
			// 
			this.lvItems.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
			// 
			// mnuSetUp
			// 
			this.mnuSetUp.Index = 2;
			this.mnuSetUp.Text = "&Set Up...";
			// 
			// ctlCourses
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
			this.lnkRefreshing,
			this.btnDelete,
			this.btnEdit,
			this.btnAdd,
			this.lvItems,
			this.panel1});
			this.Name = "ctlCourses";
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
