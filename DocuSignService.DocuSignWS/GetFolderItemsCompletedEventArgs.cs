namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The result of an asynchronous GetFolderItems call: the service's reply, or the error that ended the call.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetFolderItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetFolderItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public FolderResults Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((FolderResults)(this.results[0]));
            }
        }
    }
}
