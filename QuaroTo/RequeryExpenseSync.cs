/*
 * Passes an expense requery reason to subscribed IRequeryExpense objects in two tiers: every
 * high-priority subscriber is called before any low-priority one.
 */
using System;
using System.Collections;
using WelleFen;
using PrisaTia;

namespace QuaroTo
{
    public class RequeryExpenseSync
    {
        private ArrayList m_oHiPrioritySync = new ArrayList();
        private ArrayList m_oLoPrioritySync = new ArrayList();

        public RequeryExpenseSync() { }

        public void Subscribe(bool highPriority, IRequeryExpense fnRequery)
        {
            // Duplicates are checked only within the chosen tier. An object subscribed once at
            // each priority sits in both lists and is called twice, and Unsubscribe removes it
            // from both.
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

        public void Unsubscribe(IRequeryExpense fnRequery)
        {
            if (m_oHiPrioritySync.Contains(fnRequery))
                m_oHiPrioritySync.Remove(fnRequery);

            if (m_oLoPrioritySync.Contains(fnRequery))
                m_oLoPrioritySync.Remove(fnRequery);
        }

        public void Requery(RequeryExpenseReasonEnum reason)
        {
            MyRequery(m_oHiPrioritySync, reason);
            MyRequery(m_oLoPrioritySync, reason);
        }

        private void MyRequery(ArrayList sync, RequeryExpenseReasonEnum reason)
        {
            ArrayList invalid = new ArrayList();
            // A subscriber that throws ObjectDisposedException is collected and dropped after the
            // loop, because removing it while the ArrayList is being enumerated would end the
            // enumeration with an error. Any other exception stops the remaining calls and reaches
            // the caller.
            foreach (object o in sync)
            {
                try // controls might be disposed but not removed
                {
                    IRequeryExpense fnRequery = (IRequeryExpense)o;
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
