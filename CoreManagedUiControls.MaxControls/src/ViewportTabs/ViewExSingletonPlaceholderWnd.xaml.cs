/*
 * Stands in for a viewport view. It shows ViewportName through a binding to itself and raises
 * LoadViewRequested when its button is clicked.
 */
namespace CoreManagedUiControls.MaxControls.ViewportTabs
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using CoreManagedUiControls.Resources;

    using CSharpUtilities;

    /// <summary>
    /// Interaction logic for ViewExSingletonPlaceholderWnd.xaml
    /// </summary>
    public partial class ViewExSingletonPlaceholderWnd : UserControl
    {
        public event EventHandler<System.EventArgs> LoadViewRequested;

        /// <summary>
        /// The field is private, while the public ViewportName wrapper below reads and writes the
        /// value through it.
        /// </summary>
        private static readonly DependencyProperty ViewportNameProperty =
           DependencyProperty.Register("ViewportName", typeof(string), typeof(ViewExSingletonPlaceholderWnd), new PropertyMetadata());

        public string ViewportName
        {
            get { return (string)GetValue(ViewportNameProperty); }
            set { SetValue(ViewportNameProperty, value); }
        }

        public ViewExSingletonPlaceholderWnd()
        {
            InitializeComponent();
            RootElement.DataContext = this;
        }

        /// <summary>
        /// Wired from the markup. The button's RoutedEventArgs are passed through to
        /// LoadViewRequested subscribers unchanged, with this control as the sender.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DelegateCaller.Call(this.LoadViewRequested, this, e);
        }
    }
}
