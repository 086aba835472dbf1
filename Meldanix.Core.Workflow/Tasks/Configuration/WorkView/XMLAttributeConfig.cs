using System;
using System.Security;
using System.ComponentModel;
using System.Xml;
using System.Collections.Generic;
using Meldanix.Configuration.Repository.Items;

using Meldanix.WorkView;
using Meldanix;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    /// <summary>
    /// WorkView Attribute Configuration for OnBase Workflow Create Document Tasks
    /// </summary>
    public class XMLAttributeConfig : INotifyPropertyChanged
    {
        #region Private Fields

        private bool _verifyChecksum = false;
        private string _serverName = string.Empty; // Not used
        private string _virtualRoot = string.Empty; // Not used

        private List<AttributeInfo> _attributeList = new List<AttributeInfo>();
        private List<ConstraintInfo> _constraintList = new List<ConstraintInfo>();

        /// <summary>
        /// Default XML markup to create a basic XML document for WorkView Attribute Columns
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
        /// List of Attributes configured for creating new items using a multiple part form in WorkView
        /// </summary>
        public IEnumerable<AttributeInfo> Attributes
        {
            get { return _attributeList; }
        }

        /// <summary>
        /// List of Attribute constraints configured for the Set Column Values Task
        /// </summary>
        public IEnumerable<ConstraintInfo> Constraints
        {
            get { return _constraintList; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor initializes a WorkView Attribute Configuration object using <paramref name="xmlDoc"/>. 
        /// where <paramref name="baseClass"/> is the based class item of the view from WorkView.
        /// </summary>
        /// <param name="xmlDoc">Xml Document containing the WorkView Attribute configuration</param>
        /// <param name="baseClass">Configuration Repository Item that defines the WorkView View</param>
        public XMLAttributeConfig(XmlDocument xmlDoc, WVClass baseClass)
        {
            LoadXmlConfiguration(xmlDoc, baseClass);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add an WorkView Attribute for creating a new item using a multipart form.
        /// </summary>
        /// <param name="info">AttributeInfo to add</param>
        public void AddAttribute(AttributeInfo info)
        {
            _attributeList.Add(info);
            // The handler stays subscribed after RemoveAttribute, so a removed item that changes
            // still raises Attributes.
            info.Changed += (s, a) => OnPropertyChanged("Attributes");
            OnPropertyChanged("Attributes");
        }

        /// <summary>
        /// Remove an WorkView Attribute for creating a new item using a multipart form.
        /// where <paramref name="info"/> is the AttributeInfo to remove
        /// </summary>
        /// <param name="info">AttributeInfo to remove</param>
        public void RemoveAttribute(AttributeInfo info)
        {
            _attributeList.Remove(info);
            OnPropertyChanged("Attributes");
        }

        /// <summary>
        /// Add an WorkView Attribute constraint for the Set Column Values Task
        /// </summary>
        /// <param name="info">ConstraintInfo to add</param>
        public void AddConstraint(ConstraintInfo info)
        {
            _constraintList.Add(info);
            info.Changed += (s, a) => OnPropertyChanged("Constraints");
            OnPropertyChanged("Constraints");
        }

        /// <summary>
        /// Remove an WorkView Attribute constraint for the Set Column Values Task
        /// </summary>
        /// <param name="info">ConstraintInfo to remove</param>
        public void RemoveConstraint(ConstraintInfo info)
        {
            _constraintList.Remove(info);
            OnPropertyChanged("Constraints");
        }

        /// <summary>
        /// Get an XML String containing the configuration of this WorkView Attribute Configuration object.
        /// where <paramref name="baseClass"/> is the configuration type of the WorkView view.
        /// </summary>
        /// <param name="baseClass">Configuration Repository Item that defines the WorkView View</param>
        /// <returns>XML string containing the WorkView Attribute configuration</returns>
        public string GetXmlConfiguration(WVClass baseClass)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // Every save starts from the empty default document, so the output holds only what is
            // in memory and nothing from the XML that was loaded.
            SecureXmlDocument.SecureLoadXml(xmlDoc, DEFAULT_XML);
            XmlElement settingsElement = xmlDoc.SelectSingleNode("/Config/Settings") as XmlElement;

            XmlNode node = xmlDoc.CreateElement("EnableCheckSum");
            // The flag is written as "1" or "0" so that the loader, which parses it as an integer,
            // reads it back.
            node.InnerText = _verifyChecksum ? "1" : "0";
            settingsElement.AppendChild(node);

            //Attributes
            XmlElement attrParent = xmlDoc.SelectSingleNode("/Config/Settings/Attributes") as XmlElement;
            // The Attributes element is always written, even when the list is empty.
            if (attrParent == null)
            {
                attrParent = xmlDoc.CreateElement("Attributes");
                settingsElement.AppendChild(attrParent);
            }
            foreach (AttributeInfo info in _attributeList)
            {
                XmlElement propertyElement = xmlDoc.CreateElement("Attribute");

                // The enum is written as its integer, which the loader casts back, so the enum's
                // numeric values must stay stable.
                propertyElement.SetAttribute("sourcetype", ((long)info.SetterType).ToString());
                // Only the numeric address is saved and not the name; on load the name is resolved
                // again from this address.
                propertyElement.SetAttribute("dataaddress", info.NumericAddress);

                //Value
                node = xmlDoc.CreateElement("Value");
                node.InnerText = info.Value;
                propertyElement.AppendChild(node);

                attrParent.AppendChild(propertyElement);
            }

            //Constraints
            attrParent = xmlDoc.SelectSingleNode("/Config/Settings/Constraints") as XmlElement;
            if (attrParent == null)
            {
                attrParent = xmlDoc.CreateElement("Constraints");
                settingsElement.AppendChild(attrParent);
            }
            foreach (ConstraintInfo info in _constraintList)
            {
                XmlElement propertyElement = xmlDoc.CreateElement("Constraint");

                propertyElement.SetAttribute("operator", ((long)info.Operator).ToString());
                propertyElement.SetAttribute("sourcetype", ((long)info.SetterType).ToString());
                propertyElement.SetAttribute("dataaddress", info.NumericAddress);

                //Value
                node = xmlDoc.CreateElement("Value");
                node.InnerText = info.Value;
                propertyElement.AppendChild(node);

                attrParent.AppendChild(propertyElement);
            }

            return xmlDoc.OuterXml;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fill in data members from the xml configuration <paramref name="xmlDoc"/> 
        /// using <paramref name="baseClass"/> as the configuration object of the WorkView view.
        /// </summary>
        /// <param name="xmlDoc">Xml Document containing the WorkView Attribute configuration</param>
        /// <param name="baseClass">Configuration Repository Item that defines the WorkView View</param>
        private void LoadXmlConfiguration(XmlDocument xmlDoc, WVClass baseClass)
        {
            XmlNode node = xmlDoc.SelectSingleNode("/Config/Settings/EnableCheckSum");
            if (node != null)
            {
                // A nonzero integer reads as true and zero as false; text that is not an integer
                // throws FormatException, which is not caught here.
                _verifyChecksum = Convert.ToBoolean(Convert.ToInt64(node.InnerText));
            }

            //Attributes
            XmlNodeList attributeNodeList = xmlDoc.SelectNodes("/Config/Settings/Attributes/Attribute");

            // Each Attribute element is read from the name and dataaddress attributes, the
            // sourcetype number and the Value child text; a missing piece falls back to an empty
            // string or SetterType.Text.
            foreach (XmlElement attributeNode in attributeNodeList)
            {
                node = attributeNode.SelectSingleNode("@name");
                string name = node != null ? node.InnerText : string.Empty;

                node = attributeNode.SelectSingleNode("@sourcetype");
                SetterType setterType = node != null ? (SetterType)Convert.ToInt64(node.InnerText) : SetterType.Text;

                node = attributeNode.SelectSingleNode("@dataaddress");
                string addr = node != null ? node.InnerText : string.Empty;

                node = attributeNode.SelectSingleNode("Value");
                string value = node != null ? node.InnerText : string.Empty;

                // Without a base class nothing is added, so attributes from the XML are dropped
                // and a later save writes an empty Attributes list.
                if (baseClass != null)
                {
                    // The numeric address wins over the stored name. The name is resolved from the
                    // address, and the raw address is used as the name when it cannot be resolved.
                    if (StringUtils.IsNotNullOrEmpty(addr))
                    {
                        name = baseClass.ToSymbolicAddress(addr);
                        if (name == null)
                            name = addr;
                    }
                    else if (StringUtils.IsNotNullOrEmpty(name))
                    {
                        // This is reached only when there is no address but there is a name, so
                        // the address is resolved from the name, falling back to the name itself.
                        addr = baseClass.ToNumericAddress(name);
                        if (addr == null)
                            addr = name;
                    }

                    //Saves the Definition with the Class Id from OSI6 and the matching column name
                    //Going forward this column name will be saved in Workflow and 
                    //Used to recreate the configuration at a time when the Class is loaded
                    AttributeInfo info = new AttributeInfo(name, setterType, value, addr, baseClass.ID);
                    // Each loaded item forwards its own Changed event as an Attributes change, the
                    // same way AddAttribute does.
                    info.Changed += (s, a) => OnPropertyChanged("Attributes");

                    _attributeList.Add(info);
                }
            }

            //Constraints
            XmlNodeList constraintNodeList = xmlDoc.SelectNodes("/Config/Settings/Constraints/Constraint");

            foreach (XmlElement constraintNode in constraintNodeList)
            {
                node = constraintNode.SelectSingleNode("@name");
                string name = node != null ? node.InnerText : string.Empty;

                node = constraintNode.SelectSingleNode("@operator");
                string compOp = node != null ? node.InnerText : string.Empty;

                node = constraintNode.SelectSingleNode("@sourcetype");
                SetterType setterType = node != null ? (SetterType)Convert.ToInt64(node.InnerText) : SetterType.Text;

                node = constraintNode.SelectSingleNode("@dataaddress");
                string addr = node != null ? node.InnerText : string.Empty;

                node = constraintNode.SelectSingleNode("Value");
                string value = node != null ? node.InnerText : string.Empty;

                // Without a base class the stored name is kept and the address is not resolved.
                if (baseClass != null && StringUtils.IsNotNullOrEmpty(addr))
                {
                    name = baseClass.ToSymbolicAddress(addr);
                    if (name == null)
                        name = addr;
                }

                // A missing or non-numeric operator leaves op at 0 instead of throwing.
                long op = 0;
                Int64.TryParse(compOp, out op);

                ConstraintInfo constraint = new ConstraintInfo(name, setterType, value, (wvOperator)op, addr);
                constraint.Changed += (s, a) => OnPropertyChanged("Constraints");

                _constraintList.Add(constraint);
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
    }
}
