// Stand-in for Unity's AudioSource and AudioListener (engine stand-in): plain data, no sound.
// The clips are blank, so a sound that does not loop ends with the frame it started in; each such
// sound is recorded for the host.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		private bool playing;
		private int playFrame;

		public bool isPlaying
		{
			get { return playing && (loop || Time.frameCount == playFrame); }
		}

		public void Play()
		{
			playing = true;
			playFrame = Time.frameCount;
			if (!loop)
				EngineHost.Record("sound " + name + " (pitch " + pitch + ")");
		}

		public void Pause()
		{
			playing = false;
		}
	}

	public class AudioListener : Behaviour
	{
	}
}
