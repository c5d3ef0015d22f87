/*
 * Passes a sender, reason and list item to RequerySyncDelegate subscribers in two tiers: every
 * high-priority delegate runs before any low-priority one.
 */
using System;
using System.Collections;
using WelleFen;
using PrisaTia;

namespace QuaroTo
{
    public class RequerySync3
    {
        private ArrayList m_oHiPrioritySync = new ArrayList();
        private ArrayList m_oLoPrioritySync = new ArrayList();

        public RequerySync3() { }

        public void Subscribe(bool highPriority, RequerySyncDelegate fnRequery)
        {
            // Duplicates are checked per tier, by delegate target and method. The same handler
            // subscribed at both priorities runs twice, and Unsubscribe removes it from both
            // lists.
            if (highPriority)
            {
                if (!m_oHiPrioritySync.Contains(fnRequery))
                    m_oHiPrioritySync.Add(fnRequery);
            }
            else
            {
                if (!m_oLoPrioritySync.Contains(fnRequery))
                    m_oLoPrioritySync.Add(fnRequery);
            }
        }

        public void Unsubscribe(RequerySyncDelegate fnRequery)
        {
            if (m_oHiPrioritySync.Contains(fnRequery))
                m_oHiPrioritySync.Remove(fnRequery);

            if (m_oLoPrioritySync.Contains(fnRequery))
                m_oLoPrioritySync.Remove(fnRequery);
        }

        public void Requery(object sender, PrisaTia.RequeryReasonEnum reason, WelleFen.IListItem item)
        {
            MyRequery(m_oHiPrioritySync, sender, reason, item);
            MyRequery(m_oLoPrioritySync, sender, reason, item);
        }

        private void MyRequery(ArrayList sync, object sender, PrisaTia.RequeryReasonEnum reason, WelleFen.IListItem item)
        {
            ArrayList invalid = new ArrayList();
            // Any delegate that throws ObjectDisposedException is removed once the loop ends.
            // Other exceptions stop this tier, skip the low-priority tier and reach the caller.
            foreach (object o in sync)
            {
                try // controls might be disposed but not removed
                {
                    RequerySyncDelegate fnRequery = (RequerySyncDelegate)o;
                    fnRequery(sender, reason, item);
                }
                catch (ObjectDisposedException)
                {
                    invalid.Add(o);
                }
            }
            // remove invalid controls that have been disposed
            foreach (object o in invalid)
                sync.Remove(o);
        }
    }
}
