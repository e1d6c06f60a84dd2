// Stand-in for Android.Media of Mono.Android: the media recorder, the media player and the audio manager. The
// microphone and the speaker are devices this machine lacks: the recorder says on standard error what it is asked to
// do and writes silence, as AAC in ADTS frames, to its output file for the time it records; the player says what it
// plays and plays it by the clock, for as long as the file lasts (ADTS frames counted, any other file at 128 kbit/s),
// then raises Completion on the UI loop. The speaker's volume is kept, and a change of it is said.
using System;
using System.Diagnostics;
using System.IO;
using Android.Hardware;

namespace Android.Media
{
	public enum AudioSource
	{
		Default = 0,
		Mic = 1,
		Camcorder = 5,
	}

	public enum OutputFormat
	{
		Default = 0,
		AacAdts = 6,
	}

	public enum AudioEncoder
	{
		Default = 0,
		Aac = 3,
	}

	public enum VideoSource
	{
		Default = 0,
		Camera = 1,
	}

	public enum VideoEncoder
	{
		Default = 0,
	}

	public enum CamcorderQuality
	{
		Low = 0,
	}

	public class CamcorderProfile : Java.Lang.Object
	{
		public static CamcorderProfile Get (CamcorderQuality quality) => throw new InvalidOperationException ("no camera on this machine");
	}

	public class MediaRecorder : Java.Lang.Object
	{
		internal static readonly int[] SampleRates = { 96000, 88200, 64000, 48000, 44100, 32000, 24000, 22050, 16000, 12000, 11025, 8000, 7350 };

		string outputFile;
		int channels = 1;
		int samplingRate = 8000;
		Stopwatch recording;

		static void Say (string what)
		{
			Console.Error.WriteLine ("MediaRecorder: " + what);
		}

		public void Reset ()
		{
			recording = null;
			outputFile = null;
			Say ("reset");
		}

		public void SetAudioSource (AudioSource source) => Say ("audio source " + source);
		public void SetOutputFormat (OutputFormat format) => Say ("output format " + format);
		public void SetAudioEncoder (AudioEncoder encoder) => Say ("audio encoder " + encoder);
		public void SetAudioEncodingBitRate (int bitRate) => Say ("bit rate " + bitRate);
		public void SetCamera (Camera camera) => Say ("camera");
		public void SetOrientationHint (int degrees) => Say ("orientation " + degrees);
		public void SetVideoSource (VideoSource source) => Say ("video source " + source);
		public void SetVideoEncoder (VideoEncoder encoder) => Say ("video encoder " + encoder);
		public void SetProfile (CamcorderProfile profile) => Say ("profile");

		public void SetAudioChannels (int numChannels)
		{
			channels = numChannels;
			Say ("channels " + numChannels);
		}

		public void SetAudioSamplingRate (int samplingRate)
		{
			this.samplingRate = samplingRate;
			Say ("sampling rate " + samplingRate);
		}

		public void SetOutputFile (string path)
		{
			outputFile = path;
			Say ("output file " + path);
		}

		public void Prepare ()
		{
			if (outputFile == null)
				throw new InvalidOperationException ("MediaRecorder.Prepare: no output file set");
			System.IO.File.WriteAllBytes (outputFile, Array.Empty<byte> ());
			Say ("prepared");
		}

		public void Start ()
		{
			recording = Stopwatch.StartNew ();
			Say ("recording from the microphone");
		}

		// Writes the silence heard since Start: one AAC frame per 1024 samples.
		public void Stop ()
		{
			if (recording == null)
				throw new InvalidOperationException ("MediaRecorder.Stop: not recording");
			long frames = Math.Max (1, (long) (recording.Elapsed.TotalSeconds * samplingRate / 1024));
			recording = null;
			// A silent element: mono, a single channel element with no spectral data; stereo, a channel pair of two.
			byte[] silence = channels == 2 ? new byte[] { 0x20, 0, 0, 0, 0, 0, 0x0E } : new byte[] { 0, 0, 0, 0x07 };
			int length = 7 + silence.Length;
			int rate = Math.Max (0, Array.IndexOf (SampleRates, samplingRate));
			int config = channels == 2 ? 2 : 1;
			// ADTS header: sync word, MPEG-4, no CRC, AAC LC, rate index, channel configuration, frame length.
			byte[] header = {
				0xFF, 0xF1,
				(byte) (0x40 | (rate << 2) | (config >> 2)),
				(byte) (((config & 3) << 6) | (length >> 11)),
				(byte) ((length >> 3) & 0xFF),
				(byte) (((length & 7) << 5) | 0x1F),
				0xFC,
			};
			using (var file = new FileStream (outputFile, FileMode.Append)) {
				for (long i = 0; i < frames; i++) {
					file.Write (header);
					file.Write (silence);
				}
			}
			Say ("stopped, " + frames + " frames of silence in " + outputFile);
		}

		public void Release ()
		{
			recording = null;
			Say ("released");
		}
	}

	public enum Stream
	{
		Music = 3,
	}

	[Flags]
	public enum VolumeNotificationFlags
	{
		ShowUi = 1,
	}

	public class MediaPlayer : Java.Lang.Object
	{
		string source;
		int duration;
		int position;
		float volume = 1;
		Stopwatch playing;
		Action completion;

		public event EventHandler Completion;

		static void Say (string what) => Console.Error.WriteLine ("MediaPlayer: " + what);

		public bool IsPlaying => playing != null;
		public int Duration => duration;
		public int CurrentPosition => playing == null ? position : (int) Math.Min (duration, position + playing.ElapsedMilliseconds);

		public void SetDataSource (string path)
		{
			if (!System.IO.File.Exists (path))
				throw new System.IO.FileNotFoundException (path);
			source = path;
		}

		public void Prepare ()
		{
			byte[] bytes = System.IO.File.ReadAllBytes (source);
			long frames = 0;
			int i = 0;
			int rate = 0;
			// ADTS: a sync word, the sampling rate's index, and the frame's length; 1024 samples a frame.
			while (i + 7 <= bytes.Length && bytes [i] == 0xFF && (bytes [i + 1] & 0xF0) == 0xF0) {
				rate = MediaRecorder.SampleRates [Math.Min (MediaRecorder.SampleRates.Length - 1, (bytes [i + 2] >> 2) & 0xF)];
				int length = ((bytes [i + 3] & 3) << 11) | (bytes [i + 4] << 3) | (bytes [i + 5] >> 5);
				if (length < 7)
					break;
				i += length;
				frames++;
			}
			duration = frames > 0 && i == bytes.Length ? (int) (frames * 1024 * 1000 / rate) : (int) (bytes.Length * 1000L / 16000);
			position = 0;
			Say ("prepared " + source + ", " + duration + " ms");
		}

		public void Start ()
		{
			if (playing != null)
				return;
			playing = Stopwatch.StartNew ();
			Say ("playing " + source + " from " + position + " ms at volume " + volume);
			completion = () => {
				position = duration;
				playing = null;
				Say ("played " + source);
				Completion?.Invoke (this, EventArgs.Empty);
			};
			Android.StandIn.UiLoop.PostDelayed (completion, Math.Max (0, duration - position));
		}

		public void Pause ()
		{
			if (playing == null)
				return;
			position = CurrentPosition;
			playing = null;
			Android.StandIn.UiLoop.Remove (completion);
			Say ("paused at " + position + " ms");
		}

		public void SeekTo (int msec)
		{
			bool wasPlaying = playing != null;
			Pause ();
			position = Math.Max (0, Math.Min (duration, msec));
			if (wasPlaying)
				Start ();
		}

		public void SetVolume (float leftVolume, float rightVolume) => volume = leftVolume;

		public void Reset ()
		{
			Pause ();
			source = null;
			duration = position = 0;
		}
	}

	public class AudioManager : Java.Lang.Object
	{
		static int music = 10;

		public int GetStreamMaxVolume (Stream streamType) => 15;
		public int GetStreamVolume (Stream streamType) => music;

		public void SetStreamVolume (Stream streamType, int index, VolumeNotificationFlags flags)
		{
			music = Math.Max (0, Math.Min (15, index));
			Console.Error.WriteLine ("AudioManager: volume " + music + " of 15");
		}
	}
}
