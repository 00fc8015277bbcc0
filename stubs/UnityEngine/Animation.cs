// Stand-in for the Unity engine: the legacy animation player. Clips are blank, so what is played ends on the
// next frame.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		private string mClip = null;
		private int mPlayFrame = -1;

		public bool isPlaying
		{
			get { return mPlayFrame >= 0 && mPlayFrame == Time.frameCount; }
		}

		public bool Play(string animation)
		{
			mClip = animation;
			mPlayFrame = Time.frameCount;
			return true;
		}

		public bool IsPlaying(string name)
		{
			return isPlaying && mClip == name;
		}

		public void Stop()
		{
			mPlayFrame = -1;
		}
	}
}
