namespace Meldanix.Integrations.LOBBroker {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd")]
    public class OBAPInvoicePostingLineItemDistributionLinesWorktag {
        
        private string idField;
        
        private string iDTypeField;
        
        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string IDType {
            get {
                return this.iDTypeField;
            }
            set {
                this.iDTypeField = value;
            }
        }
    }
}
