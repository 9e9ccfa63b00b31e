// Stand-in for Unity's legacy ParticleEmitter (engine stand-in): plain data.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
	}
}
