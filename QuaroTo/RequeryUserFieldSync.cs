/*
 * Tells each subscribed IRequeryUserField object which user field changed and why, and drops
 * subscribers that have been disposed.
 */
using System;
using System.Collections;
using WelleFen;
using WellaRia;
using PrisaTia;

namespace QuaroTo
{
    public class RequeryUserFieldSync
    {
        private ArrayList m_oSync = new ArrayList();

        public RequeryUserFieldSync() { }

        public void Subscribe(IRequeryUserField item)
        {
            if (!m_oSync.Contains(item))
                m_oSync.Add(item);
        }

        public void Unsubscribe(IRequeryUserField item)
        {
            if (m_oSync.Contains(item))
                m_oSync.Remove(item);
        }


        public void Requery(UserFieldEnum field, RequeryUserFieldReasonEnum reasonMask)
        {
            ArrayList invalid = new ArrayList();
            // Calls follow subscription order. Removal of disposed subscribers waits until
            // enumeration ends, and any other exception stops the remaining calls.
            foreach (object o in m_oSync)
            {
                try // controls might be disposed but not removed
                {
                    IRequeryUserField fnRequery = (IRequeryUserField)o;
                    fnRequery.Requery(field, reasonMask);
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
