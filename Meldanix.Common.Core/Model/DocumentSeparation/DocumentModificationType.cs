namespace Meldanix.Common.Core.Model.DocumentSeparation
{
    /// <summary>
    /// What one modification of a document does, as the canvas viewer and document separation
    /// send it.
    /// </summary>
    public enum DocumentModificationType : long
    {
        AddNewPage = 1,
        AddExistingPage = 2,
        DeletePage = 3,
        MovePage = 4,
        RotatePage = 5,
        FlipPage = 6,
        ReplacePage = 7,
        AddPageDataFromOtherDocument = 8,
        /// <summary>Marks the source document a new document was separated from.</summary>
        NewDocument = 9,
        PageDeleted = DeletePage
    }
}
