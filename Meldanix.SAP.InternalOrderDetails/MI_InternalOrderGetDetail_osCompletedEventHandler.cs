namespace Meldanix.SAP.InternalOrderDetails {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void MI_InternalOrderGetDetail_osCompletedEventHandler(object sender, MI_InternalOrderGetDetail_osCompletedEventArgs e);
}
