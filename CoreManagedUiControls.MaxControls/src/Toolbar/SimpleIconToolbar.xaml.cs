/*
 * A user control showing toolbar items, whose loaded instances are tracked in one static list
 * shared by all instances. A single dispatcher timer, created in the static constructor, walks
 * every tracked instance's visual tree on each tick to refresh IconTextButton bindings, and
 * re-raises CanExecuteChanged where an item's enabled state has drifted. Loaded and Unloaded add
 * and remove instances, starting the timer when the list goes from empty to one and stopping it
 * when it empties again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Threading;
using UiViewModels.ActionContainer;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    /// <summary>
    /// Control for display toolbar items as a collection of buttons with icons on an image.
    /// </summary>
    public partial class SimpleIconToolbar : UserControl
    {
        #region Constructors and Destructors

        static SimpleIconToolbar()
        {
            SimpleToolbarList = new List<SimpleIconToolbar>();

            // The timer belongs to the dispatcher of the thread running the static constructor and
            // ticks at idle priority. With the 750 ms interval, each refresh waits at least 0.75 s
            // and also until that dispatcher has no higher-priority work.
            Timer = new DispatcherTimer(
                TimeSpan.FromMilliseconds(750.0),
                DispatcherPriority.ApplicationIdle,
                OnTimeBeforeRefreshElapsed,
                Dispatcher.CurrentDispatcher);
        }

        public SimpleIconToolbar()
        {
            InitializeComponent();
            LayoutRoot.DataContext = this;
            this.Loaded += SimpleIconToolbar_Loaded;
            this.Unloaded += SimpleIconToolbar_Unloaded;
        }

        void SimpleIconToolbar_Loaded(object sender, RoutedEventArgs e)
        {
            // The count is checked before adding, so Start runs only for the first instance loaded
            // into an empty list.
            if (SimpleToolbarList.Count == 0)
            {
                Timer.Start();
            }

            SimpleToolbarList.Add(this);
        }

        void SimpleIconToolbar_Unloaded(object sender, RoutedEventArgs e)
        {
            // Remove drops one occurrence only. If Loaded fired twice for an instance without an
            // Unloaded in between, a copy stays in the list and the timer keeps running.
            SimpleToolbarList.Remove(this);
            if (SimpleToolbarList.Count == 0)
            {
                Timer.Stop();
            }
        }
        #endregion

        #region Properties

        private static List<SimpleIconToolbar> SimpleToolbarList { get; set; }

        private static void OnTimeBeforeRefreshElapsed(object sender, EventArgs e)
        {
            // Each tracked toolbar becomes the root of a recursive visual-tree walk in
            // ForceBindingOnIconTextButtonAll. An empty list makes the tick do nothing.
            MaxToolbarCommonFunctions.ForceBindingOnCollection(SimpleToolbarList);
        }

        private static DispatcherTimer Timer { get; set; }


        #region Items

        /// <summary>
        /// No default value is given, so Items starts null until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(
            "Items",
            typeof(System.Collections.ObjectModel.ObservableCollection<UiViewModels.ActionContainer.ToolbarItem>),
            typeof(SimpleIconToolbar),
            new PropertyMetadata()
            );

        public ObservableCollection<ToolbarItem> Items
        {
            get { return (ObservableCollection<ToolbarItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        #endregion

        #region PanelOrientation

        public static readonly DependencyProperty PanelOrientationProperty = DependencyProperty.Register(
            "PanelOrientation",
            typeof(Orientation),
            typeof(SimpleIconToolbar),
            new PropertyMetadata(Orientation.Horizontal)
            );

        public Orientation PanelOrientation
        {
            get { return (Orientation)GetValue(PanelOrientationProperty); }
            set { SetValue(PanelOrientationProperty, value); }
        }

        #endregion

        #endregion
    }
}
