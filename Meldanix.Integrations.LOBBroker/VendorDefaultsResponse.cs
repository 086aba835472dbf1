namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorDefaultsResponse.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("VendorDefaultsResponse", Namespace="http://Meldanix.Integrations.LOBBroker/VendorDefaultsResponse.xsd", IsNullable=false)]
    public class VendorDefaultsResponse {
        
        private string minOrderAmtField;

        private string lowToleranceField;

        private string highToleranceField;

        private string returnField;

        private string eRPNameField;

        private object eRPOutputField;

        /// <remarks/>
        public string MinOrderAmt {
            get {
                return this.minOrderAmtField;
            }
            set {
                this.minOrderAmtField = value;
            }
        }
        
        /// <remarks/>
        public string LowTolerance {
            get {
                return this.lowToleranceField;
            }
            set {
                this.lowToleranceField = value;
            }
        }
        
        /// <remarks/>
        public string HighTolerance {
            get {
                return this.highToleranceField;
            }
            set {
                this.highToleranceField = value;
            }
        }
        
        /// <remarks/>
        public string Return {
            get {
                return this.returnField;
            }
            set {
                this.returnField = value;
            }
        }
        
        /// <remarks/>
        public string ERPName {
            get {
                return this.eRPNameField;
            }
            set {
                this.eRPNameField = value;
            }
        }
        
        /// <remarks/>
        public object ERPOutput {
            get {
                return this.eRPOutputField;
            }
            set {
                this.eRPOutputField = value;
            }
        }
    }
}
