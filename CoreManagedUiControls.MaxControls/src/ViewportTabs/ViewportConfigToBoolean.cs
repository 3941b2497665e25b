/*
 * Converts a viewport type to true only for Camera and to false for every other type. It is
 * one-way, and it works as its own markup extension by returning one shared instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using UiViewModels.ViewportTabs;

namespace CoreManagedUiControls.MaxControls.ViewportTabs
{
    internal class ViewportConfigToBoolean : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed as a ViewportType, so Perspective gives false. A value of any
            // other type throws.
            return (ViewportTab.ViewportType)value == ViewportTab.ViewportType.Camera;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private static readonly ViewportConfigToBoolean sConverter = new ViewportConfigToBoolean();

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return sConverter;
        }
    }
}
