using System;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Types;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Represents a WorkView object that is used to insert or update an object in a WorkView database.
	/// </summary>
	/// <remarks>Use the methods of this class to get, set, and clear WorkView attribute values for the object.</remarks>
	public sealed class SaveObject : BaseObject
	{
		/// <summary>
		/// Only the internal AttributeValues setter writes this field, and nothing in this class
		/// reads it back.
		/// </summary>
		private AttributeValueList _wvAttributeValues;
		private readonly Object _wvObject;

		/// <summary>
		/// Gets or sets the attribute values.
		/// </summary>
		/// <value>The attribute values.</value>
		/// <exclude/>
		public AttributeValueList AttributeValues
		{
			// Reads through to the wrapped object, so the getter ignores any list assigned through
			// the internal setter.
			get { return _wvObject.AttributeValues; }
			internal set
			{
				_wvAttributeValues = value;
			}
		}

		/// <summary>
		/// Gets the class of the WorkView object.
		/// </summary>
		/// <value>The class of the WorkView object.</value>
		public Class Class { get { return _wvObject.Class; } }

		/// <summary>
		/// Gets or sets the modified attribute values.
		/// </summary>
		/// <value>The modified attribute values.</value>
		public AttributeValueList ModifiedAttributeValues { get; internal set; }

		/// <summary>
		/// Gets or sets the cleared attribute values.
		/// </summary>
		/// <value>The cleared attribute values.</value>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		internal ElementList ClearedAttributeValues { get; set; } = new ElementList("ClearedAttributeValues");

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SaveObject"/> class.
		/// </summary>
		/// <param name="app">The WorkView application instance that this object is created from.</param>
		/// <exception cref="ArgumentNullException"><paramref name="app"/> is <see langword="null"/>.</exception>
		/// <exclude/>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		internal SaveObject(Meldanix.Unity.Application app) : base(app) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="SaveObject"/> class.
		/// </summary>
		/// <param name="app">The WorkView application instance that this object is created from.</param>
		/// <param name="wvObject">The WorkView object that this object is made from.</param>
		/// <param name="modifiedAttributeValues">The collection of modified attribute values.</param>
		/// <exception cref="ArgumentNullException"><paramref name="app"/> is <see langword="null"/> or <paramref name="wvObject"/> is <see langword="null"/>.</exception>
		/// <exclude/>
		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		internal SaveObject(Meldanix.Unity.Application app, Object wvObject, AttributeValueList modifiedAttributeValues)
			: base(app, wvObject)
		{
			// Stays null when the app-only constructor is used, so every member that goes through
			// _wvObject throws NullReferenceException on such an instance.
			_wvObject = wvObject;
			// The typed setters below add to and look up in this list without a null check, so
			// passing null here makes them throw later.
			ModifiedAttributeValues = modifiedAttributeValues;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sets the attribute value to be cleared when the object is inserted or updated.
		/// </summary>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <exception cref="InvalidOperationException"><paramref name="attributeName"/> is not found.</exception>
		public void ClearAttributeValue(string attributeName)
		{
			// Lookup is by name in the class's own attribute list; the error below is raised only
			// when that lookup returns null.
			var attribute = _wvObject.Class.Attributes.Find(attributeName);
			if (attribute != null)
			{
				ClearAttributeValue(attribute);
				return;
			}
			throw new InvalidOperationException(String.Concat("Unable to clear attribute '", attributeName, "'.  Attribute does not exist."));
		}

		/// <summary>
		/// Sets the attribute value to be cleared when the object is inserted or updated.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <exception cref="ArgumentNullException"><paramref name="attribute"/> is null.</exception>
		public void ClearAttributeValue(Attribute attribute)
		{
			// A pending set value is dropped first so the same attribute is never both set and
			// cleared when the object is saved.
			if (attribute == null) throw ArgumentExceptions.ObjectNull(nameof(attribute));

			var modifiedAttribute = ModifiedAttributeValues.Find(attribute.Name);
			if (modifiedAttribute != null)
			{
				ModifiedAttributeValues.Remove(modifiedAttribute);
			}

			// The clear entry carries both the ID and the name; addAttributeValue later finds it
			// again by "name".
			var value = new Element("Value");
			value["id"] = attribute.ID;
			value["name"] = attribute.Name;
			// Calling this twice for the same attribute adds two entries, and a later set removes
			// only the first one it finds.
			this.ClearedAttributeValues.Add(value);
		}

		/// <summary>
		/// Gets the Related Object of this object given the dotted address.
		/// </summary>
		public Object GetRelatedObject(string dottedAddress)
		{
			return _wvObject.GetRelatedObject(dottedAddress);
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="InvalidOperationException"><paramref name="attributeName"/> is not found.</exception>
		public void SetAttributeValue(string attributeName, string value)
		{
			// Null or empty names are rejected before the lookup, unlike
			// ClearAttributeValue(string).
			if (String.IsNullOrEmpty(attributeName)) throw ArgumentExceptions.StringNullOrEmpty(nameof(attributeName), attributeName);

			var attribute = _wvObject.Class.Attributes.Find(attributeName);
			if (attribute != null)
			{
				SetAttributeValue(attribute, value);
				return;
			}
			throw new InvalidOperationException(String.Concat("Unable to set attribute '", attributeName, "'.  Attribute does not exist."));
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="ArgumentNullException"><paramref name="attribute"/> is null.</exception>
		/// <exception cref="InvalidOperationException">Attribute value is not a string.</exception>
		/// <exception cref="InvalidOperationException">The type is not supported for strings.</exception>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public void SetAttributeValue(Attribute attribute, string value)
		{
			if (attribute == null) throw ArgumentExceptions.ObjectNull(nameof(attribute));

			var type = attribute.AttributeType;

			// All four string-like types are accepted here; each has its own property once a value
			// for the attribute already exists.
			if (type != AttributeType.Alphanumeric && type != AttributeType.Text &&
				type != AttributeType.FormattedText && type != AttributeType.EncryptedAlphanumeric)
			{
				throw new InvalidOperationException(String.Format("Attribute value is not of the correct type: ({0}).", type));
			}

			// Without an existing entry the value goes through addAttributeValue, which also drops
			// any pending clear for this attribute.
			if (ModifiedAttributeValues.Find(attribute.ID) == null)
			{
				addAttributeValue(attribute, type, value);
				return;
			}
			switch (type)
			{
				case AttributeType.Alphanumeric: ModifiedAttributeValues.Find(attribute.ID).AlphanumericValue = value; break;
				case AttributeType.Text: ModifiedAttributeValues.Find(attribute.ID).TextValue = value; break;
				case AttributeType.FormattedText: ModifiedAttributeValues.Find(attribute.ID).FormattedTextValue = value; break;
				case AttributeType.EncryptedAlphanumeric: ModifiedAttributeValues.Find(attribute.ID).EncryptedAlphanumericValue = value; break;
				default: throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="InvalidOperationException"><paramref name="attributeName"/> is not found.</exception>
		public void SetAttributeValue(string attributeName, long value)
		{
			if (String.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty(nameof(attributeName), attributeName);

			var attribute = _wvObject.Class.Attributes.Find(attributeName);
			if (attribute != null)
			{
				SetAttributeValue(attribute, value);
				return;
			}
			throw new InvalidOperationException(String.Concat("Unable to set attribute '", attributeName, "'.  Attribute does not exist."));
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="ArgumentNullException"><paramref name="attribute"/> is null.</exception>
		/// <exception cref="ArgumentException">Attribute value is not of type: 'AttributeType.Integer', 'AttributeType.Relation' or 'AttributeType.Document'.</exception>
		public void SetAttributeValue(Attribute attribute, long value)
		{
			if (attribute == null) throw ArgumentExceptions.ObjectNull(nameof(attribute));
			// Document and Relation IDs share the long overload with plain integers, so the
			// attribute type picks the property written.
			if (attribute.AttributeType != AttributeType.Integer && attribute.AttributeType != AttributeType.Relation && attribute.AttributeType != AttributeType.Document)
			{
				throw ArgumentExceptions.Custom(nameof(attribute), String.Format("Attribute value is not of {0} type.", attribute.AttributeType));
			}

			if (ModifiedAttributeValues.Find(attribute.ID) == null)
			{
				addAttributeValue(attribute, attribute.AttributeType, value);
				return;
			}
			// Updating an existing entry skips addAttributeValue, so a pending clear is not
			// removed on this path.
			if (attribute.AttributeType == AttributeType.Document)
			{
				ModifiedAttributeValues.Find(attribute.ID).DocumentValue = value;
			}
			else if (attribute.AttributeType == AttributeType.Integer)
			{
				ModifiedAttributeValues.Find(attribute.ID).IntegerValue = value;
			}
			else
			{
				ModifiedAttributeValues.Find(attribute.ID).RelationshipValue = value;
			}
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="InvalidOperationException"><paramref name="attributeName"/> is not found.</exception>
		public void SetAttributeValue(string attributeName, decimal value)
		{
			if (String.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty(nameof(attributeName), attributeName);

			var attribute = _wvObject.Class.Attributes.Find(attributeName);
			if (attribute != null)
			{
				SetAttributeValue(attribute, value);
				return;
			}
			throw new InvalidOperationException(String.Concat("Unable to set attribute '", attributeName, "'.  Attribute does not exist."));
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="ArgumentNullException"><paramref name="attribute"/> is null.</exception>
		/// <exception cref="InvalidOperationException">Attribute value is not a decimal, or not a currency type.</exception>
		public void SetAttributeValue(Attribute attribute, decimal value)
		{
			if (attribute == null) throw ArgumentExceptions.ObjectNull(nameof(attribute));

			// Only Currency and Decimal take a decimal; any other type throws
			// InvalidOperationException, not ArgumentException as the long overload does.
			if (attribute.AttributeType != AttributeType.Currency && attribute.AttributeType != AttributeType.Decimal)
			{
				throw new InvalidOperationException("Attribute value is not of Currency or Decimal type.");
			}

			if (ModifiedAttributeValues.Find(attribute.ID) == null)
			{
				addAttributeValue(attribute, attribute.AttributeType, value);
				return;
			}
			if (attribute.AttributeType == AttributeType.Currency)
			{
				ModifiedAttributeValues.Find(attribute.ID).CurrencyValue = value;
			}
			else
			{
				ModifiedAttributeValues.Find(attribute.ID).DecimalValue = value;
			}
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="InvalidOperationException"><paramref name="attributeName"/> is not found.</exception>
		public void SetAttributeValue(string attributeName, DateTime value)
		{
			if (String.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty(nameof(attributeName), attributeName);

			var attribute = _wvObject.Class.Attributes.Find(attributeName);
			if (attribute != null)
			{
				SetAttributeValue(attribute, value);
				return;
			}
			throw new InvalidOperationException(String.Concat("Unable to set attribute '", attributeName, "'.  Attribute does not exist."));
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="ArgumentNullException"><paramref name="attribute"/> is null.</exception>
		/// <exception cref="InvalidOperationException">Attribute value is not of type: 'AttributeType.DateTime' or 'AttributeType.Date'.</exception>
		public void SetAttributeValue(Attribute attribute, DateTime value)
		{
			if (attribute == null) throw ArgumentExceptions.ObjectNull(nameof(attribute));

			// The same DateTime overload serves both types; the time part is cut off only when a
			// new Date value is added.
			if (attribute.AttributeType != AttributeType.DateTime && attribute.AttributeType != AttributeType.Date)
			{
				throw new InvalidOperationException("Attribute value type is not of type: " + attribute.AttributeType);
			}

			if (ModifiedAttributeValues.Find(attribute.ID) == null)
			{
				addAttributeValue(attribute, attribute.AttributeType, value);
				return;
			}
			switch (attribute.AttributeType)
			{
				// Updating an existing Date entry stores the value as given, time part included,
				// unlike addAttributeValue.
				case AttributeType.Date: ModifiedAttributeValues.Find(attribute.ID).DateValue = value; break;
				case AttributeType.DateTime: ModifiedAttributeValues.Find(attribute.ID).DateTimeValue = value; break;
				default: throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">if set to <c>true</c> [value].</param>
		/// <exception cref="InvalidOperationException"><paramref name="attributeName"/> is not found.</exception>
		public void SetAttributeValue(string attributeName, bool value)
		{
			if (String.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty(nameof(attributeName), attributeName);

			var attribute = _wvObject.Class.Attributes.Find(attributeName);
			if (attribute != null)
			{
				SetAttributeValue(attribute, value);
				return;
			}
			throw new InvalidOperationException(String.Concat("Unable to set attribute '", attributeName, "'.  Attribute does not exist."));
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">if set to <c>true</c> [value].</param>
		/// <exception cref="ArgumentNullException"><paramref name="attribute"/> is null.</exception>
		/// <exception cref="InvalidOperationException">Attribute value is not a boolean.</exception>
		public void SetAttributeValue(Attribute attribute, bool value)
		{
			if (attribute == null) throw ArgumentExceptions.ObjectNull(nameof(attribute));
			if (attribute.AttributeType != AttributeType.Boolean)
			{
				throw new InvalidOperationException("Attribute value is not of Boolean type.");
			}

			if (ModifiedAttributeValues.Find(attribute.ID) == null)
			{
				addAttributeValue(attribute, attribute.AttributeType, value);
				return;
			}
			ModifiedAttributeValues.Find(attribute.ID).BooleanValue = value;
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attributeName">Name of the attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="InvalidOperationException"><paramref name="attributeName"/> is not found.</exception>
		public void SetAttributeValue(string attributeName, double value)
		{
			if (String.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty(nameof(attributeName), attributeName);

			var attribute = _wvObject.Class.Attributes.Find(attributeName);
			if (attribute != null)
			{
				SetAttributeValue(attribute, value);
				return;
			}
			throw new InvalidOperationException(String.Concat("Unable to set attribute '", attributeName, "'.  Attribute does not exist."));
		}

		/// <summary>
		/// Sets the attribute value.
		/// </summary>
		/// <param name="attribute">The attribute.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="ArgumentNullException"><paramref name="attribute"/> is null.</exception>
		/// <exception cref="InvalidOperationException">Attribute value is not a double.</exception>
		public void SetAttributeValue(Attribute attribute, double value)
		{
			if (attribute == null) throw ArgumentExceptions.ObjectNull(nameof(attribute));

			// Only Float attributes take a double; Decimal and Currency need the decimal overload.
			if (attribute.AttributeType != AttributeType.Float)
			{
				throw new InvalidOperationException("Attribute value is not of Floating Point type.");
			}

			if (ModifiedAttributeValues.Find(attribute.ID) == null)
			{
				addAttributeValue(attribute, attribute.AttributeType, value);
				return;
			}
			ModifiedAttributeValues.Find(attribute.ID).FloatingPointValue = value;
		}

		/// <summary>
		/// Common path for the first value of an attribute: removes one matching clear entry, then
		/// appends a new AttributeValue.
		/// </summary>
		private void addAttributeValue(Attribute attribute, AttributeType type, object value)
		{
			if (attribute == null) throw ArgumentExceptions.ObjectNull(nameof(attribute));

			// The clear entry is matched by attribute name, so a set after a clear undoes that
			// clear.
			if (ClearedAttributeValues.Count > 0)
			{
				var list = ClearedAttributeValues.FindByProperty("name", attribute.Name) as ElementList;
				if (list != null && list.Count > 0)
				{
					var ele = list[0] as Element;
					if (ele != null)
					{
						ClearedAttributeValues.Remove(ele);
					}
				}
			}

			var value2 = new AttributeValue(this.Application, attribute);

			switch (type)
			{
				case AttributeType.Alphanumeric:
				case AttributeType.Text:
				case AttributeType.FormattedText:
				// All four string-like types are written through AlphanumericValue, unlike the
				// update path, which uses the type's own property.
				case AttributeType.EncryptedAlphanumeric: value2.AlphanumericValue = value as string; break;
				case AttributeType.Currency: value2.CurrencyValue = Convert.ToDecimal(value); break;
				// Keeps only the date, for example 2020-05-06 14:30 becomes 2020-05-06 00:00.
				case AttributeType.Date: value2.DateValue = Convert.ToDateTime(value).Date; break;
				case AttributeType.DateTime: value2.DateTimeValue = Convert.ToDateTime(value); break;
				case AttributeType.Decimal: value2.DecimalValue = Convert.ToDecimal(value); break;
				case AttributeType.Document: value2.DocumentValue = Convert.ToInt64(value); break;
				case AttributeType.Float: value2.FloatingPointValue = Convert.ToDouble(value); break;
				case AttributeType.Integer: value2.IntegerValue = Convert.ToInt64(value); break;
				case AttributeType.Relation: value2.RelationshipValue = Convert.ToInt64(value); break;
				case AttributeType.Boolean: value2.BooleanValue = Convert.ToBoolean(value); break;
				// Any other type gets the value as a string, or null when the value is not a
				// string.
				default: value2.Value = value as string; break;
			}

			ModifiedAttributeValues.Add(value2);
		}

		#endregion
	}
}
