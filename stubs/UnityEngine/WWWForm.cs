// Stand-in for Unity's WWWForm: the fields of a POST request, sent by WWW url-encoded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public byte[] data
		{
			get
			{
				return Encoding.UTF8.GetBytes(string.Join("&", _fields.Select(f =>
					Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))));
			}
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
