namespace Meldanix.SAP.InternalOrderCreate {
    /// <summary>
    /// What the service's asynchronous call hands its completed event: the call's results, or
    /// the error or cancellation that ended it.
    /// </summary>
    public partial class MI_InternalOrderCreate_osCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal MI_InternalOrderCreate_osCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
    }
}
