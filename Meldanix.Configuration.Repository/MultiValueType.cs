using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Base class for Objects stored in a property defined in a MultiValueCollection
    /// </summary>
    public abstract class MultiValueType : System.ComponentModel.INotifyPropertyChanged, IEquatable<MultiValueType>, IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Holds only the fields that have been set. Setting a field to null removes its key, so a
        /// cleared field and a field never set look the same.
        /// </summary>
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>
        /// Uses unchecked property values to perform equality calculation, where all properties of this and  other are equivalent
        /// </summary>
        /// <param name="other">MultiValueType to check equality for</param>
        /// <returns>true if other has values assigned the same values for properties as this</returns>
        public virtual bool Equals(MultiValueType other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (other == null || other.GetType() != GetType())
            {
                return false;
            }
            // An unset property reads as null on both sides.
            return propertyNames().All(name => object.Equals(this[name], other[name]));
        }

        /// <summary>
        /// Derived types must provide their own ToString. MultiValueCollection uses Equals to find
        /// values for Contains and Remove.
        /// </summary>
        public abstract override string ToString();

        /// <summary>
        /// returns a copy of property names available for this object
        /// </summary>
        /// <returns>Names of properties list</returns>
        protected internal abstract string[] propertyNames();

        /// <summary>
        /// Get / Set a property value
        /// </summary>
        protected internal object this[string name]
        {
            get
            {
                // Any name not returned by propertyNames throws, on reads as well as writes.
                GuadVerifyPropertyName(name);

                object val;
                _values.TryGetValue(name, out val);
                return val;
            }
            set
            {
                GuadVerifyPropertyName(name);

                if (value == null)
                {
                    _values.Remove(name);
                }
                else
                {
                    GuardVerifyIsNativeType(value);
                    _values[name] = value;
                }

                // The value is marked modified even when the new value equals the old one, so the
                // next sync rewrites it.
                modified = true;
            }
        }

        /// <summary>
        /// Has the collection changed since the last time this object was initialized.
        /// </summary>
        protected internal bool modified { get; internal set; }

        private void GuadVerifyPropertyName(string propertyName)
        {
            var allValid = propertyNames();
            if (!allValid.Contains(propertyName))
            {
                throw new ArgumentException(string.Format("Property '{0}' is not a member of this object", propertyName));
            }
        }

        /// <summary>
        /// Only these types pass the check: bool, int, long, string, DateTime, ItemID and arrays of
        /// string, long, ItemID or DateTime. Any other type, including an int array, throws.
        /// </summary>
        private void GuardVerifyIsNativeType(object value)
        {
            if (value is ItemID)
            {
                return;
            }

            var type = value.GetType();
            var typeCode = Type.GetTypeCode(type);
            if (typeCode == TypeCode.Boolean) return;
            if (typeCode == TypeCode.Int32) return;
            if (typeCode == TypeCode.Int64) return;
            if (typeCode == TypeCode.String) return;
            if (typeCode == TypeCode.DateTime) return;

            // Check for array of types above
            if (value is string[]) return;
            if (value is Int64[]) return;
            if (value is ItemID[]) return;
            if (value is DateTime[]) return;

            throw new ArgumentException("Only boolean, int, long, string, DateTime, and ItemID are supported");
        }

        #region events

        /// <summary>
        /// Event fired when a property is updated
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// fire PropertyChanged event for property name passed in
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion events

        #region IEnumerator members

        /// <summary>
        /// The dictionary itself is enumerated, so changing values while enumerating throws.
        /// </summary>
        IEnumerator<KeyValuePair<string, object>> IEnumerable<KeyValuePair<string, object>>.GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        #endregion IEnumerator members
    }
}
