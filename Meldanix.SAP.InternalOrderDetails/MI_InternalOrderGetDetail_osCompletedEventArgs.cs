namespace Meldanix.SAP.InternalOrderDetails {
    /// <summary>
    /// What the service's asynchronous call hands its completed event: the call's results, or
    /// the error or cancellation that ended it.
    /// </summary>
    public partial class MI_InternalOrderGetDetail_osCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal MI_InternalOrderGetDetail_osCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public BAPI2075_2 Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPI2075_2)(this.results[0]));
            }
        }
    }
}
