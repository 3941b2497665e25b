using System.Windows.Controls;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    /// <summary>
    /// a list box that allows generic resizing of its contents
    /// </summary>
    public class SwitchListBox : ListBox
    {
        /// <summary>
        /// Defines the orientation of the panel for the listbox
        /// </summary>
        public static readonly System.Windows.DependencyProperty PanelOrientationProperty = System.Windows.DependencyProperty.Register(
            "PanelOrientation", typeof(Orientation), typeof(SwitchListBox));

        /// <summary>
        /// Wraps the dependency property so bindings, styles and XAML setters share one value; it
        /// registers with no default given, so it starts at Orientation.Horizontal.
        /// </summary>
        public Orientation PanelOrientation
        {
            get { return (Orientation)GetValue(PanelOrientationProperty); }
            set { SetValue(PanelOrientationProperty, value); }
        }
    }
}
