// Stand-in for Android.Media of Mono.Android: the media recorder. The microphone is a device this machine lacks:
// the recorder says on standard error what it is asked to do and writes silence, as AAC in ADTS frames, to its
// output file for the time it records.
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
		static readonly int[] SampleRates = { 96000, 88200, 64000, 48000, 44100, 32000, 24000, 22050, 16000, 12000, 11025, 8000, 7350 };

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
}
