namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The kind of a form instance row (ufforminstance.ufinstancetype). Document is 0: the form
    /// of a document, as the core stores it; the disconnected core marks a form that added a
    /// new document with AddDocument, whose number no caller or data gives.
    /// </summary>
    public enum FormInstanceType : long
    {
        Document = 0,
        AddDocument = 2,
    }
}
