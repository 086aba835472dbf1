namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The result of creating a form for an object: the new document's id (0 when none was made)
    /// and the errors the creation reported.
    /// </summary>
    public class FormCreationResult
    {
        public long DocumentId { get; set; }

        public string Error { get; set; }
    }
}
