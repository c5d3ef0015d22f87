/*
 * Collects note search criteria, a class, a payer and a date range, on top of the invoice, payment
 * and person links, and writes them all as stored procedure parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    public class NoteFilter : NoteAttachedTo
    {
        public NullableInt      ClassID = NullableInt.Null;
        public NullableInt      PayerID = NullableInt.Null;
        /// <summary>
        /// Both bounds start at the widest DateTime values.
        /// </summary>
        public DateTime         DateMin = DateTime.MinValue;
        public DateTime         DateMax = DateTime.MaxValue;

        internal void FillParameters( SqlParameterCollection parameters)
        {
            parameters.Add(
                "@class_id",
                SqlDbType.Int).Value = ClassID.Value;
            parameters.Add(
                "@payer_id",
                SqlDbType.Int).Value = PayerID.Value;
            // Dates go out as day counts from ConvertDateTimeToDaysPast1900, not as DateTime
            // values.
            parameters.Add(
                "@day_min",
                SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900( DateMin);
            parameters.Add(
                "@day_max",
                SqlDbType.Int).Value = NullableDate.ConvertDateTimeToDaysPast1900( DateMax);
            // The base call appends @person_id, @invoice_id and @payment_id, so the command gets
            // seven parameters.
            base.FillParameters( parameters);
        }
    }
}
