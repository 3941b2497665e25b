/*
 * A WPF user control that limits the height of its presets grid whenever its parent popup opens.
 * Assigning ParentPopup moves the Opened handler from the old popup to the new one, and each
 * opening calls AdjustMaxHeight. That method compares the control's screen top with
 * OffsetFromTopOfScreen plus the top of the containing native window, or plus zero when no handle
 * is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using UiViewModels.ViewportTabs;
using CSharpUtilities;

namespace CoreManagedUiControls.MaxControls.ViewportTabs
{
    /// <summary>
    /// Interaction logic for ViewportLayoutControl.xaml
    /// </summary>
    public partial class ViewportLayoutControl : UserControl
    {
        public static readonly DependencyProperty CreateCommandProperty = 
            DependencyProperty.Register("CreateCommand", typeof (ICommand), typeof (ViewportLayoutControl));

        public static readonly DependencyProperty IsEditingPresetsProperty =
            DependencyProperty.Register("IsEditingPresets", typeof (bool), typeof (ViewportLayoutControl));

        public static readonly DependencyProperty PresetsProperty =
            DependencyProperty.Register("Presets", typeof (ObservableCollection<ViewportPreset>),
                typeof (ViewportLayoutControl));

        public static readonly DependencyProperty ParentPopupProperty =
            DependencyProperty.Register("ParentPopup", typeof (Popup), typeof (ViewportLayoutControl), new PropertyMetadata(null, new PropertyChangedCallback(HandleParentPopupPropertyChanged)));

        public static readonly DependencyProperty ContainingWindowHandleProperty =
            DependencyProperty.Register("ContainingWindowHandle", typeof(IntPtr), typeof(ViewportLayoutControl));

        /// <summary>
        /// Below this available height the limit switches to a height based on the primary screen.
        /// </summary>
        private const int MinimumHeightThreshold = 75;

        public ViewportLayoutControl()
        {
            this.InitializeComponent();
            // Bindings inside DropDownBorder resolve against this control's own properties rather
            // than an inherited view model.
            this.DropDownBorder.DataContext = this;
            OffsetFromTopOfScreen = 200.0;
            this.ContainingWindowHandle = IntPtr.Zero;
        }

        /// <summary>
        /// Example: offset 200 and window top 100 give a minimum of 300. With the control top at
        /// 250, the bottom at 600 and fixed parts of 120, 20 and 20, the result is 600 - 160 - 300
        /// = 140, and that becomes the grid's MaxHeight.
        /// </summary>
        private void AdjustMaxHeight()
        {
            var controlPos = this.PointToScreen(new Point(0.0, 0.0));
            Rect containingRect;
            if (IntPtr.Zero != ContainingWindowHandle)
            {
                containingRect = WpfUtilities.GetNativeWindowRectInPixels(ContainingWindowHandle);
            }
            else
            {
                // An empty rectangle has Y of zero, so the minimum is just OffsetFromTopOfScreen.
                containingRect = new Rect(new Size(0.0, 0.0));
            }
            var minScreenHeight = OffsetFromTopOfScreen + containingRect.Y;
            if (controlPos.Y < minScreenHeight)
            {
                var controlBottom = this.PointToScreen(new Point(0, ActualHeight));

                var heightAvailable = controlBottom.Y - StandardLayoutsGrid.ActualHeight -
                    StandardViewsTitleBar.ActualHeight - PresetTitleBorder.ActualHeight - minScreenHeight;

                // When too little room is left, the limit uses the primary screen height minus the
                // three fixed sections.
                if(heightAvailable < MinimumHeightThreshold)
                {
                    heightAvailable = SystemParameters.PrimaryScreenHeight -
                        StandardLayoutsGrid.ActualHeight -
                        StandardViewsTitleBar.ActualHeight - PresetTitleBorder.ActualHeight;
                }
                PresetsGrid.MaxHeight = heightAvailable;

            }
            else
            {
                // A control below the minimum line gets the framework default MaxHeight, which
                // removes any limit set on an earlier opening.
                PresetsGrid.MaxHeight = (double)FrameworkElement.MaxHeightProperty.DefaultMetadata.DefaultValue;
            }
        }

        #region Properties

        public ICommand CreateCommand
        {
            get { return (ICommand)this.GetValue(CreateCommandProperty); }
            set { this.SetValue(CreateCommandProperty, value); }
        }

        public bool IsEditingPresets
        {
            get { return (bool)this.GetValue(IsEditingPresetsProperty); }
            set { this.SetValue(IsEditingPresetsProperty, value); }
        }

        public ObservableCollection<ViewportPreset> Presets
        {
            get { return (ObservableCollection<ViewportPreset>)this.GetValue(PresetsProperty); }
            set { this.SetValue(PresetsProperty, value); }
        }

        /// <summary>
        /// A plain CLR property, so it cannot be bound. It is read only when a popup opens.
        /// </summary>
        public double OffsetFromTopOfScreen { get; set; }

        /// <summary>
        /// Typed as object, but the change handler hooks only Popup instances. Any other value
        /// leaves no popup hooked.
        /// </summary>
        public object ParentPopup
        {
            get { return GetValue(ParentPopupProperty); }
            set { SetValue(ParentPopupProperty, value); }
        }
        
        /// <summary>
        /// A static callback required by PropertyMetadata that forwards to the instance that owns
        /// the property.
        /// </summary>
        private static void HandleParentPopupPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var thisControl = (ViewportLayoutControl)sender;
            thisControl.OnParentPopupChanged(e);
        }

        private void OnParentPopupChanged(DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as Popup;
            if (null != oldValue)
            {
                // Unhooking the previous popup stops it from triggering height changes after it
                // has been replaced.
                oldValue.Opened -= HandlePopupOpened;
            }
            
            var newValue = e.NewValue as Popup;
            if(null != newValue)
            {
                newValue.Opened += HandlePopupOpened;
            }
        }

        private void HandlePopupOpened(object sender, EventArgs e)
        {
            AdjustMaxHeight();
        }

        public IntPtr ContainingWindowHandle
        {
            get { return (IntPtr) GetValue(ContainingWindowHandleProperty); }
            set { SetValue(ContainingWindowHandleProperty, value); }
        }



        #endregion
    }
}
