namespace Meldanix.SAP.InternalOrderCreate {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void MI_InternalOrderCreate_osCompletedEventHandler(object sender, MI_InternalOrderCreate_osCompletedEventArgs e);
}
