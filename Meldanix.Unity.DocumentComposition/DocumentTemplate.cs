namespace Meldanix.Unity.DocumentComposition
{
    /// <summary>
    /// A class that represents a Document Composition Template.
    /// </summary>
    public sealed class DocumentTemplate : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// The unique identifier of the Document Composition template.
        /// </summary>
        public long ID { get; internal set; }
        /// <summary>
        /// The descriptive name of the Document Composition template.
        /// </summary>
        public string Name { get; internal set; }
        /// <summary>
        /// Only ID and Name are carried. The template content stays on the server.
        /// </summary>
        internal DocumentTemplate(Application app)
            : base(app)
        { }
    }
    /// <summary>
    /// A list of Document Composition Template objects.
    /// </summary>
    public sealed class DocumentTemplateList : SearchableIndexedList<DocumentTemplate>
    {
        internal DocumentTemplateList() { }
    }
}
