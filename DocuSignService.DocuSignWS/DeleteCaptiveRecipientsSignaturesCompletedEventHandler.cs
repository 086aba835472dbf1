namespace DocuSignService.DocuSignWS {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void DeleteCaptiveRecipientsSignaturesCompletedEventHandler(object sender, DeleteCaptiveRecipientsSignaturesCompletedEventArgs e);
}
