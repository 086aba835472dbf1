/*
 * Provides the entry points for the fluent builders and a process-wide cache of generated element
 * builders. A builder's CreateSerializer or CreateDeserializer hands its SerializationOptions to
 * getSerializer. That method turns the options into a SerializerKey from their hash and finds or
 * adds a per-key table indexed by target type. On a miss it emits a new builder type, instantiates
 * it and attaches each parameter's delegate before caching it. The hash-code overloads only look
 * up entries that an earlier options-based call already created, and throw otherwise. Both cache
 * levels are filled under a lock on the dictionary being changed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Emit;
using Meldanix.Types;

using TDelegateTypes = System.Collections.Generic.Dictionary<System.Type, Meldanix.Types.Serialization.IElementBuilder>;

namespace Meldanix.Types.Serialization
{
    public static class ElementSerializerFactory
    {

        [SuppressMessage( "Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Start",
            Justification = "This method is the start of a fluent pattern using the 'start' parameter seems reasonable." )]
        public static IStartSerialization<T> BuildSerializer<T>()
        {
            // Returns the builder as its starting interface, so callers can only take the steps
            // that interface and the ones after it expose.
            return new SerializationBuilder<T>();
        }

        [SuppressMessage( "Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Start",
            Justification = "This method is the start of a fluent pattern using the 'start' parameter seems reasonable." )]
        public static IStartDeserialization<T> BuildDeserializer<T>()
        {
            return new DeserializationBuilder<T>();
        }
    }

    public static class ElementSerializerFactoryImpl
    {
        /// <summary>
        /// Returns a ElementSerializer for the specified Type and hashCode parameters
        /// </summary>
        public static ElementSerializer<T> GetElementSerializer<T>( int hashCode )
        {
            return new ElementSerializer<T>( getSerializerFromHashcode<T>( hashCode ) );
        }

        /// <summary>
        /// Returns a ElementDeserializer for the specified Type and hashCode parameters
        /// </summary>
        public static ElementDeserializer<T> GetElementDeserializer<T>( int hashCode )
        {
            return new ElementDeserializer<T>( getSerializerFromHashcode<T>( hashCode ) );
        }

        /// <summary>
        /// This is the lookup-only counterpart of getSerializer. The key wraps the given code
        /// directly, so the code must equal the hash of options used in an earlier options-based
        /// call in this process, or an InvalidOperationException is thrown. The second check under
        /// the lock picks up a table that another thread has just added.
        /// </summary>
        private static IElementBuilder getSerializerFromHashcode<T>( int hashCode )
        {
            TDelegateTypes serializerLookup;

            var key = new SerializerKey( hashCode );

            if (!_paramsToTypeToSerializer.TryGetValue( key, out serializerLookup ))
            {
                lock (_paramsToTypeToSerializer)
                {
                    if (!_paramsToTypeToSerializer.TryGetValue( key, out serializerLookup ))
                    {
                        throw new InvalidOperationException( "HashCode not found, not all ElementSerializers provided." );
                    }
                }
            }

            var type = typeof( T );
            IElementBuilder serializer = null;

            // One key can hold builders for several types, so this type must also have been built
            // under that key before.
            if (!serializerLookup.TryGetValue( type, out serializer ))
            {
                lock (serializerLookup)
                {
                    if (!serializerLookup.TryGetValue( type, out serializer ))
                    {
                        throw new InvalidOperationException( "IElementBuilder not found, not all ElementSerializers provided." );
                    }
                }
            }
            return serializer;
        }


        internal static ElementSerializer<T> GetElementSerializer<T>( SerializationOptions options )
        {
            return new ElementSerializer<T>( getSerializer( typeof( T ), options ) );
        }


        internal static ElementDeserializer<T> GetElementDeserializer<T>( SerializationOptions options )
        {
            return new ElementDeserializer<T>( getSerializer( typeof( T ), options ) );
        }


        private static IElementBuilder getSerializer( Type type, SerializationOptions options )
        {
            // Two option sets share a cache entry whenever their hash codes match, because
            // SerializerKey compares only that code.
            var key = new SerializerKey( options );

            var typeToSerializerLookup = default( TDelegateTypes );

            if (!_paramsToTypeToSerializer.TryGetValue( key, out typeToSerializerLookup ))
            {
                lock (_paramsToTypeToSerializer)
                {
                    // Checked again inside the lock so that two threads missing at the same time
                    // do not both create a table and replace each other's.
                    if (!_paramsToTypeToSerializer.TryGetValue( key, out typeToSerializerLookup ))
                    {
                        typeToSerializerLookup = new TDelegateTypes();
                        _paramsToTypeToSerializer[key] = typeToSerializerLookup;
                    }
                }
            }

            var typeToSerializer = default( IElementBuilder );
            if (!typeToSerializerLookup.TryGetValue( type, out typeToSerializer ))
            {
                lock (typeToSerializerLookup)
                {
                    if (!typeToSerializerLookup.TryGetValue( type, out typeToSerializer ))
                    {
                        Type serializerType = null;
                        // The mode set by the builder's constructor picks whether a serializing or
                        // a deserializing type is emitted for this type and key.
                        switch (options.ElementSerialization)
                        {
                            case ElementSerialization.SerializeOnly:
                                serializerType = SerializationTypeBuilder.CreateElementSerializerType( type, key, options );
                                break;
                            case ElementSerialization.DeserializeOnly:
                                serializerType = SerializationTypeBuilder.CreateElementDeserializerType( type, key, options );
                                break;
                        }

                        // The emitted type is created through its parameterless constructor and
                        // used through IElementBuilder.
                        typeToSerializer = Activator.CreateInstance( serializerType ) as IElementBuilder;

                        // Each parameter gets to bind its custom delegate to the new instance, and
                        // the instance is stored only after every parameter has done so.
                        foreach (var param in options.Parameters)
                        {
                            param.AttachDelegate( serializerType, typeToSerializer );
                        }

                        // The type is cached only after construction and binding succeed; if
                        // either throws, the type stays uncached and a later call tries again.
                        typeToSerializerLookup.Add( type, typeToSerializer );
                    }
                }
            }

            return typeToSerializer;
        }

        /// <summary>
        /// Outer map from options key to per-type builders; it is shared by all threads and locked
        /// only while an entry is added.
        /// </summary>
        private static Dictionary<SerializerKey, TDelegateTypes> _paramsToTypeToSerializer = new Dictionary<SerializerKey, TDelegateTypes>();
    }
}
