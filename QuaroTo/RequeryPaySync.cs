/*
 * Passes a pay requery reason to each subscribed IRequeryPay object, in subscription order, and
 * drops subscribers that turn out to be disposed.
 */
using System;
using System.Collections;
using WelleFen;
using PrisaTia;

namespace QuaroTo
{
    public class RequeryPaySync
    {
        private ArrayList m_oSync = new ArrayList();

        public RequeryPaySync() { }

        public void Subscribe(IRequeryPay item)
        {
            if (!m_oSync.Contains(item))
                m_oSync.Add(item);
        }

        public void Unsubscribe(IRequeryPay item)
        {
            if (m_oSync.Contains(item))
                m_oSync.Remove(item);
        }

        public void Requery(RequeryPayReasonEnum reasonMask)
        {
            ArrayList invalid = new ArrayList();
            // Removal waits until the loop ends, because the ArrayList cannot change while it is
            // enumerated. Exceptions other than ObjectDisposedException reach the caller.
            foreach (object o in m_oSync)
            {
                try // controls might be disposed but not removed
                {
                    IRequeryPay fnRequery = (IRequeryPay)o;
                    fnRequery.Requery(reasonMask);
                }
                catch (ObjectDisposedException)
                {
                    invalid.Add(o);
                }
            }
            // remove invalid controls that have been disposed
            foreach (object o in invalid)
                m_oSync.Remove(o);
        }
    }
}
