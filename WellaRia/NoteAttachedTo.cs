/*
 * Holds a note's three optional links, invoice, payment and person, which Note and NoteFilter
 * inherit and send after their own parameters.
 */
using System.Data;
using System.Data.SqlClient;
using WelleFen;

namespace WellaRia
{
    public class NoteAttachedTo
    {
        public NullableInt      InvoiceID = NullableInt.Null;
        public NullableInt      PaymentID = NullableInt.Null;
        public NullableInt      PersonID = NullableInt.Null;

        /// <summary>
        /// True only when none of the three links has a value.
        /// </summary>
        public bool IsEmpty()
        {
            return InvoiceID.IsNull
                && PaymentID.IsNull
                && PersonID.IsNull;
        }

        protected void FillParameters( SqlParameterCollection parameters)
        {
            parameters.Add("@person_id", SqlDbType.Int).Value = PersonID.Value;
            parameters.Add("@invoice_id", SqlDbType.Int).Value = InvoiceID.Value;
            parameters.Add("@payment_id", SqlDbType.Int).Value = PaymentID.Value;
        }
    }
}
