namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Describes a workflow content type (the kind of item a Unity life cycle holds) to the
    /// configuration: its name, its queue sort columns and whether its content has keywords.
    /// </summary>
    public interface IWFContentTypeProvider
    {
        /// <summary>Gets the display name of the content type's type item (document type, class, ...).</summary>
        string ContentTypeTypeName { get; }

        /// <summary>Gets a value indicating whether the content carries keywords (so keyword sums apply).</summary>
        bool IsKeywordContent { get; }

        /// <summary>Gets the name of the first custom queue sort, or an empty string.</summary>
        string QueueSortName1 { get; }

        /// <summary>Gets the name of the second custom queue sort, or an empty string.</summary>
        string QueueSortName2 { get; }
    }
}
