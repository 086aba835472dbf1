/*
 * Represents a named element as a flat property bag and serializes it as one XML element whose
 * children are its properties, written in case-insensitive key order. LightElement or
 * LightElementList values are nested inside an element named after their key. They are flagged
 * with IsChild so they skip their own outer tag. Other values are written as text. Reading takes
 * the element name from the start tag and stores each child's text as a string property, so typed
 * values come back as strings.
 */
using Meldanix.Common;
using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace Meldanix.Core.Compatibility
{
	[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Compability code")]
	public class LightElement : EncryptedServiceObject, ICompatibleElement, ISupportCustomXmlFormat, ICloneable

	{
		private Session _session;
		private PropertyBag _properties = new PropertyBag();
		private string _xmlName = string.Empty;

		[Obsolete("Do not use.")]
		public LightElement() : base()
		{
		}

		public LightElement(Session session) : base()
		{
			_session = session;
		}

		public LightElement(Session session, string name) : base()
		{
			_session = session;
			_xmlName = name;
		}

		public LightElement(Session session, string name, PropertyBag properties) : base()
		{
			_session = session;
			_xmlName = name;
			_properties = properties;
		}

		public string Name
		{
			get { return _xmlName; }
			set { _xmlName = value; }
		}

		public IPropertyBag Properties
		{
			get { return _properties; }
			// The setter casts, so assigning an IPropertyBag that is not a PropertyBag throws
			// InvalidCastException.
			set { _properties = (PropertyBag)value; }
		}

		public object this[string name]
		{
			get { return _properties[name]; }
			set { _properties[name] = value; }
		}

		public bool ContainsProperty(string name)
		{
			return _properties.ContainsKey(name);
		}

		/// <summary>
		/// Returns true when the name was added and false when an existing value was replaced.
		/// </summary>
		public bool SetProperty(string name, object property)
		{
			if(_properties.ContainsKey(name)) {
				_properties[name] = property;
				return false;
			}
			else {
				_properties.Add(name, property);
				return true;
			}
		}

		public object GetProperty(string name)
		{
			if(_properties.ContainsKey(name)) {
				return _properties[name];
			}
			else {
				return null;
			}
		}

		/// <summary>
		/// Shows the value of the "name" property when there is one, otherwise the base type's
		/// text.
		/// </summary>
		public override string ToString()
		{
			if(_properties.ContainsKey("name")) {
				return Convert.ToString(_properties["name"]);
			}
			else {
				return base.ToString();
			}
		}

		protected override string XmlName
		{
			get { return _xmlName; }
		}

		/// <summary>
		/// A child writes no outer tag of its own, because its parent has already opened an element
		/// named after the property key.
		/// </summary>
		protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
		{
			if(!this.IsChild) {
				writer.WriteStartElement(context.Contextualize(this.Name));
			}

			ArrayList keyList = new ArrayList();
			keyList.AddRange(this.Properties.Keys);
			// Keys are written in case-insensitive order; for example, keys "b" and "A" come out
			// as A, then b.
			keyList.Sort(StringComparer.CurrentCultureIgnoreCase);

			foreach(string key in keyList) {
				object o = this.Properties[key];
				var so = o as ServiceObject;
				if(so != null) {
					writer.WriteStartElement(key);
					if(so is LightElement) {
						so.IsChild = true;
						so.WriteXml(writer, context);
					}
					else if(so is LightElementList) {
						((so as LightElementList) as ServiceObject).IsChild = true;
						((so as LightElementList) as ServiceObject).WriteXml(writer, context);
					}
					else {
						throw new Exception(String.Format("Cannot serialize type {0} within the context of an element.", so.GetType().ToString()));
					}
					writer.WriteEndElement();
				}
				else if(o != null) {
					// Booleans are written as lowercase "true"/"false", where bool.ToString would
					// give "True"/"False".
					if(o is bool) {
						if((bool)o) {
							o = "true";
						}
						else {
							o = "false";
						}
					}
					writer.WriteElementString(context.Contextualize(key), context.Contextualize(o.ToString()));
				}
				else {
					// A null value is written as an empty element.
					writer.WriteElementString(context.Contextualize(key), "");
				}
			}

			if(!this.IsChild) {
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Reads back what encryptableWriteXml writes: the element's own name, then one child
		/// element per property holding its text value.
		/// </summary>
		protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
		{
			_xmlName = context.Decontextualize(reader.LocalName);
		}

		/// <summary>
		/// Each child goes through SetProperty as a string, replacing any existing value of the
		/// same name; a child whose decontextualized name is empty is skipped.
		/// </summary>
		protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
		{
			string name = context.Decontextualize(reader.LocalName);
			if(name.Length == 0) {
				return;
			}
			this.SetProperty(name, context.Decontextualize(reader.ReadString()));
		}

		public object Clone()
		{
			// Copies the bag through PropertyBag.Clone and copies the name; IsChild is not carried
			// over.
			return new LightElement(_session) { _properties = (_properties.Clone() as PropertyBag), _xmlName = _xmlName };
		}

		/// <remarks>Compatibility-specific implementation of <see cref="Meldanix.Public.IElement.SetProperty(string, DateTime, DateTimeFormat)">SetProperty</see>, necessary since some properties are not date-typed on core.</remarks>
		public void SetProperty(string name, DateTime dateTime, DateTimeFormat format)
		{
			// Stores the date as formatted text, whereas VerboseElement keeps the date and its
			// format together.
			Properties.Add(name, Meldanix.Common.DateTimeFormatUtility.ToString(dateTime, format));
		}

		public void Initialize(Session session, string name)
		{
			_session = session;
			_xmlName = name;
		}
	}
}
