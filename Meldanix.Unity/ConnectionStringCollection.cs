/*
 * Stores connection strings keyed by name, ignoring case under the invariant culture, so each name
 * maps to a single entry. Find, Add, Contains and Remove all reduce their argument to that key,
 * while enumeration and CopyTo expose only the stored values.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Unity
{
    internal class ConnectionStringCollection
        : ICollection<ConnectionString>
    {
        #region Fields

        /// <summary>
        /// Example: "Main" and "MAIN" refer to the same entry. Strings built without a name all
        /// share the "&lt;unknown&gt;" key.
        /// </summary>
        private readonly Dictionary<string, ConnectionString> _values =
            new Dictionary<string, ConnectionString>( StringComparer.InvariantCultureIgnoreCase );

        #endregion

        #region Properties

        public int Count => Values.Count;

        bool ICollection<ConnectionString>.IsReadOnly => false;

        private IDictionary<string, ConnectionString> Values => _values;

        #endregion

        #region Methods

        public ConnectionString Find( string name )
        {
            string key = GenerateValuesKeyFromName( name );
            // A missing name yields null, which callers can use to fall back to another
            // collection.
            if( !Values.TryGetValue( key, out ConnectionString found ) )
            {
                return null;
            }

            return found;
        }

        /// <summary>
        /// A later string with an existing name overwrites the earlier one, whatever its type or
        /// value.
        /// </summary>
        public void Add( ConnectionString connectionString )
        {
            string key = GenerateValuesKey( connectionString );
            Values[key] = connectionString;
        }

        public void Clear()
        {
            Values.Clear();
        }

        /// <summary>
        /// A match depends only on the name, so a different instance with a different value still
        /// counts as contained.
        /// </summary>
        public bool Contains( ConnectionString connectionString )
        {
            string key = GenerateValuesKey( connectionString );
            return Values.ContainsKey( key );
        }

        public void CopyTo( ConnectionString[] array, int index )
        {
            Values.Values.CopyTo( array, index );
        }

        /// <summary>
        /// Removes whichever string holds this name, and returns false if none does.
        /// </summary>
        public bool Remove( ConnectionString connectionString )
        {
            string key = GenerateValuesKey( connectionString );
            return Values.Remove( key );
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ( (System.Collections.IEnumerable)Values.Values ).GetEnumerator();
        }

        public IEnumerator<ConnectionString> GetEnumerator()
        {
            return Values.Values.GetEnumerator();
        }

        private static string GenerateValuesKey( ConnectionString connectionString )
        {
            return connectionString.Name;
        }

        private static string GenerateValuesKeyFromName( string name )
        {
            return name;
        }

        #endregion
    }
}
