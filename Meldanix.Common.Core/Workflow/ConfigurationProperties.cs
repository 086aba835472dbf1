using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Workflow;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The configuration properties of a workflow item, read from its property rows (the
    /// propertyname, propertyvalue and propertytype columns of lcstateprops, lctransitionprops,
    /// tasklistprops, actionprops and the like). Names are compared without regard to case. An
    /// item ID is stored as its database ID, with its item type in propertytype.
    /// </summary>
    public class ConfigurationProperties : IConfigurationProperties
    {
        private readonly Dictionary<string, KeyValuePair<string, long>> _properties =
            new Dictionary<string, KeyValuePair<string, long>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Creates an empty property set.</summary>
        public ConfigurationProperties()
        {
        }

        /// <summary>Creates the property set of the rows; a later row of one name wins.</summary>
        public ConfigurationProperties(IEnumerable<DataObject> rows)
        {
            if (rows == null)
            {
                return;
            }

            foreach (DataObject row in rows)
            {
                string name = Convert.ToString(ReadColumn(row, "propertyname"), CultureInfo.InvariantCulture);
                if (!String.IsNullOrEmpty(name))
                {
                    string value = Convert.ToString(ReadColumn(row, "propertyvalue"), CultureInfo.InvariantCulture);
                    object type = ReadColumn(row, "propertytype");
                    _properties[name.Trim()] = new KeyValuePair<string, long>(value, type == null ? 0L : Convert.ToInt64(type, CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// The properties of one task, read from its property rows (propertyname, propertyvalue,
        /// propertytype).
        /// </summary>
        public static IConfigurationProperties Create(IEnumerable<DataObject> rows)
        {
            return new ConfigurationProperties(rows);
        }

        public bool Contains(string name)
        {
            return name != null && _properties.ContainsKey(name);
        }

        public long GetPropertyAsLong(string name, long defaultValue = 0)
        {
            KeyValuePair<string, long> property;
            long result;
            if (name != null && _properties.TryGetValue(name, out property) &&
                Int64.TryParse(property.Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return defaultValue;
        }

        public string GetPropertyAsString(string name, string defaultValue = null)
        {
            KeyValuePair<string, long> property;
            if (name != null && _properties.TryGetValue(name, out property))
            {
                return property.Key;
            }
            return defaultValue;
        }

        public ItemID GetPropertyAsItemID(string name, ItemID defaultValue)
        {
            KeyValuePair<string, long> property;
            long databaseID;
            if (name != null && _properties.TryGetValue(name, out property) &&
                Int64.TryParse(property.Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out databaseID))
            {
                return new ItemID((RepositoryItemType)property.Value, databaseID);
            }
            return defaultValue;
        }

        /// <summary>Gets the names of all properties.</summary>
        public IEnumerable<string> AllKeys => _properties.Keys.ToList();

        /// <summary>Gets the property's value as text, or null when it is not set.</summary>
        public object this[string name] => GetPropertyAsString(name);

        /// <summary>Sets the property to the number; a property already set keeps its type.</summary>
        public void SetProperty(string name, long value)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            KeyValuePair<string, long> property;
            long type = _properties.TryGetValue(name, out property) ? property.Value : 0L;
            _properties[name] = new KeyValuePair<string, long>(Convert.ToString(value, CultureInfo.InvariantCulture), type);
        }

        /// <summary>Gets the values of the properties whose names start with the prefix, by name.</summary>
        public IDictionary<string, object> GetAllPropertiesNamedLike(string prefix)
        {
            return _properties.Where(o => o.Key.StartsWith(prefix ?? String.Empty, StringComparison.OrdinalIgnoreCase))
                .ToDictionary(o => o.Key, o => (object)o.Value.Key, StringComparer.OrdinalIgnoreCase);
        }

        private static object ReadColumn(DataObject row, string column)
        {
            var property = row.GetType().GetProperty(column);
            return property != null ? property.GetValue(row, null) : null;
        }
    }
}
