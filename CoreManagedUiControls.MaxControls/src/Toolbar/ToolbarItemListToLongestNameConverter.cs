/*
 * Turns a sequence of toolbar panels, or of toolbar tabs flattened into their panels, into one
 * string. The string joins the longest item title, a fixed padding and that item's shortcut text.
 * Flyout and icons-only panels and items without an action are left out. The shortcut is read by
 * reflection from the action's runtime type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;

using UiViewModels.ActionContainer;
using System.Collections.ObjectModel;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    class ToolbarItemListToLongestNameConverter : IValueConverter
    {
        private static ToolbarItemListToLongestNameConverter Converter = new ToolbarItemListToLongestNameConverter();
        /// <summary>
        /// Always placed between the title and the shortcut, so even a result with no items is this
        /// padding alone.
        /// </summary>
        private static readonly string PaddingString = "AAAA";

        #region Converter

        public object Convert (object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var panels = value as IEnumerable<ToolbarPanel>;
            // A panel sequence is used as given. A tab sequence is flattened, dropping null tabs,
            // null panels, flyout panels and icons-only panels. If no panels remain, the converter
            // returns Binding.DoNothing and the target keeps its value.
            if (panels == null) {
                var menutabviewmodels = value as IEnumerable<ToolbarTab>;
                if (menutabviewmodels == null) {
                    return Binding.DoNothing;
                }

                panels = new Collection<ToolbarPanel>();
                foreach (var tabviewmodel in menutabviewmodels) {
                    if (tabviewmodel != null) {
                        foreach (var panel in tabviewmodel.Panels) {
                            if (panel != null
                                && ! panel.IsFlyoutMode
                                && ! panel.IsIconsOnly)
                                ((Collection<ToolbarPanel>)panels).Add (panel);
                        }
                    }
                }

                if (Enumerable.Count (panels) == 0)
                    return Binding.DoNothing;

            }

            string longestName = "";
            var items = new Collection<ToolbarItem> ();
            // The flyout and icons-only filter runs again here so that panels passed in directly
            // are screened as well. Items without an Action are skipped.
            foreach (var panel in panels) {
                if (!panel.IsFlyoutMode &&  ! panel.IsIconsOnly) {
                    foreach (var item in panel.Items) {
                        if (item.Action != null)
                            items.Add (item);
                    }
                }
            }

            // OrderByDescending is stable, so among titles of equal length the first one met wins.
            // For example, "Open", "Save As" and "Close" give "Save As".
            var itemsByTitleLength = Enumerable.OrderByDescending (items, p => { return p.Title.Length; });
            string longestShortcut = "";
            if (Enumerable.Count (itemsByTitleLength) > 0) {
                var mi = Enumerable.ElementAt (itemsByTitleLength, 0);
                if (mi != null) {
                    longestName = mi.Title;
                    if (mi.Action != null) {
                        // The code looks up a public ShortcutString property on the action's
                        // runtime type. If the type has no such property, or it returns null, the
                        // shortcut part stays empty.
                        var t = mi.Action.GetType ();
                        if (t != null) {
                            var shortcutProperty = t.GetProperty ("ShortcutString");
                            object s = null;
                            if (shortcutProperty != null) {
                                s = shortcutProperty.GetValue (mi.Action, null);
                            }

                            if (s != null)
                                longestShortcut = s.ToString ();
                        }
                    }
                }
            }

            // A title of "Save As" with shortcut "Ctrl+S" gives "Save AsAAAACtrl+S". Panels with
            // no qualifying items give "AAAA".
            return longestName + PaddingString + longestShortcut;
        }

        public object ConvertBack (Object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException ();
        }
        #endregion
    }
}
