/*
 * Holds the editable settings of the chart-pop action and converts them to and from the task's
 * XML. The settings are the protocol, a checksum flag, the server name, the virtual root and a
 * list of parameters. The constructor reads an existing document into the backing fields, and
 * GetXmlConfiguration rebuilds XML starting from ConfigurationService.DEFAULT_XML. Property
 * setters and parameter edits raise PropertyChanged so bound views can refresh; every
 * parameter-level change surfaces under the single name "Parameters".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    public class Config : INotifyPropertyChanged
    {
        public Config(XmlDocument xmlDoc)
        {
            // Loading writes the fields directly, so no PropertyChanged is raised while the object
            // is built.
            this.LoadXmlConfiguration(xmlDoc);
        }

        #region Properties
        public ProtocolType Protocol
        {
            get { return _protocolType; }
            // Assigning the current value raises nothing; only a real change notifies. The other
            // setters below follow the same pattern.
            set
            {
                if (_protocolType != value)
                {
                    _protocolType = value;
                    OnPropertyChanged("Protocol");
                }
            }
        }
        private ProtocolType _protocolType;

        public bool VerifyChecksum
        {
            get { return _verifyChecksum; }
            set
            {
                if (_verifyChecksum != value)
                {
                    _verifyChecksum = value;
                    OnPropertyChanged("VerifyChecksum");
                }
            }
        }
        private bool _verifyChecksum;

        public String ServerName
        {
            get { return _serverName; }
            set
            {
                if (_serverName != value)
                {
                    _serverName = value;
                    OnPropertyChanged("ServerName");
                }
            }
        }
        private String _serverName = String.Empty;

        public String VirtualRoot
        {
            get { return _virtualRoot; }
            set
            {
                if (_virtualRoot != value)
                {
                    _virtualRoot = value;
                    OnPropertyChanged("VirtualRoot");
                }
            }
        }
        private String _virtualRoot = String.Empty;

        public IEnumerable<ParameterInfo> Parameters
        {
            get { return _parameterList; }
        }
        /// <summary>
        /// The public view through Parameters is IEnumerable. AddParameter and RemoveParameter are
        /// the mutators, and both also raise the "Parameters" notification.
        /// </summary>
        private List<ParameterInfo> _parameterList = new List<ParameterInfo>();

        public void AddParameter(ParameterInfo info)
        {
            _parameterList.Add(info);
            // Forwards later edits made through ParameterInfo.Update as a "Parameters" change on
            // this object.
            info.Changed += (s, a) => this.OnPropertyChanged("Parameters");
            this.OnPropertyChanged("Parameters");
        }

        public void RemoveParameter(ParameterInfo info)
        {
            // Notifies even when info was not in the list, because the Remove result is not
            // checked.
            _parameterList.Remove(info);
            this.OnPropertyChanged("Parameters");
        }
        #endregion

        #region Xml Configuration
        public String GetXmlConfiguration()
        {
            // Starts from DEFAULT_XML, whose Settings element is empty. Every setting below is
            // therefore appended fresh, and nothing from an earlier document carries over.
            XmlDocument xDoc = new XmlDocument() { XmlResolver = null };
            Meldanix.SecureXmlDocument.SecureLoadXml(xDoc, ConfigurationService.DEFAULT_XML);
            XmlElement settingsElement = xDoc.SelectSingleNode("/Config/Settings") as XmlElement;

            // Add Protocol
            XmlNode protocolNode = xDoc.CreateElement("Protocol");
            // Protocol is stored as its integer value, which LoadXmlConfiguration reads back with
            // Convert.ToInt64 and a cast.
            protocolNode.InnerText = ((int)_protocolType).ToString();
            settingsElement.AppendChild(protocolNode);

            // Add VerifyChecksum
            protocolNode = xDoc.CreateElement("EnableCheckSum");
            // Stored as "1" or "0". On load, any nonzero number becomes true.
            protocolNode.InnerText = this._verifyChecksum ? "1" : "0";
            settingsElement.AppendChild(protocolNode);

            // Add Server
            protocolNode = xDoc.CreateElement("ServerName");
            protocolNode.InnerText = this._serverName;
            settingsElement.AppendChild(protocolNode);

            // Add Virtual Root
            protocolNode = xDoc.CreateElement("VirtualRoot");
            protocolNode.InnerText = this._virtualRoot;
            settingsElement.AppendChild(protocolNode);

            // Add Parameters to XML
            XmlElement paraElement = xDoc.SelectSingleNode("/Config/Settings/Parameters") as XmlElement;
            // With the empty template this lookup finds nothing, so a Parameters element is
            // created and appended to Settings.
            if (paraElement == null)
            {
                paraElement = xDoc.CreateElement("Parameters");
                settingsElement.AppendChild(paraElement);
            }

            foreach (ParameterInfo info in _parameterList)
            {
                XmlElement element = xDoc.CreateElement("Parameter");
                element.SetAttribute("name", info.Name);
                // The mapping type is written as its integer. DependencyService and
                // ImportExportXmlService filter on this integer through their datatype predicates.
                element.SetAttribute("datatype", ((int)info.MappingType).ToString());

                protocolNode = xDoc.CreateElement("Value");
                protocolNode.InnerText = info.Value;

                element.AppendChild(protocolNode);
                paraElement.AppendChild(element);
            }

            return xDoc.OuterXml;
        }
        #endregion

        #region Private Methods
        #region Xml
        /// <summary>
        /// Each setting is optional: a missing node leaves the field at its initializer, such as an
        /// empty string for the texts or false for the flag. Numeric nodes go through
        /// Convert.ToInt64, so non-numeric text throws FormatException out of the constructor.
        /// </summary>
        private void LoadXmlConfiguration(XmlDocument xmlDoc)
        {
            XmlNode node = xmlDoc.SelectSingleNode("/Config/Settings/Protocol");
            if (node != null)
            {
                this._protocolType = (ProtocolType)Convert.ToInt64(node.InnerText);
            }

            node = xmlDoc.SelectSingleNode("/Config/Settings/EnableCheckSum");
            if (node != null)
            {
                // Example: "1" parses to 1 and converts to true, "0" gives false, and "2" also
                // gives true.
                this._verifyChecksum = Convert.ToBoolean(Convert.ToInt64(node.InnerText));
            }

            node = xmlDoc.SelectSingleNode("/Config/Settings/ServerName");
            if (node != null)
            {
                this._serverName = node.InnerText;
            }

            node = xmlDoc.SelectSingleNode("/Config/Settings/VirtualRoot");
            if (node != null)
            {
                this._virtualRoot = node.InnerText;
            }

            XmlNodeList paramList = xmlDoc.SelectNodes("/Config/Settings/Parameters/Parameter");
            foreach (XmlElement param in paramList)
            {
                node = param.SelectSingleNode("@name");
                // A parameter without a name attribute, datatype attribute or Value child is still
                // added. An empty string or MappingType 0 takes the missing part's place.
                String name = (node != null) ? node.InnerText : String.Empty;

                node = param.SelectSingleNode("@datatype");
                MappingType datatype = (MappingType)((node != null) ? Convert.ToInt64(node.InnerText) : 0);

                node = param.SelectSingleNode("Value");
                String value = (node != null) ? node.InnerText : String.Empty;

                {
                    ParameterInfo info = new ParameterInfo(name, datatype, value);
                    // Same forwarding as in AddParameter, so loaded parameters also report their
                    // edits.
                    info.Changed += (s, a) => this.OnPropertyChanged("Parameters");
                    this._parameterList.Add(info);
                }
            }
        }

        #endregion
        #endregion

        #region INotifyPropertyChanged
        // Basic implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propertyName)
        {
            // Raised only when a handler is attached; the null check avoids an exception when
            // there are no subscribers.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
