using System;
using System.Windows.Forms;

namespace iKnow
{
    /// <summary>
    /// A hidden window of the program, named after it, that receives messages sent to the
    /// program from outside the main form (the installer's close request, 4025) and hands each
    /// one to m_wnd_custom_delegate when that is set.
    /// </summary>
    public class MessageReceiver
    {
        public delegate IntPtr WndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Called for every message the window receives.
        /// </summary>
        public WndProc m_wnd_custom_delegate;

        private ReceiverWindow m_window;

        /// <summary>
        /// Creates the window: not visible, with the given name as its caption.
        /// </summary>
        public MessageReceiver(string className)
        {
            m_window = new ReceiverWindow(this);
            CreateParams cp = new CreateParams();
            cp.Caption = className;
            m_window.CreateHandle(cp);
        }

        private class ReceiverWindow : NativeWindow
        {
            private MessageReceiver m_owner;

            public ReceiverWindow(MessageReceiver owner)
            {
                m_owner = owner;
            }

            protected override void WndProc(ref Message m)
            {
                if (m_owner.m_wnd_custom_delegate != null)
                {
                    m.Result = m_owner.m_wnd_custom_delegate(m.HWnd, (uint)m.Msg, m.WParam, m.LParam);
                }
                base.WndProc(ref m);
            }
        }
    }
}
