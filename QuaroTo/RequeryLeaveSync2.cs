/*
 * Passes leave requery reasons to subscribed IRequeryLeave2 objects. One kind of change is skipped
 * entirely when the user's settings turn automatic leave refresh off.
 */
using System;
using System.Collections;
using WelleFen;
using PrisaTia;

namespace QuaroTo
{
    public class RequeryLeaveSync2
    {
        private ArrayList m_oSync = new ArrayList();
        private WellaRia.UserSettings m_oSettings;

        public RequeryLeaveSync2(WellaRia.UserSettings settings)
        {
            m_oSettings = settings;
        }

        public void Subscribe(IRequeryLeave2 item)
        {
            if (!m_oSync.Contains(item))
                m_oSync.Add(item);
        }

        public void Unsubscribe(IRequeryLeave2 item)
        {
            if (m_oSync.Contains(item))
                m_oSync.Remove(item);
        }

        public void Requery(RequeryLeaveReasonEnum reasonMask)
        {
            // The skip applies only when the reason equals LeaveEntryChanged exactly. Any other
            // reason value still reaches every subscriber, whatever the setting.
            if (m_oSettings.RefreshLeaveAutomaticallyNot && reasonMask == RequeryLeaveReasonEnum.LeaveEntryChanged)
                return;


            ArrayList invalid = new ArrayList();
            // Subscribers that throw ObjectDisposedException are removed only after enumeration
            // ends, so the loop itself never changes m_oSync.
            foreach (object o in m_oSync)
            {
                try // controls might be disposed but not removed
                {
                    IRequeryLeave2 fnRequery = (IRequeryLeave2)o;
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
