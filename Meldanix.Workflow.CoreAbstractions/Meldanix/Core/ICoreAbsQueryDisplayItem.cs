namespace Meldanix.Workflow.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// Interface for display item used in Work Views
    /// </summary>
    public interface ICoreAbsQueryDisplayItem
    {
        /// <summary>
        /// gets core coreObject
        /// </summary>
        object CoreObject { get; }

        /// <summary>
        /// gets DataType
        /// </summary>
        global::Meldanix.Keywords.KeywordDataType DataType { get; }

        /// <summary>
        /// gets Heading
        /// </summary>
        string Heading { get; }

        /// <summary>
        /// gets DisplayIndex
        /// </summary>
        long DisplayIndex { get; }

        /// <summary>
        /// gets KeywordType
        /// </summary>
        global::Meldanix.Keywords.IKeywordType KeywordType { get; }

        /// <summary>
        /// gets DisplayItemTokenType
        /// </summary>
        long DisplayItemTokenType { get; }

        /// <summary>
        /// gets TokenValue
        /// </summary>
        DisplayItemAttribute TokenValue { get; }   
    }
}
