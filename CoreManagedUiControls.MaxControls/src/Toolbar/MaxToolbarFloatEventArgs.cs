using System;
using System.Windows;
using System.Windows.Controls;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    /// <summary>
    /// Defines the data for the toolbar "floating" event
    /// This event is called right before a toolbar is "floated"
    ///     This gives the client a chance to do some setup to the window, 
    ///     like, size it or position it
    /// </summary>
    public class MaxToolbarFloatEventArgs :EventArgs
    {
        /// <summary>
        /// The window is passed in before the toolbar floats into it, so handlers can size or place
        /// it first.
        /// </summary>
        public MaxToolbarFloatEventArgs(Window floatingPanelWindow)
        {
            FloatingPanelWindow = floatingPanelWindow;
        }

        /// <summary>
        /// Set only by the constructor, so every handler of one event sees the same window.
        /// </summary>
        public Window FloatingPanelWindow
        {
            get;
            private set;
        }
    }
}
