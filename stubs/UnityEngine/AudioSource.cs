// Stand-in for Unity's AudioSource and AudioListener (engine stand-in): plain data, no sound.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Pause()
		{
			isPlaying = false;
		}
	}

	public class AudioListener : Behaviour
	{
	}
}
