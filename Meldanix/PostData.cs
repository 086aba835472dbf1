using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using Meldanix.Public;
using Meldanix.Types;

namespace Meldanix
{
	/// <summary>
	/// The data of an HTML form post: field names in posted order, each with one or more values.
	/// The wire form is application/x-www-form-urlencoded (name=value&amp;name=value).
	/// </summary>
	[Serializable]
	public class PostData
	{
		/// <summary>
		/// The result of a form post, decided by the button field that was posted.
		/// </summary>
		public enum FormResult
		{
			None,
			Positive,
			Negative,
			Abort
		}

		// A stored form page holds its HTML template followed by the post data in this comment.
		private const string PostDataStart = "<!--OBPostData:";
		private const string PostDataEnd = "-->";

		private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public PostData()
		{
		}

		public PostData(NameValueCollection formFields)
		{
			if (formFields == null)
			{
				return;
			}

			foreach (string name in formFields.AllKeys)
			{
				string[] values = formFields.GetValues(name);
				if (values == null || values.Length == 0)
				{
					Add(name, string.Empty);
					continue;
				}

				foreach (string value in values)
				{
					Add(name, value);
				}
			}
		}

		/// <summary>
		/// True when no field was posted.
		/// </summary>
		public bool IsEmpty
		{
			get { return _fields.Count == 0; }
		}

		/// <summary>
		/// The distinct field names, in the order they were first posted.
		/// </summary>
		public string[] FieldNames
		{
			get { return _fields.Select(f => f.Key).Distinct(StringComparer.OrdinalIgnoreCase).ToArray(); }
		}

		/// <summary>
		/// The fields as a name/value collection; a repeated name holds all its values.
		/// </summary>
		public NameValueCollection FormFields
		{
			get
			{
				NameValueCollection collection = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
				foreach (KeyValuePair<string, string> pair in _fields)
				{
					collection.Add(pair.Key, pair.Value);
				}

				return collection;
			}
		}

		public void Add(string name, string value)
		{
			_fields.Add(new KeyValuePair<string, string>(name ?? string.Empty, value ?? string.Empty));
		}

		/// <summary>
		/// Removes every value of the field.
		/// </summary>
		public void RemoveField(string name)
		{
			_fields.RemoveAll(f => string.Equals(f.Key, name, StringComparison.OrdinalIgnoreCase));
		}

		public bool ContainsName(string name)
		{
			return _fields.Any(f => string.Equals(f.Key, name, StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// All values of the field in posted order; empty when the field was not posted.
		/// </summary>
		public string[] GetValues(string name)
		{
			return _fields.Where(f => string.Equals(f.Key, name, StringComparison.OrdinalIgnoreCase)).Select(f => f.Value).ToArray();
		}

		/// <summary>
		/// The first value of the field, or null when the field was not posted.
		/// </summary>
		public string GetFirstValue(string name)
		{
			foreach (KeyValuePair<string, string> field in _fields)
			{
				if (string.Equals(field.Key, name, StringComparison.OrdinalIgnoreCase))
				{
					return field.Value;
				}
			}

			return null;
		}

		/// <summary>
		/// The result of the post from its button field: OBBTN_CANCEL aborts, OBBTN_NO is negative,
		/// the confirming buttons are positive, and without a button the result is None.
		/// </summary>
		public FormResult GetFormResult()
		{
			if (ContainsName("OBBTN_CANCEL"))
			{
				return FormResult.Abort;
			}

			if (ContainsName("OBBTN_NO"))
			{
				return FormResult.Negative;
			}

			string[] positiveButtons = { "OBBTN_YES", "OBBTN_OK", "OBBTN_SUBMIT", "submit", "OBBTN_SAVE", "OBBTN_SAVENOCLOSE", "OBBTN_SAVEANDCLOSE" };
			if (positiveButtons.Any(ContainsName))
			{
				return FormResult.Positive;
			}

			return FormResult.None;
		}

		/// <summary>
		/// The fields in wire form, URL-encoded with the encoding.
		/// </summary>
		public string ToString(Encoding encoding)
		{
			return string.Join("&", _fields.Select(f => HttpUtility.UrlEncode(f.Key, encoding) + "=" + HttpUtility.UrlEncode(f.Value, encoding)));
		}

		public override string ToString()
		{
			return ToString(Encoding.UTF8);
		}

		/// <summary>
		/// The bytes of a stored form page: the HTML template followed by the post data, or the
		/// post data alone when there is no template.
		/// </summary>
		public byte[] CreatePostDataBytes(string htmlTemplate, Encoding encoding)
		{
			encoding = encoding ?? Encoding.UTF8;
			string text = string.IsNullOrEmpty(htmlTemplate)
				? ToString(encoding)
				: htmlTemplate + PostDataStart + ToString(encoding) + PostDataEnd;

			return encoding.GetBytes(text);
		}

		public static PostData FromNameValueCollection(NameValueCollection formFields)
		{
			return new PostData(formFields);
		}

		/// <summary>
		/// Post data from a list of elements, each a field with its name and "value" property.
		/// </summary>
		public static PostData FromElementList(IElementList elements)
		{
			PostData postData = new PostData();
			if (elements == null)
			{
				return postData;
			}

			foreach (IElement element in elements)
			{
				Element typed = element as Element;
				object value = typed != null ? typed["value"] : null;
				postData.Add(element.Name, Convert.ToString(value));
			}

			return postData;
		}

		/// <summary>
		/// Post data from the text of a stored form page or of a form post, URL-decoded with the
		/// encoding.
		/// </summary>
		public static PostData FromString(string text, Encoding encoding)
		{
			return parse(extract(text), encoding ?? Encoding.UTF8, true);
		}

		/// <summary>
		/// Post data from a stream, read with the encoding from its beginning. The stream stays
		/// open; keepTempFile tells whether the caller keeps the stream's backing file, which this
		/// method does not touch either way.
		/// </summary>
		public static PostData FromStreamWithEncoding(Stream stream, Encoding encoding, bool keepTempFile = true)
		{
			if (stream == null)
			{
				return new PostData();
			}

			encoding = encoding ?? Encoding.UTF8;
			if (stream.CanSeek)
			{
				stream.Position = 0;
			}

			StreamReader reader = new StreamReader(stream, encoding, true);
			return FromString(reader.ReadToEnd(), encoding);
		}

		/// <summary>
		/// Post data from the string a disk group stores. With extractAndUnescape the post data is
		/// taken out of a stored form page and URL-decoded; without it the string is read as
		/// name=value pairs as they stand.
		/// </summary>
		public static PostData FromDiskgroupString(string text, bool extractAndUnescape)
		{
			return extractAndUnescape
				? parse(extract(text), Encoding.UTF8, true)
				: parse(text, Encoding.UTF8, false);
		}

		private static string extract(string text)
		{
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}

			int start = text.LastIndexOf(PostDataStart, StringComparison.Ordinal);
			if (start < 0)
			{
				return text;
			}

			start += PostDataStart.Length;
			int end = text.IndexOf(PostDataEnd, start, StringComparison.Ordinal);
			return end < 0 ? text.Substring(start) : text.Substring(start, end - start);
		}

		private static PostData parse(string text, Encoding encoding, bool unescape)
		{
			PostData postData = new PostData();
			if (string.IsNullOrEmpty(text))
			{
				return postData;
			}

			foreach (string pair in text.Trim().Split('&'))
			{
				if (pair.Length == 0)
				{
					continue;
				}

				int equals = pair.IndexOf('=');
				string name = equals < 0 ? pair : pair.Substring(0, equals);
				string value = equals < 0 ? string.Empty : pair.Substring(equals + 1);
				if (unescape)
				{
					name = HttpUtility.UrlDecode(name, encoding);
					value = HttpUtility.UrlDecode(value, encoding);
				}

				postData.Add(name, value);
			}

			return postData;
		}
	}
}
