/*
 * Builds a single-viewport visual from its XAML, makes itself LayoutRoot's data context and
 * exposes IsExtendedView as a bindable flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace CoreManagedUiControls.MaxControls.ViewportTabs
{
    /// <summary>
    /// Interaction logic for ViewportRepresentationControl.xaml
    /// </summary>
    public partial class ViewportRepresentationControl
    {
        /// <summary>
        /// Registered without metadata, so it starts false, and no code here reacts to its changes.
        /// </summary>
        public static readonly DependencyProperty IsExtendedViewProperty = DependencyProperty.Register("IsExtendedView", typeof(bool), typeof(ViewportRepresentationControl));
        public bool IsExtendedView
        {
            get => (bool)GetValue(IsExtendedViewProperty);
            set => SetValue(IsExtendedViewProperty, value);
        }

        public ViewportRepresentationControl()
        {
            InitializeComponent();
            LayoutRoot.DataContext = this;
        }
    }
}
