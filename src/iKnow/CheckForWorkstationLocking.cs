using Microsoft.Win32;

namespace iKnow
{
    /// <summary>
    /// Follows the lock state of the workstation (Windows session lock / unlock).
    /// </summary>
    public class CheckForWorkstationLocking
    {
        /// <summary>
        /// True while the session is locked.
        /// </summary>
        public bool m_bLocked;

        public CheckForWorkstationLocking()
        {
        }

        public void Run()
        {
            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
        }

        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (e.Reason == SessionSwitchReason.SessionLock)
            {
                m_bLocked = true;
            }
            else if (e.Reason == SessionSwitchReason.SessionUnlock)
            {
                m_bLocked = false;
            }
        }
    }
}
