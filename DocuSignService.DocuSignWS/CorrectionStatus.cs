namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// A message type of the DocuSign e-signature service (API 3.0) that the service client passes on unread.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class CorrectionStatus {
    }
}
