namespace Meldanix.Unity
{
    /// <summary>
    /// One search hit. DisplayColumns starts as an empty list, so it is non-null even when no
    /// columns were requested.
    /// </summary>
    public sealed class QueryResultItem : UnityObject
    {
        /// <summary>
        /// The document searched and returned.
        /// </summary>
        public Document Document { get; }

        /// <summary>
        /// The columns along with their associated values.
        /// </summary>
        public DisplayColumnList DisplayColumns { get; internal set; } = new DisplayColumnList();

        internal QueryResultItem(Application app, Document document)
            : base(app)
        {
            Document = document;
        }
    }
}
