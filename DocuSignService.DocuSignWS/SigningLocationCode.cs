namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// Where recipients sign.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum SigningLocationCode {
    }
}
