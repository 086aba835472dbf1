namespace Meldanix.SAP.InvoiceParkReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void MI_InvoiceParking_osCompletedEventHandler(object sender, MI_InvoiceParking_osCompletedEventArgs e);
}
