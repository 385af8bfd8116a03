// Stand-in for the Prime31 Social Networking plug-in's REST side (namespace Prime31: P31RestKit,
// Facebook, ResultLogger): nothing goes over the network. A post logs what it would send and
// answers its completion handler on the next frame with a result holding an "id" made from a hash
// of what was posted; a Facebook post without a valid session answers with an error instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Prime31
{
	public class P31RestKit
	{
		public void post(string path, Dictionary<string, object> parameters, Action<string, object> completionHandler)
		{
			StringBuilder sent = new StringBuilder(path);
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> parameter in parameters) sent.Append(", ").Append(parameter.Key).Append('=').Append(Describe(parameter.Value));
			}
			Send("post " + sent, Content(path, parameters), completionHandler);
		}

		// Why the service would refuse a request now, or null.
		internal virtual string Refusal()
		{
			return null;
		}

		internal virtual string ServiceName { get { return "P31RestKit"; } }

		// Logs the request and answers the handler on the next frame.
		internal void Send(string what, byte[] content, Action<string, object> completionHandler)
		{
			string refusal = Refusal();
			Debug.Log("[" + ServiceName + "] " + what + (refusal == null ? "" : " -- refused: " + refusal));
			string error = refusal;
			Hashtable result = null;
			if (error == null)
			{
				result = new Hashtable();
				result["id"] = IdOf(content);
			}
			if (completionHandler == null) return;
			Engine.OnNextFrame(delegate
			{
				try
				{
					completionHandler(error, result);
				}
				catch (Exception e)
				{
					Debug.LogScriptException(e);
				}
			});
		}

		// A short id made from what was posted: the same post gets the same id.
		internal static string IdOf(byte[] content)
		{
			byte[] hash = SHA256.HashData(content);
			StringBuilder id = new StringBuilder();
			for (int i = 0; i < 8; i++) id.Append(hash[i].ToString("x2"));
			return id.ToString();
		}

		internal static string Describe(object value)
		{
			if (value == null) return "null";
			byte[] bytes = value as byte[];
			if (bytes != null) return bytes.Length + " bytes";
			return "\"" + value + "\"";
		}

		private static byte[] Content(string path, Dictionary<string, object> parameters)
		{
			List<byte> content = new List<byte>(Encoding.UTF8.GetBytes(path ?? ""));
			if (parameters != null)
			{
				foreach (KeyValuePair<string, object> parameter in parameters)
				{
					content.AddRange(Encoding.UTF8.GetBytes("\n" + parameter.Key + "="));
					byte[] bytes = parameter.Value as byte[];
					content.AddRange(bytes ?? Encoding.UTF8.GetBytes(parameter.Value == null ? "" : parameter.Value.ToString()));
				}
			}
			return content.ToArray();
		}
	}

	// Facebook's Graph API: posts need the session that FacebookAndroid's login opens.
	public class Facebook : P31RestKit
	{
		private static readonly Facebook s_instance = new Facebook();

		public static Facebook instance { get { return s_instance; } }

		internal override string ServiceName { get { return "Facebook"; } }

		internal override string Refusal()
		{
			return FacebookAndroid.isSessionValid() ? null : "no Facebook session (log in first)";
		}

		public void postImage(byte[] image, string message, Action<string, object> completionHandler)
		{
			if (image == null)
			{
				Debug.Log("[Facebook] no image to post");
				if (completionHandler != null) Engine.OnNextFrame(delegate { completionHandler("no image to post", null); });
				return;
			}
			List<byte> content = new List<byte>(Encoding.UTF8.GetBytes("me/photos\n" + message + "\n"));
			content.AddRange(image);
			Send("post me/photos, image of " + image.Length + " bytes, message " + Describe(message), content.ToArray(), completionHandler);
		}
	}

	public class ResultLogger
	{
		// Logs a result: tables and lists item by item, anything else as text.
		public static void logObject(object result)
		{
			Debug.Log(Format(result));
		}

		private static string Format(object value)
		{
			if (value == null) return "null";
			if (value is string) return (string)value;
			IDictionary table = value as IDictionary;
			if (table != null)
			{
				StringBuilder text = new StringBuilder("{");
				bool first = true;
				foreach (DictionaryEntry entry in table)
				{
					text.Append(first ? " " : ", ").Append(entry.Key).Append(": ").Append(Format(entry.Value));
					first = false;
				}
				return text.Append(" }").ToString();
			}
			IEnumerable list = value as IEnumerable;
			if (list != null)
			{
				StringBuilder text = new StringBuilder("[");
				bool first = true;
				foreach (object item in list)
				{
					text.Append(first ? " " : ", ").Append(Format(item));
					first = false;
				}
				return text.Append(" ]").ToString();
			}
			return value.ToString();
		}
	}
}
