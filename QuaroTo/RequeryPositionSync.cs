/*
 * Passes a position requery reason to each subscribed IRequeryPosition object and drops any
 * subscriber that throws ObjectDisposedException.
 */
using System;
using System.Collections;
using WelleFen;
using PrisaTia;

namespace QuaroTo
{
    public class RequeryPositionSync
    {
        private ArrayList m_oSync = new ArrayList();

        public RequeryPositionSync() { }

        public void Subscribe(IRequeryPosition item)
        {
            if (!m_oSync.Contains(item))
                m_oSync.Add(item);
        }

        public void Unsubscribe(IRequeryPosition item)
        {
            if (m_oSync.Contains(item))
                m_oSync.Remove(item);
        }

        public void Requery(RequeryPositionReasonEnum reasonMask)
        {
            ArrayList invalid = new ArrayList();
            // Subscribers must not subscribe or unsubscribe from inside their own Requery call,
            // because m_oSync is enumerated directly and any change to it would end the loop with
            // an error.
            foreach (object o in m_oSync)
            {
                try // controls might be disposed but not removed
                {
                    IRequeryPosition fnRequery = (IRequeryPosition)o;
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
