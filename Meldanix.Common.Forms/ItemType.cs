namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The kind of item a form instance row belongs to (ufforminstance.ufitemtype). Document is 0,
    /// as the core stores a document's form; All, which the briefcase sync writes for a synced
    /// document's form, has no number given by any caller or data.
    /// </summary>
    public enum ItemType : long
    {
        Document = 0,
        All = -1,
    }
}
