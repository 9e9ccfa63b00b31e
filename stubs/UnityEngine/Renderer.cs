// Stand-in for Unity's Renderer and MeshRenderer (engine stand-in): plain data, nothing is drawn.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;

		// A renderer without a material gets a blank one on first use.
		public Material material
		{
			get { return mat ?? (mat = new Material((Material)null)); }
			set { mat = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
