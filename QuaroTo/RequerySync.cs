/*
 * Calls parameterless VoidDelegate subscribers when data changes, optionally skipping the
 * subscriber that caused the change.
 */
using System;
using System.Collections;
using WelleFen;
using PrisaTia;

namespace QuaroTo
{
    public partial class RequerySync
    {
        private ArrayList m_oSync = new ArrayList();

        public RequerySync() { }

        public void Subscribe(WelleFen.VoidDelegate fnRequery)
        {
            // There is no duplicate check here. A delegate subscribed twice is called twice, and
            // each Unsubscribe removes only one copy.
            m_oSync.Add(fnRequery);
        }

        public void Unsubscribe(WelleFen.VoidDelegate fnRequery)
        {
            if (m_oSync.Contains(fnRequery))
                m_oSync.Remove(fnRequery);
        }

        public void Requery()
        {
            // Null equals no subscribed delegate, so every subscriber is called.
            Requery((WelleFen.VoidDelegate)null);
        }

        /// <summary>
        /// Calls every subscriber except the one that made the change, which already shows it.
        /// </summary>
        public void Requery(WelleFen.VoidDelegate exception)
        {
            foreach (WelleFen.VoidDelegate fnRequery in m_oSync)
            {
                if (fnRequery != exception)
                    fnRequery();
            }
        }
    }
}
