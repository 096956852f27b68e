// Stand-in for UnityEngine.Shader: a shader known by its name; nothing is drawn here.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			Shader shader = new Shader();
			shader.name = name;
			return shader;
		}
	}
}
