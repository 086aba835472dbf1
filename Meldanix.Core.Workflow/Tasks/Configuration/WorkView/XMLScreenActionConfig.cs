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
    /// WorkView Screen Action Configuration for OnBase Workflow Tasks
    /// </summary>
    public class XMLScreenActionConfig : INotifyPropertyChanged
    {
        #region Private Fields

        private bool _verifyChecksum = false;
        public static readonly string DEFAULT_XML = "<Config version=\"1\"><Settings /></Config>";

        #region Unused Properties
        private string _serverName = string.Empty; // Not used
        private string _virtualRoot = string.Empty; // Not used
        #endregion

        private List<ScreenActionInfo> _screenActionList = new List<ScreenActionInfo>();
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
        /// List of Screen Actions configured for initiating the launch of Workview.
        /// </summary>
        public IEnumerable<ScreenActionInfo> ScreenActions
        {
            get { return _screenActionList; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor initializes a WorkView Screen Action Configuration object using <paramref name="xmlDoc"/>
        /// where <paramref name="repository"/> is used to look up the configured screen actions.
        /// </summary>
        /// <param name="xmlDoc">Xml Document containing the WorkView Screen Action configuration</param>
        /// <param name="repository">Configuration Repository holding the WorkView Screen Actions</param>
        public XMLScreenActionConfig(XmlDocument xmlDoc, Meldanix.Configuration.Repository.Repository repository)
        {
            LoadXmlConfiguration(xmlDoc, repository);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Add an WorkView Screen Action for launching WorkView.
        /// </summary>
        /// <param name="info">ScreenActionInfo to add</param>
        public void AddScreenAction(ScreenActionInfo info)
        {
            _screenActionList.Add(info);
            info.Changed += (s, a) => OnPropertyChanged("ScreenActions");
            OnPropertyChanged("ScreenActions");
        }

        /// <summary>
        /// Remove an WorkView Screen Action for launching WorkView.
        /// where <paramref name="info"/> is the ScreenActionInfo to remove
        /// </summary>
        /// <param name="info">ScreenActionInfo to remove</param>
        public void RemoveScreenAction(ScreenActionInfo info)
        {
            _screenActionList.Remove(info);
            OnPropertyChanged("ScreenActions");
        }

        /// <summary>
        /// Clears every screen action and raises a single ScreenActions change.
        /// </summary>
        public void ClearAllScreenActions()
        {
            _screenActionList.Clear();
            OnPropertyChanged("ScreenActions");
        }

        /// <summary>
        /// Get an XML String containing the configuration of this WorkView Screen Action Configuration object.
        /// </summary>
        /// <returns>XML string containing the WorkView Screen Action configuration</returns>
        public string GetXmlConfiguration()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDoc, DEFAULT_XML);
            XmlElement settingsElement = xmlDoc.SelectSingleNode("/Config/Settings") as XmlElement;

            XmlNode node = xmlDoc.CreateElement("EnableCheckSum");
            node.InnerText = _verifyChecksum ? "1" : "0";
            settingsElement.AppendChild(node);

            XmlElement propParent = xmlDoc.SelectSingleNode("/Config/Settings/ScreenActions") as XmlElement;
            if (propParent == null)
            {
                propParent = xmlDoc.CreateElement("ScreenActions");
                settingsElement.AppendChild(propParent);
            }

            foreach (ScreenActionInfo info in _screenActionList)
            {
                XmlElement propertyElement = xmlDoc.CreateElement("ScreenAction");

                // The id and name are both saved so that the name can still be shown when the
                // repository lookup fails on load.
                propertyElement.SetAttribute("id", info.ID.ToString());
                propertyElement.SetAttribute("name", info.Name);

                propParent.AppendChild(propertyElement);
            }

            return xmlDoc.OuterXml;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Fill in data members from the xml configuration <paramref name="xmlDoc"/> 
        /// using <paramref name="repository"/> to look up the configured screen actions.
        /// </summary>
        /// <param name="xmlDoc">Xml Document containing the WorkView Screen Action configuration</param>
        /// <param name="repository">Configuration Repository holding the WorkView Screen Actions</param>
        private void LoadXmlConfiguration(XmlDocument xmlDoc, Meldanix.Configuration.Repository.Repository repository)
        {
            XmlNode node = xmlDoc.SelectSingleNode("/Config/Settings/EnableCheckSum");
            if (node != null)
            {
                _verifyChecksum = Convert.ToBoolean(Convert.ToInt64(node.InnerText));
            }

            XmlNodeList actionNodeList = xmlDoc.SelectNodes("/Config/Settings/ScreenActions/ScreenAction");

            foreach (XmlElement actionNode in actionNodeList)
            {
                node = actionNode.SelectSingleNode("@id");
                // A missing id becomes an empty string, and Convert.ToInt64 throws FormatException
                // on that, as it does on any non-numeric id.
                long id = Convert.ToInt64(node != null ? node.InnerText : string.Empty);

                node = actionNode.SelectSingleNode("@name");
                string name = node != null ? node.InnerText : string.Empty;
                WVScreenAction screenAction = null;
                // The repository name replaces the stored name when the action is found; otherwise
                // the name saved in the XML is kept.
                bool found = WVScreenAction.TryFindByID(repository, new Meldanix.Common.Core.Configuration.ItemID(Meldanix.Common.Core.Repository.RepositoryItemType.WVScreenAction, id), out screenAction);
                if (found)
                {
                    name = screenAction.Name;
                }

                // An entry whose action is no longer in the repository is still kept, holding its
                // stored id and name.
                ScreenActionInfo info = new ScreenActionInfo(id, name);

                info.Changed += (s, a) => OnPropertyChanged("ScreenActions");

                _screenActionList.Add(info);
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
