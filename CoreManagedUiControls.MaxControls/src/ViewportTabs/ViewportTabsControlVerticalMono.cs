/*
 * Holds a collection of viewport tabs and a set of presets as dependency properties, and binds its
 * own root element to itself so that the XAML reads them by path. The constructor gives each
 * instance its own Views collection, then binds the XAML-defined CollectionViewSource to Views.
 * Assigning a new Views later therefore feeds the view source too. A change callback moves the
 * collection-changed subscription to whichever collection is current. When loaded, the popup is
 * placed to the right and offset by half the size differences involving the add button.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using UiViewModels.ViewportTabs;

namespace CoreManagedUiControls.MaxControls.ViewportTabs
{
    public partial class ViewportTabsControlVerticalMono : UserControl
    {
        #region Views
        /// <summary>
        /// A reference-type default in metadata is one object shared by every instance. The
        /// constructor replaces it per instance, so tabs added to one control do not appear in
        /// another.
        /// </summary>
        public static readonly DependencyProperty ViewsProperty =
            DependencyProperty.Register ("Views", typeof (ObservableCollection<ViewportTab>),
            typeof (ViewportTabsControlVerticalMono), new PropertyMetadata (new ObservableCollection<ViewportTab> (),
                new PropertyChangedCallback (HandleViewsPropertyChanged)));

        public ObservableCollection<ViewportTab> Views {
            get { return (ObservableCollection<ViewportTab>)GetValue (ViewsProperty); }
            set { SetValue (ViewsProperty, value); }
        }

        /// <summary>
        /// The metadata callback must be static, so this one forwards to the instance whose
        /// property changed.
        /// </summary>
        private static void HandleViewsPropertyChanged (object sender,
            DependencyPropertyChangedEventArgs e)
        {
            ((ViewportTabsControlVerticalMono)sender).OnViewsChanged (e);
        }

        private void OnViewsChanged (DependencyPropertyChangedEventArgs e)
        {
            // The handler follows Views from the replaced collection to the new one.
            ObservableCollection<ViewportTab> oldViews = e.OldValue as ObservableCollection<ViewportTab>;
            // Without unhooking, the replaced collection would keep a reference to this control
            // and keep invoking its handler.
            if (oldViews != null)
                oldViews.CollectionChanged -= Views_CollectionChanged;

            ObservableCollection<ViewportTab> newViews = e.NewValue as ObservableCollection<ViewportTab>;
            if (newViews != null)
                newViews.CollectionChanged += Views_CollectionChanged;
        }

        private void Views_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
        }
        #endregion Views

        #region CanCreateMoreViews
        /// <summary>
        /// Defaults to true until a binding or caller sets it.
        /// </summary>
        public static readonly DependencyProperty CanCreateMoreViewsProperty =
            DependencyProperty.Register ("CanCreateMoreViews", typeof (bool), typeof (ViewportTabsControlVerticalMono),
            new PropertyMetadata (true));

        public bool CanCreateMoreViews {
            get { return (bool)GetValue (CanCreateMoreViewsProperty); }
            set { SetValue (CanCreateMoreViewsProperty, value); }
        }
        #endregion CanCreateMoreViews

        #region IsInAdding
        public static DependencyProperty IsInAddingProperty = DependencyProperty.Register ("IsInAdding",
            typeof (bool), typeof (ViewportTabsControlVerticalMono), new PropertyMetadata (false));

        public bool IsInAdding {
            get { return (bool)GetValue (IsInAddingProperty); }
            set { SetValue (IsInAddingProperty, value); }
        }
        #endregion IsInAdding

        #region IsEditingPresets
        /// <summary>
        /// Registered without metadata, so it reads as false, the default for bool, until set.
        /// </summary>
        public static readonly DependencyProperty IsEditingPresetsProperty =
            DependencyProperty.Register ("IsEditingPresets", typeof (bool),
            typeof (ViewportTabsControlVerticalMono));

        public bool IsEditingPresets {
            get {
                return (bool)GetValue(IsEditingPresetsProperty);
            }
            set {
                SetValue(IsEditingPresetsProperty, value);
            }
        }
        #endregion IsEditingPresets

        #region Orientation

        /// <summary>
        /// Orientation dependency property
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register ("Orientation", typeof (Orientation), typeof (ViewportTabsControlVerticalMono),
                new PropertyMetadata (Orientation.Horizontal));

        /// <summary>
        /// Orientation property
        /// </summary>
        public Orientation Orientation {
            get { return (Orientation)GetValue (OrientationProperty); }
            set { SetValue (OrientationProperty, value); }
        }
        #endregion Orientation

        #region CreateCommand

        /// <summary>
        /// CreateCommand dependency property
        /// </summary>
        public static readonly DependencyProperty CreateCommandProperty =
            DependencyProperty.Register ("CreateCommand", typeof (ICommand), typeof (ViewportTabsControlVerticalMono),
                new PropertyMetadata (null));

        /// <summary>
        /// CreateCommand property (ICommand)
        /// </summary>
        public ICommand CreateCommand {
            get { return (ICommand)GetValue (CreateCommandProperty); }
            set { SetValue (CreateCommandProperty, value); }
        }
        #endregion CreateCommand

        #region Presets
        /// <summary>
        /// Registered without metadata, so it is null until a caller or binding supplies a
        /// collection.
        /// </summary>
        public static readonly DependencyProperty PresetsProperty = DependencyProperty.Register ("Presets",
            typeof (ObservableCollection<ViewportPreset>), typeof (ViewportTabsControlVerticalMono));

        public ObservableCollection<ViewportPreset> Presets {
            get { return (ObservableCollection<ViewportPreset>)GetValue (PresetsProperty); }
            set { SetValue (PresetsProperty, value); }
        }
        #endregion Presets

        /// <summary>
        /// With no metadata, the handle reads as IntPtr.Zero until it is set.
        /// </summary>
        public static readonly DependencyProperty ContainingWindowHandleProperty =
            DependencyProperty.Register ("ContainingWindowHandle", typeof (IntPtr), typeof (ViewportTabsControlVerticalMono));

        public IntPtr ContainingWindowHandle {
            get { return (IntPtr)GetValue (ContainingWindowHandleProperty); }
            set { SetValue (ContainingWindowHandleProperty, value); }
        }

        public ViewportTabsControlVerticalMono ()
        {
            // In the designer, Views is filled with sample tabs before InitializeComponent runs,
            // so the XAML has something to show. At run time each control starts with an empty
            // collection of its own until a caller sets it.
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode (this)) {
                Views = new SampleData ();
            } else {
                Views = new ObservableCollection<ViewportTab> ();
            }

            InitializeComponent ();

            // Setting the root's DataContext to the control itself lets the XAML bind to these
            // dependency properties by plain path, without naming the control.
            RootElement.DataContext = this;

            // Init the collection views.
            CollectionViewSource source = (CollectionViewSource)FindResource ("CollectionView");
            Binding sourceBinding = new Binding ("Views");
            sourceBinding.Source = this;
            BindingOperations.SetBinding (source,
                CollectionViewSource.SourceProperty, sourceBinding);
        }

        private void ViewportTabsControl_Loaded(object sender, RoutedEventArgs e)
        {
            viewport_Popup.Placement = PlacementMode.Right;
            // Both offsets are halves of size differences. For a popup 100 high and a button 20
            // high the vertical offset is 40. For a control 60 wide and a button 20 wide the
            // horizontal offset is 20. The values come from the actual sizes at the moment this
            // runs.
            viewport_Popup.VerticalOffset = (viewport_Popup.ActualHeight - AddViewButton.ActualHeight) / 2;
            viewport_Popup.HorizontalOffset = (ActualWidth - AddViewButton.ActualWidth) / 2;
        }
    }
} 
