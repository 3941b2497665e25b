/*
 * A WPF window that holds toolbar panels torn off the main toolbar, and that can tear panels off
 * or merge them into other such windows. A static list of every open window drives a shared idle
 * timer, bulk closing and drop-target searches. Panels holds what is shown, and PanelInfoList
 * records each panel's source tab and index so the close button can return the panels. When a drag
 * made with DragMove ends, the panels are inserted into the floating window under the cursor and
 * this window closes. Dragging a panel's grid past a threshold moves that one panel into a new
 * window. The class can also rebuild its windows from saved XML settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using CSharpUtilities.Wpf;
using UiViewModels.ActionContainer;
using UiViewModels.Actions;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    public partial class MaxFloatingToolbar : Window, ICuiDockableWindow
    {
        /// <summary>
        /// A dependency property, so XAML bindings under GeneralGrid see replacements of the whole
        /// collection, because that grid's DataContext is the window itself.
        /// </summary>
        public static readonly DependencyProperty PanelsProperty =
            DependencyProperty.Register("Panels", typeof(ObservableCollection<ToolbarPanel>), typeof(MaxFloatingToolbar));

        /// <summary>
        /// Runs once, on the first use of the type, so the timer is tied to the dispatcher of the
        /// thread that first touches the class. The timer ticks every 750 ms at ApplicationIdle
        /// priority, and it is started and stopped by OnSourceInitialized and OnClosed.
        /// </summary>
        static MaxFloatingToolbar()
        {
            FloatingToolbarList = new List<MaxFloatingToolbar>();
            Timer = new DispatcherTimer(TimeSpan.FromMilliseconds(750), DispatcherPriority.ApplicationIdle,
                OnTimeBeforeRefreshElapsed, Dispatcher.CurrentDispatcher);
        }

        public MaxFloatingToolbar()
        {
            InitializeComponent();
            GeneralGrid.DataContext = this;
            Panels = new ObservableCollection<ToolbarPanel>();
            PanelInfoList = new Collection<ToolbarPanelInfo>();
            MainToolbar = null;
            // A new window starts out able to drag from anywhere, so a window made for a tear-off
            // follows the mouse straight away. ResetFlags turns this off for windows restored from
            // settings.
            IsUseVisualRootForDragMove = true;
            DropIsDone = false;
            CandidateToFloat = new ToolbarCandidateToFloat();
            FloatingParent = null;
            IgnoreSetDragOffset = false;
            DragMoveNestingCount = 0;
            // Defaults to 10. PanelGrid_MouseMove sets it to -10 before it tears a panel off.
            OffsetForFloat = 10;
            IsResetTearOffParams = false;

            // If the resource is missing or has another type, CycleCommand stays null and the
            // watchers are never wired.
            object resource = MaxToolbarCommonFunctions.GetXamlResource(this, "CycleCommand");
            CycleCommand = resource as CycleMenuModeCommand;
            if (CycleCommand != null)
            {
                CycleCommand.ItemWidthWatcher = ItemWidthWatcher;
                CycleCommand.PanelWidthWatcher = PanelWidthWatcher;
            }
        }

        /// <summary>
        /// Holds every window from OnSourceInitialized until OnClosed. Windows that were never
        /// shown are not in it, so they are never drop targets.
        /// </summary>
        public static List<MaxFloatingToolbar> FloatingToolbarList { get; private set; }

        private static DispatcherTimer Timer { get; set; }

        /// <summary>
        /// The mouse position relative to this window, taken at the left-button press.
        /// FindPossibleDropTarget moves every candidate rectangle by its negative.
        /// </summary>
        private Point DragOffset { get; set; }

        private Collection<ToolbarPanelInfo> PanelInfoList { get; set; }

        public MaxToolbar MainToolbar { get; set; }

        public Point InitialMousePos { get; set; }

        public int OffsetForFloat { get; set; }

        private bool IsUseVisualRootForDragMove { get; set; }

        private CycleMenuModeCommand CycleCommand { get; set; }

        /// <summary>
        /// Cached window bounds, updated on resize and at the end of a drag. Drop-target tests read
        /// this cache, not the live position.
        /// </summary>
        private Rect ScreenPositionRect { get; set; }

        private bool DropIsDone { get; set; }

        private ToolbarCandidateToFloat CandidateToFloat { get; set; }

        private Point InitialDragMousePosRelativeToThis { get; set; }

        private MaxFloatingToolbar FloatingParent { get; set; }

        private bool IgnoreSetDragOffset { get; set; }

        /// <summary>
        /// DragMove runs its own modal loop, and mouse-move events can enter this handler again
        /// while it runs. The counter makes sure that only the outermost return does the
        /// end-of-drag work.
        /// </summary>
        private int DragMoveNestingCount { get; set; }

        /// <summary>
        /// Set when a drag starts. The next mouse move with the button up clears the drag flags and
        /// releases capture.
        /// </summary>
        private bool IsResetTearOffParams { get; set; }

        public ObservableCollection<ToolbarPanel> Panels
        {
            get { return (ObservableCollection<ToolbarPanel>)GetValue(PanelsProperty); }
            set { SetValue(PanelsProperty, value); }
        }

        public UiViewModels.Actions.DockStates.Dock DockingModes
        {
            get
            {
                return UiViewModels.Actions.DockStates.Dock.Left
                       | UiViewModels.Actions.DockStates.Dock.Top
                       | UiViewModels.Actions.DockStates.Dock.Right
                       | UiViewModels.Actions.DockStates.Dock.Bottom;
            }
        }

        public Type ContentType
        {
            get { return typeof(SimpleIconToolbar); }
        }

        public string WindowTitle
        {
            get
            {
                if (Panels == null)
                {
                    return "No Panels";
                }

                // The names are joined with no separator, so "Create" and "Modify" give
                // "CreateModify". An empty collection gives an empty string, not "No Panels".
                return string.Concat(Panels.Select(p => p.Name));
            }
        }

        public string ObjectName
        {
            get { return WindowTitle; }
        }

        private static void OnTimeBeforeRefreshElapsed(object sender, EventArgs e)
        {
            MaxToolbarCommonFunctions.ForceBindingOnCollection(FloatingToolbarList);
        }

        /// <summary>
        /// Expects the document's second child node to be the menu root and that node's second
        /// child to be the floating-menus node, and returns silently otherwise. Every open floating
        /// window is closed before the structure is checked. Each child of the floating-menus node
        /// becomes a new window, placed by its left and top attributes and filled with clones of
        /// matching main-toolbar panels.
        /// </summary>
        public static void LoadMenuSettingsFromXML(XmlDocument settings, MaxToolbar mainToolbar)
        {
            if (settings == null || mainToolbar == null || mainToolbar.Tabs == null)
            {
                return;
            }

            CloseAllFloatingToolbars();

            // XmlNodeList returns null for an index past its end, so a document with fewer than
            // two child nodes stops here.
            XmlNode rootNode = settings.ChildNodes[1];
            if (rootNode == null || rootNode.Name != MaxToolbar.MaxMenuRootName)
            {
                return;
            }

            XmlNode floatingMenusNode = rootNode.ChildNodes[1];
            if (floatingMenusNode == null || floatingMenusNode.Name != MaxToolbar.MaxMenuFloatingMenusName)
            {
                return;
            }

            for (int menuIndex = 0; menuIndex < floatingMenusNode.ChildNodes.Count; menuIndex++)
            {
                MaxFloatingToolbar floatingToolbar = new MaxFloatingToolbar();
                // Clears the drag-from-anywhere flag, so a restored window does not move on its
                // first mouse move.
                floatingToolbar.ResetFlags();
                floatingToolbar.MainToolbar = mainToolbar;

                XmlNode menuNode = floatingMenusNode.ChildNodes[menuIndex];
                XmlAttribute attribute = menuNode.Attributes[MaxToolbar.MaxMenuFloatingMenuLeftName];
                floatingToolbar.Left = Convert.ToDouble(attribute.Value);
                attribute = menuNode.Attributes[MaxToolbar.MaxMenuFloatingMenuTopName];
                floatingToolbar.Top = Convert.ToDouble(attribute.Value);

                for (int childIndex = 0; childIndex < menuNode.ChildNodes.Count; childIndex++)
                {
                    XmlNode panelNode = menuNode.ChildNodes[childIndex];
                    if (panelNode == null || panelNode.Name != MaxToolbar.MaxMenuPanelName)
                    {
                        continue;
                    }

                    // For each panel node, every panel in every tab is cloned and then compared by
                    // name. Each match is added, so a name found in several tabs adds one clone
                    // per match, and clones that don't match are thrown away.
                    for (int tabIndex = 0; tabIndex < mainToolbar.Tabs.Count; tabIndex++)
                    {
                        ToolbarTab tab = mainToolbar.Tabs[tabIndex];
                        if (tab.Panels == null)
                        {
                            continue;
                        }

                        for (int panelIndex = 0; panelIndex < tab.Panels.Count; panelIndex++)
                        {
                            ToolbarPanel panel = (ToolbarPanel)tab.Panels[panelIndex].Clone();
                            if (panel == null)
                            {
                                continue;
                            }

                            attribute = panelNode.Attributes[ToolbarPanel.NamePropertyName];
                            if (panel.Name != attribute.Value)
                            {
                                continue;
                            }

                            // Optional attributes override the clone's flyout and strip settings.
                            // An absent attribute keeps the cloned value.
                            attribute = panelNode.Attributes[ToolbarPanel.IsFlyoutModePropertyName];
                            if (attribute != null)
                            {
                                panel.IsFlyoutMode = Convert.ToBoolean(attribute.Value);
                            }

                            attribute = panelNode.Attributes[ToolbarPanel.StripIconPropertyName];
                            if (attribute != null)
                            {
                                panel.StripIcon = Convert.ToBoolean(attribute.Value);
                            }

                            attribute = panelNode.Attributes[ToolbarPanel.StripTextPropertyName];
                            if (attribute != null)
                            {
                                panel.StripText = Convert.ToBoolean(attribute.Value);
                            }

                            ToolbarPanelInfo panelInfo = new ToolbarPanelInfo();
                            panelInfo.Panel = panel;
                            panelInfo.ParentTab = tab;
                            // Records the panel's position in its source tab, which ShowOriginal
                            // uses when the window is closed.
                            panelInfo.PanelIndex = panelIndex;
                            panel.IsDocked = false;
                            panel.IsDropOnBottom = false;
                            panel.IsDropOnTop = false;
                            floatingToolbar.AddPanel(panelInfo);
                        }
                    }
                }

                // A menu node that matched no panels gives a window that is closed without ever
                // being shown.
                if (floatingToolbar.Panels.Count == 0)
                {
                    floatingToolbar.Close();
                }
                else
                {
                    // Show comes first, so OnSourceInitialized registers the window in
                    // FloatingToolbarList before the event fires and the bindings are forced.
                    floatingToolbar.Show();
                    mainToolbar.FireCreateFloatingPanelEvent(floatingToolbar);
                    MaxToolbarCommonFunctions.ForceContentBindingOnAll(floatingToolbar);
                }
            }
        }

        /// <summary>
        /// Closes by index 0 because OnClosed removes each window from the list. A foreach loop
        /// would fail, since the list changes during the loop.
        /// </summary>
        private static void CloseAllFloatingToolbars()
        {
            while (FloatingToolbarList.Count > 0)
            {
                FloatingToolbarList[0].Close();
            }
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The first window registered starts the shared timer, and the last one closed stops
            // it in OnClosed.
            if (FloatingToolbarList.Count == 0)
            {
                Timer.Start();
            }

            FloatingToolbarList.Add(this);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            FloatingToolbarList.Remove(this);
            if (FloatingToolbarList.Count == 0)
            {
                Timer.Stop();
            }
        }

        private void ResetFlags()
        {
            IsUseVisualRootForDragMove = false;
        }

        /// <summary>
        /// Replaces the window's whole content with one panel. The old panels are marked undocked
        /// before they are dropped. Without a MainToolbar nothing changes.
        /// </summary>
        public void ShowPanel(ToolbarPanelInfo panelInfo)
        {
            if (MainToolbar == null)
            {
                return;
            }

            foreach (ToolbarPanel panel in Panels)
            {
                panel.IsDocked = false;
            }

            Panels.Clear();
            PanelInfoList.Clear();
            AddPanel(panelInfo);
        }

        /// <summary>
        /// Panels and PanelInfoList grow together. The info list gets a new ToolbarPanelInfo built
        /// from the argument, not the caller's instance.
        /// </summary>
        protected void AddPanel(ToolbarPanelInfo panelInfo)
        {
            Panels.Add(panelInfo.Panel);
            PanelInfoList.Add(new ToolbarPanelInfo(panelInfo));
        }

        private void CloseMenuOnClick(object sender, RoutedEventArgs e)
        {
            CloseMenu();
            e.Handled = true;
        }

        private void CloseMenu()
        {
            UiViewModels.ActionContainer.Toolbar toolbar = DataContext as UiViewModels.ActionContainer.Toolbar;
            if (toolbar != null)
            {
                toolbar.ResetBrowseMode();
            }
        }

        /// <summary>
        /// Closes the window first, then hands each recorded panel back to the main toolbar through
        /// ShowOriginal, then clears the list.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            foreach (ToolbarPanelInfo panelInfo in PanelInfoList)
            {
                MainToolbar.ShowOriginal(panelInfo);
            }

            PanelInfoList.Clear();
            e.Handled = true;
        }

        private void PanelsContainer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MaxToolbarCommonFunctions.ForceIconTextButtonBindingIfTrue(sender, e);
        }

        private void InternalPanelsContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The window height follows its panel container plus the management bar and 5 px. For
            // example, 200 + 24 + 5 gives 229.
            Height = ((FrameworkElement)sender).ActualHeight + ManagementBarGrid.ActualHeight + 5;
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            // With the button up, a drag that was started is finished here: the flags are cleared
            // and capture is released. This also covers a button released where no mouse-up
            // reached this window.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                if (IsResetTearOffParams)
                {
                    IsResetTearOffParams = false;
                    IsUseVisualRootForDragMove = false;
                    ReleaseMouseCapture();
                }

                return;
            }

            FrameworkElement senderElement = sender as FrameworkElement;
            // Any sender whose Name starts with "ManagementBar" acts as a drag handle.
            bool isManagementBar = senderElement != null
                                   && !string.IsNullOrEmpty(senderElement.Name)
                                   && senderElement.Name.StartsWith("ManagementBar");

            if (IsUseVisualRootForDragMove || isManagementBar)
            {
                // During a drag from anywhere, which is a fresh tear-off, the offset captured at
                // tear-off time is kept, not replaced.
                IgnoreSetDragOffset = IsUseVisualRootForDragMove;
                IsResetTearOffParams = true;
                DragMoveNestingCount++;
                // Blocks until the left button is released, while Window_LocationChanged
                // highlights drop positions.
                DragMove();
                DragMoveNestingCount--;
                if (DragMoveNestingCount == 0)
                {
                    // The drag is over, so the next press stores its own offset again.
                    IgnoreSetDragOffset = false;
                    // End of the outermost drag: clear the bar highlight, release capture, cache
                    // the new bounds, then try to merge into a target window.
                    ManagementBarGrid.Background = null;
                    ReleaseMouseCapture();
                    UpdateStoredScreenPosition();
                    DropPanelsIfAllowed();
                }

                e.Handled = true;
            }
        }

        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A release outside any DragMove clears the drag-from-anywhere flag, so later drags
            // need the management bar.
            if (DragMoveNestingCount == 0)
            {
                IsUseVisualRootForDragMove = false;
            }
        }

        private void DropPanelsIfAllowed()
        {
            // A drop happens at most once per window, and only once the button is up.
            if (DropIsDone || Mouse.PrimaryDevice.LeftButton == MouseButtonState.Pressed)
            {
                return;
            }

            Point mousePoint = MouseUtils.GetMouseAbsoluteScreenPositionNative();
            MaxFloatingToolbar dropTarget = FindPossibleDropTarget(mousePoint);
            if (dropTarget == null)
            {
                return;
            }

            // The target takes both collections before they are cleared here, because
            // DropPanelsInternal reads them as it goes. The Close is queued at ApplicationIdle,
            // not run inside this mouse handler.
            dropTarget.DropPanelsInternal(mousePoint, Panels, PanelInfoList);
            MaxToolbarCommonFunctions.ForceContentBindingOnAll(dropTarget);
            Panels.Clear();
            PanelInfoList.Clear();
            DropIsDone = true;
            ReleaseMouseCapture();
            Dispatcher.CurrentDispatcher.BeginInvoke(
                new Action<MaxFloatingToolbar>(toolbar => Close()),
                DispatcherPriority.ApplicationIdle,
                this);
        }

        /// <summary>
        /// Clears the drop highlights on every listed window, this one included, and skips this
        /// window in the test. The first window in list order wins. For example, a target cached at
        /// (100,100) with a size of 300x200 and a DragOffset of (20,10) is tested as (80,90) to
        /// (380,290), so a mouse at (85,95) hits it.
        /// </summary>
        private MaxFloatingToolbar FindPossibleDropTarget(Point mousePoint)
        {
            foreach (MaxFloatingToolbar floatingToolbar in FloatingToolbarList)
            {
                if (floatingToolbar == null)
                {
                    continue;
                }

                floatingToolbar.ResetDropPositionsOfAllPanels();
                if (floatingToolbar == this)
                {
                    continue;
                }

                Rect targetRect = new Rect(
                    floatingToolbar.ScreenPositionRect.TopLeft.X,
                    floatingToolbar.ScreenPositionRect.TopLeft.Y,
                    floatingToolbar.ScreenPositionRect.Width,
                    floatingToolbar.ScreenPositionRect.Height);
                targetRect.Offset(-DragOffset.X, -DragOffset.Y);
                if (targetRect.Contains(mousePoint))
                {
                    return floatingToolbar;
                }
            }

            return null;
        }

        /// <summary>
        /// Info records are appended at the end, but the panels go in one after another from the
        /// drop index. They keep their relative order, although PanelInfoList order can differ from
        /// Panels order.
        /// </summary>
        private void DropPanelsInternal(Point whereToDropPointInScreen, ICollection<ToolbarPanel> panels, ICollection<ToolbarPanelInfo> panelInfoList)
        {
            foreach (ToolbarPanelInfo panelInfo in panelInfoList)
            {
                PanelInfoList.Add(panelInfo);
            }

            int insertIndex = GetDropPosition(whereToDropPointInScreen);
            foreach (ToolbarPanel panel in panels)
            {
                Panels.Insert(insertIndex, panel);
                insertIndex++;
            }

            ResetDropPositionsOfAllPanels();
        }

        /// <summary>
        /// Hit-tests the container at the screen point and finds the panel from the hit element's
        /// DataContext, either an item's Owner or the panel itself. The index is that panel's
        /// index, plus 1 when the point lies in the lower half of the enclosing PanelGrid. The
        /// chosen panel's top or bottom flag is set for highlighting.
        /// </summary>
        private int GetDropPosition(Point whereToDropPointInScreen)
        {
            Point localPoint = PanelsContainer.PointFromScreen(whereToDropPointInScreen);
            HitTestResult hitResult = VisualTreeHelper.HitTest(PanelsContainer, localPoint);
            int dropIndex = -1;
            int dropOnBottom = 0;
            ToolbarPanel targetPanel = null;

            if (hitResult != null)
            {
                FrameworkElement hitElement = hitResult.VisualHit as FrameworkElement;
                if (hitElement != null)
                {
                    Grid panelGrid = GetPanelGrid(hitElement);
                    ToolbarItem item = hitElement.DataContext as ToolbarItem;
                    if (item != null)
                    {
                        targetPanel = item.Owner;
                    }
                    else
                    {
                        targetPanel = hitElement.DataContext as ToolbarPanel;
                    }

                    if (targetPanel != null)
                    {
                        if (panelGrid != null)
                        {
                            // For example, a grid 80 high with the point at Y = 50 gives 50 > 40,
                            // so the drop goes below that panel.
                            dropOnBottom = panelGrid.PointFromScreen(whereToDropPointInScreen).Y > panelGrid.ActualHeight / 2 ? 1 : 0;
                        }

                        dropIndex = Panels.IndexOf(targetPanel) + dropOnBottom;
                    }
                }
            }

            // When no panel was found, a point in the lower half of the window appends the panels
            // and marks the last panel bottom. Otherwise they go to index 0 and the first panel is
            // marked top.
            if (dropIndex < 0)
            {
                dropIndex = localPoint.Y > ActualHeight / 2 ? Panels.Count : 0;
                targetPanel = dropIndex == 0 ? Panels[0] : Panels[Panels.Count - 1];
                dropOnBottom = dropIndex == 0 ? 0 : 1;
            }

            if (targetPanel != null)
            {
                if (dropOnBottom == 1)
                {
                    targetPanel.IsDropOnBottom = true;
                }
                else
                {
                    targetPanel.IsDropOnTop = true;
                }
            }

            MaxToolbarCommonFunctions.ForceContentBindingOnAll(PanelsContainer);
            return dropIndex;
        }

        /// <summary>
        /// Walks up the visual parents from the hit element to the first Grid named "PanelGrid".
        /// Returns null if there is none.
        /// </summary>
        private static Grid GetPanelGrid(FrameworkElement hitElement)
        {
            for (DependencyObject current = hitElement; current != null; current = VisualTreeHelper.GetParent(current))
            {
                Grid grid = current as Grid;
                if (grid != null && grid.Name == "PanelGrid")
                {
                    return grid;
                }
            }

            return null;
        }

        private void UpdateStoredScreenPosition()
        {
            ScreenPositionRect = new Rect(Left, Top, ActualWidth, ActualHeight);
        }

        private void FlyoutButton_Click(object sender, RoutedEventArgs e)
        {
            MaxToolbarCommonFunctions.ForceContentBinding(PanelWidthWatcher);
            MaxToolbarCommonFunctions.ForceContentBinding(ItemWidthWatcher);
        }

        private void PanelTitleGridEnter(object sender, MouseEventArgs e)
        {
            ToolbarPanel panel = ((FrameworkElement)sender).DataContext as ToolbarPanel;
            if (panel == null)
            {
                return;
            }

            // In flyout mode without the gesture lock, entering sets IsHover and marks the panel
            // visited. With the lock on, only IsHoverWhenLockOn is set.
            if (panel.IsFlyoutMode && !panel.IsGestureLockForFlyout)
            {
                panel.IsHover = true;
                panel.HasBeenVisited = true;
                return;
            }

            if (panel.IsGestureLockForFlyout)
            {
                panel.IsHoverWhenLockOn = true;
            }
        }

        private void PanelTitleGridLeave(object sender, MouseEventArgs e)
        {
            ToolbarPanel panel = ((FrameworkElement)sender).DataContext as ToolbarPanel;
            if (panel == null)
            {
                return;
            }

            // Mirrors the enter handler, so each flag is cleared under the same lock condition
            // that set it.
            if (!panel.IsGestureLockForFlyout)
            {
                panel.IsHover = false;
                return;
            }

            panel.IsHoverWhenLockOn = false;
        }

        private void FlyoutPopup_Opened(object sender, EventArgs e)
        {
            MaxToolbarCommonFunctions.RepositionPopup(sender);
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateStoredScreenPosition();
        }

        /// <summary>
        /// A normal press records its own offset, unless a drag is ignoring it, and turns off
        /// dragging from anywhere.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetDragOffset();
            IsUseVisualRootForDragMove = false;
        }

        public void SetDragOffset()
        {
            if (IgnoreSetDragOffset)
            {
                return;
            }

            DragOffset = Mouse.GetPosition(this);
        }

        private void PanelGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A window's only panel cannot be torn off.
            if (Panels.Count == 1)
            {
                return;
            }

            FrameworkElement element = sender as FrameworkElement;
            if (element == null)
            {
                return;
            }

            ToolbarPanel panel = element.DataContext as ToolbarPanel;
            if (panel == null)
            {
                // Pressing a grid that is not a panel clears any earlier candidate, so
                // PanelGrid_MouseMove then does nothing.
                CandidateToFloat.FloatingPanelInfo.Reset();
                return;
            }

            CandidateToFloat.FloatingPanelInfo.Panel = panel;
            // There is no break, so the last matching info wins. If none matches, the candidate
            // keeps the panel just set along with its older info fields.
            foreach (ToolbarPanelInfo panelInfo in PanelInfoList)
            {
                if (panel == panelInfo.Panel)
                {
                    CandidateToFloat.FloatingPanelInfo = new ToolbarPanelInfo(panelInfo);
                }
            }

            CandidateToFloat.ViewElement = element;
            InitialDragMousePosRelativeToThis = Mouse.GetPosition(this);
        }

        private void PanelGrid_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed || CandidateToFloat.FloatingPanelInfo.IsEmpty())
            {
                return;
            }

            // A panel is torn off only while the button is held, a candidate exists, and the
            // pointer has moved far enough from the press position.
            if (MaxToolbarCommonFunctions.CheckMousePosForFloating(this, InitialDragMousePosRelativeToThis))
            {
                OffsetForFloat = -10;
                MakePanelFloat();
            }
        }

        /// <summary>
        /// Removes the panel and builds a new window at the screen point of the press. If creation
        /// returns null or throws, the finally block puts the panel back at its old index. An
        /// exception still propagates after that.
        /// </summary>
        private void MakePanelFloat()
        {
            ToolbarPanel panel = CandidateToFloat.FloatingPanelInfo.Panel;
            int panelIndex = Panels.IndexOf(panel);
            Panels.Remove(panel);

            MaxFloatingToolbar newFloatingToolbar = null;
            try
            {
                newFloatingToolbar = MaxToolbarCommonFunctions.CreateAndPrepareFloatingPanelForDrag(
                    MainToolbar,
                    CandidateToFloat.FloatingPanelInfo,
                    PointToScreen(InitialDragMousePosRelativeToThis));
            }
            finally
            {
                if (newFloatingToolbar == null && !Panels.Contains(panel))
                {
                    Panels.Insert(panelIndex, panel);
                }
            }

            if (newFloatingToolbar == null)
            {
                return;
            }

            MainToolbar.FireCreateFloatingPanelEvent(newFloatingToolbar);
            newFloatingToolbar.Activate();
            // The new window captures the mouse, so the drag that is still going on continues in
            // that window.
            newFloatingToolbar.CaptureMouse();

            foreach (ToolbarPanelInfo panelInfo in PanelInfoList)
            {
                if (panelInfo.Panel == panel)
                {
                    PanelInfoList.Remove(panelInfo);
                    // The break is needed because removing from the collection inside the foreach
                    // would fail on the next step.
                    break;
                }
            }

            MaxToolbarCommonFunctions.ForceContentBindingOnAll(this);
            newFloatingToolbar.FloatingParent = this;
        }

        /// <summary>
        /// Only the first panel's Items are bound into the dockable content. It returns null when
        /// there are no panels.
        /// </summary>
        public object CreateDockableContent()
        {
            if (Panels == null || Panels.Count <= 0)
            {
                return null;
            }

            SimpleIconToolbar content = new SimpleIconToolbar();
            ToolbarPanel panel = Panels[0];
            Binding itemsBinding = new Binding("Items");
            itemsBinding.Source = panel;
            content.SetBinding(SimpleIconToolbar.ItemsProperty, itemsBinding);
            return content;
        }

        public void SetContentDockMode(object dockableContent, UiViewModels.Actions.DockStates.Dock dockMode)
        {
            // Only Floating mode has an effect, which is showing this window. Other modes are
            // ignored.
            if (dockMode == UiViewModels.Actions.DockStates.Dock.Floating)
            {
                Show();
            }
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            // This fires during DragMove. It finds the window under the cursor and highlights
            // where the panels would land.
            Point mousePoint = MouseUtils.GetMouseAbsoluteScreenPositionNative();
            // This makes SetDragOffset a no-op until the drag in Window_MouseMove ends.
            IgnoreSetDragOffset = true;
            MaxFloatingToolbar dropTarget = FindPossibleDropTarget(mousePoint);
            if (dropTarget == null)
            {
                return;
            }

            dropTarget.HighlightDropPosition(mousePoint);
        }

        private void HighlightDropPosition(Point mousePoint)
        {
            GetDropPosition(mousePoint);
        }

        private void ResetDropPositionsOfAllPanels()
        {
            // Clears every panel's drop markers and then re-forces bindings so the highlight goes
            // away.
            foreach (ToolbarPanel panel in Panels)
            {
                panel.ResetDropPositions();
            }

            MaxToolbarCommonFunctions.ForceContentBindingOnAll(PanelsContainer);
        }

        private void UpdateTooltipTitle(object sender, ToolTipEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            if (element == null || element.ToolTip == null)
            {
                return;
            }

            ToolbarItem item = element.DataContext as ToolbarItem;
            if (item != null)
            {
                // Clears the item's tooltip and rebuilds it from the main toolbar's dictionary
                // before it is shown. This needs MainToolbar whenever the DataContext is a
                // ToolbarItem.
                item.ToolTip = null;
                MaxToolbar.UpdateToolbarItemToolTip(item, MainToolbar.ToolTipDictionary);
            }
        }
    }
}
