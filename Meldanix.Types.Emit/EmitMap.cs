/*
 * Holds property-to-element name pairs, keyed case-insensitively, which the builder factory reads
 * through Map.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Types.Emit
{
    public class EmitMap
    {
        /// <summary>
        /// A property name repeated in any letter case makes Add throw.
        /// </summary>
        public void AddMapping(string propertyName, string elementPropertyName)
        {
            _map.Add(propertyName, elementPropertyName);
        }

        private Dictionary<string, string> _map = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

        internal Dictionary<string, string> Map
        {
            get { return _map; }
        }
    }
}
