namespace Meldanix.Core {
    
    
    /// <remarks>
    /// The statement objects section of a dynamic document layout.
    /// </remarks>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DynamicDocumentSTMTObjects {
        
        private DynamicDocumentSTMTObjectsSTMTObjectsItem[] sTMTObjectsItemField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("STMTObjectsItem", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public DynamicDocumentSTMTObjectsSTMTObjectsItem[] STMTObjectsItem {
            get {
                return this.sTMTObjectsItemField;
            }
            set {
                this.sTMTObjectsItemField = value;
            }
        }
    }
}
