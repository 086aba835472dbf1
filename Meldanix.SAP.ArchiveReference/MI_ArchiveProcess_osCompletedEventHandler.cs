namespace Meldanix.SAP.ArchiveReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.34209")]
    public delegate void MI_ArchiveProcess_osCompletedEventHandler(object sender, MI_ArchiveProcess_osCompletedEventArgs e);
}
