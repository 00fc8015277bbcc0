// Stand-in for the Unity engine: plays a clip. There is no sound device: it holds the clip and settings, and a
// clip that does not loop ends on the next frame (clips are blank).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		private int mPlayFrame = -1;

		public AudioClip clip;
		public float volume = 1f;
		public bool loop = false;

		public bool isPlaying
		{
			get { return clip != null && mPlayFrame >= 0 && (loop || mPlayFrame == Time.frameCount); }
		}

		public void Play()
		{
			mPlayFrame = Time.frameCount;
		}

		public void Stop()
		{
			mPlayFrame = -1;
		}
	}
}
