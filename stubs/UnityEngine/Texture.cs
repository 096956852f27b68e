// Stand-in for UnityEngine.Texture: a blank image.
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
