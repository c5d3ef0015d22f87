/*
 * Holds export settings and saves them through the Exports class. Export maps its five fields onto
 * procedure parameters in FillParameters, and its Insert and Update methods hand the object to
 * Exports, with Insert passing an empty string as the third argument. ExportX adds a stored
 * ExportID so its Update needs no separate id, and ExportSelect adds a CanDelete flag on top of
 * that.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using WelleFen;

namespace WellaRia
{
    public class Export
    {
        public string Interface;
        public char Seperator;
        public bool PrintColumnHeaders;
        public bool SurroundEachFieldWithQuotes;
        public bool ShowFilter;

        /// <summary>
        /// Adds one parameter per field to the caller's collection, sending the separator as a
        /// single SQL Char value.
        /// </summary>
        internal void FillParameters(SqlParameterCollection parameters)
        {
            parameters.Add("@interface", SqlDbType.NVarChar, 50).Value = Interface;
            parameters.Add("@seperator", SqlDbType.Char).Value = Seperator;
            parameters.Add("@print_column_headers", SqlDbType.Bit).Value = PrintColumnHeaders;
            parameters.Add("@surround_each_field_with_quotes", SqlDbType.Bit).Value = SurroundEachFieldWithQuotes;
            parameters.Add("@show_filter", SqlDbType.BigInt).Value = ShowFilter;
        }

        public int Insert(SqlConnection openConnection)
        {
            return Exports.Insert(openConnection, this, "");
        }
        public int Insert(SqlTransaction transaction)
        {
            return Exports.Insert(transaction, this, "");
        }
        public void Update(SqlConnection openConnection, int ExportID)
        {
            Exports.Update(openConnection, this, ExportID);
        }
        public void Update(SqlTransaction transaction, int ExportID)
        {
            Exports.Update(transaction, this, ExportID);
        }
    }

    public class ExportX : Export
    {
        public int ExportID;

        /// <summary>
        /// Unlike Export.Update, these overloads take no id argument and hand the whole ExportX,
        /// including its ExportID field, to Exports.
        /// </summary>
        public void Update(SqlConnection openConnection)
        {
            Exports.Update(openConnection, this);
        }
        public void Update(SqlTransaction transaction)
        {
            Exports.Update(transaction, this);
        }
    }

    public class ExportSelect : ExportX
    {
        public bool CanDelete;
    }
}
