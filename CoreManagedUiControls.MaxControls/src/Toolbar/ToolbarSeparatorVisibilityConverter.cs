/*
 * Decides a separator's visibility from three booleans: enabled in view, first on its line, and
 * parent hidden. A separator that starts a line is collapsed when its parent is hidden; otherwise
 * it shows only if enabled.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    internal class ToolbarSeparatorVisibilityConverter : MarkupExtension, IMultiValueConverter
    {
        private static ToolbarSeparatorVisibilityConverter sInstance = new ToolbarSeparatorVisibilityConverter();

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Each value is unboxed directly, so the multi-binding must supply exactly these three
            // bools in this order. An unset or non-bool value throws InvalidCastException.
            bool enabledInView = (bool)values[0];
            bool firstElementOnLine = (bool)values[1];
            bool parentHidden = (bool)values[2];

            if (firstElementOnLine && parentHidden)
            {
                return Visibility.Collapsed;
            }

            return enabledInView ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns one shared instance for every XAML use, as the height converter does.
            return sInstance;
        }
    }
}
