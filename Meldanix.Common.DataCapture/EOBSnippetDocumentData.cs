namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// The data of one claim snippet document cut from an EOB document, as the client sends it.
    /// </summary>
    public class EOBSnippetDocumentData
    {
    }
}
