namespace Meldanix.Core
{
    /// <summary>
    /// The client a keyword scan position belongs to (userxsqxitmtyp.contexttype).
    /// </summary>
    public enum ClientScanPositionType : long
    {
        CLASSIC_CLIENT = 0,
        DOCUMENT_IMAGING = 1,
    }
}
