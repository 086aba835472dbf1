/*
 * Wraps a string-keyed dictionary of MappingInfo entries that can be addressed three ways: by an
 * agenda-item column enum, by a long field type, or by a raw string key. The enum and long
 * overloads turn their argument into the decimal text of its number, so a column with value 5,
 * field type 5 and key "5" all reach the same entry. Adding an existing key throws, as
 * Dictionary.Add does, while removing an absent key does nothing. Lookup by form field type scans
 * the values linearly. MappingContainer, further down, only holds a list and a dictionary of
 * MappingInfo, both created empty.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem.Models
{
    public class MappingCollection
    {
        /// <summary>
        /// The single store that every overload reads and writes.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, MappingInfo> _mappings;

        public MappingCollection()
        {
            _mappings = new System.Collections.Generic.Dictionary<string, MappingInfo>();
        }

        /// <summary>
        /// Builds its own dictionary and lets ConfigurationService.CopyMappings fill it, so the
        /// passed dictionary does not become this collection's store.
        /// </summary>
        public MappingCollection(System.Collections.Generic.Dictionary<string, MappingInfo> initialMappingList)
        {
            _mappings = new System.Collections.Generic.Dictionary<string, MappingInfo>();
            ConfigurationService.CopyMappings(initialMappingList, _mappings);
        }

        /// <summary>
        /// Returns the live internal dictionary, so callers that change it change this collection
        /// directly.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, MappingInfo> Mappings { get { return _mappings; } }

        public bool HasMapping(MappingInfo.enumAgendaItemCol agendaItemCol)
        {
            // Casting to long and calling ToString gives the number's decimal text, the same key
            // form the long overloads use.
            return _mappings.ContainsKey(((long)agendaItemCol).ToString());
        }

        public bool HasMapping(long fieldType)
        {
            return _mappings.ContainsKey(fieldType.ToString());
        }

        public bool HasMapping(string unityFieldKey)
        {
            return _mappings.ContainsKey(unityFieldKey);
        }

        public bool TryGetMapping(MappingInfo.enumAgendaItemCol agendaItemCol, out MappingInfo mappingInfo)
        {
            // Convert.ToInt64 gives the same number as the long cast in the other overloads, so
            // this builds the same key text.
            return _mappings.TryGetValue(System.Convert.ToInt64(agendaItemCol).ToString(), out mappingInfo);
        }

        public bool TryGetMapping(long fieldType, out MappingInfo mappingInfo)
        {
            return _mappings.TryGetValue(fieldType.ToString(), out mappingInfo);
        }

        public bool TryGetMapping(string unityFieldKey, out MappingInfo mappingInfo)
        {
            return _mappings.TryGetValue(unityFieldKey, out mappingInfo);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the key already exists, so callers must
        /// check with HasMapping or remove the entry first.
        /// </summary>
        public void AddMapping(MappingInfo.enumAgendaItemCol key, MappingInfo mappingInfo)
        {
            _mappings.Add(((long)key).ToString(), mappingInfo);
        }

        public void AddMapping(long fieldType, MappingInfo mappingInfo)
        {
            _mappings.Add(fieldType.ToString(), mappingInfo);
        }

        public void AddMapping(string unityFieldKey, MappingInfo mappingInfo)
        {
            // Stores the string key as given; a null key makes Dictionary.Add throw.
            _mappings.Add(unityFieldKey, mappingInfo);
        }

        public void RemoveMapping(string unityFieldKey)
        {
            // Dictionary.Remove returns false and changes nothing when the key is absent.
            _mappings.Remove(unityFieldKey);
        }

        public void RemoveMapping(MappingInfo.enumAgendaItemCol agendaItemCol)
        {
            _mappings.Remove(((long)agendaItemCol).ToString());
        }

        public void RemoveMapping(long fieldType)
        {
            _mappings.Remove(fieldType.ToString());
        }

        /// <summary>
        /// Returns the first value whose FieldSourceParameter equals the given type, or null when
        /// none matches; if several match, which one is returned depends on the dictionary's
        /// enumeration order.
        /// </summary>
        public MappingInfo FindByUnityAgendaItemFormFieldType(Meldanix.Common.Core.AgendaMinutes.UnityForms.AgendaItemFormFieldType agendaItemType)
        {
            MappingInfo found = null;
            foreach (var entry in _mappings)
            {
                if (entry.Value.FieldSourceParameter == agendaItemType)
                {
                    found = entry.Value;
                    break;
                }
            }
            return found;
        }
    }
}

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.CreateOrUpdateAgendaItem.Models
{
    /// <summary>
    /// Holds a MappingInfo list and a dictionary side by side; nothing in this class keeps the two
    /// in step.
    /// </summary>
    public class MappingContainer
    {
        public System.Collections.Generic.List<MappingInfo> MappingList { get; set; }
        public System.Collections.Generic.Dictionary<string, MappingInfo> Mappings { get; set; }

        /// <summary>
        /// Both collections start empty, so neither property is null until a caller sets it to
        /// null.
        /// </summary>
        public MappingContainer()
        {
            MappingList = new System.Collections.Generic.List<MappingInfo>();
            Mappings = new System.Collections.Generic.Dictionary<string, MappingInfo>();
        }
    }
}
