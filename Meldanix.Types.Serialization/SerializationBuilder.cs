/*
 * Collects, through fluent interface calls, which properties and computed values of T a serializer
 * writes and under which names, then obtains the serializer from the factory. A property from
 * AddProperty stays pending so that RenameTo or WithCustomSerializer can still apply to it. It is
 * written to the options when the next step or CreateSerializer commits it. The order of those
 * writes is part of the options hash.
 */
using System;

namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Serializer building class. Converts passed objects into Element representation.
    /// </summary>
    /// <typeparam name="T">Type to be represented by Elements</typeparam>
    class SerializationBuilder<T> : IStartSerialization<T>, IPostAddBase<T>, IAddPropertyOrValue<T>, IAddProperty<T>, IAddValue<T>,
        ICreateSerializer<T>, IPostAddProperty<T>, IRenameProperty<T>, IUseCustomSerializer<T>, IPostRenameProperty<T>, IPostAddValue<T>, IPostUseCustomSerializer<T>
    {
        private SerializationOptions _options = new SerializationOptions( typeof( T ).FullName );

        private string _previousProperty;
        private string _previousRename;

        internal SerializationBuilder()
        {
            // Marks the options serialize-only, which makes the factory emit a serializing type
            // and gives the hash a different mode input than the same steps would give when built
            // for deserializing.
            _options.ElementSerialization = ElementSerialization.SerializeOnly;
        }

        IPostAddProperty<T> IAddProperty<T>.AddProperty( string property )
        {
            if (!string.IsNullOrEmpty( _previousProperty ))
            {
                _options.AddProperty( _previousProperty, _previousRename );
                _previousRename = null;
            }

            _previousProperty = property;

            return this;
        }

        IPostAddValue<T> IAddValue<T>.AddValue<TreturnValue>( string name, Func<T, TreturnValue> del )
        {
            // Commits the pending property before registering the value, so the parameters stay in
            // call order.
            if (!string.IsNullOrEmpty( _previousProperty ))
            {
                _options.AddProperty( _previousProperty, _previousRename );
                _previousProperty = null;
                _previousRename = null;
            }

            // The computed value uses its name as both property and rename; the factory later
            // binds the delegate to the emitted type.
            _options.AddProperty( name, name, del );

            return this;
        }

        IPostAddValue<T> IAddValue<T>.AddValue<TreturnValue>( string name, Func<T, object, TreturnValue> del )
        {
            if (!string.IsNullOrEmpty( _previousProperty ))
            {
                _options.AddProperty( _previousProperty, _previousRename );
                _previousProperty = null;
                _previousRename = null;
            }

            _options.AddProperty( name, name, del );

            return this;
        }


        ElementSerializer<T> ICreateSerializer<T>.CreateSerializer()
        {
            // Flushes a property that is still pending at the end of the chain.
            if (!string.IsNullOrEmpty( _previousProperty ))
            {
                _options.AddProperty( _previousProperty, _previousRename );
                _previousProperty = null;
                _previousRename = null;
            }
            return ElementSerializerFactoryImpl.GetElementSerializer<T>( _options );
        }


        IPostRenameProperty<T> IRenameProperty<T>.RenameTo( string newName )
        {
            _previousRename = newName;
            return this;
        }

        IPostUseCustomSerializer<T> IUseCustomSerializer<T>.WithCustomSerializer( IElementSerializer serializer )
        {
            // Commits the pending property with the custom serializer's TypeCode and clears it so
            // it is not committed again.
            _options.AddProperty( _previousProperty, _previousRename, serializer );
            _previousProperty = null;
            _previousRename = null;
            return this;
        }
    }
}
