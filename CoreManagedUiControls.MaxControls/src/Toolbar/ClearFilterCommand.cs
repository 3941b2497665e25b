/*
 * Clears the filter text of a menu filter control and, unless the pointer is still over the popup
 * hosting it, ends browsing on the toolbar tab bound to that control. The class is both the XAML
 * markup extension and the command. ProvideValue hands back one shared static instance, so every
 * markup use runs the same object. The control arrives as the command parameter.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using UiViewModels.Actions;
using UiViewModels.Menu;

using UiViewModels.ActionContainer;
using CSharpUtilities;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    class ClearFilterCommand : MarkupExtension, ICommand
    {
        #region Constructor

        public ClearFilterCommand ()
        {
        }

        #endregion

        #region Attributes

        private static ClearFilterCommand sInstance = new ClearFilterCommand();

        #endregion

        #region ICommand Members

        public bool CanExecute (object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        private void RaiseCanExecuteChanged ()
        {
            DelegateCaller.Call (CanExecuteChanged, this, EventArgs.Empty);
        }

        #endregion

        /// <summary>
        /// Walks the logical Parent chain, not the visual tree, and returns the first Popup found.
        /// It returns null once the chain reaches the root or an ancestor that is not a
        /// FrameworkElement.
        /// </summary>
        private static Popup FindPopup (FrameworkElement e)
        {
            while ((e != null)) {
                if (e is Popup)
                    return (Popup)e;

                e = e.Parent as FrameworkElement;
            }

            return null;
        }

        public void Execute (object parameter)
        {
            var mfc = parameter as MenuFilterControl;
            if (mfc == null)
                return;

            // Browsing ends here only when the filter was already empty or the pointer is outside
            // the hosting popup. For example, with filter "ab" and the mouse over the popup, the
            // text becomes empty and the popup stays open. A second call, now with an empty
            // filter, sets IsBrowsing to false.
            if (! string.IsNullOrEmpty (mfc.CurrentFilter))
            {
                mfc.CurrentFilter = string.Empty;

                // if called from popup, don't close if mouse is hovering.
                var popup = FindPopup (mfc);
                if ((popup != null) && (popup.IsMouseOver))
                    return;
            }

            // If the DataContext is not a ToolbarTab, the command does nothing more.
            ToolbarTab viewmodel = mfc.DataContext as ToolbarTab;
            if (viewmodel != null)
                viewmodel.IsBrowsing = false;
        }

        public override object ProvideValue (IServiceProvider serviceProvider)
        {
            return sInstance;
        }
    }
}
