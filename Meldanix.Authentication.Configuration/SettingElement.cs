using System;
using System.Configuration;
using System.Collections.Generic;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// Captures every attribute other than name into an ordinal, case-sensitive dictionary, so
    /// arbitrary settings can be declared in XML.
    /// </summary>
    public class SettingElement : ConfigurationElement
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public SettingElement()
            : base()
        {
            // The dictionary is created in the constructor because the configuration system calls
            // OnDeserializeUnrecognizedAttribute during load, before any other hook.
            this.attributes = new Dictionary<string, string>(StringComparer.Ordinal);
        }

        /// <summary>
        /// The name of the element.
        /// </summary>
        private const string name = "name";
        [ConfigurationProperty(name, IsKey = true, IsRequired = true)]
        public string Name
        {
            get
            {
                return (string)base[SettingElement.name];
            }
            set
            {
                base[SettingElement.name] = value;
            }
        }

        /// <summary>
        /// A collection of attributes (not including the name) for the element.
        /// </summary>
        private IDictionary<string, string> attributes { get; set; }

        /// <summary>
        /// Gets or sets the specified attribute value.
        /// </summary>
        /// <param name="attribute">The specified attribute.</param>
        /// <returns>
        /// The specified attribute value. Or null if the attribute wasn't set.
        /// </returns>
        public string this[string attribute]
        {
            get 
            { 
                string retVal = null;
                // A missing attribute returns null rather than throwing.
                this.attributes.TryGetValue(attribute, out retVal);
                return retVal;
            }
            set 
            {
                // Assigning through the indexer adds or overwrites the value. Values set here are
                // held only in memory, because these attributes are not declared configuration
                // properties.
                this.attributes[attribute] = value;
            }
        }

        protected override bool OnDeserializeUnrecognizedAttribute(string attrName, string value)
        {
            // A repeated attribute name throws from Dictionary.Add. Returning true stops the
            // configuration system from rejecting unknown attributes.
            this.attributes.Add(attrName, value);
            return true;
        }
    }

    /// <summary>
    /// A collection of setting elements.
    /// </summary>
    public class SettingElementCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Creates a setting element, called by the infustructure when needed.
        /// </summary>
        protected override ConfigurationElement CreateNewElement()
        {
            return new SettingElement();
        }

        /// <summary>
        /// Gets the element key for the element.
        /// </summary>
        protected override Object GetElementKey(ConfigurationElement element)
        {
            // The name is the key, so names must be unique within the collection.
            return ((SettingElement)element).Name;
        }

        /// <summary>
        /// Returns the setting element for the given name.
        /// </summary>
        /// <param name="name">Name of the element you are looking for.</param>
        /// <returns>The setting element, or null if it doesn't exist.</returns>
        public SettingElement this[string name]
        {
            get
            {
                return this.BaseGet(name) as SettingElement;
            }
        }

        /// <summary>
        /// Adds a setting element to the collection.
        /// </summary>
        /// <param name="name">The name of the new element.</param>
        /// <returns>True if the element was added, otherwise false.</returns>
        public bool Add(string name)
        {
            // An existing name leaves the element unchanged and returns false.
            if (this.BaseGet(name) == null)
            {
                this.BaseAdd(new SettingElement() { Name = name });
                return true;
            }
            return false;
        }
    }
}
