using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Data;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Common.Enumerations;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The configuration properties of a workflow item, read from its property rows (the
    /// propertyname, propertyvalue and propertytype columns of lcstateprops, lctransitionprops,
    /// tasklistprops, actionprops and the like). Names are compared without regard to case. An
    /// item ID is stored as its database ID, with its item type in propertytype.
    /// </summary>
    public class ConfigurationProperties : IConfigurationProperties, IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, KeyValuePair<string, long>> _properties =
            new Dictionary<string, KeyValuePair<string, long>>(StringComparer.OrdinalIgnoreCase);

        // The row flags of each property (1: an item ID, 2: an array element) and the rows of an
        // array property by element location.
        private readonly Dictionary<string, long> _flags = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, SortedDictionary<long, KeyValuePair<string, long>>> _elements =
            new Dictionary<string, SortedDictionary<long, KeyValuePair<string, long>>>(StringComparer.OrdinalIgnoreCase);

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
                    var property = new KeyValuePair<string, long>(value, type == null ? 0L : Convert.ToInt64(type, CultureInfo.InvariantCulture));
                    name = name.Trim();
                    _properties[name] = property;
                    object flags = ReadColumn(row, "flags");
                    _flags[name] = flags == null ? 0L : Convert.ToInt64(flags, CultureInfo.InvariantCulture);
                    if ((_flags[name] & 2L) != 0)
                    {
                        if (!_elements.ContainsKey(name))
                        {
                            _elements[name] = new SortedDictionary<long, KeyValuePair<string, long>>();
                        }
                        object location = ReadColumn(row, "elementloc");
                        _elements[name][location == null ? 0L : Convert.ToInt64(location, CultureInfo.InvariantCulture)] = property;
                    }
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

        /// <summary>
        /// Gets the properties with their values typed by the rows' property type and flags:
        /// String, Int64, Boolean, DateTime, ItemID or arrays of them.
        /// </summary>
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (string name in _properties.Keys.ToList())
            {
                long flags;
                _flags.TryGetValue(name, out flags);
                SortedDictionary<long, KeyValuePair<string, long>> elements;
                if (_elements.TryGetValue(name, out elements))
                {
                    var values = elements.Values.Select(o => ToValue(o, flags)).ToList();
                    long type = elements.Values.First().Value;
                    object array;
                    if ((flags & 1L) != 0)
                        array = values.Cast<ItemID>().ToArray();
                    else if (type == (long)WorkflowPropertyDataType.Int64)
                        array = values.Cast<long>().ToArray();
                    else if (type == (long)WorkflowPropertyDataType.Boolean)
                        array = values.Cast<bool>().ToArray();
                    else if (type == (long)WorkflowPropertyDataType.DateTime)
                        array = values.Cast<DateTime>().ToArray();
                    else
                        array = values.Select(o => (string)o).ToArray();
                    yield return new KeyValuePair<string, object>(name, array);
                }
                else
                {
                    yield return new KeyValuePair<string, object>(name, ToValue(_properties[name], flags));
                }
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Copies the typed properties into the task configuration.</summary>
        public void SetTaskConfiguration(ITaskConfigurationInternal configuration)
        {
            foreach (KeyValuePair<string, object> property in this)
            {
                object value = property.Value;
                if (value is bool) configuration.Set(property.Key, (bool)value);
                else if (value is long) configuration.Set(property.Key, (long)value);
                else if (value is DateTime) configuration.Set(property.Key, (DateTime)value);
                else if (value is ItemID) configuration.Set(property.Key, (IItemID)value);
                else if (value is bool[]) configuration.Set(property.Key, (bool[])value);
                else if (value is long[]) configuration.Set(property.Key, (long[])value);
                else if (value is DateTime[]) configuration.Set(property.Key, (DateTime[])value);
                else if (value is ItemID[]) configuration.Set(property.Key, ((ItemID[])value).Cast<IItemID>().ToArray());
                else if (value is string[]) configuration.Set(property.Key, (string[])value);
                else configuration.Set(property.Key, (string)value);
            }
        }

        // A row's value by its type: an item ID (flag 1) holds its item type in the property type.
        private static object ToValue(KeyValuePair<string, long> property, long flags)
        {
            long number;
            bool flag;
            DateTime date;
            if ((flags & 1L) != 0 && Int64.TryParse(property.Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return new ItemID((RepositoryItemType)property.Value, number);
            if (property.Value == (long)WorkflowPropertyDataType.Int64 && Int64.TryParse(property.Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return number;
            if (property.Value == (long)WorkflowPropertyDataType.Boolean && Boolean.TryParse(property.Key, out flag))
                return flag;
            if (property.Value == (long)WorkflowPropertyDataType.DateTime &&
                DateTime.TryParseExact(property.Key, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return property.Key;
        }

        private static object ReadColumn(DataObject row, string column)
        {
            var property = row.GetType().GetProperty(column);
            return property != null ? property.GetValue(row, null) : null;
        }
    }
}
