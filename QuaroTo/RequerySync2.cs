/*
 * Hands an object argument to every subscribed ObjectDelegate, optionally leaving out the
 * subscriber that caused the change.
 */
using System;
using System.Collections;

namespace QuaroTo
{
    public partial class RequerySync2
    {
        private ArrayList m_oSync2 = new ArrayList();

        public RequerySync2() { }

        public void Subscribe(WelleFen.ObjectDelegate fnRequery)
        {
            // Delegates with the same target and method count as one subscription, so repeated
            // Subscribe calls add a handler only once.
            if (!m_oSync2.Contains(fnRequery))
                m_oSync2.Add(fnRequery);
        }

        public void Unsubscribe(WelleFen.ObjectDelegate fnRequery)
        {
            if (m_oSync2.Contains(fnRequery))
                m_oSync2.Remove(fnRequery);
        }

        public void Requery(Object arg)
        {
            // With a null exception, every subscriber receives arg.
            Requery((WelleFen.ObjectDelegate)null, arg);
        }

        /// <summary>
        /// Hands arg to every subscriber except the one that made the change.
        /// </summary>
        public void Requery(WelleFen.ObjectDelegate exception, Object arg)
        {
            foreach (WelleFen.ObjectDelegate fnRequery in m_oSync2)
            {
                if (fnRequery != exception)
                    fnRequery(arg);
            }
        }
    }
}
