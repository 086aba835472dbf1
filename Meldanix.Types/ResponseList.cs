/*
 * ResponseList collects Response objects, writes them in order inside one ResponseList element,
 * and on read clears itself and adds a Response for each Response child element.
 */
using System;
using System.Xml;

using Meldanix.Public;

namespace Meldanix.Types
{
	[Serializable]
	public class ResponseList : ServiceObjectList, IResponseList
	{
		public ResponseList()
		{}

		#region IResponseList Members

		public IResponse this[int i]
		{
			get { return Items[i] as IResponse; }
		}

		/// <summary>
		/// Only Response instances pass the cast; other IResponse types throw InvalidCastException.
		/// </summary>
		public int Add(object o)
		{
			return Add((Response)o);
		}

		public int Add(Response response)
		{
			return Items.Add(response);
		}

		/// <summary>
		/// Scans every entry without stopping early, so with duplicate Guids the last match wins;
		/// returns null when none matches.
		/// </summary>
		public IResponse GetResponse(Guid guid)
		{
			Response r = null;

			foreach(Response response in this)
			{
				Guid id = response.Guid;
				if (guid == id)
				{
					r = response;
				}
			}
			return r;
		}

		#endregion

		#region ISupportCustomXmlFormat Members

		protected override string XmlName
		{
			get { return ResponseListName; }
		}

		protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
		{
			writer.WriteStartElement(ResponseListName);
			
			foreach (Response item in this)
			{
				item.WriteXml(writer, context);
			}

			writer.WriteEndElement(); // </ResponseList>
		}

		protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
		{
			Items.Clear();
		}

		protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
		{
			if (reader.IsStartElement(ResponseName))
			{
				Response r = new Response();
				r.ReadXml(reader, context);
				Items.Add(r);
			}
		}
#endregion
	}
}
