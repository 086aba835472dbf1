namespace Meldanix.Integrations.LOBBroker {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd")]
    public class OBAPInvoicePostingLineItemCopaCriteria {
        
        private string fieldNameField;
        
        private string characterField;
        
        public string FieldName {
            get {
                return this.fieldNameField;
            }
            set {
                this.fieldNameField = value;
            }
        }
        
        public string Character {
            get {
                return this.characterField;
            }
            set {
                this.characterField = value;
            }
        }
    }
}
