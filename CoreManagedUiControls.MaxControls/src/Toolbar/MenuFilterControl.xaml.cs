/*
 * Hosts a text filter box. CurrentFilter holds the filter string and DefaultText a second string,
 * both starting empty, and the XAML layout root is bound to the control itself.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    public partial class MenuFilterControl : UserControl
    {
        public static readonly DependencyProperty CurrentFilterProperty = DependencyProperty.Register(
           "CurrentFilter", typeof(string), typeof(MenuFilterControl), new PropertyMetadata(string.Empty));

        public string CurrentFilter
        {
            get { return (string)GetValue(CurrentFilterProperty); }
            set { SetValue(CurrentFilterProperty, value); }
        }

        public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.Register(
           "DefaultText", typeof(string), typeof(MenuFilterControl), new PropertyMetadata(string.Empty));

        public string DefaultText
        {
            get { return (string)GetValue(DefaultTextProperty); }
            set { SetValue(DefaultTextProperty, value); }
        }

        public MenuFilterControl()
        {
            InitializeComponent();
            // Only the layout root is rebound, so the control's own DataContext stays whatever its
            // host supplies, while the inner XAML binds to CurrentFilter and DefaultText.
            LayoutRoot.DataContext = this;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Focus landing on the control is moved into the filter text box so keystrokes go
            // straight into the filter.
            FilterTextBox.Focus();
        }

        private void CommandBinding_CanExecute_1(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
            // Marking the query handled stops it from routing further, so this command is always
            // reported as available.
            e.Handled = true;
        }

        private void CommandBinding_Executed_1(object sender, ExecutedRoutedEventArgs e)
        {
            // Clearing resets the filter to an empty string, matching its default, rather than to
            // null.
            CurrentFilter = string.Empty;
        }

    }
}
