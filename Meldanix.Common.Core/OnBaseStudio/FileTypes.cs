namespace Meldanix.Common.Core.OnBaseStudio
{
    /// <summary>
    /// File formats of documents, numbered as the database stores a document type's default file
    /// format (the same numbers as the viewer's file types).
    /// </summary>
    public enum FileTypes : long
    {
        Text = 1,
        Image = 2,
        EDoc = 24,
        VirtualEDoc = 27,
        UnityInterfaceDocFileTypeHtml = 57,
        UnityInterfaceDoc = 58,
    }
}
