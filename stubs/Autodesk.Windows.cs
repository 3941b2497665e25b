// Stand-in for the host application's Autodesk.Windows assembly (not available here).
// Only RibbonToolTip with the properties that MaxToolbar.CloneTooltip copies; the control
// only copies and fills them, so the types it does not need to know are object.
namespace Autodesk.Windows
{
	public class RibbonToolTip
	{
		public object Command { get; set; }
		public object Content { get; set; }
		public object CustomContent { get; set; }
		public object ExpandedContent { get; set; }
		public object ExpandedImage { get; set; }
		public object ExpandedVideo { get; set; }
		public object HelpSource { get; set; }
		public string HelpTopic { get; set; }
		public object Image { get; set; }
		public bool IsHelpEnabled { get; set; }
		public bool IsProgressive { get; set; }
		public object Mouse { get; set; }
		public string Shortcut { get; set; }
		public string Title { get; set; }
	}
}
