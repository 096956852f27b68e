// Stand-in for HOTween: the game only names its namespaces (Holoville.HOTween and Holoville.HOTween.Plugins) in using lines.
namespace Holoville.HOTween.Plugins
{
}
