/*
 * Drives a WPF toolbar control whose tabs, panels and items come from view models. It handles
 * mouse browsing, keyboard navigation, tooltips, panel floating and settings loaded from XML. The
 * control's DataContext holds the Toolbar view model, while its inner layout binds to the control
 * itself, so handlers read the view model through DataContext and the tab list through the Tabs
 * dependency property. Mouse handlers move tabs in and out of browse mode: a timer closes the menu
 * after the pointer leaves, and a per-tab gesture state machine decides when a mostly rightward
 * sweep enters a lock state. Pressing and dragging a panel clones it, hides the docked one and
 * raises CreateFloatingPanelEvent; opening a tab popup pushes a nested dispatcher frame that runs
 * until IsMenuOpen turns false.
 */
using Autodesk.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;
using UiViewModels.ActionContainer;
using UiViewModels.Actions;

namespace CoreManagedUiControls.MaxControls.Toolbar
{
    /// <summary>
    /// Interaction logic for MaxToolbar.xaml
    /// </summary>
    public partial class MaxToolbar : UserControl
    {
        /// <summary>
        /// Largest allowed absolute angle, in radians, between the gesture's start and end points
        /// for the sweep to keep counting; Atan2 of a move of (10, 5) is about 0.46 and passes,
        /// while (10, 10) gives about 0.79 and resets the gesture.
        /// </summary>
        private const double ThresholdAngle = 0.5235987755982988;
        /// <summary>
        /// Distance in device-independent units that the sweep must exceed before the tab enters
        /// the Lock state; a move of (4, 1) has length about 4.12 and locks, while (3, 2) at about
        /// 3.61 does not.
        /// </summary>
        private const double ThresholdLength = 4d;

        /// <summary>
        /// Win32 focus call used to hand native keyboard focus to a popup's own window handle when
        /// a tab popup opens.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SetFocus")]
        private static extern IntPtr SetFocus(IntPtr hWnd);

        #region Constructor

        public MaxToolbar()
        {
            this.InitializeComponent();

            // Only the inner layout binds to the control itself, so XAML can reach Tabs, Title and
            // Orientation, while the control's own DataContext stays the Toolbar view model that
            // the handlers below read.
            this.LayoutRoot.DataContext = this;

            /* Create a new instance of these functions
             * every time. Otherwise they will bind to the first instance of the
             * toolbar that is created */

            // setup comand for dragging toolbar items 
            this.CandidateToFloat = new ToolbarCandidateToFloat();

            //set up the cycle command for toolbar items
            //get the command out of the resources
            object cycleCommandObj = MaxToolbarCommonFunctions.GetXamlResource(this, "CycleCommand");
            //cast it if it is the right type
            this.CycleCommand = cycleCommandObj as CycleMenuModeCommand;
        }
        #endregion

        #region Events and Event Handlers

        /// <summary>
        /// Signature of CreateFloatingPanelEvent; the args carry the floating window that a panel
        /// drag created.
        /// </summary>
        public delegate void CreateFloatingPanelDelegate(object sender, MaxToolbarFloatEventArgs args);
        /// <summary>
        /// Raised by FireCreateFloatingPanelEvent once a dragged panel has become a floating
        /// window, so the listener can take over the drag.
        /// </summary>
        public event CreateFloatingPanelDelegate CreateFloatingPanelEvent;
        #endregion

        #region Private Properties

        /// <summary>
        /// Holds the panel clone, parent tab, panel index and view element captured on mouse-down;
        /// it is reset on mouse-up, or when the pressed element's DataContext is not a panel.
        /// </summary>
        private ToolbarCandidateToFloat CandidateToFloat { get; set; }

        /// <summary>
        /// Mouse position relative to this control at mouse-down; PanelGrid_MouseMove measures drag
        /// distance from it, and MakePanelFloat converts it to screen coordinates for the new
        /// window.
        /// </summary>
        private Point InitialDragMousePosRelativeToThis { get; set; }

        /// <summary>
        /// Captured when the watcher element loads; FlyoutButton_Click refreshes its bound Content,
        /// and CycleCommand receives the same element.
        /// </summary>
        private FrameworkElement PanelWidthWatcher { get; set; }

        /// <summary>
        /// Captured when the item watcher element loads; it is refreshed alongside
        /// PanelWidthWatcher and also passed to CycleCommand.
        /// </summary>
        private FrameworkElement ItemWidthWatcher { get; set; }

        /// <summary>
        /// Resource lookup result cast with as, so it is null when the CycleCommand resource is
        /// missing or of another type; the Loaded handlers check for that.
        /// </summary>
        private CycleMenuModeCommand CycleCommand { get; set; }
        #endregion

        /// <summary>
        /// Applies saved display flags to the existing tabs and panels. It expects the nesting
        /// MaxMenu &gt; MainMenu &gt; Tab &gt; Panel and matches tabs and panels by their Name
        /// attribute. Nodes with no match are skipped and nothing is created. A missing settings
        /// document, Tabs, root, main menu or Toolbar DataContext ends the call with no changes.
        /// </summary>
        public void LoadMenuSettingsFromXML(XmlDocument settings)
        {
            if (null == settings || null == Tabs)
            {
                return;
            }

            // The root must be the document's second child node; XmlNodeList's indexer gives null
            // when there are fewer, which ends the call here.
            XmlNode rootNode = settings.ChildNodes[1];
            if (null == rootNode || rootNode.Name != MaxMenuRootName)
            {
                return;
            }

            // Only the root's first child is read as the main menu; later siblings are not
            // visited.
            XmlNode mainMenu = rootNode.ChildNodes[0];
            if (null == mainMenu || mainMenu.Name != MaxMenuMainMenuName)
            {
                return;
            }

            UiViewModels.ActionContainer.Toolbar toolbarVm = this.DataContext as UiViewModels.ActionContainer.Toolbar;
            if (null == toolbarVm)
            {
                return;
            }

            // The toolbar-wide ShowIcon and ShowText flags come from attributes on the main menu
            // element itself, before the per-tab pass.
            LoadTopLevelProperties(mainMenu, toolbarVm);

            // Children that are not Tab elements are skipped, so other nodes can sit among the
            // tabs.
            foreach (XmlNode tabNode in mainMenu.ChildNodes)
            {
                if (null == tabNode || tabNode.Name != MaxMenuTabName)
                {
                    continue;
                }

                // Tabs are matched by name, and the first match in Tabs wins.
                XmlAttribute attribute = tabNode.Attributes[ToolbarTab.NamePropertyName];
                ToolbarTab tab = null;
                foreach (ToolbarTab cur in Tabs)
                {
                    if (null != cur && cur.Name == attribute.Value)
                    {
                        tab = cur;
                        break;
                    }
                }

                // A tab with no matching name, or with no panels, is skipped together with all its
                // panel nodes.
                if (null == tab || null == tab.Panels)
                {
                    continue;
                }

                foreach (XmlNode panelNode in tabNode.ChildNodes)
                {
                    if (null == panelNode || panelNode.Name != MaxMenuPanelName)
                    {
                        continue;
                    }

                    attribute = panelNode.Attributes[ToolbarPanel.NamePropertyName];
                    ToolbarPanel panel = null;
                    foreach (ToolbarPanel curPanel in tab.Panels)
                    {
                        if (null != curPanel && curPanel.Name == attribute.Value)
                        {
                            panel = curPanel;
                            break;
                        }
                    }

                    if (null == panel)
                    {
                        continue;
                    }

                    // Each flag is overwritten only when its attribute is present;
                    // Convert.ToBoolean accepts "True" or "False" in any case and throws
                    // FormatException for other text.
                    attribute = panelNode.Attributes[ToolbarPanel.IsFlyoutModePropertyName];
                    if (null != attribute)
                    {
                        panel.IsFlyoutMode = Convert.ToBoolean(attribute.Value);
                    }

                    attribute = panelNode.Attributes[ToolbarPanel.StripIconPropertyName];
                    if (null != attribute)
                    {
                        panel.StripIcon = Convert.ToBoolean(attribute.Value);
                    }

                    attribute = panelNode.Attributes[ToolbarPanel.StripTextPropertyName];
                    if (null != attribute)
                    {
                        panel.StripText = Convert.ToBoolean(attribute.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Reads ShowIcon and ShowText with Boolean.Parse; an absent attribute leaves the view
        /// model's value unchanged.
        /// </summary>
        private static void LoadTopLevelProperties(XmlNode mainMenu, UiViewModels.ActionContainer.Toolbar toolbarVm)
        {
            XmlAttribute xmlAttr = mainMenu.Attributes[UiViewModels.ActionContainer.Toolbar.ShowIconPropertyName];
            if (null != xmlAttr)
            {
                toolbarVm.ShowIcon = Boolean.Parse(xmlAttr.Value);
            }

            xmlAttr = mainMenu.Attributes[UiViewModels.ActionContainer.Toolbar.ShowTextPropertyName];
            if (null != xmlAttr)
            {
                toolbarVm.ShowText = Boolean.Parse(xmlAttr.Value);
            }
        }

        #region Support for tooltips

        private ResourceDictionary mToolTipDictionary;
        /// <summary>
        /// Assigning a different dictionary immediately rebuilds the tooltips of every item
        /// reachable through Tabs; assigning the same reference again does nothing.
        /// </summary>
        public ResourceDictionary ToolTipDictionary
        {
            get
            {
                return mToolTipDictionary;
            }
            set
            {
                if (mToolTipDictionary == value)
                    return;

                mToolTipDictionary = value;
                InitializeToolTips(this);
            }
        }

        /// <summary>
        /// Builds a fresh RibbonToolTip and assigns each listed property from the template;
        /// properties not in this list keep their defaults on the new instance.
        /// </summary>
        public static Autodesk.Windows.RibbonToolTip CloneTooltip(Autodesk.Windows.RibbonToolTip srcTooltip)
        {
            Autodesk.Windows.RibbonToolTip retTip = new Autodesk.Windows.RibbonToolTip() { };
            retTip.Command = srcTooltip.Command;
            retTip.Content = srcTooltip.Content;
            retTip.CustomContent = srcTooltip.CustomContent;
            retTip.ExpandedContent = srcTooltip.ExpandedContent;
            retTip.ExpandedImage = srcTooltip.ExpandedImage;
            retTip.ExpandedVideo = srcTooltip.ExpandedVideo;
            retTip.HelpSource = srcTooltip.HelpSource;
            retTip.HelpTopic = srcTooltip.HelpTopic;
            retTip.Image = srcTooltip.Image;
            retTip.IsHelpEnabled = srcTooltip.IsHelpEnabled;
            retTip.IsProgressive = srcTooltip.IsProgressive;
            retTip.Mouse = srcTooltip.Mouse;
            retTip.Shortcut = srcTooltip.Shortcut;
            retTip.Title = srcTooltip.Title;
            return retTip;
        }

        /// <summary>
        /// Rebuilds one item's tooltip. With a tooltip key and a dictionary, it starts from the
        /// keyed RibbonToolTip template, or from a blank one. It fills HelpTopic from the key and
        /// an empty Title from the item's title. When the template has no content, it falls back to
        /// the item's existing tooltip text. Without a key or a dictionary, it only sets the plain
        /// title string, and only when the item has no tooltip text.
        /// </summary>
        public static void UpdateToolbarItemToolTip(ToolbarItem item, ResourceDictionary toolTipDictionary)
        {
            if (item == null || item.Action == null)
                return;

            string key = item.Action.TooltipKey;

            // Stays empty unless the action has menu text; for example, a Title of "&Open" becomes
            // "Open", with every '&' removed.
            string title = "";
            // use the title as the tooltip title if there is text in the Action.
            if (!string.IsNullOrEmpty(item.Action.MenuText))
                title = item.Title.Replace("&", ""); // remove the '&' characters for use in a tooltip.

            if (!string.IsNullOrEmpty(key) && toolTipDictionary != null)
            {
                // The dictionary indexer gives null for an absent key, and as gives null for an
                // entry that is not a RibbonToolTip; both cases lead to a blank tooltip below.
                var tooltip = toolTipDictionary[key] as Autodesk.Windows.RibbonToolTip;

                Autodesk.Windows.RibbonToolTip newTipClone = null;
                bool tipIsFilled = false;
                // no tooltip template defined so start with a new one
                if (tooltip == null)
                {
                    newTipClone = new Autodesk.Windows.RibbonToolTip();
                }
                else
                {
                    //need to clone the template so that there is a new instance for each toolbar item instance.
                    newTipClone = CloneTooltip(tooltip);
                    if (newTipClone != null)
                    {
                        // When the template names no help topic, the tooltip key itself becomes
                        // the topic.
                        if (newTipClone.HelpTopic == null)
                            newTipClone.HelpTopic = key;

                        // if there is no content then we'll hide the element
                        // web help is still useful for scripted items etc.
                        TextBlock tb = newTipClone.Content as TextBlock;
                        // A TextBlock counts as filled only when its text is non-empty; any other
                        // non-null content counts as filled.
                        if (tb != null)
                            tipIsFilled = !String.IsNullOrEmpty(tb.Text);
                        else
                            tipIsFilled = (newTipClone.Content != null);

                        if (String.IsNullOrEmpty(newTipClone.Title))
                            newTipClone.Title = title;
                    }
                }

                // Reached for blank tooltips and for templates without content. For example, an
                // item whose ToolTip is "Opens a file" and whose title is "Open" gets Title "Open"
                // and that text as content. A tooltip equal to the title gives empty content
                // rather than repeating the title.
                if (!tipIsFilled && newTipClone != null)
                {
                    newTipClone.Title = title;
                    string toolTipString = item.ToolTip != null ? item.ToolTip.ToString() : string.Empty;
                    if (!string.IsNullOrEmpty(toolTipString) && toolTipString != title)
                    {
                        newTipClone.Content = toolTipString;
                    }
                    else
                    {
                        newTipClone.Content = string.Empty;
                    }
                }

                // Assigned even when no content was found, so every keyed item ends with a
                // RibbonToolTip rather than a string.
                item.ToolTip = newTipClone;
            }
            else if (item.ToolTip == null || string.IsNullOrEmpty(item.ToolTip.ToString()))
            {
                // Only items without a key or dictionary reach here, and only an empty tooltip is
                // replaced, so existing text is kept.
                item.ToolTip = title;
            }
        }

        /// <summary>
        /// Walks Tabs and their panels to refresh the item tooltips; it does nothing until a
        /// dictionary has been assigned.
        /// </summary>
        private void InitializeToolTips(object target)
        {
            if (target == null || ToolTipDictionary == null)
            {
                return;
            }

            //See if it is the user control for this toolbar.
            MaxToolbar control = target as MaxToolbar;
            if (null == control || null == control.Tabs)
            {
                return;
            }

            //See if the any of the panels on the toolbar have tooltips defined.
            foreach (ToolbarTab tab in control.Tabs)
            {
                if (null == tab || null == tab.Panels)
                {
                    continue;
                }

                foreach (ToolbarPanel panel in tab.Panels)
                {
                    AssignTooltipsToPanelItems(panel);
                }
            }

            //Look for the target.ContentPropertyAttribute
            Type type = target.GetType();
            foreach (ContentPropertyAttribute cpa in type.GetCustomAttributes(typeof(ContentPropertyAttribute), true))
            {
                System.Reflection.PropertyInfo pi = type.GetProperty(cpa.Name);
                if (null != pi)
                {
                    InitializeToolTips(pi.GetValue(target, null));
                }
            }

            //if it's a dictionary then search by looping on its .Values property.
            ResourceDictionary dict = target as ResourceDictionary;
            if (null != dict)
            {
                InitializeToolTips(dict.Values);
            }
            else
            {
                //if its just a container then search by looping the items.
                System.Collections.ICollection col = target as System.Collections.ICollection;
                if (null != col)
                {
                    foreach (object o in col)
                        InitializeToolTips(o);
                }
            }
        }

        /// <summary>
        /// Recurses through nested panels, so items at any depth get tooltips; entries that are
        /// neither panels nor items are skipped.
        /// </summary>
        private void AssignTooltipsToPanelItems(ToolbarPanel panItem)
        {
            if (null == panItem || null == panItem.Items || panItem.Items.Count == 0)
            {
                return;
            }

            foreach (object item in panItem.Items)
            {
                ToolbarPanel subPanel = item as ToolbarPanel;
                if (null != subPanel)
                {
                    AssignTooltipsToPanelItems(subPanel);
                }
                else
                {
                    ToolbarItem toolItem = item as ToolbarItem;
                    if (null != toolItem)
                    {
                        UpdateToolbarItemToolTip(toolItem, ToolTipDictionary);
                    }
                }
            }
        }

        //method that will work at the tooltip showing stage.   It will set the title for the tooltip only,
        // if it has not yet been set in the xaml tooltip definition.
        private void SetEmptyTooltipTitle(object sender, ToolTipEventArgs e)
        {
            // The item's tooltip is rebuilt each time it opens, so it reflects the current
            // dictionary. The title is then read through reflection, so any tooltip type with a
            // Title property works; a plain string tooltip has no such property and ends the
            // method.
            FrameworkElement fe = sender as FrameworkElement;
            if (null == fe || null == fe.ToolTip)
            {
                return;
            }

            ToolbarItem item = fe.DataContext as ToolbarItem;
            if (null != item)
            {
                // Clearing first lets the no-key branch of UpdateToolbarItemToolTip set the title
                // string again, instead of keeping the previous value.
                item.ToolTip = null;
                UpdateToolbarItemToolTip(item, ToolTipDictionary);
            }

            System.Reflection.PropertyInfo pi = fe.ToolTip.GetType().GetProperty("Title");
            if (null == pi)
            {
                return;
            }

            string sTitle = (string)pi.GetValue(fe.ToolTip, null);
            if (!string.IsNullOrEmpty(sTitle))
            {
                return;
            }

            if (null == item || null == item.Action)
            {
                return;
            }

            // Last fallback: an untitled tooltip takes the action's ActionText.
            pi.SetValue(fe.ToolTip, item.Action.ActionText, null);
        }
        #endregion 


        #region Custom Properties


        /// <summary>
        /// Layout direction exposed for XAML binding; it is registered without a default, so it
        /// starts at Horizontal, the enum's zero value.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(MaxToolbar), new PropertyMetadata());


        /// <summary>
        /// Setting this to false ends the nested dispatcher frame that started when a tab popup
        /// opened.
        /// </summary>
        public bool IsMenuOpen
        {
            get { return (bool)GetValue(IsMenuOpenProperty); }
            set { SetValue(IsMenuOpenProperty, value); }
        }
        public static readonly DependencyProperty IsMenuOpenProperty =
            DependencyProperty.Register("IsMenuOpen", typeof(bool), typeof(MaxToolbar), new PropertyMetadata(false, OnIsMenuOpenChanged));

        /// <summary>
        /// Nested message loop pushed in TabPopupOpened; a non-null value means one is already
        /// running, and OnIsMenuOpenChanged stops and clears it.
        /// </summary>
        private DispatcherFrame ModalityFrame { get; set; }

        /// <summary>
        /// Warning - be mindful of the Gotcha!.
        /// If this is databound then the frame is running when the binding happens.
        /// This can cause the binding to take forever to return when you set IsMenuOpen to false;
        /// The default two way binding will never progress past setting this property to false because the frame is not done running yet.
        /// </summary>
        private static void OnIsMenuOpenChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            MaxToolbar control = (MaxToolbar)sender;
            if (!(bool)args.NewValue)
            {
                // Setting Continue to false lets Dispatcher.PushFrame return, so TabPopupOpened
                // resumes; clearing the field lets the next popup push a new frame. A change to
                // true does nothing here.
                if (null != control.ModalityFrame)
                {
                    //Stop accepting input now.
                    control.ModalityFrame.Continue = false;
                    control.ModalityFrame = null;
                }
            }

        }

        /// <summary>
        /// Tab view models shown by the control; registered with no default, so the value is null
        /// until set, which the loader and the tooltip walk check.
        /// </summary>
        public ObservableCollection<ToolbarTab> Tabs
        {
            get { return (ObservableCollection<ToolbarTab>)GetValue(TabsProperty); }
            set { SetValue(TabsProperty, value); }
        }
        public static readonly DependencyProperty TabsProperty =
            DependencyProperty.Register("Tabs", typeof(ObservableCollection<ToolbarTab>), typeof(MaxToolbar));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        /// <summary>
        /// Default title used when nothing sets or binds Title.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(MaxToolbar), new FrameworkPropertyMetadata("Fancy New Toolbar"));


        #endregion


        #region Event handlers

        /// <summary>
        /// A tab switches to browsing on hover only when the toolbar is already in browse mode, so
        /// hovering alone never opens a menu.
        /// </summary>
        private void HandleTabButtonMouseEnter(object sender, MouseEventArgs e)
        {
            IconTextButton iconTextButton = (IconTextButton)sender;
            ToolbarTab tabViewModel = iconTextButton.DataContext as ToolbarTab;

            if (null == iconTextButton || null == tabViewModel)
            {
                return;
            }

            if (null != tabViewModel.Toolbar)
            {
                if (tabViewModel.Toolbar.IsBrowseMode)
                {
                    tabViewModel.IsBrowsing = true;
                }
            }

        }

        /// <summary>
        /// Starts a delay before leaving browse mode, unless some tab has a filter applied, in
        /// which case the menu stays open.
        /// </summary>
        private void TabContainer_MouseLeave(object sender, MouseEventArgs e)
        {
            ClearUpEndBrowseModeTimer();

            //If there are no tabs
            if (null == Tabs)
            {
                return;
            }

            //Check if filtering is applied on any tabs.
            //If so bail - we want to keep the filter menu open.
            foreach (ToolbarTab tab in Tabs)
            {
                if (tab.IsFilterApplied)
                {
                    return;
                }
            }

            // An empty Storyboard acts purely as a timer. Its Completed event fires after the
            // duration read from the MenuFadeInMilliseconds resource, which must be a double for
            // the cast to succeed.
            this.EndBrowseModeTimer = new Storyboard();
            this.EndBrowseModeTimer.Duration = new Duration(TimeSpan.FromMilliseconds((double)MaxToolbarCommonFunctions.GetXamlResource(this, "MenuFadeInMilliseconds")));
            this.EndBrowseModeTimer.Completed += new EventHandler(EndBrowseModeTimer_Completed);
            this.EndBrowseModeTimer.Begin(this);
        }

        /// <summary>
        /// Re-entering before the delay ends cancels the pending close.
        /// </summary>
        private void TabContainer_MouseEnter(object sender, MouseEventArgs e)
        {
            //If we were waiting until timeout then stop doing so.
            ClearUpEndBrowseModeTimer();
        }

        /// <summary>
        /// When the delay runs out, the timer is unhooked and browse mode is reset through the view
        /// model.
        /// </summary>
        private void EndBrowseModeTimer_Completed(object sender, EventArgs e)
        {
            ClearUpEndBrowseModeTimer();
            CloseMenu();
        }

        /// <summary>
        /// Unhooks Completed before dropping the reference, so a storyboard that is still running
        /// can no longer close the menu; both mouse handlers and the timer itself use this method.
        /// </summary>
        private void ClearUpEndBrowseModeTimer()
        {
            if (null == this.EndBrowseModeTimer)
            {
                return;
            }
            this.EndBrowseModeTimer.Completed -= new EventHandler(EndBrowseModeTimer_Completed);
            this.EndBrowseModeTimer = null;
        }

        private Storyboard EndBrowseModeTimer { get; set; }

        /// <summary>
        /// Hovering a panel title shows its flyout at once, unless the tab holds a gesture lock. In
        /// that case the hover is only recorded in IsHoverWhenLockOn, which
        /// PanelsContainerMouseMove applies when the lock ends.
        /// </summary>
        private void PanelTitleGridEnter(object sender, MouseEventArgs e)
        {
            ToolbarPanel panelViewModel = ((FrameworkElement)sender).DataContext as ToolbarPanel;
            if (null == panelViewModel)
            {
                return;
            }

            if (panelViewModel.IsFlyoutMode && !panelViewModel.IsGestureLockForFlyout)
            {
                // Set the visited flag on the panel to avoid a widthless popup display problem
                panelViewModel.IsHover = true;
                panelViewModel.HasBeenVisited = true;
            }
            else if (panelViewModel.IsGestureLockForFlyout)
            {
                panelViewModel.IsHoverWhenLockOn = true;
            }

            // Without a browsing tab there is no selection to clear.
            ToolbarTab browsingTab = FindBrowsingTab();
            if (null == browsingTab)
            {
                return;
            }

            // Clear out any selections that the panel title may have stepped on
            // This allows the browsing tab to have no selected item when no input
            // device is currently used for browsing (ie. the user is hovering in a flyout)
            browsingTab.CurrentSelectionType = ToolbarTab.SelectionInputType.None;
            browsingTab.CurrentHighlightedSelection = null;
        }

        /// <summary>
        /// Leaving undoes whichever flag the enter handler set, depending on whether a lock is on.
        /// </summary>
        private void PanelTitleGridLeave(object sender, MouseEventArgs e)
        {
            ToolbarPanel panelViewModel = ((FrameworkElement)sender).DataContext as ToolbarPanel;
            if (null == panelViewModel)
            {
                return;
            }

            if (!panelViewModel.IsGestureLockForFlyout)
            {
                panelViewModel.IsHover = false;
            }
            else
            {
                panelViewModel.IsHoverWhenLockOn = false;
            }
        }

        #region Branch gesture

        /// <summary>
        /// Leaving the panels area abandons any gesture in progress.
        /// </summary>
        private void PanelsContainer_MouseLeave(object sender, MouseEventArgs e)
        {
            // Get the view model for the tab
            ToolbarTab tabViewModel = ((FrameworkElement)sender).DataContext as ToolbarTab;

            if (null == tabViewModel)
            {
                return;
            }

            TransitionToStart(tabViewModel);
        }

        /// <summary>
        /// Per-tab gesture state machine. The first move starts Hover; moves that stay within the
        /// angle keep extending it until the length threshold moves the tab to Lock; any leftward
        /// move resets. Worked case: start (0,0), then (2,0.5) stays Hover, and (5,1) has an angle
        /// of about 0.20 and a length of about 5.10, so the tab locks.
        /// </summary>
        private void PanelsContainerMouseMove(object sender, MouseEventArgs e)
        {
            // Get the panel container
            FrameworkElement container = (FrameworkElement)sender;

            // Get the view model for the tab
            ToolbarTab tabViewModel = container.DataContext as ToolbarTab;

            if (null == tabViewModel)
            {
                return;
            }

            Point currentPoint = e.GetPosition(container);

            switch (tabViewModel.CurrentTabFlyoutGestureState)
            {
                case ToolbarTab.GestureTransitionState.NotStarted:
                    TransitionToHover(tabViewModel, currentPoint);
                    break;
                case ToolbarTab.GestureTransitionState.Hover:
                    if (CheckGestureToTheLeft(currentPoint))
                    {
                        // we're backtracking so give up and reset
                        TransitionToStart(tabViewModel);
                    }
                    else
                    {
                        // update end point
                        EndGesturePoint = currentPoint;
                        if (!CheckAngleOfGesture())
                        {
                            TransitionToStart(tabViewModel);
                        }
                        else if (CheckGestureLengthLongEnoughForLock())
                        {
                            TransitionToLock(tabViewModel);
                        }
                    }
                    break;
                case ToolbarTab.GestureTransitionState.Lock:
                    // In Lock, a leftward move releases the lock. Each panel takes the hover state
                    // recorded while locked, so a title hovered during the lock opens now and the
                    // others close.
                    if (CheckGestureToTheLeft(currentPoint))
                    {
                        // update the flyout state
                        // then reset
                        foreach (ToolbarPanel panelViewModel in tabViewModel.Panels)
                        {
                            // if it was already in flyout mode and this tab no longer has the gesture lock
                            panelViewModel.IsHover = panelViewModel.IsHoverWhenLockOn;
                            panelViewModel.IsHoverWhenLockOn = false;
                        }
                        TransitionToStart(tabViewModel);
                    }
                    else
                    {
                        // update end point
                        EndGesturePoint = currentPoint;
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Compares against the last recorded end point, not the start, so any backward step counts
        /// as leftward; with no end point yet, it reports false.
        /// </summary>
        private bool CheckGestureToTheLeft(Point currentPoint)
        {
            if (EndGesturePoint.HasValue)
            {
                return (currentPoint.X < EndGesturePoint.Value.X);
            }

            return false;
        }

        /// <summary>
        /// Absolute Atan2 angle of the start-to-end vector, so upward and downward deviations count
        /// the same, and a zero-length vector gives 0 and passes. Both points are set whenever the
        /// state is Hover.
        /// </summary>
        private bool CheckAngleOfGesture()
        {
            // convert to radians
            Double angleRads = Math.Atan2((EndGesturePoint.Value.Y - StartGesturePoint.Value.Y),
                (EndGesturePoint.Value.X - StartGesturePoint.Value.X));

            Double absAngle = Math.Abs(angleRads);

            return absAngle < ThresholdAngle;
        }

        /// <summary>
        /// Euclidean distance from start to end; taking the absolute y difference changes nothing,
        /// since it is squared.
        /// </summary>
        private bool CheckGestureLengthLongEnoughForLock()
        {
            Double xDiff = EndGesturePoint.Value.X - StartGesturePoint.Value.X;
            Double yDiff = Math.Abs(EndGesturePoint.Value.Y - StartGesturePoint.Value.Y);

            Double absLength = Math.Sqrt(Math.Pow(xDiff, 2) + Math.Pow(yDiff, 2));

            if (absLength > ThresholdLength)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The gesture points live on the control while the state lives on each tab, so a reset
        /// clears the shared points and the given tab's state.
        /// </summary>
        private void TransitionToStart(ToolbarTab tabViewModel)
        {
            if (null == tabViewModel)
            {
                return;
            }
            StartGesturePoint = null;
            EndGesturePoint = null;
            tabViewModel.CurrentTabFlyoutGestureState = ToolbarTab.GestureTransitionState.NotStarted;
        }

        private void TransitionToHover(ToolbarTab tabViewModel, Point currentPoint)
        {
            if (null == tabViewModel)
            {
                return;
            }

            // note that this means that finding the first point does not
            // count toward the counts until the second point
            StartGesturePoint = currentPoint;
            EndGesturePoint = currentPoint;
            tabViewModel.CurrentTabFlyoutGestureState = ToolbarTab.GestureTransitionState.Hover;
        }

        /// <summary>
        /// The gesture points are kept, so later rightward moves keep updating the end point while
        /// the tab is locked.
        /// </summary>
        private void TransitionToLock(ToolbarTab tabViewModel)
        {
            if (null == tabViewModel)
            {
                return;
            }

            tabViewModel.CurrentTabFlyoutGestureState = ToolbarTab.GestureTransitionState.Lock;
        }

        /// <summary>
        /// Null while no gesture is tracked; TransitionToHover sets both points together and
        /// TransitionToStart clears them.
        /// </summary>
        private Point? StartGesturePoint { get; set; }

        private Point? EndGesturePoint { get; set; }

        #endregion

        private void CloseMenuOnClick(object sender, RoutedEventArgs e)
        {
            CloseMenu();
        }

        /// <summary>
        /// Ends browse mode through the view model; does nothing if DataContext is not a Toolbar.
        /// </summary>
        private void CloseMenu()
        {
            UiViewModels.ActionContainer.Toolbar viewModel = this.DataContext as UiViewModels.ActionContainer.Toolbar;
            if (null != viewModel)
            {
                viewModel.ResetBrowseMode();
            }
        }
        #endregion

        #region Panel > Float

        /// <summary>
        /// Captures a drag candidate: a clone of the pressed panel with flyout mode off, the tab
        /// that holds the original, its index, the pressed element and the mouse position. Pressing
        /// anything whose DataContext is not a panel clears the candidate instead.
        /// </summary>
        private void PanelGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Get the side of the panel that was dragged
            FrameworkElement container = sender as FrameworkElement;
            if (null == container)
            {
                return;
            }

            // Get the panel that was pressed to drag
            // (cast to out type to verify expected DataContext type)
            ToolbarPanel curPanel = container.DataContext as ToolbarPanel;
            if (null == curPanel)
            {
                CandidateToFloat.FloatingPanelInfo.Reset();
                return;
            }

            // Remember the panel that was pressed to drag
            CandidateToFloat.FloatingPanelInfo.Panel = (ToolbarPanel)curPanel.Clone();
            CandidateToFloat.FloatingPanelInfo.Panel.IsFlyoutMode = false;

            // The original panel, not the clone, is looked up by reference in each tab's Panels to
            // record its parent tab and index.
            for (int i = 0; i < Tabs.Count; ++i)
            {
                int indexInTab = Tabs[i].Panels.IndexOf(curPanel);
                if (indexInTab >= 0)
                {
                    CandidateToFloat.FloatingPanelInfo.ParentTab = Tabs[i];
                    CandidateToFloat.FloatingPanelInfo.PanelIndex = indexInTab;
                }
            }

            // Remember the element that was dragged
            CandidateToFloat.ViewElement = container;

            // Remember the point where the mouse was originally pressed down
            InitialDragMousePosRelativeToThis = Mouse.GetPosition(this);
        }

        /// <summary>
        /// Floats the candidate only while the left button stays down and a candidate exists, once
        /// MaxToolbarCommonFunctions judges the pointer far enough from the press point.
        /// </summary>
        private void PanelGrid_MouseMove(object sender, MouseEventArgs e)
        {
            // Only handle if the panel currently has a candidate in it ready to float
            if (e.LeftButton == MouseButtonState.Pressed &&
                !CandidateToFloat.FloatingPanelInfo.IsEmpty())
            {
                if (MaxToolbarCommonFunctions.CheckMousePosForFloating(this, InitialDragMousePosRelativeToThis))
                {
                    MakePanelFloat();
                }
            }
        }

        /// <summary>
        /// Hides the docked panel first, then builds the floating window at the press point in
        /// screen coordinates; if that fails, the hidden panel is restored.
        /// </summary>
        private void MakePanelFloat()
        {
            // Hide the original panel
            HideOriginal(CandidateToFloat.FloatingPanelInfo);

            // Attempt to duplicate and prepare a new floating panel
            MaxFloatingToolbar floatingPanel =
                MaxToolbarCommonFunctions.CreateAndPrepareFloatingPanelForDrag(this, CandidateToFloat.FloatingPanelInfo, this.PointToScreen(InitialDragMousePosRelativeToThis));

            // If it worked, tell whoever was doubling as the "drag owner"
            // to assume control of the drag operation
            if (null != floatingPanel)
            {
                FireCreateFloatingPanelEvent(floatingPanel);
            }
            else
            {
                // Problems fix it back up
                ShowOriginal(CandidateToFloat.FloatingPanelInfo);
            }
        }

        /// <summary>
        /// Hands the new floating window to the subscribers of CreateFloatingPanelEvent.
        /// </summary>
        public void FireCreateFloatingPanelEvent(MaxFloatingToolbar FloatingWindow)
        {
            //Let whoever is listening know that a panel has been
            //floated.
            CreateFloatingPanelEvent(this, new MaxToolbarFloatEventArgs(FloatingWindow));
        }

        /// <summary>
        /// Releasing the button clears the candidate, so a later move without a new press cannot
        /// float a panel.
        /// </summary>
        private void PanelGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Reset the flag and datum point
            CandidateToFloat.FloatingPanelInfo.Reset();
        }

        // Hide the selected panel if possible
        private void HideOriginal(ToolbarPanelInfo panelInfo)
        {
            // No point if empty
            if (panelInfo.IsEmpty())
            {
                return;
            }

            // Settings are saved before any change so that ShowOriginal can put them back; the
            // parent tab then stops browsing and the panel is marked undocked.
            panelInfo.SaveSettings();

            panelInfo.ParentTab.IsBrowsing = false;
            panelInfo.Panel.IsDocked = false;
        }

        // Restore the hidden panel if possible
        public void ShowOriginal(ToolbarPanelInfo panelInfo)
        {
            // No point if empty
            if (panelInfo.IsEmpty())
            {
                return;
            }

            // Reverses HideOriginal by restoring the saved settings and marking the panel docked
            // again.
            panelInfo.RestoreSettings();
            panelInfo.Panel.IsDocked = true;
        }
        #endregion Panel > Float

        #region Tab > Flyout
        /// <summary>
        /// Forces the watchers' bound Content to re-evaluate when a flyout button is clicked, and
        /// marks the click handled so it stops routing.
        /// </summary>
        private void FlyoutButton_Click(object sender, RoutedEventArgs e)
        {
            MaxToolbarCommonFunctions.RefreshBoundProperty(PanelWidthWatcher, ContentControl.ContentProperty);
            MaxToolbarCommonFunctions.RefreshBoundProperty(ItemWidthWatcher, ContentControl.ContentProperty);
            e.Handled = true;
        }

        /// <summary>
        /// The watcher elements are only known once loaded, so they are captured here and shared
        /// with CycleCommand when it was found in resources.
        /// </summary>
        private void WidthWatcher_Loaded(object sender, RoutedEventArgs e)
        {
            PanelWidthWatcher = sender as FrameworkElement;
            if (CycleCommand != null)
            {
                CycleCommand.PanelWidthWatcher = PanelWidthWatcher;
            }
        }

        private void ItemWidthWatcher_Loaded(object sender, RoutedEventArgs e)
        {
            ItemWidthWatcher = sender as FrameworkElement;
            if (CycleCommand != null)
            {
                CycleCommand.ItemWidthWatcher = ItemWidthWatcher;
            }
        }

        #endregion Tab > Flyout

        /// <summary>
        /// Delegates to a shared helper that reacts to the panels container's visibility change.
        /// </summary>
        private void PanelsContainer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            MaxToolbarCommonFunctions.ForceIconTextButtonBindingIfTrue(sender, e);
        }

        #region Keyboarding

        /// <summary>
        /// Gives the popup's native window Win32 focus and, if a filter box is present, gives it
        /// keyboard focus. It then blocks in a nested dispatcher frame until IsMenuOpen becomes
        /// false. Messages keep being processed meanwhile, and a second opening during that time
        /// does not push another frame.
        /// </summary>
        private void TabPopupOpened(object sender, EventArgs e)
        {
            Popup popup = sender as Popup;

            var source = PresentationSource.FromVisual(popup.Child) as System.Windows.Interop.HwndSource;
            SetFocus(source.Handle);

            FrameworkElement filterControl = popup.FindName("FilterControl") as FrameworkElement;
            if (null != filterControl)
            {
                Keyboard.Focus(filterControl);
            }

            // Only launch a new frame if there isnt one running yet
            if (ModalityFrame == null)
            {
                ModalityFrame = new DispatcherFrame();
                Dispatcher.PushFrame(ModalityFrame);
            }
        }

        /// <summary>
        /// Handles tab hotkeys on key release. Releasing Alt alone ends browse mode. Alt plus a
        /// key, or a key pressed while shortcut keys are shown, browses to the tab with that
        /// lowercase hotkey. Only keys whose name is one character parse, so Alt+F gives 'f', while
        /// Alt+1 (key name D1) falls through to the base handler.
        /// </summary>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            UiViewModels.ActionContainer.Toolbar viewModel = this.DataContext as UiViewModels.ActionContainer.Toolbar;
            if (null == viewModel)
            {
                return;
            }

            // With Alt held, WPF reports the key as Key.System and the real key in SystemKey,
            // which is why SystemKey is tested here and in the Alt branch below.
            if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
            {
                viewModel.ResetBrowseMode();
                e.Handled = true;
                return;
            }

            //if Alt is held down then maybe we are trying to browse to a key tab.
            char key;
            if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
            {
                if (Char.TryParse(e.SystemKey.ToString(), out key))
                {
                    viewModel.BrowseToTabByHotkey(Char.ToLower(key));
                    viewModel.ShowShortcutKeys = false;
                    e.Handled = true;
                    return;
                }
            }

            //if ShowShortCutKeys then this is a second key press to browse to a tab.
            if (viewModel.ShowShortcutKeys)
            {
                if (Char.TryParse(e.Key.ToString(), out key))
                {
                    viewModel.BrowseToTabByHotkey(Char.ToLower(key));
                    viewModel.ShowShortcutKeys = false;
                    e.Handled = true;
                    return;
                }
            }

            base.OnPreviewKeyUp(e);
        }

        /// <summary>
        /// Any modifier other than Alt, such as Ctrl or Shift, leaves browse mode and drops
        /// keyboard focus before normal processing; Alt alone is kept for hotkeys.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            UiViewModels.ActionContainer.Toolbar viewModel = this.DataContext as UiViewModels.ActionContainer.Toolbar;

            if (null == viewModel)
            {
                return;
            }

            if ((Keyboard.Modifiers & ~ModifierKeys.Alt) != ModifierKeys.None)
            {
                viewModel.ResetBrowseMode();
                Keyboard.ClearFocus();
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Arrow keys cycle the selection or move to the neighbouring tab, Return runs the selected
        /// action, and Escape goes to the filter command. Other keys stay unhandled and continue
        /// routing.
        /// </summary>
        private void HandleKeyDownOnPanelsPopup(object sender, KeyEventArgs e)
        {
            // only process key presses with no modifiers for now
            if (Keyboard.Modifiers != ModifierKeys.None)
            {
                return;
            }

            Popup popup = sender as Popup;
            if (null == popup)
            {
                return;
            }

            bool handled = true;
            switch (e.Key)
            {
                case Key.Down:
                    CycleItemSelectionForward forwardCommand = new CycleItemSelectionForward();
                    forwardCommand.Execute(popup.DataContext);
                    break;
                case Key.Up:
                    CycleItemSelectionBackward backwardCommand = new CycleItemSelectionBackward();
                    backwardCommand.Execute(popup.DataContext);
                    break;
                case Key.Left:
                    OpenMenuToLeft(popup);
                    break;
                case Key.Right:
                    OpenMenuToRight(popup);
                    break;
                case Key.Return:
                    ExecuteSelectedActionCommand actionCommand = new ExecuteSelectedActionCommand();
                    actionCommand.Execute(popup.DataContext);
                    break;
                case Key.Escape:
                    // Seen here before the focused filter box takes Escape for itself: clears the
                    // filter, then closes the menu.
                    ClearFilterCommand clearFilterCommand = new ClearFilterCommand();
                    clearFilterCommand.Execute(popup.FindName("FilterControl"));
                    break;
                default:
                    handled = false;
                    break;
            }

            e.Handled = handled;
        }

        /// <summary>
        /// Moves browsing to the previous tab, wrapping from the first to the last: with five tabs,
        /// index 0 goes to 4. Shortcut key hints are hidden afterwards.
        /// </summary>
        private static void OpenMenuToLeft(Popup popup)
        {
            ToolbarTab tabVm = popup.DataContext as ToolbarTab;
            if (null == tabVm)
            {
                return;
            }

            UiViewModels.ActionContainer.Toolbar toolbar = tabVm.Toolbar;
            if (null == toolbar)
            {
                return;
            }

            //set browsing to the prior tab
            int curIdx = toolbar.Tabs.IndexOf(tabVm);
            curIdx = (curIdx - 1) < 0 ? toolbar.Tabs.Count - 1 : curIdx - 1;


            toolbar.Tabs[curIdx].IsBrowsing = true;
            tabVm.IsBrowsing = false;

            if (null != tabVm.Toolbar)
            {
                tabVm.Toolbar.ShowShortcutKeys = false;
            }
        }

        /// <summary>
        /// Moves browsing to the next tab with a modulo wrap: with five tabs, index 4 goes to 0.
        /// Shortcut key hints are hidden afterwards.
        /// </summary>
        private static void OpenMenuToRight(Popup popup)
        {
            ToolbarTab tabVm = popup.DataContext as ToolbarTab;
            if (null == tabVm)
            {
                return;
            }

            UiViewModels.ActionContainer.Toolbar toolbar = tabVm.Toolbar;
            if (null == toolbar)
            {
                return;
            }

            // set browsing to the next tab
            int curIdx = toolbar.Tabs.IndexOf(tabVm);
            curIdx = (curIdx + 1) % toolbar.Tabs.Count;
            toolbar.Tabs[curIdx].IsBrowsing = true;
            tabVm.IsBrowsing = false;

            if (null != tabVm.Toolbar)
            {
                tabVm.Toolbar.ShowShortcutKeys = false;
            }
        }

        /// <summary>
        /// Returns the first tab whose IsBrowsing is set, or null when there is none; the mouse
        /// handlers use it to reach the current selection.
        /// </summary>
        private ToolbarTab FindBrowsingTab()
        {
            return Tabs.FirstOrDefault(tab => tab.IsBrowsing);
        }

        /// <summary>
        /// Marks the panel as shown in a flyout while its popup is open; FlyoutPopupClosed clears
        /// the flag.
        /// </summary>
        private void FlyoutPopupOpened(object sender, EventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;
            if (null == frameworkElement)
            {
                return;
            }

            ToolbarPanel toolbarPanel = frameworkElement.DataContext as ToolbarPanel;
            toolbarPanel.IsInFlyout = true;
        }

        private void FlyoutPopupClosed(object sender, EventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;
            if (null == frameworkElement)
            {
                return;
            }

            ToolbarPanel toolbarPanel = frameworkElement.DataContext as ToolbarPanel;
            toolbarPanel.IsInFlyout = false;
        }

        #endregion

        /// <summary>
        /// Scrolls a button into view when it becomes highlighted, so keyboard cycling can reach
        /// items outside the visible area.
        /// </summary>
        private void IconTextButtonIsHighlightedChanged(object sender, RoutedEventArgs e)
        {
            IconTextButton iconTextButton = sender as IconTextButton;
            if (!iconTextButton.IsHighlightedForSelection)
            {
                return;
            }

            iconTextButton.BringIntoView();
        }

        /// <summary>
        /// Mouse hover makes the item under the pointer the browsing tab's highlighted selection,
        /// with the input type set to None; HandleLeaveToolbarItemButton clears it again.
        /// </summary>
        private void HandleMouseMoveOnGrid(object sender, MouseEventArgs e)
        {
            FrameworkElement itemGrid = sender as FrameworkElement;

            if (null == itemGrid)
            {
                return;
            }

            IconTextButton iconTextButton = itemGrid.FindName("iconTextButton") as IconTextButton;
            if (null == iconTextButton)
            {
                return;
            }

            ToolbarItem toolbarItem = iconTextButton.DataContext as ToolbarItem;
            ToolbarTab currentTabVm = FindBrowsingTab();

            if (null == currentTabVm)
            {
                return;
            }

            currentTabVm.CurrentSelectionType = ToolbarTab.SelectionInputType.None;
            currentTabVm.CurrentHighlightedSelection = toolbarItem;
        }

        private void HandleLeaveToolbarItemButton(object sender, MouseEventArgs e)
        {
            ToolbarTab currentTabVm = FindBrowsingTab();

            if (null == currentTabVm)
            {
                return;
            }

            currentTabVm.CurrentSelectionType = ToolbarTab.SelectionInputType.None;
            currentTabVm.CurrentHighlightedSelection = null;
        }

        #region Constant Strings

        /// <summary>
        /// Element names matched by LoadMenuSettingsFromXML, nested as MaxMenu &gt; MainMenu &gt;
        /// Tab &gt; Panel.
        /// </summary>
        public static readonly string MaxMenuRootName = "MaxMenu";
        public static readonly string MaxMenuMainMenuName = "MainMenu";
        public static readonly string MaxMenuTabName = "Tab";
        public static readonly string MaxMenuPanelName = "Panel";
        public static readonly string MaxMenuFloatingMenusName = "FloatingMenus";
        public static readonly string MaxMenuFloatingMenuName = "FloatingMenu";
        public static readonly string MaxMenuFloatingMenuLeftName = "Left";
        public static readonly string MaxMenuFloatingMenuTopName = "Top";
        #endregion
    }
}
