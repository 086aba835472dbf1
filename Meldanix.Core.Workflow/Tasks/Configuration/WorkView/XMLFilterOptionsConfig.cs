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
    /// WorkView Filter Options Configuration for OnBase Workflow Create Document Tasks
    /// </summary>
    public class XMLFilterOptionsConfig : INotifyPropertyChanged
    {
        #region Private Fields

        bool _verifyChecksum = false;
        private string _serverName = string.Empty; // Not used
        private string _virtualRoot = string.Empty; // Not used

        private List<ConstraintInfo> _constraintList = new List<ConstraintInfo>();
        private List<SortInfo> _sortList = new List<SortInfo>();

        /// <summary>
        /// Default XML markup to create a basic XML document for Filter Options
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
        /// List of Attributes sort options configured when executing a filter in WorkView
        /// </summary>
        public IEnumerable<SortInfo> Sorts
        {
            get { return _sortList; }
        }

        /// <summary>
        /// List of Attribute constraint options configured when executing a filter in WorkView
        /// </summary>
        public IEnumerable<ConstraintInfo> Constraints
        {
            get { return _constraintList; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor initializes a WorkView Filter Options Configuration object using <paramref name="xmlDoc"/>
        /// where <paramref name="baseClass"/> is the based class item of the view from WorkView.
        /// </summary>
        /// <param name="xmlDoc">Xml Document containing the WorkView Attribute configuration</param>
        /// <param name="baseClass">Configuration Repository Item that defines the WorkView View</param>
        public XMLFilterOptionsConfig(XmlDocument xmlDoc, WVClass baseClass)
        {
            LoadXmlConfiguration(xmlDoc, baseClass);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Add an WorkView sort option when executing a filter.
        /// </summary>
        /// <param name="info">SortInfo to add</param>
        public void AddSort(SortInfo info)
        {
            _sortList.Add(info);
            info.Changed += (s, a) => OnPropertyChanged("Sorts");
            OnPropertyChanged("Sorts");
        }

        /// <summary>
        /// Remove an WorkView sort option when executing a filter.
        /// </summary>
        /// <param name="info">SortInfo to remove</param>
        public void RemoveSort(SortInfo info)
        {
            _sortList.Remove(info);
            OnPropertyChanged("Sorts");
        }

        /// <summary>
        /// Add WorkView Attribute Constraint when executing a filter.
        /// </summary>
        /// <param name="info">ConstraintInfo to add</param>
        public void AddConstraint(ConstraintInfo info)
        {
            _constraintList.Add(info);
            info.Changed += (s, a) => OnPropertyChanged("Constraints");
            OnPropertyChanged("Constraints");
        }

        /// <summary>
        /// Remove WorkView Attribute Constraint when executing a filter.
        /// </summary>
        /// <param name="info">ConstraintInfo to remove</param>
        public void RemoveConstraint(ConstraintInfo info)
        {
            _constraintList.Remove(info);
            OnPropertyChanged("Constraints");
        }


        /// <summary>
        /// Get an XML String containing the configuration of this WorkView Filter Options Configuration object.
        /// where <paramref name="baseClass"/> is the configuration type of the WorkView view.
        /// </summary>
        /// <param name="baseClass">Configuration Repository Item that defines the WorkView View</param>
        /// <returns>XML string containing the WorkView Filter Options configuration</returns>
        public string GetXmlConfiguration(WVClass baseClass)
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(xmlDoc, DEFAULT_XML);
            XmlElement settingsElement = xmlDoc.SelectSingleNode("/Config/Settings") as XmlElement;

            XmlNode node = xmlDoc.CreateElement("EnableCheckSum");
            node.InnerText = _verifyChecksum ? "1" : "0";
            settingsElement.AppendChild(node);

            //Sorts
            XmlElement attrParent = xmlDoc.SelectSingleNode("/Config/Settings/Sorts") as XmlElement;
            if (attrParent == null)
            {
                attrParent = xmlDoc.CreateElement("Sorts");
                settingsElement.AppendChild(attrParent);
            }
            foreach (SortInfo info in _sortList)
            {
                XmlElement propertyElement = xmlDoc.CreateElement("Sort");

                // The sort type is written as its integer; the loader casts it straight back to
                // SortTypeOptions.
                propertyElement.SetAttribute("sorttype", ((long)info.SortType).ToString());
                propertyElement.SetAttribute("dataaddress", info.NumericAddress);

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
                // The connector and grouping are written only by this class; the attribute
                // config's constraints do not carry them.
                propertyElement.SetAttribute("connector", ((long)info.Connector).ToString());
                propertyElement.SetAttribute("grouping", ((long)info.Grouping).ToString());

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
                // throws FormatException.
                _verifyChecksum = Convert.ToBoolean(Convert.ToInt64(node.InnerText));
            }
            //Sorts
            XmlNodeList sortNodeList = xmlDoc.SelectNodes("/Config/Settings/Sorts/Sort");

            foreach (XmlElement sortNode in sortNodeList)
            {
                node = sortNode.SelectSingleNode("@name");
                string name = node != null ? node.InnerText : string.Empty;

                node = sortNode.SelectSingleNode("@sorttype");
                // The sort type is stored as an integer and defaults to Field when the attribute
                // is missing; an unparsable value throws.
                SortInfo.SortTypeOptions sortType = node != null ? (SortInfo.SortTypeOptions)Convert.ToInt64(node.InnerText) : SortInfo.SortTypeOptions.Field;

                node = sortNode.SelectSingleNode("@dataaddress");
                string addr = node != null ? node.InnerText : string.Empty;

                // Without a base class the sort is still kept, holding the raw name and address
                // unresolved. AttributeInfo loading drops these instead.
                if (baseClass != null)
                {
                    // The address wins over the name; each side falls back to the other's raw text
                    // when it cannot be resolved.
                    if (StringUtils.IsNotNullOrEmpty(addr))
                    {
                        name = baseClass.ToSymbolicAddress(addr);
                        if (name == null)
                            name = addr;
                    }
                    else if (StringUtils.IsNotNullOrEmpty(name))
                    {
                        addr = baseClass.ToNumericAddress(name);
                        if (addr == null)
                            addr = name;
                    }
                }

                SortInfo info = new SortInfo(name, sortType, addr);
                info.Changed += (s, a) => OnPropertyChanged("Sorts");
                _sortList.Add(info);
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

                node = constraintNode.SelectSingleNode("@connector");
                // The connector and grouping default to "0" when missing, which keeps
                // configurations saved without these attributes readable.
                string conn = node != null ? node.InnerText : "0";

                node = constraintNode.SelectSingleNode("@grouping");
                string grouping = node != null ? node.InnerText : "0";

                node = constraintNode.SelectSingleNode("Value");
                string value = node != null ? node.InnerText : string.Empty;

                // baseClass is used here without a null check, so a constraint with an address
                // needs a base class.
                if (StringUtils.IsNotNullOrEmpty(addr))
                {
                    name = baseClass.ToSymbolicAddress(addr);
                    if (name == null)
                        name = addr;
                }

                // A non-numeric operator, connector or grouping leaves the value at 0 instead of
                // failing.
                long op = 0;
                Int64.TryParse(compOp, out op);

                long connector = 0;
                Int64.TryParse(conn, out connector);

                long group = 0;
                Int64.TryParse(grouping, out group);

                ConstraintInfo constraint = new ConstraintInfo(name, setterType, value, (wvOperator)op, addr, (wvConnector)connector, (wvGrouping)group);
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
