/*
 * Holds a named element whose properties keep their value types through XML. Each property is
 * written as a PROPERTY element carrying DATATYPE and NAME attributes, inside an Element tag that
 * carries the element's name. Strings, 32-bit integers, booleans, dates with their format, nested
 * elements and nested VerboseElementLists are recognised. AbbreviateXml switches every tag,
 * attribute name, type name and boolean literal the writer emits to a short form, through the
 * private name properties at the end of the class. Reading turns each typed property back into a
 * long, bool, string or date and rebuilds collections as child VerboseElementLists. An untyped
 * child named Element is read as a nested VerboseElement.
 */
using Meldanix.Common;
using Meldanix.Public;
using Meldanix.Types;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace Meldanix.Core.Compatibility
{
	[SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", Justification = "Compability code")]
	public class VerboseElement : EncryptedServiceObject, ICompatibleElement, ISupportCustomXmlFormat, ICloneable
	{
		/// <summary>
		/// Pairs a date with its DateTimeFormat so encryptableWriteXml can emit both the FORMAT
		/// attribute and the formatted text; SetProperty(string, DateTime, DateTimeFormat) is the
		/// only place that creates one.
		/// </summary>
		private class DateTimeObject
		{
			private Session _session;
			private DateTime _dt;
			private DateTimeFormat _format;

			internal DateTimeObject(Session session, DateTime dateTime, DateTimeFormat format)
			{
				_session = session;
				_dt = dateTime;
				_format = format;
			}

			/// <summary>
			/// Useful for backwards compatibility with non-core applications.
			/// </summary>
			internal string CoreFormatString
			{
				get { return DateTimeFormatUtility.GetCoreFormatString(_format); }
			}

			internal string DateString
			{
				get { return DateTimeFormatUtility.ToString(_dt, _format); }
			}
		}

		private Session _session;
		private bool _abbreviated;
		private VerbosePropertyBag _properties = new VerbosePropertyBag();
		private string _xmlName = string.Empty;

		[Obsolete("Do not use.")]
		public VerboseElement() : base()
		{
		}

		public VerboseElement(Session session) : base()
		{
			_session = session;
		}

		public VerboseElement(Session session, string name) : base()
		{
			_xmlName = name;
			_session = session;
		}

		public VerboseElement(Session session, string name, VerbosePropertyBag properties) : base()
		{
			_xmlName = name;
			_properties = properties;
			_session = session;
		}

		public string Name
		{
			get { return _xmlName; }
			set { _xmlName = value; }
		}

		public IPropertyBag Properties
		{
			get { return _properties; }
			// The setter casts, so an IPropertyBag that is not a VerbosePropertyBag throws
			// InvalidCastException.
			set { _properties = (VerbosePropertyBag)value; }
		}

		public object this[string name]
		{
			get { return _properties[name]; }
			set { _properties[name] = value; }
		}

		/// <summary>
		/// Determines whether the element XML is written with long or abbreviated names.
		/// </summary>
		public bool AbbreviateXml
		{
			get { return _abbreviated; }
			set { _abbreviated = value; }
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
			get { return "Element"; }
		}

		/// <summary>
		/// Properties are written in the bag's own key order, not sorted. Each becomes one PROPERTY
		/// element with a DATATYPE attribute, a NAME attribute in every case but a nested element,
		/// and the value as text.
		/// </summary>
		protected override void encryptableWriteXml(XmlWriter writer, SerializationContext context)
		{
			writer.WriteStartElement(ElementString);
			writer.WriteAttributeString(NameString, context.Contextualize(this.Name));

			foreach(string key in this.Properties.Keys) {
				object o = this.Properties[key];
				var so = (ServiceObject)(o as ServiceObject);
				writer.WriteStartElement(PropertyString);
				if(so != null) {
					// A nested element gets DATATYPE Element and no NAME attribute on its
					// PROPERTY; a nested list is first marked as a child and given this element's
					// AbbreviateXml.
					if(so is VerboseElement) {
						writer.WriteAttributeString(DataTypeString, ElementString);
						so.WriteXml(writer, context);
					}
					else if(so is VerboseElementList) {
						((so as VerboseElementList) as ServiceObject).IsChild = true;
						(so as VerboseElementList).AbbreviateXml = AbbreviateXml;
						VerboseElementList vel = so as VerboseElementList;
						writer.WriteAttributeString(DataTypeString, CollectionString);
						writer.WriteAttributeString(NameString, context.Contextualize(key));
						((ServiceObject)vel).WriteXml(writer, context);
					}
					else {
						throw new Exception(String.Format("Cannot serialize type {0} within the context of an element.", so.GetType().ToString()));
					}
				}
				else if(o != null) {
					string str;
					// Only Int32 maps to Long. Int64 and every other unlisted type that is not a
					// DateTimeObject fall to the default branch and are written as String through
					// ToString. For example, an int 5 is written with DATATYPE Long and reads back
					// as a long 5.
					TypeCode tc = Type.GetTypeCode(o.GetType());
					switch(tc) {
						case TypeCode.Boolean:
							writer.WriteAttributeString(DataTypeString, BooleanString);
							writer.WriteAttributeString(NameString, context.Contextualize(key));
							if(((bool)o)) {
								str = TrueString;
							}
							else {
								str = FalseString;
							}
							break;
						case TypeCode.Int32:
							writer.WriteAttributeString(DataTypeString, LongString);
							writer.WriteAttributeString(NameString, context.Contextualize(key));
							str = o.ToString();
							break;
						case TypeCode.String:
							writer.WriteAttributeString(DataTypeString, StringString);
							writer.WriteAttributeString(NameString, context.Contextualize(key));
							str = o.ToString();
							break;
						default:
							DateTimeObject dtObj = o as DateTimeObject;
							if(dtObj != null) {
								// FORMAT carries the core format string, so the reader can rebuild
								// the DateTimeFormat with GetDateFormat.
								writer.WriteAttributeString(DataTypeString, DateTimeString);
								writer.WriteAttributeString(NameString, context.Contextualize(key));
								writer.WriteAttributeString(FormatString, dtObj.CoreFormatString);
								str = dtObj.DateString;
							}
							else {
								writer.WriteAttributeString(DataTypeString, StringString);
								writer.WriteAttributeString(NameString, context.Contextualize(key));
								str = o.ToString();
							}
							break;
					}

					writer.WriteString(context.Contextualize(str));
				}
				else {
					// A null value is written as a String property with empty text.
					writer.WriteAttributeString(DataTypeString, StringString);
					writer.WriteAttributeString(NameString, context.Contextualize(key));
					writer.WriteString("");
				}

				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		protected override void encryptableReadXmlInitial(XmlReader reader, SerializationContext context)
		{
			// Without a NAME attribute the current name is kept.
			if(reader.MoveToAttribute("NAME")) {
				_xmlName = context.Decontextualize(reader.Value);
			}
		}

		protected override void encryptableReadXmlLoop(XmlReader reader, SerializationContext context)
		{
			string propName;
			// A child with a DATATYPE attribute is a typed property; a child without one is
			// checked for a nested element.
			if(reader.MoveToAttribute("DATATYPE")) {
				string type = reader.Value.ToLowerInvariant();
				if(type == "collection") {
					reader.MoveToAttribute("NAME");
					string vName = context.Decontextualize(reader.Value);
					reader.MoveToElement();
					VerboseElementList vel = new VerboseElementList(_session);
					((ServiceObject)vel).IsChild = true;
					((ServiceObject)vel).ReadXml(reader, context);
					// After the list has read itself, the reader's position decides the key. On a
					// property node the earlier NAME attribute is used, otherwise the current
					// node's local name.
					if(reader.LocalName.ToLower() == "property") {
						this._properties.Add(vName, vel);
					}
					else {
						this._properties.Add(reader.LocalName, vel);
					}
				}
				else {
					string format = null;
					bool foundFormat = reader.MoveToAttribute("FORMAT");
					if(foundFormat) {
						format = reader.Value;
					}

					reader.MoveToAttribute("NAME");
					string name = context.Decontextualize(reader.Value);

					// The text is read here for every non-collection type, so an unrecognised
					// DATATYPE still consumes the value but stores nothing.
					object val = context.Decontextualize(reader.ReadString());
					switch(type.ToLowerInvariant()) {
						case "long":
							// Convert.ToInt64 and Convert.ToBoolean throw on text they cannot
							// parse, which stops the read.
							val = Convert.ToInt64(val);
							this._properties.Add(name, val);
							break;
						case "boolean":
							val = Convert.ToBoolean(val);
							this._properties.Add(name, val);
							break;
						case "string":
							val = Convert.ToString(val);
							this._properties.Add(name, val);
							break;
						case "datetime":
							// A DateTime needs a FORMAT attribute. It is parsed with the matching
							// DateTimeFormat and stored through SetProperty as a DateTimeObject,
							// so it writes back with the same format. A missing format or
							// unparsable text throws InvalidOperationException.
							if(foundFormat) {
								DateTime dt;
								Meldanix.Common.DateTimeFormat dateTimeFormat = DateTimeFormatUtility.GetDateFormat(format);

								if(DateTimeFormatUtility.TryParseDateFormatUsingTheOnBaseCurrentCulture(val.ToString(), dateTimeFormat, out dt)) {
									this.SetProperty(name, dt, dateTimeFormat);
								}
								else {
									throw new InvalidOperationException(string.Format("Invalid date string: {0} with format: {1}", val.ToString(), format));
								}
							}
							else {
								throw new InvalidOperationException(string.Format("Invalid date string: {0} with no format", val.ToString()));
							}
							break;
						default:
							break;
					}
				}
			}
			else {
				reader.MoveToElement();
				propName = context.Decontextualize(reader.LocalName);
				// Only a child named exactly "Element" (case-sensitive) is read, and it is stored
				// under the key "Element".
				if(String.Compare(propName, "Element") == 0) {
					VerboseElement ve = new VerboseElement(_session);
					ve.ReadXml(reader, context);
					this._properties.Add(propName, ve);
				}
			}
		}

		public object Clone()
		{
			// Copies the bag through VerbosePropertyBag.Clone and copies the name; AbbreviateXml
			// starts false in the copy.
			return new VerboseElement(_session) { _properties = (_properties.Clone() as VerbosePropertyBag), _xmlName = _xmlName };
		}

		public void Initialize(Session session, string name)
		{
			_session = session;
			_xmlName = name;
		}

		/// <summary>
		/// Goes through Properties.Add rather than the replace-or-add logic of SetProperty(string,
		/// object).
		/// </summary>
		public void SetProperty(string name, DateTime dateTime, DateTimeFormat format)
		{
			DateTimeObject dt = new DateTimeObject(_session, dateTime, format);
			Properties.Add(name, dt);
		}

		/// <summary>
		/// Each of these name properties returns its short or full form according to AbbreviateXml,
		/// and encryptableWriteXml uses them for every name it writes.
		/// </summary>
		private string ElementString
		{
			get
			{
				if(AbbreviateXml) {
					return "E";
				}
				else {
					return "Element";
				}
			}
		}

		private string PropertyString
		{
			get
			{
				if(AbbreviateXml) {
					return "P";
				}
				else {
					return "PROPERTY";
				}
			}
		}

		private string NameString
		{
			get
			{
				if(AbbreviateXml) {
					return "N";
				}
				else {
					return "NAME";
				}
			}
		}

		private string DataTypeString
		{
			get
			{
				if(AbbreviateXml) {
					return "D";
				}
				else {
					return "DATATYPE";
				}
			}
		}

		private string FormatString
		{
			get
			{
				if(AbbreviateXml) {
					return "F";
				}
				else {
					return "FORMAT";
				}
			}
		}

		private string CollectionString
		{
			get
			{
				if(AbbreviateXml) {
					return "C";
				}
				else {
					return "Collection";
				}
			}
		}

		private string BooleanString
		{
			get
			{
				if(AbbreviateXml) {
					return "B";
				}
				else {
					return "Boolean";
				}
			}
		}

		private string TrueString
		{
			get
			{
				if(AbbreviateXml) {
					return "t";
				}
				else {
					return "true";
				}
			}
		}

		private string FalseString
		{
			get
			{
				if(AbbreviateXml) {
					return "f";
				}
				else {
					return "false";
				}
			}
		}

		private string LongString
		{
			get
			{
				if(AbbreviateXml) {
					return "L";
				}
				else {
					return "Long";
				}
			}
		}

		private string StringString
		{
			get
			{
				if(AbbreviateXml) {
					return "S";
				}
				else {
					return "String";
				}
			}
		}

		private string DateTimeString
		{
			get
			{
				if(AbbreviateXml) {
					return "DT";
				}
				else {
					return "DateTime";
				}
			}
		}
	}
}
