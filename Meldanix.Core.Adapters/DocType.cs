namespace Meldanix.Core.Adapters
{
    /// <summary>
    /// Document type IDs the adapters test pages against; 66 is the e-form document type, as
    /// the HTML form renderers test it.
    /// </summary>
    public enum DocType : long
    {
        EformsDocumentType = 66
    }
}
