// Stand-in for the ex2D plug-in's namespace, which the game's files import; a namespace of another assembly
// exists for the compiler only while it holds a type.
namespace ex2D
{
	internal static class ex2DNamespace
	{
	}
}
