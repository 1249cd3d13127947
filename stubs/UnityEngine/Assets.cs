// Headless stand-in for the game engine: assets and the built-in components, with no renderer, sound or
// device behind them. AudioSource records what plays; Texture2D keeps its bytes; WWW makes real requests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Keeps assets and built-in components with nothing drawn or heard: textures hold raw bytes,
	/// audio sources list the clip names they played, and WWW starts its request when made and
	/// shows results once isDone.
	/// </summary>
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		byte[] m_bytes;

		internal Texture2D() : this(1, 1) { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		public void SetPixel(int x, int y, Color color) { }
		public void Apply() { }
		/// <summary>
		/// Keeps the bytes undecoded and leaves width and height as they were; Unity decodes the
		/// image and resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			m_bytes = data;
			return data != null && data.Length > 0;
		}
		/// <summary>
		/// Returns the bytes LoadImage kept, not an encoding of pixels.
		/// </summary>
		public byte[] EncodeToPNG() { return m_bytes ?? new byte[0]; }
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { m_bytes = bytes; }
		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
	}

	public class AudioClip : Object { }

	public class Collider : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		// What this source played, by clip name.
		public List<string> played = new List<string>();

		public void Play() { isPlaying = true; played.Add(clip == null ? string.Empty : clip.name); }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip shot) { played.Add(shot == null ? string.Empty : shot.name); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		public float aspect = 1067f / 640f;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
		// No projection here: world and screen points are the same.
		public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = Color.white;
	}

	public sealed class WWWForm
	{
		internal List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	// A real request (HttpClient, or a file for file:// addresses); without a network it reports its error.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };
		readonly Task m_task;
		byte[] m_bytes;
		string m_error;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			m_task = fetch(url, form);
		}

		public string url { get; private set; }
		public bool isDone { get { return m_task.IsCompleted; } }
		public string error { get { return isDone ? m_error : null; } }
		public byte[] bytes { get { return isDone && m_bytes != null ? m_bytes : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				LoadImageIntoTexture(tex);
				return tex;
			}
		}
		public void LoadImageIntoTexture(Texture2D tex) { if (bytes.Length > 0) tex.LoadImage(bytes); }
		public void Dispose() { }

		async Task fetch(string address, WWWForm form)
		{
			try
			{
				if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					m_bytes = await File.ReadAllBytesAsync(new Uri(address).LocalPath);
					return;
				}
				HttpResponseMessage response = form == null
					? await s_client.GetAsync(address)
					: await s_client.PostAsync(address, new FormUrlEncodedContent(form.m_fields));
				m_bytes = await response.Content.ReadAsByteArrayAsync();
				if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_error = e.Message;
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { English, Korean, Japanese, Chinese, Unknown }
	public enum TextureFormat { Alpha8, RGB24, RGBA32, ARGB32 }
	public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, Home, Menu, Mouse0 }
}
