using System;
using Meldanix.Unity;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity.WorkView
{
	/// <summary>
	/// Provides functionality for object creation.
	/// </summary>
	public sealed class CreateObject : BaseObject
	{
		/// <summary>
		/// Stays null when the single-argument constructor is used, so Class, GetRelatedObject and
		/// the by-name setters throw a NullReferenceException on an instance built that way.
		/// </summary>
		private readonly Object _wvObject = null;

		/// <summary>
		/// When set to <see langword="true"/>, the <see cref="TaskMan.ProcessAutostartTask"><code>ProcessAutostartTask</code></see> method is called.
		/// </summary>
		public bool Activate { get; set; }

		/// <summary>
		/// The <see cref="AttributeValueList"/> containing the modified <see cref="AttributeValue"/>s of the object being created.
		/// </summary>
		public AttributeValueList AttributeValues { get; private set; }

		/// <summary>
		/// <see cref="Class"/> of the object being created.
		/// </summary>
		public Class Class
		{
			// Reads through the wrapped object on every call; nothing is cached here.
			get { return _wvObject.Class; }
		}

		/// <summary>
		/// Internal alias for AttributeValues. Assigning through it replaces the whole list that
		/// the setters add to and update.
		/// </summary>
		internal AttributeValueList ModifiedAttributeValues
		{
			get { return this.AttributeValues; }
			set { this.AttributeValues = value; }
		}

		/// <summary>
		/// Holds one "Value" element per cleared attribute, with its id and name. addAttributeValue
		/// removes a matching entry when that attribute is set again, so a later set overrides an
		/// earlier clear.
		/// </summary>
		internal Meldanix.Types.ElementList ClearedAttributeValues { get; set; } = new Meldanix.Types.ElementList("ClearedAttributeValues");

		internal CreateObject(Meldanix.Unity.Application app)
			: base(app)
		{
		}

		/// <summary>
		/// The modified list is stored as given, not copied, so every SetAttributeValue call
		/// changes the caller's list too.
		/// </summary>
		internal CreateObject(Meldanix.Unity.Application app, Object wvObject, AttributeValueList modifiedAttributeValues)
			: base(app, wvObject)
		{
			_wvObject = wvObject;
			this.AttributeValues = modifiedAttributeValues;
		}

		/// <overloads><summary>Removes the specific <see cref="AttributeValue"/> from the object's <see cref="AttributeValue"/> collection.</summary></overloads>
		/// <summary>
		/// Removes the specific <see cref="AttributeValue"/> from the object's <see cref="AttributeValue"/> collection.
		/// </summary>
		/// <param name="attributeName">The name of the <see cref="Attribute"/> whose values are to be cleared.</param>
		/// <exception cref="InvalidOperationException">
		/// ClearAttributeValue Failure<br/>
		///  1. The <see cref="Attribute"/> could not be found in the system.<br/>
		/// </exception>
		public void ClearAttributeValue(string attributeName)
		{
			// Names are resolved against the class definition, not against the values already set,
			// so any attribute of the class can be cleared even if it was never set.
			Attribute attrib = _wvObject.Class.Attributes.Find(attributeName);
			if (attrib != null)
			{
				this.ClearAttributeValue(attrib);
			}
			else
			{
				throw new InvalidOperationException("Unable to clear attribute '" + attributeName + "'.  Attribute does not exist.");
			}
		}

		/// <summary>
		/// Removes the specific <see cref="AttributeValue"/> from the object's <see cref="AttributeValue"/> collection.
		/// </summary>
		/// <param name="attribute">The <see cref="Attribute"/> whose values are to be cleared.</param>
		public void ClearAttributeValue(Attribute attribute)
		{
			// Unlike the by-name overload, this one does not check that the attribute belongs to
			// this object's class.
			if (attribute == null)
				throw ArgumentExceptions.ObjectNull("attribute");

			//Remove the modified (new) AttributeValue
			AttributeValue av = this.AttributeValues.Find(attribute.Name);
			// A pending value is optional. Clearing an attribute that was never set still records
			// the clear.
			if (av != null)
			{
				this.AttributeValues.Remove(av);
			}

			Meldanix.Types.Element ele = new Meldanix.Types.Element("Value");
			ele["id"] = attribute.ID;
			ele["name"] = attribute.Name;
			// Repeated clears of the same attribute are not deduplicated, so each call adds
			// another element. A later set removes only one of them.
			this.ClearedAttributeValues.Add(ele);
		}

		/// <summary>
		/// Retrieves the Object for the specified dotted address, if it exists.
		/// </summary>
		/// <param name="dottedAddress">The dotted address of the Object (e.g. "Invoice.Line.Order.Case").</param>
		/// <returns>The Object the dotted address resolves to, or null if it cannot be resolved.</returns>
		public Object GetRelatedObject(string dottedAddress)
		{
			return _wvObject.GetRelatedObject(dottedAddress);
		}

		/// <overloads><summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Meldanix.Unity.Attribute"/>, <c>value</c> pair overwriting both new and old values.</summary>
		/// </overloads>
		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/> name, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attributeName">The string representation of the object's <see cref="Attribute"/> to be set</param>
		/// <param name="value">The <see cref="string">string</see> value to set.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="Attribute"/> could not be found in the system.<br/>
		/// </exception>
		public void SetAttributeValue(string attributeName, string value)
		{
			// The name is validated before the lookup. A null or empty name throws an argument
			// exception, not the "does not exist" InvalidOperationException.
			if (string.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);

			Attribute attrib = _wvObject.Class.Attributes.Find(attributeName);
			if (attrib != null)
			{
				this.SetAttributeValue(attrib, value);
			}
			else
			{
				throw new InvalidOperationException("Unable to set attribute '" + attributeName + "'.  Attribute does not exist.");
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/>, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attribute">An object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="string">string</see> value to set.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="AttributeValue">value</see> could not be converted into the appropriate type.<br/>
		/// </exception>
		public void SetAttributeValue(Attribute attribute, string value)
		{
			if (attribute == null)
				throw ArgumentExceptions.ObjectNull("attribute");

			AttributeType t = attribute.AttributeType;
			// All four string-backed types share this overload. Any other type is rejected before
			// anything is stored.
			if (t != AttributeType.Alphanumeric &&
				t != AttributeType.Text &&
				t != AttributeType.FormattedText &&
				t != AttributeType.EncryptedAlphanumeric)
			{
				throw new InvalidOperationException(string.Format("Attribute value is not of the correct type: ({0}).", t));
			}

			// Lookup is by attribute ID, while ClearAttributeValue searches by name. An existing
			// entry is updated in place; otherwise a new one is added.
			if (this.AttributeValues.Find(attribute.ID) == null)
			{
				this.addAttributeValue(attribute, t, value);
			}
			else
			{
				switch (t)
				{
					case AttributeType.Alphanumeric:
						// The cast is a no-op on a string, and null passes through unchanged.
						this.AttributeValues.Find(attribute.ID).AlphanumericValue = value as string;
						break;
					case AttributeType.Text:
						this.AttributeValues.Find(attribute.ID).TextValue = value as string;
						break;
					case AttributeType.FormattedText:
						this.AttributeValues.Find(attribute.ID).FormattedTextValue = value as string;
						break;
					case AttributeType.EncryptedAlphanumeric:
						this.AttributeValues.Find(attribute.ID).EncryptedAlphanumericValue = value as string;
						break;
				}
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/> name, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attributeName">The string representation of the object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="long">long</see> value of the Attribute.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="Attribute"/> could not be found in the system.<br/>
		/// </exception>
		public void SetAttributeValue(string attributeName, long value)
		{
			if (string.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);

			Attribute attrib = _wvObject.Class.Attributes.Find(attributeName);
			if (attrib != null)
			{
				this.SetAttributeValue(attrib, value);
			}
			else
			{
				throw new InvalidOperationException("Unable to set attribute '" + attributeName + "'.  Attribute does not exist.");
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/>, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attribute">An object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="long">long</see> value of the Attribute.</param>
		/// <exception cref="ArgumentException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="AttributeValue">value</see> could not be converted into the appropriate type.<br/>
		/// </exception>
		public void SetAttributeValue(Attribute attribute, long value)
		{
			if (attribute == null)
				throw ArgumentExceptions.ObjectNull("attribute");

			// Relation and Document values are numeric IDs, so they share the long overload with
			// Integer.
			if (attribute.AttributeType != AttributeType.Integer &&
				attribute.AttributeType != AttributeType.Relation &&
				attribute.AttributeType != AttributeType.Document)
			{
				// This overload throws an argument exception for a wrong type, while the other
				// typed overloads throw InvalidOperationException.
				throw ArgumentExceptions.Custom("attribute", string.Format("Attribute value is not of {0} type.", attribute.AttributeType));
			}

			if (this.AttributeValues.Find(attribute.ID) == null)
			{
				this.addAttributeValue(attribute, attribute.AttributeType, value);
			}
			else
			{
				// Any type that is neither Document nor Integer reaches the last branch, which
				// only Relation can do after the check above.
				if (attribute.AttributeType == AttributeType.Document)
				{
					this.AttributeValues.Find(attribute.ID).DocumentValue = value;
				}
				else if (attribute.AttributeType == AttributeType.Integer)
				{
					this.AttributeValues.Find(attribute.ID).IntegerValue = value;
				}
				else
				{
					this.AttributeValues.Find(attribute.ID).RelationshipValue = value;
				}
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/> name, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attributeName">The string representation of the object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="decimal">decimal</see> value, of the Attribute.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="Attribute"/> could not be found in the system.<br/>
		/// </exception>
		public void SetAttributeValue(string attributeName, decimal value)
		{
			if (string.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);

			Attribute attrib = _wvObject.Class.Attributes.Find(attributeName);
			if (attrib != null)
			{
				this.SetAttributeValue(attrib, value);
			}
			else
			{
				throw new InvalidOperationException("Unable to set attribute '" + attributeName + "'.  Attribute does not exist.");
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/>, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attribute">An object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="decimal">decimal</see> value, of the Attribute.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="AttributeValue">value</see> could not be converted into the appropriate type.<br/>
		/// </exception>
		public void SetAttributeValue(Attribute attribute, decimal value)
		{
			if (attribute == null)
				throw ArgumentExceptions.ObjectNull("attribute");

			// Currency and Decimal share the decimal overload. Float takes the double overload
			// instead.
			if (attribute.AttributeType != AttributeType.Currency && attribute.AttributeType != AttributeType.Decimal)
			{
				throw new InvalidOperationException("Attribute value is not of Currency or Decimal type.");
			}

			if (this.AttributeValues.Find(attribute.ID) == null)
			{
				this.addAttributeValue(attribute, attribute.AttributeType, value);
			}
			else
			{
				if (attribute.AttributeType == AttributeType.Currency)
				{
					this.AttributeValues.Find(attribute.ID).CurrencyValue = value;
				}
				else
				{
					this.AttributeValues.Find(attribute.ID).DecimalValue = value;
				}
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/> name, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attributeName">The string representation of the object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="DateTime">DateTime</see> value, of the Attribute.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="Attribute"/> could not be found in the system.<br/>
		/// </exception>
		public void SetAttributeValue(string attributeName, DateTime value)
		{
			if (string.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);

			Attribute attrib = _wvObject.Class.Attributes.Find(attributeName);
			if (attrib != null)
			{
				this.SetAttributeValue(attrib, value);
			}
			else
			{
				throw new InvalidOperationException("Unable to set attribute '" + attributeName + "'.  Attribute does not exist.");
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/>, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attribute">An object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="DateTime">DateTime</see> value, of the Attribute.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="AttributeValue">value</see> could not be converted into the appropriate type.<br/>
		/// </exception>
		public void SetAttributeValue(Attribute attribute, DateTime value)
		{
			if (attribute == null)
				throw ArgumentExceptions.ObjectNull("attribute");

			// Both Date and DateTime attributes accept a DateTime. The new-value path keeps only
			// the date part for Date.
			if (attribute.AttributeType != AttributeType.DateTime && attribute.AttributeType != AttributeType.Date)
			{
				throw new InvalidOperationException("Attribute value type is not of type: " + attribute.AttributeType);
			}

			if (this.AttributeValues.Find(attribute.ID) == null)
			{
				this.addAttributeValue(attribute, attribute.AttributeType, value);
			}
			else
			{
				switch (attribute.AttributeType)
				{
					// On update the value is assigned as given; the time part is dropped only on
					// the add path.
					case AttributeType.Date:
						this.AttributeValues.Find(attribute.ID).DateValue = value;
						break;
					case AttributeType.DateTime:
						this.AttributeValues.Find(attribute.ID).DateTimeValue = value;
						break;
				}
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/> name, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attributeName">The string representation of the object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="bool">bool</see> value of the Attribute.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="Attribute"/> could not be found in the system.<br/>
		/// </exception>
		public void SetAttributeValue(string attributeName, bool value)
		{
			if (string.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);

			Attribute attrib = _wvObject.Class.Attributes.Find(attributeName);
			if (attrib != null)
			{
				this.SetAttributeValue(attrib, value);
			}
			else
			{
				throw new InvalidOperationException("Unable to set attribute '" + attributeName + "'.  Attribute does not exist.");
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/>, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attribute">An object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="bool">bool</see> value of the Attribute.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="AttributeValue">value</see> could not be converted into the appropriate type.<br/>
		/// </exception>
		public void SetAttributeValue(Attribute attribute, bool value)
		{
			if (attribute == null)
				throw ArgumentExceptions.ObjectNull("attribute");

			// Boolean attributes accept only this overload; the value is stored as given.
			if (attribute.AttributeType != AttributeType.Boolean)
			{
				throw new InvalidOperationException("Attribute value is not of Boolean type.");
			}

			if (this.AttributeValues.Find(attribute.ID) == null)
			{
				this.addAttributeValue(attribute, attribute.AttributeType, value);
			}
			else
			{
				this.AttributeValues.Find(attribute.ID).BooleanValue = value;
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/> name, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attributeName">The string representation of the object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="double">double</see> value of the Attribute.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="Attribute"/> could not be found in the system.<br/>
		/// </exception>
		public void SetAttributeValue(string attributeName, double value)
		{
			if (string.IsNullOrEmpty(attributeName))
				throw ArgumentExceptions.StringNullOrEmpty("attributeName", attributeName);

			Attribute attrib = _wvObject.Class.Attributes.Find(attributeName);
			if (attrib != null)
			{
				this.SetAttributeValue(attrib, value);
			}
			else
			{
				throw new InvalidOperationException("Unable to set attribute '" + attributeName + "'.  Attribute does not exist.");
			}
		}

		/// <summary>
		/// Sets the object's <see cref="AttributeValue"/> for the specified <see cref="Attribute"/>, <c>value</c> pair overwriting both new and old values.
		/// </summary>
		/// <param name="attribute">An object's <see cref="Meldanix.Unity.Attribute"/> to be set</param>
		/// <param name="value">The <see cref="double">double</see> value of the Attribute.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="AttributeValue">value</see> could not be converted into the appropriate type.<br/>
		/// </exception>
		public void SetAttributeValue(Attribute attribute, double value)
		{
			if (attribute == null)
				throw ArgumentExceptions.ObjectNull("attribute");

			// Only Float uses double. Passing a decimal literal selects the decimal overload
			// instead, which rejects Float attributes.
			if (attribute.AttributeType != AttributeType.Float)
			{
				throw new InvalidOperationException("Attribute value is not of Floating Point type.");
			}

			if (this.AttributeValues.Find(attribute.ID) == null)
			{
				this.addAttributeValue(attribute, attribute.AttributeType, value);
			}
			else
			{
				this.AttributeValues.Find(attribute.ID).FloatingPointValue = value;
			}
		}

		/// <summary>
		/// Addes a new instance of <see cref="AttributeValue"/> to <see cref="AttributeValues"/>, and sets the value.
		/// </summary>
		/// <param name="attribute">The <see cref="Attribute"/> for which to set a new value.</param>
		/// <param name="type">The <see cref="Attribute"/>'s type.</param>
		/// <param name="value">The <see cref="object">value</see> to set.</param>
		/// <exception cref="InvalidOperationException">
		/// SetAttributeValue Failure<br/>
		///  1. The <see cref="AttributeValue">value</see> could not be converted into the appropriate type.<br/>
		/// </exception>
		private void addAttributeValue(Attribute attribute, AttributeType type, object value)
		{
			// All callers have already checked the attribute; this repeats the check for direct
			// use.
			if (attribute == null)
				throw ArgumentExceptions.ObjectNull("attribute");

			// Adding a value cancels a pending clear of the same attribute. Without this step the
			// save would carry both a clear and a new value for it.
			if(this.ClearedAttributeValues.Count > 0)
			{
				// Matches on name. Only the first matching element is removed, so a duplicate
				// clear entry can remain.
				var av = this.ClearedAttributeValues.FindByProperty("name", attribute.Name) as Meldanix.Types.ElementList;
				if (av != null && av.Count > 0)
				{
					var ele = av[0] as Meldanix.Types.Element;
					if (ele !=null)
					{
						ClearedAttributeValues.Remove(ele);
					}
				}
			}
			AttributeValue a = new AttributeValue(this.Application, attribute);
			switch (type)
			{
				case AttributeType.Alphanumeric:
				case AttributeType.Text:
				case AttributeType.FormattedText:
				case AttributeType.EncryptedAlphanumeric:
					// All four string-backed types are written through AlphanumericValue here,
					// while updates use the type-specific property.
					a.AlphanumericValue = value as string;
					break;
				case AttributeType.Integer:
					a.IntegerValue = Convert.ToInt64(value);
					break;
				case AttributeType.DateTime:
					a.DateTimeValue = Convert.ToDateTime(value);
					break;
				case AttributeType.Date:
					// Drops the time part: 2020-03-05 14:30 is stored as 2020-03-05 00:00.
					a.DateValue = Convert.ToDateTime(value).Date;
					break;
				case AttributeType.Currency:
					a.CurrencyValue = Convert.ToDecimal(value);
					break;
				case AttributeType.Decimal:
					a.DecimalValue = Convert.ToDecimal(value);
					break;
				case AttributeType.Boolean:
					a.BooleanValue = Convert.ToBoolean(value);
					break;
				case AttributeType.Float:
					a.FloatingPointValue = Convert.ToDouble(value);
					break;
				case AttributeType.Relation:
					a.RelationshipValue = Convert.ToInt64(value);
					break;
				case AttributeType.Document:
					a.DocumentValue = Convert.ToInt64(value);
					break;
				// Only types not listed above reach here. Value is set only when the value is a
				// string; anything else becomes null.
				default:
					a.Value = value as string;
					break;
			}

			// The value is appended without a duplicate check. Callers make sure no entry exists
			// for this ID beforehand.
			this.AttributeValues.Add(a);
		}
	}
}
