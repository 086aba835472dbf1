using System;
using System.Globalization;
using Meldanix.Types;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// A model whose values are kept as the properties of one <see cref="Element"/>, so that it can
    /// be handed on as that element.
    /// </summary>
    public class ModelBase
    {
        public ModelBase()
            : this(new Element())
        {
        }

        public ModelBase(string elementName)
            : this(new Element(elementName))
        {
        }

        public ModelBase(Element backingElement)
        {
            BackingElement = backingElement ?? new Element();
        }

        public Element BackingElement { get; private set; }

        public T GetValue<T>(string name)
        {
            return GetValue(name, default(T));
        }

        /// <summary>
        /// The named value converted to T, or the default when the element has no such value.
        /// </summary>
        public T GetValue<T>(string name, T defaultValue)
        {
            if (!BackingElement.ContainsProperty(name))
            {
                return defaultValue;
            }
            object value = BackingElement.GetProperty(name);
            if (value == null)
            {
                return defaultValue;
            }
            if (value is T)
            {
                return (T)value;
            }
            Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        public void SetValue(string name, object value)
        {
            BackingElement.SetProperty(name, value);
        }
    }
}
