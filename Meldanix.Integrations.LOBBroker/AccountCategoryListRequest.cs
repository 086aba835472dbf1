using System.Xml.Serialization;

namespace Meldanix.Integrations.LOBBroker
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/AccountCategoryListRequest.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Meldanix.Integrations.LOBBroker/AccountCategoryListRequest.xsd", IsNullable=false)]
    public partial class AccountCategoryListRequest {
        
        private string partialAccountCategoryField;
        
        private string wildcardDescriptionField;
        
        public string PartialAccountCategory {
            get {
                return this.partialAccountCategoryField;
            }
            set {
                this.partialAccountCategoryField = value;
            }
        }
        
        public string WildcardDescription {
            get {
                return this.wildcardDescriptionField;
            }
            set {
                this.wildcardDescriptionField = value;
            }
        }
    }
}
