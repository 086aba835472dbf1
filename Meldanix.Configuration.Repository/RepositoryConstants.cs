using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Names the repository items share: the component properties the image and label components
    /// keep their values under, the class's display object marker, and the element and attribute
    /// names of the method mapping XML that the LOB and WSDL (WCF) items write
    /// (Root/Contracts/Contract/Methods/Method); the operation and data source attributes are the
    /// ones WorkView's LOB broker reads (Method/@name, Method/@datasourceName). The items name it
    /// Constants.
    /// </summary>
    public static class RepositoryConstants
    {
        public static class ComponentDataKeys
        {
            public const ComponentProperty CSSClassID = ComponentProperty.CSSClass;
            public const ComponentProperty LabelID = ComponentProperty.Label;
            public const ComponentProperty ResourcePropertyID = ComponentProperty.ResourceID;
        }

        /// <summary>
        /// The item data property a class sets once its display object is added, so the save can
        /// tell the addition was handled.
        /// </summary>
        public const string SetProperty_ClassDisplayObjectAdded = "ClassDisplayObjectAdded";

        public const string DATA_SOURCE_ATTRIBUTE_NAME = "datasourceName";
        public const string OPERATION_ATTRIBUTE_NAME = "name";
        public const string SERVICE_LOCATION = "ServiceLocation";
        public const string SERVICE_LOCATION_ID = "ServiceLocationID";

        public const string MaxReceivedMessageSizePropName = "MaxReceivedMessageSize";
        public const string OverrideMaxReceivedMessageSizePropName = "OverrideMaxReceivedMessageSize";

        public const string WcfRootXmlElementName = "Root";
        public const string WcfContractsElementName = "Contracts";
        public const string WcfContractElementName = "Contract";
        public const string WcfMethodsElementName = "Methods";
    }
}
