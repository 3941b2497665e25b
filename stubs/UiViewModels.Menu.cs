// Stand-in for the host application's UiViewModels assembly, namespace UiViewModels.Menu
// (not available here). The project's code only imports this namespace and uses none of its
// types; an empty namespace does not reach a referencing assembly, so one placeholder type holds it.
namespace UiViewModels.Menu
{
	internal static class NamespacePlaceholder
	{
	}
}
