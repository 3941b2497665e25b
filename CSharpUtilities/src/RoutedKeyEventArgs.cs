/*
 * Carries a Windows Forms key event's arguments together with the kind of key event that produced
 * them; both are fixed at construction and exposed read-only.
 */
using System;
using System.Windows.Forms;

namespace CSharpUtilities
{
    public class RoutedKeyEventArgs : EventArgs
    {
        /// <summary>
        /// The numeric values are set explicitly, so code can cast between these members and raw
        /// integers.
        /// </summary>
        public enum KeyEvent
        {
            KeyDown     = 0x0100,
            KeyUp       = 0x0101,
            KeyPress    = 0x0102
        }

        public RoutedKeyEventArgs(KeyEvent aEvent, KeyEventArgs e)
        {
            mEvent = aEvent;
            mArgs = e;
        }

        public KeyEvent Event
        {
            get
            {
                return mEvent;
            }
        }

        public KeyEventArgs EventArgs
        {
            get
            {
                return mArgs;
            }
        }

        private readonly KeyEvent mEvent;
        private readonly KeyEventArgs mArgs;
    }
}
