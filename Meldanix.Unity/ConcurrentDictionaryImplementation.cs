/*
 * Wraps a generic Dictionary so that every read and write runs under one private lock, which makes
 * each single call atomic. Keys, Values and enumeration hand back copied lists, so callers iterate
 * outside the lock. Add and the indexer only insert keys that are absent. Replacing a value takes
 * Remove then Add, and that pair is not atomic as a whole. Every keyed member rejects a null key
 * before taking the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Unity
{
    /// <summary>
    /// Provides synchronized access to a dictionary.
    /// </summary>
    internal class ConcurrentDictionaryImplementation<TKey, TValue> 
    {
        /// <summary>
        /// Backing store, read and written only while _lockObject is held.
        /// </summary>
        private readonly Dictionary<TKey, TValue> _dictionary;
        private readonly object _lockObject = new object();
        internal ConcurrentDictionaryImplementation()
        {
            this._dictionary = new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// The comparer decides key equality; with StringComparer.OrdinalIgnoreCase, for example,
        /// "A" and "a" are one key, so adding "a" after "A" is ignored.
        /// </summary>
        internal ConcurrentDictionaryImplementation(IEqualityComparer<TKey> comparer)
        {
            this._dictionary = new Dictionary<TKey, TValue>(comparer);
        }

        public TValue this[TKey key]
        {
            get
            {
                if( key == null )
                {
                    throw new ArgumentNullException( "key" );
                }
                // A missing key throws KeyNotFoundException here; use TryGetValue to probe without
                // an exception.
                lock( this._lockObject ) { return this._dictionary[key]; }
            }
            set
            {
                if( key == null ) throw new ArgumentNullException( "key" );
                // Assigning to an existing key does nothing: the first value wins, unlike
                // Dictionary's overwrite.
                lock( this._lockObject )
                {
                    if( !this._dictionary.ContainsKey( key ) )
                    {
                        this._dictionary[key] = value;
                    }
                }
            }
        }

        public ICollection<TKey> Keys
        {
            // Returns a snapshot copy taken under the lock, so later changes do not affect it.
            get { lock( this._lockObject ) { return this._dictionary.Keys.ToList(); } }
        }

        public ICollection<TValue> Values
        {
            // This takes its own lock, separate from Keys, so a write between the two calls can
            // make the two lists disagree when paired by index.
            get { lock( this._lockObject ) { return this._dictionary.Values.ToList(); } }
        }

        public void Add(TKey key, TValue value)
        {
            if( key == null )
            {
                throw new ArgumentNullException( "key" );
            }
            lock( this._lockObject )
            {
                // Duplicate keys are ignored rather than throwing as Dictionary.Add would.
                if( !this._dictionary.ContainsKey( key ) )
                {
                    this._dictionary.Add( key, value );
                }
            }
        }

        public void Clear()
        {
            lock( this._lockObject )
            {
                this._dictionary.Clear();
            }
        }

        public bool ContainsKey( TKey key )
        {
            if( key == null )
            {
                throw new ArgumentNullException( "key" );
            }

            lock( this._lockObject )
            {
                return this._dictionary.ContainsKey( key );
            }
        }

        /// <summary>
        /// Enumerates a snapshot copy taken under the lock, so later changes do not affect it.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // No enumerable interface is declared, but foreach still works through this public
            // GetEnumerator method.
            lock( this._lockObject ) { return this._dictionary.ToList().GetEnumerator(); }
        }

        public bool Remove( TKey key )
        {
            if ( key == null )
            {
                throw new ArgumentNullException( "key" );
            }

            lock( this._lockObject )
            {
                // Returns false when the key was not present.
                return this._dictionary.Remove( key );
            }
        }

        public bool TryGetValue( TKey key, out TValue value )
        {
            if( key == null )
            {
                throw new ArgumentNullException( "key" );
            }

            value = default(TValue);
            lock( this._lockObject )
            {
                // On a miss, value is default(TValue), such as 0 for int or null for reference
                // types.
                return this._dictionary.TryGetValue( key, out value );
            }
        }
    }
}
