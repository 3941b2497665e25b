using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

using UiViewModels.ActionContainer;
using UiViewModels.Menu;

using System.Collections.ObjectModel;
using UiViewModels.Actions;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    /// <summary>
    /// <para> Converts a collection of panels into the name of the ones that has the longest display name. </para>
    /// <para> If it receives a control as a second parameter, it will use it to compute the name length. </para>
    /// </summary>
    public class PanelListToLongestPanelNameConverter : IMultiValueConverter
    {
        private static readonly PanelListToLongestPanelNameConverter Converter = new PanelListToLongestPanelNameConverter();

        #region Converter

        public object Convert (object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            // This accepts either panels or tabs. Tabs are flattened into all their panels.
            var panels = values [0] as IEnumerable<ToolbarPanel>;
            if (panels == null) {
                var menutabviewmodels = values [0] as IEnumerable<ToolbarTab>;
                if (menutabviewmodels == null)
                    return Binding.DoNothing;

                panels = new Collection<ToolbarPanel> ();
                foreach (var tabviewmodel in menutabviewmodels) {

                    foreach (var panel in tabviewmodel.Panels)
                        ((Collection<ToolbarPanel>)panels).Add (panel);

                }

                // An empty flattened list leaves the target unchanged. An empty panel list passed
                // in directly still falls through and returns "".
                if (Enumerable.Count (panels) == 0)
                    return Binding.DoNothing;
            }

            string longestName = "";
            double measuredLabelWidth = 0;

            // If it has a second value, use that as the control to measure change label.
            Control testpanel = null;
            if (values.Length > 1)
                testpanel = values[1] as Control;

            // The text is measured in a detached TextBlock. It uses the default font unless a
            // control is passed as values[1]. Rendered width, not character count, decides the
            // result, so "WW" can beat "iiii".
            var measuretextblock = new TextBlock ();

            if (testpanel != null) {
                measuretextblock.FontFamily = testpanel.FontFamily;
                measuretextblock.FontSize = testpanel.FontSize;
                measuretextblock.FontStyle = testpanel.FontStyle;
                measuretextblock.FontStretch = testpanel.FontStretch;
                measuretextblock.FontWeight = testpanel.FontWeight;
            }
           
            foreach ( var panel in panels) {
                measuretextblock.Text = panel.Name;

                // Measure the string
                measuretextblock.Measure (new Size (Double.PositiveInfinity, Double.PositiveInfinity));

                // The comparison is strict, so among equally wide names the first one wins. If
                // every name measures 0 wide, the result stays "".
                if (measuretextblock.DesiredSize.Width > measuredLabelWidth) {
                    longestName = panel.Name;
                    measuredLabelWidth = measuretextblock.DesiredSize.Width;
                }
            }

            return longestName;
        }

        public object[] ConvertBack (Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException ();
        }
        #endregion
    }
}
