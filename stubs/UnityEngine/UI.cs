// Stand-in for the Unity engine, not Unity itself: the UI namespace, which the scripts name and
// do not use; it needs one type to exist.
namespace UnityEngine.UI
{
	internal static class Placeholder
	{
	}
}
