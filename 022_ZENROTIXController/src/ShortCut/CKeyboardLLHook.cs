namespace ZENROTIX.Controller.ShortCut
{
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Keyboard hook of the shortcut keys. A low-level Windows hook (WH_KEYBOARD_LL) does not
    /// exist under Mono, so the keys are taken from the controller's own message loop
    /// (Application.AddMessageFilter): every key-down and key-up that reaches a window of the
    /// controller is reported, and passed on unchanged. The shortcut acts only while a controller
    /// window is in front anyway.
    /// </summary>
    public class CKeyboardLLHook : IMessageFilter, IDisposable
    {
        /// <summary>Keyboard messages reported (Win32 message numbers).</summary>
        public enum eKeyboardMessage
        {
            WM_KEYDOWN = 0x0100,
            WM_KEYUP = 0x0101,
            WM_SYSKEYDOWN = 0x0104,
            WM_SYSKEYUP = 0x0105,
        }

        /// <summary>The key of a keyboard message.</summary>
        public class KbdLLHookStruct
        {
            public Keys vkCode;
        }

        public class KeyboardHookedEventArgs : EventArgs
        {
            private KbdLLHookStruct m_kbdHookStruct;
            private eKeyboardMessage m_keyBoardMsg;

            public KeyboardHookedEventArgs(eKeyboardMessage message, Keys key)
            {
                m_keyBoardMsg = message;
                m_kbdHookStruct = new KbdLLHookStruct();
                m_kbdHookStruct.vkCode = key;
            }

            public KbdLLHookStruct KbdHookStruct
            {
                get { return m_kbdHookStruct; }
            }

            public eKeyboardMessage KeyBoardMsg
            {
                get { return m_keyBoardMsg; }
            }
        }

        public delegate void KeyboardHookedEventHandler(object sender, KeyboardHookedEventArgs e);

        public event KeyboardHookedEventHandler OnKeyboardHooked;

        private bool m_started;

        /// <summary>Starts reporting keys; call it on the UI thread.</summary>
        public bool Start()
        {
            if (!m_started)
            {
                Application.AddMessageFilter(this);
                m_started = true;
            }
            return true;
        }

        /// <summary>Stops reporting keys.</summary>
        public bool Stop()
        {
            if (m_started)
            {
                Application.RemoveMessageFilter(this);
                m_started = false;
            }
            return true;
        }

        public void Dispose()
        {
            Stop();
        }

        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case (int)eKeyboardMessage.WM_KEYDOWN:
                case (int)eKeyboardMessage.WM_KEYUP:
                case (int)eKeyboardMessage.WM_SYSKEYDOWN:
                case (int)eKeyboardMessage.WM_SYSKEYUP:
                    KeyboardHookedEventHandler handler = OnKeyboardHooked;
                    if (handler != null)
                    {
                        eKeyboardMessage message = (eKeyboardMessage)m.Msg;
                        // System key messages (with Alt) count as the plain ones.
                        if (message == eKeyboardMessage.WM_SYSKEYDOWN)
                        {
                            message = eKeyboardMessage.WM_KEYDOWN;
                        }
                        else if (message == eKeyboardMessage.WM_SYSKEYUP)
                        {
                            message = eKeyboardMessage.WM_KEYUP;
                        }
                        handler(this, new KeyboardHookedEventArgs(message, (Keys)((int)m.WParam.ToInt64() & 0xFFFF)));
                    }
                    break;
            }
            return false;
        }
    }

}
