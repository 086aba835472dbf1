using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.PlatformRuntimeServices.Extensions;
using Meldanix.StateStore.Abstractions;

namespace Meldanix.Core
{
    /// <summary>
    /// A state store object for the keyset value list. This is a specific wrapper around
    /// access any including list hash. 
    /// </summary>
    public sealed class KeysetValueListStateStoreAccess {
        private readonly IStateStore _stateStore;
        private readonly Guid _context;
        private readonly KeysetValueListHashingUtility _hashingUtility = new KeysetValueListHashingUtility();

        public KeysetValueListStateStoreAccess( IStateStore stateStore, Guid context )
        {
            _stateStore = stateStore ?? throw new ArgumentNullException( nameof( stateStore ) );
            _context = context;
        }

        /// <summary>
        /// Each call stores a new list under the next instance number: items go to
        /// context:instance:index, then the list's hash, and the count is raised last. With a count
        /// of 2, the list goes under instance 2 and the count becomes 3. Models are enumerated
        /// twice, once for the hash and once to store.
        /// </summary>
        public void AddKeysetValueList( IEnumerable<KeysetValueModel> models )
        {
            var instance = GetNumberListInstances();
            var hash = _hashingUtility.CreateHash( models );

            // list item index
            var keysetValueIndex = 0;
            foreach(var model in models) {
                _stateStore.SetValue( $"{_context}:{instance}:{keysetValueIndex++}", model );
            }

            _stateStore.SetString( $"{_context}:{instance}:hash", hash );
            _stateStore.SetInt( $"{_context}:count", instance + 1 );
        }

        public int GetNumberListInstances() {
            // A missing count is taken as the store's default int, assumed to be zero.
            return _stateStore.GetInt( $"{_context}:count" );
        }

        /// <summary>
        /// Gets the hash associated with the list instance, may be empty or null
        /// </summary>
        /// <param name="listIndex">The list index</param>
        /// <returns>The hash</returns>
        public string GetHash( int listIndex ) {
            return _stateStore.GetString( $"{_context}:{listIndex}:hash" );
        }

        /// <summary>
        /// Gets the hash associated with the latest list instance, may be empty or null
        /// </summary>
        /// <returns>The hash</returns>
        public string GetLatestHash() {
            // With no lists stored this looks up instance -1.
            var count = GetNumberListInstances() - 1;
            return _stateStore.GetString( $"{_context}:{count}:hash" );
        }

        /// <summary>
        /// Gets a particular keyset value from a list instance
        /// </summary>
        /// <param name="listInstance">The list instance</param>
        /// <param name="index">The keyset value position or index inside that list</param>
        /// <returns>The keyset value model</returns>
        public KeysetValueModel GetModel( int listInstance, int index ) {
            var key = $"{_context}:{listInstance}:{index}";
            var model = _stateStore.GetValue<KeysetValueModel>( key );
            if( model == null ) {
                throw new InvalidOperationException( $"Unable to retrieve model with list instance and index" );
            }

            return model;
        }
    }
}
