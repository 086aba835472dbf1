namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The result of an asynchronous UploadTemplate call: the service's reply, or the error that ended the call.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class UploadTemplateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UploadTemplateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public SaveTemplateResult Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((SaveTemplateResult)(this.results[0]));
            }
        }
    }
}
