using System;
using System.Security;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;
using Meldanix.Configuration.Repository.Items;
using System.Collections;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    /// <summary>
    /// WorkView Property Configuration for OnBase Workflow Create Document Tasks
    /// </summary>
    public class XMLPropertyConfig : INotifyPropertyChanged
    {
        #region Private Fields

        private bool _verifyChecksum = false;
        private string _serverName = string.Empty; // Not used
        private string _virtualRoot = string.Empty; // Not used

        private List<PropertyInfo> _propertyList = new List<PropertyInfo>();

        /// <summary>
        /// Default XML markup to create a basic XML document for WorkView Property Columns
        /// </summary>
        public static readonly string DEFAULT_XML = "<Config version=\"1\"><Settings /></Config>";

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
        /// List of Properties configured for creating new items using a multiple part form in WorkView
        /// </summary>
        public IEnumerable<PropertyInfo> Properties
        {
            get { return _propertyList; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor initializes a WorkView Property Configuration object using <paramref name="xmlDoc"/>.
        /// </summary>
        /// <param name="xmlDoc">Xml Document containing the WorkView Property configuration</param>
        public XMLPropertyConfig(XmlDocument xmlDoc)
        {
            LoadXmlConfiguration(xmlDoc);
        }

        /// <summary>
        /// Default Constructor initializes a WorkView Property Configuration object with the default value.
        /// </summary>
        public XMLPropertyConfig()
        {
            // An object built without XML loads the empty default, so VerifyChecksum is false and
            // the Properties list is empty.
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDoc, DEFAULT_XML);
            LoadXmlConfiguration(xmlDoc);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Remove a single property from the property list.
        /// </summary>
        /// <param name="info">PropertyInfo to remove</param>
        /// <returns>bool indicating success of the removal</returns>
        public bool RemoveProperty(PropertyInfo info)
        {
            // Unlike RemoveAttribute, this raises no Properties change, so listeners are not told
            // about the removal.
            return _propertyList.Remove(info);
        }

        /// <summary>
        /// Add an WorkView Property for creating a new item using a multipart form.
        /// </summary>
        /// <param name="info">PropertyInfo to add</param>
        public void AddProperty(PropertyInfo info)
        {
            _propertyList.Add(info);
            info.Changed += (s, a) => OnPropertyChanged("Properties");
            OnPropertyChanged("Properties");
        }

        /// <summary>
        /// Remove an WorkView Property for creating a new item using a multipart form.
        /// where <paramref name="info"/> is the PropertyInfo to remove
        /// </summary>
        /// <param name="info">PropertyInfo to remove</param>
        public void RemoveAttribute(PropertyInfo info)
        {
            _propertyList.Remove(info);
            OnPropertyChanged("Properties");
        }

        /// <summary>
        /// Get an XML String containing the configuration of this WorkView Property Configuration object.
        /// </summary>
        /// <returns>XML string containing the WorkView Property configuration</returns>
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

            foreach (PropertyInfo info in _propertyList)
            {
                XmlElement propertyElement = xmlDoc.CreateElement("Property");

                propertyElement.SetAttribute("name", info.PropertyName);
                propertyElement.SetAttribute("sourcetype", ((long)info.SetterType).ToString());
                propertyElement.SetAttribute("dataaddress", info.DataAddress);
                // Previous and both database ids are written with ToString, so PropertyInfo's XML
                // constructor has to parse these same forms.
                propertyElement.SetAttribute("previous", info.Previous.ToString());
                propertyElement.SetAttribute("applicationid", info.ApplicationID.DatabaseID.ToString());
                propertyElement.SetAttribute("classid", info.ClassID.DatabaseID.ToString());

                node = xmlDoc.CreateElement("template");
                // Template and calculation are wrapped in CDATA so that markup characters in them
                // survive as text.
                XmlCDataSection section = xmlDoc.CreateCDataSection(info.Template);
                XmlDocumentFragment frag = xmlDoc.CreateDocumentFragment();
                frag.InnerXml = section.OuterXml;
                node.AppendChild(frag);
                propertyElement.AppendChild(node);

                node = xmlDoc.CreateElement("calculation");
                section = xmlDoc.CreateCDataSection(info.Calculation);
                frag = xmlDoc.CreateDocumentFragment();
                frag.InnerXml = section.OuterXml;
                node.AppendChild(frag);
                propertyElement.AppendChild(node);

                // This attribute is set after the child elements were added; attribute order does
                // not affect the output's child order.
                propertyElement.SetAttribute("constant", info.ConstantValue);

                propParent.AppendChild(propertyElement);
            }

            return xmlDoc.OuterXml;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fill in data members from the xml configuration <paramref name="xmlDoc"/>.
        /// </summary>
        /// <param name="xmlDoc">Xml Document containing the WorkView Property configuration</param>
        private void LoadXmlConfiguration(XmlDocument xmlDoc)
        {
            XmlNode node = xmlDoc.SelectSingleNode("/Config/Settings/EnableCheckSum");
            if (node != null)
            {
                // Nonzero means true; text that is not an integer throws FormatException.
                _verifyChecksum = Convert.ToBoolean(Convert.ToInt64(node.InnerText));
            }

            //Create the enabled columns associated set to the configurable state
            XmlNodeList attributeNodeList = xmlDoc.SelectNodes("/Config/Settings/Properties/Property");

            foreach (XmlElement attributeNode in attributeNodeList)
            {
                // PropertyInfo reads its own fields from the element, so element and attribute
                // names must match what GetXmlConfiguration writes.
                PropertyInfo info = new PropertyInfo(attributeNode);

                info.Changed += (s, a) => OnPropertyChanged("Properties");

                _propertyList.Add(info);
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
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
