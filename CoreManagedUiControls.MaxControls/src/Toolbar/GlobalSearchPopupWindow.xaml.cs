/*
 * Backs a search popup window whose results, highlight index and actions come from a
 * GlobalSearchViewModel held in a dependency property. The root element's DataContext is the
 * window itself, so the XAML reaches the view model through the ViewModel property. Each
 * activation moves focus to the search box. The key handler closes the window on Return or Escape,
 * with Return first capturing the highlighted enabled action and running it after the close. Up
 * and Down move the highlight with wrap-around and keep the items' IsHighlighted flags in step.
 * AlreadyClosing turns true as soon as a close begins.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;

using UiViewModels.ActionContainer;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    /// <summary>
    /// Interaction logic for GlobalSearchPopupWindow.xaml
    /// </summary>
    public partial class GlobalSearchPopupWindow : Window
    {

        #region ViewModel

        /// <summary>
        /// The default is null, and while ViewModel is null the key handler ignores every key.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register ("ViewModel", typeof (GlobalSearchViewModel),
            typeof (GlobalSearchPopupWindow), new FrameworkPropertyMetadata (null));

        public GlobalSearchViewModel ViewModel {
            get { return this.GetValue (ViewModelProperty) as GlobalSearchViewModel; }
            set { this.SetValue (ViewModelProperty, value); }
        }
        #endregion ViewModel

        ////to flag that this Window is in it's way into closing
        public bool AlreadyClosing {
            get;
            set;
        }

        /// <summary>
        /// AlreadyClosing is set before the base raises Closing. It therefore stays true even if a
        /// Closing handler cancels the close.
        /// </summary>
        protected override void OnClosing (CancelEventArgs e)
        {
            AlreadyClosing = true;
            base.OnClosing (e);
        }

        public GlobalSearchPopupWindow () {
            InitializeComponent ();

            // Binding the root to the window rather than to the view model lets the XAML bind to
            // ViewModel and any other window property by path.
            LayoutRoot.DataContext = this;
            
            AlreadyClosing = false;
        }

        protected override void OnActivated (EventArgs e) {
            base.OnActivated (e);
            // Every activation puts keyboard focus in the search box, so typing goes there
            // whenever the window comes forward.
            SearchControl.Focus ();
        }

        private void HandlePreviewKeyDown (object sender, KeyEventArgs e) {
            if (ViewModel == null)
                return;

            bool closing = false;
            switch (e.Key) {
            case Key.Return: // execute highlighted action
                ICuiActionCommand commandToExecute = null;
                // A command is captured only when there is at least one result and a highlight. A
                // missing or disabled action still closes the window, but runs nothing.
                if (ViewModel.ResultItems.Count >= 1 && ViewModel.HighlightedIndex != -1) {
                    ToolbarItem itemToExecute = ViewModel.ResultItems [ViewModel.HighlightedIndex];
                    if (itemToExecute.Action != null && itemToExecute.Action.IsEnabled)
                        commandToExecute = itemToExecute.Action;
                }
                // The command runs after Close returns. Setting closing also sends flow through
                // the block at the end, which calls Close a second time and swallows any
                // exception.
                closing = true;     // execute wil close the window
                Close ();           // close window
                if (commandToExecute != null)
                    commandToExecute.Execute (null);
                break;

            case Key.Escape:  // close without executing
                closing = true;
                break;

            case Key.Down:
                // With a single result, Down does nothing. The modulo wraps the last result back
                // to the first. For example, with 3 results, index 2 goes to 0, and -1 (nothing
                // highlighted) goes to 0.
                if (ViewModel.ResultItems.Count > 1) {
                    if (ViewModel.HighlightedIndex != -1)
                        ViewModel.ResultItems [ViewModel.HighlightedIndex].IsHighlighted = false;
                    ViewModel.HighlightedIndex += 1;
                    ViewModel.HighlightedIndex %= ViewModel.ResultItems.Count;
                    ViewModel.ResultItems [ViewModel.HighlightedIndex].IsHighlighted = true;
                }
                break;

            // With more than one result, Up clears the old highlight and steps back, wrapping to
            // the last result. With 3 results, 1 goes to 0 and 0 goes to 2. A value of -1 (nothing
            // highlighted) becomes -2 and also goes to 2.
            case Key.Up:
                if (ViewModel.ResultItems.Count > 1) {
                    if (ViewModel.HighlightedIndex != -1)
                        ViewModel.ResultItems [ViewModel.HighlightedIndex].IsHighlighted = false;
                    ViewModel.HighlightedIndex -= 1;
                    if (ViewModel.HighlightedIndex < 0) {
                        ViewModel.HighlightedIndex = ViewModel.ResultItems.Count - 1;
                    }
                    ViewModel.ResultItems [ViewModel.HighlightedIndex].IsHighlighted = true;
                }
                break;
            }

            // Return and Escape both end here, and any exception from Close is discarded.
            if (closing) {
                try {
                    Close ();
                } catch (Exception) {
                    // Nothing we can do, that's probably a residual window that we are 
                    // trying to close.
                }
            }
        }
    }
}
