using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using UiViewModels.ActionContainer;
using UiViewModels.Actions;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    /// <summary>
    /// Utility methods for Toolbar/ribbons controls
    /// </summary>
    public static class MaxToolbarCommonFunctions
    {
        #region Constants

        /// <summary>
        /// Drag distance, in device-independent pixels, used when no
        /// "FloatingMenuTearoffThresholdInPixels" resource is found. A resource with that key must
        /// hold an int, or the cast in CheckMousePosForFloating throws.
        /// </summary>
        private static readonly int FloatingMenuTearoffThresholdInPixelsDefault = 20;

        // for GetDeviceCaps()
        private static readonly int LOGPIXELSX = 88;
        private static readonly int LOGPIXELSY = 90;

        #endregion

        #region Static Fields

        /// <summary>
        /// Built once by ScreenToDesktop and reused after that. default(Matrix) is the identity, so
        /// the DPI scale is all it ever holds.
        /// </summary>
        private static System.Windows.Media.Matrix DesktopMatrix;
        private static bool ValidDesktopMatrix = false; // don't use matrix if it hasnt been initialized properly.
        #endregion

        #region Platform Invocation

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hDC, int nIndex);

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// This FORCES a popup window to reposition itself to its current placement target 1 pixel off.
        /// This allows for popup windows that have their placement target set to still work if that placement target
        /// has changed its position after the popup has been opened.
        /// e.g. This is used on menuFlyout popups in Ribbons that are scrolled closed and opened.
        /// </summary>
        /// <param name="sender">should be a Popup control</param>
        public static void RepositionPopup(object sender)
        {
            Popup popup = sender as Popup;
            if (popup == null)
            {
                return;
            }

            // Moving the offset out and back leaves it unchanged, but it makes the popup recompute
            // its position against the placement target.
            popup.HorizontalOffset += 1.0;
            popup.HorizontalOffset -= 1.0;
        }

        /// <summary>
        /// Refresh any binding (single or multi) that is applied to control's dependency property.
        /// </summary>
        /// <param name="control"></param>
        /// <param name="prop"></param>
        public static void RefreshBoundProperty(FrameworkElement control, DependencyProperty prop)
        {
            if (control == null)
            {
                return;
            }

            // A plain binding takes precedence. The multi-binding is looked up only when prop has
            // no single binding.
            BindingExpression singleBinding = control.GetBindingExpression(prop);
            if (singleBinding != null)
            {
                singleBinding.UpdateTarget();
                return;
            }

            MultiBindingExpression multiBindings = BindingOperations.GetMultiBindingExpression(control, prop);
            if (multiBindings != null)
            {
                multiBindings.UpdateTarget();
            }
        }

        /// <summary>
        /// Force IconTextButtons with bindings to updates their content, both text and icons.
        /// This is needed if the content (text, bitmapsource, etc) is changed, but the the programmer isn't messing with the ObservableCollecation
        ///  the content is based off of (i.e. we aren't looking to appends, removes, etc. IconTextButtons within the parent control)
        /// </summary>
        /// <param name="parent"></param>
        public static void ForceContentBindingOnAll(DependencyObject parent)
        {
            if (parent == null)
            {
                return;
            }

            // The parent is refreshed before its descendants, depth first through the visual tree.
            // Only ContentControls are touched.
            ForceContentBinding(parent);
            ForceContentBindingOnChildren(parent);
        }

        /// <summary>
        /// Force all child IconTextButtons with bindings to updates their content, both text and icons.
        /// see ForceContentBindingOnAll.
        /// </summary>
        /// <param name="parent"></param>
        private static void ForceContentBindingOnChildren(DependencyObject parent)
        {
            int childrenCnt = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCnt; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                ForceContentBinding(child);
                ForceContentBindingOnChildren(child);
            }
        }

        /// <summary>
        /// Force updates for the content property of any ContentControl, particularly to force updates of Toolbar IconTextButtons.
        /// </summary>
        /// <param name="target"></param>
        public static void ForceContentBinding(DependencyObject target)
        {
            ContentControl cc = target as ContentControl;
            if (cc == null)
            {
                return;
            }

            RefreshBoundProperty(cc, ContentControl.ContentProperty);
        }

        /// <summary>
        /// Force updates for content on any UIElement in collection to also update its associated IconTextButton binding's.
        /// </summary>
        /// <param name="collection"></param>
        public static void ForceBindingOnCollection(ICollection collection)
        {
            // Each element must be a DependencyObject or the cast throws InvalidCastException.
            // Null elements pass the cast and are ignored by the callee.
            foreach (var element in collection)
            {
                ForceBindingOnIconTextButtonAll((DependencyObject)element);
            }
        }

        /// <summary>
        /// For iconTextButton that is rendered within this FrameworkElement and all child FrameworkElements, update its ParentIndex.
        /// This is needed dynamic shifting of iconTextButtons within Ribbons.
        /// </summary>
        /// <param name="parent"></param>
        public static void ForceBindingOnIconTextButtonAll(DependencyObject parent)
        {
            if (parent == null)
            {
                return;
            }

            ForceBindingOnIconTextButton(parent);
            ForceBindingOnIconTextButtonChildren(parent);
        }

        /// <summary>
        /// Recursively goes through each child element of the given FrameworkElement to find and update any iconTextButtons
        /// that might exist (as a child) of the original parent.
        /// </summary>
        /// <param name="parent"></param>
        private static void ForceBindingOnIconTextButtonChildren(DependencyObject parent)
        {
            int childrenCnt = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCnt; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                ForceBindingOnIconTextButton(child);
                ForceBindingOnIconTextButtonChildren(child);
            }
        }

        /// <summary>
        /// Force updates to all bindings on this IconTextButton AND its associated content.
        /// This method is specific to Toolbar ribbons, namely the ForceBindingOnCollection() method
        /// </summary>
        /// <param name="target"></param>
        public static void ForceBindingOnIconTextButton(DependencyObject target)
        {
            ContentControl cc = target as ContentControl;
            if (cc == null)
            {
                return;
            }

            ToolbarItem toolbarItem = cc.DataContext as ToolbarItem;
            // Only IconTextButtons whose DataContext is a non-separator ToolbarItem are refreshed.
            // Other controls are left alone.
            if (toolbarItem != null && toolbarItem.IsSeparator == false && cc is IconTextButton)
            {
                // must check this here because
                // for some reason IsEnabled does not properly (or at all?) update the IconTextButton when on threaded views.
                if (toolbarItem.Action != null && cc.IsEnabled != ((ICuiAction)toolbarItem.Action).IsEnabled)
                {
                    // The comparison above requires Action to implement ICuiAction. Dynamic
                    // dispatch resolves RaiseCanExecuteChanged at runtime and throws
                    // RuntimeBinderException if the action type has no such method.
                    dynamic actionDyn = toolbarItem.Action;
                    actionDyn.RaiseCanExecuteChanged();
                }

                // Content, check state and visibility are pulled from their sources again whether
                // or not the enabled state differed.
                RefreshBoundProperty(cc, ContentControl.ContentProperty);
                RefreshBoundProperty(cc, ToggleButton.IsCheckedProperty);
                RefreshBoundProperty(cc, FrameworkElement.VisibilityProperty);
            }
        }

        /// <summary>
        /// Matches a bool property-changed event such as IsEnabledChanged. NewValue is unboxed to
        /// bool, so a property of another type throws here.
        /// </summary>
        public static void ForceIconTextButtonBindingIfTrue(object sender, DependencyPropertyChangedEventArgs e)
        {
            // when IconTextButton.IsEnabled is true force content rebinding
            // IsEnabled and Visibility don't properly bind when the Panel is invisible. IsEnabled works if the window is hidden (or contaniner when floating panel and main window is hidden)
            // but doesn't work when container is visible (hidden specific tab pages). Visibility doesn't work at all.
            if ((bool)e.NewValue)
            {
                // Rebinds the whole subtree under sender, not just sender itself.
                MaxToolbarCommonFunctions.ForceBindingOnIconTextButtonAll(sender as DependencyObject);
            }
        }

        // Helper method to find resources for controls that don't have the current view's resources
        //   even though they are part of the current view.
        // e.g. floating window doesn't have an IsVisible (not null) until threaded views are visible.
        public static object GetXamlResource(FrameworkElement resorceHolder, string resourceName)
        {
            // Stays null when the key is missing, because FindResource throws
            // ResourceReferenceKeyNotFoundException rather than returning null.
            object resourceObj = null;
            try
            {
                resourceObj = resorceHolder.FindResource(resourceName);
            }
            catch (ResourceReferenceKeyNotFoundException)
            {
                /* noop - key wasnt found */
            }

            return resourceObj;
        }

        public static object GetXamlResource(FrameworkElement resorceHolder, string resourceName, object defaultValue)
        {
            object resourceObj = GetXamlResource(resorceHolder, resourceName);
            // A key that resolves to a null resource also falls back to defaultValue.
            if (resourceObj == null)
            {
                return defaultValue;
            }

            return resourceObj;
        }

        public static bool CheckMousePosForFloating(FrameworkElement sender, Point initialMousePos)
        {
            Point currentPos = Mouse.GetPosition(sender);

            int? dragThreshHold = (int)GetXamlResource(
                sender,
                "FloatingMenuTearoffThresholdInPixels",
                FloatingMenuTearoffThresholdInPixelsDefault);

            // True once the pointer has moved the threshold or more from where it was pressed.
            // With the default of 20, a move of (12, 16) has length 20 and tears off.
            return (initialMousePos - currentPos).Length >= dragThreshHold;
        }

        public static Point ScreenToDesktop(Point pos)
        {
            // The DPI is read from the screen DC on the first call only. Later calls reuse the
            // cached scale.
            if (!ValidDesktopMatrix)
            {
                IntPtr hdc;
                hdc = GetDC(new IntPtr(0));
                try
                {
                    int logX = GetDeviceCaps(hdc, LOGPIXELSX);
                    int logY = GetDeviceCaps(hdc, LOGPIXELSY);
                    // Converts device pixels to 96-DPI units. At 144 DPI the scale is 96/144, so
                    // screen point (300, 150) becomes (200, 100).
                    DesktopMatrix.Scale(96.0 / logX, 96.0 / logY);
                }
                finally
                {
                    // The screen DC is released even if GetDeviceCaps fails.
                    ReleaseDC(new IntPtr(0), hdc);
                }

                ValidDesktopMatrix = true;
            }

            return DesktopMatrix.Transform(pos);
        }

        public static MaxFloatingToolbar CreateAndPrepareFloatingPanelForDrag(
            MaxToolbar mainToolbar,
            ToolbarPanelInfo panelInfo,
            Point screenCoordinates)
        {
            // Nothing is created when there is no panel to float or no toolbar to own it, so
            // callers must handle null.
            if (panelInfo.IsEmpty())
            {
                return null;
            }

            if (mainToolbar == null)
            {
                return null;
            }

            // create the floating toolbar and add the panel to it
            var floatingPanel = new MaxFloatingToolbar();

            floatingPanel.MainToolbar = mainToolbar;

            // add MaxToolbar resources to the FloatingPanel
            foreach (ResourceDictionary rDict in mainToolbar.Resources.MergedDictionaries)
            {
                // The same dictionary instances are shared, so the floating window resolves the
                // toolbar's styles and resources.
                floatingPanel.Resources.MergedDictionaries.Add(rDict);
            }

            floatingPanel.ShowPanel(panelInfo);

            // The panel now belongs to the floating window. The caller's info is cleared and
            // reports IsEmpty afterwards.
            panelInfo.Reset();

            // Show it so that the height / width are calculated.
            floatingPanel.Show();

            // set the position of the window so it shows up near the mouse
            Point desktopCoords = CalcOffsetPos(
                floatingPanel,
                ScreenToDesktop(screenCoordinates));

            // Placed after Show because CalcOffsetPos reads ActualWidth, which is only measured
            // once the window is shown.
            floatingPanel.Left = desktopCoords.X;
            floatingPanel.Top = desktopCoords.Y;

            // Taken after Left and Top are set, so the offset comes from the final window
            // position.
            floatingPanel.SetDragOffset();

            // Capturing the mouse lets the new window keep receiving moves, so the drag continues
            // without a new press.
            floatingPanel.CaptureMouse();

            return floatingPanel;
        }

        private static Point CalcOffsetPos(MaxFloatingToolbar floatingWnd, Point oldPos)
        {
            // Puts the mouse 30% in from the left edge. A width of 200 with the mouse at X 500
            // gives Left 440. Y is raised by the window's OffsetForFloat.
            return new Point(
                oldPos.X - (floatingWnd.ActualWidth * 0.30),
                oldPos.Y - floatingWnd.OffsetForFloat);
        }

        #endregion

        /// <summary>
        /// Looks buttonName up in element's namescope. This only ever sets IsHighlighted to true
        /// and never clears it.
        /// </summary>
        internal static void ForceHighlightButton(FrameworkElement element, string buttonName)
        {
            if (element == null || string.IsNullOrEmpty(buttonName))
            {
                return;
            }

            var button = element.FindName(buttonName) as IconTextButton;
            if (button != null)
            {
                var toolbarItem = button.DataContext as ToolbarItem;
                if (toolbarItem != null)
                {
                    toolbarItem.IsHighlighted = true;
                }
            }
        }
    }
}
