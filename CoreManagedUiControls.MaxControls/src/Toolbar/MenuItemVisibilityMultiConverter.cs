/*
 * Decides a menu item's visibility from three bound values. These are the filter-mode flag, the
 * item's filter-condition flag, and the element that owns the binding. The item shows only when
 * filter mode is off and the item is in the filter condition. Every item shows in the designer.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;
using UiViewModels.ActionContainer;
using System.ComponentModel;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    class MenuItemVisibilityMultiConverter : IMultiValueConverter
    {
        public object Convert (object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than three values leaves the target unchanged. values[0] must hold a boxed
            // bool for the cast below.
            if (values.Length < 3)
                return Binding.DoNothing;

            var owningElement = values[2] as FrameworkElement;
            if (owningElement != null) {
                if (DesignerProperties.GetIsInDesignMode (owningElement))
                    return Visibility.Visible;
            }

            bool isInFilterMode = (bool)values[0];
            bool? isInFilterCondition = null;
            // A non-bool second value counts as not in the condition. So (false, true) gives
            // Visible, (true, true) gives Collapsed and (false, null) gives Collapsed.
            if (values [1] is bool)
                isInFilterCondition = (bool)values [1];

            return (!isInFilterMode && isInFilterCondition.HasValue && isInFilterCondition.Value)
                ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack (Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException ();
        }
    }
}
