using System.Xml.Serialization;

namespace Meldanix.Integrations.LOBBroker
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://Meldanix.Integrations.LOBBroker/WorktagsRequest.xsd")]
    public partial class WorktagsRequestOptions
    {

        private string[] ignoreTypesField;

        [System.Xml.Serialization.XmlArrayItemAttribute("TypeName", IsNullable = false)]
        public string[] IgnoreTypes
        {
            get
            {
                return this.ignoreTypesField;
            }
            set
            {
                this.ignoreTypesField = value;
            }
        }
    }
}
