/*
 * Holds the ordered list of parameters that a builder records for one type and one direction, and
 * condenses them into the hash that keys the serializer cache.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Types.Serialization
{
    public class SerializationOptions
    {
        private string _typeName;
        private List<SerializationParameter> _parameters = new List<SerializationParameter>();

        internal SerializationOptions( string typeName )
        {
            _typeName = typeName;
        }

        public ElementSerialization ElementSerialization { get; set; }

        internal IEnumerable<SerializationParameter> Parameters
        {
            get
            {
                return _parameters;
            }
        }

        public void AddProperty( string property, string rename )
        {
            _parameters.Add( new SerializationParameter( property, rename ) );
        }

        public void AddProperty( string property, string rename, IElementSerializer serializer )
        {
            // Only the serializer's TypeCode is kept, not the serializer object itself.
            _parameters.Add( new SerializationParameter( property, rename, typeCode: serializer.TypeCode ) );
        }

        internal void AddProperty( string property, string rename, object customDelegate )
        {
            _parameters.Add( new SerializationParameter( property, rename, customDelegate: customDelegate ) );
        }

        /// <summary>
        /// The mix depends on order: each parameter hash is multiplied by the next power of 29
        /// before the XOR, and the mode by the power after the last parameter. With two parameters
        /// the result is name ^ p1*29 ^ p2*841 ^ mode*24389. Products outside the int range wrap
        /// around in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = _typeName.GetHashCode();

            int multi = 29;

            foreach (var param in _parameters)
            {
                hash ^= param.GetHashCode() * multi;
                multi *= 29;
            }

            hash ^= this.ElementSerialization.GetHashCode() * multi;

            return hash;
        }
    }
}
