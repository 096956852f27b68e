// Stand-in for UnityEngine.Material: what a widget is drawn with; nothing is drawn here, so it only carries its shader and texture.
namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
		}
	}
}
