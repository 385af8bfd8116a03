// Stand-in for the engine's audio: AudioSource keeps its clip, playing state, time, pitch, loop and
// volume (no sound is made), AudioClip holds samples, and the Microphone device records the samples
// of the WAV file named by MICROPHONE_WAV (silence without one), moving on with time and looping.
using System;
using System.IO;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float[] m_samples = new float[0];
		internal int m_frequency = 44100;
		internal float m_length = 1f;
		internal Func<int, float> m_source;

		public float length { get { return m_length; } }

		public bool GetData(float[] data, int offsetSamples)
		{
			int count = m_source != null ? (int)(m_length * m_frequency) : m_samples.Length;
			if (count == 0) return false;
			for (int i = 0; i < data.Length; i++)
			{
				int index = ((offsetSamples + i) % count + count) % count;
				data[i] = m_source != null ? m_source(index) : m_samples[index];
			}
			return true;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		internal bool m_playing;
		internal AudioClip m_lastOneShot;

		public AudioSource()
		{
			pitch = 1f;
			volume = 1f;
		}

		private AudioClip m_clip;

		// A new clip stops what was playing, as the engine's source does.
		public AudioClip clip
		{
			get { return m_clip; }
			set
			{
				if (value != m_clip) Stop();
				m_clip = value;
			}
		}
		public bool loop { get; set; }
		public float pitch { get; set; }
		public float time { get; set; }
		public float volume { get; set; }

		public void Play()
		{
			if (clip == null) return;
			// From the position set (a playing source restarts from the start).
			if (m_playing) time = 0f;
			m_playing = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			m_lastOneShot = clip;
		}

		public void Stop()
		{
			m_playing = false;
			time = 0f;
		}

		internal void Advance(float deltaTime)
		{
			if (!m_playing || clip == null) return;
			time += deltaTime * Math.Abs(pitch);
			if (time >= clip.length)
			{
				if (loop && clip.length > 0f) time %= clip.length;
				else Stop();
			}
		}
	}

	public sealed class Microphone
	{
		private static AudioClip s_clip;
		private static float s_startTime;
		private static bool s_loop;

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			float[] wav = ReadWav(Settings.Text("MICROPHONE_WAV", ""));
			int wavRate = s_wavRate;
			AudioClip clip = new AudioClip();
			clip.name = "Microphone";
			clip.m_frequency = frequency;
			clip.m_length = lengthSec;
			clip.m_source = index => wav.Length == 0 ? 0f : wav[(int)((long)index * wavRate / frequency % wav.Length)];
			s_clip = clip;
			s_loop = loop;
			s_startTime = Time.time;
			return clip;
		}

		public static void End(string deviceName)
		{
			s_clip = null;
		}

		public static bool IsRecording(string deviceName)
		{
			return s_clip != null;
		}

		public static int GetPosition(string deviceName)
		{
			if (s_clip == null) return 0;
			int total = (int)(s_clip.m_length * s_clip.m_frequency);
			int position = (int)((Time.time - s_startTime) * s_clip.m_frequency);
			if (s_loop) return total > 0 ? position % total : 0;
			return Math.Min(position, total);
		}

		private static int s_wavRate = 44100;

		// The first channel of a PCM WAV file as samples in -1..1; none if there is no such file.
		private static float[] ReadWav(string path)
		{
			if (path.Length == 0 || !File.Exists(path)) return new float[0];
			byte[] bytes = File.ReadAllBytes(path);
			int channels = 1, bits = 16, pos = 12;
			while (pos + 8 <= bytes.Length)
			{
				string id = System.Text.Encoding.ASCII.GetString(bytes, pos, 4);
				int size = BitConverter.ToInt32(bytes, pos + 4);
				if (id == "fmt ")
				{
					channels = BitConverter.ToInt16(bytes, pos + 10);
					s_wavRate = BitConverter.ToInt32(bytes, pos + 12);
					bits = BitConverter.ToInt16(bytes, pos + 22);
				}
				else if (id == "data")
				{
					int frame = channels * bits / 8;
					int count = Math.Min(size, bytes.Length - pos - 8) / frame;
					float[] samples = new float[count];
					for (int i = 0; i < count; i++)
					{
						int at = pos + 8 + i * frame;
						samples[i] = bits == 8 ? (bytes[at] - 128) / 128f : BitConverter.ToInt16(bytes, at) / 32768f;
					}
					return samples;
				}
				pos += 8 + size + (size & 1);
			}
			return new float[0];
		}
	}
}
