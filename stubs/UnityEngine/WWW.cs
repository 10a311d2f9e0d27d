// Stand-in for UnityEngine.WWW: reads file:// URLs, jar:file:// entries of the app's package (on this player the package is a folder), and http:// URLs through HttpClient (which takes the http_proxy setting); anything else ends in an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public partial class WWW : IDisposable
	{
		readonly string m_Url;
		byte[] m_Bytes;
		string m_Error;
		Task m_Task;
		Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			if (url != null && url.StartsWith("jar:file://"))
			{
				string[] entry = url.Substring(11).Split(new[] { "!/" }, 2, StringSplitOptions.None);
				try { m_Bytes = File.ReadAllBytes(Path.Combine(entry[0], entry[entry.Length - 1])); }
				catch (Exception e) { m_Error = "Couldn't open " + url + ": " + e.Message; }
				return;
			}
			Uri uri;
			if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out uri))
			{
				m_Error = "Error: NameResolutionFailure (invalid URL: " + url + ")";
				return;
			}
			if (uri.IsFile)
			{
				try { m_Bytes = File.ReadAllBytes(uri.LocalPath); }
				catch (Exception e) { m_Error = "Couldn't open file " + uri.LocalPath + ": " + e.Message; }
				return;
			}
			if (uri.Scheme == "http" || uri.Scheme == "https")
			{
				m_Task = Fetch(uri, postData, headers);
				return;
			}
			m_Error = "Error: ConnectFailure (" + uri.Scheme + "://" + uri.Host + " can't be reached: only file:// and http(s):// are served)";
		}

		async Task Fetch(Uri uri, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
				if (postData != null) req.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
				// A client a request, so each one takes HttpClient.DefaultProxy (http_proxy unless set) as it stands then.
				using HttpClient http = new HttpClient();
				HttpResponseMessage resp = await http.SendAsync(req).ConfigureAwait(false);
				byte[] body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				Dictionary<string, string> rh = new Dictionary<string, string>();
				foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
				m_ResponseHeaders = rh;
				if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				m_Bytes = body;
			}
			catch (HttpRequestException e)
			{
				m_Error = "Error: ConnectFailure (" + e.Message + ")";
			}
			catch (Exception e)
			{
				m_Error = "Error: " + e.GetType().Name + " (" + e.Message + ")";
			}
		}

		public bool isDone { get { return m_Task == null || m_Task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }

		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone && m_Bytes != null ? m_Bytes : new byte[0]; } }
		public string text { get { return TextAsset.DecodeText(bytes); } }

		public AssetBundle assetBundle
		{
			get { return isDone && m_Error == null ? new AssetBundle(m_Url) : null; }
		}

		public void Dispose() { }

		public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly List<(string field, byte[] contents, string fileName)> m_Files = new List<(string, byte[], string)>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { m_Files.Add((fieldName, contents, fileName)); }
	}
}
