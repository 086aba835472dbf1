/*
 * Cache key wrapping a single int, either an options hash or a code passed in directly; two keys
 * are equal exactly when their codes are equal.
 */
using System;
using System.Reflection.Emit;
using Meldanix.Types;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Types.Serialization
{
    public struct SerializerKey : IEquatable<SerializerKey>
    {
        private int _code;

        internal SerializerKey( SerializationOptions options )
        {
            _code = options.GetHashCode();
        }

        internal SerializerKey( int code )
        {
            _code = code;
        }

        public override int GetHashCode()
        {
            return _code;
        }

        public bool Equals( SerializerKey other )
        {
            return _code == other._code;
        }
    }
}
