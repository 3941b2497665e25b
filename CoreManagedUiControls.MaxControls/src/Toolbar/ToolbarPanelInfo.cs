/*
 * Identifies a toolbar panel by the panel, its parent tab and its index, with Reset producing the
 * empty state that IsEmpty detects. SaveSettings and RestoreSettings copy the panel's flyout mode
 * and icon and text stripping into private fields and back, so they pair up against the same
 * Panel, save first.
 */
using UiViewModels.ActionContainer;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    public class ToolbarPanelInfo
    {
        public ToolbarPanelInfo()
        {
            this.Reset();
        }

        /// <summary>
        /// The copy takes only the three identity fields. Saved display settings are not copied and
        /// stay false.
        /// </summary>
        public ToolbarPanelInfo(ToolbarPanelInfo pi)
        {
            Panel = pi.Panel;
            ParentTab = pi.ParentTab;
            PanelIndex = pi.PanelIndex;
        }

        private bool IsFlyoutMode { get; set; }
        private bool StripIcon { get; set; }
        private bool StripText { get; set; }

        public ToolbarPanel Panel { get; set; }

        public ToolbarTab ParentTab { get; set; }

        public int PanelIndex { get; set; }

        public void Reset()
        {
            PanelIndex = -1;
            Panel = null;
            ParentTab = null;
        }

        public bool IsEmpty()
        {
            // Any single missing part counts as empty. For example, a set Panel and tab with index
            // -1 is still empty.
            return PanelIndex == -1 || Panel == null || ParentTab == null;
        }

        public void SaveSettings()
        {
            if (Panel == null)
            {
                return;
            }

            IsFlyoutMode = Panel.IsFlyoutMode;
            StripIcon = Panel.StripIcon;
            StripText = Panel.StripText;
        }

        public void RestoreSettings()
        {
            if (Panel == null)
            {
                return;
            }

            Panel.IsFlyoutMode = IsFlyoutMode;
            Panel.StripIcon = StripIcon;
            Panel.StripText = StripText;
        }
    }
}
