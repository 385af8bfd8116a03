// Stand-in for the engine's WWW: a GET or POST over HTTP in the background (a frame lasts its
// deltaTime while one is in flight), or a read of a file:// address, with bytes, text, error and a
// texture of the image's size; plus the scene load and the screenshot, which writes a blank PNG of
// the screen's size.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		private static readonly HttpClient s_client = new HttpClient();
		private static readonly List<Task> s_inFlight = new List<Task>();
		private byte[] m_bytes;
		private string m_error;
		private volatile bool m_done;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file://".Length));
				if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
				else m_error = "Couldn't open file " + path;
				m_done = true;
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (headers != null)
			{
				foreach (DictionaryEntry h in headers)
				{
					if (!request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString()) && request.Content != null)
					{
						request.Content.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
					}
				}
			}
			Task sending = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response = await s_client.SendAsync(request);
					m_bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					m_error = e.Message;
				}
				m_done = true;
			});
			lock (s_inFlight) s_inFlight.Add(sending);
		}

		// A frame lasts its deltaTime while requests are in flight: the engine waits up to that long
		// for them to finish (the frames run no faster than the network answers).
		internal static void AwaitRequests(float seconds)
		{
			Task[] requests;
			lock (s_inFlight)
			{
				s_inFlight.RemoveAll(t => t.IsCompleted);
				requests = s_inFlight.ToArray();
			}
			if (requests.Length > 0) Task.WaitAll(requests, TimeSpan.FromSeconds(seconds));
		}

		public bool isDone { get { return m_done; } }
		public string error { get { return m_done ? m_error : null; } }
		public byte[] bytes { get { return m_bytes ?? new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		// A texture of the image's size, read from its PNG or JPEG header.
		public Texture2D texture
		{
			get
			{
				int width, height;
				ImageSize(bytes, out width, out height);
				return new Texture2D(width, height);
			}
		}

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s.Replace('+', ' '));
		}

		public void Dispose()
		{
		}

		internal static void ImageSize(byte[] data, out int width, out int height)
		{
			width = height = 8;
			if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P')
			{
				width = BigEndian(data, 16);
				height = BigEndian(data, 20);
				return;
			}
			for (int i = 2; data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length;)
			{
				if (data[i] != 0xFF) break;
				byte marker = data[i + 1];
				int length = (data[i + 2] << 8) | data[i + 3];
				if (marker >= 0xC0 && marker <= 0xC3)
				{
					height = (data[i + 5] << 8) | data[i + 6];
					width = (data[i + 7] << 8) | data[i + 8];
					return;
				}
				i += 2 + length;
			}
		}

		private static int BigEndian(byte[] data, int at)
		{
			return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
		}

		// A blank (black, opaque) PNG of the given size.
		internal static byte[] BlankPng(int width, int height)
		{
			MemoryStream raw = new MemoryStream();
			using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				byte[] row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			WriteBigEndian(header, 0, width);
			WriteBigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		private static void WriteBigEndian(byte[] data, int at, int value)
		{
			data[at] = (byte)(value >> 24);
			data[at + 1] = (byte)(value >> 16);
			data[at + 2] = (byte)(value >> 8);
			data[at + 3] = (byte)value;
		}

		private static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] length = new byte[4];
			WriteBigEndian(length, 0, data.Length);
			png.Write(length, 0, 4);
			byte[] typed = new byte[4 + data.Length];
			Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
			Array.Copy(data, 0, typed, 4, data.Length);
			png.Write(typed, 0, typed.Length);
			byte[] crc = new byte[4];
			WriteBigEndian(crc, 0, (int)Crc32(typed));
			png.Write(crc, 0, 4);
		}

		private static uint Crc32(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return ~crc;
		}
	}
}
