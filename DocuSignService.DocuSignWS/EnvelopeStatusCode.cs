namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The status of an envelope. The names match DocuSignEnvelopeStatusCodes, which reads them by name.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum EnvelopeStatusCode {
        
        /// <remarks/>
        Voided,
        
        /// <remarks/>
        Created,
        
        /// <remarks/>
        Deleted,
        
        /// <remarks/>
        Sent,
        
        /// <remarks/>
        Delivered,
        
        /// <remarks/>
        Signed,
        
        /// <remarks/>
        Completed,
        
        /// <remarks/>
        Declined,
        
        /// <remarks/>
        TimedOut,
        
        /// <remarks/>
        Template,
        
        /// <remarks/>
        Processing,
    }
}
