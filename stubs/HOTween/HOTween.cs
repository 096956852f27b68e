// Stand-in for HOTween: the game only names its namespaces (Holoville.HOTween and Holoville.HOTween.Plugins) in
// using lines; a namespace of another assembly exists for the compiler only while it holds a type.
namespace Holoville.HOTween.Plugins
{
	internal static class HOTweenNamespace
	{
	}
}
