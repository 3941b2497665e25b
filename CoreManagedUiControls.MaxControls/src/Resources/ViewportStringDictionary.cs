using System.Windows;

namespace CoreManagedUiControls.Resources
{
    /// <summary>
    /// Texts of the viewport tab controls, looked up by key (TabStatusTextConverter).
    /// </summary>
    public static class ViewportStringDictionary
    {
        private static readonly ResourceDictionary sResources = new ResourceDictionary
        {
            { "PresetIsNotCreated", "The preset is not created." },
            { "PresetIsCreated", "The preset is created." },
            { "NoStatusText", "No status." },
        };

        public static ResourceDictionary Resources
        {
            get { return sResources; }
        }
    }
}
