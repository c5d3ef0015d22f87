/*
 * Builds a tabular employee report from a user-defined template. Run passes RunAsync and its
 * arguments to a busy-message dialog. RunAsync opens a connection and batches the template's
 * filter, then builds a DataTable whose columns follow the template's people and custom fields and
 * fills it from the people reader. It then copies per-employee custom-field values in by row
 * position, derives Gender from Sex, sorts by the template's sort field, generates report columns
 * and runs on the table's default view. The Detail and group-footer Format handlers share
 * m_iDetailRecords to alternate row shading and print the row count.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using DataDynamics.ActiveReports;
using Label = DataDynamics.ActiveReports.Label;
using TextBox = DataDynamics.ActiveReports.TextBox;
using DataDynamics.ActiveReports.Document;
using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;
using TorvaTor;
using GalneTec;
namespace ZenlaBex
{
	public class rptCustomTabular : ActiveReport, IReportVisibleColumns
	{
		/// <summary>
		/// This is set only near the end of RunAsync from ReportColumns.VisibleColumns and is null
		/// until then, which the interface getter asserts against.
		/// </summary>
		DataColumn[]				m_oVisibleColumns;
		/// <summary>
		/// The table is rebuilt on each RunAsync call, and its DefaultView becomes the report's
		/// data source.
		/// </summary>
		DataTable					m_oTable					=null;
		/// <summary>
		/// The Detail handler increments this once per formatted row and the group footer prints
		/// it; it starts at zero when the report is constructed.
		/// </summary>
		int							m_iDetailRecords			=0;

		DataColumn[] IReportVisibleColumns.VisibleColumns
		{
			get
			{
				Debug.AssertIfNull(m_oVisibleColumns,"m_oVisibleColumns");
				
				return m_oVisibleColumns;
			}
		}
		
		public rptCustomTabular()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeReport();
			rptMatrix.InitReportHeaders(this, lblDatebot, false);
		}
		
		private void PageFooter_Format(object sender, EventArgs eArgs)
		{
            this.lblPage.Text = "Page " + this.PageNumber.ToString() + " of ";
		}
		

		/// <summary>
		/// The result of ShowDialog is cast to bool, matching the boxed false or true that RunAsync
		/// returns: false when the filter yields no rows, true once the report has run.
		/// </summary>
		public bool Run(IWin32Window owner, Global global, ReportTemplate2 template)
		{
			using ( frmBusyMessage busyMessage = new frmBusyMessage())
				return (bool)busyMessage.ShowDialog(owner,new ObjectDelegateReturnObject(RunAsync),new object[] { global, template} ,"Creating Report...");
		}

		/// <summary>
		/// args must be an object[] holding the Global and then the ReportTemplate2, in that order,
		/// as Run builds it.
		/// </summary>
		private object RunAsync(object args)
		{
		    // line records the last step reached. Any exception is rethrown wrapped in an
		    // ApplicationException whose message carries that step marker, so the markers identify
		    // the failing step and need not be contiguous.
		    int line = 0;

            try
            {
                line = 1001;
				
				Global			global		=(Global)((object[])args)[0];
				ReportTemplate2	template	=(ReportTemplate2)((object[])args)[1];

                line = 1004;
				// dcSex and dcGender stay null unless the template includes a Sex people field;
				// later steps test dcGender for null to skip the gender work.
				DataColumn		dcSex		=null;
				DataColumn		dcGender	=null;
				DataColumn		oColumn		=null;
				string			sDiscription;

                line = 1007;
				//Map of report template field IDs for people fields to datacolumn names.
				Hashtable htReportFieldIDToColumnName=new Hashtable();

                line = 1008;
				//Map of report template field IDs for custom fields to datacolumn names.
				Hashtable htCustomFieldIDToDataColumn=new Hashtable();

                // The values in this map start as custom-field IDs and are later replaced by
                // arrays of per-employee values, so what a value holds depends on how far RunAsync
                // has got.
                line = 1009;
				//Map of datacolums to report template field ids if datacolumn is
				//mapped to read template field id
				Hashtable htDataColumnToCustomFieldReportTemplateFieldID=new Hashtable();

                line = 1010;
				//Create table
				m_oTable=new DataTable("Table1");

                line = 1011;
				//Add datacolumns to table
				using(SqlConnection cn=global.OpenConnection())
				{
                    line = 1012;
					// The batch ID scopes both the people reader and the per-field custom value
					// queries below, and Batches.Delete removes it once those reads are done.
					int iBatchID=template.Filter.Batch(cn);

                    line = 1013;
					// This text becomes the subtitle; when it is empty, the report header is later
					// shortened by the subtitle's height.
					sDiscription=template.Filter.GetDescriptions(cn
						, global.LabelHash
						, WellaRia.FilterCriteriaEmployeeDescriptionOptionEnum.None);

                    line = 1014;
					Hashtable htReportColumnToLabel=new Hashtable();

                    line = 1015;
					// Both maps are keyed by people field ID, so the caption lookup further down
					// uses the same oPeopleFieldEnum key as the column-name lookup.
					WellaRia.People.GetMapsOfFieldIDsToColumnNamesAndLabels(cn, global.CompanySettings.DivisionLabel
						, htReportFieldIDToColumnName, htReportColumnToLabel);
					line = 1016;

                    line = 1017;

                    //Use List As unless fields include Entity ID or External ID.
                    line = 1018;
					bool bAddListAs=true;

                    line = 1019;
					// The first PersonID or EmployeeNumber people field found ends the scan and
					// suppresses the List As column; custom fields play no part in this check.
					foreach(ReportTemplateField oField in template.Fields)
					{
                        line = 1020;
						if(oField.TypeID==ReportTemplateFieldTypeEnum.PeopleField)
						{
                            line = 1021;
							WellaRia.PeopleFieldEnum oPeopleField=(PeopleFieldEnum)oField.FieldID;

                            line = 1022;
							if(oPeopleField==PeopleFieldEnum.PersonID
								|| oPeopleField==PeopleFieldEnum.EmployeeNumber)
							{
                                line = 1023;
								bAddListAs=false;

                                line = 1024;
								break;
							}
						}
					}

                    line = 1025;
					if(bAddListAs)
					{
                        line = 1026;
						// This column is added before any template field, so it comes first in
						// m_oTable's column order.
						oColumn=m_oTable.Columns.Add("List As", typeof(string));

                        line = 1027;
						oColumn.Caption="Name";
					}
					
                    line = 1028;
					CustomFieldSelect[] acoCustomFields=CustomFields.List(cn);
					
                    line = 1029;
					Hashtable htCustomFields=new Hashtable();

                    line = 1030;
					// The indexer overwrites, so if two definitions share a FieldID, the last one
					// wins.
					foreach(CustomFieldSelect oCustomField in acoCustomFields)
						htCustomFields[oCustomField.FieldID]=oCustomField;

                    line = 1031;
					using(IDataReader oReader=People.ListAsReader(cn,iBatchID,false))
					{
                        line = 1032;
						//Create TempTable
						DataTable oTempTable=Data.TransposeSchemaTable(oReader);

                        line = 1033;
						// Columns are added in template field order. A people field with no mapped
						// name, or with a name the reader does not return, is skipped by continue,
						// which moves on to the next field.
						foreach(ReportTemplateField oField in template.Fields)
						{
                            line = 1034;
							switch(oField.TypeID)
							{
								case ReportTemplateFieldTypeEnum.PeopleField:
                                    line = 1035;
									PeopleFieldEnum oPeopleFieldEnum=(PeopleFieldEnum)oField.FieldID;
									
                                    line = 1036;
									if(!htReportFieldIDToColumnName.Contains(oPeopleFieldEnum))
										continue;

                                    line = 1037;
									string sColumnName=(string)htReportFieldIDToColumnName[oPeopleFieldEnum];

                                    line = 1038;
									if(!oTempTable.Columns.Contains(sColumnName))
										continue;

                                    line = 1039;
									oColumn=m_oTable.Columns.Add(sColumnName
										,oTempTable.Columns[sColumnName].DataType);

                                    line = 1040;
									oColumn.Caption=(string)htReportColumnToLabel[oPeopleFieldEnum];

                                    line = 1041;
									// Sex arrives as a bool column. A string Gender column is
									// added right after it to hold M or F, and Sex itself is
									// removed before the report is laid out.
									if(oPeopleFieldEnum==PeopleFieldEnum.Sex)
									{
                                        line = 1042;
										dcSex=oColumn;
										
                                        line = 1043;
										dcGender=m_oTable.Columns.Add("Gender",typeof(string));

                                        line = 1044;
										dcGender.Caption="Gender";
									}
									break;
								case ReportTemplateFieldTypeEnum.CustomField:
                                    
									// A custom field with no matching definition gets no column.
									if(htCustomFields.Contains(oField.FieldID))
									{
                                        line = 1045;
										CustomFieldSelect oCustomFieldSelect=(CustomFieldSelect)htCustomFields[oField.FieldID];

                                        line = 1046;
										Debug.AssertIfNull(oCustomFieldSelect,"FieldID="+oField.FieldID.ToString());

                                        line = 1047;
										// The name is the prefix plus the field ID, so field 12
										// becomes _____C__12, while the caption carries the
										// field's display name.
										oColumn=m_oTable.Columns.Add("_____C__"+oCustomFieldSelect.FieldID.ToString()
											,oCustomFieldSelect.DataTypeDenormalized);
										
                                        line = 1048;
										oColumn.Caption=oCustomFieldSelect.Field;
										
                                        line = 1049;
										// The map is keyed by the DataColumn object itself, so the
										// value pass can write straight into that column.
										htDataColumnToCustomFieldReportTemplateFieldID[oColumn]=oField.FieldID;

                                        line = 1050;
										// This map is used only to resolve a custom sort field to
										// its column name.
										htCustomFieldIDToDataColumn[oCustomFieldSelect.FieldID]=oColumn.ColumnName;
									}
									break;
							}
						}
						
                        // Custom-field columns are filled afterwards from separate per-field
                        // queries.
                        line = 1051;
						//Fill table
						Data.ForceDataReaderIntoDataTable(oReader, m_oTable, oTempTable);
					}

                    line = 1052;
					// The keys are copied into an array first because the loop below replaces each
					// key's value, and setting a Hashtable entry while enumerating its Keys makes
					// the enumerator throw.
					DataColumn[] adcForEmployees=new DataColumn[htDataColumnToCustomFieldReportTemplateFieldID.Keys.Count];

                    line = 1053;
					htDataColumnToCustomFieldReportTemplateFieldID.Keys.CopyTo(adcForEmployees,0);
					
                    line = 1054;
					foreach(DataColumn dcForEmployee in adcForEmployees)
					{
                        line = 1055;
						int iFieldID=(int)htDataColumnToCustomFieldReportTemplateFieldID[dcForEmployee];

                        line = 1056;
						// One value array is fetched per custom field for the whole batch; the
						// fill pass below writes its items into rows by index, so the array's
						// order decides which value lands on which row.
						PersonCustomFieldSelect[] acoValues=PersonCustomFields.ListForBatch(cn,iBatchID,iFieldID,false);

                        line = 1057;
						htDataColumnToCustomFieldReportTemplateFieldID[dcForEmployee]=acoValues;
					}
					
                    line = 1058;
					Batches.Delete(cn,iBatchID);
				}
				
                line = 1059;
				// An empty result returns false before any layout work, and Run passes that false
				// back to its caller.
				if(m_oTable.Rows.Count==0)
					return false;
					
                //Fill calulated fields
                line = 1060;
				// The row pass runs only when there is a Gender column or at least one custom
				// column to fill.
				if(dcGender!=null || htDataColumnToCustomFieldReportTemplateFieldID.Count>0)
				{
                    line = 1061;
					int iRow=0;
					
                    line = 1062;
					foreach(DataRow oRow in m_oTable.Rows)
					{
                        line = 1063;
						if(dcGender!=null)
							oRow[dcGender]=((bool)oRow[dcSex]) ? "M" : "F";
							
                        line = 1064;
						foreach(DataColumn dcECF in htDataColumnToCustomFieldReportTemplateFieldID.Keys)
						{
                            line = 1065;
							PersonCustomFieldSelect[] acoValues =(PersonCustomFieldSelect[])htDataColumnToCustomFieldReportTemplateFieldID[dcECF];
	
                            try
                            {
                                line = 1066;
                                // Value i goes to row i, and rows past the array's end keep the
                                // column empty: 10 rows with 8 values leave the last two rows
                                // blank.
                                if(iRow<acoValues.Length)
                                    oRow[dcECF]=acoValues[iRow].ValueDenormalized;
                            }
                            catch(Exception ex)
                            {
                                throw new ApplicationException("Line=" + line.ToString(), ex);
                            }
                        }
                        
                        line = 1067;
						iRow++;
					}
				}

                line = 1068;
				// Sex is dropped only after Gender has been computed from it, so these two steps
				// cannot swap.
				if(dcSex!=null)
					m_oTable.Columns.Remove(dcSex);

                line = 1069;
				//Sort table
				string sResultSortFieldName="";

                line = 1070;
				// Any other sort type leaves the name empty, and a people field missing from the
				// map yields null; in both cases no sort is applied.
				switch(template.SortBy.TypeID)
				{
					case ReportTemplateFieldTypeEnum.CustomField:
                        line = 1071;
						int iCustomFieldSortByID=template.SortBy.FieldID;
						
                        line = 1072;
						sResultSortFieldName=(string)htCustomFieldIDToDataColumn[iCustomFieldSortByID];
						break;
					case ReportTemplateFieldTypeEnum.PeopleField:
                        line = 1073;
						PeopleFieldEnum oPeopleFieldEnum=(PeopleFieldEnum)template.SortBy.FieldID;

                        line = 1074;
						sResultSortFieldName=(string)htReportFieldIDToColumnName[oPeopleFieldEnum];
						break;
				}
		
                line = 1075;
				// The sort goes on DefaultView because that view, not the table, becomes the data
				// source.
				if(sResultSortFieldName!=null && sResultSortFieldName.Length>0 && m_oTable.Columns.Contains(sResultSortFieldName))
					m_oTable.DefaultView.Sort=sResultSortFieldName;

                line = 1076;

                line = 1077;
				lblReportHeader.Text=template.Template;

                line = 1078;
				lblSubtitle.Text=sDiscription;

                line = 1079;
				// With no filter description, the header loses the subtitle's height.
				if(sDiscription.Length==0)
					this.ReportHeader.Height-=lblSubtitle.Height;
				
                line = 1080;
				// VisibleColumns is copied out inside the using block, before ReportColumns is
				// disposed.
				using(ReportColumns oCol=new ReportColumns(this,PageHeader,0.25f,Detail))
				{
					//Add columns
                    line = 1082;
					oCol.Add(m_oTable.Columns);

					//Align columns, hide columns with no data, and remove column headers with no data.				
                    line = 1084;
					oCol.LayoutColumns(m_oTable, LayoutColumnCollectionFlagEnum.None);
					
                    line = 1086;
					m_oVisibleColumns=oCol.VisibleColumns;
				}
				
                line = 1087;
				// The page-count box is right-aligned to PrintWidth and the Page label is placed
				// just to its left; with PrintWidth 10 and a width of 1, txtPages starts at 9.
				txtPages.Left=PrintWidth-txtPages.Width;
                line = 1088;
				lblPage.Left=txtPages.Left-lblPage.Width;

                line = 1091;
				// The footer line is stretched to end at the print width.
				lnFooter.X2=PrintWidth;

                line = 1092;
				// Binding the sorted view makes rows print in the chosen sort order.
				this.DataSource=m_oTable.DefaultView;

                line = 1093;
			    this.Run();
			}
			catch(Exception ex)
			{
                throw new ApplicationException("Line=" + line.ToString(), ex);
			}
						
            // Control reaches this point only when the report has run; the empty-table case
            // returned false earlier.
            return true;
		}
		#region ActiveReports Designer generated code
         
        private ReportHeader ReportHeader = null;
        private Label lblReportHeader = null;
        private Label lblSubtitle = null;
        private PageHeader PageHeader = null;
        private GroupHeader GroupHeader1 = null;
        private Detail Detail = null;
        private GroupFooter GroupFooter1 = null;
        private Line lnFooter = null;
        private Label lblTotalCount = null;
        private PageFooter PageFooter = null;
        private Label lblDatebot = null;
        private TextBox txtPages = null;
        private Label lblPage = null;
        private ReportFooter ReportFooter = null;
        private void Detail_Format(object sender, EventArgs eArgs)
        {
            
            // Each formatted row flips the shading, so rows alternate between white and light
            // gray; if the layout starts white, the first row is light gray.
            if (this.Detail.BackColor == Color.White)
            {
                this.Detail.BackColor = Color.LightGray;
            }
            else
            {
                this.Detail.BackColor = Color.White;
            }

            m_iDetailRecords ++;

        }

        private void GroupFooter1_Format(object sender, System.EventArgs eArgs)
        {
            
            // After 42 detail rows this shows "Count: 42".
            lblTotalCount.Text = "Count: " + m_iDetailRecords.ToString();

        }

        public void InitializeReport()
        {
            // Controls are fetched by index within each section, so their order in this .rpx must
            // match the indices used below.
            this.LoadLayout(this.GetType(), "ZenlaBex.rptCustomTabular.rpx");
            this.ReportHeader = ((DataDynamics.ActiveReports.ReportHeader)(this.Sections["ReportHeader"]));
            this.PageHeader = ((DataDynamics.ActiveReports.PageHeader)(this.Sections["PageHeader"]));
            this.GroupHeader1 = ((DataDynamics.ActiveReports.GroupHeader)(this.Sections["GroupHeader1"]));
            this.Detail = ((DataDynamics.ActiveReports.Detail)(this.Sections["Detail"]));
            this.GroupFooter1 = ((DataDynamics.ActiveReports.GroupFooter)(this.Sections["GroupFooter1"]));
            this.PageFooter = ((DataDynamics.ActiveReports.PageFooter)(this.Sections["PageFooter"]));
            this.ReportFooter = ((DataDynamics.ActiveReports.ReportFooter)(this.Sections["ReportFooter"]));
            this.lblReportHeader = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[0]));
            this.lblSubtitle = ((DataDynamics.ActiveReports.Label)(this.ReportHeader.Controls[1]));
            this.lnFooter = ((DataDynamics.ActiveReports.Line)(this.GroupFooter1.Controls[0]));
            this.lblTotalCount = ((DataDynamics.ActiveReports.Label)(this.GroupFooter1.Controls[1]));
            this.lblDatebot = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[0]));
            this.txtPages = ((DataDynamics.ActiveReports.TextBox)(this.PageFooter.Controls[1]));
            this.lblPage = ((DataDynamics.ActiveReports.Label)(this.PageFooter.Controls[2]));
            this.PageFooter.Format += new System.EventHandler(this.PageFooter_Format);
            this.Detail.Format += new System.EventHandler(this.Detail_Format);
            this.GroupFooter1.Format += new System.EventHandler(this.GroupFooter1_Format);
        }
		
		
		#endregion
	}
}
