/*
 * Holds the settings of a filter-options task: application and class IDs, a comparison operator,
 * two flags, a setter type, and lists of constraint and sort parameters. Constraints and sorts are
 * kept only in the task XML under /Config/Settings. The other settings travel as separate named
 * values on the reader and writer. ReadOverride rebuilds both lists from the reader's XML and
 * copies in whichever named values are present. WriteOverride writes XML built by parametersToXML
 * plus the named values, so each method must match the other's XML layout and value names.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Xml;
using Meldanix.WorkView;
using Meldanix.Common;
using static Meldanix.Core.Workflow.Tasks.Configuration.WorkView.SortInfo;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetFilterOptions
{
    public class Configuration : TaskConfigurationBase
    {
        private long _applicationID;
        private long _classID;
        private string _comparisonOperator;
        private bool _constrainToCurrentObject;
        private bool _executeAgainstResult;
        private SetterType _setter;

        /// <summary>
        /// Both lists are null until ReadOverride or a setter assigns them; parametersToXML accepts
        /// null and writes empty Sorts and Constraints elements.
        /// </summary>
        private List<ConstraintParameters> _constraintParameters;
        private List<SortParameters> _sortParameters;

        public Configuration()
        {
            
        }

        public long ApplicationID
        {
            get
            {
                return _applicationID;
            }
            set
            {
                SetField(ref _applicationID, value);
            }
        }
        public long ClassID
        {
            get
            {
                return _classID;
            }
            set
            {
                SetField(ref _classID, value);
            }
        }
        public string ComparisonOperator
        {
            get
            {
                return _comparisonOperator;
            }
            set
            {
                SetField(ref _comparisonOperator, value);
            }
        }
        public bool ConstrainToCurrentObject
        {
            get
            {
                return _constrainToCurrentObject;
            }
            set
            {
                SetField(ref _constrainToCurrentObject, value);
            }
        }
        public bool ExecuteAgainstResults
        {
            get
            {
                return _executeAgainstResult;
            }
            set
            {
                SetField(ref _executeAgainstResult, value);
            }
        }
        public SetterType Setter
        {
            get
            {
                return _setter;
            }
            set
            {
                SetField(ref _setter, value);
            }
        }
        public List<ConstraintParameters> ConstraintParameters
        {
            get
            {
                return _constraintParameters;
            }
            set
            {
                SetField(ref _constraintParameters, value);
            }
        }
        public List<SortParameters> SortParameters
        {
            get
            {   
                return _sortParameters;
            }
            set
            {
                SetField(ref _sortParameters, value);
            }
        }

        /// <summary>
        /// The reader must not be null. Blank XML is replaced by the default attribute XML before
        /// parsing, so the lists then come from that default. A named value that is absent leaves
        /// its property unchanged rather than resetting it.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            string xml = reader.GetXml();
            if (string.IsNullOrWhiteSpace(xml))
            {
                xml = XMLAttributeConfig.DEFAULT_XML;
            }

            XmlDocument xmldoc = new XmlDocument();

            xmldoc.XmlResolver = null;
            xmldoc.SecureLoadXml(xml);

            // Both lists are replaced as a whole, so entries from an earlier read are dropped.
            ConstraintParameters = xmlToConstraintParameterList(xmldoc);
            SortParameters = xmlToSortParameterList(xmldoc);

            IItemID appID;
            // Only the numeric ID is kept; WriteOverride supplies the ID type again as
            // WVApplication, and as WVClass for ClassID.
            if (reader.TryGetValue("ApplicationID", out appID))
            {
                ApplicationID = appID.ID;
            }

            IItemID classID;
            if (reader.TryGetValue("ClassID", out classID))
            {
                ClassID = classID.ID;
            }

            string compOp;
            if (reader.TryGetValue("ComparisonOperator", out compOp))
            {
                ComparisonOperator = compOp;
            }

            bool constrainToCurrentObj;
            if (reader.TryGetValue("ConstrainToCurrentObject", out constrainToCurrentObj))
            {
                ConstrainToCurrentObject = constrainToCurrentObj;
            }

            bool executeAgainstResult;
            if (reader.TryGetValue("ExecuteAgainstResults", out executeAgainstResult))
            {
                ExecuteAgainstResults = executeAgainstResult;
            }

            long setter;
            // Stored as a long by WriteOverride and narrowed to int before the enum cast. An
            // integer that names no SetterType member is still accepted by the cast.
            if (reader.TryGetValue("Setter", out setter))
            {
                Setter = (SetterType)((int)setter);
            }
        }

        /// <summary>
        /// The writer must not be null. ApplicationID and ClassID are written only when nonzero, so
        /// a zero ID is absent on the next read and leaves that property at its current value. The
        /// two flags and Setter are always written.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            writer.SetXml(parametersToXML(SortParameters, ConstraintParameters));

            if (ApplicationID != 0)
            {
                writer.Set("ApplicationID", IDType.WVApplication, ApplicationID);
            }
            if (ClassID != 0)
            {
                writer.Set("ClassID", IDType.WVClass, ClassID);
            }
            WVUtility.SetIfNotNullOrWhiteSpace(writer, "ComparisonOperator", ComparisonOperator);
            writer.Set("ConstrainToCurrentObject", ConstrainToCurrentObject);
            writer.Set("ExecuteAgainstResults", ExecuteAgainstResults);
            writer.Set("Setter", (long)Setter);
        }


        /// <summary>
        /// Reads every Constraint under /Config/Settings/Constraints in document order. Operator,
        /// source type, connector and grouping come from attributes, while the value comes from a
        /// child Value element. Enum.TryParse accepts the numeric strings parametersToXML writes,
        /// so operator="3" yields the wvOperator whose value is 3. If an attribute is missing, the
        /// field keeps its default. If parsing fails, the field becomes default(T), because
        /// TryParse resets its out argument.
        /// </summary>
        private static List<ConstraintParameters> xmlToConstraintParameterList(XmlDocument xmlDocument)
        {
            var retList = new List<ConstraintParameters>();

            foreach (XmlNode node in xmlDocument.SelectNodes("/Config/Settings/Constraints/Constraint"))
            {

                wvOperator op = default(wvOperator);
                SetterType sourceType = default(SetterType);
                string dataAddress = string.Empty;
                wvConnector connector = default(wvConnector);
                wvGrouping grouping = default(wvGrouping);
                string constraintValue = string.Empty;


                XmlNode attributeNode = node.SelectSingleNode("@operator");
                if (attributeNode != null)
                {
                    System.Enum.TryParse<wvOperator>(attributeNode.InnerText, out op);
                }

                attributeNode = node.SelectSingleNode("@sourcetype");
                if (attributeNode != null)
                {
                    System.Enum.TryParse<SetterType>(attributeNode.InnerText, out sourceType);
                }
                attributeNode = node.SelectSingleNode("@dataaddress");
                if (attributeNode != null)
                {
                    dataAddress = attributeNode.InnerText;
                }
                attributeNode = node.SelectSingleNode("@connector");
                if (attributeNode != null)
                {
                    System.Enum.TryParse<wvConnector>(attributeNode.InnerText, out connector);
                }
                attributeNode = node.SelectSingleNode("@grouping");
                if (attributeNode != null)
                {
                    System.Enum.TryParse<wvGrouping>(attributeNode.InnerText, out grouping);
                }
                attributeNode = node.SelectSingleNode("Value");
                if (attributeNode != null)
                {
                    constraintValue = attributeNode.InnerText;
                }

                retList.Add(new ConstraintParameters(op, sourceType, dataAddress, connector, grouping, constraintValue));
            }

            return retList;
        }

        private static List<SortParameters> xmlToSortParameterList(XmlDocument xmlDocument)
        {
            List<SortParameters> retList = new List<SortParameters>();

            foreach (XmlNode node in xmlDocument.SelectNodes("/Config/Settings/Sorts/Sort"))
            {
                SortTypeOptions sortType = SortTypeOptions.Ascending;
                string dataAddress = string.Empty;

                XmlNode attributeNode = node.SelectSingleNode("@sorttype");
                
                if (attributeNode != null)
                {
                    System.Enum.TryParse<SortTypeOptions>(attributeNode.InnerText, out sortType);
                }

                attributeNode = node.SelectSingleNode("@dataaddress");
                if (attributeNode != null)
                {
                    dataAddress = attributeNode.InnerText;
                }

                retList.Add(new SortParameters(sortType, dataAddress));
            }

            return retList;
        }

        /// <summary>
        /// Starts from a fresh version 1 skeleton, so the Sorts and Constraints lookups never find
        /// an existing element, and both elements are always created. Children are appended in the
        /// order EnableCheckSum, Sorts, Constraints. The enums are written as integer strings,
        /// which the xmlTo readers parse back.
        /// </summary>
        private string parametersToXML(List<SortParameters> sortParameters, List<ConstraintParameters> constraintParameters)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.SecureLoadXml(@"<Config version=""1""><Settings /></Config>");

            var configNode = doc.SelectSingleNode("/Config/Settings") as XmlElement;

            // EnableCheckSum is always written as 0, whatever the parameters are.
            XmlNode node = doc.CreateElement("EnableCheckSum");
            node.InnerText = "0";
            configNode.AppendChild(node);

            XmlElement sortsNode = doc.SelectSingleNode("/Config/Settings/Sorts") as XmlElement;
            if (sortsNode == null)
            {
                sortsNode = doc.CreateElement("Sorts");
                configNode.AppendChild(sortsNode);
            }

            if (sortParameters != null)
            {
                foreach (var sortParam in sortParameters)
                {

                    XmlElement sortNode = doc.CreateElement("Sort");
                    sortNode.SetAttribute("sorttype", ((int)sortParam.SortType).ToString());
                    sortNode.SetAttribute("dataaddress", sortParam.DataAddress);

                    sortsNode.AppendChild(sortNode);
                }
            }

            XmlElement constraintsNode = doc.SelectSingleNode("/Config/Settings/Constraints") as XmlElement;
            if (constraintsNode == null)
            {
                constraintsNode = doc.CreateElement("Constraints");
                configNode.AppendChild(constraintsNode);
            }

            if (constraintParameters != null)
            {
                foreach (var constraintParam in constraintParameters)
                {
                    XmlElement constraintNode = doc.CreateElement("Constraint");
                    constraintNode.SetAttribute("operator", ((int)constraintParam.Operator).ToString());
                    constraintNode.SetAttribute("sourcetype", ((int)constraintParam.SetterType).ToString());
                    constraintNode.SetAttribute("dataaddress", constraintParam.DataAddress);
                    constraintNode.SetAttribute("connector", ((int)constraintParam.Connector).ToString());
                    constraintNode.SetAttribute("grouping", ((int)constraintParam.Grouping).ToString());

                    // The constraint value goes into a child element's text, where XmlDocument
                    // escapes it and xmlToConstraintParameterList reads it back through InnerText.
                    node = doc.CreateElement("Value");
                    node.InnerText = constraintParam.ConstraintValue;
                    constraintNode.AppendChild(node);

                    constraintsNode.AppendChild(constraintNode);
                }
            }

            return doc.OuterXml;
        }
    }
}
