/*
 * RequestList is the batch container for Request objects, carrying a shared authentication token,
 * two language-code attributes and a service provider. Writing emits the language codes as
 * attributes, then the token and each request in order. Reading clears the list, picks up the
 * language attributes, and in the loop adds each Request element, read with a cloned context and
 * then handed to the optional LoadItem callback.
 */
using System;
using System.Xml;

using Meldanix.Public;

namespace Meldanix.Types
{
	[Serializable]
	public class RequestList : ServiceObjectList, IRequestList
	{
		LoadItemDelegate _delLoadItem = null;
		AuthenticationToken _authenticationToken = null;
		string _languageCode;
		string _languageCodeUI;
		string _serviceProvider = string.Empty;

		public RequestList()
		{
		}

		#region IRequestList Members

		public IRequest this[int i]
		{
			get { return Items[i] as IRequest; }
		}

		/// <summary>
		/// Casts to IRequest, so an object of any other type throws InvalidCastException; returns
		/// the index assigned by Items.
		/// </summary>
		public int Add(object o)
		{
			return Add((IRequest)o);
		}

		public int Add(IRequest request)
		{
			return Items.Add(request);
		}

		public IAuthenticationToken AuthenticationToken
		{
			get { return _authenticationToken; }
			set
			{
				// As in Request, null or a different token implementation is rejected with
				// ArgumentException.
				AuthenticationToken token = value as AuthenticationToken;
				if (token == null)
					throw new ArgumentException("IAuthenicationToken is not expected type");
				_authenticationToken = token;
			}
		}

		public string LanguageCode
		{
			get{ return _languageCode; }
			set{ _languageCode = value; }
		}

		public string LanguageCodeUI
		{
			get{ return _languageCodeUI; }
			set{ _languageCodeUI = value; }
		}

		#endregion

		public AuthenticationToken Authentication
		{
			get{ return _authenticationToken; }
		}

		public LoadItemDelegate LoadItem
		{
			get { return _delLoadItem; }
			set { _delLoadItem = value;}
		}

		public string ServiceProvider
		{
			get { return _serviceProvider; }
			set { _serviceProvider = value; }
		}

		#region ISupportCustomXmlFormat Members

		protected override string XmlName
		{
			get { return RequestListName; }
		}

		protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
		{
			writer.WriteStartElement(RequestListName);
			writer.WriteAttributeString(LCIDName, LanguageCode);
			writer.WriteAttributeString(LCIDUIName, LanguageCodeUI);

			if (Authentication != null)
			{
				Authentication.WriteXml(writer, context);
			}

			foreach (Request item in this)
			{
				item.WriteXml(writer, context);
			}

			writer.WriteEndElement(); // </RequestList>
		}

		protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
		{
			// Clearing first makes a read replace the list's contents instead of appending;
			// language attributes that are missing leave the previous values in place.
			Items.Clear();

			if (reader.MoveToAttribute(LCIDName))
			{
				LanguageCode = reader.Value;
				reader.MoveToElement();
			}
			if (reader.MoveToAttribute(LCIDUIName))
			{
				LanguageCodeUI = reader.Value;
				reader.MoveToElement();
			}
		}
		
		protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
		{
			if (reader.IsStartElement(ServiceProviderName))
			{
				_serviceProvider = reader.ReadInnerXml();
			}
			else if (reader.IsStartElement(AuthenticationTokenName))
			{
				_authenticationToken = new AuthenticationToken();
				_authenticationToken.ReadXml(reader, context);
			}
			else if (reader.IsStartElement(RequestName))
			{
				Request request = new Request();
				SerializationContext childctxt = context.Clone() as SerializationContext;
				request.ReadXml(reader, childctxt);
				Add(request);

				// The callback runs after the request is added, so it already sees the request in
				// the list; with no callback set, requests are only collected.
				if (_delLoadItem != null)
				{
					_delLoadItem(this, request);
				}
			}
		}
		
		#endregion
	}
}
