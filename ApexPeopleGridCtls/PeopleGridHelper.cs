/*
 * Sets up the columns of a people grid: each add method builds a style of the field's kind, mostly
 * headed by a label from the global table, stores it by field key, hands it the shared lock lists
 * and, for most columns, the edit list, has the grid control add its DataColumn, and queues a
 * matching PeopleGridRow routine. The constructor measures the font for button heights, and Init
 * must supply labels, global settings and the tab-opening callback before any add method runs. The
 * order in which the add methods are called becomes the order of FunctionsToAddColumns.
 * RequeryStyles later loads the combo choices, and custom fields come from the database as a
 * variable number of button columns.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using QuaroTo;
using WellaRia;
using WelleFen;
using PrisaTia;
using SelriVel;
using GarriTia;
using ObveMex;

namespace ApexPeopleGridCtls
{
    /// <summary>
    /// Builds the grid's column styles one field at a time. Each AddColumnButNotStyleToDataGrid_
    /// method creates the style, registers it by field, wires row locking, adds the backing
    /// DataColumn without attaching the style, and queues the matching PeopleGridRow routine in
    /// FunctionsToAddColumns. Init must run before any of them, because the labels, the connection
    /// and the currency all come from the Global passed there.
    /// </summary>
    public class PeopleGridHelper: IDisposable
    {
        #region Properties

        /// <summary>
        /// Every add method hands its style to this control and keeps the DataColumn it returns,
        /// and the constructor reads its DataGrid font. Once Dispose has set it to null, any add
        /// method throws at AddColumnButNotStyle. By then the style has already been created,
        /// hashed and given its lists, and no row routine has been queued.
        /// </summary>
        private PrisaTia.ctlAxGrid m_oControl;
        /// <summary>
        /// The same text is handed to every column's EnableCells, so all locked cells show one
        /// message.
        /// </summary>
        public static string LockedWarning
        {
            get
            {
                // A string literal, so every call returns the same interned instance. Changing the
                // wording here affects only columns built afterwards, because each EnableCells
                // call was given the string as it stood at that moment.
                return "You cannot change this row because the person is open. Close the person and try again.";
            }
        }

        /// <summary>
        /// Passed as the null text of most columns. Date, checkbox and person columns pass true
        /// instead.
        /// </summary>
        public static string NullTextForNoPermission
        {
            get
            {
                // Every text, combo, phone, numeric and button column, custom ones included,
                // passes this same literal as the last argument of AddColumnButNotStyle.
                return "<No Permission>";
            }
        }

        #endregion Properties 

        #region Field Members

        /// <summary>
        /// Set by Init and read later by the pay headers for CompanySettings.Currency, by the
        /// custom-field query for OpenConnection, and by the manager picker's Init. It stays null
        /// until Init runs, so each of those three paths throws if used earlier.
        /// </summary>
        private QuaroTo.Global m_oGlobal;
        /// <summary>
        /// Keys are PeopleFieldEnum values. A key with no entry yields null, and the string cast
        /// passes that null through as the header instead of throwing.
        /// </summary>
        private Hashtable m_oLabelsHash;
        /// <summary>
        /// Keyed by PeopleFieldEnum. Calling an add method a second time overwrites the entry here,
        /// but it still adds a second DataColumn and queues a second row delegate.
        /// </summary>
        public Hashtable ColumnStyleHashedByPeopleField = new Hashtable();
        /// <summary>
        /// Keyed by the custom field's FieldID. If two custom fields share a FieldID, the later
        /// style replaces the earlier one here, while both stay in StylesCustomFieldArray.
        /// </summary>
        public Hashtable ColumnStyleHashedByCustomField = new Hashtable();
        /// <summary>
        /// These lists are shared by reference with every style through EnableCells and
        /// AddToListOnChange. Replacing a list object after the columns are built would leave the
        /// styles holding the old one, so clear the lists instead of reassigning them.
        /// </summary>
        public ArrayList PersonIDsInGridLockedByPersonForm = new ArrayList(),
            EditedCells = new ArrayList(),
            PersonIDsLockedByGrid = new ArrayList();
        /// <summary>
        /// The queued delegates run in the order the columns were added. They have to line up with
        /// the DataColumns added here, so each add method must queue exactly one delegate.
        /// </summary>
        public ArrayList FunctionsToAddColumns = new ArrayList();
        /// <summary>
        /// Each queued delegate is bound to the PeopleGridRow held here at the moment its add
        /// method runs. Assigning a new PeopleGridRow afterwards leaves the earlier delegates
        /// pointing at the old instance, so replace it only before the first add method.
        /// </summary>
        public PeopleGridRow Row = new PeopleGridRow();

        #endregion Field Members 

        /// <summary>
        /// A function to open a PersonForm and go to a tab
        /// </summary>
        public QuaroTo.IntPersonTabDelegate fnOpenPersonGotoTab;

        /// <summary>
        /// Handed to the text, combo, phone and numeric styles through EnableCells, and attached to
        /// BeganEdit on the date, checkbox and person styles. Set it before adding columns, because
        /// each style takes the value it has at that moment.
        /// </summary>
        public EventHandler EventHandler;

        /// <summary>
        /// Measures the height of one "X" in the grid font once. Button columns use this as their
        /// preferred height, and the four-line address buttons use four times it.
        /// </summary>
        public PeopleGridHelper(PrisaTia.ctlAxGrid control, EventHandler handler)
        {
            // The control must not be null: the measurement below calls CreateGraphics on it and
            // reads its DataGrid font, so a null control throws inside the constructor.
            m_oControl = control;
            EventHandler = handler;
            // The using block disposes the Graphics right after the measurement, so no device
            // context stays open for the life of the helper.
            using (Graphics graphics = control.CreateGraphics())
            {
                // MeasureString returns a floating size and ToSize truncates it, so a measured
                // height of 15.8 becomes 15. The value comes from the control's Graphics and font
                // as they are when the constructor runs.
                m_iXHeight = graphics.MeasureString("X", control.DataGrid.Font).ToSize().Height;
            }
        }

        /// <summary>
        /// Only drops the grid reference. The styles, the lists and the handlers attached to
        /// BeganEdit stay in place.
        /// </summary>
        public void Dispose()
        {
            // Calling it again only assigns null once more. RequeryStyles never touches the
            // control, so it keeps working after Dispose, while every add method does not.
            m_oControl = null;
        }

        /// <summary>
        /// Must run before any add method. m_oLabelsHash is indexed in every one of them, so
        /// calling them before Init fails on the null table.
        /// </summary>
        public void Init(QuaroTo.Global global, QuaroTo.IntPersonTabDelegate fnOpenPersonGotoTab)
        {
            // The private Open...TabForPerson wrappers read this field when a button is clicked
            // rather than capturing it, so calling Init again redirects clicks on columns that
            // were already built.
            this.fnOpenPersonGotoTab = fnOpenPersonGotoTab;
            // If global is null this line throws. The delegate field above is already set by then,
            // while the label table and m_oGlobal keep their previous values.
            this.m_oLabelsHash = global.LabelHash;
            // Calling Init again swaps the label table and global only for add methods that run
            // later. Headers, currency suffixes and the manager picker of existing columns were
            // taken when those columns were added.
            this.m_oGlobal = global;
        }

        /// <summary>
        /// Reloads the dropdown lists after fresh lookup data arrives. Each style is null unless
        /// its column was added, so columns that were never shown are skipped.
        /// </summary>
        public void RequeryStyles(AsyncQueryDataForPeopleGrid data)
        {
            // Each block checks only whether that style field was ever assigned, and data is read
            // only inside a block. When none of these nine combo styles exists, a null data
            // returns without error; otherwise a null data throws at the first existing style.
            if (StyleTitle != null)
            {
                // The list is cleared first so that a second requery replaces the items instead of
                // adding duplicates.
                StyleTitle.Clear();
                StyleTitle.AddItems(data.Titles);
            }
            // The blocks do not depend on each other. If one AddItems call throws, the styles
            // before it are already reloaded and the styles after it keep their old items.
            if (StyleDepartment != null)
            {
                StyleDepartment.Clear();
                StyleDepartment.AddItems(data.Departments);
            }
            if (StyleDivision != null)
            {
                StyleDivision.Clear();
                StyleDivision.AddItems(data.Divisions);
            }
            if (StyleLocation != null)
            {
                StyleLocation.Clear();
                StyleLocation.AddItems(data.Locations);
            }
            if (StyleShift != null)
            {
                StyleShift.Clear();
                StyleShift.AddItems(data.Shifts);
            }
            // InOutStatus is filled from data.InOutStatuses. StyleSex has no block here, so its
            // two fixed items survive every requery.
            if (StyleInOutStatus != null)
            {
                StyleInOutStatus.Clear();
                StyleInOutStatus.AddItems(data.InOutStatuses);
            }
            if (StyleRace != null)
            {
                StyleRace.Clear();
                StyleRace.AddItems(data.Races);
            }
            if (StyleMaritalStatus != null)
            {
                StyleMaritalStatus.Clear();
                StyleMaritalStatus.AddItems(data.MaritalStatuses);
            }
            // Only the I9Status combo is reloaded. The RenewI9Status column is a date style and
            // has no list.
            if (StyleI9Status != null)
            {
                StyleI9Status.Clear();
                StyleI9Status.AddItems(data.I9Statuses);
            }
        }

        /// <summary>
        /// These wrappers adapt the shared tab-opening delegate to the single-int IntDelegate of
        /// the button columns. They call fnOpenPersonGotoTab directly, so a button click before
        /// Init supplies it will fail.
        /// </summary>
        private void OpenContactTabForPerson(int personID)
        {
            // Each wrapper fixes the tab and passes the clicked person's ID through unchanged.
            // Nothing checks the ID, so a zero or negative value reaches fnOpenPersonGotoTab as it
            // is. The two extended address buttons use this Contact wrapper.
            this.fnOpenPersonGotoTab(personID, PersonTabEnum.Contact);
        }
        private void OpenGeneralTabForPerson(int personID)
        {
            // Only the button keyed PeopleFieldEnum.SuccessorsInitials uses the General tab.
            this.fnOpenPersonGotoTab(personID, PersonTabEnum.General);
        }
        private void OpenEmploymentTabForPerson(int personID)
        {
            // Goes to PersonTabEnum.Compensation. The position, annualized pay, employment status,
            // position status, hourly pay, pay step, pay grade and DOH buttons all use it.
            this.fnOpenPersonGotoTab(personID, PersonTabEnum.Compensation);
        }
        private void OpenOtherTabForPerson(int personID)
        {
            // Only the custom-field buttons built in AddColumnsButNotStyleToDataGrid_CustomFields
            // use the Other tab.
            this.fnOpenPersonGotoTab(personID, PersonTabEnum.Other);
        }
        private void OpenPerformanceTabForPerson(int personID)
        {
            // Used by the buttons keyed Successors, Successees, SuccesseesInitials and LastReview.
            this.fnOpenPersonGotoTab(personID, PersonTabEnum.Performance);
        }

        #region Column Styles

        /// <summary>
        /// Set once in the constructor. Button heights copy its value when their column is added,
        /// so a later font change does not resize them.
        /// </summary>
        int m_iXHeight;

        /// <summary>
        /// Each style and column field pair stays null until its add method runs, so code reading
        /// these public fields has to expect null for a column that was not chosen.
        /// </summary>
        public DataGridTextBoxColumnStyle StyleFirstName;
        public DataColumn ColumnFirstName;
        /// <summary>
        /// Template for the plain text columns below. Text, combo, phone and numeric styles get the
        /// edit list and handler through the five-argument EnableCells, instead of setting
        /// AddToListOnChange or BeganEdit separately.
        /// </summary>
        public void AddColumnButNotStyleToDataGrid_FirstName()
        {
            // A label missing from the table turns into a null header without error. A value under
            // this key that is not a string makes the cast throw InvalidCastException before
            // anything is registered.
            StyleFirstName = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.FirstName]);
            // The style is hashed before the control sees it. If EnableCells or
            // AddColumnButNotStyle throws, the hash already holds a style that has no DataColumn,
            // and no row routine is queued.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.FirstName] = StyleFirstName;
            // The three lists are passed as the helper's own ArrayList objects. The handler is
            // whatever EventHandler holds at this call, which may be null.
            StyleFirstName.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            // The returned DataColumn is kept in a field so that the row code can address this
            // column directly.
            ColumnFirstName = m_oControl.AddColumnButNotStyle(StyleFirstName,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // Queued at the end so the row routine is only registered once the column it writes to
            // exists.
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_FirstName));
        }

        public DataGridTextBoxColumnStyle StyleMiddleName;
        public DataColumn ColumnMiddleName;
        public void AddColumnButNotStyleToDataGrid_MiddleName()
        {
            // Follows FirstName step for step. The enum key, the two fields and the row routine
            // are the only parts that change, and all four must name the same field.
            StyleMiddleName = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.MiddleName]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.MiddleName] = StyleMiddleName;
            StyleMiddleName.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnMiddleName = m_oControl.AddColumnButNotStyle(StyleMiddleName,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_MiddleName));
        }

        public DataGridTextBoxColumnStyle StyleLastName;
        public DataColumn ColumnLastName;
        public void AddColumnButNotStyleToDataGrid_LastName()
        {
            StyleLastName = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.LastName]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.LastName] = StyleLastName;
            StyleLastName.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            // On a second call this field is overwritten with the new DataColumn, so it only
            // refers to the latest one, while both row delegates stay queued.
            ColumnLastName = m_oControl.AddColumnButNotStyle(StyleLastName,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_LastName));
        }

        public DataGridTextBoxColumnStyle StyleSuffix;
        public DataColumn ColumnSuffix;
        public void AddColumnButNotStyleToDataGrid_Suffix()
        {
            StyleSuffix = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Suffix]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Suffix] = StyleSuffix;
            StyleSuffix.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnSuffix = m_oControl.AddColumnButNotStyle(StyleSuffix,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // The delegate is made from the current Row. AddColumn_Suffix has to take no arguments
            // and return void to fit VoidDelegate, or this line does not compile.
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Suffix));
        }

        public DataGridTextBoxColumnStyle StyleCredentials;
        public DataColumn ColumnCredentials;
        public void AddColumnButNotStyleToDataGrid_Credentials()
        {
            // The header is whatever text the table holds under Credentials at this call. Changing
            // that entry later does not reach a column that has already been built.
            StyleCredentials = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Credentials]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Credentials] = StyleCredentials;
            StyleCredentials.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnCredentials = m_oControl.AddColumnButNotStyle(StyleCredentials,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Credentials));
        }

        public DataGridTextBoxColumnStyle StyleWorkEmail;
        public DataColumn ColumnWorkEmail;
        public void AddColumnButNotStyleToDataGrid_WorkEmail()
        {
            StyleWorkEmail = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkEmail]);
            // Hashtable keys here are boxed enum values compared by value, so any later lookup
            // with PeopleFieldEnum.WorkEmail finds this style.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkEmail] = StyleWorkEmail;
            StyleWorkEmail.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkEmail = m_oControl.AddColumnButNotStyle(StyleWorkEmail,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkEmail));
        }

        public DataGridTextBoxColumnStyle StyleWorkPhone;
        public DataColumn ColumnWorkPhone;
        /// <summary>
        /// This is a plain text column. The combined phone-and-extension column is built by
        /// AddColumnButNotStyleToDataGrid_ExtendedWorkPhone with its own style type and key.
        /// </summary>
        public void AddColumnButNotStyleToDataGrid_WorkPhone()
        {
            StyleWorkPhone = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkPhone]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkPhone] = StyleWorkPhone;
            StyleWorkPhone.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkPhone = m_oControl.AddColumnButNotStyle(StyleWorkPhone,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkPhone));
        }

        public DataGridTextBoxColumnStyle StyleWorkPhoneExtension;
        public DataColumn ColumnWorkPhoneExtension;
        public void AddColumnButNotStyleToDataGrid_WorkPhoneExtension()
        {
            StyleWorkPhoneExtension = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkPhoneExtension]);
            // The extension has its own key, DataColumn and row routine, so either this column or
            // WorkPhone can be added without the other.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkPhoneExtension] = StyleWorkPhoneExtension;
            StyleWorkPhoneExtension.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkPhoneExtension = m_oControl.AddColumnButNotStyle(StyleWorkPhoneExtension,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkPhoneExtension));
        }
        public DataGridTextBoxColumnStyle StyleWorkPhoneNote;
        public DataColumn ColumnWorkPhoneNote;
        public void AddColumnButNotStyleToDataGrid_WorkPhoneNote()
        {
            // Calling this before or after the WorkPhone method only changes where its delegate
            // falls in FunctionsToAddColumns. The list grows by one entry per call.
            StyleWorkPhoneNote = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkPhoneNote]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkPhoneNote] = StyleWorkPhoneNote;
            StyleWorkPhoneNote.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkPhoneNote = m_oControl.AddColumnButNotStyle(StyleWorkPhoneNote,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkPhoneNote));
        }

        public DataGridTextBoxColumnStyle StyleWorkFax;
        public DataColumn ColumnWorkFax;
        public void AddColumnButNotStyleToDataGrid_WorkFax()
        {
            StyleWorkFax = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkFax]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkFax] = StyleWorkFax;
            StyleWorkFax.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            // Every column in this helper passes typeof(PossibleReadOnlyCell) as its cell type, so
            // text, button, date, combo and custom columns share one cell class.
            ColumnWorkFax = m_oControl.AddColumnButNotStyle(StyleWorkFax,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkFax));
        }

        public DataGridTextBoxColumnStyle StyleTollFreePhone;
        public DataColumn ColumnTollFreePhone;
        public void AddColumnButNotStyleToDataGrid_TollFreePhone()
        {
            StyleTollFreePhone = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.TollFreePhone]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.TollFreePhone] = StyleTollFreePhone;
            // These are the same list objects every other column receives, so clearing one of them
            // clears it for all columns at once.
            StyleTollFreePhone.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnTollFreePhone = m_oControl.AddColumnButNotStyle(StyleTollFreePhone,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_TollFreePhone));
        }

        public DataGridTextBoxColumnStyle StyleMobilePhone;
        /// <summary>
        /// ColumnMobilePhone stays null unless this method has run.
        /// </summary>
        public DataColumn ColumnMobilePhone;
        public void AddColumnButNotStyleToDataGrid_MobilePhone()
        {
            StyleMobilePhone = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.MobilePhone]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.MobilePhone] = StyleMobilePhone;
            StyleMobilePhone.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnMobilePhone = m_oControl.AddColumnButNotStyle(StyleMobilePhone,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_MobilePhone));
        }

        public DataGridTextBoxColumnStyle StyleHomeOfficePhone;
        public DataColumn ColumnHomeOfficePhone;
        public void AddColumnButNotStyleToDataGrid_HomeOfficePhone()
        {
            StyleHomeOfficePhone = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomeOfficePhone]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomeOfficePhone] = StyleHomeOfficePhone;
            // After Dispose this method gets through the label, hash and EnableCells steps and
            // then throws on the null control at AddColumnButNotStyle.
            StyleHomeOfficePhone.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomeOfficePhone = m_oControl.AddColumnButNotStyle(StyleHomeOfficePhone,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomeOfficePhone));
        }

        public DataGridTextBoxColumnStyle StylePager;
        public DataColumn ColumnPager;
        public void AddColumnButNotStyleToDataGrid_Pager()
        {
            StylePager = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Pager]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Pager] = StylePager;
            // PersonIDsInGridLockedByPersonForm comes first and PersonIDsLockedByGrid second.
            // Every EnableCells call in this class keeps that order, and both are ArrayLists, so
            // swapping them would still compile.
            StylePager.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnPager = m_oControl.AddColumnButNotStyle(StylePager,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Pager));
        }

        public DataGridTextBoxColumnStyle StyleNote;
        public DataColumn ColumnNote;
        public void AddColumnButNotStyleToDataGrid_Note()
        {
            StyleNote = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Note]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Note] = StyleNote;
            StyleNote.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            // NullTextForNoPermission is a static property, read afresh on each call, and it
            // returns the same literal each time.
            ColumnNote = m_oControl.AddColumnButNotStyle(StyleNote,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Note));
        }


        public DataGridTextBoxColumnStyle StyleWorkAddress;
        public DataColumn ColumnWorkAddress;
        public void AddColumnButNotStyleToDataGrid_WorkAddress()
        {
            // A one-line text column. The multi-line work address is the ExtendedWorkAddress
            // button, which has its own key and a taller button.
            StyleWorkAddress = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkAddress]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkAddress] = StyleWorkAddress;
            StyleWorkAddress.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkAddress = m_oControl.AddColumnButNotStyle(StyleWorkAddress,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkAddress));
        }

        public DataGridTextBoxColumnStyle StyleInOutComment;
        public DataColumn ColumnInOutComment;
        public void AddColumnButNotStyleToDataGrid_InOutComment()
        {
            // The comment is text, the status beside it is the InOutStatus combo, and the time
            // stamps are date columns. Each of them is added and keyed on its own.
            StyleInOutComment = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.InOutComment]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.InOutComment] = StyleInOutComment;
            StyleInOutComment.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnInOutComment = m_oControl.AddColumnButNotStyle(StyleInOutComment,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_InOutComment));
        }

        public DataGridTextBoxColumnStyle StyleWorkAddress2;
        public DataColumn ColumnWorkAddress2;
        public void AddColumnButNotStyleToDataGrid_WorkAddress2()
        {
            // The second address line is keyed separately from WorkAddress, so it can be added
            // without the first line.
            StyleWorkAddress2 = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkAddress2]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkAddress2] = StyleWorkAddress2;
            StyleWorkAddress2.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkAddress2 = m_oControl.AddColumnButNotStyle(StyleWorkAddress2,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkAddress2));
        }

        public DataGridTextBoxColumnStyle StyleWorkCity;
        public DataColumn ColumnWorkCity;
        public void AddColumnButNotStyleToDataGrid_WorkCity()
        {
            // The label is looked up again on each call, so a later call for the same field can
            // pick up a newer label from the table.
            StyleWorkCity = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkCity]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkCity] = StyleWorkCity;
            StyleWorkCity.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkCity = m_oControl.AddColumnButNotStyle(StyleWorkCity,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkCity));
        }

        public DataGridTextBoxColumnStyle StyleWorkState;
        public DataColumn ColumnWorkState;
        public void AddColumnButNotStyleToDataGrid_WorkState()
        {
            // A text style, so RequeryStyles, which reloads only combo styles, never changes what
            // this column offers.
            StyleWorkState = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkState]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkState] = StyleWorkState;
            StyleWorkState.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkState = m_oControl.AddColumnButNotStyle(StyleWorkState,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkState));
        }

        public DataGridTextBoxColumnStyle StyleWorkZip;
        public DataColumn ColumnWorkZip;
        public void AddColumnButNotStyleToDataGrid_WorkZip()
        {
            // Built with the text style, not the numeric style used for FIT exemptions, so no
            // decimal-place setting is made here.
            StyleWorkZip = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkZip]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkZip] = StyleWorkZip;
            StyleWorkZip.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkZip = m_oControl.AddColumnButNotStyle(StyleWorkZip,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkZip));
        }

        public DataGridTextBoxColumnStyle StyleWorkCountry;
        public DataColumn ColumnWorkCountry;
        public void AddColumnButNotStyleToDataGrid_WorkCountry()
        {
            // Country columns are text styles as well, with no list of choices loaded by this
            // class.
            StyleWorkCountry = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.WorkCountry]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.WorkCountry] = StyleWorkCountry;
            StyleWorkCountry.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnWorkCountry = m_oControl.AddColumnButNotStyle(StyleWorkCountry,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_WorkCountry));
        }

        public DataGridTextBoxColumnStyle StyleCountryOfCitizenship;
        public DataColumn ColumnCountryOfCitizenship;
        public void AddColumnButNotStyleToDataGrid_CountryOfCitizenship()
        {
            StyleCountryOfCitizenship = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.CountryOfCitizenship]);
            // The assignment is split over two lines but behaves like the others: a second call
            // replaces the entry under this key.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.CountryOfCitizenship]
                = StyleCountryOfCitizenship;
            StyleCountryOfCitizenship.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnCountryOfCitizenship = m_oControl.AddColumnButNotStyle(StyleCountryOfCitizenship,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_CountryOfCitizenship));
        }

        public DataGridTextBoxColumnStyle StyleHomeEmail;
        public DataColumn ColumnHomeEmail;
        public void AddColumnButNotStyleToDataGrid_HomeEmail()
        {
            // Uses the same steps as WorkEmail under its own key, so work and home email each get
            // a separate hash entry and DataColumn.
            StyleHomeEmail = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomeEmail]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomeEmail]
                = StyleHomeEmail;
            StyleHomeEmail.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomeEmail = m_oControl.AddColumnButNotStyle(StyleHomeEmail,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomeEmail));
        }

        public DataGridTextBoxColumnStyle StyleHomePhone;
        public DataColumn ColumnHomePhone;
        public void AddColumnButNotStyleToDataGrid_HomePhone()
        {
            StyleHomePhone = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomePhone]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomePhone] = StyleHomePhone;
            // The fifth argument is read from EventHandler at this moment. A handler set after
            // this line is not passed to this column.
            StyleHomePhone.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomePhone = m_oControl.AddColumnButNotStyle(StyleHomePhone,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomePhone));
        }

        public DataGridTextBoxColumnStyle StyleHomeFax;
        public DataColumn ColumnHomeFax;
        public void AddColumnButNotStyleToDataGrid_HomeFax()
        {
            StyleHomeFax = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomeFax]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomeFax] = StyleHomeFax;
            // This is a plain text column, the same as the work fax column.
            StyleHomeFax.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomeFax = m_oControl.AddColumnButNotStyle(StyleHomeFax,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomeFax));
        }

        public DataGridTextBoxColumnStyle StyleHomeAddress;
        public DataColumn ColumnHomeAddress;
        public void AddColumnButNotStyleToDataGrid_HomeAddress()
        {
            StyleHomeAddress = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomeAddress]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomeAddress] = StyleHomeAddress;
            // One-line text column. The multi-line home address is the ExtendedHomeAddress button.
            StyleHomeAddress.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomeAddress = m_oControl.AddColumnButNotStyle(StyleHomeAddress,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomeAddress));
        }

        public DataGridTextBoxColumnStyle StyleHomeAddress2;
        public DataColumn ColumnHomeAddress2;
        public void AddColumnButNotStyleToDataGrid_HomeAddress2()
        {
            StyleHomeAddress2 = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomeAddress2]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomeAddress2] = StyleHomeAddress2;
            // Keyed HomeAddress2, separate from HomeAddress, so each line has its own style,
            // DataColumn and row routine.
            StyleHomeAddress2.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomeAddress2 = m_oControl.AddColumnButNotStyle(StyleHomeAddress2,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomeAddress2));
        }

        public DataGridTextBoxColumnStyle StyleHomeCity;
        public DataColumn ColumnHomeCity;
        public void AddColumnButNotStyleToDataGrid_HomeCity()
        {
            StyleHomeCity = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomeCity]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomeCity] = StyleHomeCity;
            // The text columns differ from one another only in key, fields and row routine.
            StyleHomeCity.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomeCity = m_oControl.AddColumnButNotStyle(StyleHomeCity,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomeCity));
        }

        public DataGridTextBoxColumnStyle StyleHomeState;
        public DataColumn ColumnHomeState;
        public void AddColumnButNotStyleToDataGrid_HomeState()
        {
            StyleHomeState = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomeState]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomeState] = StyleHomeState;
            // A text style, so RequeryStyles leaves it alone.
            StyleHomeState.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomeState = m_oControl.AddColumnButNotStyle(StyleHomeState,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomeState));
        }

        public DataGridTextBoxColumnStyle StyleHomeZip;
        public DataColumn ColumnHomeZip;
        public void AddColumnButNotStyleToDataGrid_HomeZip()
        {
            StyleHomeZip = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomeZip]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomeZip] = StyleHomeZip;
            // Built with the text style, like WorkZip.
            StyleHomeZip.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomeZip = m_oControl.AddColumnButNotStyle(StyleHomeZip,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomeZip));
        }

        public DataGridTextBoxColumnStyle StyleHomeCountry;
        public DataColumn ColumnHomeCountry;
        public void AddColumnButNotStyleToDataGrid_HomeCountry()
        {
            StyleHomeCountry = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.HomeCountry]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HomeCountry] = StyleHomeCountry;
            // A text column, so nothing in this class loads a list of choices for it.
            StyleHomeCountry.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnHomeCountry = m_oControl.AddColumnButNotStyle(StyleHomeCountry,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HomeCountry));
        }

        public DataGridTextBoxColumnStyle StyleEmployeeNumber;
        public DataColumn ColumnEmployeeNumber;
        public void AddColumnButNotStyleToDataGrid_EmployeeNumber()
        {
            // Built with the text style rather than the numeric one, so no DecimalPlaces value is
            // set.
            StyleEmployeeNumber = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.EmployeeNumber]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.EmployeeNumber] = StyleEmployeeNumber;
            StyleEmployeeNumber.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnEmployeeNumber = m_oControl.AddColumnButNotStyle(StyleEmployeeNumber,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_EmployeeNumber));
        }

        public DataGridTextBoxColumnStyle StylePIDCardNumber;
        public DataColumn ColumnPIDCardNumber;
        public void AddColumnButNotStyleToDataGrid_PIDCardNumber()
        {
            // Follows the FirstName steps under the PIDCardNumber key.
            StylePIDCardNumber = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.PIDCardNumber]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.PIDCardNumber] = StylePIDCardNumber;
            StylePIDCardNumber.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnPIDCardNumber = m_oControl.AddColumnButNotStyle(StylePIDCardNumber,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_PIDCardNumber));
        }

        public DataGridTextBoxColumnStyle StyleSSN;
        public DataColumn ColumnSSN;
        public void AddColumnButNotStyleToDataGrid_SSN()
        {
            StyleSSN = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.SSN]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.SSN] = StyleSSN;
            // This method sets only the header, the lock lists, the edit list and the handler. It
            // does not format the text shown in the cell.
            StyleSSN.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnSSN = m_oControl.AddColumnButNotStyle(StyleSSN,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_SSN));
        }

        public DataGridTextBoxColumnStyle StyleDriverLicense;
        public DataColumn ColumnDriverLicense;
        public void AddColumnButNotStyleToDataGrid_DriverLicense()
        {
            StyleDriverLicense = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.DriverLicense]);
            // The expiry dates that relate to it are separate date columns, keyed
            // DriverLicenseExpires and InsuranceExpires, each with its own add method.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.DriverLicense] = StyleDriverLicense;
            StyleDriverLicense.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnDriverLicense = m_oControl.AddColumnButNotStyle(StyleDriverLicense,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_DriverLicense));
        }

        public DataGridTextBoxColumnStyle StyleSpouse;
        public DataColumn ColumnSpouse;
        public void AddColumnButNotStyleToDataGrid_Spouse()
        {
            // A text style, not the person picker used for Manager, so this method does not call a
            // picker Init and needs no option value.
            StyleSpouse = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Spouse]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Spouse] = StyleSpouse;
            StyleSpouse.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnSpouse = m_oControl.AddColumnButNotStyle(StyleSpouse,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Spouse));
        }

        public DataGridTextBoxColumnStyle StyleChildren;
        public DataColumn ColumnChildren;
        public void AddColumnButNotStyleToDataGrid_Children()
        {
            // A text style, so no numeric range or decimal places are set here.
            StyleChildren = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Children]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Children] = StyleChildren;
            StyleChildren.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnChildren = m_oControl.AddColumnButNotStyle(StyleChildren,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Children));
        }

        public DataGridTextBoxColumnStyle StyleVisa;
        public DataColumn ColumnVisa;
        public void AddColumnButNotStyleToDataGrid_Visa()
        {
            // The expiry date is the separate VisaExpires date column, so adding this one does not
            // add that one.
            StyleVisa = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Visa]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Visa] = StyleVisa;
            StyleVisa.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnVisa = m_oControl.AddColumnButNotStyle(StyleVisa,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Visa));
        }

        public DataGridTextBoxColumnStyle StylePassport;
        public DataColumn ColumnPassport;
        public void AddColumnButNotStyleToDataGrid_Passport()
        {
            // Paired with the PassportExpires date column, which has its own key and add method.
            StylePassport = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Passport]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Passport] = StylePassport;
            StylePassport.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnPassport = m_oControl.AddColumnButNotStyle(StylePassport,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Passport));
        }

        public DataGridTextBoxColumnStyle StyleAccount;
        public DataColumn ColumnAccount;
        /// <summary>
        /// The style and column are named Account, but the label and the hash key both use
        /// PeopleFieldEnum.PayrollAccount. Look this column up by that key.
        /// </summary>
        public void AddColumnButNotStyleToDataGrid_Account()
        {
            StyleAccount = new DataGridTextBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.PayrollAccount]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.PayrollAccount] = StyleAccount;
            StyleAccount.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnAccount = m_oControl.AddColumnButNotStyle(StyleAccount,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // The row routine keeps the Account name, so the method, the fields and the routine
            // agree with one another, and only the hash key differs.
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Account));
        }

        /// <summary>
        /// Button columns show a value and open the person's record when clicked. They use the
        /// three-argument EnableCells and take the edit list through AddToListOnChange instead.
        /// </summary>
        public DataGridButtonColumnStyle StyleSucceedsNames;
        public DataColumn ColumnSucceedsNames;
        public void AddColumnButNotStyleToDataGrid_SucceedsNames()
        {
            StyleSucceedsNames = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[
                PeopleFieldEnum.Successors]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Successors] = StyleSucceedsNames;
            // The three-argument EnableCells gets only the lock lists and the warning. The edit
            // list follows on the next line, and the handler is never given to button columns.
            StyleSucceedsNames.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleSucceedsNames.AddToListOnChange = EditedCells;
            // IntDelegate and the height are set only after this call. If it throws, the style
            // stays hashed with no click target and no height set.
            ColumnSucceedsNames = m_oControl.AddColumnButNotStyle(StyleSucceedsNames,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // Clicking opens the person's Performance tab.
            this.StyleSucceedsNames.IntDelegate = this.OpenPerformanceTabForPerson;
            // One text line high, taken from the X measurement in the constructor.
            this.StyleSucceedsNames.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_SucceedsNames));
        }

        public DataGridButtonColumnStyle StyleSuccessorsNames;
        public DataColumn ColumnSuccessorsNames;
        public void AddColumnButNotStyleToDataGrid_SuccessorsNames()
        {
            // Named SuccessorsNames but stored under PeopleFieldEnum.Successees, while
            // SucceedsNames above is stored under Successors. Match by the enum key, not by the
            // name.
            StyleSuccessorsNames = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Successees]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Successees] = StyleSuccessorsNames;
            StyleSuccessorsNames.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleSuccessorsNames.AddToListOnChange = EditedCells;
            ColumnSuccessorsNames = m_oControl.AddColumnButNotStyle(StyleSuccessorsNames,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // IntDelegate is assigned with =, not +=, so each button has exactly one click target,
            // and setting it again replaces it.
            this.StyleSuccessorsNames.IntDelegate = this.OpenPerformanceTabForPerson;
            this.StyleSuccessorsNames.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_SuccessorsNames));
        }

        public DataGridButtonColumnStyle StyleSuccessorsInitials;
        public DataColumn ColumnSuccessorsInitials;
        public void AddColumnButNotStyleToDataGrid_SuccessorsInitials()
        {
            // Stored under SuccesseesInitials. The next method, StyleSucceedsInitials, is stored
            // under SuccessorsInitials.
            StyleSuccessorsInitials = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.SuccesseesInitials]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.SuccesseesInitials] = StyleSuccessorsInitials;
            StyleSuccessorsInitials.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleSuccessorsInitials.AddToListOnChange = EditedCells;
            ColumnSuccessorsInitials = m_oControl.AddColumnButNotStyle(StyleSuccessorsInitials,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // The method group is bound to this helper, so the style keeps a reference to the
            // helper and calls its current fnOpenPersonGotoTab.
            this.StyleSuccessorsInitials.IntDelegate = this.OpenPerformanceTabForPerson;
            this.StyleSuccessorsInitials.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_SuccessorsInitials));
        }

        public DataGridButtonColumnStyle StyleSucceedsInitials;
        public DataColumn ColumnSucceedsInitials;
        public void AddColumnButNotStyleToDataGrid_SucceedsInitials()
        {
            StyleSucceedsInitials = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.SuccessorsInitials]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.SuccessorsInitials] = StyleSucceedsInitials;
            StyleSucceedsInitials.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleSucceedsInitials.AddToListOnChange = EditedCells;
            ColumnSucceedsInitials = m_oControl.AddColumnButNotStyle(StyleSucceedsInitials,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // Unlike the other succession buttons, this one opens the General tab.
            this.StyleSucceedsInitials.IntDelegate = this.OpenGeneralTabForPerson;
            // The height is the integer copied from m_iXHeight at this call.
            this.StyleSucceedsInitials.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_SucceedsInitials));
        }

        public DataGridButtonColumnStyle StyleLastPerformanceReview;
        public DataColumn ColumnLastPerformanceReview;
        public void AddColumnButNotStyleToDataGrid_LastPerformanceReview()
        {
            StyleLastPerformanceReview = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[
                PeopleFieldEnum.LastReview]);
            // This button is keyed LastReview. The next review is a separate date column keyed
            // NextReview.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.LastReview] = StyleLastPerformanceReview;
            StyleLastPerformanceReview.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleLastPerformanceReview.AddToListOnChange = EditedCells;
            ColumnLastPerformanceReview = m_oControl.AddColumnButNotStyle(StyleLastPerformanceReview,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StyleLastPerformanceReview.IntDelegate = this.OpenPerformanceTabForPerson;
            this.StyleLastPerformanceReview.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_LastPerformanceReview));
        }

        public DataGridButtonColumnStyle StyleCurrentPosition;
        public DataColumn ColumnCurrentPosition;
        public void AddColumnButNotStyleToDataGrid_CurrentPosition()
        {
            StyleCurrentPosition = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Position]);
            // Keyed PeopleFieldEnum.Position, not CurrentPosition, so lookups must use Position.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Position] = StyleCurrentPosition;
            StyleCurrentPosition.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleCurrentPosition.AddToListOnChange = EditedCells;
            ColumnCurrentPosition = m_oControl.AddColumnButNotStyle(StyleCurrentPosition,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StyleCurrentPosition.IntDelegate = this.OpenEmploymentTabForPerson;
            this.StyleCurrentPosition.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_CurrentPosition));
        }

        public DataGridButtonColumnStyle StyleAnnualizedPay;
        public DataColumn ColumnAnnualizedPay;
        public void AddColumnButNotStyleToDataGrid_AnnualizedPay()
        {
            // The header adds the company currency and a period. For example, with the label "Pay"
            // and the currency "USD", the header reads "Pay (USD/yr)".
            StyleAnnualizedPay = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[
                PeopleFieldEnum.PayAnnualized] + " ("
                + m_oGlobal.CompanySettings.Currency + "/yr)");
            // A missing label becomes an empty string in the concatenation, so with currency "EUR"
            // the header reads " (EUR/yr)" with a leading space, and a null currency gives "Pay
            // ()/yr" as "Pay (/yr)".
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.PayAnnualized] = StyleAnnualizedPay;
            StyleAnnualizedPay.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleAnnualizedPay.AddToListOnChange = EditedCells;
            ColumnAnnualizedPay = m_oControl.AddColumnButNotStyle(StyleAnnualizedPay,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StyleAnnualizedPay.IntDelegate = this.OpenEmploymentTabForPerson;
            this.StyleAnnualizedPay.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_AnnualizedPay));
        }

        public DataGridButtonColumnStyle StyleEmploymentStatus;
        public DataColumn ColumnEmploymentStatus;
        public void AddColumnButNotStyleToDataGrid_EmploymentStatus()
        {
            StyleEmploymentStatus = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.EmploymentStatus]);
            // Opens the Compensation tab through the Employment wrapper, like the other pay and
            // position buttons.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.EmploymentStatus] = StyleEmploymentStatus;
            StyleEmploymentStatus.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleEmploymentStatus.AddToListOnChange = EditedCells;
            ColumnEmploymentStatus = m_oControl.AddColumnButNotStyle(StyleEmploymentStatus,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StyleEmploymentStatus.IntDelegate = this.OpenEmploymentTabForPerson;
            this.StyleEmploymentStatus.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_EmploymentStatus));
        }

        public DataGridButtonColumnStyle StylePositionStatus;
        public DataColumn ColumnPositionStatus;
        public void AddColumnButNotStyleToDataGrid_PositionStatus()
        {
            StylePositionStatus = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.PositionStatus]);
            // Keyed PositionStatus, separate from EmploymentStatus, so the two columns can be
            // added independently.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.PositionStatus] = StylePositionStatus;
            StylePositionStatus.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StylePositionStatus.AddToListOnChange = EditedCells;
            ColumnPositionStatus = m_oControl.AddColumnButNotStyle(StylePositionStatus,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StylePositionStatus.IntDelegate = this.OpenEmploymentTabForPerson;
            this.StylePositionStatus.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_PositionStatus));
        }

        public DataGridButtonColumnStyle StyleHourlyPay;
        public DataColumn ColumnHourlyPay;
        public void AddColumnButNotStyleToDataGrid_HourlyPay()
        {
            // Same header pattern with "/hr". For example, "Hourly (USD/hr)".
            StyleHourlyPay = new DataGridButtonColumnStyle((string)m_oLabelsHash[PeopleFieldEnum.HourlyPay]
                + " (" + m_oGlobal.CompanySettings.Currency + "/hr)");
            // The currency is read from m_oGlobal.CompanySettings at this call. A currency changed
            // later does not reach the header.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.HourlyPay] = StyleHourlyPay;
            StyleHourlyPay.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleHourlyPay.AddToListOnChange = EditedCells;
            ColumnHourlyPay = m_oControl.AddColumnButNotStyle(StyleHourlyPay,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StyleHourlyPay.IntDelegate = this.OpenEmploymentTabForPerson;
            this.StyleHourlyPay.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_HourlyPay));
        }

        public DataGridButtonColumnStyle StyleExtendedWorkAddress;
        public DataColumn ColumnExtendedWorkAddress;
        public void AddColumnButNotStyleToDataGrid_ExtendedWorkAddress()
        {
            StyleExtendedWorkAddress = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.ExtendedWorkAddress]);
            // The plain WorkAddress text column and this button have different keys, so both can
            // be in the grid at once.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.ExtendedWorkAddress]
                = StyleExtendedWorkAddress;
            StyleExtendedWorkAddress.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleExtendedWorkAddress.AddToListOnChange = EditedCells;
            ColumnExtendedWorkAddress = m_oControl.AddColumnButNotStyle(StyleExtendedWorkAddress,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // Both extended address buttons open the Contact tab.
            this.StyleExtendedWorkAddress.IntDelegate = this.OpenContactTabForPerson;
            // Four text lines high so a full address block fits. For example, an X height of 15
            // gives 60.
            this.StyleExtendedWorkAddress.ButtonPreferredHeight = this.m_iXHeight * 4;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_ExtendedWorkAddress));
        }

        public DataGridButtonColumnStyle StyleExtendedHomeAddress;
        public DataColumn ColumnExtendedHomeAddress;
        public void AddColumnButNotStyleToDataGrid_ExtendedHomeAddress()
        {
            StyleExtendedHomeAddress = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.ExtendedHomeAddress]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.ExtendedHomeAddress]
                = StyleExtendedHomeAddress;
            StyleExtendedHomeAddress.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleExtendedHomeAddress.AddToListOnChange = EditedCells;
            ColumnExtendedHomeAddress =
                m_oControl.AddColumnButNotStyle(StyleExtendedHomeAddress,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StyleExtendedHomeAddress.IntDelegate = this.OpenContactTabForPerson;
            // Computed from m_iXHeight at this call. Only the constructor sets that field, so both
            // address buttons get the same height.
            this.StyleExtendedHomeAddress.ButtonPreferredHeight = this.m_iXHeight * 4;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_ExtendedHomeAddress));
        }

        public DataGridButtonColumnStyle StylePayStep;
        public DataColumn ColumnPayStep;
        public void AddColumnButNotStyleToDataGrid_PayStep()
        {
            StylePayStep = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.PayStep]);
            // A button column like PayGrade, opening the Compensation tab.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.PayStep]
                = StylePayStep;
            StylePayStep.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StylePayStep.AddToListOnChange = EditedCells;
            ColumnPayStep =
                m_oControl.AddColumnButNotStyle(StylePayStep,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StylePayStep.IntDelegate = this.OpenEmploymentTabForPerson;
            this.StylePayStep.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_PayStep));
        }

        public DataGridButtonColumnStyle StylePayGrade;
        public DataColumn ColumnPayGrade;
        public void AddColumnButNotStyleToDataGrid_PayGrade()
        {
            StylePayGrade = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.PayGrade]);
            // Keyed PayGrade, separate from PayStep, so each has its own DataColumn and row
            // routine.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.PayGrade]
                = StylePayGrade;
            StylePayGrade.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StylePayGrade.AddToListOnChange = EditedCells;
            ColumnPayGrade =
                m_oControl.AddColumnButNotStyle(StylePayGrade,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StylePayGrade.IntDelegate = this.OpenEmploymentTabForPerson;
            this.StylePayGrade.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_PayGrade));
        }

        public DataGridButtonColumnStyle StyleDOH;
        public DataColumn ColumnDOH;
        public void AddColumnButNotStyleToDataGrid_DOH()
        {
            StyleDOH = new DataGridButtonColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.DOH]);
            // Keyed DOH. The date column built by SeniorityBegins is keyed Hired, so the two do
            // not overwrite each other in the hash.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.DOH]
                = StyleDOH;
            StyleDOH.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleDOH.AddToListOnChange = EditedCells;
            ColumnDOH =
                m_oControl.AddColumnButNotStyle(StyleDOH,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            this.StyleDOH.IntDelegate = this.OpenEmploymentTabForPerson;
            this.StyleDOH.ButtonPreferredHeight = this.m_iXHeight;
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_DOH));
        }

        /// <summary>
        /// Both arrays are null until the custom-field method runs. After that they are sized to
        /// the number of custom fields, which may be zero.
        /// </summary>
        public DataGridButtonColumnStyle[] StylesCustomFieldArray;
        public DataColumn[] ColumnsCustomFieldValuesArray;

        /// <summary>
        /// Adds one button column for every custom field defined in the database, each opening the
        /// Other tab.
        /// </summary>
        public void AddColumnsButNotStyleToDataGrid_CustomFields()
        {
            // If OpenConnection or List throws, nothing below runs: the arrays keep their earlier
            // contents and no routine is queued.
            CustomFieldSelect[] customFields;
            // The connection is disposed as soon as the list is read, before any grid work starts.
            using (SqlConnection conn = m_oGlobal.OpenConnection())
            { customFields = CustomFields.List(conn); }

            // Both arrays are sized to the field count and filled in step by index. With no custom
            // fields they are empty, yet the row delegate is still queued.
            StylesCustomFieldArray = new DataGridButtonColumnStyle[customFields.Length];
            ColumnsCustomFieldValuesArray = new DataColumn[customFields.Length];
            // index advances in step with the foreach, so after the loop it equals
            // customFields.Length. With three fields, the styles land at 0, 1 and 2.
            int index = 0;
            foreach (CustomFieldSelect custField in customFields)
            {
                // The column is named by position, "__C___0", "__C___1", so a field named like
                // another column can't clash; the header shows the field's name.
                DataGridButtonColumnStyle style = new DataGridButtonColumnStyle(
                    "__C___" + index.ToString(), //columnName
                    custField.Field); //HeaderText

                // A second call to this method replaces both arrays with new ones, but it adds to
                // ColumnStyleHashedByCustomField and queues a second AddColumns_CustomFields.
                this.StylesCustomFieldArray[index] = style;
                this.ColumnStyleHashedByCustomField[custField.FieldID] = style;
                style.EnableCells(
                    PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
                style.AddToListOnChange = EditedCells;
                // When the loop finishes, slot i of this array and slot i of
                // StylesCustomFieldArray describe the same field. If AddColumnButNotStyle throws
                // partway, the later slots stay null and nothing is queued.
                ColumnsCustomFieldValuesArray[index] =
                    this.m_oControl.AddColumnButNotStyle(style,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
                // Each custom button opens the Other tab for the person in the clicked row.
                style.IntDelegate = this.OpenOtherTabForPerson;
                style.ButtonPreferredHeight = this.m_iXHeight;
                index++;
            }
            // Queued once for all custom columns, not once per field.
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumns_CustomFields));
        }

        public DataGridDateTimeColumnStyle StyleDOB;
        public DataColumn ColumnDOB;
        public void AddColumnButNotStyleToDataGrid_DOB()
        {
            // Date columns pass true where text columns pass NullTextForNoPermission.
            StyleDOB = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.BirthDate], true);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.BirthDate] = StyleDOB;
            // Here the edit list is set before EnableCells. The text columns pass it inside the
            // EnableCells call instead.
            StyleDOB.AddToListOnChange = EditedCells;
            StyleDOB.EnableCells(PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            // Adding a null EventHandler with += adds nothing, so the column is built without a
            // BeganEdit subscriber when no handler was supplied.
            StyleDOB.BeganEdit += this.EventHandler;
            this.ColumnDOB = m_oControl.AddColumnButNotStyle(
                StyleDOB, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_DOB));
        }

        public DataGridDateTimeColumnStyle StyleInOutLastUpdated;
        public DataColumn ColumnInOutLastUpdated;
        public void AddColumnButNotStyleToDataGrid_InOutLastUpdated()
        {
            // Unlike the other date columns, no edit list or BeganEdit handler is attached here.
            // Only row locking applies.
            StyleInOutLastUpdated = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.InOutLastUpdated], true);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.InOutLastUpdated] = StyleInOutLastUpdated;
            StyleInOutLastUpdated.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            // The DataColumn is still stored and the row routine still queued, so the column is
            // filled like the others, only without an edit list or handler.
            this.ColumnInOutLastUpdated = m_oControl.AddColumnButNotStyle(
                StyleInOutLastUpdated, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_InOutLastUpdated));
        }

        public DataGridDateTimeColumnStyle StyleInOutLastReturn;
        public DataColumn ColumnInOutLastReturn;
        public void AddColumnButNotStyleToDataGrid_InOutLastReturn()
        {
            StyleInOutLastReturn = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.InOutLastReturn], true);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.InOutLastReturn] = StyleInOutLastReturn;
            // AddToListOnChange is set before EnableCells in every date column that sets it.
            StyleInOutLastReturn.AddToListOnChange = EditedCells;
            StyleInOutLastReturn.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleInOutLastReturn.BeganEdit += this.EventHandler;
            this.ColumnInOutLastReturn = m_oControl.AddColumnButNotStyle(
                StyleInOutLastReturn, typeof(PossibleReadOnlyCell), true);
            // The row routine is AddColumn_InOutReturn, not AddColumn_InOutLastReturn.
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_InOutReturn));
        }

        public DataGridDateTimeColumnStyle StyleVisaExpires;
        public DataColumn ColumnVisaExpires;
        public void AddColumnButNotStyleToDataGrid_VisaExpires()
        {
            StyleVisaExpires = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.VisaExpires], true);
            // Keyed VisaExpires, distinct from the Visa text column's key, so both can be present
            // at once.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.VisaExpires] = StyleVisaExpires;
            StyleVisaExpires.AddToListOnChange = EditedCells;
            StyleVisaExpires.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleVisaExpires.BeganEdit += this.EventHandler;
            this.ColumnVisaExpires = m_oControl.AddColumnButNotStyle(
                StyleVisaExpires, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_VisaExpires));
        }

        public DataGridDateTimeColumnStyle StyleTerminated;
        public DataColumn ColumnTerminated;
        public void AddColumnButNotStyleToDataGrid_Terminated()
        {
            StyleTerminated = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Terminated], true);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Terminated] = StyleTerminated;
            StyleTerminated.AddToListOnChange = EditedCells;
            StyleTerminated.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            // += on a new style each time means a second call to this method gives two styles with
            // one subscription each, not one style with two.
            StyleTerminated.BeganEdit += this.EventHandler;
            this.ColumnTerminated = m_oControl.AddColumnButNotStyle(
                StyleTerminated, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Terminated));
        }

        public DataGridDateTimeColumnStyle StyleSeniorityBegins;
        public DataColumn ColumnSeniorityBegins;
        public void AddColumnButNotStyleToDataGrid_SeniorityBegins()
        {
            // This is the only date column built with false as its second argument. It is stored
            // under PeopleFieldEnum.Hired.
            StyleSeniorityBegins = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Hired], false);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Hired] = StyleSeniorityBegins;
            StyleSeniorityBegins.AddToListOnChange = EditedCells;
            StyleSeniorityBegins.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleSeniorityBegins.BeganEdit += this.EventHandler;
            // The constructor gets false here, but AddColumnButNotStyle still gets true, the same
            // as every other date column.
            this.ColumnSeniorityBegins = m_oControl.AddColumnButNotStyle(
                StyleSeniorityBegins, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_SeniorityBegins));
        }

        public DataGridDateTimeColumnStyle StylePassportExpires;
        public DataColumn ColumnPassportExpires;
        public void AddColumnButNotStyleToDataGrid_PassportExpires()
        {
            StylePassportExpires = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.PassportExpires], true);
            // Keyed PassportExpires, separate from the Passport text column.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.PassportExpires] = StylePassportExpires;
            StylePassportExpires.AddToListOnChange = EditedCells;
            StylePassportExpires.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StylePassportExpires.BeganEdit += this.EventHandler;
            this.ColumnPassportExpires = m_oControl.AddColumnButNotStyle(
                StylePassportExpires, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_PassportExpires));
        }

        public DataGridDateTimeColumnStyle StyleDriverInsuranceExpires;
        public DataColumn ColumnDriverInsuranceExpires;
        public void AddColumnButNotStyleToDataGrid_DriverInsuranceExpires()
        {
            StyleDriverInsuranceExpires = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.InsuranceExpires], true);
            // Named DriverInsuranceExpires but keyed InsuranceExpires, so lookups must use that
            // enum value.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.InsuranceExpires] = StyleDriverInsuranceExpires;
            StyleDriverInsuranceExpires.AddToListOnChange = EditedCells;
            StyleDriverInsuranceExpires.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleDriverInsuranceExpires.BeganEdit += this.EventHandler;
            this.ColumnDriverInsuranceExpires = m_oControl.AddColumnButNotStyle(
                StyleDriverInsuranceExpires, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_DriverInsuranceExpires));
        }

        public DataGridDateTimeColumnStyle StyleDriverLicenseExpires;
        public DataColumn ColumnDriverLicenseExpires;
        public void AddColumnButNotStyleToDataGrid_DriverLicenseExpires()
        {
            StyleDriverLicenseExpires = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.DriverLicenseExpires], true);
            // Keyed DriverLicenseExpires, the same name as the fields.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.DriverLicenseExpires] = StyleDriverLicenseExpires;
            StyleDriverLicenseExpires.AddToListOnChange = EditedCells;
            StyleDriverLicenseExpires.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleDriverLicenseExpires.BeganEdit += this.EventHandler;
            this.ColumnDriverLicenseExpires = m_oControl.AddColumnButNotStyle(
                StyleDriverLicenseExpires, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_DriverLicenseExpires));
        }

        public DataGridDateTimeColumnStyle StyleRenewI9Status;
        public DataColumn ColumnRenewI9Status;
        public void AddColumnButNotStyleToDataGrid_RenewI9Status()
        {
            StyleRenewI9Status = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.I9RenewDate], true);
            // A date column keyed I9RenewDate, despite the Status in its name. The I9Status combo
            // is a separate column.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.I9RenewDate] = StyleRenewI9Status;
            StyleRenewI9Status.AddToListOnChange = EditedCells;
            StyleRenewI9Status.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleRenewI9Status.BeganEdit += this.EventHandler;
            this.ColumnRenewI9Status = m_oControl.AddColumnButNotStyle(
                StyleRenewI9Status, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_RenewI9Status));
        }

        public DataGridDateTimeColumnStyle StyleNextPerformanceReview;
        public DataColumn ColumnNextPerformanceReview;
        public void AddColumnButNotStyleToDataGrid_NextPerformanceReview()
        {
            StyleNextPerformanceReview = new DataGridDateTimeColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.NextReview], true);
            // Keyed NextReview, while the last review is a button column keyed LastReview.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.NextReview] = StyleNextPerformanceReview;
            StyleNextPerformanceReview.AddToListOnChange = EditedCells;
            StyleNextPerformanceReview.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleNextPerformanceReview.BeganEdit += this.EventHandler;
            this.ColumnNextPerformanceReview = m_oControl.AddColumnButNotStyle(
                StyleNextPerformanceReview, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_NextPerformanceReview));
        }

        public DataGridComboColumnStyle StyleTitle;
        public DataColumn ColumnTitle;
        public void AddColumnButNotStyleToDataGrid_Title()
        {
            StyleTitle = new DataGridComboColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Title]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Title] = StyleTitle;
            // DropDown lets the user type a title that is not in the list. The other combos keep
            // the style's default.
            StyleTitle.DropDownStyle = ComboBoxStyle.DropDown;
            // DropDownStyle is set before EnableCells and before the column is added.
            // RequeryStyles fills the choices later from data.Titles.
            StyleTitle.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnTitle = m_oControl.AddColumnButNotStyle(
                StyleTitle, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Title));
        }

        public DataGridComboColumnStyle StyleSex;
        public DataColumn ColumnSex;
        public void AddColumnButNotStyleToDataGrid_Sex()
        {
            // Stored under PeopleFieldEnum.Male, since a single flag backs both choices.
            StyleSex = new DataGridComboColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Male]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Male] = StyleSex;
            StyleSex.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnSex = m_oControl.AddColumnButNotStyle(
                StyleSex, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // Fixed items: "Male" maps to 1 and "Female" maps to 0. They are added after the
            // column exists, and RequeryStyles never reloads them.
            StyleSex.AddItem("Male", 1);
            StyleSex.AddItem("Female", 0);
            // Queued only after both items are in place, so by the time the row routine runs the
            // combo already holds its two choices.
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Sex));
        }

        public DataGridComboColumnStyle StyleRace;
        public DataColumn ColumnRace;
        public void AddColumnButNotStyleToDataGrid_Race()
        {
            // This method adds no items. The list stays empty until RequeryStyles loads
            // data.Races.
            StyleRace = new DataGridComboColumnStyle(
                (string)m_oLabelsHash[
                PeopleFieldEnum.Race]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Race] = StyleRace;
            StyleRace.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnRace = m_oControl.AddColumnButNotStyle(
                StyleRace, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Race));
        }

        public DataGridComboColumnStyle StyleInOutStatus;
        public DataColumn ColumnInOutStatus;
        public void AddColumnButNotStyleToDataGrid_InOutStatus()
        {
            StyleInOutStatus = new DataGridComboColumnStyle(
               (string)m_oLabelsHash[PeopleFieldEnum.InOutStatus]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.InOutStatus] = StyleInOutStatus;
            StyleInOutStatus.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnInOutStatus = m_oControl.AddColumnButNotStyle(
                StyleInOutStatus, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            // The row routine is AddColumn_InOutStatusID. The items come from InOutStatuses in
            // RequeryStyles.
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_InOutStatusID));
        }

        public DataGridComboColumnStyle StyleShift;
        public DataColumn ColumnShift;
        public void AddColumnButNotStyleToDataGrid_Shift()
        {
            StyleShift = new DataGridComboColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Shift]);
            // The choices come from data.Shifts in RequeryStyles.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Shift] = StyleShift;
            StyleShift.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnShift = m_oControl.AddColumnButNotStyle(
                StyleShift, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Shift));
        }

        public DataGridComboColumnStyle StyleDepartment;
        public DataColumn ColumnDepartment;
        public void AddColumnButNotStyleToDataGrid_Department()
        {
            StyleDepartment = new DataGridComboColumnStyle(
                (string)m_oLabelsHash[
                PeopleFieldEnum.Department]);
            // The choices come from data.Departments in RequeryStyles.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Department] = StyleDepartment;
            StyleDepartment.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnDepartment = m_oControl.AddColumnButNotStyle(
                StyleDepartment, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Department));
        }

        public DataGridComboColumnStyle StyleMaritalStatus;
        public DataColumn ColumnMaritalStatus;
        public void AddColumnButNotStyleToDataGrid_MaritalStatus()
        {
            StyleMaritalStatus = new DataGridComboColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.MaritalStatus]);
            // The choices come from data.MaritalStatuses in RequeryStyles.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.MaritalStatus] = StyleMaritalStatus;
            StyleMaritalStatus.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnMaritalStatus = m_oControl.AddColumnButNotStyle(
                StyleMaritalStatus, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_MaritalStatus));
        }

        public DataGridComboColumnStyle StyleI9Status;
        public DataColumn ColumnI9Status;
        public void AddColumnButNotStyleToDataGrid_I9Status()
        {
            StyleI9Status = new DataGridComboColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.I9Status]);
            // The choices come from data.I9Statuses in RequeryStyles.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.I9Status] = StyleI9Status;
            StyleI9Status.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnI9Status = m_oControl.AddColumnButNotStyle(
                StyleI9Status, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_I9Status));
        }

        public DataGridComboColumnStyle StyleDivision;
        public DataColumn ColumnDivision;
        public void AddColumnButNotStyleToDataGrid_Division()
        {
            StyleDivision = new DataGridComboColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Division]);
            // The choices come from data.Divisions in RequeryStyles.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Division] = StyleDivision;
            StyleDivision.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnDivision = m_oControl.AddColumnButNotStyle(
                StyleDivision, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Division));
        }

        public DataGridComboColumnStyle StyleLocation;
        public DataColumn ColumnLocation;
        public void AddColumnButNotStyleToDataGrid_Location()
        {
            StyleLocation = new DataGridComboColumnStyle(
                (string)m_oLabelsHash[
                PeopleFieldEnum.Location]);
            // The choices come from data.Locations in RequeryStyles.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Location] = StyleLocation;
            StyleLocation.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            this.ColumnLocation = m_oControl.AddColumnButNotStyle(
                StyleLocation, typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Location));
        }

        public DataGridCheckBoxColumnStyle StyleSmoker;
        public DataColumn ColumnSmoker;
        public void AddColumnButNotStyleToDataGrid_Smoker()
        {
            // Checkbox columns set the edit list and BeganEdit separately and pass true as the
            // last argument when the column is added.
            StyleSmoker = new DataGridCheckBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Smoker]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Smoker] = StyleSmoker;
            StyleSmoker.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleSmoker.AddToListOnChange = EditedCells;
            StyleSmoker.BeganEdit += this.EventHandler;
            ColumnSmoker = m_oControl.AddColumnButNotStyle(
                StyleSmoker, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Smoker));
        }

        public DataGridCheckBoxColumnStyle StyleDisabled;
        public DataColumn ColumnDisabled;
        public void AddColumnButNotStyleToDataGrid_Disabled()
        {
            StyleDisabled = new DataGridCheckBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Disabled]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Disabled] = StyleDisabled;
            StyleDisabled.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            // The same steps as Smoker: lock lists first, then the edit list, then BeganEdit, and
            // only then the column.
            StyleDisabled.AddToListOnChange = EditedCells;
            StyleDisabled.BeganEdit += this.EventHandler;
            ColumnDisabled = m_oControl.AddColumnButNotStyle(
                StyleDisabled, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Disabled));
        }

        public DataGridCheckBoxColumnStyle StyleActive;
        public DataColumn ColumnActive;
        public void AddColumnButNotStyleToDataGrid_Active()
        {
            StyleActive = new DataGridCheckBoxColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.Active]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Active] = StyleActive;
            StyleActive.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleActive.AddToListOnChange = EditedCells;
            // A second call subscribes the handler again, on a new style, and queues a second
            // AddColumn_Active.
            StyleActive.BeganEdit += this.EventHandler;
            ColumnActive = m_oControl.AddColumnButNotStyle(
                StyleActive, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Active));
        }

        public DataGridPersonColumnStyle StyleManager;
        public DataColumn ColumnManager;
        public void AddColumnButNotStyleToDataGrid_Manager()
        {
            // If the table has no Manager label, managerLbl is null and both constructor arguments
            // are null.
            string managerLbl =
                (string)m_oLabelsHash[PeopleFieldEnum.Manager];
            // The same label serves as both arguments of the person style's constructor.
            StyleManager = new DataGridPersonColumnStyle(
                managerLbl, managerLbl);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.Manager] = StyleManager;
            // The picker is initialised with the ManagementGroup option, so the choices for
            // manager come from that selection rather than from all people.
            StyleManager.Init(m_oGlobal, SelectPersonOptionEnum.Manager);
            StyleManager.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning);
            StyleManager.AddToListOnChange = EditedCells;
            StyleManager.BeganEdit += this.EventHandler;
            this.ColumnManager = m_oControl.AddColumnButNotStyle(
                StyleManager, typeof(PossibleReadOnlyCell), true);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_Manager));
        }

        public DataGridPhoneExtColumnStyle StyleExtendedWorkPhone;
        public DataColumn ColumnExtendedWorkPhone;
        public void AddColumnButNotStyleToDataGrid_ExtendedWorkPhone()
        {
            // Unlike the plain WorkPhone text column, this uses the phone-extension style, but it
            // takes the same five-argument EnableCells.
            StyleExtendedWorkPhone = new DataGridPhoneExtColumnStyle(
                (string)m_oLabelsHash[PeopleFieldEnum.ExtendedWorkPhone]);
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.ExtendedWorkPhone] = StyleExtendedWorkPhone;
            StyleExtendedWorkPhone.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            ColumnExtendedWorkPhone = m_oControl.AddColumnButNotStyle(StyleExtendedWorkPhone,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_ExtendedWorkPhone));
        }

        public DataGridNUDColumnStyle StyleFITExemptions;
        public DataColumn ColumnFITExemptions;
        public void AddColumnButNotStyleToDataGrid_FITExemptions()
        {
            // The header is fixed text, not a label from the table, so relabelling this field does
            // not change it.
            StyleFITExemptions = new DataGridNUDColumnStyle(
                "FIT Exemptions");
            // Keyed PayFITExemptions while the fields say FITExemptions, so look it up by the enum
            // key.
            ColumnStyleHashedByPeopleField[PeopleFieldEnum.PayFITExemptions] = StyleFITExemptions;
            // Zero decimal places keep the exemption count a whole number.
            StyleFITExemptions.DecimalPlaces = 0;
            StyleFITExemptions.EnableCells(
                PersonIDsInGridLockedByPersonForm, PersonIDsLockedByGrid, LockedWarning,
                EditedCells,
                EventHandler);
            // Like the text columns, it passes NullTextForNoPermission rather than true.
            ColumnFITExemptions = m_oControl.AddColumnButNotStyle(StyleFITExemptions,
                        typeof(PossibleReadOnlyCell), NullTextForNoPermission);
            FunctionsToAddColumns.Add(new VoidDelegate(Row.AddColumn_FITExemptions));
        }

        #endregion Column Styles 
    }
}
