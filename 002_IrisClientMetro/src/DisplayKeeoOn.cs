/*
 * Keeps the display on by reference count over one lazily created DisplayRequest: each Activate
 * adds a RequestActive, each Deactivate releases one, and StopCompletely releases until the count
 * reaches zero.
 */
using Windows.System.Display;

namespace IrisClientMetro
{
    public static class DisplayKeeoOn
    {
        private static int m_nActivateTimes;
        private static DisplayRequest m_displayRequest;

        public static void Activate()
        {
            if (m_displayRequest == null)
            {
                m_displayRequest = new DisplayRequest();
            }
            m_nActivateTimes++;
            m_displayRequest.RequestActive();
        }

        public static void Deactivate()
        {
            // Extra Deactivate calls do nothing, so releases never outnumber requests.
            if (m_displayRequest != null && m_nActivateTimes > 0)
            {
                m_nActivateTimes--;
                m_displayRequest.RequestRelease();
            }
        }

        public static void StopCompletely()
        {
            while (m_nActivateTimes > 0)
            {
                Deactivate();
            }
        }
    }
}
