/*
 * Records, through a chain of fluent interface calls, which members of T a deserializer should
 * fill and how, then builds that deserializer. A property named by SetProperty is held pending,
 * along with any name later given by FromValue. It is written to the options only when the next
 * SetProperty, SetFromValue, WithCustomDeserializer or CreateDeserializer call arrives. Parameters
 * are appended in call order, and that order feeds the options hash that picks the cached
 * deserializer, so the same steps in a different order build a separate one.
 */
using System;
using System.Linq.Expressions;

namespace Meldanix.Types.Serialization
{
    class DeserializationBuilder<T> : IStartDeserialization<T>, ISetProperty<T>, ISetFromValue<T>, IPostSetProperty<T>, IFromValue<T>,
        IUseCustomDeserializer<T>, ICreateDeserializer<T>, IPostFromValue<T>, IPostSetFromValue<T>, IPostUseCustomDeserializer<T>
    {
        /// <summary>
        /// Options are named after T's full name; the constructor marks them deserialize-only, and
        /// that mode decides which kind of type the factory emits.
        /// </summary>
        private SerializationOptions _options = new SerializationOptions( typeof( T ).FullName );
        /// <summary>
        /// The pending property and its rename are held here until a later call commits them, so
        /// that FromValue or WithCustomDeserializer can still apply to that property.
        /// </summary>
        private string _previousProperty;
        private string _previousRename;

        internal DeserializationBuilder()
        {
            _options.ElementSerialization = ElementSerialization.DeserializeOnly;
        }

        IPostUseCustomDeserializer<T> IUseCustomDeserializer<T>.WithCustomDeserializer( IElementSerializer serializer )
        {
            // Commits the pending property with the serializer's TypeCode, then clears both fields
            // so that no later step commits the property a second time.
            _options.AddProperty( _previousProperty, _previousRename, serializer );
            _previousProperty = null;
            _previousRename = null;
            return this;
        }

        IPostSetProperty<T> ISetProperty<T>.SetProperty( string property )
        {
            // A property left pending by a previous SetProperty is committed as a plain property
            // before the new one takes its place.
            if (!string.IsNullOrEmpty( _previousProperty ))
            {
                _options.AddProperty( _previousProperty, _previousRename );
                _previousRename = null;
            }
            _previousProperty = property;
            return this;
        }

        IPostSetFromValue<T> ISetFromValue<T>.SetFromValue<Tvalue>( string name, Action<T, Tvalue?> del )
        {
            // The overloads differ only in the delegate signature, and each one hands its delegate
            // to _SetFromValue as an object.
            _SetFromValue( name, del );
            return this;
        }

        IPostSetFromValue<T> ISetFromValue<T>.SetFromValue<Tvalue>( string name, Action<T, Tvalue?, object> del )
        {
            _SetFromValue( name, del );
            return this;
        }

        IPostSetFromValue<T> ISetFromValue<T>.SetFromValue( string name, Action<T, string> del )
        {
            _SetFromValue( name, del );
            return this;
        }
        IPostSetFromValue<T> ISetFromValue<T>.SetFromValue( string name, Action<T, string, object> del )
        {
            _SetFromValue( name, del );
            return this;
        }

        IPostSetFromValue<T> ISetFromValue<T>.SetFromValue( string name, Action<T, Element> del )
        {
            _SetFromValue( name, del );
            return this;
        }

        IPostSetFromValue<T> ISetFromValue<T>.SetFromValue( string name, Action<T, Element, object> del )
        {
            _SetFromValue( name, del );
            return this;
        }

        IPostSetFromValue<T> ISetFromValue<T>.SetFromValue( string name, Action<T, ElementList> del )
        {
            _SetFromValue( name, del );
            return this;
        }
        IPostSetFromValue<T> ISetFromValue<T>.SetFromValue( string name, Action<T, ElementList, object> del )
        {
            _SetFromValue( name, del );
            return this;
        }

        private void _SetFromValue( string name, object customDelegate )
        {
            if (!string.IsNullOrEmpty( _previousProperty ))
            {
                _options.AddProperty( _previousProperty, _previousRename );
                _previousProperty = null;
                _previousRename = null;
            }

            // The custom value is stored with the same name as both property and rename, so no
            // FromValue rename applies to it.
            _options.AddProperty( name, name, customDelegate );
        }


        ElementDeserializer<T> ICreateDeserializer<T>.CreateDeserializer()
        {
            // Flushes a property that is still pending; without this, the last SetProperty of the
            // chain would be lost.
            if (!string.IsNullOrEmpty( _previousProperty ))
            {
                _options.AddProperty( _previousProperty, _previousRename );
                _previousProperty = null;
                _previousRename = null;
            }
            return ElementSerializerFactoryImpl.GetElementDeserializer<T>( _options );
        }


        IPostFromValue<T> IFromValue<T>.FromValue( string newName )
        {
            // Only stores the name; it takes effect when the next call commits the pending
            // property.
            _previousRename = newName;
            return this;
        }
    }
}
