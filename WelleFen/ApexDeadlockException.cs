/*
 * Wraps a message, and optionally an inner exception, in an ApplicationException whose text form
 * is just that message.
 */
using System;

namespace WelleFen
{
    public class ApexDeadlockException : System.ApplicationException
    {
        public ApexDeadlockException(string p_tMessage)
            : base(p_tMessage) { }

        public ApexDeadlockException(string p_tMessage, System.Exception baseException)
            : base(p_tMessage, baseException) { }

        /// <summary>
        /// Omits the type name, inner exception and stack trace that the base ToString would
        /// include.
        /// </summary>
        public override string ToString()
        {
            return base.Message;
        }
    }
}
