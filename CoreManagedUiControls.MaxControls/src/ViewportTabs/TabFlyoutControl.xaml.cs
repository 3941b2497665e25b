/*
 * A flyout panel for a viewport tab. It exposes dependency properties for the tab name, its status
 * and whether to show it, a delete switch with its command and parameter, and a create-preset
 * command with its parameter. Its markup binds to these properties because LayoutRoot's
 * DataContext is the control itself. The code-behind never executes the commands; it only stores
 * them for the markup to bind. Mouse-down events are marked handled here, so a click inside the
 * flyout stops before it reaches the parent tab.
 */
namespace CoreManagedUiControls.MaxControls.ViewportTabs
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using CSharpUtilities;

    using UiViewModels.ViewportTabs;

    /// <summary>
    /// Interaction logic for TabFlyoutControl.xaml
    /// </summary>
    public partial class TabFlyoutControl : UserControl
    {
        public TabFlyoutControl()
        {
            InitializeComponent();
            // Setting the context on LayoutRoot instead of the control leaves the control's own
            // DataContext free for the bindings a parent places on these properties.
            LayoutRoot.DataContext = this;
            this.MouseDown += this.HandleMouseClicks;
        }

        // We handle mouse events on this allowing the parent tab to not get active when the user clicks around in here.
        private void HandleMouseClicks(object sender, MouseButtonEventArgs e)
        {
            // Only the bubbling MouseDown stops here. Ancestors that registered with
            // handledEventsToo, and the earlier preview events, still see the click.
            e.Handled = true;
        }

        /// <summary>
        /// Registrations without metadata take the type's default value: null for TabName and the
        /// commands, false for DeleteEnabled, and the enum's zero value for TabStatus.
        /// </summary>
        public static readonly DependencyProperty TabNameProperty = DependencyProperty.Register("TabName", typeof(string), typeof(TabFlyoutControl));
        public static readonly DependencyProperty DeleteEnabledProperty = DependencyProperty.Register("DeleteEnabled", typeof(bool), typeof(TabFlyoutControl));
        public static readonly DependencyProperty CreatePresetProperty = DependencyProperty.Register("CreatePreset", typeof(ICommand), typeof(TabFlyoutControl));
        public static readonly DependencyProperty CreatePresetParameterProperty = DependencyProperty.Register("CreatePresetParameter", typeof(object), typeof(TabFlyoutControl));
        public static readonly DependencyProperty DeleteCommandProperty = DependencyProperty.Register("DeleteCommand", typeof(ICommand), typeof(TabFlyoutControl));
        public static readonly DependencyProperty DeleteParameterProperty = DependencyProperty.Register("DeleteParameter", typeof(object), typeof(TabFlyoutControl));
        public static readonly DependencyProperty TabStatusProperty = DependencyProperty.Register("TabStatus", typeof(ViewportTab.ViewportTabStatus), typeof(TabFlyoutControl));
        /// <summary>
        /// Status text stays hidden unless ShowStatus is set to true.
        /// </summary>
        public static readonly DependencyProperty ShowStatusProperty = DependencyProperty.Register("ShowStatus", typeof(bool), typeof(TabFlyoutControl), new FrameworkPropertyMetadata(false));

        public string TabName
        {
            get { return (string)GetValue(TabNameProperty); }
            set { SetValue(TabNameProperty, value); }
        }
        public bool DeleteEnabled
        {
            get { return (bool)GetValue(DeleteEnabledProperty); }
            set { SetValue(DeleteEnabledProperty, value); }
        }
        public ICommand CreatePreset
        {
            get { return (ICommand)GetValue(CreatePresetProperty); }
            set { SetValue(CreatePresetProperty, value); }
        }
        public object CreatePresetParameter
        {
            get { return GetValue(CreatePresetParameterProperty); }
            set { SetValue(CreatePresetParameterProperty, value); }
        }
        public ICommand DeleteCommand
        {
            get { return (ICommand)GetValue(DeleteCommandProperty); }
            set { SetValue(DeleteCommandProperty, value); }
        }
        public object DeleteParameter
        {
            get { return GetValue(DeleteParameterProperty); }
            set { SetValue(DeleteParameterProperty, value); }
        }

        public ViewportTab.ViewportTabStatus TabStatus
        {
            get { return (ViewportTab.ViewportTabStatus)GetValue(TabStatusProperty); }
            set { SetValue(TabStatusProperty, value); }
        }
        public bool ShowStatus
        {
            get { return (bool)GetValue(ShowStatusProperty); }
            set { SetValue(ShowStatusProperty, value); }
        }
    }
}
