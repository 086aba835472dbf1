namespace Meldanix.SAP.POCreateReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void MI_POCreate_osCompletedEventHandler(object sender, MI_POCreate_osCompletedEventArgs e);
}
