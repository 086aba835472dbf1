namespace Meldanix.SAP.LinkReference {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void MI_ArchivConnectionInsert_osCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
