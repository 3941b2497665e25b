using System.Runtime.InteropServices;
using System.Windows;

namespace CSharpUtilities.Wpf
{
    /// <summary>
    /// Mouse queries that do not depend on any WPF element.
    /// </summary>
    public static class MouseUtils
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorPos(out POINT lpPoint);

        /// <summary>
        /// The cursor position on the desktop in device pixels, not scaled for DPI, read from
        /// Windows rather than from WPF's mouse device, so it is current even while no WPF
        /// window has the mouse.
        /// </summary>
        public static Point GetMouseAbsoluteScreenPositionNative()
        {
            POINT point;
            GetCursorPos(out point);
            return new Point(point.X, point.Y);
        }
    }
}
