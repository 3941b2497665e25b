using System.Windows;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
  
    /// <summary>
    /// structure used for storing information about a panel that's a candidate to be floated
    /// </summary>
    public class ToolbarCandidateToFloat
    {
        public ToolbarCandidateToFloat()
        {
            // Starts non-null but empty. The new info has been reset, so IsEmpty is true until a
            // panel, tab and index are assigned.
            FloatingPanelInfo = new ToolbarPanelInfo();
        }

        /// <summary>
        /// all the essential information for the panel
        /// </summary>
        public ToolbarPanelInfo FloatingPanelInfo { get; set; }

        /// <summary>
        /// this contains the representation of the panel
        /// </summary>
        public FrameworkElement ViewElement { get; set; }

        /// <summary>
        /// left coordinate on which the drag was initiated
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// top coordinate on which the drag was initiated
        /// </summary>
        public double Y { get; set; }
    }
}
