namespace Meldanix.Services.Client
{
    /// <summary>
    /// How a client reaches the application server: in process, through the SOAP web service
    /// (service.asmx) or through .NET remoting (service.rem). The names are the values of the
    /// ServiceClientType attribute of the configuration's ApplicationServer element.
    /// </summary>
    public enum ServiceClientType
    {
        Local,
        Soap,
        Remoting,
        // The desktop configuration client's name for its SOAP connection to the application server.
        Desktop = Soap,
        // The remote LOB broker's connection to another application server's web service, at the
        // URL its caller gives.
        ConfigWcf = Soap,
        // The advanced admin's application server connection (064) asks for its SOAP client so.
        Final = Soap,
    }
}
