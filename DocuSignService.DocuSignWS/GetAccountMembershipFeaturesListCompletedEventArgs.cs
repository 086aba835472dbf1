namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The result of an asynchronous GetAccountMembershipFeaturesList call: the service's reply, or the error that ended the call.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetAccountMembershipFeaturesListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetAccountMembershipFeaturesListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public AccountMembershipFeaturesList Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((AccountMembershipFeaturesList)(this.results[0]));
            }
        }
    }
}
