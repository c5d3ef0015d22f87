/*
 * Passes an occurrence requery reason to subscribed IRequeryOccurrence objects, calling the whole
 * high-priority list before the low-priority one.
 */
using System;
using System.Collections;
using WelleFen;
using PrisaTia;

namespace QuaroTo
{
    public class RequeryOccurrenceSync
    {
        private ArrayList m_oHiPrioritySync = new ArrayList();
        private ArrayList m_oLoPrioritySync = new ArrayList();

        public RequeryOccurrenceSync() { }

        public void Subscribe(bool highPriority, IRequeryOccurrence fnRequery)
        {
            // A repeated Subscribe is ignored only within the same tier, so one object can end up
            // in both lists. Unsubscribe clears it from both.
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

        public void Unsubscribe(IRequeryOccurrence fnRequery)
        {
            if (m_oHiPrioritySync.Contains(fnRequery))
                m_oHiPrioritySync.Remove(fnRequery);

            if (m_oLoPrioritySync.Contains(fnRequery))
                m_oLoPrioritySync.Remove(fnRequery);
        }

        public void Requery(RequeryOccurrenceReasonEnum reason)
        {
            MyRequery(m_oHiPrioritySync, reason);
            MyRequery(m_oLoPrioritySync, reason);
        }

        private void MyRequery(ArrayList sync, RequeryOccurrenceReasonEnum reason)
        {
            ArrayList invalid = new ArrayList();
            // Calls run in subscription order. Disposed subscribers are gathered and removed after
            // the loop, and any exception other than ObjectDisposedException stops the remaining
            // calls, low-priority ones included.
            foreach (object o in sync)
            {
                try // controls might be disposed but not removed
                {
                    IRequeryOccurrence fnRequery = (IRequeryOccurrence)o;
                    fnRequery.Requery(reason);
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
