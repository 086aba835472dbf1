/*
 * Represents one header as a name plus an ordered collection of value tokens. Each token is stored
 * as a key, with an optional value after it. ToString writes the tokens back as header text, for
 * example "text/xml;charset=utf-8".
 */
using System.Collections.Specialized;
using System.Text;

namespace Meldanix.MultipartForm
{
	/// <summary>
	/// Summary description for HeaderItem.
	/// </summary>
	public class HeaderItem : NameValueCollection
	{
		private NameValueCollection _values;
		private string _name;
		
		#region ctors
		public HeaderItem()
			: base()
		{
			_values = new NameValueCollection();
			_name = null;
		}

		public HeaderItem(string name, string val)
			:base()
		{
			_values = new NameValueCollection();
			_name = name;
			// The whole value becomes a single key with an empty value, so ToString returns it
			// unchanged.
			_values.Add(val, "");
		}
		#endregion

		#region Properties
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public NameValueCollection Values
		{
			get
			{
				return _values;
			}
		}

		#endregion

		#region ToString()

		public override string ToString()
		{
			StringBuilder buff = new StringBuilder();
			foreach(string key in Values.Keys)
			{
				if(buff.Length > 0)
				{
                    buff.Append(";");
				}

				buff.Append(key);

				// An empty value writes the bare key. A non-empty value writes "key=value".
				if(Values[key].Length > 0)
				{
					buff.AppendFormat("={0}", Values[key]);
				}
			}

			return buff.ToString();
		}
		#endregion
	}
}
