/*
 * A search panel that exposes the filter text, the result items and two flags as dependency
 * properties, with its XAML bound through a layout root whose data context is the panel itself. It
 * routes incoming focus to the filter input, closes its hosting window when an element is clicked,
 * highlights the toolbar item under the mouse, and scrolls selected items into view. The handlers
 * take their sender from whichever element raised the event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    public partial class SearchPanel : UserControl
    {
        /// <summary>
        /// Defaults to null, unlike the filter control's CurrentFilter, which starts as an empty
        /// string.
        /// </summary>
        public static readonly DependencyProperty SearchFilterProperty = DependencyProperty.Register(
            "SearchFilter",
            typeof(string),
            typeof(SearchPanel),
            new FrameworkPropertyMetadata(null));

        public string SearchFilter
        {
            get { return (string)GetValue(SearchFilterProperty); }
            set { SetValue(SearchFilterProperty, value); }
        }

        /// <summary>
        /// Typed as object so any collection or view can be bound as the results.
        /// </summary>
        public static readonly DependencyProperty ResultItemsProperty = DependencyProperty.Register(
            "ResultItems",
            typeof(object),
            typeof(SearchPanel),
            new FrameworkPropertyMetadata(null));

        public object ResultItems
        {
            get { return GetValue(ResultItemsProperty); }
            set { SetValue(ResultItemsProperty, value); }
        }

        public static readonly DependencyProperty IsFilterAppliedProperty = DependencyProperty.Register(
            "IsFilterApplied",
            typeof(bool),
            typeof(SearchPanel),
            new PropertyMetadata(false));

        public bool IsFilterApplied
        {
            get { return (bool)GetValue(IsFilterAppliedProperty); }
            set { SetValue(IsFilterAppliedProperty, value); }
        }

        /// <summary>
        /// Starts true, so the results count as within the threshold until something sets it false.
        /// </summary>
        public static readonly DependencyProperty IsWithinResultsThresholdProperty = DependencyProperty.Register(
            "IsWithinResultsThreshold",
            typeof(bool),
            typeof(SearchPanel),
            new PropertyMetadata(true));

        public bool IsWithinResultsThreshold
        {
            get { return (bool)GetValue(IsWithinResultsThresholdProperty); }
            set { SetValue(IsWithinResultsThresholdProperty, value); }
        }

        public SearchPanel()
        {
            InitializeComponent();
            LayoutRoot.DataContext = this;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // Focus that lands on the panel itself is passed to the filter box, which hands it to
            // its text box, so typing goes straight into the search. Focus bubbling up from the
            // filter box is left where it is.
            if (e.OriginalSource == this)
            {
                MenuFilterInput.Focus();
            }
        }

        private void HandleClick(object sender, RoutedEventArgs e)
        {
            FrameworkElement senderElement = sender as FrameworkElement;

            if (senderElement == null)
            {
                return;
            }

            // Window.GetWindow walks up from the clicked element to its hosting window and yields
            // null when there is none, in which case the click does nothing.
            var parentWindow = Window.GetWindow(senderElement);

            if (parentWindow != null)
            {
                try
                {
                    parentWindow.Close();
                }
                catch (Exception)
                {
                    // window might've already been closed - ignore.
                }
            }
        }

        private void HandleMouseMoveOnGrid(object sender, MouseEventArgs e)
        {
            // The sender is searched by name for "iconTextButton". When that is an IconTextButton
            // whose DataContext is a ToolbarItem, the item's IsHighlighted is set true. A null
            // sender or any other match is ignored.
            MaxToolbarCommonFunctions.ForceHighlightButton(sender as FrameworkElement, "iconTextButton");
        }

        /// <summary>
        /// The cast throws if the sender is not a FrameworkElement. Otherwise the element asks its
        /// scrolling ancestors to bring it into view.
        /// </summary>
        private void BringItemIntoViewWhenSelected(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).BringIntoView();
        }
    }
}
