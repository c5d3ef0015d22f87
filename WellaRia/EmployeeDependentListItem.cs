using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    /// <summary>
    /// One dependent contact of an employee, shown in lists by its ListAs text and keyed by
    /// ContactID rather than PersonID.
    /// </summary>
    public class EmployeeDependentListItem : IListItem
    {
        public int ContactID;
        public int PersonID;
        public string ListAs;
        public string FullName;
        public string WorkPhone;
        public string HomePhone;
        public string MobilePhone;
        public string Relationship;

        string IListItem.Text
        {
            get
            {
                return ListAs;
            }
            set
            {
                 ListAs = value;
            }
        }

        int IListItem.Key
        {
            get
            {
                return ContactID;
            }
        }
    }

}
