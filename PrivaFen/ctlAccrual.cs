/*
 * Shows a read-only grid with one row per employee, listing each accrued leave type's rate and the
 * employee's leave accrual plan enrollment as of a date. Prequery does all database reading on an
 * open connection and returns arrays. The array overload of Requery then turns those arrays into
 * columns and rows. The date and filter are kept in fields so the parameterless Requery, used on
 * leave sync notifications, can repeat the last query.
 */
namespace PrivaFen{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.SqlClient;
	using System.IO;
	using System.Reflection;
	using PrisaTia;
	using WelleFen;
	using QuaroTo;
	using WellaRia;
	
	public class ctlAccrual : ctlAxGrid, IRequeryLeave2{
		
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// The row header comes from table column 0, the Employee name, and adding, deleting and
		/// sorting are switched off.
		/// </summary>
		public ctlAccrual(){
			InitializeComponent();
			AllowNew=false;
			AllowDelete=false;
			AllowSorting=false;
			this.RowHeaderColumnIndex=0;
			this.RowHeaderWidth=180;
		}
		
		FilterCriteriaEmployees	m_oFilter = null;
		Global					m_oGlobal = null;
		DateTime				m_dtDate;
		bool					m_fSubscribed = false;
		
		public void Init(Global global){
			m_oGlobal = global;
		}
		
		public void Init(Global global, DateTime dt, FilterCriteriaEmployees filter){
			m_dtDate = dt;
			m_oFilter = filter;
			Init(global);
		}

		/// <summary>
		/// The reason mask is ignored, so every notification triggers a full reload with the stored
		/// date and filter.
		/// </summary>
		public void Requery(RequeryLeaveReasonEnum reasonMask){
			Requery();
		}
		
		public void Requery(){
			using(SqlConnection cN = m_oGlobal.OpenConnection()){
				Requery(cN);
			}
		}
		
		public void Requery(SqlConnection openConnection, DateTime date, FilterCriteriaEmployees filter){
			m_oFilter = filter;
			m_dtDate = date;
			Requery(openConnection);
		}
		
		public void Requery(DateTime date, FilterCriteriaEmployees filter){
			m_oFilter = filter;
			m_dtDate = date;
			Requery();
		}
		
		private void OpenPersonAccrual(int personID){
			using(frmLeaveMultiple f = new frmLeaveMultiple()){
				f.ShowDialog(this, m_oGlobal, personID);
			}
		}
		
		/// <summary>
		/// Returns one accrual array per accrued leave type, in the same order as types, plus one
		/// enrollment array. Filter.Batch is called again before each summary query and before the
		/// enrollment query, and each query uses the value returned just before it.
		/// </summary>
		public static void Prequery(SqlConnection openConnection, DateTime date, FilterCriteriaEmployees filter, out LeaveTypeSelect[] types, out AccrualSummary[][] accrual, out LAPEnrollment[] lapEnrollment){
			
			types = LeaveTypes.ListAccrued(openConnection, NullableInt.Null);
			accrual = new AccrualSummary[types.Length][];
			
			int i=0, iBatch;
			foreach(LeaveTypeX type in types){
				iBatch = filter.Batch(openConnection);
				accrual[i]=EmployeeLeaves.SummarizeAccruedLeaveForType(openConnection, type.TypeID, date, iBatch);
				i++;
			}

			iBatch = filter.Batch(openConnection);
			lapEnrollment = EmployeeLeaves.SummarizeLAPEnrollment(openConnection, iBatch);
		}
			
		public void Requery(SqlConnection openConnection){
			LeaveTypeSelect[] types;
			AccrualSummary[][] accrual;
			LAPEnrollment[] lapEnrollment;
			
			Prequery(openConnection, m_dtDate, m_oFilter, out types, out accrual, out lapEnrollment);
			Requery(types, accrual, lapEnrollment);
		}
		
		public void Requery(LeaveTypeSelect[] types, AccrualSummary[][] accrual, LAPEnrollment[] lapEnrollment){
			
			this.Clear();
			
			this.Columns.Add("Employee", typeof(string));
			this.Columns.Add("EmployeeID", typeof(int));
			{
				Assembly myAssembly = Assembly.GetExecutingAssembly();
				Stream myStream = myAssembly.GetManifestResourceStream(this.GetType(), "Images.ChangeAccrualButtonUp.bmp");
				Image imageUp = Image.FromStream(myStream);
				myStream = myAssembly.GetManifestResourceStream(this.GetType(), "Images.ChangeAccrualButtonDn.bmp");
				Image imageDn = Image.FromStream(myStream);
				
				// The button column shows the two embedded bitmaps and passes the row's EmployeeID
				// to OpenPersonAccrual. It is the first column style and the Employee column gets
				// none, so the style for table column j sits at index j-1 below.
				DataGridButtonColumnStyle2 colSty = new DataGridButtonColumnStyle2("EmployeeID", imageUp, imageDn, new IntDelegate(OpenPersonAccrual));
				this.ColumnStyles.Add(colSty);
			}
			
			DataGridTextRO colTxtRO;
			Graphics g = this.CreateGraphics();
			int iWidth;
			foreach(LeaveTypeX type in types){

				colTxtRO = new DataGridTextRO();
				colTxtRO.HeaderText = type.Type;
				colTxtRO.MappingName = type.Type;
				colTxtRO.Alignment = System.Windows.Forms.HorizontalAlignment.Right;
				// The width is the measured header width plus 8, with a minimum of 90. A header
				// measuring 70 gets 90, and one measuring 120 gets 128.
				iWidth = ((int)g.MeasureString(type.Type, this.Font).Width)+8;
				colTxtRO.Width = iWidth>90?iWidth:90;
				AddColumnAndStyle(colTxtRO, typeof(string));
			}
			
			colTxtRO = new DataGridTextRO();
			colTxtRO.HeaderText = "Leave Accrual Plan Enrollment";
			colTxtRO.MappingName = "Enrollment";
			colTxtRO.Width = 160;
			
			AddColumnAndStyle(colTxtRO, typeof(string));
			
			// Employee rows come from the first leave type's array, and every type's array is read
			// at the same index i. With no leave types, no rows are made.
			int iRows = (accrual.Length == 0)?0:accrual[0].Length;
			string text;
			for(int i=0; i<iRows; i++){
				DataRow row = this.Table.NewRow();

				text = accrual[0][i].Text;
				row[0] = text;
				row[1] = accrual[0][i].Key;
				
				int j;
				// Table columns 2 through types.Length+1 hold the leave types. The breaks stop
				// early if the accrual arrays, table columns or styles run out.
				for(j=2; j<=(types.Length+1); j++){
					if(j-2 >= accrual.Length)
						break;
					if(j >= this.Table.Columns.Count)
						break;
					if(j-1 >= this.ColumnStyles.Count)
						break;
						
					AccrualSummary acru = accrual[j-2][i];
					if(acru.RateSeconds == 0){
						row[j] = " ";
					}else{
						text = NullableDate.ConvertSecondsToHoursText(acru.RateSeconds, HoursDaysFormat.HrsMinToLeadingZeros) + ' ' + acru.Period;
						// Rate cells get 16 pixels of padding, and the column only widens to fit
						// the longest rate text.
						iWidth = ((int)g.MeasureString(text, this.Font).Width)+16;
				
						row[j] = text;
					
						DataGridColumnStyle styCol = this.ColumnStyles[j-1];
						if(styCol.Width < iWidth)
							styCol.Width = iWidth;
					}
				}
				// When the loop above runs to its end, j equals types.Length+2, the Enrollment
				// column. lapEnrollment is read at the same row index as the accrual arrays.
				text = lapEnrollment[i].Enrollment;
				row[j] = text;
				
				iWidth = ((int)g.MeasureString(text, this.Font).Width)+8;
				DataGridColumnStyle stC = this.ColumnStyles[j-1];
				if(stC.Width < iWidth)
					stC.Width = iWidth;
				this.Rows.Add(row);
			}
			g.Dispose();
			Bind();

			if(!m_fSubscribed){
				m_oGlobal.Syncs.LeaveSync2.Subscribe(this);
				m_fSubscribed = true;
			}
		}

		protected override void Dispose(bool disposing){
			if(disposing){
				if(m_oGlobal != null && m_fSubscribed)
					m_oGlobal.Syncs.LeaveSync2.Unsubscribe(this);
				if(components != null){
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
