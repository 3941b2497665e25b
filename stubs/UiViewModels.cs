// Stand-in for the host application's UiViewModels assembly (not available here).
// Only the members that the project's code calls, implements or its views bind, with plain
// behaviour: settable properties raise PropertyChanged, collections are ObservableCollections,
// browsing moves from tab to tab, a tab's access key is the letter after the '&' in its name,
// and a tab's filter text, like the global search text, keeps the items whose titles contain it.
// UiViewModels.Menu is only imported by the project's code; an empty namespace does not reach
// a referencing assembly, so one placeholder type holds it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace UiViewModels.ActionContainer
{
	/// <summary>Raises PropertyChanged for every property set through SetProperty.</summary>
	public abstract class NotifyingViewModel : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected void SetProperty<T>( ref T field, T value, [CallerMemberName] string propertyName = null )
		{
			if( EqualityComparer<T>.Default.Equals( field, value ) )
			{
				return;
			}

			field = value;
			OnPropertyChanged( propertyName );
		}

		protected void OnPropertyChanged( string propertyName )
		{
			PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( propertyName ) );
		}
	}

	public interface ICuiActionCommand : ICommand, UiViewModels.Actions.ICuiAction
	{
		string TooltipKey { get; }
		string MenuText { get; }
		string ActionText { get; }
		void RaiseCanExecuteChanged();
	}

	public class Toolbar : NotifyingViewModel
	{
		public const string ShowIconPropertyName = "ShowIcon";
		public const string ShowTextPropertyName = "ShowText";

		private bool mShowIcon = true;
		private bool mShowText = true;
		private bool mShowShortcutKeys;
		private bool mIsBrowseMode;
		private ObservableCollection<ToolbarTab> mTabs = new ObservableCollection<ToolbarTab>();

		public bool ShowIcon { get { return mShowIcon; } set { SetProperty( ref mShowIcon, value ); } }
		public bool ShowText { get { return mShowText; } set { SetProperty( ref mShowText, value ); } }
		public bool ShowShortcutKeys { get { return mShowShortcutKeys; } set { SetProperty( ref mShowShortcutKeys, value ); } }

		/// <summary>True while one of the tabs is browsing (its menu is open).</summary>
		public bool IsBrowseMode { get { return mIsBrowseMode; } set { SetProperty( ref mIsBrowseMode, value ); } }

		public ObservableCollection<ToolbarTab> Tabs { get { return mTabs; } set { SetProperty( ref mTabs, value ); } }

		/// <summary>Closes every tab's menu and hides the shortcut keys.</summary>
		public void ResetBrowseMode()
		{
			foreach( ToolbarTab tab in Tabs )
			{
				tab.IsBrowsing = false;
			}

			ShowShortcutKeys = false;
			IsBrowseMode = false;
		}

		/// <summary>Browses to the first tab whose access key is the given lower-case letter.</summary>
		public void BrowseToTabByHotkey( char key )
		{
			foreach( ToolbarTab tab in Tabs )
			{
				int ampersand = tab.Name == null ? -1 : tab.Name.IndexOf( '&' );
				if( ampersand >= 0 && ampersand < tab.Name.Length - 1 && Char.ToLower( tab.Name[ ampersand + 1 ] ) == key )
				{
					tab.IsBrowsing = true;
					return;
				}
			}
		}

		internal void OnTabBrowsingChanged( ToolbarTab changedTab )
		{
			if( changedTab.IsBrowsing )
			{
				foreach( ToolbarTab tab in Tabs.Where( t => t != changedTab ) )
				{
					tab.IsBrowsing = false;
				}
			}

			IsBrowseMode = Tabs.Any( t => t.IsBrowsing );
		}
	}

	public class ToolbarTab : NotifyingViewModel
	{
		public enum SelectionInputType
		{
			None,
			Keyboard,
		}

		public enum GestureTransitionState
		{
			NotStarted,
			Hover,
			Lock,
		}

		public const string NamePropertyName = "Name";

		private string mName;
		private ObservableCollection<ToolbarPanel> mPanels = new ObservableCollection<ToolbarPanel>();
		private bool mIsBrowsing;
		private bool mIsFilterApplied;
		private string mCurrentFilter;
		private SelectionInputType mCurrentSelectionType;
		private ToolbarItem mCurrentHighlightedSelection;
		private GestureTransitionState mCurrentTabFlyoutGestureState;

		public string Name { get { return mName; } set { SetProperty( ref mName, value ); } }
		public ObservableCollection<ToolbarPanel> Panels { get { return mPanels; } set { SetProperty( ref mPanels, value ); } }

		/// <summary>The owning toolbar; set by whoever builds the view models.</summary>
		public Toolbar Toolbar { get; set; }

		/// <summary>A browsing tab has its menu open. Only one tab of a toolbar browses at a time.</summary>
		public bool IsBrowsing
		{
			get { return mIsBrowsing; }
			set
			{
				if( mIsBrowsing == value )
				{
					return;
				}

				// The toolbar's browse mode is updated before the tab's menu opens on the notification.
				mIsBrowsing = value;
				Toolbar?.OnTabBrowsingChanged( this );
				OnPropertyChanged( "IsBrowsing" );
			}
		}

		public bool IsFilterApplied { get { return mIsFilterApplied; } set { SetProperty( ref mIsFilterApplied, value ); } }

		/// <summary>
		/// Text typed in the tab's menu filter. A non-empty filter is applied: only items whose title,
		/// without '&amp;', contains it (ignoring case) stay in the filter condition.
		/// </summary>
		public string CurrentFilter
		{
			get { return mCurrentFilter; }
			set
			{
				SetProperty( ref mCurrentFilter, value );
				IsFilterApplied = !string.IsNullOrEmpty( value );
				foreach( ToolbarItem item in Panels.Where( p => p != null ).SelectMany( p => p.Items ) )
				{
					item.IsInFilterCondition = !IsFilterApplied || TitleContains( item, value );
				}
			}
		}

		/// <summary>The item's title, without '&amp;', contains the text, ignoring case.</summary>
		internal static bool TitleContains( ToolbarItem item, string text )
		{
			return item.Title != null && item.Title.Replace( "&", "" ).IndexOf( text, StringComparison.OrdinalIgnoreCase ) >= 0;
		}

		public SelectionInputType CurrentSelectionType { get { return mCurrentSelectionType; } set { SetProperty( ref mCurrentSelectionType, value ); } }

		/// <summary>The highlighted item is marked IsHighlighted; the one before it is unmarked.</summary>
		public ToolbarItem CurrentHighlightedSelection
		{
			get { return mCurrentHighlightedSelection; }
			set
			{
				if( mCurrentHighlightedSelection != null )
				{
					mCurrentHighlightedSelection.IsHighlighted = false;
				}

				SetProperty( ref mCurrentHighlightedSelection, value );
				if( value != null )
				{
					value.IsHighlighted = true;
				}
			}
		}

		/// <summary>In the Lock state every panel of the tab has its flyout locked.</summary>
		public GestureTransitionState CurrentTabFlyoutGestureState
		{
			get { return mCurrentTabFlyoutGestureState; }
			set
			{
				SetProperty( ref mCurrentTabFlyoutGestureState, value );
				foreach( ToolbarPanel panel in Panels )
				{
					panel.IsGestureLockForFlyout = value == GestureTransitionState.Lock;
				}
			}
		}

		/// <summary>The items of all panels, in order, that are not separators and pass the filter.</summary>
		public IEnumerable<ToolbarItem> GetVisibleItems()
		{
			return Panels.Where( p => p != null ).SelectMany( p => p.Items ).Where( i => !i.IsSeparator && i.IsInFilterCondition );
		}
	}

	public class ToolbarPanel : NotifyingViewModel, ICloneable
	{
		public const string NamePropertyName = "Name";
		public const string IsFlyoutModePropertyName = "IsFlyoutMode";
		public const string StripIconPropertyName = "StripIcon";
		public const string StripTextPropertyName = "StripText";

		private string mName;
		private ObservableCollection<ToolbarItem> mItems = new ObservableCollection<ToolbarItem>();
		private bool mIsFlyoutMode;
		private bool mStripIcon;
		private bool mStripText;
		private bool mIsGestureLockForFlyout;
		private bool mIsHover;
		private bool mIsHoverWhenLockOn;
		private bool mHasBeenVisited;
		private bool mIsInFlyout;
		private bool mIsDocked = true; // a panel starts docked in its tab
		private bool mIsDropOnTop;
		private bool mIsDropOnBottom;

		public string Name { get { return mName; } set { SetProperty( ref mName, value ); } }
		public ObservableCollection<ToolbarItem> Items { get { return mItems; } set { SetProperty( ref mItems, value ); } }
		public bool IsFlyoutMode { get { return mIsFlyoutMode; } set { SetProperty( ref mIsFlyoutMode, value ); } }

		public bool StripIcon
		{
			get { return mStripIcon; }
			set { SetProperty( ref mStripIcon, value ); OnPropertyChanged( "IsIconsOnly" ); }
		}

		public bool StripText
		{
			get { return mStripText; }
			set { SetProperty( ref mStripText, value ); OnPropertyChanged( "IsIconsOnly" ); }
		}

		/// <summary>Text is stripped and icons are kept.</summary>
		public bool IsIconsOnly { get { return StripText && !StripIcon; } }

		public bool IsGestureLockForFlyout { get { return mIsGestureLockForFlyout; } set { SetProperty( ref mIsGestureLockForFlyout, value ); } }
		public bool IsHover { get { return mIsHover; } set { SetProperty( ref mIsHover, value ); } }
		public bool IsHoverWhenLockOn { get { return mIsHoverWhenLockOn; } set { SetProperty( ref mIsHoverWhenLockOn, value ); } }
		public bool HasBeenVisited { get { return mHasBeenVisited; } set { SetProperty( ref mHasBeenVisited, value ); } }
		public bool IsInFlyout { get { return mIsInFlyout; } set { SetProperty( ref mIsInFlyout, value ); } }
		public bool IsDocked { get { return mIsDocked; } set { SetProperty( ref mIsDocked, value ); } }
		public bool IsDropOnTop { get { return mIsDropOnTop; } set { SetProperty( ref mIsDropOnTop, value ); } }
		public bool IsDropOnBottom { get { return mIsDropOnBottom; } set { SetProperty( ref mIsDropOnBottom, value ); } }

		public void ResetDropPositions()
		{
			IsDropOnTop = false;
			IsDropOnBottom = false;
		}

		/// <summary>A new panel with the same name, settings and item collection.</summary>
		public object Clone()
		{
			return new ToolbarPanel
			{
				Name = Name,
				Items = Items,
				IsFlyoutMode = IsFlyoutMode,
				StripIcon = StripIcon,
				StripText = StripText,
				IsDocked = IsDocked,
			};
		}
	}

	public class ToolbarItem : NotifyingViewModel
	{
		private ICuiActionCommand mAction;
		private string mTitle;
		private object mToolTip;
		private bool mIsSeparator;
		private bool mIsHighlighted;
		private bool mIsInFilterCondition = true;

		public ICuiActionCommand Action { get { return mAction; } set { SetProperty( ref mAction, value ); } }
		public string Title { get { return mTitle; } set { SetProperty( ref mTitle, value ); } }

		/// <summary>A string or a tooltip object.</summary>
		public object ToolTip { get { return mToolTip; } set { SetProperty( ref mToolTip, value ); } }

		public bool IsSeparator { get { return mIsSeparator; } set { SetProperty( ref mIsSeparator, value ); } }
		public bool IsHighlighted { get { return mIsHighlighted; } set { SetProperty( ref mIsHighlighted, value ); } }

		/// <summary>True while the item passes its tab's filter; with no filter every item does.</summary>
		public bool IsInFilterCondition { get { return mIsInFilterCondition; } set { SetProperty( ref mIsInFilterCondition, value ); } }

		/// <summary>The panel that holds the item; set by whoever builds the view models.</summary>
		public ToolbarPanel Owner { get; set; }
	}

	public class GlobalSearchViewModel : NotifyingViewModel
	{
		private ObservableCollection<ToolbarItem> mResultItems = new ObservableCollection<ToolbarItem>();
		private int mHighlightedIndex = -1;
		private string mSearchFilter;

		/// <summary>The toolbar whose items are searched; set by whoever builds the view models.</summary>
		public Toolbar Toolbar { get; set; }

		/// <summary>
		/// The searched text. Setting it fills ResultItems with the toolbar's items whose titles,
		/// without '&amp;', contain it (ignoring case); empty text finds nothing.
		/// </summary>
		public string SearchFilter
		{
			get { return mSearchFilter; }
			set
			{
				SetProperty( ref mSearchFilter, value );
				IEnumerable<ToolbarItem> items = Toolbar == null || string.IsNullOrEmpty( value ) ? Enumerable.Empty<ToolbarItem>()
					: Toolbar.Tabs.SelectMany( t => t.Panels ).Where( p => p != null ).SelectMany( p => p.Items );
				ResultItems = new ObservableCollection<ToolbarItem>( items.Where( i => ToolbarTab.TitleContains( i, value ) ) );
			}
		}

		/// <summary>Filled results have the first one highlighted; the old highlight is cleared.</summary>
		public ObservableCollection<ToolbarItem> ResultItems
		{
			get { return mResultItems; }
			set
			{
				if( HighlightedIndex >= 0 && HighlightedIndex < mResultItems.Count )
				{
					mResultItems[ HighlightedIndex ].IsHighlighted = false;
				}

				SetProperty( ref mResultItems, value );
				HighlightedIndex = value.Count > 0 ? 0 : -1;
				if( HighlightedIndex == 0 )
				{
					value[ 0 ].IsHighlighted = true;
				}
			}
		}

		/// <summary>Index into ResultItems of the highlighted result; -1 when none is.</summary>
		public int HighlightedIndex { get { return mHighlightedIndex; } set { SetProperty( ref mHighlightedIndex, value ); } }
	}
}

namespace UiViewModels.Actions
{
	public interface ICuiAction
	{
		bool IsEnabled { get; }
	}

	public static class DockStates
	{
		[Flags]
		public enum Dock
		{
			Left = 1,
			Top = 2,
			Right = 4,
			Bottom = 8,
			Floating = 16,
		}
	}

	/// <summary>A window that the host can dock at the sides it names or let float.</summary>
	public interface ICuiDockableWindow
	{
		DockStates.Dock DockingModes { get; }
		Type ContentType { get; }
		string WindowTitle { get; }
		string ObjectName { get; }
		object CreateDockableContent();
		void SetContentDockMode( object dockableContent, DockStates.Dock dockMode );
	}
}

namespace UiViewModels.ViewportTabs
{
	using NotifyingViewModel = UiViewModels.ActionContainer.NotifyingViewModel;

	public class ViewportTab : NotifyingViewModel
	{
		public enum ViewportTabStatus
		{
			Unloaded,
			Loaded,
			LoadedButModified,
		}

		public enum ViewportType
		{
			Perspective,
			Camera,
		}

		public enum ViewportLayout
		{
			SingleViewport,
			DualHorizontalViewport,
			DualHorizontalViewportWithSmallerLeft,
			DualHorizontalViewportWithSmallerRight,
			DualVerticalViewport,
			TripleViewport,
			Quad,
			QuadWithWAllLeft,
			QuadWithWAllRight,
			QuadWithWAllTop,
			QuadWithWAllBottom,
			WAll,
			StackedFullWithLeftRigthSplit,
			StackedFullWithTopBottomSplit,
			LayoutPerspSingle,
			Layout1C,
			Layout3Right,
		}

		private string mName;
		private int mViewIndex;

		public string Name { get { return mName; } set { SetProperty( ref mName, value ); } }

		/// <summary>Zero-based position of the view.</summary>
		public int ViewIndex { get { return mViewIndex; } set { SetProperty( ref mViewIndex, value ); } }
	}

	public class ViewportPreset : NotifyingViewModel
	{
		private string mName;
		private ViewportTab.ViewportLayout mLayout;
		private ObservableCollection<ViewportTab.ViewportType> mTypesInLayout;

		public string Name { get { return mName; } set { SetProperty( ref mName, value ); } }
		public ViewportTab.ViewportLayout Layout { get { return mLayout; } set { SetProperty( ref mLayout, value ); } }

		/// <summary>The type of each viewport in the layout, in viewport order.</summary>
		public ObservableCollection<ViewportTab.ViewportType> TypesInLayout { get { return mTypesInLayout; } set { SetProperty( ref mTypesInLayout, value ); } }
	}
}

namespace UiViewModels.Menu
{
	internal static class NamespacePlaceholder
	{
	}
}
