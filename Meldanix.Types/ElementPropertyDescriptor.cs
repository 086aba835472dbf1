/*
 * Exposes one named value of an Element as a typed, writable property for data binding, reading
 * and writing it through the element's indexer. The type given to the constructor is what GetValue
 * tries to convert stored values into.
 */
using System;
using System.ComponentModel;

namespace Meldanix.Types
{
    public class ElementPropertyDescriptor : System.ComponentModel.PropertyDescriptor
    {
        private Type _type;
        private string _name;
                
        /// <summary>
        /// No attributes are passed to the base descriptor, so only the name identifies it.
        /// </summary>
        public ElementPropertyDescriptor(Type type, string name) : base(name, null)
        {
            _type = type;
            _name = name;
        }

        #region Overrides
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override Type ComponentType
        {
            get { return typeof(Element); }
        }

        public override object GetValue(object component)
        {
            Element e = (Element)component;
            object val = e[_name];
            // A null, or a value already of the declared type, is returned untouched.
            if (val == null || val.GetType() == _type)
            {
                return val;
            }
            else
            {
                try
                {
                    // For example, a stored string "42" under an int descriptor becomes the
                    // integer 42.
                    object o = Convert.ChangeType(val, _type);
                    // The converted value is written back into the element so later reads skip
                    // conversion.
                    e[_name] = o;
                    return o;
                }
                catch
                {
                    // If conversion fails the raw value is returned unchanged and the element is
                    // not modified.
                    return val;
                }
            }
        }

        public override bool IsReadOnly
        {
            get { return false; }
        }

        public override Type PropertyType
        {
            get { return _type; }
        }

        public override void ResetValue(object component)
        {
            throw new NotImplementedException("The method or operation is not implemented.");
        }

        public override void SetValue(object component, object value)
        {
            Element e = (Element)component;
            // Values are stored as given; conversion only happens later in GetValue.
            e[_name] = value;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", _name, _type.Name);
        }

        #endregion
    }
}
