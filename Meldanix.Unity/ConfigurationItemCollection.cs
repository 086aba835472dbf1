/*
 * Stores configuration items keyed by name, ignoring case under the invariant culture, so at most
 * one item exists per name. Lookups by name and by item both reduce to that key, and enumeration
 * and CopyTo expose only the stored items.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Unity
{
    internal class ConfigurationItemCollection
        : ICollection<ConfigurationItem>
    {
        #region Fields

        /// <summary>
        /// Example: "Timeout" and "TIMEOUT" map to the same slot. Items built with a null or empty
        /// name all share the "&lt;unknown&gt;" key.
        /// </summary>
        private readonly Dictionary<string, ConfigurationItem> _values =
            new Dictionary<string, ConfigurationItem>( StringComparer.InvariantCultureIgnoreCase );

        #endregion

        #region Properties

        public int Count => Values.Count;

        bool ICollection<ConfigurationItem>.IsReadOnly => false;

        private IDictionary<string, ConfigurationItem> Values => _values;

        #endregion

        #region Methods

        public bool Contains( string name )
        {
            string key = GenerateValuesKeyFromName( name );
            return this.Values.ContainsKey( key );
        }

        public ConfigurationItem Find( string name )
        {
            string key = GenerateValuesKeyFromName( name );
            // A missing name returns null instead of throwing. A null name is still passed on as a
            // dictionary key.
            if( !Values.TryGetValue( key, out ConfigurationItem found ) )
            {
                return null;
            }

            return found;
        }

        /// <summary>
        /// Assigning by indexer means a second item with the same name silently replaces the first,
        /// and Count is unchanged.
        /// </summary>
        public void Add( ConfigurationItem configurationItem )
        {
            string key = GenerateValuesKey( configurationItem );
            Values[key] = configurationItem;
        }

        public void Clear()
        {
            Values.Clear();
        }

        /// <summary>
        /// True if any item with the same name is stored, even a different instance with a
        /// different value.
        /// </summary>
        public bool Contains( ConfigurationItem configurationItem )
        {
            string key = GenerateValuesKey( configurationItem );
            return Values.ContainsKey( key );
        }

        public void CopyTo( ConfigurationItem[] array, int index )
        {
            Values.Values.CopyTo( array, index );
        }

        /// <summary>
        /// Removes whatever item holds this name, not necessarily the instance passed in.
        /// </summary>
        public bool Remove( ConfigurationItem configurationItem )
        {
            string key = GenerateValuesKey( configurationItem );
            return Values.Remove( key );
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ( (System.Collections.IEnumerable)Values.Values ).GetEnumerator();
        }

        public IEnumerator<ConfigurationItem> GetEnumerator()
        {
            return Values.Values.GetEnumerator();
        }

        private static string GenerateValuesKey( ConfigurationItem configurationItem )
        {
            return configurationItem.Name;
        }

        private static string GenerateValuesKeyFromName( string name )
        {
            return name;
        }

        #endregion
    }
}
