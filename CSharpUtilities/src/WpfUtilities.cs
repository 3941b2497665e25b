using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

namespace CSharpUtilities
{
    /// <summary>
    /// Static helpers for WPF elements and the native windows that host them.
    /// </summary>
    public static class WpfUtilities
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        /// <summary>
        /// Lays text out on the pixel grid (display formatting) instead of at ideal positions, so
        /// small text looks sharp. The setting is inherited by every element below the target.
        /// </summary>
        public static void TurnOnSharpTextRendering(DependencyObject target)
        {
            TextOptions.SetTextFormattingMode(target, TextFormattingMode.Display);
        }

        /// <summary>
        /// Screen rectangle of a native window in device pixels. An invalid handle gives an empty
        /// rectangle at 0,0.
        /// </summary>
        public static Rect GetNativeWindowRectInPixels(IntPtr hWnd)
        {
            RECT rect;
            if (!GetWindowRect(hWnd, out rect))
            {
                return new Rect(new Size(0.0, 0.0));
            }

            return new Rect(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
        }
    }
}
