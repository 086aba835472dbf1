namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/ProcessLevelResponse.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("ProcessLevelListResponse", Namespace="http://Meldanix.Integrations.LOBBroker/ProcessLevelResponse.xsd", IsNullable=false)]
    public class ProcessLevelListResponse {
        
        private ProcessLevelListResponseProcessLevels[] processLevelsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("ProcessLevels")]
        public ProcessLevelListResponseProcessLevels[] ProcessLevels {
            get {
                return this.processLevelsField;
            }
            set {
                this.processLevelsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/ProcessLevelResponse.xsd")]
    public class ProcessLevelListResponseProcessLevels {
        
        private string companyIDField;
        
        private string processLevelField;
        
        private string descriptionField;
        
        /// <remarks/>
        public string CompanyID {
            get {
                return this.companyIDField;
            }
            set {
                this.companyIDField = value;
            }
        }
        
        /// <remarks/>
        public string ProcessLevel {
            get {
                return this.processLevelField;
            }
            set {
                this.processLevelField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
