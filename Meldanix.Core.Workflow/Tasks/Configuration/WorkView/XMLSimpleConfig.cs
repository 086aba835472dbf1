using System;
using System.Security;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    /// <summary>
    /// Simple name/value Configuration for OnBase Workflow Tasks
    /// </summary>
    public class XMLSimpleConfig : INotifyPropertyChanged
    {
        #region Private Fields
        private bool _verifyChecksum = false;

        /// <summary>
        /// Default XML markup to create a basic XML document for WorkView Property Columns
        /// </summary>
        public static readonly string DEFAULT_XML = "<Config version=\"1\"><Settings /></Config>";

        private Dictionary<string, string> _valueMap = new Dictionary<string, string>();
        #endregion

        #region Public Properties

        /// <summary>
        /// Verify Checksum when creating items in WorkView
        /// </summary>
        public bool VerifyChecksum
        {
            get
            {
                return _verifyChecksum;
            }
            set
            {
                if (_verifyChecksum != value)
                {
                    _verifyChecksum = value;
                    OnPropertyChanged("VerifyChecksum");
                }
            }
        }

        /// <summary>
        /// The property name doubles as the change-notification name, so listeners see the key and
        /// not a fixed property name.
        /// </summary>
        public void SetProperty(string name, string value)
        {
            _valueMap[name] = value;
            OnPropertyChanged(name);
        }

        public string GetProperty(string name)
        {
            string result = null;
            _valueMap.TryGetValue(name, out result);
            // A missing key reads as an empty string, never null, and a stored null also reads as
            // empty.
            return result ?? "";
        }

        public string this[string propname]
        {
            get
            {
                return GetProperty(propname);
            }
            set
            {
                SetProperty(propname, value);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor initializes a Simple Configuration object using <paramref name="xmlDoc"/>.
        /// </summary>
        /// <param name="xmlDoc">Xml Document containing the configuration</param>
        public XMLSimpleConfig(XmlDocument xmlDoc)
        {
            LoadXmlConfiguration(xmlDoc);
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Get an XML String containing the configuration of this Simple Configuration object.
        /// </summary>
        /// <returns>XML string containing the configuration</returns>
        public string GetXmlConfiguration()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDoc, DEFAULT_XML);
            XmlElement settingsElement = xmlDoc.SelectSingleNode("/Config/Settings") as XmlElement;

            XmlNode node = xmlDoc.CreateElement("EnableCheckSum");
            node.InnerText = _verifyChecksum ? "1" : "0";
            settingsElement.AppendChild(node);

            XmlElement propParent = xmlDoc.SelectSingleNode("/Config/Settings/Properties") as XmlElement;
            if (propParent == null)
            {
                propParent = xmlDoc.CreateElement("Properties");
                settingsElement.AppendChild(propParent);
            }

            foreach (string key in _valueMap.Keys)
            {
                // Each key becomes an element name, so a key that is not a valid XML name makes
                // CreateElement throw.
                XmlElement propertyElement = xmlDoc.CreateElement(key);
                // CDATA keeps markup characters in values as text; this throws if a value contains
                // "]]>".
                propertyElement.AppendChild(xmlDoc.CreateCDataSection(_valueMap[key]));
                propParent.AppendChild(propertyElement);
            }

            return xmlDoc.OuterXml;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fill in data members from the xml configuration <paramref name="xmlDoc"/>.
        /// </summary>
        /// <param name="xmlDoc">Xml Document containing the configuration</param>
        private void LoadXmlConfiguration(XmlDocument xmlDoc)
        {
            // Clearing first makes loading replace the current values instead of merging with
            // them.
            _valueMap.Clear();
            XmlNode node = xmlDoc.SelectSingleNode("/Config/Settings/EnableCheckSum");
            if (node != null)
            {
                _verifyChecksum = Convert.ToBoolean(Convert.ToInt64(node.InnerText));
            }

            node = xmlDoc.SelectSingleNode("/Config/Settings/Properties");
            if (node != null)
            {
                // The cast to XmlElement throws if Properties holds text or comment nodes among
                // its children.
                foreach (XmlElement childnode in node.ChildNodes)
                {
                    _valueMap[childnode.Name] = childnode.InnerText;
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged implementation

        /// <summary>
        /// Fires when any property changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Causes the PropertyChanged event to fire
        /// </summary>
        /// <param name="propertyName">The name of the property that changed</param>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Instantiate an XMLSimpleConfig from the xml configuration in the given task configuration.
        /// </summary>
        /// <param name="taskConfig">ITaskConfiguration to locate xml from</param>
        /// <returns>XMLSimpleConfig</returns>
        public static XMLSimpleConfig LoadSimpleXMLConfig(ITaskConfiguration taskConfig)
        {
            XMLSimpleConfig config = null;
            try
            {
                string xml = taskConfig.Xml;
                if (xml == null)
                {
                    // A null Xml falls back to the attribute config's default, which has the same
                    // markup as this class's DEFAULT_XML.
                    xml = XMLAttributeConfig.DEFAULT_XML;
                }
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                SecureXmlDocument.SecureLoadXml(xmlDoc, xml);
                config = new XMLSimpleConfig(xmlDoc);

                // Every change writes the whole configuration back to the task configuration at
                // once.
                config.PropertyChanged += (s, a) =>
                {
                    taskConfig.Xml = config.GetXmlConfiguration();
                };
            }
            catch (Exception)
            {
                config = null;
            }
            return config;
        }
    }
}
