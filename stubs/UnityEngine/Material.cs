// Stand-in for Unity's Material and Shader (engine stand-in): plain data.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		// A copy of source's settings (a blank material when source is null).
		public Material(Material source)
		{
			if (source == null)
				return;
			name = source.name;
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}
}
