/*
 * Keeps an editable set of email property mappings in step with a task configuration's XML.
 * FromConfiguration parses the PropertyMappings element out of ITaskConfiguration.Xml. The add,
 * update and remove methods then change both the mapping collection and a name set used for
 * lookups. A successful change raises its own event and then PropertyChanged. The handler wired in
 * FromConfiguration then writes all mappings back into configuration.Xml. Instances can only be
 * made through FromConfiguration, because the constructor is private.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using Meldanix.Common.Core.Email.Mapping;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.SetPropertyFromEmailMetadata
{
    public class EmailMetadataConfiguration : INotifyPropertyChanged
    {
        /// <summary>
        /// This is the empty document that serialization starts from. With no mappings, the saved
        /// XML is just this shape with an empty Settings element.
        /// </summary>
        public const string DefaultXML = "<Config version=\"1\"><Settings/></Config>";
        /// <summary>
        /// Parsing looks for the mappings element at this path. Serialization puts it back at the
        /// same place, under Settings.
        /// </summary>
        private const string PropertyMappingsXPath = "/Config/Settings/PropertyMappings";

        private PropertyMappings _propertyMappings;
        public event EventHandler<AddedEmailMetadataEventArgs> MappingAdded;
        public event EventHandler<UpdatedEmailMetadataEventArgs> MappingUpdated;
        public event EventHandler<RemovedEmailMetadataEventArgs> MappingRemoved;
        /// <summary>
        /// Holds the property names currently mapped, for quick lookups. The default string
        /// comparer is ordinal and case-sensitive, so "Subject" and "subject" count as different
        /// names.
        /// </summary>
        private HashSet<string> _propertyNames = new HashSet<string>();

        /// <summary>
        /// A null mappings result comes from null XML or from XML with no PropertyMappings element,
        /// such as DefaultXML. In that case an empty collection is used, so the other members never
        /// have to check for null.
        /// </summary>
        private EmailMetadataConfiguration(string xml)
        {
            _propertyMappings = GetMappingsFromXml(xml);
            if (_propertyMappings != null)
            {
                _propertyNames.AddRange(_propertyMappings.Select(x => x.PropertyName));
            }
            else
            {
                _propertyMappings = new PropertyMappings();
            }
        }

        /// <summary>
        /// Returns null, not an empty collection, when the XML is null or has no element at
        /// PropertyMappingsXPath. The constructor relies on that null to choose between seeding the
        /// name set and creating an empty collection.
        /// </summary>
        private PropertyMappings GetMappingsFromXml(string xml)
        {
            PropertyMappings propertyMappings = null;
            if (xml != null)
            {
                var doc = new XmlDocument();
                // With the resolver cleared, no external entities or DTDs are fetched while the
                // stored configuration is parsed.
                doc.XmlResolver = null;
                doc.SecureLoadXml(xml);
                if (doc.SelectSingleNode(PropertyMappingsXPath) is XmlElement mappingsElement)
                {
                    propertyMappings = PropertyMappings.FromXmlElement(mappingsElement);
                }
            }

            return propertyMappings;
        }

        /// <summary>
        /// Rebuilds the whole document from DefaultXML on every call, so nothing else from the
        /// previous XML is carried over.
        /// </summary>
        private string GetXmlConfiguration()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.SecureLoadXml(DefaultXML);
            XmlElement element = xmlDoc.SelectSingleNode("/Config/Settings") as XmlElement;
            // When HasItems reports no items, Settings stays empty and the output has no
            // PropertyMappings element. Reading it back then gives an empty collection.
            if (PropertyMappings.HasItems())
            {
                // The navigator writer appends the serialized mappings as children of Settings.
                // Disposing it commits the write before OuterXml is read.
                using (var writer = element.CreateNavigator().AppendChild())
                {
                    PropertyMappings.WriteXml(writer);
                }
            }
            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// The specific event fires before PropertyChanged. MappingAdded handlers therefore run
        /// before the write-back in FromConfiguration updates configuration.Xml.
        /// </summary>
        private void OnMappingAdded(EmailPropertyMapping addedMapping)
        {
            MappingAdded?.Invoke(this, new AddedEmailMetadataEventArgs(addedMapping));
            OnPropertyChanged(addedMapping.PropertyName);
        }

        private void OnMappingUpdated(string oldPropertyName, EmailPropertyMapping updatedMapping)
        {
            MappingUpdated?.Invoke(this, new UpdatedEmailMetadataEventArgs(oldPropertyName, updatedMapping));
            OnPropertyChanged(updatedMapping.PropertyName);
        }

        private void OnMappingRemoved(string removedPropertyName)
        {
            MappingRemoved?.Invoke(this, new RemovedEmailMetadataEventArgs(removedPropertyName));
            OnPropertyChanged(removedPropertyName);
        }

        /// <summary>
        /// Changes made straight to this collection raise no events. They also leave the name set
        /// and the saved XML untouched, so edits should go through the add, update and remove
        /// methods.
        /// </summary>
        public PropertyMappings PropertyMappings => _propertyMappings;

        public bool PropertyNameExists(string propertyName)
        {
            return _propertyNames.Contains(propertyName);
        }

        /// <summary>
        /// A mapping whose property name is already present is skipped silently, with no event and
        /// no XML rewrite.
        /// </summary>
        public void AddEmailMapping(EmailPropertyMapping mappingToAdd)
        {
            if (!_propertyNames.Contains(mappingToAdd.PropertyName))
            {
                _propertyNames.Add(mappingToAdd.PropertyName);
                _propertyMappings.Add(mappingToAdd);
                OnMappingAdded(mappingToAdd);
            }
        }

        /// <summary>
        /// Does nothing unless dirtyPropertyName is both in the name set and found in the
        /// collection. The old mapping is replaced, and the name set swaps the old name for the new
        /// one. For example, renaming "From" to "Sender" leaves "Sender" in the set and drops
        /// "From".
        /// </summary>
        public void UpdateEmailMapping(string dirtyPropertyName, EmailPropertyMapping updatedMapping)
        {
            if (_propertyNames.Contains(dirtyPropertyName))
            {
                var mappingToUpdate = _propertyMappings.FirstOrDefault(x => x.PropertyName == dirtyPropertyName);
                if (mappingToUpdate != null)
                {
                    _propertyMappings.Remove(mappingToUpdate);
                    _propertyNames.Remove(dirtyPropertyName);
                    _propertyMappings.Add(updatedMapping);
                    _propertyNames.Add(updatedMapping.PropertyName);
                    OnMappingUpdated(dirtyPropertyName, updatedMapping);
                }
            }
        }

        /// <summary>
        /// Only the first mapping with a matching name is removed. The name is dropped from the set
        /// whether or not another mapping shares it.
        /// </summary>
        public void RemoveEmailMapping(string propertyNameToRemove)
        {
            var mappingToRemove = _propertyMappings.Where(x => x.PropertyName == propertyNameToRemove).FirstOrDefault();
            if (mappingToRemove != null)
            {
                _propertyNames.Remove(propertyNameToRemove);
                _propertyMappings.Remove(mappingToRemove);
                OnMappingRemoved(propertyNameToRemove);
            }
        }

        /// <summary>
        /// Each instance is bound to the configuration passed in. Every later change raises
        /// PropertyChanged, which reserializes all mappings into configuration.Xml.
        /// </summary>
        public static EmailMetadataConfiguration FromConfiguration(ITaskConfiguration configuration)
        {
            var config = new EmailMetadataConfiguration(configuration.Xml);
            config.PropertyChanged += (s, e) =>
            {
                configuration.Xml = config.GetXmlConfiguration();
            };
            return config;
        }

        /// <summary>
        /// Only raised after a mapping is added, updated or removed. The event argument carries the
        /// affected property name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Event data for MappingAdded; it carries the mapping that was just added.
    /// </summary>
    public class AddedEmailMetadataEventArgs : EventArgs
    {
        private EmailPropertyMapping _addedEmailMapping;

        public AddedEmailMetadataEventArgs(EmailPropertyMapping addedEmailMapping)
        {
            _addedEmailMapping = addedEmailMapping;
        }

        public EmailPropertyMapping AddedEmailMapping => _addedEmailMapping;
    }

    /// <summary>
    /// Event data for MappingUpdated. It carries the name the mapping had before the change and the
    /// mapping as it is now.
    /// </summary>
    public class UpdatedEmailMetadataEventArgs : EventArgs
    {
        private string _dirtyPropertyName;
        private EmailPropertyMapping _updatedEmailMapping;

        public UpdatedEmailMetadataEventArgs(string dirtyProperyName, EmailPropertyMapping updatedEmailMapping)
        {
            _dirtyPropertyName = dirtyProperyName;
            _updatedEmailMapping = updatedEmailMapping;
        }

        public string DirtyPropertyName => _dirtyPropertyName;
        /// <summary>
        /// Returns the mapping after the update, including its possibly new property name.
        /// </summary>
        public EmailPropertyMapping AddedEmailMapping => _updatedEmailMapping;
    }

    /// <summary>
    /// Event data for MappingRemoved; it carries only the property name of the mapping that was
    /// removed.
    /// </summary>
    public class RemovedEmailMetadataEventArgs : EventArgs
    {
        private string _removedPropertyName;

        public RemovedEmailMetadataEventArgs(string removedPropertyName)
        {
            _removedPropertyName = removedPropertyName;
        }

        public string RemovedPropertyName => _removedPropertyName;
    }
}
