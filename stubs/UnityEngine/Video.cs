// Stand-in for the Unity engine's video module (UnityEngine.Video). Nothing plays: Prepare makes the player
// prepared at once, and Play reaches the end of the video at once (the last frame, loopPointReached raised,
// no longer playing).
namespace UnityEngine.Video
{
	public enum VideoSource { VideoClip, Url }
	public enum VideoAudioOutputMode { None, AudioSource }

	public sealed class VideoClip : Object { }

	public sealed class VideoPlayer : Behaviour
	{
		public delegate void EventHandler(VideoPlayer source);

		public event EventHandler loopPointReached;

		public string url { get; set; }
		public VideoSource source { get; set; }
		public bool playOnAwake { get; set; }
		public VideoAudioOutputMode audioOutputMode { get; set; }
		public bool isPrepared { get; private set; }
		public bool isPlaying { get; private set; }
		public long frame { get; private set; }
		public ulong frameCount { get { return 1; } }

		public void Prepare() { isPrepared = true; }

		public void Play()
		{
			isPrepared = true;
			frame = (long)frameCount;
			isPlaying = false;
			loopPointReached?.Invoke(this);
		}

		public void Pause() { isPlaying = false; }

		public void Stop()
		{
			isPlaying = false;
			isPrepared = false;
			frame = 0;
		}

		public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
		public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
	}
}
