/*
 * A TimeSchema together with its database ID. It serves as a list item whose key is SchemaID and
 * whose text is the schema name. Its Update overloads pass the stored SchemaID to the base update.
 */
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia {
    public class TimeSchemaX : TimeSchema, IListItem {
        public int SchemaID;

        public void CopyTo(TimeSchemaX target) {
            base.CopyTo(target);
            target.SchemaID = SchemaID;
        }

        int IListItem.Key {
            get {return SchemaID;}
        }

        /// <summary>
        /// Setting the list text renames the schema in memory only. Nothing is saved until Update
        /// is called.
        /// </summary>
        string IListItem.Text {
            get {return Schema;}
            set {Schema=value;}
        }

        public void Update(SqlConnection openConnection) {
            Update(openConnection, SchemaID);
        }

        public void Update(SqlTransaction transaction) {
            Update(transaction, SchemaID);
        }
    }
}
