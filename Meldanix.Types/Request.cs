/*
 * Request carries one named service call: a name, a service provider, a Guid, an optional
 * authentication token and the parameters held by its base class. Writing emits the Guid as an
 * attribute, then the token, action, service provider and parameter list, URL-encoding text when
 * the context's flags ask for it. Reading takes the Guid attribute in the initial override and
 * child elements by name in the loop override, so the reader needs a context with the same flags
 * as the writer.
 */
using System;
using System.Xml;

using Meldanix.Public;

namespace Meldanix.Types
{
	[Serializable]
	public class Request : ParameterizedObject, IRequest
	{
		AuthenticationToken _authenticationToken;
		string _name = string.Empty;
		Guid _guid = Guid.NewGuid();
		string _serviceProvider = string.Empty;

		public Request() { }

		public Request(params object[] list)
		{
			with(list);
		}

		/// <summary>
		/// Walks the arguments as key/value pairs: a string opens a pair and the next item is its
		/// value. A non-string where a key is expected stops the walk, a null value drops its pair,
		/// and a trailing key is ignored. For ("a", 1, "b", null, 7, "c", 2) only a=1 is added.
		/// </summary>
		Request with(params object[] list)
		{
			string key = null;

			foreach (object p in list)
			{
				if (key == null)
				{
					key = p as string;

					if (key == null)
					{
						break;
					}
				}
				else
				{
					if (p != null)
					{
						Type type = p.GetType();
						AddParameter(key, p);
					}

					key = null;
				}
			}

			return this;
		}

		#region IRequest Members

		public string ServiceProvider
		{
			get { return _serviceProvider; }
			set { _serviceProvider = value; }
		}

		public string Name
		{
			get{ return _name; }
			set{ _name = value; }
		}

		[Obsolete]
		public string Sig
		{
			get{ return null; }
		}

		public IAuthenticationToken AuthenticationToken
		{
			get { return _authenticationToken; }
			set
			{
				// Only the concrete AuthenticationToken type is accepted; any other
				// IAuthenticationToken implementation, or null, fails the cast and throws
				// ArgumentException.
				AuthenticationToken token = value as AuthenticationToken;
				if (token == null)
					throw new ArgumentException("IAuthenicationToken is not expected type");
				_authenticationToken = token;
			}
		}

		public AuthenticationToken Authentication
		{
			get { return _authenticationToken; }
		}

		public Guid Guid
		{
			get { return _guid; }
			set { _guid = value; }
		}

		#endregion
		#region ISupportCustomXmlFormat Members

		protected override string XmlName
		{
			get { return RequestName; }
		}

		protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
		{
			SerializationContext childctxt = context.Clone() as SerializationContext;

			writer.WriteStartElement(RequestName);
			writer.WriteAttributeString(GuidName, _guid.ToString());

			childctxt.ValidationContext.AddParameter(_guid.ToString());
			if (Authentication != null)
			{
				// Signed-parameter collection is switched off around the token write and back on
				// afterwards, and the reader brackets the token the same way.
				childctxt.ValidationContext.DisableSignedParameters();

				Authentication.WriteXml(writer, childctxt);

				childctxt.ValidationContext.EnableSignedParameters();
			}

			writer.WriteStartElement(ActionName);
			writer.WriteString(childctxt.Contextualize(_name));
			writer.WriteEndElement();

			writer.WriteStartElement(ServiceProviderName);
			writer.WriteString(childctxt.Contextualize(_serviceProvider));
			writer.WriteEndElement();

			_parameters.WriteXml(writer, childctxt);

			writer.WriteEndElement(); // </Request>
		}

		protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
		{
			// The attribute is optional; when it is absent the Guid created at construction stays.
			// new Guid throws FormatException on malformed text.
			if (reader.MoveToAttribute(GuidName))
			{
				_guid = new Guid(reader.Value);
				context.ValidationContext.AddParameter(_guid.ToString());
			}

			// Moves the reader back from the attribute to the element so the loop can go on to the
			// child elements.
			reader.MoveToElement();
		}

		protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
		{
			if (reader.IsStartElement(ActionName))
			{
				_name = context.Decontextualize(reader.ReadString());
			}
			else if (reader.IsStartElement(ServiceProviderName))
			{
				_serviceProvider = context.Decontextualize(reader.ReadString());
			}
			else if (reader.IsStartElement(ParameterListName))
			{
				// A parameter list element replaces the whole list rather than merging into it.
				_parameters = new ParameterList();
				_parameters.ReadXml(reader, context);
			}
			else if (reader.IsStartElement(AuthenticationTokenName))
			{
				_authenticationToken = new AuthenticationToken();

				context.ValidationContext.DisableSignedParameters();

				_authenticationToken.ReadXml(reader, context);

				context.ValidationContext.EnableSignedParameters();
			}
		}

		#endregion
	}
}
