/*
 * A Windows Forms grid of the people in a batch, whose columns come from a report template; cell
 * edits are saved to the database, and action buttons hire or fire. Init stores the global context
 * and calls Reset, which defines every data column and, through the helper, the functions that
 * fill each row. Requery then picks column styles for the template's fields, loads data on a
 * worker thread through AsyncQueryDataForPeopleGrid, and adds one row per person, keeping a
 * PersonID-to-row hash that RequeryRowInGrid uses. Save writes the cells collected by the helper
 * in one transaction, and two ID lists in the helper coordinate locking with separately opened
 * person windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using WelleFen;
using PrisaTia;
using WellaRia;
using ObveMex;
using QuaroTo;

namespace ApexPeopleGridCtls {
  public class ctlPeopleGrid:PrisaTia.ctlAxGrid,QuaroTo.IGridLock {
    private System.ComponentModel.Container components=null;
    /// <summary>
    /// Maps PersonID to the DataRow that Requery added for that person, so one row can be refreshed
    /// without reloading the grid.
    /// </summary>
    private System.Collections.Hashtable m_oRowHash=new System.Collections.Hashtable();
    /// <summary>
    /// Set by the first edit after a clean state and cleared by ClearLocks or a fully successful
    /// Requery. MaybeRaiseDirty uses it to raise DirtyRaised once per change from clean to dirty.
    /// </summary>
    public bool Dirty;
    public System.Collections.ArrayList ReportFromGrid;

    public event System.EventHandler DirtyRaised;

    //for locking

    public bool LockRowInGrid(int personID) {
      // Returns false when the grid holds unsaved edits for this person. Otherwise it records that
      // a person window holds the person and returns true.
      bool ret=m_oHelper.PersonIDsLockedByGrid.Contains(personID);
      // A person reopened while its window is open is locked once: the window unlocks once on close.
      if(!ret && !m_oHelper.PersonIDsInGridLockedByPersonForm.Contains(personID)) {
        m_oHelper.PersonIDsInGridLockedByPersonForm.Add(personID);
      }
      return !ret;
    }

    public void UnlockRowInGrid(int personID) {
      // Called when the person window lets go of the person, which allows the grid's hire and fire
      // wizards for that person again.
      m_oHelper.PersonIDsInGridLockedByPersonForm.Remove(personID);
    }

    private void LockPersonForm(int personID) {
      // Marks the person as having unsaved grid edits, which makes LockRowInGrid refuse a person
      // window for them until ClearLocks runs.
      m_oHelper.PersonIDsLockedByGrid.Add(personID);
    }

    public void ClearLocks() {
      // Save2 calls this only after a commit, so edited cells and the grid's lock list are dropped
      // together and no person stays blocked once their edits are saved.
      m_oHelper.EditedCells.Clear();
      m_oHelper.PersonIDsLockedByGrid.Clear();
      Dirty=false;
    }

    private PeopleGridHelper m_oHelper;
    private QuaroTo.Global m_oGlobal;

    public WelleFen.NullableInt PersonID {
      get {
        System.Data.DataRow oRow=CurrentRow;
        WelleFen.NullableInt ret=new NullableInt();
        // Returns an empty NullableInt when there are no columns, no current row, or a first cell
        // that is not an int; ID is set only otherwise.
        if(Columns.Count>0 && (oRow!=null) && (oRow[0] is int)) {
          ret.ID=(int)oRow[0];
        }
        return ret;
      }
    }

    public void RequeryRowInGrid(int personID) {
      // Only persons loaded by the last Requery can be refreshed; any other ID is ignored.
      if(m_oRowHash.ContainsKey(personID)) {
        WellaRia.PersonRow oNewRow;
        using(System.Data.SqlClient.SqlConnection cn=m_oGlobal.OpenConnection()) {
          oNewRow=WellaRia.People.SelectAsRow(cn,personID);
        }
        // A person the query no longer returns leaves the old row as it is.
        if(oNewRow==null)
          return;
        object[] oNewValues=GetColumnValuesFromPersonRow(oNewRow).ToArray();
        System.Data.DataRow oOldRow=(System.Data.DataRow)m_oRowHash[personID];
        // The row is replaced only if it is still in its table and the new value list has the same
        // length as the row.
        if(oOldRow.RowState!=DataRowState.Deleted && oOldRow.RowState!=DataRowState.Detached && oOldRow.ItemArray.Length==oNewValues.Length) {
          oOldRow.ItemArray=oNewValues;
          Bind();
        }
      }
    }
    //end

    public ctlPeopleGrid() {
      InitializeComponent();
      // The helper gets MaybeRaiseDirty as its change callback, so the edits it tracks mark the
      // grid dirty.
      m_oHelper=new PeopleGridHelper(this,new System.EventHandler(MaybeRaiseDirty));
      RowHeaderWidth=160;
      RowHeaderColumnIndex=0;
      Dirty=false;
    }

    private void HireEmployee(int employeeID) {
      // The row is refreshed whatever the dialog's result, unlike FireEmployee, which refreshes
      // only on OK.
      if(InsurePersonIDNotLocked(employeeID)) {
        ObveMex.frmHire frmHire=new ObveMex.frmHire();
        frmHire.ShowDialog(this,m_oGlobal,employeeID);
        RequeryRowInGrid(employeeID);
      }
    }

    public void FireEmployee(int employeeID) {
      if(InsurePersonIDNotLocked(employeeID)) {
        ObveMex.frmFire frmFire=new ObveMex.frmFire();
        frmFire.ShowDialog(this,m_oGlobal,employeeID);
        // Only a confirmed termination refreshes the row. If the dialog chose COBRA, the person
        // opens on the COBRA tab through the delegate passed to Init.
        if(frmFire.DialogResult==DialogResult.OK) {
          RequeryRowInGrid(employeeID);
          if(frmFire.COBRA) {
            m_oHelper.fnOpenPersonGotoTab(employeeID,WellaRia.PersonTabEnum.COBRA);
          }
        }
      }
    }

    private bool InsurePersonIDNotLocked(int personID) {
      // Both lock lists are searched linearly, since IDs are added to them in any order.
      bool ret=m_oHelper.PersonIDsInGridLockedByPersonForm.Contains(personID);
      // Returns true when the wizard may run. A person window holding the person blocks with a
      // warning. Unsaved grid edits block unless the user chooses to save; Save clears the grid's
      // locks, so the wizard then proceeds.
      if(ret) {
        StandardMsgs.Warn(this,PeopleGridHelper.LockedWarning,"Close Person");
      }
      if(!ret) {
        ret=m_oHelper.PersonIDsLockedByGrid.Contains(personID);
        if(ret) {
          System.Windows.Forms.DialogResult result=StandardMsgs.Ask(this,"You cannot run the wizard until you save your changes. Do you want to save changes now?","Save Changes?");
          if(result==System.Windows.Forms.DialogResult.Yes) {
            Save();
            ret=false;
          }
        }
      }
      return !ret;
    }

    private AsyncQueryDataForPeopleGrid ListAsRows(int batchID) {
      AsyncQueryDataForPeopleGrid oAsync=new AsyncQueryDataForPeopleGrid(m_oGlobal.ConnectionString,batchID);
      // The data loads on a new thread so the UI stays responsive; the only thing this method
      // shares with that thread is the oAsync object.
      System.Threading.Thread oThread=new System.Threading.Thread(new System.Threading.ThreadStart(oAsync.Work));
      oThread.Start();
      // A load that finishes within 750 ms shows no busy window; a slower one shows frmBusyMessage
      // with the thread and an unlimited timeout.
      bool ok=oThread.Join(TimeSpan.FromMilliseconds(750.0));
      if(!ok) {
        frmBusyMessage frmBusyMessage=new frmBusyMessage();
        frmBusyMessage.ShowDialog(WelleFen.WindowUtilities.GetMDIParent(ParentForm),oThread,"Building Grid...",TimeSpan.MaxValue);
      }
      // A worker failure is reported through the application's thread-exception handler, and the
      // method returns null, which Requery treats as nothing to load.
      System.Exception oException=oAsync.Exception;
      if(oException!=null) {
        Application.OnThreadException(oException);
        oAsync=null;
      }
      return oAsync;
    }

    public void Init(QuaroTo.Global global,QuaroTo.IntPersonTabDelegate fnOpenPersonGotoTab) {
      // Init must run before Requery, RequeryRowInGrid or Save, which all use m_oGlobal.
      m_oGlobal=global;
      m_oHelper.Init(global,fnOpenPersonGotoTab);
      AlternatingBackColor=System.Drawing.Color.BlanchedAlmond;
      AllowDelete=false;
      AllowNew=false;
      Reset();
    }

    public void Reset() {
      // Three fixed columns come first: the display name, the PersonID used by the open button,
      // and a ButtonCell2 for the hire and fire buttons. GetColumnValuesFromPersonRow fills them
      // in this same order.
      Columns.Clear();
      ColumnStyles.Clear();
      Columns.Add("Person");
      Columns.Add("PersonID",typeof(System.Int32));
      Columns.Add("PersonID2",typeof(ButtonCell2));
      //clear
      m_oHelper.ColumnStyleHashedByPeopleField.Clear();
      m_oHelper.ColumnStyleHashedByCustomField.Clear();
      m_oHelper.FunctionsToAddColumns.Clear();
      //add in some order
      m_oHelper.AddColumnButNotStyleToDataGrid_Title();
      m_oHelper.AddColumnButNotStyleToDataGrid_FirstName();
      m_oHelper.AddColumnButNotStyleToDataGrid_MiddleName();
      m_oHelper.AddColumnButNotStyleToDataGrid_LastName();
      m_oHelper.AddColumnButNotStyleToDataGrid_Suffix();
      m_oHelper.AddColumnButNotStyleToDataGrid_Credentials();
      m_oHelper.AddColumnButNotStyleToDataGrid_PayGrade();
      m_oHelper.AddColumnButNotStyleToDataGrid_PayStep();
      m_oHelper.AddColumnButNotStyleToDataGrid_DOH();

      m_oHelper.AddColumnButNotStyleToDataGrid_Sex();

      m_oHelper.AddColumnButNotStyleToDataGrid_WorkEmail();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkPhone();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkPhoneExtension();
      m_oHelper.AddColumnButNotStyleToDataGrid_ExtendedWorkPhone();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkPhoneNote();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkFax();
      m_oHelper.AddColumnButNotStyleToDataGrid_TollFreePhone();
      m_oHelper.AddColumnButNotStyleToDataGrid_MobilePhone();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomeOfficePhone();
      m_oHelper.AddColumnButNotStyleToDataGrid_Pager();
      m_oHelper.AddColumnButNotStyleToDataGrid_Note();
      m_oHelper.AddColumnButNotStyleToDataGrid_ExtendedWorkAddress();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkAddress();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkAddress2();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkCity();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkState();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkZip();
      m_oHelper.AddColumnButNotStyleToDataGrid_WorkCountry();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomeEmail();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomePhone();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomeFax();
      m_oHelper.AddColumnButNotStyleToDataGrid_ExtendedHomeAddress();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomeAddress();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomeAddress2();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomeCity();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomeState();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomeZip();
      m_oHelper.AddColumnButNotStyleToDataGrid_HomeCountry();

      m_oHelper.AddColumnButNotStyleToDataGrid_Race();

      m_oHelper.AddColumnButNotStyleToDataGrid_EmployeeNumber();
      m_oHelper.AddColumnButNotStyleToDataGrid_SSN();
      m_oHelper.AddColumnButNotStyleToDataGrid_DOB();
      m_oHelper.AddColumnButNotStyleToDataGrid_DriverLicense();
      m_oHelper.AddColumnButNotStyleToDataGrid_DriverLicenseExpires();
      m_oHelper.AddColumnButNotStyleToDataGrid_DriverInsuranceExpires();
      m_oHelper.AddColumnButNotStyleToDataGrid_Spouse();
      m_oHelper.AddColumnButNotStyleToDataGrid_Children();

      m_oHelper.AddColumnButNotStyleToDataGrid_MaritalStatus();

      m_oHelper.AddColumnButNotStyleToDataGrid_Smoker();
      m_oHelper.AddColumnButNotStyleToDataGrid_Disabled();

      m_oHelper.AddColumnButNotStyleToDataGrid_I9Status();

      m_oHelper.AddColumnButNotStyleToDataGrid_RenewI9Status();
      m_oHelper.AddColumnButNotStyleToDataGrid_CountryOfCitizenship();
      m_oHelper.AddColumnButNotStyleToDataGrid_Visa();
      m_oHelper.AddColumnButNotStyleToDataGrid_VisaExpires();
      m_oHelper.AddColumnButNotStyleToDataGrid_Passport();
      m_oHelper.AddColumnButNotStyleToDataGrid_PassportExpires();

      m_oHelper.AddColumnButNotStyleToDataGrid_Shift();

      m_oHelper.AddColumnButNotStyleToDataGrid_Manager();

      m_oHelper.AddColumnButNotStyleToDataGrid_Division();
      m_oHelper.AddColumnButNotStyleToDataGrid_Location();
      m_oHelper.AddColumnButNotStyleToDataGrid_Department();
      m_oHelper.AddColumnButNotStyleToDataGrid_CurrentPosition();
      m_oHelper.AddColumnButNotStyleToDataGrid_SeniorityBegins();
      m_oHelper.AddColumnButNotStyleToDataGrid_Terminated();
      m_oHelper.AddColumnButNotStyleToDataGrid_Account();
      m_oHelper.AddColumnButNotStyleToDataGrid_NextPerformanceReview();
      m_oHelper.AddColumnButNotStyleToDataGrid_LastPerformanceReview();
      m_oHelper.AddColumnButNotStyleToDataGrid_AnnualizedPay();
      m_oHelper.AddColumnButNotStyleToDataGrid_EmploymentStatus();
      m_oHelper.AddColumnButNotStyleToDataGrid_PositionStatus();
      m_oHelper.AddColumnButNotStyleToDataGrid_HourlyPay();
      m_oHelper.AddColumnButNotStyleToDataGrid_SuccessorsNames();
      m_oHelper.AddColumnButNotStyleToDataGrid_SuccessorsInitials();
      m_oHelper.AddColumnButNotStyleToDataGrid_SucceedsNames();
      m_oHelper.AddColumnButNotStyleToDataGrid_SucceedsInitials();

      m_oHelper.AddColumnButNotStyleToDataGrid_Active();

      m_oHelper.AddColumnButNotStyleToDataGrid_FITExemptions();
      m_oHelper.AddColumnButNotStyleToDataGrid_InOutStatus();
      m_oHelper.AddColumnButNotStyleToDataGrid_InOutComment();
      m_oHelper.AddColumnButNotStyleToDataGrid_InOutLastReturn();
      m_oHelper.AddColumnButNotStyleToDataGrid_InOutLastUpdated();
      m_oHelper.AddColumnButNotStyleToDataGrid_PIDCardNumber();
      m_oHelper.AddColumnsButNotStyleToDataGrid_CustomFields();
    }

    private void OpenPersonalTabForPerson(int personID) {
      m_oHelper.fnOpenPersonGotoTab(personID,WellaRia.PersonTabEnum.Personal);
    }

    private void OpenPersonalContactTabForPerson(int personID) {
      m_oHelper.fnOpenPersonGotoTab(personID,WellaRia.PersonTabEnum.Personal);
    }

    private void OpenGeneralTabForPerson(int personID) {
      // This is the target of the open button column built in Requery.
      m_oHelper.fnOpenPersonGotoTab(personID,WellaRia.PersonTabEnum.General);
    }

    private void OpenLeaveTabForPerson(int personID) {
      m_oHelper.fnOpenPersonGotoTab(personID,WellaRia.PersonTabEnum.Leave);
    }

    public bool Requery(WellaRia.ReportTemplateField[] fields,WellaRia.ReportTemplateField sortBy,int batchID,bool showActionColumn) {
      bool ret=true;
      SuspendLayout();
      try {
        // Styles are rebuilt from scratch on each call: first the open button, then the optional
        // hire and fire column, then one style per template field in template order.
        ColumnStyles.Clear();
        Unbind();

        PrisaTia.DataGridButtonColumnStyle2 osButton=new PrisaTia.DataGridButtonColumnStyle2("PersonID",StandardImages.OpenButtonUp,StandardImages.OpenButtonDn,new IntDelegate(OpenGeneralTabForPerson));
        ColumnStyles.Add(osButton);

        if(showActionColumn) {
          DataGridButtonColumnStyle4 osButton2=new DataGridButtonColumnStyle4("PersonID2",new IntDelegate(HireEmployee),new IntDelegate(FireEmployee));
          ColumnStyles.Add(osButton2);
        }

        foreach(WellaRia.ReportTemplateField oField in fields) {
          if(oField.TypeID==ReportTemplateFieldTypeEnum.PeopleField) {
            WellaRia.PeopleFieldEnum ePeopleField=(WellaRia.PeopleFieldEnum)oField.FieldID;
            // A template field that has no style in the helper's hash is skipped, for people
            // fields and custom fields alike.
            if(m_oHelper.ColumnStyleHashedByPeopleField.Contains(ePeopleField)) {
              System.Windows.Forms.DataGridColumnStyle osColumnStyle=(System.Windows.Forms.DataGridColumnStyle)m_oHelper.ColumnStyleHashedByPeopleField[ePeopleField];
              ColumnStyles.Add(osColumnStyle);
            }
          } else if(oField.TypeID==ReportTemplateFieldTypeEnum.CustomField) {
            if(m_oHelper.ColumnStyleHashedByCustomField.Contains(oField.FieldID)) {
              System.Windows.Forms.DataGridColumnStyle osColumnStyle=(System.Windows.Forms.DataGridColumnStyle)m_oHelper.ColumnStyleHashedByCustomField[oField.FieldID];
              ColumnStyles.Add(osColumnStyle);
            }
          }
        }

        AsyncQueryDataForPeopleGrid osAsync=ListAsRows(batchID);
        if(osAsync!=null) {
          // The row hash is reset only when the load succeeded, so a failed load keeps the
          // previous mapping.
          m_oRowHash.Clear();

          // The helper receives the loaded data before any row is built.
          m_oHelper.RequeryStyles(osAsync);

          ArrayList valuesArray=new ArrayList();
          foreach(WellaRia.PersonRow oRow in osAsync.Rows) {
            // GetColumnValuesFromPersonRow returns the helper's shared list, so the values are
            // copied with ToArray before the next row reuses it. Clearing here empties that same
            // shared list.
            valuesArray.Clear();
            valuesArray=GetColumnValuesFromPersonRow(oRow);
            object[] values=valuesArray.ToArray();
            // A value count that does not match the columns stops loading and makes Requery return
            // false. Rows added before that stay, and Dirty is left unchanged.
            if(values.Length!=Columns.Count) {
              ret=false;
              break;
            }
            System.Data.DataRow oNewRow=Rows.Add(values);
            // Hashtable.Add throws on a repeated key, so each PersonID must appear only once in
            // the result.
            m_oRowHash.Add(oRow.PersonID,oNewRow);
          }
          Bind();
        }
        AllowSorting=true;
      } finally {
        ResumeLayout();
      }
      if(ret) {
        Dirty=false;
      }
      return ret;
    }

    private System.Collections.ArrayList GetColumnValuesFromPersonRow(WellaRia.PersonRow oRow) {
      // Builds one row's values in the helper's reusable Row object. CurrentPersonRow tells each
      // column function which person to read, and the same ColumnValues list is returned on every
      // call.
      m_oHelper.Row.ColumnValues.Clear();
      m_oHelper.Row.CurrentPersonRow=oRow;
      m_oHelper.Row.ColumnValues.Add(oRow.ListAs);
      m_oHelper.Row.ColumnValues.Add(oRow.PersonID);

      ButtonCell2 osButton2=new ButtonCell2();
      //check permission
      if((oRow.OrgPermissionMask&ReadWriteCreateDeleteEnum.Read)!=0) {
        if(oRow.Terminated) {
          osButton2.Buttons=CellButtonsEnum.Hire;
        } else {
          osButton2.Buttons=CellButtonsEnum.Other;
        }
      } else {
        osButton2.Buttons=CellButtonsEnum.None;
      }
      osButton2.EmployeeID=oRow.PersonID;

      m_oHelper.Row.ColumnValues.Add(osButton2);

      foreach(WelleFen.VoidDelegate dFunction in m_oHelper.FunctionsToAddColumns) {
        // Each function appends its column's value for CurrentPersonRow, in the order Reset
        // registered them.
        dFunction();
      }

      return m_oHelper.Row.ColumnValues;
    }

    public void Save() {
      using(PrisaTia.frmBusyMessage frmBusyMessage=new PrisaTia.frmBusyMessage()) {
        // The busy window runs Save2; InsurePersonIDNotLocked also calls this public method.
        frmBusyMessage.ShowDialog(this,new WelleFen.VoidDelegate(this.Save2),"Saving...");
      }
    }

    private void Save2() {
      using(System.Data.SqlClient.SqlConnection cn=m_oGlobal.OpenConnection()) {
        // All edited cells are written in one transaction. On any failure it is rolled back,
        // errors from the rollback itself are ignored, and the original exception is rethrown, so
        // ClearLocks is reached only after a commit and the edits stay pending.
        System.Data.SqlClient.SqlTransaction oTransaction=cn.BeginTransaction();
        try {
          Save(oTransaction);
          oTransaction.Commit();
        } catch {
          try {
            oTransaction.Rollback();
          } catch {}
          throw;
        }
      }
      ClearLocks();
    }

    private void Save(System.Data.SqlClient.SqlTransaction oTransaction) {
      // Applies the cell currently being edited before EditedCells is read.
      EndCurrentEdit();
      foreach(WelleFen.PossibleReadOnlyCell oCell in m_oHelper.EditedCells) {
        //special columns:
        if(oCell.ColumnID==(int)WellaRia.PeopleFieldEnum.InOutComment) {
          string str=oCell.CastedValue.ToString();
          int x=str.IndexOf('x'); //15x234 and 15x 234
          string tExtension;
          string tPhone;
          if(x>=0) {
            tExtension=str.Substring(0,x).Trim();
            tPhone=oCell.CastedValue.ToString().Substring(x+1).Trim();
          } else {
            tExtension=str;
            tPhone="";
          }
          WellaRia.People.PersonUpdateField(oTransaction,oCell.RowID,WellaRia.PeopleFieldEnum.WorkPhoneExtension,tExtension);
          WellaRia.People.PersonUpdateField(oTransaction,oCell.RowID,WellaRia.PeopleFieldEnum.InOutComment,tPhone);
        } else {
          // Every other cell is written to the field whose enum value equals its ColumnID.
          WellaRia.People.PersonUpdateField(oTransaction,oCell.RowID,(WellaRia.PeopleFieldEnum)oCell.ColumnID,oCell.CastedValue);
        }
      }
    }

    private void MaybeRaiseDirty(object sender,System.Data.DataRowChangeEventArgs e) {
      MaybeRaiseDirty();
    }

    private void MaybeRaiseDirty(object sender,System.EventArgs e) {
      MaybeRaiseDirty();
    }

    private void MaybeRaiseDirty() {
      // DirtyRaised fires only on the change from clean to dirty; later edits do nothing until
      // Dirty is cleared.
      if(!Dirty) {
        if(DirtyRaised!=null) {
          DirtyRaised(this,new System.EventArgs());
        }
        Dirty=true;
      }
    }

    protected override void Dispose(bool disposing) {
      if(disposing) {
        if(m_oHelper!=null) {
          m_oHelper.Dispose();
        }
        if(components!=null) {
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
      SuspendLayout();
      Caption="";
      Name="ctlPeopleGrid";
      ResumeLayout(false);
    }

    #endregion
  }

  /// <summary>
  /// This is the value held in the PersonID2 column: the person that the hire or fire action
  /// applies to, and which buttons its cell shows.
  /// </summary>
  public class ButtonCell2 {
    public int EmployeeID;
    public CellButtonsEnum Buttons;
  }
}
