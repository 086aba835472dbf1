using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;

namespace Meldanix.Authentication.Configuration.Polymorphic
{
	/// <summary>
	/// A configuration collection whose items are of several element types: for each item element
	/// (the collection's AddItemName) the derived class names the type from the element's
	/// attributes, and the item is read as that type.
	/// </summary>
	public abstract class PolymorphicConfigurationElementCollectionBase<T> : ConfigurationElementCollection
		where T : PolymorphicConfigurationElementBase
	{
		/// <summary>
		/// The element type for the item the reader is on, or null when none matches.
		/// </summary>
		protected abstract Type RetrieveConfigurationElementType(XmlReader reader);

		protected override bool OnDeserializeUnrecognizedElement(string elementName, XmlReader reader)
		{
			if (elementName != AddElementName)
			{
				return base.OnDeserializeUnrecognizedElement(elementName, reader);
			}

			Type elementType = RetrieveConfigurationElementType(reader);
			if (elementType == null)
			{
				throw new ConfigurationErrorsException(
					"No element type is registered for the " + elementName + " element with " +
					TypeKeyAttribute.KeyName + " '" + reader.GetAttribute(TypeKeyAttribute.KeyName) + "'.", reader);
			}

			T element = (T)Activator.CreateInstance(elementType);
			element.DeserializeElement(reader);
			BaseAdd(element);
			return true;
		}

		/// <summary>
		/// Items are made by type in <see cref="OnDeserializeUnrecognizedElement"/>; there is no
		/// one type to make here.
		/// </summary>
		protected override ConfigurationElement CreateNewElement()
		{
			throw new NotSupportedException("The element type of a " + GetType().Name + " item comes from its " + TypeKeyAttribute.KeyName + " attribute.");
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			return ((T)element).Name;
		}

		/// <summary>
		/// Returns an enumerator that iterates through the items.
		/// </summary>
		public new IEnumerator<T> GetEnumerator()
		{
			return new GenericEnumeratorWrapper<T>(base.GetEnumerator());
		}
	}
}
