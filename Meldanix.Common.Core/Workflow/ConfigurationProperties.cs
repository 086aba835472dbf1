using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Data;
using Meldanix.Workflow;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The configuration properties of a workflow item, read from its property rows (the
    /// propertyname and propertyvalue columns of lcstateprops, lctransitionprops, tasklistprops and
    /// the like). Names are compared without regard to case.
    /// </summary>
    public class ConfigurationProperties : IConfigurationProperties
    {
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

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
                string name = ReadColumn(row, "propertyname");
                if (!String.IsNullOrEmpty(name))
                {
                    _properties[name.Trim()] = ReadColumn(row, "propertyvalue");
                }
            }
        }

        public bool ContainsProperty(string name)
        {
            return name != null && _properties.ContainsKey(name);
        }

        public long GetPropertyAsLong(string name, long defaultValue = 0)
        {
            string value;
            long result;
            if (name != null && _properties.TryGetValue(name, out value) &&
                Int64.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return defaultValue;
        }

        public string GetPropertyAsString(string name, string defaultValue = null)
        {
            string value;
            if (name != null && _properties.TryGetValue(name, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>Gets the properties whose names start with the prefix, by name.</summary>
        public IDictionary<string, object> GetAllPropertiesNamedLike(string prefix)
        {
            return _properties.Where(o => o.Key.StartsWith(prefix ?? String.Empty, StringComparison.OrdinalIgnoreCase))
                .ToDictionary(o => o.Key, o => (object)o.Value, StringComparer.OrdinalIgnoreCase);
        }

        private static string ReadColumn(DataObject row, string column)
        {
            var property = row.GetType().GetProperty(column);
            object value = property != null ? property.GetValue(row, null) : null;
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
