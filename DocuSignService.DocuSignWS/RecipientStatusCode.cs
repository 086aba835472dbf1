namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The status of one recipient of an envelope.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum RecipientStatusCode {
        
        /// <remarks/>
        Created,
        
        /// <remarks/>
        Sent,
        
        /// <remarks/>
        Delivered,
        
        /// <remarks/>
        Signed,
        
        /// <remarks/>
        Declined,
        
        /// <remarks/>
        Completed,
    }
}
