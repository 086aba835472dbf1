namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The kind of a tab.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public enum TabTypeCode {
        
        /// <remarks/>
        SignHere,
        
        /// <remarks/>
        Sign,
        
        /// <remarks/>
        InitialHere,
        
        /// <remarks/>
        CheckBox,
        
        /// <remarks/>
        Email,
        
        /// <remarks/>
        Full_Name,
    }
}
