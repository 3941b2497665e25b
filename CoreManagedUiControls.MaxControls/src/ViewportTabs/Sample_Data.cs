/*
 * Holds fixed sample collections, all filled in constructors: three viewport tabs with ViewIndex
 * 0, 1 and 2, and three viewport presets with different layouts.
 */
using System.Collections.ObjectModel;
using UiViewModels.ViewportTabs;

namespace CoreManagedUiControls.MaxControls.ViewportTabs
{
    class SampleData : ObservableCollection<UiViewModels.ViewportTabs.ViewportTab>
    {
        public SampleData()
        {
            Add(new UiViewModels.ViewportTabs.ViewportTab() { Name = "Blah", ViewIndex = 0 });
            Add(new UiViewModels.ViewportTabs.ViewportTab() { Name = "Blah2", ViewIndex = 1 });
            Add(new UiViewModels.ViewportTabs.ViewportTab() { Name = "Blah3", ViewIndex = 2 });
        }
    }

    class SamplePresetsData : ObservableCollection<UiViewModels.ViewportTabs.ViewportPreset>
    {
        public SamplePresetsData()
        {
            // The presets go into the separate Presets property, which must exist before the Add
            // calls below. The collection this class derives from stays empty.
            this.Presets = new ObservableCollection<ViewportPreset>();
            Presets.Add(new UiViewModels.ViewportTabs.ViewportPreset() { Name = "test1blahbalhblahddfsdfdfffdfdfgdfgdfgdfg", Layout = ViewportTab.ViewportLayout.LayoutPerspSingle });

            // Presets[0] is the first preset added above, and it gets four viewport types in its
            // layout.
            Presets[0].TypesInLayout = new ObservableCollection<ViewportTab.ViewportType>() {
                ViewportTab.ViewportType.Camera, 
                ViewportTab.ViewportType.Camera, 
                ViewportTab.ViewportType.Perspective, 
                ViewportTab.ViewportType.Perspective
            };

            Presets.Add(new UiViewModels.ViewportTabs.ViewportPreset() { Name = "test2", Layout = ViewportTab.ViewportLayout.Layout3Right });


            Presets.Add(new UiViewModels.ViewportTabs.ViewportPreset() { Name = "test3", Layout = ViewportTab.ViewportLayout.Layout1C });
        }

        public ObservableCollection<ViewportPreset> Presets{get;set;}
    }
}
