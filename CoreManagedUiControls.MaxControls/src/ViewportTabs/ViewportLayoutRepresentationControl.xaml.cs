/*
 * Arranges four viewport placeholders, Viewport1 to Viewport4, inside a grid of three rows and
 * three columns so the picture matches the current ViewLayout value. A static table, filled once
 * by the static constructor, maps each listed layout to three row heights, three column widths and
 * each viewport's row, column and spans. AdjustRepresentationForLayout copies one table entry onto
 * the named grid elements. It runs from the instance constructor for the starting value and from
 * the ViewLayout change callback on every later change. ViewportConfigs is exposed as a dependency
 * property but is not read by this code.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using UiViewModels.ViewportTabs;

namespace CoreManagedUiControls.MaxControls.ViewportTabs
{
    /// <summary>
    /// Interaction logic for ViewportLayoutRepresentationControl.xaml
    /// </summary>
    public partial class ViewportLayoutRepresentationControl
    {
        /// <summary>
        /// Holds one layout's grid geometry. GridRows and GridColumns carry three lengths each,
        /// applied in order to Row1..Row3 and Column1..Column3. Each Viewport array carries four
        /// values, with index 0 going to Viewport1 and index 3 going to Viewport4.
        /// AdjustRepresentationForLayout reads these fixed indexes, so a shorter array would throw
        /// IndexOutOfRangeException.
        /// </summary>
        private struct GridParameter
        {
            public GridLength[] GridRows { get; set; }
            public GridLength[] GridColumns { get; set; }
            /// <summary>
            /// Index 4 lies past the three grid rows, and WPF places such a child in the last row.
            /// Every table entry that uses 4 sizes the last row and the last column to 0, so that
            /// viewport takes no visible space.
            /// </summary>
            public int[] ViewportRows { get; set; }
            public int[] ViewportRowSpans { get; set; }
            public int[] ViewportColumns { get; set; }
            public int[] ViewportColumnSpans { get; set; }
        }

        /// <summary>
        /// No metadata is given, so the default is null, and setting this property triggers no
        /// relayout.
        /// </summary>
        public static readonly DependencyProperty ViewportConfigsProperty = DependencyProperty.Register("ViewportConfigs", typeof(ObservableCollection<ViewportTab.ViewportType>), typeof(ViewportLayoutRepresentationControl));


        /// <summary>
        /// Starts as Quad. WPF does not call HandleViewLayoutPropertyChanged for a default value,
        /// so the constructor has to apply the starting layout itself.
        /// </summary>
        public static readonly DependencyProperty ViewLayoutProperty = DependencyProperty.Register("ViewLayout", typeof(ViewportTab.ViewportLayout), typeof(ViewportLayoutRepresentationControl),
            new PropertyMetadata(ViewportTab.ViewportLayout.Quad, HandleViewLayoutPropertyChanged));

        public ViewportLayoutRepresentationControl()
        {
            // Must run first because it creates the Row, Column and Viewport elements that
            // AdjustRepresentationForLayout writes to; before this call those fields are null.
            InitializeComponent();
            // Bindings declared under LayoutRoot then resolve against this control's own
            // properties.
            LayoutRoot.DataContext = this;
            // In a freshly built control this applies the Quad entry, giving two equal rows and
            // columns with one viewport per cell.
            AdjustRepresentationForLayout(ViewLayout);
        }

        public ObservableCollection<ViewportTab.ViewportType> ViewportConfigs
        {
            get => (ObservableCollection<ViewportTab.ViewportType>)GetValue(ViewportConfigsProperty);
            set => SetValue(ViewportConfigsProperty, value);
        }
        public ViewportTab.ViewportLayout ViewLayout
        {
            get => (ViewportTab.ViewportLayout)GetValue(ViewLayoutProperty);
            set => SetValue(ViewLayoutProperty, value);
        }

        /// <summary>
        /// Only the static constructor adds entries; afterwards the table is only read, and all
        /// instances share it. A layout value with no entry here leaves the grid unchanged.
        /// </summary>
        private static readonly Dictionary<ViewportTab.ViewportLayout, GridParameter> LayoutToGridDefinitions =
            new Dictionary<ViewportTab.ViewportLayout, GridParameter>();

        /// <summary>
        /// Runs once, before the first instance is built, so the table is complete when a
        /// constructor first calls AdjustRepresentationForLayout. Dictionary.Add throws on a
        /// repeated key, so listing the same layout twice would make type initialization fail.
        /// </summary>
        static ViewportLayoutRepresentationControl()
        {
            // Parses with the invariant culture, so "0.5*" is read as a star weight of 0.5
            // whatever the current culture is. "*" means weight 1, and "0" is an absolute length
            // of zero pixels.
            var gridLengthConverter = new GridLengthConverter();

            // Viewport1 sits in row 0, column 0, the only non-zero row and column, so it fills the
            // control; the other three viewports go to index 4 and vanish.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.SingleViewport, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 4, 4, 4 },
                ViewportRowSpans = new[] { 1, 1, 1, 1 },
                ViewportColumns = new[] { 0, 4, 4, 4 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Columns split the width 0.524 to 0.476, so on a 1000-pixel-wide control Viewport1 in
            // column 0 gets 524 pixels and Viewport2 in column 1 gets 476. Star weights are
            // relative, so they need not add up to 1.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.DualHorizontalViewport, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.524*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.476*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 0, 4, 4 },
                ViewportRowSpans = new[] { 1, 1, 1, 1 },
                ViewportColumns = new[] { 0, 1, 4, 4 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Uses two equal rows and columns. Viewport1 and Viewport2 stack in column 0, while
            // Viewport3 spans both rows of column 1.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.DualHorizontalViewportWithSmallerLeft, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 1, 0, 4 },
                ViewportRowSpans = new[] { 1, 1, 2, 1 },
                ViewportColumns = new[] { 0, 0, 1, 4 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Three rows of weight 0.33 stack Viewport1..Viewport3 in column 0. Viewport4 spans
            // all three rows of column 1, which is twice as wide as column 0 (0.66 to 0.33).
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.DualHorizontalViewportWithSmallerRight, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.66*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 1, 2, 0 },
                ViewportRowSpans = new[] { 1, 1, 1, 3 },
                ViewportColumns = new[] { 0, 0, 0, 1 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Rows and columns are 0.5* each, with the third of each at 0. The positions (0,0),
            // (0,1), (1,0) and (1,1) put one viewport in each quarter, in reading order.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.Quad, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 0, 1, 1 },
                ViewportRowSpans = new[] { 1, 1, 1, 1 },
                ViewportColumns = new[] { 0, 1, 0, 1 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Uses one full-width column with rows weighted 0.33 and 0.66. Viewport1 on top takes
            // a third of the height, and Viewport2 below takes two thirds.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.QuadWithWAllLeft, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.66*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 1, 4, 4 },
                ViewportRowSpans = new[] { 1, 1, 1, 1 },
                ViewportColumns = new[] { 0, 0, 4, 4 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Viewport1 spans both rows of column 0, and Viewport2 and Viewport3 stack in column
            // 1.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.QuadWithWAllRight, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 0, 1, 4 },
                ViewportRowSpans = new[] { 2, 1, 1, 1 },
                ViewportColumns = new[] { 0, 1, 1, 4 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Viewport1 spans all three rows of column 0 at 70 percent of the width.
            // Viewport2..Viewport4 stack in column 1, which has the other 30 percent.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.QuadWithWAllBottom, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.7*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.3*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 0, 1, 2 },
                ViewportRowSpans = new[] { 3, 1, 1, 1 },
                ViewportColumns = new[] { 0, 1, 1, 1 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Uses the same placement as the one-column 0.33/0.66 entry with the weights swapped,
            // so Viewport1 on top takes two thirds of the height.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.QuadWithWAllTop, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.66*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 1, 4, 4 },
                ViewportRowSpans = new[] { 1, 1, 1, 1 },
                ViewportColumns = new[] { 0, 0, 4, 4 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Viewport1 spans both columns of row 0, and Viewport2 and Viewport3 sit side by side
            // in row 1.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.DualVerticalViewport, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 1, 1, 4 },
                ViewportRowSpans = new[] { 1, 1, 1, 1 },
                ViewportColumns = new[] { 0, 0, 1, 4 },
                ViewportColumnSpans = new[] { 2, 1, 1, 1 }
            });

            // All three rows and columns are non-zero here. Viewport1 spans rows 0 and 1 across
            // all three columns, and Viewport2..Viewport4 fill the three cells of row 2. That
            // row's weight of 0.343 gives it slightly more than a third of the height.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.TripleViewport, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.328*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.329*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0.343*") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.334*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.334*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0.332*") },
                ViewportRows = new[] { 0, 2, 2, 2 },
                ViewportRowSpans = new[] { 2, 1, 1, 1 },
                ViewportColumns = new[] { 0, 0, 1, 2 },
                ViewportColumnSpans = new[] { 3, 1, 1, 1 }
            });

            // Two equal rows in one full-width column place Viewport1 above Viewport2.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.WAll, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 1, 4, 4 },
                ViewportRowSpans = new[] { 1, 1, 1, 1 },
                ViewportColumns = new[] { 0, 0, 4, 4 },
                ViewportColumnSpans = new[] { 1, 1, 1, 1 }
            });

            // Viewport1 and Viewport2 share row 0 side by side, and Viewport3 spans both columns
            // of row 1.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.StackedFullWithLeftRigthSplit, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.5*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                ViewportRows = new[] { 0, 0, 1, 4 },
                ViewportRowSpans = new[] { 1, 1, 1, 1 },
                ViewportColumns = new[] { 0, 1, 0, 4 },
                ViewportColumnSpans = new[] { 1, 1, 2, 1 }
            });

            // Viewport1..Viewport3 fill the three columns of the 0.33 top row, and Viewport4 spans
            // all three columns of the 0.66 bottom row.
            LayoutToGridDefinitions.Add(ViewportTab.ViewportLayout.StackedFullWithTopBottomSplit, new GridParameter
            {
                GridRows = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.66*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0") },
                GridColumns = new[] { (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"),
                    (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*"), (GridLength)gridLengthConverter.ConvertFromInvariantString("0.33*") },
                ViewportRows = new[] { 0, 0, 0, 1 },
                ViewportRowSpans = new[] { 1, 1, 1, 1 },
                ViewportColumns = new[] { 0, 1, 2, 0 },
                ViewportColumnSpans = new[] { 1, 1, 1, 3 }
            });
        }

        /// <summary>
        /// PropertyMetadata needs a static callback, so this one forwards to the instance whose
        /// ViewLayout changed, which WPF passes as sender.
        /// </summary>
        private static void HandleViewLayoutPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ((ViewportLayoutRepresentationControl)sender).OnViewLayoutChanged(e);
        }
        /// <summary>
        /// WPF calls this on every change of ViewLayout's effective value, including changes that
        /// come from bindings or styles.
        /// </summary>
        private void OnViewLayoutChanged(DependencyPropertyChangedEventArgs e)
        {
            AdjustRepresentationForLayout((ViewportTab.ViewportLayout)e.NewValue);
        }

        /// <summary>
        /// Overwrites every row height, column width and viewport position and span on each call,
        /// so nothing from the previous layout carries over. Fields are written in a fixed order:
        /// rows, columns, viewport rows, row spans, columns, column spans.
        /// </summary>
        private void AdjustRepresentationForLayout(ViewportTab.ViewportLayout layout)
        {
            if (LayoutToGridDefinitions.TryGetValue(layout, out var gridParameter))
            {
                Row1.Height = gridParameter.GridRows[0];
                Row2.Height = gridParameter.GridRows[1];
                Row3.Height = gridParameter.GridRows[2];

                Column1.Width = gridParameter.GridColumns[0];
                Column2.Width = gridParameter.GridColumns[1];
                Column3.Width = gridParameter.GridColumns[2];

                Grid.SetRow(Viewport1, gridParameter.ViewportRows[0]);
                Grid.SetRow(Viewport2, gridParameter.ViewportRows[1]);
                Grid.SetRow(Viewport3, gridParameter.ViewportRows[2]);
                Grid.SetRow(Viewport4, gridParameter.ViewportRows[3]);

                // A span that runs past the last row or column would be cut short by the Grid, but
                // every span in the table fits within the three rows and columns.
                Grid.SetRowSpan(Viewport1, gridParameter.ViewportRowSpans[0]);
                Grid.SetRowSpan(Viewport2, gridParameter.ViewportRowSpans[1]);
                Grid.SetRowSpan(Viewport3, gridParameter.ViewportRowSpans[2]);
                Grid.SetRowSpan(Viewport4, gridParameter.ViewportRowSpans[3]);

                Grid.SetColumn(Viewport1, gridParameter.ViewportColumns[0]);
                Grid.SetColumn(Viewport2, gridParameter.ViewportColumns[1]);
                Grid.SetColumn(Viewport3, gridParameter.ViewportColumns[2]);
                Grid.SetColumn(Viewport4, gridParameter.ViewportColumns[3]);

                Grid.SetColumnSpan(Viewport1, gridParameter.ViewportColumnSpans[0]);
                Grid.SetColumnSpan(Viewport2, gridParameter.ViewportColumnSpans[1]);
                Grid.SetColumnSpan(Viewport3, gridParameter.ViewportColumnSpans[2]);
                Grid.SetColumnSpan(Viewport4, gridParameter.ViewportColumnSpans[3]);
            }
        }
    }
}
